/*
 * Checks the native RefuseApp flags. If neither reports a refused app as active or installed, the
 * flow closes at once. Otherwise it shows a dialog with no buttons and starts a coroutine that
 * polls each frame until both flags clear, then closes the dialog and the flow.
 */
namespace app.flow.system {
	/**
		確認フロー
		Flow => app.flow.system.CheckRefuseDisable
	*/
	using UnityEngine;
	using System.Collections;

	/** Class
	*/
	public class CheckRefuseDisable : briteren.framework.flow.Flow {
		/** Open
		*/
		public static app.flow.system.CheckRefuseDisable create() {
			return app.flow.system.CheckRefuseDisable.InstanciateFlow<app.flow.system.CheckRefuseDisable>();
		}
		/** Method
		*/
		public app.flow.system.CheckRefuseDisable start() {
			// flow route
			this.StartCoroutine(this.確認());

			return this;
		}

		/** Coroutines
		*/
		public IEnumerator 確認() {
			UnityEngine.Debug.Log("拒否アプリインストール: 確認");

			//拒否アプリが無ければ, 終了
			bool enable = app.native.RefuseApp.isActiveRefuseApp ||
				app.native.RefuseApp.isInstallRefuseApp;
			if (enable == false) {
				this.Close();
			}

			//検出されたら, ボタン無しダイアログを表示
			else {
				this.拒否アプリインストール時ダイアログ作成();
			}

			yield return null;
		}

		// 拒否アプリアンインストール待ち
		public IEnumerator 拒否アプリアンインストール待ち(app.ui.dialog.Dialog dialog) {
			UnityEngine.Debug.Log("拒否アプリインストール: 拒否アプリアンインストール待ち");

			// Polls without a timeout while either flag is set.
			while (app.native.RefuseApp.isActiveRefuseApp ||
				app.native.RefuseApp.isInstallRefuseApp) {
				yield return null;
			}

			dialog.requestForClose(true);
			this.Close();
		}

		// 拒否アプリインストール時ダイアログ作成
		private app.ui.dialog.Dialog 拒否アプリインストール時ダイアログ作成() {
			// ボタン無しダイアログ
			app.ui.dialog.Dialog dialog;

			// Reuses the invalid-location message key. Having no buttons, this dialog is closed
			// only by the polling coroutine started next.
			dialog = app.ui.dialog.ボタン無しダイアログ.create().setup(
				"拒否アプリ検出",
				null,
				Messages.GetMessage("不正な位置情報/文言")
			);

			// ダイアログをもとにコルーチンの開始
			StartCoroutine(拒否アプリアンインストール待ち(dialog));
			return dialog;
		}
	}
}
