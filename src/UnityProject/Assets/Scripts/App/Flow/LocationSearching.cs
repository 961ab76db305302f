/*
 * While the location service is searching for GPS, shows a blinking message on the high UI layers,
 * waits for the search to end, removes the message and closes. If no search is running, it closes
 * at once. A static helper builds a separate location-updating OK dialog.
 */
using UnityEngine;
using System.Collections;
using briteren;
using briteren.framework.flow;
using app.ui.parts.dialog;
using app.ui;
using briteren.framework.util;
using briteren.framework;


namespace app.flow.system
{
	public class LocationSearching : Flow
	{
		public static LocationSearching create()
		{
			return InstanciateFlow<LocationSearching>();
		}

		public LocationSearching start()
		{
			StartCoroutine (確認());
			return this;
		}

		public IEnumerator 確認()
		{
			if (LocationManager.isSearchingGps)
			{
				var blinkMessage = LocationSearchingMessage.Load (scene.maingame.Scene.instance.sceneSetting.uGuiHighLayers);

				while (LocationManager.isSearchingGps) {
					yield return null;
				}

				GameObject.Destroy (blinkMessage.gameObject);
				this.Close ();

				yield return new WaitForSeconds (1.5f); //1.5秒間
			}
			else
			{
				this.Close ();
			}

		}

		#region ダイアログ
		//現在位置更新中ダイアログ
		public static Dialog 現在位置更新中ダイアログ作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("現在地更新中"
				, null
				, Messages.GetMessage("現在地更新中/文言")
				, () => { //OKボタンCB
				}, null
				, true);
		}
		#endregion
	}

}
