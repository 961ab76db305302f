/*
 * Scans QR codes with the camera and sends recognised codes to the server. setup starts CamSetUp,
 * which switches the overlay canvas camera to depth-only clearing and then creates a QRCodeDecoder
 * after a frame and half a second. A read code is checked against a fixed prefix. A match goes to
 * a コード送信処理 component on the parent Menu; anything else shows a format dialog. Every outcome
 * except a generic API error ends by restarting the scan with a fresh decoder.
 */
using UnityEngine;
using UnityEngine.UI;

using briteren.framework.util;

using SmoothMoves;
using System.Collections;
using briteren.framework;
using app.ui.dialog;
using app.web.api;
using app.ui.parts.listView;
using System;
using System.Collections.Generic;
using app.web.api.error;
using app.data;
using app.sound;

using app.ui.common;
using app.ui.parts.textView;

using UniRx;

namespace app.scene.maingame.menu.codeScan
{
    public class MenuContent : maingame.menu.MenuContent
    {
        QRCodeDecoder m_QRCodeDecoder = null;

        public CameraClearFlags m_CameraClearFlags = CameraClearFlags.Nothing;

        #region prefab create

        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/CodeScan/MenuContent";
            }
        }
        #endregion


        public void setup()
        {
            Debug.Log("codeScan:setup");
            StartCoroutine(CamSetUp());
        }

        public IEnumerator CamSetUp()
        {
            //カメラのバックグラウンドのレイヤを変更
            var camera = Managers.overlayManager.GetComponent<Canvas>().worldCamera;
            // StartCoroutine runs up to the first yield at once. The original flags are therefore
            // saved in m_CameraClearFlags before setup returns, and a later qrScanDestroy can
            // restore them.
            m_CameraClearFlags = camera.clearFlags;
            camera.clearFlags = CameraClearFlags.Depth;

            yield return null;

            //0.5秒待たないと例外になってしまうので
            yield return wait(0.5f);

            qrScanStart();
        }

        #region override

        void qrScanStart()
        {
            // Each start loads a new decoder and wires its three callbacks before setup. Every
            // path that reaches here has already destroyed the previous decoder, since this field
            // is simply overwritten.
            m_QRCodeDecoder = QRCodeDecoder.Load(this.gameObject);
            m_QRCodeDecoder.onQRScanSuccess = qrScanSuccess;
            m_QRCodeDecoder.onQRScanDestroy = qrScanDestroy;
            m_QRCodeDecoder.changeQRCameraModeCallBack = onChangeQRCameraMode;
            m_QRCodeDecoder.setup();
        }


        /// <summary>
        /// QRから読み取り時に呼ばれる
        /// </summary>
        void qrScanSuccess(string code)
        {
            Debug.Log("qrScanFinished:" + code);

            // The decoder is destroyed before the code is processed, so no second read arrives
            // while the request or dialogs are open. The camera flags stay depth-only for the
            // restart.
            Destroy(m_QRCodeDecoder.gameObject);
            m_QRCodeDecoder = null;

            // メモリ解放
            Resources.UnloadUnusedAssets();
            // Collect, wait for finalizers, then collect again, so the second pass frees objects
            // whose finalizers ran in between.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            コード読み込み時(code);
        }

        /// <summary>
        /// If the prefix appears in the code, returns the code with every occurrence of the prefix
        /// removed; otherwise returns null. For example, the prefix followed by ABC returns ABC.
        /// </summary>
        string isArmarDropOrDGear(string str) {
            string armerDropURL = "https://codes.example/q/";
            if (str.Contains(armerDropURL))
            {
                return str.Replace(armerDropURL, string.Empty);
            }
            return null;
        }
        void コード読み込み時( string code)
        {
            var str = isArmarDropOrDGear(code);
            if (str != null)
            {
                // The processing component lives on the parent Menu's object, not on this content.
                // Both its success and error callbacks restart scanning.
                var menuController = getComponentForParentDirection<Menu>();

                var processingController = menuController.gameObject.AddComponent<コード送信処理>().setup().start(str, ()=>{
                    再試行();
                },() => {
                    再試行();
                });
                menuController.inputBlocking.locks.get(processingController);

            }
            else
            {
                Debug.LogError("QR未対応フォーマットです");
                QR未対応フォーマットダイアログ作成();
            }
        }

        void 再試行()
        {
            qrScanStart();
        }

        void メニュー終了()
        {
            qrScanDestroy();
            // The previous menu is refreshed only when it is the collection Menu. Any other type
            // casts to null and is skipped.
            app.scene.maingame.menu.collection.Menu menuController = Scene.instance.menuManager.prevMenu as app.scene.maingame.menu.collection.Menu;
            if (menuController != null)
            {
                menuController.onReflesh();
            }
            Scene.Object.scene.menuManager.currentMenu.back();
        }

        void qrScanDestroy()
        {
            //カメラのバックグラウンドのレイヤを変更
            var camera = Managers.overlayManager.GetComponent<Canvas>().worldCamera;
            // Restores the flags saved in CamSetUp. The decoder is destroyed only if one exists,
            // so this also works after a read has already torn it down.
            camera.clearFlags = m_CameraClearFlags;

            if (m_QRCodeDecoder != null)
            {
                Destroy(m_QRCodeDecoder.gameObject);
            }
            m_QRCodeDecoder = null;

            // Destroy takes effect at the end of the frame, so yielding once lets the decoder
            // object be gone before back() runs.
            StartCoroutine(DestroyWait());
        }
        public IEnumerator DestroyWait()
        {
            //一つ前に戻る
            yield return null;
            Scene.Object.scene.menuManager.currentMenu.back();
        }

        void onChangeQRCameraMode(bool mode)
        {
            Debug.Log("onChangeQRCameraMode:" + mode);

            // A camera mode change rebuilds the decoder: destroy it, free memory, then qrScanStart
            // loads a new one. mode itself is only logged.
            Destroy(m_QRCodeDecoder.gameObject);
            m_QRCodeDecoder = null;

            // メモリ解放
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            再試行();
        }


        #endregion

        Dialog QR未対応フォーマットダイアログ作成()
        {
            Managers.soundManager.requestPlay(SoundResourcesList.Type.QR読み込み失敗, null);
            return app.ui.dialog.OKボタン付きダイアログ.create().setup(
                "QR未対応フォーマット",
                Messages.GetMessage("QR読み取り失敗"),
                Messages.GetMessage("QR読み取り失敗/文言/フォーマット"),
                () =>
                {
                    再試行();
                });
        }
    }


    /// <summary>
    /// Sends one scanned code to the server and shows the result. It is added to a GameObject,
    /// called through setup then start, and destroys itself when done. onSuccess runs after the
    /// success dialog and any achievement processing. onError runs only when one of the two
    /// dedicated error dialogs is closed.
    /// </summary>
    public class コード送信処理 : app.util.Behaviour
    {
        private System.Action _onSuccessAction;
        private System.Action _onErrorAction;

        public コード送信処理 setup()
        {
            return this;
        }

        public コード送信処理 start(string code ,System.Action onSuccess , System.Action onError)
        {
            Debug.Assert(code != null);
            _onSuccessAction = onSuccess;
            _onErrorAction = onError;

            実行(code);

            return this;
        }

        private void 実行(string code)
        {
            Debug.Log("コード送信処理/実行/開始");
            var api = ApiCatalog.パズドラクロスモンスター取得(code);
            // The subscription is disposed when this component is destroyed, so a response that
            // arrives after Destroy is not handled.
            api.Subscribe(response =>
            {
                StartCoroutine(成功(response));

            }, error =>
            {
                失敗(error);
            }).AddTo(this);
        }

        private System.Collections.IEnumerator 成功(pr_get_px_monster.Response response)
        {
            Debug.Log("コード送信処理/成功");
            Managers.soundManager.requestPlay(SoundResourcesList.Type.QR読み込み成功, null);
            // A non-null mon adds one of mon.mid to the collection before the dialog is built.
            // When mid and mon.mid match, the limit check there sees the new count.
            if (response.mon != null )
            {
                DataInterface.monsterCollection.add(response.mon.mid, 1);
            }

            var dialog = コード送信処理成功ダイアログ作成(response.mid);
            yield return wait(dialog);

            // Achievement processing runs only when gaas is non-empty. It is awaited before the
            // previous menu is refreshed and onSuccess runs.
            if (response.gaas.Count != 0)
            {
                var req = gameObject.AddComponent<app.scene.maingame.menu.map.request.アチーブメント達成処理>().setup(response.gaas).start();
                yield return wait(req);
            }
            
            app.scene.maingame.menu.collection.Menu menuController = Scene.instance.menuManager.prevMenu as app.scene.maingame.menu.collection.Menu;
            if(menuController != null) {
                menuController.onReflesh();
            }
            _onSuccessAction();
            Destroy(this);
        }

        private void 失敗(System.Exception error)
        {
            Debug.LogError("コード送信処理/失敗");
            Managers.soundManager.requestPlay(SoundResourcesList.Type.QR読み込み失敗, null);

            // The two dedicated error types keep the component alive until the OK on their dialog
            // runs onError and destroys it. Any other error goes to the API manager, and the
            // component is destroyed at once without onError, so scanning is not restarted.
            if (error is パズドラXシリアルコード使用済みエラー)
            {
                パズドラXシリアルコード使用済みエラーダイアログ作成();
            }
            else if (error is パズドラXモンスター有効日時エラー)
            {
                パズドラXモンスター有効日時エラーダイアログ作成();
            }
            else
            {
                App.apiManager.onError(error);
                Destroy(this);
            }
        }

        private Dialog コード送信処理成功ダイアログ作成(int mid)
        {
            var monsterName = string.Empty;

            // Any lookup failure leaves monsterName empty and only logs. A found name is wrapped
            // in a rich-text color tag.
            try
            {
                monsterName = "<color=#ffaf00ff>" + DataInterface.masterData.monsters[mid].名前 + "</color>";
            }
            catch
            {
                Debug.LogError("モンスターマスターに載っていません");
            }

            var overMonFlag = "";
            // At or above MonsterCollection.possessionMax, a blank line and the over-limit message
            // are added after the name.
            bool isLimitOverCollection = DataInterface.monsterCollection[mid].個数 >= MonsterCollection.possessionMax;
            if (isLimitOverCollection)
            {
                overMonFlag = "\n\n" + Messages.GetMessage("モンスター取得上限超え/文言");
            }

            return app.ui.dialog.OKボタン付きダイアログ.create().setup(
                "コード送信処理成功",
                Messages.GetMessage("QR読み取り完了"),
                Messages.GetMessage("QR読み取り完了/文言") + "\n\n" + monsterName + overMonFlag,
                () =>
                {
                }
            );
        }

        private Dialog パズドラXシリアルコード使用済みエラーダイアログ作成()
        {
            return app.ui.dialog.OKボタン付きダイアログ.create().setup(
                "パズドラXシリアルコード使用済みエラー",
                Messages.GetMessage("QR読み取り失敗"),
                Messages.GetMessage("QR読み取り失敗/文言/使用済"),
                () =>
                {
                    _onErrorAction();
                    Destroy(this);
                }
            );
        }

        private Dialog パズドラXモンスター有効日時エラーダイアログ作成()
        {
            return app.ui.dialog.OKボタン付きダイアログ.create().setup(
                "パズドラXモンスター有効日時エラー",
                Messages.GetMessage("QR読み取り失敗"),
                Messages.GetMessage("QR読み取り失敗/文言/有効期限"),
                () =>
                {
                    _onErrorAction();
                    Destroy(this);
                }
            );
        }
    }
}
