/*
 * Loads the achievement list and shows it. If the account is not linked, setup stores an empty set
 * and makes no request; otherwise it fetches the list and stores the response's acv. It then
 * builds one ListViewItem per stored achievement. If the request fails, the error goes to
 * App.apiManager and no list is built. observeListViewItem then polls each frame and asks the
 * parent Menu to refresh once the number of stored achievements changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.request;
using app.ui.parts;
using app.ui.parts.listView;
using app.data;

using app.web.api;

using UniRx;

namespace app.scene.maingame.menu.achievement
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Achievement/MenuContent"; }}

		public static MenuContent create(GameObject parent)
		{
			return MenuContent.loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		[SerializeField]
		GameObject _listViewAnchor;

		public MenuContent setup()
		{
			// Unlinked players make no request and see an empty list.
			if(!App.link.isLinked){
				Debug.Log("未連動の場合: APIをコールしない");
				DataInterface.achievements.set(new Dictionary<string,int>());
				setupListView();
			}else{
				var api = ApiCatalog.達成一覧取得();
				api
				.Subscribe(response => {
					Debug.Log("アチーブメント一覧取得: 成功");

					DataInterface.achievements.set(response.acv);
					setupListView();

				}, error => {
					Debug.LogError("アチーブメント一覧取得: 失敗");
					// setupListView is not called on this path, so the anchor stays empty after a
					// failed request.
					App.apiManager.onError(error);
				}).AddTo(gameObject);
			}
			
			return this;
		}

		void setupListView()
		{
			var listView = ListViewEx.create(_listViewAnchor);
			listView.setupDirectionAndMargin(ListViewEx.Direction.Vertical, 18.0f);
			listView.setupContent(itemRoot => 
			{
				// Items are read from DataInterface.achievements when the list is built, so the
				// data must be stored before setupListView runs.
				var achievements = DataInterface.achievements.toList();
				foreach (var item in achievements)
				{
					var listViewItem = ListViewItem.create(listView.itemRoot).setup(item);
				}
			}, needsAdjustItemSize: false);

			StartCoroutine(observeListViewItem());
		}

		public IEnumerator observeListViewItem()
		{
			// Snapshot taken when the list is built; a later change in count, up or down, ends the
			// loop, but a change in content with the same count does not.
			var createAt = DataInterface.achievements.toList();
			while (true)
			{
				var current = DataInterface.achievements.toList();
				if(createAt.Count != current.Count)
				{
					break;
				}

				yield return null;
			}
			
			var menu = getComponentForParentDirection<Menu>();
			if (menu != null)
			{
				// When no parent Menu is found, the coroutine ends without a refresh.
				yield return wait(menu.requestReflesh());
			}

		}
	}
}
