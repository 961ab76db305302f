/*
 * Sends the server request that captures a monster target on the radar and plays out the result.
 * The caller passes the monster view to setup and then calls start. 実行 takes a treasure-getting
 * lock keyed by this component, sends the request with the target's mid and routes the response
 * into the 成功 or 失敗 coroutine. On success the view plays its capture effect and the collection
 * count goes up by one. The detail, possession-limit and achievement dialogs are then shown in
 * turn before the component destroys itself.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using app.data;
using app.ui.dialog;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// モンスター取得処理
    /// </summary>
    public class GetMonster : app.util.Behaviour
    {
        /// <summary>
        /// The monster view being captured. setup must assign it before start, since both the
        /// request and the dialogs read its data.
        /// </summary>
        private app.scene.maingame.radar.target.monster.View _view;

        private app.data.radar.monster.Target data
        {
            get
            {
                return this._view.data;
            }
        }

        public GetMonster setup(app.scene.maingame.radar.target.monster.View view)
        {
            this._view = view;

            return this;
        }

        public GetMonster start()
        {
            StartCoroutine(実行());
            return this;
        }

        public IEnumerator 実行()
        {
            // The lock is taken with this component as its key, before the request is sent.
            app.scene.maingame.radar.target.treasure.ViewManager.instance.treasureGettingLocks.get(this);
            Debug.Log("モンスター取得: 実行");
            int mid = data.mid;

            var api = app.web.api.ApiCatalog.モンスター取得(mid);
            // AddTo binds the subscription to this component, so destroying the component before
            // the response arrives drops both callbacks.
            api.Subscribe(
                (response) =>
                {
                    this.StartCoroutine(this.成功(response));
                },
                (error) =>
                {
                    this.StartCoroutine(this.失敗(error));
                }
            ).AddTo(this);

            // The coroutine ends at once; the outcome is handled by the coroutines that the
            // callbacks start.
            yield return null;
        }

        /// <summary>
        /// モンスター取得: 失敗
        /// </summary>
        /// <returns>The 失敗.</returns>
        /// <param name="error">Error.</param>
        public IEnumerator 失敗(System.Exception error)
        {
            Debug.LogError("モンスター取得: 失敗");
            this._view.取得エラー時処理();
            // For an unexpected error, the local monster target list is replaced with an empty
            // list before the shared error handler runs.
            if (error is app.web.api.error.予期せぬエラー)
            {
                app.data.DataInterface.monsterTargets = new List<app.data.radar.monster.Target>();
            }
            App.apiManager.onError(error);
            yield return null;
        }

        /// <summary>
        /// モンスター取得: 成功
        /// </summary>
        /// <returns>The 成功.</returns>
        public IEnumerator 成功(app.web.api.pr_get_monster.Response response)
        {
            Debug.Log("モンスター取得: 成功");
            this._view.取得成功時処理();

            // Waits for the view's capture animation to finish before collection data is touched
            // or any dialog opens.
            yield return StartCoroutine(_view.取得演出());
            // A null mon means no monster was granted. The count is then left as it was, but the
            // detail dialog still shows the stored status.
            if (response.mon != null)
            {
                try
                {
                    DataInterface.monsterCollection.add(response.mon.mid, 1);
                }
                catch 
                { 
                    Debug.LogError("GetMonster: ApplyException");
                }
            }
            // The status is looked up after the increment above, so the detail dialog shows the
            // updated count.
            var status = DataInterface.monsterCollection[this._view._data.mid];

            yield return this.wait(モンスター詳細ダイアログ作成(status.モンスター, status.個数));

            //取得上限ダイアログ表示
            if (response.mon != null && DataInterface.monsterCollection[this._view.data.mid].個数 == app.data.MonsterCollection.possessionMax)
            {
                var dialog = this.モンスター取得上限ダイアログ作成();
                yield return this.wait(dialog);
            }

            //アチーブメント達成処理
            bool achievementRewardGet = response.gaas.Count != 0;
            if (achievementRewardGet)
            {
                var request = this.gameObject.AddComponent<アチーブメント達成処理>()
                   .setup(response.gaas)
                   .start();
                yield return this.wait(request);
            }

            // Only this component is removed; the GameObject and the view remain.
            UnityEngine.GameObject.Destroy(this);
        }

        /// <summary>
        /// モンスター取得上限ダイアログ作成
        /// </summary>
        /// <returns>The 取得上限ダイアログ作成.</returns>
        private Dialog モンスター取得上限ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup(
                name: "モンスター取得上限超えダイアログ",
				message: null,
                caption: Messages.GetMessage("モンスター取得上限超え/文言"),
                onClickOKButton: () => { }
            );
        }

        /// <summary>
        /// モンスター詳細ダイアログ作成
        /// </summary>
        /// <returns>The モンスター詳細ダイアログ作成.</returns>
        private Dialog モンスター詳細ダイアログ作成(app.data.Monster monster, int monsterCount)
        {
            return OKボタン付きダイアログ.create().setup(
                name: "モンスター詳細ダイアログ",
				message: null,
                setupContentAction: (d) =>
                {
                    d.setupContent<app.scene.maingame.menu.collection.MonsterDetailView>((anchor) =>
                    {
                        var content = app.scene.maingame.menu.collection.MonsterDetailView.create(anchor);
                        content.setup(monster, monsterCount);
                        return content;
                    });
                 },
                onClickOKButton: () => { }
            );
        }
    }
}
