/*
 * After start() is called, a coroutine checks every frame for interruptions, but only outside
 * framework critical sections. A pending link request sends the app back to the title screen and
 * parks the coroutine for good. Refused apps, mock location, a disabled location service and a
 * missing fine-location permission each start a system check flow. Those checks run in order, and
 * the coroutine waits for each flow to finish before the next, so one pass can run several flows
 * one after another.
 */
using app.system.location;
using briteren.framework;
using briteren.framework.util;
using UnityEngine;
using System.Collections;

namespace app.scene.maingame.request
{
	
	internal class InterruptionCheck : app.util.Behaviour
	{
		public InterruptionCheck start()
		{
		    StartCoroutine(監視());
		    return this;
		}

        IEnumerator 監視()
        {
            Debug.Log("各種割り込み処理監視開始");

            while (true)
            {
                if (!Framework.isCriticalSection())
                {
                    if (App.link.isRequested)
                    {
                        //連動リクエストを受け取った時点でゲーム終了。
                        //再起動時に連動処理に乗る。

                        Debug.Log("連動リクエスト検出=>タイトルに戻ります");
                        App.RequestJumpToTitle();
                        // Yields forever so the coroutine stays alive without running any further
                        // checks after the title jump is requested.
                        while (true)
                        {
                            yield return null;
                        }
                    }

                    if (app.native.RefuseApp.isActiveRefuseApp || app.native.RefuseApp.isInstallRefuseApp)
                    {
                        yield return wait(app.flow.system.CheckRefuseDisable.create().start());
                    }

                    if (LocationManager.isMockLocationEnable())
                    {
                        yield return wait(app.flow.system.CheckMockLocationEnable.create().start());
                    }

                    if (!LocationManager.isLocationServiceEnable())
                    {
                        yield return wait(app.flow.system.CheckLocationEnable.create().start());
                    }

                    if (!app.native.NativeBridge.isSelfPermission("android.permission.ACCESS_FINE_LOCATION"))
                    {
                        // Passes the permission name, a message key and the value 10 to the
                        // permission check flow.
                        yield return wait(app.flow.system.CheckPermissionEnable.create().start(
                            "android.permission.ACCESS_FINE_LOCATION"
                            , "位置情報の設定/文言"
                            , 10
                        ));
                    }
                }

                // Yields every frame, so checks resume on the next frame after any flow finishes.
                yield return null;
            }
        }
    }
}
