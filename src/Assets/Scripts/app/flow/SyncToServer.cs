/*
 * Runs five server flows in strict order: settings download, login, drop fetch, neighbor fetch and
 * player data fetch. SelectMany chains them so each starts only when the previous one emits. The
 * first error skips the remaining steps and goes to onError, and completion calls onSuccess.
 */
namespace app.flow {
	using UniRx;

	public class SyncToServer : briteren.framework.flow.Flow<UniRx.Unit> {
		// 作成
		public static app.flow.SyncToServer create() {
			return InstanciateFlow<app.flow.SyncToServer>();
		}

		// 開始
		public app.flow.SyncToServer start() {
			this.StartCoroutine(this.同期());
			return this;
		}

		// 同期
		public System.Collections.IEnumerator 同期() {
			var lockHandle = app.web.api.ApiManager.instance.signatureUpdating.@get(this);
			UnityEngine.Debug.Log("サーバー同期: 開始");
			UniRx.Observable.Return<UniRx.Unit>(null)
				.SelectMany(_ => {
					return app.DownloadSettings.create().start();
				})
				.SelectMany(_ => {
					return app.Longin.create().start();
				})
				.SelectMany(_ => {
					return app.flow.drop.Get.create().start();
				})
				.SelectMany(_ => {
					return app.flow.neighbor.Get.create().start();
				})
				.SelectMany(_ => {
					return app.flow.GetPlayerData.create().start();
				})
				.Subscribe(_ => {
					UnityEngine.Debug.Log("サーバー同期: 完了");
					this.onSuccess(null);
				}, error => {
					UnityEngine.Debug.LogError("サーバー同期: 失敗");
					this.onError(error);
				}).AddTo(this.gameObject);
			// The coroutine ends after one frame; the chain runs on its own, and AddTo disposes
			// the subscription if this GameObject is destroyed first.
			yield return null;
		}
	}
}
