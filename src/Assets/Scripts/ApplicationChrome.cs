/// <summary>
/// Androidのステータスバーとナビゲーションバーの表示状態
/// </summary>
public static class ApplicationChrome {
	public enum States {
		Unknown,
		Visible,					// 表示
		VisibleOverContent,			// ゲームの上に表示
		TranslucentOverContent,		// ゲームの上に半透明で表示
		Hidden,						// 非表示
	}

	public static States statusBarState = States.Unknown;
	public static States navigationBarState = States.Unknown;
}
