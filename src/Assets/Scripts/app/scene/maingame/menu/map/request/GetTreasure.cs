/*
 * Sends the request that collects a treasure point shown on the radar, then plays the stamp and
 * reward sequence. After setup with the treasure view, start runs 実行. 実行 picks the beacon request
 * when the point is an EventBeaconTreasurePoint, reading the beacon ids from the view, and the
 * plain request otherwise. Both paths feed the same 成功 and 失敗 coroutines with the point's stamp
 * type. 成功 applies the new treasure counts, records the point as collected and shows the stamp
 * dialog, adds reward and linked-code dialogs when they apply, and finally destroys this
 * component.
 */
using System;
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using app.data;
using app.ui.dialog;

using app.scene.maingame.radar.target.treasure;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// トレジャー取得
    /// </summary>
    public class GetTreasure : app.util.Behaviour
    {
        /// <summary>
        /// The treasure view to collect; setup must assign it before start.
        /// </summary>
        private app.scene.maingame.radar.target.treasure.View _view;

        private app.data.TreasurePoint treasurePoint
        {
            get
            {
                return this._view.data;
            }
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public GetTreasure setup(app.scene.maingame.radar.target.treasure.View view)
        {
            this._view = view;

            return this;
        }

        public GetTreasure start()
        {
            StartCoroutine(実行());
            return this;
        }

        public IEnumerator 実行()
        {
            Debug.Log("トレジャー取得: 実行");
            //ビーコントレジャーの場合
            if (this.treasurePoint is app.data.EventBeaconTreasurePoint)
            {
                Debug.Log("ビーコントレジャー取得: 実行");

                string map_id = this.treasurePoint.map_id;
                // The view is cast to EventBeaconTreasurePointDrawer to read the active beacon
                // ids; the cast throws InvalidCastException if the view is of another type.
                string buuid = ((EventBeaconTreasurePointDrawer)this._view).activeBeaconId.buuid;
                string major = ((EventBeaconTreasurePointDrawer)this._view).activeBeaconId.major;
                string minor = ((EventBeaconTreasurePointDrawer)this._view).activeBeaconId.minor;
                // stype is captured here and handed to 成功, so the stamp count and award lookups
                // use the same type the request was sent with.
                int stype = this.treasurePoint.stampType;

                var api = app.web.api.ApiCatalog.ビーコントレジャー取得(map_id,buuid, major, minor, stype);
                api.Subscribe(
                    (response) =>
                        {
                            this.StartCoroutine(this.成功(response, stype));
                        },
                    (error) =>
                        {
                            this.StartCoroutine(this.失敗(error));
                        }
                    ).AddTo(this);

            }
            else 
            {
                Debug.Log("それ以外のトレジャー取得: 実行");
                string map_id = this.treasurePoint.map_id;
                int stype = this.treasurePoint.stampType;

                var api = app.web.api.ApiCatalog.トレジャー取得(map_id, stype);
                api.Subscribe(
                    (response) =>
                    {
                        this.StartCoroutine(this.成功(response, stype));
                    },
                    (error) =>
                    {
                        this.StartCoroutine(this.失敗(error));
                    }
                ).AddTo(this);
            }
            // Returns at once; the coroutines started by the callbacks handle the outcome.
            yield return null;
        }

        /// <summary>
        /// トレジャー取得: 失敗
        /// </summary>
        /// <returns>The 失敗.</returns>
        /// <param name="error">Error.</param>
        public IEnumerator 失敗(System.Exception error)
        {
            Debug.Log("トレジャー取得: 失敗");
            this._view.トレジャー取得エラー時処理();
            // Only the hash mismatch error clears the cached search time; every error, this one
            // included, then goes to the shared handler.
            if (error is app.web.api.error.トレジャー取得失敗ハッシュ不一致エラー)
            {
                LocalSaveManager.cache.search.lastSearchDateTime = null; // サーチを促す
            }

            App.apiManager.onError(error);
            yield return null;
        }

        /// <summary>
        /// トレジャー取得: 成功
        /// </summary>
        /// <returns>The 成功.</returns>
        public IEnumerator 成功(app.web.api.pr_get_treasure.Response response, int stype)
        {
            Debug.Log("トレジャー取得成功");
            this._view.トレジャー取得成功時処理();
            yield return StartCoroutine(_view.トレジャー取得演出());

            // The count is read before onChangeTreasures applies the response, so it holds the
            // stamps owned before this pickup. The dialog animates from this value to the next
            // stamp.
            int prevStampCount = DataInterface.treasures.Value[stype];

            // 取得したデータの反映を先に行う。
            app.data.DataManager.onChangeTreasures(response.tre);
            bool awardGet = response.ga == 1;
            // Records this point's id as collected locally.
            DataInterface.getTreasurePoints.Add(this.treasurePoint.treasurePointID);

            // When an award is earned, the previous count is forced to max - 1 so the animation
            // fills the last slot. For example, with a card of 10 treasures the dialog starts at 9
            // and animates stamp 10, whatever value the earlier read gave.
            if (awardGet)
            {
                int max = DataInterface.treasureAwardManger.cache[stype].treasures;
                prevStampCount = max - 1;
            }
            
            // The stamp dialog requests its own close at the end of its animation, and this wait
            // resumes after that.
            yield return StartCoroutine(スタンプ取得演出を行う(stype, prevStampCount, awardGet));

            if (awardGet)
            {
                // The reward jingle and reward dialog follow the stamp dialog only when ga was 1.
                briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.トレジャー報酬入手時ジングル, null);
                yield return this.wait(トレジャー報酬獲得ダイアログ作成());
            }

            // Points of type PxTreasurePoint also get a dialog showing the code's expiry date
            // taken from expired_at.
            if (_view.data is app.data.PxTreasurePoint)
            {
                DateTime expiration = response.expired_at.ToDateTime();
                yield return this.wait(パズドラクロス連動QRトレジャーダイアログ作成(expiration));
            }
            GameObject.Destroy(this);
        }

        IEnumerator スタンプ取得演出を行う(int stype, int prevStampCount, bool awardGet)
        {
            yield return this.wait(トレジャーダイアログ作成(stype, prevStampCount, awardGet));
        }

        /// <summary>
        ///トレジャーダイアログ作成
        /// </summary>
        /// <returns>The トレジャーダイアログ作成.</returns>
        private Dialog トレジャーダイアログ作成(int stype, int prevStampCount, bool awardGet)
        {
            return トレジャーダイアログ.create().setup(stype, prevStampCount, awardGet);
        }

        /// <summary>
        ///トレジャー報酬獲得ダイアログ作成
        /// </summary>
        /// <returns>The ダンジョンGET.</returns>
        private Dialog トレジャー報酬獲得ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup(
                name: "トレジャー報酬獲得ダイアログ作成",
				message: null,
                caption: Messages.GetMessage("ダンジョンGET!!"),
                onClickOKButton: () => { }
            );
        }

        private Dialog パズドラクロス連動QRトレジャーダイアログ作成(DateTime expiration)
        {
            var title = Messages.GetMessage("パズドラクロス連動コードトレジャー");
            // Year, month and day are joined with slashes and no zero padding, so single-digit
            // months and days stay one digit.
            var expirationString = string.Format("{0}/{1}/{2}", expiration.Year, expiration.Month, expiration.Day);
            // Every %s in the message text is replaced with that date string.
            var msg = Messages.GetMessage("パズドラクロス連動コードトレジャー/文言").Replace("%s", expirationString);
            return OKボタン付きダイアログ.create().setup(
                name: "パズドラクロス連動コードトレジャー",
                message: title,
                caption: msg,
                onClickOKButton: () => { }
            );
        }
    }
}
