/*
 * Drives the main-game radar. Every frame Update recalculates input blocking, points the main
 * camera at the look target and switches the drop and tile managers on or off. When isUpdate
 * allows, it repositions the scaled root, offset root and tile map from the current GPS location,
 * then publishes position and treasure radius through state. setup must run once after create: it
 * builds the background, circle, player symbol and overlay that changeScaleType later resizes, and
 * it registers beacons whose native JSON callbacks arrive in onBeaconFireEvents. Search results
 * enter through onSearch, and the distance helpers compare map distances with RadarScale radii.
 */
namespace app.scene.maingame.radar {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UniRx;
	using UniRx.Triggers;
	using briteren.framework.util;
	using briteren.framework.util.tween;
	using app.data;
	using app.data.product;
	using app.data.radar;
	using app.network.api;
	using app.network.api2;
	using app.network.api2.data;
	using app.network.api2.request;
	using app.network.api2.response;
	using app.scene.maingame.map;
	using app.scene.maingame.menu.map;
	using app.scene.maingame.radar.target.drop;
	using app.scene.maingame.radar.target.monster;
	using app.scene.maingame.radar.target.treasure;
	using app.system.location;
	using app.system.location.map;

	public class Radar : Scene.Object {

		public class BeaconEvent : UnityEvent<app.native.Beacon.Data> {}
		public class BeaconAreaInEvent : BeaconEvent {}
		public class BeaconAreaOutEvent : BeaconEvent {}

		public RadarScale radarScale = new RadarScale();
		private static Radar _instance;

		[SerializeField]
		private GameObject _root;

		[SerializeField]
		private GameObject _offsetRoot;

		[SerializeField]
		private GameObject _tileMapRoot;

		[SerializeField]
		private GeoHashTileManager _geoHashTileManager;

		[SerializeField]
		private target.drop.ViewManager _dropDrawerManager;

		[SerializeField]
		private app.scene.maingame.radar.target.monster.ViewManager _monsterTargetViewManager;

		[SerializeField]
		private target.treasure.ViewManager _treasureViewManager;

		[SerializeField]
		private MovingDistanceManager _movingDistanceManager;

		[SerializeField]
		private TextingWhileWalking _textingWhileWalking;

		private RadarBg _radarBg;
		private map.RadarCircle _radarCircle;

		[SerializeField]
		private GameObject _playerSymbolRoot;
		private RadarPlayerSymbol _playerSymbol;

		[SerializeField]
		private GameObject _breadCrumbsRoot;
		private RadarOverlayEffect _radarOverlayEffect;

		[SerializeField]
		private GameObject _radarObjects;

		[SerializeField]
		private BoxCollider _inputBolockingCollider;

		private bool m_First = true;

		private List<app.native.Beacon.Data> _beaconData = null;

		public BeaconAreaInEvent beaconAreaInEvent = new BeaconAreaInEvent();
		public BeaconAreaOutEvent beaconAreaOutEvent = new BeaconAreaOutEvent();

		/// <summary>
		/// Update replaces this every frame with the current latitude, longitude and
		/// tresureApprRadius.
		/// </summary>
		public ReactiveProperty<State> _state = new ReactiveProperty<State>();

		public struct State
		{
			public double	longtitude;
			public double	latitude;
			public double	radius;
		}
		
		public static Radar instance {
			get { return _instance; }
		}

		public static Radar create(GameObject parent)
		{
			Radar	radar = BehaviourEx.loadPrefabFromResources<Radar>(Scene.RadarPrefabDirectory + "/Radar", parent);
			Debug.Assert(radar != null);

			radar.SetActive(true);

			return radar;
		}

		public Transform rootTransform {
			get { return _root.transform; }
		}
		public GeoHashTileManager geoHashTileManager {
			get { return _geoHashTileManager; }
		}
		private target.drop.ViewManager dropDrawerManager {
			get { return _dropDrawerManager; }
		}
		private app.scene.maingame.radar.target.monster.ViewManager monsterTargetViewManager {
			get { return _monsterTargetViewManager; }
		}
		public RadarBg radarBg {
			get { return _radarBg; }
		}
		public map.RadarCircle radarCircle {
			get { return _radarCircle; }
		}
		public RadarPlayerSymbol playerSymbol {
			get { return _playerSymbol; }
		}
		public GameObject breadCrumbsRoot {
			get { return _breadCrumbsRoot; }
		}
		public RadarOverlayEffect radarOverlayEffect {
			get { return _radarOverlayEffect; }
		}
		private GameObject radarObjects {
			get { return _radarObjects; }
		}
		public ReactiveProperty<State> state{
			get { return _state; }
		}
		public bool inputBolocking {
			get { return _inputBolockingCollider.enabled;}
			// Writes the collider only when the value actually changes.
			set { if( _inputBolockingCollider.enabled != value){ _inputBolockingCollider.enabled = value; } }
		}
		public GpsLocation location {
			get { return DataInterface.currentGpsLocation; }
		}
		public double longitude {
			get { return location.longitude; }
		}
		public double latitude {
			get { return location.latitude; }
		}

		private void Awake()
		{
			// Set on Awake, so the most recently awakened radar is the one returned by instance.
			_instance = this;
		}

		public void setup()
		{
			// These four children must exist before changeScaleType below, which calls into
			// radarBg, radarOverlayEffect and radarCircle.
			_radarBg = RadarBg.create(gameObject);
			_radarBg.setup();

			_radarCircle = map.RadarCircle.create(_root);
			_radarCircle.setup();

			_playerSymbol = RadarPlayerSymbol.create(_playerSymbolRoot);
			_playerSymbol.setup();

			_radarOverlayEffect = RadarOverlayEffect.create(gameObject);
			_radarOverlayEffect.setup();

			changeScaleType((int)ScaleType.DROP_TRESURE);

			// The native plugin is initialised, given the callback target and fed every
			// master-data beacon UUID; Setup is called last. The callback is named by strings, so
			// renaming this GameObject or onBeaconFireEvents needs this call updated.
			app.native.Beacon.instance.Init();
			app.native.Beacon.instance.SetFireEventsCallback(gameObject.name, "onBeaconFireEvents");
			foreach (var uuid in DataInterface.masterData.beaconData) { app.native.Beacon.instance.AddBeacon (uuid, "jp.zenvitia.padRadar"); }
			app.native.Beacon.instance.Setup ();
		}

		public class Triggers
		{
			public int trigger_id;
			public Type type;
			public List<Beacons> beacons;
			public string signal_condition;
			public string region_condition;
		}
		public class Action_data
		{
			public string action;
			public string text;
		}
		public class Type
		{
			public bool signal   = false;
			public bool region   = false;
			public bool time     = false;
			public bool datetime = false;
		}
		public class Beacons
		{
			public int    beacon_id;
			public int    major;
			public int    minor;
			public string uuid;
			public Location_check location_check;
			public Location location;
		}
		public class Location_check
		{
			public int type;
			public int distance;
			public int term_of_validity;
		}
		public class Location
		{
		}

		private void Update ()
		{
			updateInputBlocking();

			// レーダーのカメラをつねに見つめる状態
			scene.sceneSetting.mainCamera.gameObject.transform.LookAt(scene.sceneSetting.look.transform);

			// Uses a non-short-circuit OR, so both sides are evaluated. The drop manager is active
			// when input is not blocked or when a treasure get is in progress.
			dropDrawerManager.SetActive( !inputBolocking | target.treasure.ViewManager.instance.isGetting );

			// Tiles are hidden while a GPS search is in progress.
			if(LocationManager.isSearchingGps) {
				geoHashTileManager.SetActive(false);
			}
			else {
				geoHashTileManager.SetActive(true);
			}

			// m_First is cleared only after a refresh actually runs, so the first permitted frame
			// always redraws.
			if(isUpdate()) {
				update();
				m_First = false;
			}

			_state.Value = new State(){
				latitude	= latitude,
				longtitude	= longitude,
				radius		= radarScale.tresureApprRadius
			};
		}

		// ここに条件で処理を受け付けない設定をいれる
		static public bool InputPermitCheck() {

			// Input is refused during a framework critical section or while any dialog exists.
			if( Framework.isCriticalSection() || 
				briteren.framework.Managers.overlayManager.dialogManager.isDialogExist() ) { return false; }
			
			return true;
		}

		private void updateInputBlocking ()
		{
			// With no current menu nothing is written, so inputBolocking keeps its previous value.
			// Any non-Menu screen blocks input; the Menu screen blocks only during a treasure get.
			if( scene.currentMenu != null ) {

				if( scene.currentMenu is Menu ) {

					if( target.treasure.ViewManager.instance.isGetting ) { inputBolocking = true; }
					else { inputBolocking = false; }

				}
				else { inputBolocking = true; }
			}
		}

		private void OnDestroy() {
		}

		private bool isUpdate() {
			// Called before the early returns so the location is polled every frame even when the
			// redraw is skipped.
			bool locationMove = LocationManager.update();

			if(LocationManager.isSearchingGps) { return false; }

			if(!InputPermitCheck()) { return false; }
			
			// ゲット中もしくはドロパクン
			if(target.treasure.ViewManager.instance.isGetting ||
			   target.drop.ViewManager.instance.isDropCollecting) {
				return false;
			}

			if(!briteren.framework.Managers.inputManager.enable) { return false; }
			
			// ロケーションの移動がなくて
			// 初回でないか
			// 座標が変わっていなければ
			// 更新対象外
			if(locationMove && !m_First && !LocationManager.isLocationChanged ) { return false; }

			return true;
		}

		// レーダーのデフォルトの更新
		public void update() {
			// Centres the radar at (0, 0) using the current GPS position and the zoom of the
			// active scale.
			update(0, 0, longitude, latitude, radarScale.zoomLv);
		}

		// レーダーの更新
		// centerXとcenterYは広がっているタイルマップの中心点からの座標
		public void update(int centerX, int centerY, double _longitude, double _latitude, int zoomLv) { 
			// Converts longitude and latitude to integer world map coordinates at the given zoom
			// level.
			int worldX = MapCalculator.LongitudeToX(_longitude,zoomLv);
			int worldY = MapCalculator.LatitudeToY(_latitude,zoomLv);

			update(centerX, centerY, worldX, worldY, zoomLv);
		}
		public void update(int centerX, int centerY, int worldX, int worldY, int zoomLv) { 
			
			// Fits the current radius diameter into RADAR_SCALE_WIDTH; a radius of 127 dots gives
			// 508 / 254 = 2.
			float scale = RadarScale.RADAR_SCALE_WIDTH / (radarScale.curenntRadiusDotLength * 2.0f);
			_root.transform.localScale    = new Vector3(scale,scale,scale);

			//レーダー全体
			_root.transform.localPosition = new Vector3(centerX,0,centerY);//レーダー中心座標

			// Moves the offset root by the opposite of the root's centre.
			_offsetRoot.transform.localPosition = new Vector3(-centerX,0,-centerY);//レーダー半径分移動

			// The & 0xFF mask keeps the position inside a 256-unit block. For worldX = worldY =
			// 1000, 1000 & 255 = 232, so the tile map sits at x = 128 - 232 = -104 and z = -128 +
			// 232 = 104.
			_tileMapRoot.transform.localPosition = new Vector3(128 - (worldX & 0xFF),0,-128 + (worldY & 0xff));

			//周辺点線
			radarCircle.ChangeScaleCicle(longitude, latitude,zoomLv,
				RadarScale.CENTER_CIRCLE_RADIUS,RadarScale.RADAR_SCALE_WIDTH);
		}
	  
		// レーダーのスケールタイプを変える
		public void changeScaleType(int sceleType) {
			// The scale must change first, because update and the later calls read the new radius
			// and zoom level.
			radarScale.change(sceleType, longitude, latitude);
			update();
			geoHashTileManager.updateTresureTransforms();
			radarBg.changeScale(sceleType);
			radarOverlayEffect.changeScale(sceleType);

			radarCircle.onChangeRange(sceleType);
			radarCircle.ChangeScaleCicle(longitude, latitude, radarScale.zoomLv,
				RadarScale.CENTER_CIRCLE_RADIUS,RadarScale.RADAR_SCALE_WIDTH);

			// Drop and monster targets are cleared for every scale change and restored from local
			// save only for DROP_TRESURE.
			target.drop.ViewManager.instance.clear();
			monsterTargetViewManager.clear();

			// 探索画面へ切り替わるときには別でAPIで取る
			if(sceleType == (int)ScaleType.DROP_TRESURE)
			{
				target.drop.ViewManager.instance.restoreFromLocalSave();
				monsterTargetViewManager.restoreFromLocalSave(false);
			}
		}

		public class SearchResult
		{
			public Drops dropTarges;
			public List<app.data.radar.monster.Target> monsterTargets = new List<app.data.radar.monster.Target>();
			public bool findNewMonster;
			public int alignmentId;
			public bool 同位置サーチ許可 = false;
		}

		public void onSearch(SearchResult searchResult) {
			onFind(searchResult.dropTarges, searchResult.同位置サーチ許可);
			onFindMonster(searchResult.findNewMonster);
		}

		// ドロップ探索
		private void onFind(Drops allDrops, bool 同位置サーチ許可) {
			// Builds drop points around the current position from the search result and hands them
			// to the drop view manager.
			DropPoints dropPoints = DropFactory.newDropPoints(longitude, latitude, allDrops, 同位置サーチ許可);
			target.drop.ViewManager.instance.addNewDropPoints(dropPoints);
		}

		// モンスター探索
		public void onFindMonster(bool findNewMonster) {
			monsterTargetViewManager.restoreFromLocalSave(findNewMonster);
		}

		/// <summary>
		/// Showing the reader objects.
		/// </summary>
		public void showReaderObjects() {
			if(radarObjects.activeSelf == false) { radarObjects.SetActive(true); }
		}

		/// <summary>
		/// Hides the reader objects.
		/// </summary>
		public void hideReaderObjects() {
			if(radarObjects.activeSelf == true) { radarObjects.SetActive(false); }
		}

		/// <summary>
		/// Raises the beacon fire events event.
		/// </summary>
		/// <param name="str">String.</param>
		public void onBeaconFireEvents(string str)
        {
			// Parses the plugin's JSON and raises beaconAreaInEvent once for each entry in the
			// response.
			app.native.Beacon.Response res = LitJson.JsonMapper.ToObject<app.native.Beacon.Response> (str);
       		foreach (var data in res) { beaconAreaInEvent.Invoke(data); }
        }

        /// <summary>
        /// Disp the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public void Disp(app.native.Beacon.Data data)
		{
			// Lists uuid, major, minor and timestamp one per line, then shows them in an OK dialog
			// whose callback does nothing.
			string str = string.Empty;
			str += data.uuid + "\n";
			str += data.major + "\n";
			str += data.minor + "\n";
			str += data.timestamp + "\n";
			app.ui.dialog.OKボタン付きダイアログ.create().setup("ビーコン検出", Messages.GetMessage("ビーコン検出"), str , () => {});
        }

		/// <summary>
		/// Busy while drops are being collected, a treasure get is running or treasure searching is
		/// locked.
		/// </summary>
		public bool isBusy() {
			if(target.drop.ViewManager.instance.isDropCollecting) {
				return true;
			}
			if(target.treasure.ViewManager.instance.isGetting) {
				return true;
			}
			if(target.treasure.ViewManager.instance.treasureSearchingLocks.isLocked) {
				return true;
			}

			return false;
		}

		// サーチ位置からの距離を算出する
		public double サーチ位置からの距離(double _longitude, double _latitude)
		{
			DateTime? lastTime = DataInterface.search.lastSearchDateTime;

			if(lastTime.HasValue == false) {
				// With no search yet, this returns a distance far above SEARCHAREA_RADIUS (2.5),
				// so such positions count as outside the searched area.
				return 4.5e+07;
			}
			else {
				double distanse = MapCalculator.Distance(DataInterface.search.lastSearchLatitude, DataInterface.search.lastSearchLongitude,
														 _latitude, _longitude);
				// Divided by 1000 so the result is in the unit of the RadarScale radii it is
				// compared with.
				return distanse / 1000.0;
			}
		}

		public double 現在位置からの距離(double _longitude, double _latitude)
		{
			double distanse = MapCalculator.Distance(latitude, longitude, _latitude, _longitude);
			return distanse / 1000.0;
		}

		// サーチ済み && サーチ範囲板に関わらずサーチ範囲に入っているか
		public bool サーチ済みでサーチ範囲内か(double _longitude, double _latitude)
		{
			double 距離 = サーチ位置からの距離(_longitude, _latitude);
			// Inclusive: a distance of exactly 2.5 counts as inside.
			if(距離 <= RadarScale.SEARCHAREA_RADIUS == true) {  return true; }
			else { return false; }
		}

		// ドロップを取得できる範囲内に入っているか
		public bool ドロップ取得可能範囲内か(double _longitude, double _latitude)
		{
			return true;
		}

		// トレジャーを取得できる範囲内に入っているか
		public bool トレジャー取得可能範囲内か(double _longitude, double _latitude)
		{
			double 距離 = 現在位置からの距離(_longitude, _latitude);
			// Inclusive test against TREASURE_COLLECT_RADIUS (0.53), measured from the current GPS
			// position rather than the last search point.
			if(距離 <= RadarScale.TREASURE_COLLECT_RADIUS == true) {  return true; }
			else { return false; }
		}

		// レーダーの自分の位置から画面の中心の座標を求める
		// 経度、緯度をワールドマップ座標から求める
		public Vector3 画面中心からの座標(double _longitude, double _latitude, int _zoomLv)
		{
			Vector3 result = Vector3.zero;
			// Item1 and Item2 of each tuple are world map x and y. x is their difference, and z is
			// the negated y difference, so a point with a larger map y ends up at a smaller z.
			UniRx.Tuple<int,int,int,int,int,int> my = MapCalculator.GetWordmapInfo(longitude, latitude, _zoomLv);
			UniRx.Tuple<int,int,int,int,int,int> point = MapCalculator.GetWordmapInfo(_longitude, _latitude, _zoomLv);
			result.x = point.Item1 - my.Item1;
			result.z = -(point.Item2 - my.Item2);

			return result;
		}


		// 経度、緯度をワールドマップ座標から求める
		public	Vector3	画面中心からの座標2( double _longitude, double _latitude, int _zoomLv )
		{
			Vector3 result = Vector3.zero;

			// Same as the method above, but measured from longitude 0, latitude 0 instead of from
			// the player.
			UniRx.Tuple<int,int,int,int,int,int>	my = MapCalculator.GetWordmapInfo(0, 0, _zoomLv);
			UniRx.Tuple<int,int,int,int,int,int>	point = MapCalculator.GetWordmapInfo(_longitude, _latitude, _zoomLv);
			result.x = point.Item1 - my.Item1;
			result.z = -(point.Item2 - my.Item2);

			return result;
		}
	}
}
