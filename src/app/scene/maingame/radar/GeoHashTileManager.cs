/*
 * Keeps one GeoHashTile per geohash near the radar position. Start subscribes to radar state, and
 * each change shows or hides tiles and creates and queues tiles for newly visible hashes. The
 * manage coroutine, restarted on every OnEnable, drains the queue in batches of up to 20 with a
 * one-second pause between rounds. A successful response sets each tile's expiry and treasure
 * points and then dequeues the batch. A failure disables this object, which halts downloading
 * until it is re-enabled. Tiles unregister themselves from _geoHashTiles when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using app.data;
using app.web.api;
using app.util;

namespace app.scene.maingame.radar
{
	public class GeoHashTileManager : app.util.Behaviour
	{
		static int OnceDownloadMax = 20;
				
		/// <summary>
		/// Set when any geohash has been fetched successfully more than five times; manage then
		/// requests a jump to the title screen and idles forever.
		/// </summary>
		bool _login;
		
		Dictionary<string, GeoHashTile> _geoHashTiles = new Dictionary<string, GeoHashTile>();
		List<string> _downloadList = new List<string>();

		/// <summary>
		/// Successful-download count per geohash; it is never cleared, so it outlives the tiles.
		/// For example, the sixth fetch of the same hash sets _login.
		/// </summary>
		Dictionary<string, int> _downloadCount = new Dictionary<string, int>();
				
		public bool isDownloading {
			get {
				return _downloadList.Count != 0;
			}
		}
		
		List<GameObject> getChildren()
		{
			var children = new List<GameObject>();
			
			for (int i = 0; i < this.transform.childCount; i++) {
				var child = this.transform.GetChild(i).gameObject;
				if (child != null) {
					children.Add(child);
				}
			}

			return children;
		}
		
		/// <summary>
		/// Destroying the children fires each tile's OnDestroy subscription, which removes it from
		/// _geoHashTiles.
		/// </summary>
		public void reset()
		{
			foreach (var child in getChildren()) {
				GameObject.Destroy(child);
			}
		}
		
		public void update(double longitude, double latitude, float radius)
		{
			var visibleHashList = GeoHashList.create(longitude, latitude, radius);
			visibleUpdate(visibleHashList);
			
			
			// Only hashes without a tile are handled, so a tile that expired and destroyed itself
			// is recreated here and downloaded again.
			foreach (var geoHash in visibleHashList.Where((geoHash) => {
				return !_geoHashTiles.ContainsKey(geoHash);
			})) {
				if (!_geoHashTiles.ContainsKey(geoHash)) {
					createGeoHashTile(geoHash);
					_downloadList.Add(geoHash);
				}
			}
		}
		
		public void updateTresureTransforms()
		{
			foreach (var tile in _geoHashTiles.Values) {
				tile.updateTresureTransforms();
			}
		}
		
		/// <summary>
		/// Tiles out of view are deactivated rather than destroyed, which also pauses their Update
		/// and therefore their expiry check.
		/// </summary>
		public void visibleUpdate(GeoHashList visibleHashList)
		{
			foreach (var geoHashTile in _geoHashTiles.Keys.Where((geoHash) =>
			    visibleHashList.Contains(geoHash)).Select((geoHash) =>
			        _geoHashTiles[geoHash]).Where((geoHashTile) =>
			            geoHashTile.gameObject != null).Where((geoHashTile) =>
			                !geoHashTile.gameObject.activeSelf)) {
				geoHashTile.gameObject.SetActive(true);
			}

			foreach (var geoHashTile in _geoHashTiles.Keys.Where((geoHash) =>
			   !visibleHashList.Contains(geoHash)).Select((geoHash) =>
			       _geoHashTiles[geoHash]).Where((geoHashTile) =>
			           geoHashTile.gameObject != null).Where((geoHashTile) =>
			               geoHashTile.gameObject.activeSelf)) {
				geoHashTile.gameObject.SetActive(false);
			}
		}
				
		public IEnumerator Start()
		{
			Radar.instance.state.AsObservable().Subscribe((Radar.State value) => {
				Debug.Log("RadarStateChange!");
				update(value.longtitude, value.latitude, (float)value.radius);
			}).AddTo(gameObject);	
			
			yield return null;
		}
		
		void OnEnable()
		{
			// GPSサーチ中に非アクティブにされると止まるので、アクティブになるたびに監視を始める
			StartCoroutine(manage());
		}
		
		IEnumerator manage()
		{
			while(true) {
				// Once _login is set, this coroutine never finishes.
				if (_login) {
					App.RequestJumpToTitle();
					while(true) {
						yield return null;
					}
				}
				
				while (_downloadList.Count == 0) {
					yield return null;
				}
					
				// The queue is deduplicated before a batch is taken. For example, 25 queued hashes
				// give a batch of the first 20, and the other 5 wait for the next round.
				_downloadList = _downloadList.Distinct().ToList();
				
				if (_downloadList.Count > 0) {
					var geoHashCount = Mathf.Min(_downloadList.Count, OnceDownloadMax);
					var target = _downloadList.GetRange(0, geoHashCount);
					
					// The batch stays queued until the success handler removes it, so after a
					// failure it is requested again on the next enabled run.
					yield return wait(download(target));
				}

				yield return wait(1.0f);

				yield return null;
			}
		}
		
		IEnumerator download(List<string> downloadList)
		{
			string all = string.Empty;
			foreach (var d in downloadList) {
				all = all + d + ",";
			}
			Debug.Log("周辺マップ取得: " + all);
			var request = ApiCatalog.周辺マップ取得(downloadList);
			request.Subscribe((response) => {
				周辺マップ取得成功時(response, downloadList);
			}, (error) => {
				周辺マップ取得失敗時(error);
			}).AddTo(this.gameObject);
						
			yield return wait(request);
		}

		void 周辺マップ取得成功時(pr_get_maps.Response response, List<string> downloadList)
		{
			Debug.Log("周辺マップ取得成功時");
			// nntime overrides ntime when it is non-empty; the chosen string becomes the expiry of
			// every requested tile that still exists.
			var ntime = response.ntime;
			if (!string.IsNullOrEmpty(response.nntime)) {
				ntime = response.nntime;
			}
			
			foreach (var geoHash in downloadList) {
				if (_geoHashTiles.ContainsKey(geoHash)) {
					_geoHashTiles[geoHash].finish = ntime.ToDateTime();
				}
				
				if (!_downloadCount.ContainsKey(geoHash)) {
					_downloadCount[geoHash] = 1;
				}
				else {
					_downloadCount[geoHash]++;
					if (_downloadCount[geoHash] > 5) {
						_login = true;
					}
				}
			}
			
			foreach (var pair in response.toTreasurePointsDictionary()) {
				var geoHash = pair.Key;
				var treasurePoints = pair.Value;
				// Entries for hashes whose tile has already been destroyed are dropped.
				if (_geoHashTiles.ContainsKey(geoHash)) {
					_geoHashTiles[geoHash].treasurePoints = treasurePoints;
				}
			}
			
			// The batch is dequeued only after its results are applied.
			_downloadList.Removes(downloadList);
		}
		
		void 周辺マップ取得失敗時(System.Exception error)
		{
			Debug.LogError("周辺マップ取得失敗時");
			App.apiManager.onError(error);
			
			// Deactivating the object stops its coroutines, including manage, until OnEnable
			// starts it again.
			this.gameObject.SetActive(false);
		}
		
		public void createGeoHashTile(string geoHash)
		{
			var geoHashTile = GeoHashTile.create(gameObject).setup(geoHash);
			
			_geoHashTiles [geoHash] = geoHashTile;
			
			// Unregistering on destroy lets update recreate the tile and queue it again.
			geoHashTile.OnDestroyAsObservable().Subscribe((_) => {
				_geoHashTiles.Remove(geoHashTile.geoHash);
			}).AddTo(gameObject);
		}		
	}
}
