/*
 * Shows, for each achievement id it receives, a dialog with the achievement completed and then a
 * reward-received dialog, one pair after another. setup stores the id list and start runs 実行. 実行
 * first fires a request for the reward status list and then walks the ids without waiting for that
 * response. When the response arrives, 成功 unlocks drop awards and updates the combo bonus, while
 * エラー reports the error and destroys the component. Once all dialogs are closed, the component
 * destroys itself.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using app.data;
using app.ui.dialog;
using app.ui.dialog.parts;
using app.scene.maingame.menu.achievement;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// アチーブメント達成処理
    /// </summary>
    public class アチーブメント達成処理 : app.util.Behaviour
    {
        /// <summary>
        /// The ids are used in the order given, so duplicates produce repeated dialog pairs and an
        /// empty list finishes at once.
        /// </summary>
        private List<int> _achievementIdList;

        public アチーブメント達成処理 setup(List<int> achievementIdList)
        {
            this._achievementIdList = achievementIdList;
            return this;
        }

        public アチーブメント達成処理 start()
        {
            StartCoroutine(実行());
            return this;
        }

        public IEnumerator 実行()
        {
            同期();
            foreach (var achievementId in this._achievementIdList)
            {
                var dialog = this.達成内容ダイアログ作成(achievementId);
                yield return this.wait(dialog);

                var getAchievementRewardDialog = this.達成報酬獲得ダイアログ作成();
                yield return this.wait(getAchievementRewardDialog);
            }
            GameObject.Destroy(this);
        }

        private void 同期()
        {
            Debug.Log("同期()");
            var api = app.web.api.ApiCatalog.達成報酬状況一覧取得();
            api.Subscribe(
                (response) => { 成功(response); },
                (error) => { エラー(error); }
            ).AddTo(this);
        }

        private void 成功(app.web.api.pr_get_acv_awards.Response response)
        {
            Debug.Log("成功");
            DataInterface.dropAwardManager.unlock(response.daopids);

            // コンボボーナスを取得する
            if (response.combob != null)
            {
                DataInterface.comboBonus = response.combob;
            }
        }

        private void エラー(System.Exception error)
        {
            Debug.Log("エラー");
            App.apiManager.onError(error);
            // Destroying the component also stops the 実行 coroutine, so any remaining dialogs are
            // not shown.
            GameObject.Destroy(this);
        }

        /// <summary>
        /// 達成内容ダイアログ作成
        /// </summary>
        /// <returns>The 達成内容ダイアログ作成.</returns>
        private Dialog 達成内容ダイアログ作成(int achievementId)
        {
            try
            {
                var src = DataInterface.achievements[achievementId];
                // The stored status is cloned and its count set to its quota, so the dialog shows
                // the achievement as completed without changing the stored data.
                var status = src.clone();
                status.達成数 = status.ノルマ;

                return 達成内容ダイアログ.create().setup(status);
            }
            catch
            {
                Debug.LogError("達成内容ダイアログ作成/失敗");
                GameObject.Destroy(this);
                return null;
            }
        }

        /// <summary>
        /// 達成報酬獲得ダイアログ作成
        /// </summary>
        /// <returns>The 達成報酬獲得ダイアログ作成.</returns>
        private Dialog 達成報酬獲得ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup(
                name: "達成報酬獲得ダイアログ",
				message: null,
                caption: Messages.GetMessage("達成報酬獲得時"),
                onClickOKButton: () => { }
            );
        }
    }
}
