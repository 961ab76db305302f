/*
 * Main game scene. SceneSettings holds camera and layer references and keeps the uGUI canvas in
 * world space. Scene is a singleton that Scene.Object subclasses reach through a static property.
 * Start builds the scene through セットアップ (init, sounds, radar, UI parts, location, beacon
 * readiness), fades in, and reports a Bluetooth problem if the beacon was never ready. It then
 * starts the interruption monitor and waits for the startup dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework.util;
using UnityEngine;
using UniRx;
using briteren.framework.scene;
using briteren.framework.ui;
using briteren.framework;

namespace app.scene.maingame
{
    public class SceneSettings : briteren.framework.scene.SceneSettings
    {
        [SerializeField]
        public Camera mainCamera;

        [SerializeField]
        public Camera uGuiCamera;

        [SerializeField]
        public GameObject uGuiRoot;

        [SerializeField]
        public GameObject uGuiMiddleLayers;

        [SerializeField]
        public GameObject uGuiLowLayers;

        [SerializeField]
        public GameObject uGuiHighLayers;

        [SerializeField]
        public GameObject sceneRoot;

        [SerializeField]
        public GameObject modelRoot;

        public GameObject look;

        new public static void Register()
        {
            briteren.framework.scene.SceneSettings.Register<SceneSettings>(Scene.ScenePrefabDirectory);
        }

        /// <summary>
        /// After 20 frames, checks every frame that the canvas is in world space; if it is not, the
        /// canvas is switched and moved to z = -9000. Because the check repeats, any later change
        /// back is undone on the next frame.
        /// </summary>
        public IEnumerator Start()
        {
            for (int i = 0; i < 20; ++i)
            {
                yield return null;
            }

            while (true)
            {
                if (uGuiRoot.GetComponent<Canvas>().renderMode != RenderMode.WorldSpace)
                {
                    Debug.Log("Chnage To RenderMode.WorldSpace");
                    uGuiRoot.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
                    var pos = uGuiRoot.transform.localPosition;
                    pos.z = -9000f;
                    uGuiRoot.transform.localPosition = pos;
                }
                yield return null;
            }
        }

    }


    public class Scene : briteren.framework.scene.Scene<SceneSettings>
    {
        private static Scene _instance = null;

        Locks _uiLock = new Locks();

        app.scene.maingame.header.Header _heaer;
        app.scene.maingame.footer.Footer _footer;
        app.scene.maingame.body.Body _body;

        app.scene.maingame.radar.Radar _radar;

        #region TOOL
        /// <summary>
        /// Paths build on each other: SCENE + "MainGame/", then "…MainGame/Radar", then
        /// "…MainGame/Radar/Target", and treasure views append "/Treasure/View".
        /// </summary>
        new public static string ScenePrefabDirectory
        {
            get
            {
                return briteren.framework.Define.Prefab.SCENE + "MainGame/";
            }
        }

        public static string RadarPrefabDirectory
        {
            get
            {
                return ScenePrefabDirectory + "Radar";
            }
        }

        public static string RadarTargetPrefabDirectory
        {
            get
            {
                return RadarPrefabDirectory + "/Target";
            }
        }
        #endregion

        public static void Register()
        {
            briteren.framework.scene.SceneManager.Register<Scene>(Scene.ScenePrefabDirectory);
        }

        /// <summary>
        /// Base for scene components; its scene property returns Scene.instance, which is null
        /// until Scene.Awake has run.
        /// </summary>
        public new class Object : app.util.Behaviour
        {
            public static Scene scene
            {
                get
                {
                    return Scene.instance;
                }
            }
        }

        public static Scene instance { get { return _instance; } }
        public app.scene.maingame.header.Header header { get { return _heaer; } }
        public app.scene.maingame.footer.Footer footer { get { return _footer; } }
        public app.scene.maingame.body.Body body { get { return _body; } }
        /// <summary>
        /// menuManager and currentMenu go through body, so they are usable only after
        /// setupHeaderAndFooterAndBody. menu is null unless the current menu is the map menu.
        /// </summary>
        public app.scene.maingame.menu.MenuManager menuManager { get { return body.menuManager; } }
        public app.scene.maingame.menu.Menu currentMenu { get { return body.menuManager.currentMenu; } }
        public app.scene.maingame.radar.Radar radar { get { return _radar; } }
        public app.scene.maingame.menu.map.Menu menu { get { return currentMenu as app.scene.maingame.menu.map.Menu; } }

        public Locks uiLock { get { return _uiLock; } }

        /// <summary>
        /// Set by セットアップ when the beacon standby wait times out, and read in Start.
        /// </summary>
        bool m_CantUseBluetooth = false;



        void Awake()
        {
            base.Awake();
            _instance = this;
        }

        IEnumerator Start()
        {
            Debug.Log("メイン画面");

            // Setup must finish before the fade-in and before the request components start.
            yield return StartCoroutine(セットアップ());

            yield return wait(fadeIn());

            if (m_CantUseBluetooth)
            {
                yield return wait(Bluetooth状態異常ダイアログ作成());
            }

            // The interruption check runs for the scene's lifetime and is not awaited; Startup is
            // awaited.
            request<request.InterruptionCheck>().start();

            yield return wait(request<request.Startup>().start());
        }

        public IEnumerator セットアップ()
        {
            app.AppInit.Load();

            app.native.RefuseApp.chkRefuseApp();

            使用するサウンドのロード();

            Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.メイン曲);

            // The radar is created under modelRoot before the UI, so views that read Scene.radar
            // find it.
            _radar = app.scene.maingame.radar.Radar.create(sceneSetting.modelRoot);
            _radar.setup();

            setupHeaderAndFooterAndBody();

            app.service.LocationService.instance.resume();
            app.scene.maingame.map.LocationSearchingMessage.Load(this.sceneSetting.uGuiHighLayers);

            // Counts down by frame time; at 30 fps the 5 seconds last about 150 frames. If the
            // beacon reaches standby sooner, the loop exits without setting the flag.
            float timeOut = 5f;
            while (!app.native.Beacon.instance.IsStandby())
            {
                Debug.Log("Beacon準備中…");
                timeOut -= Time.deltaTime;
                if (timeOut <= 0f)
                {
                    m_CantUseBluetooth = true;
                    break;
                }
                yield return null;
            }

            // Must run after the footer exists, because it selects the map button on the footer's
            // menu bar.
            初期メニュー設定();

            バックキー処理セットアップ();

            yield return null;
        }

        private app.ui.dialog.Dialog Bluetooth状態異常ダイアログ作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup("Bluetooth状態異常", null
                    , Messages.GetMessage("Bluetooth状態異常/文言")
                , () => { }
            , null, true);
        }

        void 使用するサウンドのロード()
        {
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.メイン曲);
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.メニュー切り替え);
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.メニュースライドイン);
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.縮尺切り替え);
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.サーチボタン);
            Managers.soundManager.prepareResource(app.sound.SoundResourcesList.Type.メールボタン);
        }

        void 初期メニュー設定()
        {
            footer.menuBar.マップメニューボタンを選択状態にする();
        }

        void バックキー処理セットアップ()
        {
            // Open dialogs get the back key first; otherwise it goes to the menu manager. The
            // subscription is disposed along with the scene's GameObject.
            Framework.backKeyEvent.AsObservable().Subscribe(_ =>
            {
                if (Managers.overlayManager.dialogManager.isDialogExist())
                {
                    Debug.Log("バックキー処理: ダイアログマネージャーに伝達");
                    Managers.overlayManager.dialogManager.onBackKey();
                }
                else
                {
                    Debug.Log("バックキー処理: メニューマネージャーに伝達");
                    menuManager.onBackKey();
                }
            }).AddTo(gameObject);
        }

        void setupHeaderAndFooterAndBody()
        {
            // The header and footer go in the middle layer and the body in the low layer.
            _heaer = app.scene.maingame.header.Header.create(sceneSetting.uGuiMiddleLayers).setup();
            _footer = app.scene.maingame.footer.Footer.create(sceneSetting.uGuiMiddleLayers).setup();
            _body = app.scene.maingame.body.Body.create(sceneSetting.uGuiLowLayers).setup();
        }
    }
}
