/*
 * Sets one nearby user as helper by calling the helper API with true, with no confirmation, and
 * passes the returned expiry time to the list item before closing. Errors go to the default
 * handling.
 */
using System;
using System.Collections;
using UnityEngine;
using briteren.framework;
using app.ui;
using app.web.api;
using app.scene.maingame.menu.neighbor;

namespace app.flow.neighbor
{
	public class Use : ApiErrorDefaultFlow
	{
		ListViewItem _listViewItem;
		app.data.Neighbor neighbor { get { return _listViewItem.neighbor; } }

		public static app.flow.neighbor.Use create (app.scene.maingame.menu.neighbor.ListViewItem listViewItem)
		{
			Use flow = briteren.framework.flow.Flow.InstanciateFlow<Use> ();
			flow._listViewItem = listViewItem;
			
			return flow;
		}
		
		public Use start ()
		{
			StartCoroutine(助っ人化());
			
			return this;
		}
		
		public IEnumerator 助っ人化 ()
		{
			// The neighbor's pid is sent as a string, and true selects the setting rather than the
			// removal done in Unuse.
			var api = ApiCatalog.ちかくの人助っ人設定(neighbor.pid.ToString(), true);
			api.Subscribe (
				(pr_using_near_user.Response response) => {
					StartCoroutine (助っ人化成功 (response));
				},
				(Exception error) => {
					StartCoroutine (助っ人化エラー (error));
				}
			);
			yield return WaitComplete(api);
		}
		
		public IEnumerator 助っ人化成功 (pr_using_near_user.Response response)
		{
			Debug.Log("助っ人化成功");
			
			// The response's ult must be present; it is converted to a DateTime and handed to the
			// list item's onUse.
			Debug.Assert(!string.IsNullOrEmpty(response.ult));
			var usedExpiration = response.ult.ToDateTime();
			
			_listViewItem.onUse(usedExpiration);
			
			Close();
			
			yield return null;
		}
		
		public IEnumerator 助っ人化エラー (Exception error)
		{
			Debug.Log("助っ人化エラー");
			
			yield return WaitComplete(デフォルトエラー処理 (error));
		}
	}
}
