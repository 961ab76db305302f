/*
 * Runs the server-sync step after fade-in. It calls App.checkURLScheme, then creates a
 * SyncToServer flow, subscribes to it, starts it and waits on it. On success it waits on a
 * ContentDownload request and then asks for the main game scene. On error it hands the exception
 * to the API manager and requests no scene change.
 */
using System;
using System.Collections;
using app.flow;
using app.scene.sync.request;
using briteren.framework;
using briteren.framework.scene;
using LitJson;
using UniRx;
using UnityEngine;

namespace app.scene.sync
{
    public class Scene : briteren.framework.scene.Scene
    {
        //静的メソッド
        #region スタティックメソッド

        //ノム格納ディレクトリ
        public static string ScenePrefabDirectory
        { get { return Framework.Define.Prefab.SCENE + "Sync/"; } }

        //登録メソッド
        public static new void Register()
        {
            SceneManager.Register<Scene>(ScenePrefabDirectory);
        }
        #endregion


        //コルーチンメソッド
        #region コルーチンメソッド

        //スタート
        IEnumerator Start()
        {
            Debug.Log("同期シーン");

            yield return wait(setup());
            yield return wait(fadeIn());

            yield return wait(サーバー同期());
        }

        IEnumerator setup()
        {
            yield return null;
        }

        IEnumerator サーバー同期()
        {
            App.checkURLScheme();
            // The subscription is attached before start(), so a result that start produces is
            // observed.
            var flow = SyncToServer.create();
            flow.Subscribe(delegate (Unit response)
            {
                StartCoroutine(サーバー同期成功時());
            }, delegate (Exception error)
            {
                サーバー同期エラー時(error);
            }).AddTo(this);
            flow.start();
            yield return wait(flow);
        }

        IEnumerator サーバー同期成功時()
        {
            // The main game scene is requested only after waiting on the content download request.
            yield return wait(request<ContentDownload>().start());

            Managers.sceneManager.requestSceneChange<app.scene.maingame.Scene>(Color.black, 0.5f);
        }

        private void サーバー同期エラー時(Exception error)
        {
            App.apiManager.onError(error);
        }

        #endregion
    }
}
