/*
 * Runs the logo scene's start-up sequence and then hands off to the notice scene. Start waits on
 * each step in turn: clean, setup, fade-in, the location checks, a half-second pause, and finally
 * a scene change with a 0.5-second white transition. check repeats until location services are on
 * and the fine-location permission is granted. For each missing condition it launches a prompt
 * flow and waits for it to finish.
 */
namespace app.scene.logo {
	using System.Collections;

	public class Scene : briteren.framework.scene.Scene {

		/** Static
		*/
		public static string ScenePrefabDirectory {
			get {
				return briteren.framework.Define.Prefab.SCENE + "Logo/";
			}
		}

		public static void Register() {
			briteren.framework.scene.SceneManager.Register<Scene>(Scene.ScenePrefabDirectory);
		}

		/** Mono
		*/

		// 起動時実行するfunction
		private IEnumerator Start() {
			UnityEngine.Debug.Log("ロゴ画面");

			// Systemの準備
			yield return this.wait(this.clean());
			yield return this.wait(this.setup());

			// fadeIn
			yield return this.wait(this.fadeIn());

			//各種確認(サービス有効化, パーミッション)
			yield return this.wait(this.check());

			// 待機
			yield return this.wait(0.5f);

			// ロゴ画面が終了し次第、告知画面へ遷移
			briteren.framework.Managers.sceneManager.requestSceneChange<app.scene.notice.Scene>(UnityEngine.Color.white, 0.5f);
		}

		/** Coroutines
		*/

		// シーン設定
		private IEnumerator setup() {
			// 外部参照するリソース
			AppInit.Load ();

			yield return null;
		}

		// 各種確認(サービス状態, パーミッション, ...)
		private IEnumerator check() {
			UnityEngine.Debug.Log("各種確認(サービス状態, パーミッション etc...)/開始");

			// 位置情報とパーミッションが有効になるまで確認
			var loop = true;
			// Both conditions are read again after the prompt flows end, so a user who dismisses a
			// prompt without enabling the setting is prompted again.
			while(loop){

				//位置情報が有効でない場合 位置情報無効時ダイアログ作成
				if (app.native.LocationManager.instance.ChkLocationSetting() == false) {
					yield return this.wait(app.flow.system.CheckLocationEnable.create().start());
				}

				// 位置情報パーミッションが無効な場合
				if (app.native.NativeBridge.isSelfPermission("android.permission.ACCESS_FINE_LOCATION") == false) {
					// The third argument becomes the native request code, and the message key is
					// shown if the permission stays denied.
					yield return this.wait(app.flow.system.CheckPermissionEnable.create().start(
						"android.permission.ACCESS_FINE_LOCATION",
						"位置情報の設定/文言",
						10
					));
				}

				// 各種確認(サービス状態, パーミッション, ...)完了を確認
				if(
					(app.native.LocationManager.instance.ChkLocationSetting() == true) &&
					(app.native.NativeBridge.isSelfPermission("android.permission.ACCESS_FINE_LOCATION") == true)
				){
					loop = false;
				}
			}

			// 各種確認(サービス状態, パーミッション, ...)完了
			UnityEngine.Debug.Log("各種確認/完了");
		}
	}
}
