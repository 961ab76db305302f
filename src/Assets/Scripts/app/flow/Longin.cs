/*
 * Logs in, first storing a new random uuid if none is saved. On success it stores the pid, sets up
 * ApiCrypto with the returned keys, saves locally and syncs master data to the version the server
 * returned. The flow succeeds only when that sync does, and an error from either step ends it with
 * onError.
 */
using UniRx;

namespace app {
	// ログイン: アカウント(uuid, pid)を決め、通信の鍵を受け取り、マスターデータを同期する
	public class Longin : briteren.framework.flow.Flow<UniRx.Unit> {
		// 作成
		public static app.Longin create() {
			return InstanciateFlow<app.Longin>();
		}

		// 開始
		public app.Longin start() {
			this.StartCoroutine(this.ログイン());
			return this;
		}

		public System.Collections.IEnumerator ログイン() {
			UnityEngine.Debug.Log("ログイン: 開始");
			if (string.IsNullOrEmpty(app.data.DataInterface.uuid)) {
				// Format "N" gives 32 hex digits with no hyphens.
				app.data.DataInterface.uuid = System.Guid.NewGuid().ToString("N");
			}

			// パズドラ連動リクエストがあればログインで連動する (成功するまで残しておく)
			var api = app.web.api.ApiCatalog.ログイン(App.link.lastRequest(false));
			api.Subscribe(response => {
				UnityEngine.Debug.Log("ログイン: 成功 pid=" + response.id);
				App.link.lastRequest();
				app.data.DataInterface.pid = response.id;
				app.web.api.ApiCrypto.setup(response.ak, response.time, response.sk);
				app.LocalSaveManager.save(false);
				this.StartCoroutine(this.マスターデータ同期(response.mver));
			}, error => {
				UnityEngine.Debug.LogError("ログイン: 失敗");
				this.onError(error);
			}).AddTo(this.gameObject);
			yield return null;
		}

		// ログインで受け取ったバージョンのマスターデータにする
		public System.Collections.IEnumerator マスターデータ同期(app.data.MasterData.Version version) {
			app.flow.SyncMasterData.create().start(version).Subscribe(_ => {
				this.onSuccess(null);
			}, error => {
				this.onError(error);
			}).AddTo(this.gameObject);
			yield return null;
		}
	}
}
