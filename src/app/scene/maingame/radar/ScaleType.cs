namespace app.scene.maingame.radar {

	// レーダーの縮尺の種類 (RadarScale.ZOOM_LEVEL の並び)
	public enum ScaleType {
		// ドロップ、トレジャー探索画面
		DROP_TRESURE = 0,
		// サーチ範囲
		MONSTER_SEARCHAREA = 1,
		// サーチ範囲の外円
		MONSTER_OUTERAREA = 2,
		// デバッグ用の範囲
		MONSTER_DEBUG = 3,
	}
}
