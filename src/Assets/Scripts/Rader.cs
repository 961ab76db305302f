/*
 * Drives the map radar view. It builds the background, range circles, player symbol and overlay
 * effect under itself. Each frame it decides whether to redraw the map around the current GPS
 * position. A redraw converts latitude and longitude to world-map pixels at the current RaderScale
 * zoom, scales the root so the chosen radius fills RADER_SCALE_WIDTH, and shifts the tile map by
 * the offset inside a 256-unit block. setup must run after create, because changeScaleType, called
 * at its end, uses every child it builds.
 */
using UnityEngine;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.network;
using app;
using app.data;
using app.serverinterface;
using app.scene.maingame;
using app.scene.maingame.map;
using UnityEngine.Assertions;

/**
 * 地図UI本体を担当します。
 * 距離計算の規定などはドキュメントをご参照下さい。
 */
public class Rader : CoroutineBehaviour {
	public class LocationAndScaleChangeEvent : UnityEngine.Events.UnityEvent<LocationAndScale> {}
	public struct LocationAndScale {
		public double longtitude;
		public double latitude;
		public double radius;
	}
	/// <summary>
	/// Raised from Update on every frame, not only when something changes, with the current
	/// position and the scale's tresureApprRadius.
	/// </summary>
	public static LocationAndScaleChangeEvent onLocationAndScaleChangeEvent = new LocationAndScaleChangeEvent();

	private static Rader _instance;
	public static Rader instance {
		get {return _instance;}
	}

	/// ルートオブジェクト
	[SerializeField] private GameObject _root;
	public Transform rootTransform {
		get {return _root.transform;}
	}

	[SerializeField] private GameObject _offsetRoot;

	/// 地図のルート
	[SerializeField] private GameObject _tileMapRoot;

	/// ジオハッシュに関する処理をしているオブジェクト
	[SerializeField] private GeoHashTileManager _geoHashTileManager;
	public GeoHashTileManager geoHashTileManager {
		get {return _geoHashTileManager;}
	}
	
	[SerializeField] private DropDrawerManager _dropDrawerManager;
	private DropDrawerManager dropDrawerManager {
		get {return _dropDrawerManager;}
	}

	private RadarBg _raderBg;
	public RadarBg raderBg {
		get {return _raderBg;}
	}

	/// 円のスケールとか調整してくれるやつら
	private RaderCircle _raderCircle;
	public RaderCircle raderCircle {
		get {return _raderCircle;}
	}

	/// 地図の中心に表示される現在地のシンボル
	[SerializeField] private GameObject _playerSymbolRoot;
	private RaderPlayerSymbol _playerSymbol;
	public RaderPlayerSymbol playerSymbol {
		get {return _playerSymbol;}
	}

	/// 現在地から通った跡
	[SerializeField] private GameObject _breadCrumbsRoot;
	public GameObject breadCrumbsRoot {
		get {return _breadCrumbsRoot;}
	}

	private RaderOverlayEffect _raderOverlayEffect;
	public RaderOverlayEffect raderOverlayEffect {
		get {return _raderOverlayEffect;}
	}

	/// メンテモードや通信中はレーダーマップを隠す。
	[SerializeField] private GameObject _raderObjects;
	private GameObject raderObjects {
		get {return _raderObjects;}
	}

	/// 地図操作不可オブジェクトトグル用コライダー
	[SerializeField] private BoxCollider _inputBolockingCollider;

	/// マップの入力がブロックされているか
	public bool inputBolocking {
		// Blocking is the enabled state of a collider, so enabling it blocks map input without a
		// separate flag; the setter writes only when the value changes.
		get {return _inputBolockingCollider.enabled;}
		set {
			if(_inputBolockingCollider.enabled != value) {
				_inputBolockingCollider.enabled = value;
			}
		}
	}
    /// 地図の縮尺
	public RaderScale raderScale = new RaderScale();

	/// <summary>
	/// True until the first redraw in Update, letting isUpdate force that redraw even when
	/// LocationManager reports no change.
	/// </summary>
	private bool m_First = true;

	public app.data.GpsLocation location {
		get {
			return DataInterface.currentGpsLocation;
		}
	}

	public double longitude {
		get {return location.longitude;}
	}

	public double latitude {
		get {return location.latitude;}
	}

	/// <summary>
	/// Loads the Map/Rader prefab under parent and activates it; setup must still be called before
	/// the radar draws anything.
	/// </summary>
	public static Rader create(GameObject parent) {
		var ret = ResourceManager.Instanciate<Rader>(Scene.ScenePrefabDirectory + "Map/Rader", parent);
		Debug.Assert(ret != null);
		ret.SetActive(true);

		return ret;
	}

	void Awake() {
		_instance = this;
	}
	

	/// <summary>
	/// Children are created before changeScaleType, which calls into the background, circle and
	/// overlay effect; the circle goes under _root so it follows the root scale set in update.
	/// </summary>
	public void setup() {
		_raderBg = RadarBg.create(gameObject);	
		_raderBg.setup();

		_raderCircle = RaderCircle.create(_root);
		_raderCircle.setup();

		_playerSymbol = RaderPlayerSymbol.create(_playerSymbolRoot);
		_playerSymbol.setup();

		_raderOverlayEffect = RaderOverlayEffect.create(gameObject);
		_raderOverlayEffect.setup();

		changeScaleType(RaderScale.TYPE_LARGE);		
	}
	
	void Update () {
		updateInputBlocking();

		// The main camera is re-aimed at the look target every frame, keeping it pointed there
		// while other code, such as the overlay wipe, moves it.
		Scene.instance.sceneSetting.mainCamera.gameObject.transform.LookAt(Scene.instance.sceneSetting.look.transform);
		//ドロップが表示されるべき条件
   		dropDrawerManager.SetActive(!inputBolocking | TreasureDrawerManager.instance.isGetting);

		//マップをオフにする、しないの処理
		if ( LocationManager.isSearchingGps ) {
			geoHashTileManager.SetActive(false);
		}else{
			geoHashTileManager.SetActive(true);
		}

		if ( isUpdate() ) {
			update();		
			// m_First is cleared only after a redraw actually happens, so the forced first redraw
			// waits until GPS search, dialogs, collecting and input allow it.
			m_First = false;
		}

		onLocationAndScaleChangeEvent.Invoke(new LocationAndScale(){latitude=latitude, longtitude=longitude,radius=raderScale.tresureApprRadius});
	}

	public static bool InputPermitCheck() {
		// False while the framework is in a critical section or any suspended or opened dialog
		// exists; isUpdate uses it to skip redraws.
		if ( Framework.isCriticalSection() || Managers.overlayManager.dialogManager.isSuspendDialogExist() || Managers.overlayManager.dialogManager.isOpenedDialogExist() ) {
			return false;
		}

		return true;
	}


	/// <summary>
	/// With no current menu the blocking state is left as it was; the map menu blocks only while a
	/// treasure is being collected, and any other menu always blocks.
	/// </summary>
	private void updateInputBlocking() {
		if(Scene.instance.body.menuManager.currentMenu != null) {
			if(Scene.instance.body.menuManager.currentMenu is app.scene.maingame.menu.map.Menu) {
				if(TreasureDrawerManager.instance.isGetting) {
					inputBolocking = true;
				} else {
					inputBolocking = false;
				}
			} else {
				inputBolocking = true;
			}
		}
	}

	void OnDestroy() {
		app.service.LocationService.instance.stopService();
	}

	private bool isUpdate() {
		
		// Polled first so the location manager advances every frame, even when an early return
		// below skips the redraw.
		bool updated = LocationManager.update();
		
		if ( LocationManager.isSearchingGps ) {
			return false;
		}

		if ( !InputPermitCheck() ) {
			return false;
		}

		if ( TreasureDrawerManager.instance.isGetting || DropDrawerManager.instance.isDropCollecting ) {
			return false;
		}

		if(!Managers.inputManager.enable) {
			return false;
		}
		
		// Skips only when the manager reported an update, the first redraw is done and the
		// location did not change; a false result from LocationManager.update therefore still
		// redraws.
		if ( updated && !m_First && !LocationManager.isLocationChanged ) {
			return false;
		}

		return true;
	}

	//現在位置に移動
	public void update() {
		update(0,0,longitude, latitude ,raderScale.zoomLv);
	}

	public void update(int  centerX, int centerY,double _longitude, double _latitude ,int zoomLv) {
		int _worldX = MapCalculator.LongitudeToX(_longitude, zoomLv);
		int _worldY = MapCalculator.LatitudeToY(_latitude, zoomLv);

		update(centerX, centerY, _worldX, _worldY, zoomLv);
	}

	public void update(int  centerX, int centerY, int worldX, int worldY, int zoomLv) {
		
		// Example: with curenntRadiusDotLength 127 the diameter is 254 dots and the scale is 508 /
		// 254 = 2, so the chosen radius spans the radar width.
		float  scale = RaderScale.RADER_SCALE_WIDTH / (raderScale.curenntRadiusDotLength*2);		
	
		_root.transform.localScale = new Vector3(scale, scale, scale);
		_root.transform.localPosition = new Vector3(centerX, 0, centerY);
		_offsetRoot.transform.localPosition = new Vector3(-centerX, 0, -centerY);
		// worldX & 255 is the position inside a 256-unit block. For example, worldX 1000 gives
		// 232, so x = 128 - 232 = -104. Y is negated onto Z.
		_tileMapRoot.transform.localPosition = new Vector3(128 - (worldX & 255), 0 , -128 + (worldY & 255));
		
		raderCircle.ChangeScaleCicle(longitude,latitude,zoomLv,RaderScale.CENTER_CIRCLE_RADIUS,RaderScale.RADER_SCALE_WIDTH);
	}

	// レーダー範囲変更ボタンのコールバック
	public void changeScaleType(int sceleType) {

		// The scale changes first so that update and the circle use the new zoom and dot length.
		raderScale.change(sceleType, longitude, latitude);
		update();

		geoHashTileManager.updateTresureTransforms();
		raderBg.changeScale(sceleType);
		raderOverlayEffect.changeScale(sceleType);
		raderCircle.onChangeRange(sceleType);
		raderCircle.ChangeScaleCicle(longitude,latitude,raderScale.zoomLv,RaderScale.CENTER_CIRCLE_RADIUS,RaderScale.RADER_SCALE_WIDTH);

		// Drop markers are cleared on every range change and reloaded from local save only for
		// TYPE_LARGE.
		DropDrawerManager.instance.clear();
		if ( sceleType == RaderScale.TYPE_LARGE ) {
			DropDrawerManager.instance.restoreFromLocalSave();
		}
	}
	
	public void SearchTarget(Drops allDrops, bool 同位置サーチ許可) {
		// Builds drop points around the current position from allDrops and hands them to the drop
		// manager for display.
		var dropPoints = DropFactory.newDropPoints(longitude, latitude, allDrops, 同位置サーチ許可);
			
		DropDrawerManager.instance.addNewDropPoints(dropPoints);
	}

	/// レーダーマップを表示します。
	public void showReaderObjects() {
		if (!_raderObjects.activeSelf) {
			_raderObjects.SetActive(true);
		}
	}

	public void hideReaderObjects() {
		if (_raderObjects.activeSelf) {
			_raderObjects.SetActive(false);
		}
	}

	/// サーチ位置からの距離(km)
	public double サーチ位置からの距離(double _longitude, double _latitude) {
		// Without any recorded search the method returns 45000000, far above SEARCHAREA_RADIUS, so
		// サーチ済みでサーチ範囲内か is false. Distance is divided by 1000 to give km.
		if (DataInterface.search.lastSearchDateTime.HasValue) {
			return MapCalculator.Distance(DataInterface.search.lastSearchLatitude, DataInterface.search.lastSearchLongitude, _latitude, _longitude) / 1000;
		}
		return 45000000d;
	}

	/// 現在位置からの距離(km)
	public double 現在位置からの距離(double _longitude, double _latitude) {
		return MapCalculator.Distance(this.latitude, this.longitude, _latitude, _longitude) / 1000;
	}

	/// サーチ済みでサーチ範囲内か？
	public bool サーチ済みでサーチ範囲内か(double _longitude, double _latitude) {
		var distance = instance.サーチ位置からの距離(_longitude, _latitude);
		if (distance <= RaderScale.SEARCHAREA_RADIUS) {
			return true;
		}
		return false;
	}

	/// ドロップ取得可能範囲内か
	public bool ドロップ取得可能範囲内か(double _longitude, double _latitude) {
		return true;
	}

	/// トレジャーが取得可能な範囲内かどうか
	public bool トレジャー取得可能範囲内か(double _longitude, double _latitude) {
		var distance = instance.現在位置からの距離(_longitude, _latitude);
		// In range when within TREASURE_COLLECT_RADIUS (0.53) of the current position, boundary
		// included.
		if (distance <= RaderScale.TREASURE_COLLECT_RADIUS) {
			return true;
		}
		return false;
	}

	/// 中央からの相対位置を返す
	public Vector3 画面中心からの座標(double _longitude, double _latitude, int _zoomLv) {
		// 相対位置
		Vector3 relativePos = Vector3.zero;

		// ターゲットの位置
		var targetWordMapInfo = MapCalculator.GetWordmapInfo(longitude, latitude, _zoomLv);

		// 目的の位置
		var objectiveWordMapInfo = MapCalculator.GetWordmapInfo(_longitude, _latitude, _zoomLv);

		// XY座標の差を取る
		relativePos.x = objectiveWordMapInfo.Item1 - targetWordMapInfo.Item1;
		// Map Y is negated onto Z, as in update.
		relativePos.z = -(objectiveWordMapInfo.Item2 - targetWordMapInfo.Item2);

		return relativePos;
	}

	/// 原点からの相対位置を返す
	public Vector3 画面中心からの座標2(double _longitude, double _latitude, int _zoomLv) {
		// 相対位置
		Vector3 relativePos = Vector3.zero;

		// 原点の位置
		var targetWordMapInfo = MapCalculator.GetWordmapInfo(0, 0, _zoomLv);

		// 目的の位置
		var objectiveWordMapInfo = MapCalculator.GetWordmapInfo(_longitude, _latitude, _zoomLv);

		// XY座標の差を取る
		relativePos.x = objectiveWordMapInfo.Item1 - targetWordMapInfo.Item1;
		// Same pixel difference as 画面中心からの座標, but measured from longitude 0, latitude 0 instead of
		// the current position, so the result does not move with the player.
		relativePos.z = -(objectiveWordMapInfo.Item2 - targetWordMapInfo.Item2);

		return relativePos;
	}
}
