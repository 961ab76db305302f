/*
 * One row of the Others menu list, made of a label and a button. setup(string, Action) sets the
 * label and subscribes the button. The ListItem overload turns a data item into that call by
 * looking up its action key in MenuActions.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace app.scene.maingame.menu.others
{
	public class ListViewItem : Scene.Object
	{
		//==============================================================
		// Serialize field
		//==============================================================
		[SerializeField] Text _text;
		[SerializeField] UnityEngine.UI.Button _button;

		public static string prefabPath
		{
			get{return "Prefabs/Scene/MainGame/Menu/Others/ListViewItem";}
		}

		Text text
		{
			get
			{
				Debug.Assert(_text != null);
				return _text;
			}
		}

		UnityEngine.UI.Button button
		{
			get
			{
				Debug.Assert(_button != null);
				return _button;
			}
		}

		public static ListViewItem create(GameObject parent)
		{
			return briteren.framework.util.CoroutineBehaviour.loadPrefabFromResources<ListViewItem>(parent, prefabPath);
		}

		public ListViewItem setup(string title, System.Action action)
		{
			text.text = title;

			button.OnClickAsObservable()
				.Where(_=>Input.touchCount == 1)
				.Subscribe(_ =>
				{
					Debug.Log(title + "ボタンが押されました。");
					briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);
					action();
				})
				.AddTo(gameObject);

			gameObject.SetActive(true);
			return this;
		}

		public ListViewItem setup(app.data.bootstrap.prpad.ListItem listItem)
		{
			string name = listItem.name;
			System.Action<string> action = MenuActions.find(listItem.action);
			string param = listItem.param;
			return setup(name, () => action(param));
		}
	}
}
