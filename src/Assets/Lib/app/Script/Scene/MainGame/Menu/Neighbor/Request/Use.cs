/*
 * Sets one neighbor as 助っ人 with no confirmation: start runs 実行, which calls the same setting API
 * as Unuse but with true. On success the response's ult is parsed as the last-used time and passed
 * to the list row through onUse. Errors go to App.apiManager, and both outcomes destroy this
 * component.
 */
using System;
using UnityEngine;
using System.Collections;
using UniRx;
using app.data;
using app.web.api;
using briteren.framework.util;

namespace app.scene.maingame.menu.neighbor.request
{
	public class Use : app.util.Behaviour
	{
		ListViewItem _listViewItem;
		
		Neighbor neighbor
		{
			get{return _listViewItem.neighbor;}
		}

		public Use()
		{
		}

		public Use setup(ListViewItem listViewItem)
		{
			_listViewItem = listViewItem;
			return this;
		}

		public Use start()
		{
			StartCoroutine(実行());
			return this;
		}

		public IEnumerator 実行()
		{
			var api = ApiCatalog.ちかくの人助っ人設定(neighbor.pid.ToString(), true);

			api.AsObservable()
				.Subscribe(
					response => { 成功(response); },
					error => { 失敗(error); }
				).AddTo(this);

			// The coroutine only starts the subscription; the result arrives later through the
			// callbacks.
			yield return null;
		}

		public void 成功(pr_using_near_user.Response response)
		{
			Debug.Log("助っ人化: 成功");
			Debug.Assert(string.IsNullOrEmpty(response.ult) == false);
			DateTime lastUsedTime = response.ult.ToDateTime();
			_listViewItem.onUse(lastUsedTime);
			Destroy(this);
		}

		public void 失敗(System.Exception error)
		{
			Debug.LogError("助っ人化: 失敗");
			App.apiManager.onError(error);
			Destroy(this);
		}
	}
}
