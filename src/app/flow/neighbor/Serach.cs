/*
 * Requests nearby users from the API and stores the server's nus_time and a new Neighbors
 * collection. It then rebuilds the neighbor menu through a Chnage flow and closes only after that
 * flow completes. Errors go to the default error handling.
 */
using System;
using System.Collections;
using UnityEngine;
using app.web.api;

namespace app.flow.neighbor
{
	public class Serach : ApiErrorDefaultFlow
	{
		public static app.flow.neighbor.Serach create ()
		{
			return briteren.framework.flow.Flow.InstanciateFlow<Serach> ();
		}
		
		public Serach start ()
		{
			StartCoroutine(ちかくの人サーチ());
			
			return this;
		}
		
		public IEnumerator ちかくの人サーチ ()
		{
			var api = ApiCatalog.ちかくの人サーチ();
			api.Subscribe (
				(pr_near_user_search.Response response) => {
					StartCoroutine (ちかくの人サーチ成功 (response));
				},
				(Exception error) => {
					StartCoroutine (ちかくの人サーチエラー (error));
				}
			);
			yield return WaitComplete(api);
		}
		
		public IEnumerator ちかくの人サーチ成功 (app.web.api.pr_near_user_search.Response response)
		{
			Debug.Log("ちかくの人サーチ成功");
			
			app.data.DataInterface.nus_time = response.nus_time.ToDateTime();
			var neighbors = app.data.Neighbors.create(response.users);
			// Force-notified so that subscribers fire even when the new collection compares equal
			// to the old one.
			app.data.DataInterface.neighbors.SetValueAndForceNotify(neighbors);
			
			yield return WaitComplete(メニューリフレッシュ());
			
			Close ();
		}
		
		System.Collections.IEnumerator メニューリフレッシュ ()
		{
			// The factory gets the menu root from the menu manager and builds a freshly set-up
			// neighbor menu after the neighbors above were stored.
			var flow = app.flow.menu.Chnage.create((menuRoot) => {
				return app.scene.maingame.menu.neighbor.Menu.create(menuRoot).setup();
			}).start();
			
			yield return WaitComplete(flow);
		}
		
		public IEnumerator ちかくの人サーチエラー (Exception error)
		{
			Debug.Log("ちかくの人サーチエラー");
			
			yield return WaitComplete(デフォルトエラー処理 (error));
		}
	}
}
