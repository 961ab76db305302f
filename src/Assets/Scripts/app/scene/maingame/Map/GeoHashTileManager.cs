/*
 * Keeps one GeoHashTile child per geohash code around the map centre, showing only tiles in the
 * current visible set and fetching their data from the server in batches. Location and scale
 * change events from Rader reach update, which builds the geohash list, toggles visibility,
 * creates any missing tiles and queues their codes in _downloadList. The manage coroutine, started
 * from Start, takes at most OnceDownloadMax queued codes per pass, waits for their download and
 * then pauses one second. A successful response sets each tile's finish time and treasure points
 * and removes the batch from the queue. Once any code has been downloaded more than five times,
 * _login is set and manage switches to the title flow for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;

namespace app.scene.maingame.map
{
	/// <summary>
	/// ジオハッシュタイルマネージャークラス
	/// </summary>
	public class GeoHashTileManager : briteren.framework.util.CoroutineBehaviour
	{
		/// <summary>
		/// 一回でダウンロードするジオハッシュタイルのダウンロード数上限
		/// </summary>
		private static int OnceDownloadMax = 20;

		/// <summary>
		/// 現在のジオハッシュタイルデータ一覧
		/// </summary>
		private Dictionary<string, GeoHashTile> _geoHashTiles = new Dictionary<string, GeoHashTile>();

		/// <summary>
		/// ダウンロードするタイル情報のリスト
		/// キー - ジオハッシュ コード
		/// </summary>
		private List<string> _downloadList = new List<string>();

		/// <summary>
		/// ジオハッシュタイルに変化があった化
		/// </summary>
		private bool _changeGeoHashTiles = true;

		/// <summary>
		/// タイルをダウンロードした回数の辞書
		/// キーはジオハッシュタイルのジオハッシュコード
		/// </summary>
		private Dictionary<string, int> _downloadCount = new Dictionary<string, int>();

		/// <summary>
		/// ログイン処理を行うか
		/// </summary>
		private bool _login;

		//----------------------------------------------------------------------
		// プロパティ
		//----------------------------------------------------------------------
		/// <summary>
		/// ダウンロード中かどうか取得します
		/// </summary>
		/// <returns><c>true</c> if this instance is downloading; otherwise, <c>false</c>.</returns>
		public bool isDownloading {
			get {
				return _downloadList.Count != 0;
			}
		}

		//----------------------------------------------------------------------
		// メソッド
		//----------------------------------------------------------------------
		/// <summary>
		/// 管理しているジオハッシュタイルの子オブジェクトのリストを取得します。
		/// </summary>
		/// <returns>管理しているジオハッシュタイルの子オブジェクトのリスト</returns>
		private List<GameObject> getChildren ()
		{
			var children = new List<GameObject> ();
			for (int i = 0; i < transform.childCount; i++) {
				GameObject obj = transform.GetChild (i).gameObject;
				if (obj != null) {
					children.Add (obj);
				}
			}
			return children;
		}

		/// <summary>
		/// 子オブジェクトのジオハッシュタイルをクリアします
		/// </summary>
		public void reset ()
		{
			// Unity destroys these objects at the end of the frame, and each tile's OnDestroy
			// subscription then removes it from _geoHashTiles and sets _changeGeoHashTiles, so the
			// next change event rebuilds the tiles.
			foreach (GameObject obj in getChildren()) {
				Destroy (obj);
			}
		}

		/// <summary>
		/// ジオハッシュタイルを更新します
		/// </summary>
		/// <param name="longitude">地図の中心の経度</param>
		/// <param name="latitude">地図の中心の緯度</param>
		/// <param name="radius">地図の半径 - km単位</param>
		public void update (double longitude, double latitude, float radius)
		{
			var hashList = app.data.GeoHashList.create (longitude, latitude, radius);
			// Visibility is updated before new tiles are created, so tiles created below keep
			// whatever active state GeoHashTile.create gives them.
			visibleUpdate (hashList);
			// The filter is lazy and runs as the loop iterates, so a code that appears twice in
			// hashList is created only once, because the first pass adds it to the dictionary.
			var nonexistence = hashList.Where (geoHash => !_geoHashTiles.ContainsKey (geoHash));
			foreach (string geoHash in nonexistence) {
				// ジオハッシュのタイルデータが存在しない場合
                if (_geoHashTiles.ContainsKey(geoHash))
                {
                    continue;
                }
				// ダウンロードリストに加える
				createGeoHashTile (geoHash);
				_downloadList.Add (geoHash);
			}
			
			// From now on the observer only forwards events whose values differ, unless the
			// dictionary empties or a tile is destroyed.
			_changeGeoHashTiles = false;
		}

		public void updateTresureTransforms ()
		{
			foreach (var geoHashTile in _geoHashTiles.Values) {
				geoHashTile.updateTresureTransforms ();
			}
		}

		/// <summary>
		/// 可視範囲を更新します。
		/// </summary>
		/// <param name="visibleHashList">可視範囲に含まれるジオハッシュリスト</param>
		public void visibleUpdate (app.data.GeoHashList visibleHashList)
		{
			// 可視範囲に含まれるジオハッシュタイルを表示する
			var shows = _geoHashTiles.Keys
				.Where (geoHash => visibleHashList.Contains (geoHash))
				.Select (geoHash => _geoHashTiles [geoHash])
				.Where (geoHashTile => geoHashTile.gameObject != null)
				.Where (geoHashTile => !geoHashTile.gameObject.activeSelf);
			// Only tiles whose active state actually needs to change are toggled, and tiles whose
			// GameObject is already destroyed (Unity's null) are skipped, in both passes.
			foreach (var geoHashTile in shows) {
				geoHashTile.gameObject.SetActive (true);
			}
			
			// 可視範囲に含まれないジオハッシュタイルを非表示にする
			var hides = _geoHashTiles.Keys
				.Where (geoHash => !visibleHashList.Contains (geoHash))
				.Select (geoHash => _geoHashTiles [geoHash])
				.Where (geoHashTile => geoHashTile.gameObject != null)
				.Where (geoHashTile => geoHashTile.gameObject.activeSelf);
			foreach (var geoHashTile in hides) {
				geoHashTile.gameObject.SetActive (false);
			}
		}

		//----------------------------------------------------------------------
		// サブルーチン
		//----------------------------------------------------------------------
		
		/// <summary>
		/// シーンが開始される直前に呼ばれます
		/// </summary>
		/// <returns>The start.</returns>
		public IEnumerator Start ()
		{
			// The subscription is made before manage starts, so change events are turned into
			// download requests for the whole life of this object.
			setupObserveMapCtrlChangeEvent ();
			yield return StartCoroutine (manage ());
		}
		
		/// <summary>
		/// ジオハッシュタイル管理サブルーチン
		/// </summary>
		/// <returns>コルーチン制御オブジェクト</returns>
		private IEnumerator manage ()
		{

			while (true) {
				if (_login) {
					yield return WaitComplete(flow.JumpToTitle.create().start());
					while(true){
						yield return null;	
					}
				}
				// Waits frame by frame until update queues at least one code.
				while (_downloadList.Count == 0) {
					// ジオハッシュタイルデータのダウンロードリストが空の場合
					yield return null;
				}

				// The same code can be queued again if its tile is destroyed and recreated before
				// its batch finishes; Distinct keeps the first occurrence and its order.
				_downloadList = _downloadList.Distinct().ToList();
				if (_downloadList.Count > 0) {
					// ジオハッシュタイルデータのダウンロードリストに内容がある場合

					// ダウンロードするジオハッシュタイルデータの数
					int geoHashCount = Mathf.Min (_downloadList.Count, OnceDownloadMax);

					// ダウンロードするジオハッシュタイルデータ一覧
					List<string> target = _downloadList.GetRange (0, geoHashCount);

					// ジオハッシュタイルデータをダウンロードするサブルーチンが終了するするまで待つ
					yield return WaitComplete (download (target));
				}

				//最終定時時間との間を開ける
				yield return new WaitForSeconds(1.0f);

				// ここで1フレーム待つ
				yield return null;
			}
		}

		/// <summary>
		/// Map control的な変更がおこった時の
		/// </summary>
		private void setupObserveMapCtrlChangeEvent ()
		{
			// Buffer(2, 1) pairs each event with the one before it: events A, B, C give [A,B] and
			// [B,C], so the first event emits nothing until a second arrives.
			var ctrl = Rader.onLocationAndScaleChangeEvent.AsObservable ().Buffer (2, 1)
				.Where (values => {
					// Passes when there are no tiles or the flag is set; otherwise only when the
					// newer value differs from the previous one.
					if(_geoHashTiles.Count == 0 || _changeGeoHashTiles){
						return true;
					}
					if (!values[0].Equals (values[1])) {
						return true;
					}
					return false;
				});
			
			// update uses the newer value of each pair, and AddTo ends the subscription when this
			// GameObject is destroyed.
			ctrl.Select (values => values [1]).Subscribe (value => {
				Debug.Log("マップコントロール変化有り");
				update (value.longtitude, value.latitude, (float)value.radius);
			}
			).AddTo (gameObject);
		}

		private IEnumerator download (List<string> downloadList)
		{
			// The codes are joined with no separator and used only for the log line.
			string log = string.Empty;
			foreach (var geoHash in downloadList) {
				log += geoHash;
			}
			Debug.Log ("周辺マップ取得: " + log);

			// APIリクエストを実行
			var request = app.web.api.ApiCatalog.周辺マップ取得 (downloadList);
			// The request is awaited by WaitComplete below, so manage does not start the next
			// batch until it ends. On failure the default API error flow runs and this GameObject
			// is deactivated, which stops its coroutines, and the batch stays queued.
			request.Subscribe (response => {
				// APIリクエスト成功

				Debug.Log ("周辺マップ取得成功");

				string ntime = response.ntime;
				// nntime, when present and non-empty, takes precedence over ntime as the tiles'
				// finish time.
				if (!string.IsNullOrEmpty (response.nntime)) {
					ntime = response.nntime;
				}

				// ダウンロードしたデータの表示の更新有効時間
				foreach (var geoHash in downloadList) {
					// Codes whose tile was destroyed while the request was running are skipped
					// here and in the treasure update.
					if (_geoHashTiles.ContainsKey (geoHash)) {
						_geoHashTiles [geoHash].finish = ntime.ToDateTime ();
					}

					// The first success for a code stores 1; a sixth success for the same code
					// makes the count 6, which exceeds 5 and sets _login.
					if(!_downloadCount.ContainsKey(geoHash)){
						_downloadCount[geoHash] = 1;
					} else {
						_downloadCount[geoHash]++;

						if(_downloadCount[geoHash] > 5){
							_login = true;
						}
					}
				}

				// 宝箱データを更新
				foreach (var entry in response.toTreasurePointsDictionary()) {
					string geoHash = entry.Key;
					app.data.TreasurePoints treasurePoints = entry.Value;
					if (_geoHashTiles.ContainsKey (geoHash)) {
						_geoHashTiles [geoHash].treasurePoints = treasurePoints;
					}
				}
				
				// ダウンロードリストを更新
				_downloadList.Removes(downloadList);
			}, error => {
				// APIリクエスト失敗

				Debug.Log ("周辺マップ取得失敗");

				// レスポンスエラーハンドラ
				app.flow.ApiErrorDefaultFlow.create (null).start (error);

				// ゲームオブジェクトを非活性化
				gameObject.SetActive (false);
			});

			// APIリクエストが終了するまで待つ
			yield return WaitComplete (request);
		}

		/// <summary>
		/// ジオハッシュタイルを作成します
		/// </summary>
		/// <param name="geoHash">生成する地域に対応するジオハッシュコード</param>
		public void createGeoHashTile (string geoHash)
		{
			// Creates the tile as a child of this object and stores it under its code, replacing
			// any existing entry; the OnDestroy hook removes the entry by the tile's geoHash and
			// raises _changeGeoHashTiles.
			GeoHashTile geoHashTile = GeoHashTile.create (gameObject).setup (geoHash);
			_geoHashTiles [geoHash] = geoHashTile;
			geoHashTile.OnDestroyAsObservable().Subscribe(_ => { 
				_geoHashTiles.Remove (geoHashTile.geoHash);
				this._changeGeoHashTiles = true;
			}).AddTo(gameObject);
		}
	}
}
