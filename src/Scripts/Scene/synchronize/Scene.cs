/*
 * Runs the server sync step before the main game. It checks the launch URL scheme, and fades in
 * first only when a link request is pending. It then runs login, the drop fetch and the player
 * data fetch in turn, and finally fades to black into the main game scene.
 */
using System.Collections;
using UnityEngine;
using briteren.framework;
using briteren.framework.request;

namespace app.scene.synchronize
{
    /// <summary>
    /// 同期シーン
    /// </summary>
    public class Scene : briteren.framework.scene.Scene
    {
        /// <summary>
        /// プレハブディレクトリ名.
        /// </summary>
        static public string ScenePrefabDirectory { get { return briteren.framework.Define.Prefab.SCENE + "Synchronize/"; } }

        /// <summary>
        /// 本クラスをシーンマネージャーへ登録
        /// </summary>
        static public void Register()
        {
            briteren.framework.scene.SceneManager.Register<Scene>(ScenePrefabDirectory);
        }

        IEnumerator Start()
        {
            Debug.Log("サーバー同期シーン");

            App.checkURLScheme();

            if (App.link.isRequested)
            {
                yield return this.WaitComplete(
                    Managers.sceneManager.requestSceneFadeIn(0.5f)
                );
            }

            // The lock spans all three requests, each waiting for the one before it. It is
            // released before the scene change is requested.
            using (Framework.criticalSectionLock(this.gameObject))
            {
                //ログイン
                yield return this.WaitComplete(
                    app.Longin.create().start()
                );

                //ドロップ
                yield return this.WaitComplete(
                    app.flow.drop.Get.create().start()
                );

                //プレイヤーデータ更新
                yield return this.WaitComplete(
                    app.flow.GetPlayerData.create().start()
                );
            }

            Managers.sceneManager.requestSceneChange<app.scene.maingame.Scene>(Color.black, 0.5f);
        }

    }
}
