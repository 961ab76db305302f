/*
 * Saves a wallpaper image to the device after asking for permission. The order is start, then a
 * permission check, then a yes/no dialog, then the download API, then a native copy to the camera
 * roll, then a result dialog. The component sits on the list item's GameObject. Each path that
 * ends the flow calls Destroy(this): permission refused, the user says no, a download error, or
 * the OK on either result dialog. setup must run before start, because the download reads the
 * wallpaper's daid.
 */
using app.data.drop.award;
using app.native;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.resource;
using briteren.framework.util;
using System;
using System.Collections;
using UnityEngine;
using app.web.api;
using UniRx;

namespace app.scene.maingame.menu.drop.wallpaper.request
{
    public class Download : app.util.Behaviour
    {
        Wallpaper _wallpaper;

        PermissionChk m_PermissionChk;

        public Download setup(Wallpaper wallpaper)
        {
            _wallpaper = wallpaper;
            return this;
        }

        public Download start()
        {
            m_PermissionChk = PermissionChk.create(gameObject);
            // Asks for the Android external-storage write permission with the message keyed
            // Android外部記憶領域の使用許可/文言.
            m_PermissionChk.setup("android.permission.WRITE_EXTERNAL_STORAGE", null, Messages.GetMessage("Android外部記憶領域の使用許可/文言")); // 許可設定
            m_PermissionChk.permissionEnable = new PermissionChk.PermissionEnable(permissionResult);    // デリゲート追加
            // Both the granted and the refused callbacks go to permissionResult, which tells them
            // apart by the string it receives.
            m_PermissionChk.permissionDisable = new PermissionChk.PermissionDisable(permissionResult);

            return this;
        }

        public void permissionResult(string str)
        {
            // The permission helper is destroyed before anything else, so it handles one request
            // only.
            Destroy(m_PermissionChk.gameObject);
            m_PermissionChk = null;

            // Only the exact string "Enable" continues; any other result ends the flow.
            if (str == "Enable")
            {
                ダウンロードおよび保存ダイアログ作成();
            }
            else
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// The coroutine only subscribes and yields once; the download finishes later in the
        /// subscription callbacks.
        /// </summary>
        public IEnumerator ダウンロードおよび保存()
        {
            var daid = _wallpaper.daid;
            var api = ApiCatalog.壁紙ダウンロード(daid);
            api.Subscribe(
                (response) =>
                {
                    Debug.Log("壁紙ダウンロード: 成功");
                    // The daid is captured before the call, so the file name does not depend on
                    // _wallpaper after the response.
                    StartCoroutine(保存(response._texture, daid));
                },
                (error) =>
                {
                    Debug.Log("壁紙ダウンロード: 失敗");
                    // Download errors go to the shared API error handler before this component is
                    // removed.
                    App.apiManager.onError(error);
                    Destroy(this);
                }).AddTo(this);

            yield return null;
        }

        IEnumerator 保存(Texture2D texture, int daid)
        {
            Debug.Log("壁紙保存します。");
            // Input stays locked while the native copy runs, and the lock is released when the
            // using block ends after the busy loop.
            using (Managers.inputManager.inputLock(gameObject, 5.0f))
            {
                // For example, daid 12 is written as wallpaper_12.png.
                CopyFileToCameraRoll.Copy(texture, "wallpaper_" + daid + ".png");
                // The native side runs asynchronously, so this polls once per frame until it is
                // idle before reading the result.
                while (NativeBridge.isBusy())
                {
                    yield return null;
                }
            }

            // A negative native result counts as failure; zero or above counts as success.
            if (NativeBridge.getResult() < 0)
            {
                Debug.LogError("壁紙保存: 失敗");
                yield return wait(保存失敗ダイアログ作成());
            }
            else
            {
                Debug.Log("壁紙保存: 成功");
                yield return wait(保存完了ダイアログ作成());
            }

            // Runs after the result dialog has been waited on, to free the downloaded texture and
            // other unreferenced assets.
            yield return Resources.UnloadUnusedAssets();
        }

        private Dialog ダウンロードおよび保存ダイアログ作成()
        {
            return YesNoボタン付きダイアログ.create()
            .setup(
                "壁紙保存",
                Messages.GetMessage("壁紙保存"),
                Messages.GetMessage("壁紙保存/文言"),
                () =>
                {
                    // Saying yes starts the download; saying no destroys the component.
                    StartCoroutine(ダウンロードおよび保存());
                },
                () =>
                {
                    Destroy(this);
                });
        }

        private Dialog 保存完了ダイアログ作成()
        {
            var location = Messages.GetMessage("壁紙保存場所Android");
            // The location text comes from the Android message, followed by a newline and the
            // completion message.
            var text = location + "\nに" + Messages.GetMessage("壁紙保存完了/文言");
            return OKボタン付きダイアログ.create()
            .setup(
                "壁紙保存完了",
                Messages.GetMessage("壁紙保存完了"),
                text,
                () =>
                {
                    Destroy(this);
                });
        }


        private Dialog 保存失敗ダイアログ作成()
        {
            var text = Messages.GetMessage("壁紙保存失敗/文言");
            return OKボタン付きダイアログ.create()
            .setup(
                "壁紙保存失敗",
                null,
                text,
                () =>
                {
                    Destroy(this);
                });
        }
    }
}
