/*
 * Downloads an awarded wallpaper and saves it to the camera roll after the user confirms. Yes
 * starts the download under a timed input lock, and the resulting texture is passed to
 * CopyFileToCameraRoll. A success or failure dialog follows, and its OK closes the flow. No closes
 * the flow immediately.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using briteren.framework.flow;
using briteren.framework.scene;
using briteren.framework;
using briteren.framework.web.api.tornado;
using app.data.drop.award;
using app.data;
using app.web;
using app.ui;
using app.ui.parts.dialog;
using Messages = data.Messages;

namespace app.flow.drop
{
	/// <summary>
	/// 壁紙取得
	/// </summary>
	public class GetWallpaper : ApiErrorDefaultFlow
	{
		private Wallpaper _wallpaper;

		public static GetWallpaper create(
			Wallpaper wallpaper
		)
		{
			Debug.Assert(wallpaper != null);
			var self = InstanciateFlow<GetWallpaper>();
			self._wallpaper = wallpaper;
			return self;
		}

		//---------------------------------------------------------

		public GetWallpaper start()
		{
			ダウンロードおよび保存ダイアログ作成();
			return this;
		}

		/// <summary>
		/// ダウンロードおよび保存
		/// </summary>
		public IEnumerator ダウンロードおよび保存()
		{
			// Input is locked for this object during the request, with 5.0 passed as the lock's
			// time argument.
			using (briteren.framework.Managers.inputManager.inputLock(gameObject, 5.0f))
			{
				var daid = _wallpaper.daid;
				var api = ApiCatalog.壁紙ダウンロード(daid);
				api.Subscribe(
					response =>
					{
						Debug.Log("壁紙ダウンロード成功");
						StartCoroutine(壁紙保存(response._texture, daid));
					},
					error =>
					{
						Debug.Log("壁紙ダウンロード失敗");
						// A failed download goes to the inherited default error handling.
						StartCoroutine(デフォルトエラー処理(error));
					}
				);
				yield return WaitComplete(api);
			}
		}


		/// <summary>
		/// 壁紙保存
		/// </summary>
		/// <returns></returns>
		private IEnumerator 壁紙保存(UnityEngine.Texture2D texture, int daid)
		{
			Debug.Log("壁紙保存します。");

			using (briteren.framework.Managers.inputManager.inputLock(gameObject, 5.0f))
			{
				// The file name comes from the wallpaper id, so daid 12 gives wallpaper_12.png.
				// The copy is polled once per frame while isBusy() is true.
				CopyFileToCameraRoll.Copy(texture, "wallpaper_"+daid+".png");
				while (CopyFileToCameraRoll.isBusy())
				{
					yield return null;
				}
			}

			// A negative result from getResult() means the save failed.
			if (CopyFileToCameraRoll.getResult() < 0)
			{//失敗
				保存失敗ダイアログ作成();
			}
			else
			{
				保存完了ダイアログ作成();
			}

			//フリーズ防止
			yield return Resources.UnloadUnusedAssets();

		}


		private Dialog ダウンロードおよび保存ダイアログ作成()
		{
			return YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成
			(
				"壁紙保存",
				Messages.GetMessage("壁紙保存"),
				Messages.GetMessage("壁紙保存/文言"),
				() =>
				{
					StartCoroutine(ダウンロードおよび保存());
				},
				() =>
				{
					Close();
				},
				true
			).setupDefaultBackKeyAction();
		}

		private Dialog 保存完了ダイアログ作成()
		{
			// The completion message begins with the Android save location text, followed by a
			// line break and "に".
			var place = Messages.GetMessage("壁紙保存場所Android");
			var body = place+"\nに"+Messages.GetMessage("壁紙保存完了/文言");
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("壁紙保存完了", Messages.GetMessage("壁紙保存完了"), body, 
					() =>
					{
						Close();
					}, null, true
				).setupDefaultBackKeyAction()
			;
		}

		private Dialog 保存失敗ダイアログ作成()
		{
			var body = Messages.GetMessage("壁紙保存失敗/文言");
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("壁紙保存失敗", null, body, 
					() =>
					{
						Close();
					}, null, true
				).setupDefaultBackKeyAction()
			;
		}

	}

}
