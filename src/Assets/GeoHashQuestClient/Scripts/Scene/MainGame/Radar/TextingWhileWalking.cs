/*
 * Repeatedly waits for the player to cover a set distance and a set time. It then shows a
 * walking-with-phone warning once the map menu is up and no drop or treasure pickup is running.
 * While both constance thresholds are zero it only idles one frame at a time. Each pass takes
 * fresh baselines.
 */
using UnityEngine;
using UnityEngine.UI;
using briteren.framework.locks;
using UnityEngine.Assertions;
using briteren.framework.input;
using app.ui.parts.button;
using app.ui.dialog;
using System.Collections;
using briteren.framework;
using System;
using System.Collections.Generic;
using UniRx;
using briteren.framework.coroutine.async;
using app.data;

namespace app.scene.maingame.radar
{
	public class TextingWhileWalking : Scene.Object
	{
		IEnumerator Start ()
		{
			StartCoroutine (start ());
			yield return null;
		}

		IEnumerator start ()
		{
			while (true) {
				if (DataInterface.constance.歩きスマホに注意ダイアログ表示距離閾値 == 0
				   && DataInterface.constance.歩きスマホに注意ダイアログ表示時間閾値 == 0) {
					yield return null;
				} else {
					yield return StartCoroutine (条件監視 ());
					yield return StartCoroutine (条件発火状態 ());		
				}
			}
		}

		IEnumerator 条件監視 ()
		{
			// Baselines are captured once per pass. With 500 already moved and a threshold of 100,
			// the check needs more than 600 moved and the time threshold passed.
			var 距離閾値 = DataInterface.todaysActivityInfo.Value.movingDistance + DataInterface.constance.歩きスマホに注意ダイアログ表示距離閾値;
			var 時間閾値 = Framework.clientTime.AddSeconds (DataInterface.constance.歩きスマホに注意ダイアログ表示時間閾値);

			while (true) {
				if(距離閾値 < DataInterface.todaysActivityInfo.Value.movingDistance
				   && 時間閾値 < Framework.clientTime){
					break;
				}
				yield return null;
			}
		}
		IEnumerator 条件発火状態 ()
		{
			while(
					(!(scene.currentMenu is app.scene.maingame.menu.map.Menu)) ||
				(app.scene.maingame.radar.target.drop.ViewManager.instance != null && app.scene.maingame.radar.target.drop.ViewManager.instance.isDropCollecting)
				|| (app.scene.maingame.radar.target.treasure.ViewManager.instance != null && app.scene.maingame.radar.target.treasure.ViewManager.instance.isGetting)
			){
				yield return null;
			}
			// Waits for the OK dialog to finish before the outer loop starts the next pass.
			yield return wait (歩きスマホに注意ダイアログの作成());	
		}

		Dialog 歩きスマホに注意ダイアログの作成()
		{
			return OKボタン付きダイアログ.create().setup(
				"歩きスマホに注意ダイアログ",
				Messages.GetMessage("歩きスマホに注意"),
				Messages.GetMessage("歩きスマホに注意/文言"),
				()=>
				{
				}
			);
		}
	}
}
