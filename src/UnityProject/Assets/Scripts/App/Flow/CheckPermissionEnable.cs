/*
 * Requests a runtime permission and waits for the native permission window to close. start
 * registers this GameObject's name and a callback method with the native side before sending the
 * request, so results can reach onPermissionReqResultCallback. While the window shows, a Retry
 * result requests the permission again. After the window closes, a still-missing permission brings
 * up an OK dialog that opens the app's info screen. The flow closes once that dialog finishes.
 */
namespace app.flow.system {
	/**
		確認フロー
		Flow => app.flow.system.CheckPermissionEnable
	*/
	using UnityEngine;
	using System.Collections;

	/** Class
	*/
	public class CheckPermissionEnable : briteren.framework.flow.Flow {
		/** Field
		*/

		// Property
		private bool m_Retry = false;

		/** Open
		*/
		public static app.flow.system.CheckPermissionEnable create() {
			return app.flow.system.CheckPermissionEnable.InstanciateFlow<app.flow.system.CheckPermissionEnable>();
		}

		/** Method
		*/
		public app.flow.system.CheckPermissionEnable start(string permission, string text, int reqNum) {
			// パーミッション要求
			app.native.NativeBridge.SetPermissionReqResultCallback (this.name, "onPermissionReqResultCallback");
			app.native.NativeBridge.requestPermissions(permission, reqNum);

			this.StartCoroutine(this.パーミッション有効化待ち(permission, text));

			return this;
		}

		// パーミッション有効化待ち
		public IEnumerator パーミッション有効化待ち(string permission, string text) {
			UnityEngine.Debug.Log("パーミッション無効: パーミッション有効化待ち");

			// 初期化
			this.m_Retry = false;

			//パーミッションウィンドウが下ろされるまで待機
			while(app.native.NativeBridge.isPermissionWindowEnable(permission) == true) {

				UnityEngine.Debug.Log("CheckPermissionEnable:0");

				//Retryが指定されていたら、パーミッション取得を開始
				if (this.m_Retry == true) {
					// Cleared before requesting again, so one Retry triggers one request; retries
					// use request code 10, not the code passed to start.
					this.m_Retry = false;
					app.native.NativeBridge.requestPermissions (permission, 10);
					//起動後更新のためのウェイト
					yield return this.wait (2f);
				}
				yield return null;
			}

			//パーミッションが利用可能でないなら, エラーダイアログ表示
			//「OK => パーミッション設定に遷移」
			if (app.native.NativeBridge.isSelfPermission(permission) == false) {
				// Waits for the dialog to finish, so the flow closes only after the user has dealt
				// with it.
				yield return this.wait (this.パーミッション無効時ダイアログ作成(text));
			}

			this.Close();
		}

		// パーミッション無効時ダイアログ作成
		private app.ui.dialog.Dialog パーミッション無効時ダイアログ作成(string text) {
			// OK（アプリ情報画面を開く）
			app.ui.dialog.Dialog dialog = null;
			dialog = app.ui.dialog.OKボタン付きダイアログ.create().setup(
				"パーミッション有効化待ち",
				null,
				Messages.GetMessage(text),
				()=>{
					app.native.Utility.instance.OpenAppInfo("jp.zenvitia.padRadar");
				},
				null,
				true
			);
			return dialog;
		}

		// PermissionReqResultCallback取得
		public void onPermissionReqResultCallback(string str){
			// Any result other than Retry is ignored; the wait loop watches the window state
			// instead.
			if( str == "Retry" ){
				this.m_Retry = true;
			}
		}
	}
}
