/*
 * Ensures the device location setting is on before the flow closes. If it already is, the flow
 * closes at once. Otherwise an OK dialog appears. Pressing OK opens the location settings and
 * polls every frame until the setting is on, then closes the dialog and the flow.
 */
namespace app.flow.system {
	/** 確認フロー
		Flow => app.flow.system.CheckLocationEnable
	*/
	using UnityEngine;
	using System.Collections;

	/** Class
	*/
	public class CheckLocationEnable : briteren.framework.flow.Flow {
		/** Open
		*/
		public static app.flow.system.CheckLocationEnable create() {
			return app.flow.system.CheckLocationEnable.InstanciateFlow<app.flow.system.CheckLocationEnable>();
		}
		/** Method
		*/
		public app.flow.system.CheckLocationEnable start() {
			// flow route
			this.StartCoroutine(this.確認());

			return this;
		}

		/** Coroutines
		*/
		public IEnumerator 確認() {
			UnityEngine.Debug.Log("位置情報有効: 確認");

			//#Step.1) 位置情報の設定/確認
			var enable = app.native.LocationManager.instance.ChkLocationSetting();

			//位置情報有効なら, 終了
			if (enable == true) {
				this.Close();
			}

			//無効なら, ダイアログを
			//「OK =>位置情報設定画面に遷移」
			else {
				this.位置情報無効時ダイアログ作成();
			}

			yield return null;
		}

		// 位置情報有効化
		public IEnumerator 位置情報有効化(app.ui.dialog.Dialog dialog) {
			UnityEngine.Debug.Log("位置情報有効: 位置情報有効化");

			app.native.LocationManager.instance.LocationServiceSetting();

			// There is no timeout: if the user never enables location, the flow and the dialog
			// stay open.
			while (app.native.LocationManager.instance.ChkLocationSetting() == false) {
				yield return null;
			}

			dialog.requestForClose(true);
			this.Close();
		}

		// 位置情報無効時ダイアログ作成
		private app.ui.dialog.Dialog 位置情報無効時ダイアログ作成() {
			// OK（位置情報の設定画面からダイアログ閉じる）
			app.ui.dialog.Dialog dialog = null;
			// The lambda captures the variable, which is assigned before OK can be pressed, so it
			// receives the created dialog.
			dialog = app.ui.dialog.OKボタン付きダイアログ.create().setup(
				"位置情報の設定",
				null,
				Messages.GetMessage("位置情報の設定/文言"),
				()=>{
					this.StartCoroutine(this.位置情報有効化(dialog));
				},
				null,
				false
			);
			return dialog;
		}
	}
}
