/*
 * Shows the neighbor list with its counts and an update button. setup calls update on the shared
 * neighbors value and forces a notify, then wires the button, fills the list and writes the
 * labels. After that, an every-frame subscription redraws the button's countdown, and Update
 * rewrites the labels from DataInterface.neighbors. The observeListViewItem coroutine polls for
 * data changes until it hands a refresh to the current Menu. A tap on the button is passed to the
 * enclosing Menu's onSearch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren.framework.util;

namespace app.scene.maingame.menu.neighbor
{
	public class MenuContent : Scene.Object
	{
		//==============================================================
		// Serialize field
		//==============================================================
		[SerializeField] Text _listStatus;
		[SerializeField] Text _usedStatus;
		[SerializeField] GameObject listViewAnchor;
		[SerializeField] GameObject updateButtonAnchor;

		app.ui.parts.listView.ListView _listView;
		app.ui.parts.button.Button _updateButton;

		public static string prefabPath
		{
			get{return "Prefabs/Scene/MainGame/Menu/Neighbor/MenuContent";}
		}

		public static MenuContent create(GameObject parent)
		{
			return briteren.framework.util.BehaviourEx.loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		public MenuContent setup()
		{
			// SetValueAndForceNotify makes subscribers see the updated value even though the same
			// object is set back.
			app.data.Neighbors neighbors = app.data.DataInterface.neighbors.Value;
			neighbors.update();
			app.data.DataInterface.neighbors.SetValueAndForceNotify(neighbors);

			更新ボタンのセットアップ();
			リストビューのセットアップ(neighbors);
			リスト状況のセットアップ(neighbors);

			StartCoroutine(observeListViewItem());

			return this;
		}

		public void 更新ボタンのセットアップ()
		{
			_updateButton = app.ui.parts.button.Button.create(updateButtonAnchor);

			Debug.Assert(_updateButton != null);

			_updateButton.gameObject.SetActive(true);

			_updateButton.onTap = () =>
			{
				更新ボタン選択時処理();
			};

			// The label is drawn once now so it is right before the first update tick; the
			// subscription ends when this gameObject is destroyed.
			updateUpdateButton();

			Observable.EveryUpdate().AsObservable()
				.Subscribe(_ =>
					{
						updateUpdateButton();
					}
				)
				.AddTo(gameObject);
		}

		void 更新ボタン選択時処理()
		{
			briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);

			// When App.link.isLinked is false, a dialog is shown and no search starts.
			if(App.link.isLinked == false)
			{
				app.ui.dialog.DialogFactory.パズドラ連動を促すダイアログ作成();
				return;
			}

			Menu menu = getComponentForParentDirection<Menu>();
			menu.onSearch();
		}

		public void リストビューのセットアップ(app.data.Neighbors neighbors)
		{
			if(_listView != null)Destroy(_listView);

			_listView = app.ui.parts.listView.ListView.create(listViewAnchor);
			_listView.gameObject.SetActive(true);

			// Only neighbors returned by enables() get a row.
			foreach(app.data.Neighbor neighbor in neighbors.enables())
			{
				ListViewItem.create(_listView.itemRoot)
					.setup(neighbor);
			}

			_listView.setupScrollbarSize();

			リスト状況のセットアップ(neighbors);
		}

		void リスト状況のセットアップ(app.data.Neighbors neighbors)
		{
			// A null value leaves both labels as they are; Update calls this every frame with the
			// shared value.
			if(neighbors == null)return;

			{
				string message = string.Empty;
				// Example: a count of 3 gives the text 現在 : 3/ followed by Neighbors.Max.
				message += "現在 : " + neighbors.count + "/" + app.data.Neighbors.Max;
				_listStatus.text = message;
			}

			{
				string message = string.Empty;
				message += " ";
				message += "<color=yellow>";
				message += "助っ人 : " + neighbors.usedCount + "/" + app.data.Neighbors.UseMax;
				message += "</color>";
				_usedStatus.text = message;
			}
		}

		public void updateUpdateButton()
		{
			System.TimeSpan ts = app.data.DataInterface.nus_time - Framework.clientTime;

			// Zero or fewer seconds left until nus_time enables the button.
			if(ts.TotalSeconds <= 0)
			{
				_updateButton.text = Messages.GetMessage("更新");
				_updateButton.button.interactable = true;
				return;
			}

			// Whole seconds become m:ss; 125.7 seconds truncates to 125 and shows 2:05 after the
			// あと message.
			int t = (int)ts.TotalSeconds;
			_updateButton.text = Messages.GetMessage("あと ") + (t / 60) + ":" + string.Format("{0:D2}", t % 60);
			_updateButton.button.interactable = false;
		}

		void Update()
		{
			// Keeps the labels current when the shared value changes elsewhere, such as when Unuse
			// removes a neighbor.
			リスト状況のセットアップ(app.data.DataInterface.neighbors.Value);
		}

		IEnumerator observeListViewItem()
		{
			while(true)
			{
				app.data.Neighbors neighbors = app.data.DataInterface.neighbors.Value;

				// When update() returns true, the coroutine forces a notify and, if a Menu is
				// current, waits for its refresh and ends. Otherwise polling continues after one
				// frame and the 1.0f wait.
				if(neighbors.update())
				{
					app.data.DataInterface.neighbors.SetValueAndForceNotify(neighbors);
					Menu menu = Scene.instance.menuManager.currentMenu as Menu;

					if(menu != null)
					{
						yield return menu.requestReflesh().wait();
						yield break;
					}
				}

				yield return null;
				yield return 1.0f.wait();
			}
		}
	}
}
