/*
 * Sends a treasure search for the current stable location, then plays a sound and a button effect,
 * hands the returned drops to the radar and records when and where the search happened. An input
 * lock is taken in start and kept in _lock so that both the success and the error path can release
 * it before reporting through onSuccess or onError.
 */
using System;
using System.Collections;
using UnityEngine;
using briteren.framework;
using briteren.framework.flow;
using UniRx;

namespace app.flow
{
	public class Search : briteren.framework.flow.Flow<Unit>
	{
		/// <summary>
		/// Static, so one instance is shared by every Search flow; isSearching only reads its
		/// locked state.
		/// </summary>
		public static briteren.framework.util.Locks	locks = new briteren.framework.util.Locks ();

		public static bool	isSearching ()
		{
			return locks.isLocked;
		}

		public static app.flow.Search create ()
		{
			return briteren.framework.flow.Flow.InstanciateFlow<Search> ();
		}
		
		briteren.framework.util.Lock _lock;

		public Search start ()
		{
			// Kept in a field rather than discarded so that the success and error handlers can
			// dispose it.
			_lock = Managers.inputManager.inputLock(gameObject, 5.0f);

			StartCoroutine(サーチ());
			
			return this;
		}
		
		public IEnumerator サーチ ()
		{
			// Read once and passed on to the success handler, so the stored last-search
			// coordinates are the same ones the request was built from.
			var searchLocation = app.data.DataInterface.stableLocation;
			var geos = app.data.GeoHashList.create (searchLocation.longitude, searchLocation.latitude, Define.searchRadius);
			var ntdrops = DropFactory.持ち越しドロップリスト取得 (0, 0);
			var api = app.web.api.ApiCatalog.サーチ (geos, ntdrops);
			api.Subscribe (
				(app.web.api.pr_treasure_search.Response response) => {
					StartCoroutine (サーチ成功 (response, searchLocation));
				},
				(Exception error) => {
					StartCoroutine (サーチエラー (error));
				}
			);
			yield return WaitComplete(api);
		}

		public IEnumerator サーチ成功 (app.web.api.pr_treasure_search.Response response, app.data.GpsLocation searchLocation)
		{
			Debug.Log("サーチ成功");
			
			Managers.soundManager.requestPlay (SoundResourcesList.Type.サーチボタン, null);
			
			var scene = app.scene.maingame.Scene.instance;
			scene.menu.ui.searchButton.onSearchSuccessEffect();
			
			var drops = app.data.Drops.create(response.drop);

			// The second argument is true only when the response's ap equals 1.
			Rader.instance.SearchTarget(drops, response.ap == 1);
			
			// Both the reactive prevSearchTime and the search record get the same client time.
			app.data.DataInterface.prevSearchTime.Value = Framework.clientTime;
			
			app.data.DataInterface.search.lastSearchDateTime = Framework.clientTime;
			app.data.DataInterface.search.lastSearchLatitude = searchLocation.latitude;
			app.data.DataInterface.search.lastSearchLongitude = searchLocation.longitude;
			
			app.data.DataInterface.ts_time = response.ts_time.ToDateTime();

			if (_lock != null) {
				_lock.Dispose ();
			}

			onSuccess (null);
			
			yield return null;
		}
		
		public IEnumerator サーチエラー (Exception error)
		{
			Debug.Log("サーチエラー");
			
			if (_lock != null) {
				_lock.Dispose ();
			}

			onError (error);
			
			yield return null;
		}
	}
}
