/*
 * Shows the data-restore confirmation dialog, waits for it to close, then calls the onClose
 * callback and reports success with null. create only stores the callback; start must be called to
 * run the flow.
 */
using UniRx;

namespace app.flow {
	// データ修復: 確認ダイアログで「はい」ならダウンロードキャッシュを消す
	public class ClearDownloadCache : briteren.framework.flow.Flow<UniRx.Unit> {
		System.Action _onClose;

		// 作成
		public static app.flow.ClearDownloadCache create(System.Action onClose) {
			var _this = InstanciateFlow<app.flow.ClearDownloadCache>();
			_this._onClose = onClose;
			return _this;
		}

		// 開始
		public app.flow.ClearDownloadCache start() {
			this.StartCoroutine(this.修復());
			return this;
		}

		public System.Collections.IEnumerator 修復() {
			UnityEngine.Debug.Log("データ修復");
			yield return this.wait(app.ui.dialog.データ復元確認ダイアログ.create().setup());
			if (this._onClose != null) {
				this._onClose();
			}
			this.onSuccess(null);
		}
	}
}
