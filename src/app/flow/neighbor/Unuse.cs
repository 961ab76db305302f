/*
 * Asks for confirmation, then unsets one nearby user as helper by calling the helper API with
 * false. Yes runs the request, No ends the flow through 終了, and the back key uses the dialog's
 * default action. On success the list item slides out, the neighbor is removed from the shared
 * neighbors list, and that list is force-notified before the flow ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework;
using app.ui;
using app.ui.parts.dialog;
using app.web.api;
using app.scene.maingame.menu.neighbor;

namespace app.flow.neighbor
{
	public class Unuse : ApiErrorDefaultFlow
	{
		ListViewItem _listViewItem;
		
		app.data.Neighbor neighbor { get { return _listViewItem.neighbor; } }

		public static app.flow.neighbor.Unuse create (app.scene.maingame.menu.neighbor.ListViewItem listViewItem)
		{
			Unuse flow = briteren.framework.flow.Flow.InstanciateFlow<Unuse> ();
			flow._listViewItem = listViewItem;
			
			return flow;
		}
		
		public Unuse start ()
		{
			// No input lock and no coroutine here: the dialog's buttons drive the rest.
			助っ人解除ダイアログ作成();
			
			return this;
		}
		
		public IEnumerator 助っ人解除 ()
		{
			var api = ApiCatalog.ちかくの人助っ人設定(neighbor.pid.ToString(), false);
			api.Subscribe (
				(pr_using_near_user.Response response) => {
					StartCoroutine (助っ人解除成功 (response));
				},
				(Exception error) => {
					StartCoroutine (助っ人解除エラー (error));
				}
			);
			yield return WaitComplete(api);
		}
		
		public IEnumerator 助っ人解除成功 (pr_using_near_user.Response response)
		{
			Debug.Log("助っ人解除成功");

			// The item is waited on frame by frame until its reference compares equal to null.
			_listViewItem.requestForSlideOut();

			while (_listViewItem != null) {
				yield return null;
			}
			
			// Removal happens in place on the current list, so the forced notify is what tells
			// subscribers about it.
			app.data.DataInterface.neighbors.Value.Remove(neighbor);
			app.data.DataInterface.neighbors.SetValueAndForceNotify(app.data.DataInterface.neighbors.Value);
			
			StartCoroutine(終了());
			
			yield return null;
		}
		
		public IEnumerator 助っ人解除エラー (Exception error)
		{
			Debug.Log("助っ人解除エラー");
			
			yield return WaitComplete(デフォルトエラー処理 (error));
		}
		
		Dialog 助っ人解除ダイアログ作成 ()
		{
			return app.ui.YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"助っ人解除",
				Messages.GetMessage("助っ人解除"),
				Messages.GetMessage("助っ人解除/文言"),
				() => {
					StartCoroutine(助っ人解除());
				},
				() => {
					StartCoroutine(終了());
				},
				true
			).setupDefaultBackKeyAction();
		}
		
		public IEnumerator 終了 ()
		{
			// Close runs one frame after the coroutine starts.
			yield return null;
			
			Close ();
		}
	}
}
