/*
 * Downloads the base data, then the settings data from the base data's prpj URL, and stores each
 * in DataInterface.setting. It reports success only after both are set. Each download loops until
 * it yields an object, because a failed attempt leaves the result null once the error dialog
 * closes.
 */
using UniRx;

namespace app {
	// 基本データ(prbase)と設定データ(prpad)をダウンロードして DataInterface.setting に入れる。失敗したらダイアログの後にやり直す
	public class DownloadSettings : briteren.framework.flow.Flow<UniRx.Unit> {
		// 作成
		public static app.DownloadSettings create() {
			return InstanciateFlow<app.DownloadSettings>();
		}

		// 開始
		public app.DownloadSettings start() {
			this.StartCoroutine(this.ダウンロード());
			return this;
		}

		public System.Collections.IEnumerator ダウンロード() {
			UnityEngine.Debug.Log("基本データダウンロード: 開始");
			app.data.bootstrap.prbase pabase = null;
			while (pabase == null) {
				yield return this.StartCoroutine(this.取得<app.data.bootstrap.prbase>(app.data.DataInterface.apiServerEnvironment.baseJsonUrl, response => pabase = response));
			}
			app.data.DataInterface.setting.pabase = pabase;

			UnityEngine.Debug.Log("設定データダウンロード: 開始");
			app.data.bootstrap.prpad prpad = null;
			while (prpad == null) {
				yield return this.StartCoroutine(this.取得<app.data.bootstrap.prpad>(pabase.prpj, response => prpad = response));
			}
			app.data.DataInterface.setting.prpad = prpad;

			UnityEngine.Debug.Log("基本データダウンロード: 完了");
			this.onSuccess(null);
		}

		// 1回取得する。失敗したら通信エラーダイアログを閉じるまで待つ
		System.Collections.IEnumerator 取得<T>(string url, System.Action<T> onSuccess) {
			bool end = false;
			System.Exception failure = null;
			// Both callbacks set end, and the loop below polls it once per frame. A body that does
			// not map to T is reported as a JSON parse error instead of the original exception.
			briteren.framework.network.HttpRequest.create().setup(briteren.framework.network.Get.create(url, app.web.api.ApiCrypto.defaltHeaders, Define.HttpTimeoutDuration))
				.Subscribe(www => {
					try {
						onSuccess(LitJson.JsonMapper.ToObject<T>(www.text));
					}
					catch (System.Exception) {
						failure = new app.web.api.error.JSONパースエラー();
					}
					end = true;
				}, error => {
					failure = error;
					end = true;
				});
			while (!end) {
				yield return null;
			}
			if (failure != null) {
				UnityEngine.Debug.LogError("ダウンロード失敗: " + url + " " + failure);
				bool closed = false;
				// The caller's retry starts only after this dialog's close callback sets closed.
				app.ui.dialog.通信エラーダイアログ.create().setup(failure, () => closed = true);
				while (!closed) {
					yield return null;
				}
			}
		}
	}
}
