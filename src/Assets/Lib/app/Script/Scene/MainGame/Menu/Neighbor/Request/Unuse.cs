/*
 * Clears the 助っ人 setting for one neighbor after a yes/no confirmation: 実行 calls the setting API
 * with the neighbor's pid and false. On success the list row is slid out, and only after that is
 * the neighbor removed from the shared list and a notification forced. The component destroys
 * itself on success, on failure and when the user answers no.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using app.data;
using app.web.api;
using briteren.framework.util;

namespace app.scene.maingame.menu.neighbor.request
{
	public class Unuse : app.util.Behaviour
	{
		ListViewItem _listViewItem;
		Neighbor neighbor
		{
			get{return _listViewItem.neighbor;}
		}

		public Unuse()
		{
		}

		public Unuse setup(ListViewItem listViewItem)
		{
			_listViewItem = listViewItem;
			return this;
		}

		public Unuse start()
		{
			確認ダイアログ作成();
			return this;
		}

		public void 実行()
		{
			var api = ApiCatalog.ちかくの人助っ人設定(neighbor.pid.ToString(), false);
			api.AsObservable()
				.Subscribe(response =>
				{
					StartCoroutine(成功(response));
				}
				,error=>
				{
					失敗(error);
				}
				).AddTo(this);
		}

		public IEnumerator 成功(pr_using_near_user.Response response)
		{
			Debug.Log("助っ人解除: 成功");

			_listViewItem.requestForSlideOut();
			// The loop ends when _listViewItem compares equal to null, which Unity reports for a
			// destroyed object.
			while(_listViewItem != null)
			{
				yield return null;
			}

			DataInterface.neighbors.Value.Remove(neighbor);
			DataInterface.neighbors.SetValueAndForceNotify(DataInterface.neighbors.Value);
			Destroy(this);
		}

		public void 失敗(System.Exception error)
		{
			Debug.LogError("助っ人解除: 失敗");

			App.apiManager.onError(error);
			Destroy(this);
		}

		private app.ui.dialog.Dialog 確認ダイアログ作成()
		{
			return app.ui.dialog.YesNoボタン付きダイアログ.create()
				.setup(
					"助っ人解除",
					Messages.GetMessage("助っ人解除"),
					Messages.GetMessage("助っ人解除/文言"),
					() =>
					{
						実行();
					},
					() =>
					{
						Destroy(this);
					},
					true
				);
		}
	}
}
