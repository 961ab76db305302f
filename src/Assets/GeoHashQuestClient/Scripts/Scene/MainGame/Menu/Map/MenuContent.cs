/*
 * Builds the map menu's content from the prefab at prefabPath under a given parent, then setup
 * adds the search button, satellite, treasure-updating and radar-scale children on the same
 * GameObject and starts the coordinate display. radarScaleController stays null until setup has
 * run.
 */
namespace app.scene.maingame.menu.map
{
	using UnityEngine;
	using UniRx;
	using briteren.framework.util;

	/*
	 * マップのメニュー内容
	 */
	public class MenuContent : menu.MenuContent
	{
		private SearchButton _searchButton;
		private Satellite _satellite;
		private TreasureUpdating _treasureUpdating;
		private RadarScaleController _radarScaleController;

		[SerializeField]
		private UnityEngine.UI.Text _gpsLocationText;

		/*
		 * プレハブパス
		 */
		public static string prefabPath
		{
			get
			{
				return "Prefabs/Scene/MainGame/Menu/Map/MenuContent";
			}
		}

		/*
		 * プレハブからインスタンスを生成する
		 */
		public static MenuContent create(GameObject parent)
		{
			return loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		/*
		 * 縮尺切り替えボタン
		 */
		public RadarScaleController radarScaleController
		{
			get
			{
				return _radarScaleController;
			}
		}

		/*
		 * コンテンツ組み立て
		 */
		public MenuContent setup(Menu menu)
		{
			_searchButton = SearchButton.create(gameObject).setup(menu);
			_satellite = Satellite.create(gameObject);
			_treasureUpdating = TreasureUpdating.create(gameObject);
			_radarScaleController = RadarScaleController.create(gameObject);

			// 位置座標表示 (オプション): ONの間、現在地の緯度経度を表示する
			app.data.DataInterface.optionSettings
				.CombineLatest(app.data.DataInterface.locationInfo, (optionSettings, location) => optionSettings.enableDisplayGpsLocation ? location : null)
				.Subscribe(location =>
				{
					// CombineLatest emits only after both sources have a value, and it maps to
					// null while the option is off. A null location hides the text, and any other
					// location shows it. AddTo ends the subscription when this GameObject is
					// destroyed.
					_gpsLocationText.gameObject.SetActive(location != null);
					if (location != null)
					{
						_gpsLocationText.text = location.latitude + ", " + location.longitude;
					}
				}).AddTo(gameObject);

			return this;
		}
	}
}
