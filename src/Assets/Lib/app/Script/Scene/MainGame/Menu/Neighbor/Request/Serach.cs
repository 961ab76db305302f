/*
 * Runs the nearby-user search. start shows a yes/no confirmation, and yes calls 実行, which sends
 * the API request. On success the new nus_time and neighbor list replace the shared data, the
 * current Menu is refreshed, and the component destroys itself. On failure the error goes to
 * App.apiManager and the component is destroyed, as it also is when the user answers no.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using app.data;
using app.web.api;

namespace app.scene.maingame.menu.neighbor.request
{
	public class Serach : app.util.Behaviour
	{
		public Serach()
		{
		}

		public Serach setup()
		{
			return this;
		}

		public Serach start()
		{
			確認ダイアログ作成();
			return this;
		}

		public void 実行()
		{
			var api = ApiCatalog.ちかくの人サーチ();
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

		public IEnumerator 成功(pr_near_user_search.Response response)
		{
			Debug.Log("ちかくの人サーチ: 成功");

			// nus_time is the moment MenuContent.updateUpdateButton counts down to.
			DataInterface.nus_time = response.nus_time.ToDateTime();
			app.data.Neighbors neighbors = app.data.Neighbors.create(response.users);
			DataInterface.neighbors.SetValueAndForceNotify(neighbors);

			Menu menu = Scene.instance.menuManager.currentMenu as Menu;

			if(menu != null)
			{
				yield return menu.requestReflesh().wait();
			}

			Destroy(this);
		}

		public void 失敗(System.Exception error)
		{
			Debug.Log("ちかくの人サーチ: 失敗");

			App.apiManager.onError(error);
			Destroy(this);
		}

		private app.ui.dialog.Dialog 確認ダイアログ作成()
		{
			return app.ui.dialog.YesNoボタン付きダイアログ.create()
				.setup(
					"助っ人更新確認",
					null,
					Messages.GetMessage("助っ人更新/文言"),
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
