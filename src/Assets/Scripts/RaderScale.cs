/*
 * Holds the radar's current range type and turns that type's ground radius into map dot lengths at
 * the matching zoom. change must be called with the current position before the dot lengths are
 * read, since they stay 0 until then. Rader.setup does this through changeScaleType(TYPE_LARGE).
 */
using UnityEngine;

using briteren.network;
using app;

public class RaderScale {
	public const int TYPE_LARGE = 0;
	public const int TYPE_MIDDLE = 1;
	public const int TYPE_SMALL = 2;
	public const int TYPE_DEBUG = 3;

	/// 地図横幅
	public static float RADER_SCALE_WIDTH = 508f;
	/// 画面中央の円半径
	public static float CENTER_CIRCLE_RADIUS = 0.5f;
	/// ドロップ取得可能圏内半径
	public static float DROP_COLLECT_RADIUS = 0.53f;	// kmに変更
	/// トレジャー取得可能圏内半径
	public static float TREASURE_COLLECT_RADIUS = 0.53f;	// kmに変更
	/// サーチ可能範囲内半径
	public static float SEARCHAREA_RADIUS = 2.5f;
	/// サーチ可能外円半径
	public static float OUTERAREA_RADIUS = 5;	
	/// サーチ可能距離デバッグ
	public static float DEBUGAREA_RADIUS = 100;
	
	private int _type;

	// レーダーのズーム
	public static int[] ZOOM_LEVEL = new int[]{16, 13, 12, 9};

	/// 地図の表示サイズで見た距離
	public float tresureApprRadius;
	private float m_CurenntRadiusDotLength;
	private float m_DropSearchRadiusDotLength;
	private float m_TreasureSearchRadiusDotLength;

	// 場面に応じて設定する変数(コード短縮のため)
	public int type {
		get {
			return _type;
		}
	}
	
	public int zoomLv {
		get { return ZOOM_LEVEL[type];}
	}
	
	public float curenntRadiusDotLength {
		get { return m_CurenntRadiusDotLength; }
		set { m_CurenntRadiusDotLength = value; }
	}
	public float dropSearchRadiusDotLength {
		get { return m_DropSearchRadiusDotLength; }
		set { m_DropSearchRadiusDotLength = value; }
	}
	public float treasureSearchRadiusDotLength {
		get { return m_TreasureSearchRadiusDotLength; }
		set { m_TreasureSearchRadiusDotLength = value; }
	}

	/// 地図縮尺変更
	public void change(int nextType, double longitude, double latitude) {
	
		// The type is stored before the switch because zoomLv reads ZOOM_LEVEL[type]; a type
		// outside 0–3 makes that index throw at the search-radius lines below.
		_type = nextType;

		// LARGE fits CENTER_CIRCLE_RADIUS (0.5) to the radar radius, MIDDLE SEARCHAREA_RADIUS
		// (2.5), SMALL OUTERAREA_RADIUS (5) and DEBUG DEBUGAREA_RADIUS (100).
		switch(_type){
			case TYPE_LARGE:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  RaderScale.CENTER_CIRCLE_RADIUS);
				tresureApprRadius = 1.2f;
			break;

			case TYPE_MIDDLE:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  RaderScale.SEARCHAREA_RADIUS);
				tresureApprRadius = 5.6f;
			break;

			case TYPE_SMALL:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  RaderScale.OUTERAREA_RADIUS);
				tresureApprRadius = 8;
			break;

			case TYPE_DEBUG:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  RaderScale.DEBUGAREA_RADIUS);
				tresureApprRadius = 8;
			break;
		}
		
		// Drop and treasure search radii come from Define and are recomputed for every type, so
		// they follow the new zoom.
		dropSearchRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  Define.dropSearchRadius);		
		treasureSearchRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude, latitude, zoomLv,  Define.searchRadius);		
	}
}
