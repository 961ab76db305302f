/*
 * Runs a Google Play services check as a coroutine and acts on the status code: 0 connects
 * location services, 3 opens the services' app settings and checks again, 1 or 2 opens the store
 * page then restarts and quits the app, and any other code quits. A nonzero code first shows a
 * one-button dialog whose callback, found by this object's name, sets a flag the coroutine polls.
 * The component destroys itself once the loop ends.
 */
using UnityEngine;
using System.Collections;

namespace app.native {
	public class GooglePlayServicesCheck : MonoBehaviour {
		private bool m_isGooglePlayServicesCallback;

		public GooglePlayServicesCheck setup () {
			return this;
		}

		public GooglePlayServicesCheck start () {
			StartCoroutine (execute ());
			return this;
		}

		private IEnumerator execute () {
			bool loop = false;
			do {
				loop = false;
				int googlePlayserviceStatus = GooglePlayServicesManager.instance.CheckGooglePlayServices ();
				if(googlePlayserviceStatus != 0) {
					// 返り値が SUCCESS 以外なら、Google Play Service に関するエラー。
					Utility.instance.OpenDialog_OneButton("GooglePlay開発者サービス", "Google Play開発者サービスにてエラーが発生しました:"+googlePlayserviceStatus, "OK", gameObject.name, "googlePlayServicesCallBack");
					// Waits a frame at a time until googlePlayServicesCallBack runs; the flag is
					// then cleared so a later dialog waits again.
					while (m_isGooglePlayServicesCallback == false) {
						yield return null;
					}
					m_isGooglePlayServicesCallback = false;
					switch (googlePlayserviceStatus)
					{
					case 1:
					case 2:
						GooglePlayServicesManager.instance.OpenGooglePlay("com.google.android.gms");
						// GooglePlay を開くまで少し待つ
						yield return new WaitForSeconds(0.5f);
						// ネイティブ接続再起動
						NativeBridge.Restart(1000);
						NativeBridge.AppFinish();
						while(true) {yield return null;}
					case 3:
						Utility.instance.OpenAppInfo("com.google.android.gms");
						// 立ち上げるまで少し待つ
						yield return new WaitForSeconds(0.5f);
						// アプリの情報を開いて無効になっているアプリをオンにしてもらう
						// オンになったかチェックを繰り返す
						loop = true;
						break;
					default:
						// 重大なエラー。アプリを終了
						NativeBridge.AppFinish();
						while(true) {yield return null;}
					}
				} else {
					LocationManager.instance.LocationConnect();
				}
			} while(loop);
			Destroy(this);
		}
		public void googlePlayServicesCallBack(string message) {
			m_isGooglePlayServicesCallback = true;
		}
	}
}
