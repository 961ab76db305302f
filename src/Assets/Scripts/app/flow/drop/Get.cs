/*
 * Sends the device's picked-up drops, in localDrops' string form, to the drop API. On success it
 * empties localDrops, publishes the returned counts and succeeds. On error it ends the flow with
 * onError.
 */
namespace app.flow.drop {
	using UniRx;

	// 取得ドロップ送信フロー (レーダーで拾ったドロップをサーバーに送り、所持ドロップを受け取る)
	public class Get : briteren.framework.flow.Flow<UniRx.Unit> {
		// 作成
		public static app.flow.drop.Get create() {
			return InstanciateFlow<app.flow.drop.Get>();
		}

		// 開始
		public app.flow.drop.Get start() {
			this.StartCoroutine(this.取得());
			return this;
		}

		public System.Collections.IEnumerator 取得() {
			UnityEngine.Debug.Log("ドロップ取得");
			var localDrops = app.data.DataInterface.localDrops;
			var api = app.web.api.ApiCatalog.ドロップ取得(localDrops.ToString());

			// 成功時の処理
			api.Subscribe(response => {
				this.StartCoroutine(this.取得成功(response));
			}, error => {
				this.StartCoroutine(this.取得エラー(error));
			}).AddTo(this.gameObject);

			yield return this.wait(api);
		}

		public System.Collections.IEnumerator 取得成功(app.web.api.pr_get_drop.Response response) {
			UnityEngine.Debug.Log("取得成功");
			// 送ったドロップはサーバーの所持ドロップに入ったので、端末の分は空にする
			app.data.DataInterface.localDrops = new app.data.LocalDrops();
			var drops = app.data.Drops.create(response.drop);
			// Forces the notification, so subscribers run even when the new counts equal the old
			// ones.
			app.data.DataInterface.drops.SetValueAndForceNotify(drops);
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
