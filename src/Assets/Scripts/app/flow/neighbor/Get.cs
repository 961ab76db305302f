/*
 * Fetches nearby users when isPadAcount is true and publishes them to DataInterface.neighbors.
 * Other accounts skip the request, wait 0.1 seconds, report success and close. API success and
 * error go to separate coroutines that call onSuccess or onError.
 */
using UniRx;
namespace app.flow.neighbor {
	// ちかくの人取得フロー
	public class Get : briteren.framework.flow.Flow<UniRx.Unit> {
		// 作成
		public static app.flow.neighbor.Get create() {
			return InstanciateFlow<app.flow.neighbor.Get>();
		}

		// 開始
		public app.flow.neighbor.Get start() {
			this.StartCoroutine(this.取得());
			return this;
		}

		public System.Collections.IEnumerator 取得() {
			if (app.data.DataInterface.account.isPadAcount()) {
				UnityEngine.Debug.Log("ちかくの人取得");
				var api = app.web.api.ApiCatalog.ちかくの人取得();

				// 成功時の処理
				api.Subscribe(response => {
					this.StartCoroutine(this.取得成功(response));
				}, error => {
					this.StartCoroutine(this.取得エラー(error));
				}).AddTo(this.gameObject);

				// Holds this coroutine until the API observable finishes.
				yield return this.wait(api);
			}
			else {
				yield return this.wait(0.1f);
				UnityEngine.Debug.Log("ゲスト => ちかくの人取得必要なし");
				this.onSuccess(null);
				this.Close();
			}
		}

		public System.Collections.IEnumerator 取得成功(app.web.api.pr_get_near_user.Response response) {
			UnityEngine.Debug.Log("取得成功");
			var data = app.data.Neighbors.create(response.users);
			// SetValueAndForceNotify pushes to subscribers even when the new value equals the
			// current one.
			app.data.DataInterface.neighbors.SetValueAndForceNotify(data);
			this.onSuccess(null);
			yield return null;
		}

		public System.Collections.IEnumerator 取得エラー(System.Exception error) {
			UnityEngine.Debug.LogError("取得エラー");
			this.onError(error);
			yield return null;
		}
	}
}
