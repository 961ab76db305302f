/*
 * One button row in the battle menu. create loads the prefab, and setup writes the title from a
 * Data entry. It then subscribes the button so each press logs the title, plays the confirm sound
 * and runs the entry's action, and finally activates the row.
 */
using UnityEngine;

using uTools;
using briteren.framework;
using briteren.framework.util;

using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts;
using app.ui.parts.textView;

using UniRx;

namespace app.scene.maingame.menu.battle
{
	public class ListViewItem : Scene.Object 
	{
		[SerializeField]
		UnityEngine.UI.Image _icon;


		[SerializeField]
		UnityEngine.UI.Text _text;

		[SerializeField]
		UnityEngine.UI.Button _button;


		//---------------------------------------------------------------
		public class Data
		{
			public string title;
			public string iconImagePath;
			public System.Action action;		// ボタンが押された時の処理
		}
		//---------------------------------------------------------------


		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Battle/ListViewItem"; }}

		/// <summary>
		/// Asserts that the serialized field was assigned in the prefab before returning it; button
		/// does the same.
		/// </summary>
		UnityEngine.UI.Text text // 名前
		{
			get
			{ 
				Debug.Assert(_text != null);
				return _text;
			}
		}

		UnityEngine.UI.Button button // ボタン
		{
			get
			{ 
				Debug.Assert(_button != null);
				return _button;
			}
		}

		public static ListViewItem create(GameObject parent)
		{
			return ListViewItem.loadPrefabFromResources<ListViewItem>(prefabPath, parent);
		}

		public ListViewItem setup(Data data)
		{
			text.text = data.title;
			button.OnClickAsObservable()
			.Subscribe(_=>
			{
				Debug.Log(data.title + "ボタンが押されました。");
				Managers.soundManager.requestPlay (app.sound.SoundResourcesList.Type.決定);
				// A null action throws here when the row is pressed.
				data.action();

			}).AddTo(gameObject);

			gameObject.SetActive(true);
			return this;
		}
	}
}
