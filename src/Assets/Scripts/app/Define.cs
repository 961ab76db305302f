/*
 * Holds global constants. app.Define and app.util.Define are empty subclasses, so code in those
 * namespaces reaches the same static members through the name Define.
 */
using app.data;

/**
 * @brief アプリの定数.
 */
public class Define : briteren.framework.Define {
	public static string version = "3.8.1";
	public static string storeUrl = "market://details?id=jp.zenvitia.padRadar";
	public static string urlScheme = "padradar";

	public static float HttpTimeoutDuration = 10f;
	public static float ImageDownloadTimeoutDuration = 30f;

	//位置情報が取れない時の位置 (東京駅)
	public static GpsLocation defaultLocation = new GpsLocation(139.767125, 35.681236);

	//サーチ半径(km)
	public static float searchRadius = 0.3f;
	/// <summary>
	/// Both radii are in km, so 0.3f means 300 m.
	/// </summary>
	public static float dropSearchRadius = 0.3f;

	//コンボボーナス
	public static int COMBO_BONUS_START_COUNT = 3;
	/// <summary>
	/// Used with COMBO_BONUS_START_COUNT for the combo bonus; the values are plain counts.
	/// </summary>
	public static int COMBO_BONUS_COUNT = 5;

	// ジオハッシュ5文字のタイル (トレジャーはその5文字でタイルに分けられる)、一辺約4.89km
	public class GeoHash {
		public static int Precision = 5;
		public static float TileSize = 4.89f;
	}

	public class Api {
		public static float defalutExecutableApiPerSecond = 5f;
		public static int defaultRetryDuration = 3;
	}

	public class LocalSave {
		public static string Password = "padradar-localsave";
	}
}

namespace app {
	public class Define : global::Define {
	}
}

namespace app.util {
	public class Define : global::Define {
	}
}
