/*
 * A single footer menu button: settings hold its id, the on/off sprite names and the menu type it
 * opens. Switching active swaps the atlas sprite, resizes the image to the sprite's native size
 * and widens the layout slot. setup must run before active or id is used, because both read
 * _settings.
 */
using System;
using briteren.framework.util;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.footer
{
	public class FooterMenuButton : Scene.Object
	{
		public static string prefabPath {
			get {
				return "Prefabs/Scene/MainGame/Footer/FooterMenuButton";
			}
		}
		public static FooterMenuButton create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<FooterMenuButton> (prefabPath, parent);
		}
			
		public class Settings
		{
			public int id;
			public string activeName;
			public string noactiveName;

			public Type menuType;
		}
		private Settings _settings;
		public Settings settings {
			get {
				return _settings;
			}
		}
		public int id {
			get {
				return _settings.id;
			}
		}

		[SerializeField]
		private Button _button;

		[SerializeField]
		private Image _image;

		private bool _active = false;
		/// <summary>
		/// Active buttons get a 160-wide layout slot and inactive ones 96. These widths are set
		/// directly, separate from the native sprite size.
		/// </summary>
		public bool active {
			get {
				return _active;
			}
			set {
				_active = value;
				if (value) {
					_image.sprite = uGUIHelper.GetSprite ("Texture/temp/atlas_menu2_ver15", _settings.activeName);
					_image.SetNativeSize ();
					GetComponent<LayoutElement> ().minWidth = 160f;
					GetComponent<LayoutElement> ().preferredWidth = 160f;
				} else {
					_image.sprite = uGUIHelper.GetSprite ("Texture/temp/atlas_menu2_ver15", _settings.noactiveName);
					_image.SetNativeSize ();
					GetComponent<LayoutElement> ().minWidth = 96f;
					GetComponent<LayoutElement> ().preferredWidth = 96f;
				}
			}
		}

		/// <summary>
		/// Reads the width of the current sprite, so the value depends on the last active state
		/// that was set.
		/// </summary>
		public float width {
			get {
				return _image.sprite.rect.width;
			}
		}

		public FooterMenuButton setup(Settings settings)
		{
			_settings = settings;
			return this;
		}

		public IObservable<Unit> OnClickAsObservable()
		{
			return _button.OnClickAsObservable ();
		}
	}
}
