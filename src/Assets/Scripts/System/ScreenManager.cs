/*
 * Sets up Android system bars and the status bar area at launch and on resume. setupScreen is a
 * coroutine. It waits until NativeBridge reports the status bar is ready. On Android below 4.4 it
 * sizes StatusBarArea to 0. Otherwise it shows the bars over content, reads the bar height,
 * resizes StatusBarArea, and then makes the status bar translucent and hides the navigation bar.
 * onApplicationResume reapplies fullscreen and those bar states. StatusBarCtrlUnder4_4 restarts a
 * coroutine that leaves fullscreen and shows both bars.
 */
using UnityEngine;
using System.Collections;
using app.system;
using app.util;
using app.native;
using app.data;

namespace app.system
{
	public class ScreenManager : MonoBehaviour
	{
		private Coroutine statusBarCoroutine;

		public void setup()
		{
		}

		// アプリケーション起動時の処理
		public IEnumerator setupScreen()
		{
			// Polls once per frame with no timeout.
			while (!NativeBridge.GetStatusBarStandby())
			{
				// 情報が取れるまで待機する
				yield return null;
			}

			if (DataInterface.androidUnder4_4)
			{
				// Androidのみ4.4未満の場合、画面サイズを修正する
				Debug.Log("SIZE:" + ViewPortManager.GetStatusBarHeight());
				StatusBarArea.Resize(0);
			}
			else
			{
				// 描画の薄い部分を消すため
				ApplicationChrome.statusBarState = ApplicationChrome.States.VisibleOverContent;
                ApplicationChrome.navigationBarState = ApplicationChrome.States.VisibleOverContent;

				// Waits one frame after changing the bar states before reading the height.
				yield return null;

				float size = ViewPortManager.GetStatusBarHeightOrg();
				// When the height reads as 0, the fallback is 0.0390625 of the screen height; for
				// example, 1280 gives 50.
				if (size == 0)
				{
					// ViewPortManagerで取得したサイズが0だったときの対処
					ViewPortManager.statusBarHeight = ScreenSize.screenSize.y * 0.0390625f;

					Debug.Log("ステータスバーの高さを取得できませんでした:" + ViewPortManager.statusBarHeight);

				}
                else
                {
                    ViewPortManager.statusBarHeight = ViewPortManager.GetStatusBarHeight();

                    Debug.Log("ステータスバーの高さを取得しました:" + ViewPortManager.statusBarHeight);
                }

				StatusBarArea.Resize(ViewPortManager.statusBarHeight);

				yield return null;

				// ステータスバーを半透明に
				// ステータスバーの下にゲームを描画
                ApplicationChrome.statusBarState  = ApplicationChrome.States.TranslucentOverContent;
                ApplicationChrome.navigationBarState  = ApplicationChrome.States.Hidden;

				yield return null;
			}

		}

		// アプリケーション再開時の処理
		public void onApplicationResume()
		{
			if (DataInterface.androidUnder4_4)
			{
			}
			else
			{
				Screen.fullScreen = true;

				// ステータスバーを半透明に
				ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
                ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
				
			}
		}

		private void StatusBarCtrlUnder4_4()
		{
			// Stops any earlier run, so only one instance of the coroutine is active.
			if (statusBarCoroutine != null)
			{
				StopCoroutine(statusBarCoroutine);
				statusBarCoroutine = null;
			}

			statusBarCoroutine = StartCoroutine(_StatusBarCtrlUnder4_4());
		}

		/// <summary>
		/// 
		/// Androidのみ。Android4.4未満のとき用にステータスバーを復帰する
		/// 
		/// </summary>
		/// <returns></returns>
		IEnumerator _StatusBarCtrlUnder4_4()
		{
			// フルスクリーンを解除する
			Screen.fullScreen = false;

			// One frame passes between leaving fullscreen and showing the bars.
			yield return null;

			// ステータスバーとナビゲーションバーを表示する
			ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
			ApplicationChrome.navigationBarState = ApplicationChrome.States.Visible;
		}
	}
}
