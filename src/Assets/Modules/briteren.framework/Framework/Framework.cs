/*
 * Global-namespace singleton built on Managers that survives scene loads. Awake records the
 * instance, sets up managers, forces a garbage collection, registers every Scene subclass by
 * reflection, runs the setupFirstScene hook and, on Android, caches the public pictures path. Each
 * Update checks the Android back key, quits if a quit was requested and otherwise advances the
 * scaled game clock. Static helpers expose shared events, a lazily built critical-section lock
 * list, back-key locks, URL opening and a quit that first calls the local-save hook.
 */
using System.Collections;
using System.Collections.Generic;

using System;


using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Reflection;

using briteren.framework;
using briteren.framework.scene;
using briteren.framework.time;
using briteren.framework.util;

using briteren.framework.network.web;

public class Framework :briteren.framework.Managers {
    /// <summary>
    /// Assigned only in Awake, so instance is null until the Framework object has woken.
    /// </summary>
    public static Framework _instance;

    public static Framework instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Seeded with 0, so it yields the same sequence on every run.
    /// </summary>
    static public System.Random random = new System.Random(0);

    /// <summary>
    /// Inside Framework the name Define resolves to this nested type deriving from global::Define,
    /// not to briteren.framework.Define.
    /// </summary>
    public class Define : global::Define {}

    static public BackKeyEvent backKeyEvent = new BackKeyEvent();
    static public BackgroundEvent backgroundEvent = new BackgroundEvent();
    static public ResumeEvent resumeEvent = new ResumeEvent();
    static public PauseEvent pauseEvent = new PauseEvent();
    /// <summary>
    /// Of these events, only backKeyEvent is invoked in this class.
    /// </summary>
    static public SecneChangeEvent secneChangeEvent = new SecneChangeEvent();

    static private LockList _criticalSectioLockList = null;

    /**
     * @brief 時間系.
     *
     * deltaにはtimeデルタがセットされる.
     * scaleはスロー再生などで意図的にゲーム内の時を操る時に使用.
     */
    public class Times {
        public float scale = 1.0f;
        public float delta = 0f;
        public float elapsed = 0f;
    }

    /**
     * @brief 戦闘用に使われている時
     *
     * FPSのブレが確認される為、分けて処理
     * 戦闘シーンに入る時には毎回初期化
     * 戦闘シーン内で参照されている値.
     */
    static public Times time = new Times();

    /// <summary>
    /// Uses TimeManager.Now when it has a value, otherwise the device's local DateTime.Now.
    /// </summary>
    static public DateTime clientTime {
        get {
            DateTime? now = TimeManager.Now;
            if(now != null) {
                return now.Value;
            }

            return DateTime.Now;
        }
    }

    static public int aaa = 0;

    static public LockList criticalSectioLockList {
        get {
            if(_criticalSectioLockList == null) {
                // The first access creates a child object named "CriticalSectionLock" under the
                // Framework object, so it needs Awake to have run.
                _criticalSectioLockList = instance.gameObject.createEmptyGameObject("CriticalSectionLock").AddComponent<LockList>();
                _criticalSectioLockList.gameObject.SetActive(true);
            }

            return _criticalSectioLockList;
        }
    }

    static public Lock criticalSectionLock(GameObject owner) {
        return criticalSectioLockList.createLock(owner);
    }

    static public bool isCriticalSection() {
        return criticalSectioLockList.isLocked();
    }

    static private Locks _backKeyLocks = new Locks();
    static public Locks backKeyLocks {
        get {
            return _backKeyLocks;
        }
    }

    static public void OpenURL(string url, bool appendTimestamp = true) {
        bool isIcon = false;
        if(url.Contains("ihttp://") == true) {
            url = url.Replace("ihttp://", "http://");
            isIcon = true;
        }
        Debug.Log("OpenURL:" + url);
        if(appendTimestamp == true) {
            url = url + (url.Contains("?") ? "&" : "?") + "t=" + DateTime.Now.ToUnixTime();
        }
        if(isIcon == false) {
            Application.OpenURL(url);
        }else {
            WebView.Show(url);
        }
    }

    /**
     * @brief アプリの完全終了要求.
     */
    static private bool _applicationQuitRequest = false;

    /**
     * @brief アプリの完全終了要求.
     */
    static public bool applicationQuitRequest {
        get {
            return _applicationQuitRequest;
        }

        set {
            _applicationQuitRequest = value;
        }
    }

    /**
     * @brief エラーマネージャ.
     */
    static public briteren.framework.error.Manager errorManager {
        get {
            return briteren.framework.error.Manager.instance;
        }
    }

    /**
     *  Frameworkのシングルトン処理を行います
     */
    protected void Awake() {
        // The instance is recorded before anything else, and DontDestroyOnLoad keeps this object
        // across scene loads.
        _instance = this;
        DontDestroyOnLoad(this);

        setupManagers();

        // scene 事前登録
        // ================================================
        GC.Collect();
        // The second Collect reclaims objects whose finalizers ran during
        // WaitForPendingFinalizers.
        GC.WaitForPendingFinalizers();
        GC.Collect();

        // Scenes are registered before setupFirstScene, so an override of that hook can rely on
        // every registration being done.
        registerScenes();
        setupFirstScene();

        // ================================================
        setupDevelopment();
    }

    /// <summary>
    /// Empty hook for subclasses to start the first scene.
    /// </summary>
    public virtual void setupFirstScene() {
    }

    /**
     *  Sceneを一括で登録します
     */
    public void registerScenes() {
        var targets = InheritClassSerach.serach<Scene>();
        foreach(var target in targets) {
            try {
                // Invoked with no target object and no arguments, so it finds only a static
                // parameterless Register; types without one throw MissingMethodException, which is
                // ignored, and any other exception is logged so the remaining types still
                // register.
                target.InvokeMember("Register", BindingFlags.InvokeMethod, null, null, new object[] {
                });
            } catch(MissingMethodException) {
                // 登録されていない場所は無視
            } catch(Exception e) {
                Debug.LogException(e);
            }
        }
    }

    private void setupDevelopment() {
        // On other platforms the screenshot fields are left as they are.
        if(Application.platform != RuntimePlatform.Android) return;
        using(var environment = new AndroidJavaObject("android.os.Environment"))
        using(var path = environment.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", "Pictures")) {
            Define.ScreenShot.PICTURES_PATH = path.Call<string>("getPath");

            // Pictureはめんどくさいので単純にsdcardの直下に保存します(screenShot.jpg)
            Define.ScreenShot.SCREEN_SHOT_FILE = string.Format("{0}/screenShot.jpg", Define.ScreenShot.PICTURES_PATH);
        }
    }

    protected IEnumerator Start() {
        yield return null;
    }

    private void Update() {
        // The back key is checked every frame, even on the frame that quits.
        checkBackKey();

        if(applicationQuitRequest == true) {
            // Returning here skips updateTime on the quitting frame.
            Quit();
            return;
        }

        updateTime();
    }

    /**
     * @brief バックキーの処理。
     */
    public bool checkBackKey() {
        // バックキー処理
        if(Application.platform == RuntimePlatform.Android) {
            // Unity reports the Android back button as Escape. A press while input is disabled or
            // backKeyLocks is held is swallowed and returns false.
            if(Input.GetKeyUp(KeyCode.Escape) == true) {
                Debug.Log("バックキーが押されました");
                if(inputManager.enable == true
                    && backKeyLocks.isLocked == false) {

                    Debug.Log("バックキーイベント発行");
                    backKeyEvent.Invoke();

                    return true;
                }
            }
        }
        return false;
    }

    public virtual void updateTime() {
        // Scaled delta: with scale 0.5 and a 0.02 frame, delta is 0.01 and elapsed grows by 0.01.
        time.delta = Time.deltaTime * time.scale;
        time.elapsed += time.delta;
    }


    public class BackKeyEvent : UnityEvent {}
    public class BackgroundEvent : UnityEvent {}
    public class ResumeEvent : UnityEvent {}
    public class PauseEvent : UnityEvent {}
    public class SecneChangeEvent : UnityEvent {}

    static public void OnSceneChange() {
        // Does nothing when no Framework instance exists yet.
        if(_instance != null) {
            _instance.OnLocalSave("シーン遷移時");
        }
    }

    public virtual void OnLocalSave(string reason) {}
    
    static public void Quit() {
        Debug.Log("アプリ終了");
        if(_instance != null) {
            // The save hook runs before Application.Quit.
            _instance.OnLocalSave("アプリ終了");
        }
        Application.Quit();
    }
}
