/*
 * Holds the radar's scale state. change stores the scale type and converts map distances at that
 * type's zoom level into dot lengths: the visible radius and the drop and treasure pickup radii.
 * It also sets tresureApprRadius, which the radar publishes each frame. zoomLv and the dot lengths
 * are valid only after change has run for the current location.
 */
namespace app.scene.maingame.radar {
	using UnityEngine;
	using app.data;
	using app.system.location.map;
	using app.system.location;

	public class RadarScale {
		// 縮尺の種類 (ScaleType と同じ並び)
		public static class Type {
			public const int 大 = (int)ScaleType.DROP_TRESURE;
			public const int 中 = (int)ScaleType.MONSTER_SEARCHAREA;
			public const int 小 = (int)ScaleType.MONSTER_OUTERAREA;
			public const int 最小 = (int)ScaleType.MONSTER_DEBUG;
		}

		public  static float RADAR_SCALE_WIDTH = 508.0f;

		public  static float CENTER_CIRCLE_RADIUS = 0.5f;

		//	直接取得範囲(スケール0時)
		public  static float DROP_COLLECT_RADIUS = 0.53f;
		public  static float TREASURE_COLLECT_RADIUS = 0.53f;
		// サーチ範囲　
		public  static float SEARCHAREA_RADIUS = 2.5f;

		public  static float OUTERAREA_RADIUS = 5.0f;
		public  static float DEBUGAREA_RADIUS = 100;

		private int _type;
		public  float tresureApprRadius;

		/// <summary>
		/// Indexed by type, so type must be 0 to 3; for example type 1 gives zoom 13.
		/// </summary>
		public static int[] ZOOM_LEVEL = {
			16,
			13,
			12,
			9,
		};

		private float m_CurenntRadiusDotLength;
		private float m_DropSearchRadiusDotLength;
		private float m_TreasureSearchRadiusDotLength;

		public int type {
			get {
				return _type;
			}
		}
		public int zoomLv {
			get {
				return ZOOM_LEVEL[type];
			}
		}
		// 現在のレーダーの半径
		public float curenntRadiusDotLength {
			get {
				return m_CurenntRadiusDotLength;
			}
			set {
				m_CurenntRadiusDotLength = value;
			}
		}
		// ドロップの取得可能サイズ
		public float dropSearchRadiusDotLength {
			get {
				return m_DropSearchRadiusDotLength;
			}
			set {
				m_DropSearchRadiusDotLength = value;
			}
		}

		// トレジャーの取得可能サイズ
		public float treasureSearchRadiusDotLength {
			get {
				return m_TreasureSearchRadiusDotLength;
			}
			set {
				m_TreasureSearchRadiusDotLength = value;
			}
		}

		public void change(int nextType, double longitude, double latitude) {
			// Stored first because zoomLv, used by every calculation below, reads it.
			_type = nextType;
			// ドロップ、トレジャー探索画面
			switch((ScaleType)_type) {
			case ScaleType.DROP_TRESURE:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
					zoomLv,CENTER_CIRCLE_RADIUS);
				// Gives 1.2 here, 5.6 for MONSTER_SEARCHAREA and 8.0 for the outer and debug
				// scales. A type matching no case leaves this and curenntRadiusDotLength
				// unchanged.
				tresureApprRadius = (1.0f) * 1.2f;
				break;
	    	
			case ScaleType.MONSTER_SEARCHAREA:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
					zoomLv,SEARCHAREA_RADIUS);
				tresureApprRadius = (5.0f) * 1.12f;
				break;

			case ScaleType.MONSTER_OUTERAREA:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
					zoomLv,OUTERAREA_RADIUS);
				tresureApprRadius = (5.0f) * 1.6f;
				break;

			case ScaleType.MONSTER_DEBUG:
				curenntRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
					zoomLv, DEBUGAREA_RADIUS);
				tresureApprRadius = (5.0f) * 1.6f;
				break;
			}

			// ドロップの取得可能サイズ
			dropSearchRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
				zoomLv, Define.dropSearchRadius);

			// トレジャーの取得可能サイズ
			treasureSearchRadiusDotLength = MapCalculator.GetDotLengethByMapDistance(longitude,latitude,
				zoomLv, Define.searchRadius);

		}
	}
}
