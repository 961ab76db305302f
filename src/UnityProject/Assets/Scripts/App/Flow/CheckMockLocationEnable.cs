/*
 * Waits for mock locations to be turned off. If they are already off, the flow closes at once.
 * Otherwise an OK dialog warns about invalid location data. Pressing OK calls
 * intentDevelopmentServiceDisable and polls each frame until mock locations read as disabled, then
 * closes the dialog and the flow.
 */
namespace app.flow.system {
	using System.Collections;
	using app.system.location;

	/**
		確認フロー
		Flow => app.flow.system.CheckMockLocationEnable
	*/

	/** Class
	*/
	public class CheckMockLocationEnable : briteren.framework.flow.Flow {
		/** Open
		*/
		public static app.flow.system.CheckMockLocationEnable create() {
			return app.flow.system.CheckMockLocationEnable.InstanciateFlow<app.flow.system.CheckMockLocationEnable>();
		}
		/** Method
		*/
		public app.flow.system.CheckMockLocationEnable start() {
			// flow route
			this.StartCoroutine(this.確認());

			return this;
		}

		/** Coroutines
		*/
		public IEnumerator 確認() {
			UnityEngine.Debug.Log("擬似ロケーション無効: 確認");

			//#Step.1) 擬似ロケーション有効の確認
			var enable = app.system.location.LocationManager.isMockLocationEnable();

			//擬似ロケーション無効なら, 終了
			if (enable == false) {
				this.Close();
			}

			//有効なら, ダイアログを
			//「OK =>無効化処理を行い終了 」
			else {
				this.擬似ロケーション有効時ダイアログ作成();
			}

			yield return null;
		}

		// 擬似ロケーション無効化
		public IEnumerator 擬似ロケーション無効化(app.ui.dialog.Dialog dialog) {
			UnityEngine.Debug.Log("擬似ロケーション有効: 擬似ロケーション無効化");

			app.system.location.LocationManager.intentDevelopmentServiceDisable();

			// Polls without a timeout, so the flow stays open until the check turns false.
			while (app.system.location.LocationManager.isMockLocationEnable() == true) {
				yield return null;
			}

			dialog.requestForClose(true);
			this.Close();
		}

		// 擬似ロケーション有効時ダイアログ作成
		private app.ui.dialog.Dialog 擬似ロケーション有効時ダイアログ作成() {
			// OK(擬似ロケーション無効を行いダイアログ閉じる)
			app.ui.dialog.Dialog dialog = null;
			// The OK lambda captures this variable, which is already assigned by the time the
			// button can be pressed.
			dialog = app.ui.dialog.OKボタン付きダイアログ.create().setup(
				"不正な位置情報",
				null,
				Messages.GetMessage("不正な位置情報/文言"),
				()=>{
					this.StartCoroutine(this.擬似ロケーション無効化(dialog));
				},
				null,
				false
			);
			return dialog;
		}

		/** Static
		*/
		public static bool isMockLocationEnable() {
			// Queries LocationServiceUtil, not the LocationManager call that the flow itself
			// polls.
			return LocationServiceUtil.isMockLocationEnable();
		}
	}
}
