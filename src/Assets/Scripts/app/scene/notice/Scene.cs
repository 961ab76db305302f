/*
 * Shows a caution notice and fades in, then moves to the title scene after AUTO_JUMP_INTERVAL
 * seconds. Once the terms have been agreed, a single-touch tap on a full-screen button also moves
 * on. Both paths call onNextScene, and its _next guard makes the scene change be requested only
 * once.
 */
using System.Collections;
using app.flow;
using app.web.api.error;
using briteren.framework;
using briteren.framework.network;
using briteren.framework.scene;
using briteren.framework.util;
using LitJson;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Debug = briteren.framework.platform.Debug;

namespace app.scene.notice
{
    public class Scene : briteren.framework.scene.Scene
    {
        /// <summary>
        /// Seconds waited after the fade-in finishes before the automatic jump.
        /// </summary>
        public static float AUTO_JUMP_INTERVAL = 5;

        [SerializeField]
        Button _fullScreenButton;
        [SerializeField]
        Text noticeText;

        //静的メソッド
        #region スタティックメソッド

        //ノム格納ディレクトリ
        public static string ScenePrefabDirectory
        { get { return Framework.Define.Prefab.SCENE + "Notice/"; } }

        //登録メソッド
        public static void Register()
        {
            SceneManager.Register<Scene>(ScenePrefabDirectory);
        }
        #endregion


        /// <summary>
        /// Set by the first onNextScene call, so a tap and the timer cannot both request the
        /// change.
        /// </summary>
        private bool _next = false;

        //コルーチンメソッド
        #region コルーチンメソッド

        //スタート
        IEnumerator Start()
        {
            Debug.Log("注意画面");

            yield return wait(setup());
            yield return wait(fadeIn());
            yield return wait(AUTO_JUMP_INTERVAL);

            onNextScene();
        }

        IEnumerator setup()
        {
            noticeText.text = Messages.GetMessage("歩きスマホに注意/文言");


            // Tap-to-skip is wired only when the agreement flag is already set, so a user who has
            // not agreed waits the full interval.
            if(LocalSaveManager.cache.flags.アプリ利用規約同意フラグ)
            {
                // Clicks pass only while exactly one touch is down. With zero touches, for example
                // a mouse click, nothing happens.
                _fullScreenButton.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(delegate (Unit _)
                {
                    onNextScene();
                }).AddTo(gameObject);
            }
            yield return null;

        }

        private void onNextScene()
        {
            if (_next)
                return;

            _next = true;

            Managers.sceneManager.requestSceneChange<title.Scene>(Color.black, 0.25f);
        }

        #endregion
    }
}
