namespace app.scene.maingame.menu.map
{
	using UnityEngine;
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
			return loadPrefabFromResources<MenuContent>(parent, prefabPath);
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

			return this;
		}
	}
}
