/*
 * Button wraps a Unity UI button prefab: text, tap action and sound type are set directly or in
 * one step via SetupData. In Start, a click passes through only when exactly one touch is active,
 * then takes an input lock, plays the sound if one is set, and invokes onTap.
 */
using System;
using app.sound;
using app.util;
using briteren.framework;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace app.ui.parts.button
{
	public class Button : app.util.Behaviour
	{
		public class SetupData
		{
			public string _name = string.Empty;
			public string _text = string.Empty;
			/// <summary>
			/// Defaults give a button the 決定 sound and a no-op tap action unless the caller
			/// overrides them.
			/// </summary>
			public SoundResourcesList.Type? _soundType = SoundResourcesList.Type.決定;
			public Action _onTap = () => { };
			public bool once = true;
		}

		public static string prefabPath = "Prefabs/Ui/Parts/Button/Button";
		public static Button create(GameObject parent)
		{
			return BehaviourEx.loadPrefabFromResources<Button>(prefabPath, parent);
		}

		[SerializeField]
		private UnityEngine.UI.Button _button;
		public UnityEngine.UI.Button button
		{
			get
			{
				Debug.Assert(_button != null);
				return _button;
			}
		}

		[SerializeField]
		private Text _text;
		public string text
		{
			set
			{
				Debug.Assert(_text != null);
				_text.text = value;
				adjustSize();
			}
		}

		private Action _onTap;
		public Action onTap
		{
			get 
			{ 
				return _onTap; 
			}
			set 
			{
				_onTap = value; 
			}
		}

		private SoundResourcesList.Type? _soundType = SoundResourcesList.Type.決定;
		
		public SoundResourcesList.Type? soundType
		{
			get
			{
				return _soundType;
			}
			set
			{
				_soundType = value;
			}
		}

		public Button setup(SetupData setupData)
		{
			// Setting name here renames the button's GameObject, which the click log prints.
			name = setupData._name;
			text = setupData._text;
			onTap = setupData._onTap;
			soundType = setupData._soundType;
			return this;
		}

		private void adjustSize()
		{
			var rectTransform = GetComponent<RectTransform>();
			var sizeDelta = rectTransform.sizeDelta;
			// Width only grows: for preferredWidth 300 the button becomes 300 + 120 = 420 wide;
			// text at or under 226 keeps the prefab width, and a later shorter text does not
			// shrink it.
			if (_text.preferredWidth > 226)
			{
				sizeDelta.x = _text.preferredWidth+120;
				GetComponent<LayoutElement>().minWidth = _text.preferredWidth + 120;
				GetComponent<LayoutElement>().preferredWidth = _text.preferredWidth + 120;
				rectTransform.sizeDelta = sizeDelta;
			}
		}

		public void Start()
		{
			// The touchCount == 1 filter drops clicks when no touch or several touches are active;
			// AddTo ties the subscription's lifetime to this GameObject.
			button.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(_ =>
			{
				Debug.Log("ボタンが押されました。: " + button.name);
				var lck = Managers.inputManager.inputLock(gameObject, 5);
				lck.timer = 0.25f;
				// A null soundType means the tap is silent.
				if (soundType != null)
				{
					Managers.soundManager.requestPlay(soundType.Value);
				}

				if (onTap != null)
				{
					onTap();
				}
			}).AddTo(gameObject);
		}
	}
}
