using UnityEngine;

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

	private static States _statusBarState = States.Unknown;
	private static States _navigationBarState = States.Unknown;

	public static States statusBarState {
		get { return _statusBarState; }
		set {
			if (_statusBarState != value) {
				Debug.Log("ステータスバー: " + value);
			}
			_statusBarState = value;
		}
	}

	public static States navigationBarState {
		get { return _navigationBarState; }
		set {
			if (_navigationBarState != value) {
				Debug.Log("ナビゲーションバー: " + value);
			}
			_navigationBarState = value;
		}
	}
}
