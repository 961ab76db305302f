/*
 * Shows one treasure award as a list row. The row has a name, a thumbnail and a row of stamps
 * marking how many treasures were collected. For awards listed with a time limit, a remaining-time
 * label is refreshed every frame. Images come through a download cache, and a failed load hides
 * that image. setup must run before checkActivity, isOpen or getEffect, since they read the stored
 * award. getEffect plays the stamping animation on a copy of a stamp slot.
 */
namespace app.scene.maingame.menu.treasure
{
    using app.common;
    using app.data;
    using app.data.treasure.award;
    using app.sound;
    using app.ui.parts.anchor;
    using app.web;
    using app.web.api;

    using briteren.framework;
    using briteren.framework.resource;
    using briteren.framework.error;
    using briteren.framework.util;

    using System.Collections;
    using System.Collections.Generic;

    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using uTools;

    /*
     * プレイヤー情報リストビューアイテム
     */
    public class ListViewItem : Scene.Object
    {
        /*
         * プレハブパス
         */
        public static readonly string prefabPath = "Prefabs/Scene/MainGame/Menu/Treasure/ListViewItem";

        /*
         * フレーム
         */
        [SerializeField]
        protected Image _frame;

        /*
         * サムネイル画像
         */
        protected Image thumbnailImage
        {
            get
            {
                Debug.Assert(_thumbnailImage != null);
                return _thumbnailImage;
            }
        }

        [SerializeField]
        protected Image _thumbnailImage;

        /*
         * サムネイル画像
         */
        protected Text itemName
        {
            get
            {
                Debug.Assert(_itemName != null);
                return _itemName;
            }
        }

        [SerializeField]
        protected Text _itemName;

        /// <summary>
        /// The narrow and wide text areas are alternatives. The narrow one is shown beside the
        /// time-limit panel; the wide one is shown when there is no time limit.
        /// </summary>
        [SerializeField]
        protected AutoAjsutTextScale _narrowTextArea;

        [SerializeField]
        protected AutoAjsutTextScale _wideTextArea;

        /*
         * シェード
         */
        public Image shade { get { return _shade; } }

        /*
         * シェード
         */
        [SerializeField]
        protected Image _shade;

        /*
         * エフェクト
         */
        [SerializeField]
        protected GameObject _effectRoot;

        /*
         * 期限パネル
         */
        [SerializeField]
        protected Image _timeLimitPanel;

        /*
         * 期限
         */
        [SerializeField]
        protected Text _timeLimit;

        /*
         * スペシャル
         */
        [SerializeField]
        protected GameObject _special;

        /*
         * スペシャルアイコン
         */
        [SerializeField]
        private Image _specialIcon;

        /*
         * スペシャルアイコン
         */
        [SerializeField]
        private Image _specialIconFrame;

        /*
         * 生成
         */
        public static ListViewItem create(GameObject parent)
        {
            // Loads the prefab under parent. setup must be called before the row is used.
            return loadPrefabFromResources<ListViewItem>(prefabPath, parent);
        }

        /*
         * 情報の有効状態(in_timeにより変わる)に基づいてアクティビティを変更する。
         */
        public void checkActivity()
        {
            // 報酬情報が有効になった場合
            if (_award.isDisplay)
            {
                // Changes the active state only when it differs, so calling this every frame does
                // no redundant SetActive calls.
                if (!this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(true);
                }
            }
            // 報酬情報が無効になった場合
            else
            {
                if (this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }

        /*
         * セットアップ
         */
        public ListViewItem setup(Award award, int? stampCount = null)
        {
            // The row is activated here whatever award.isDisplay says; checkActivity is what hides
            // it later.
            Debug.Assert(award != null);
            this.gameObject.SetActive(true);

            _award = award;

            // Any event type other than 通常 gets the event frame plate and the special icon. The
            // icon and its frame fade alpha between 0 and 1 over 1.5 in a ping-pong loop.
            if (_award.eventType != Award.EventType.通常)
            {
                _frame.sprite = uGUIHelper.GetSprite("Atlas_menu2", "plate_treasure_event_");
                _special.SetActive(true);
                _specialIcon.gameObject.tweenController().TweenAlpha(0f, 1f, 1.5f, EaseType.easeInOutSine, LoopStyle.PingPong);
                _specialIconFrame.gameObject.tweenController().TweenAlpha(0f, 1f, 1.5f, EaseType.easeInOutSine, LoopStyle.PingPong);
            }

            報酬名のセットアップ(award.name);
            報酬画像のセットアップ(award.iconImagePath);

            取得済みトレジャーのセットアップ(award, stampCount);

            // Awards with listup false never show the time limit. For the others, a per-frame
            // check in 期限のセットアップ decides.
            if (!award.listup)
            {
                _timeLimitPanel.gameObject.SetActive(false);
                _narrowTextArea.gameObject.SetActive(false);
                _wideTextArea.gameObject.SetActive(true);
            }
            else
            {
                期限のセットアップ(award);
            }
            
            return this;
        }

        /*
         * 報酬名のセットアップ
         */
        private void 報酬名のセットアップ(string name)
        {
            this.itemName.text = name;
        }

        /*
         * 報酬画像のセットアップ
         */
        private void 報酬画像のセットアップ(string path)
        {
            画像のセットアップ(thumbnailImage, path);
        }

        /*
         * 期限のセットアップ
         */
        private void 期限のセットアップ(Award award)
        {
            // The subscription lives as long as this GameObject and rechecks hasExpiration every
            // frame. The panel therefore appears or disappears as the award changes, without
            // another setup.
            Observable.EveryUpdate()
                .Subscribe(_ =>
                {
                    if (award.hasExpiration)
                    {
                        // Remaining time is measured from the client clock to award.finish.
                        _timeLimit.text = "あと" + formatExpiration(Framework.clientTime, award.finish);
                        _timeLimitPanel.gameObject.SetActive(true);
                        _narrowTextArea.gameObject.SetActive(true);
                        _wideTextArea.gameObject.SetActive(false);
                    }
                    else
                    {
                        _timeLimitPanel.gameObject.SetActive(false);
                        _narrowTextArea.gameObject.SetActive(false);
                        _wideTextArea.gameObject.SetActive(true);
                    }
                })
                .AddTo(this.gameObject);
        }

        /*
         * 期限の残りを分かりやすい形で表示する。
         */
        public static string formatExpiration(System.DateTime from, System.DateTime to)
        {
            // Only the largest nonzero unit is returned, truncated. For example, 1 day 5 hours
            // gives 1日, 3 hours 20 minutes gives 3時間, 45 minutes 30 seconds gives 45分, and
            // anything under a minute gives 0分.
            var result = to - from;
            // A finish time already past also gives 0分 instead of a negative count.
            if (result.TotalSeconds < 0)
            {
                return "0分";
            }

            int wholeDay = (int)result.TotalDays;
            // The modulo removes whole days: 27.5 total hours gives 27 % 24 = 3 hours.
            int hours = (int)result.TotalHours % 24;
            int minutes = (int)result.TotalMinutes % 60;
            int seconds = (int)result.TotalSeconds % 60;

            if (wholeDay > 0)
            {
                return "" + wholeDay + "日";
            } else if (hours > 0)
            {
                return "" + hours + "時間";
            }

            return "" + minutes + "分";
        }

        /*
         * 取得済みトレジャーのセットアップ
         * stampCountを指定した場合、それを強制的に表示する(登録演出用)
         */
        private void 取得済みトレジャーのセットアップ(Award award, int? stampCount)
        {
            // All stamps are hidden first so that slots past award.treasures stay hidden. For
            // example, with 5 treasures and a count of 3, slots 0-2 show the on image, slots 3-4
            // show the off image, and slots 5-9 stay hidden.
            foreach (var stamp in _stamps) {
                stamp.SetActive(false);
            }

            // award.treasures must not exceed the number of entries in _stamps, since each index
            // is used directly.
            for (int i = 0; i < award.treasures; i++)
            {
                // The collected count comes from DataInterface.treasures keyed by award.taid. A
                // non-null stampCount replaces it.
                var count = DataInterface.treasures.Value[award.taid];
                if (stampCount != null)
                {
                    count = stampCount.Value;
                }
                
                if (i < count)
                {
                    スタンプのセットアップ(award, i, true);
                }
                else
                {
                    スタンプのセットアップ(award, i, false);
                }
            }
        }

        /*
         * スタンプ
         */
        [SerializeField]
        protected List<GameObject> _stamps = new List<GameObject>(new GameObject[10]);

        /*
         * スタンプセットアップ
         */
        private void スタンプのセットアップ(Award award, int i, bool on)
        {
            // The slot is activated before its image is requested, so a failed download hides it
            // again through 画像のセットアップ.
            _stamps[i].SetActive(true);

            var image = _stamps[i].GetComponent<Image>();

            if (on)
            {
                画像のセットアップ(image, award.stampOnImagePath);
            }
            else
            {
                画像のセットアップ(image, award.stampOffImagePath);
            }
        }

        /*
         * 報酬画像のセットアップ
         */
        private void 画像のセットアップ(Image image, string path)
        {
            // The same relative path builds both the server URL and the local cache path.
            var downloder = new Downloader
            {
                url = App.imageServer + path,
                header = ApiCrypto.defaltHeaders,
            };

            DownloadCache.loadSpriteFromCacheOrDownload(downloder, App.imageCachePath + path, (sprite) =>
            {
                // A null sprite leaves the current sprite unchanged. A failure hides the image's
                // GameObject altogether.
                if (sprite != null)
                {
                    image.sprite = sprite;
                }
            }
            , (exception) =>
            {
                image.gameObject.SetActive(false);
            }
            );
        }

        /*
         * 報酬情報
         */
        private Award _award;

        /*
         * 開封されているかどうか
         */
        public bool isOpen { get { return _award.isOpen; } }

        /*
         * エフェクト開始、スタンプを拡大しがなら押す
         */
        public IEnumerator getEffect(int count)
        {
            // count is 1-based: count 3 animates the stamp in slot 2.
            var index = count - 1;

            float scale = 2.5f;
            // The animation runs on a copy of the stamp, so the slot's own stamp keeps what setup
            // gave it.
            var stamp = _stamps[index].Clone(_stamps[index]);
            var image = stamp.GetComponent<Image>();
            画像のセットアップ(image, _award.stampOnImagePath);

            stamp.transform.localPosition = Vector3.zero;
            // The copy's current x scale is the size it shrinks back to. It starts at scale 2.5 on
            // every axis.
            float targetScale = stamp.transform.localScale.x;
            stamp.transform.localScale = new Vector3(scale, scale, scale);

            // The sound and effect follow only after the 0.3 scale tween has finished.
            yield return wait(stamp.tweenController().TweenScale(scale, targetScale, 0.3f, EaseType.easeOutQuart, LoopStyle.Once));

            Managers.soundManager.requestPlay(SoundResourcesList.Type.スタンプ押す, null);

            // The effect is parented to the original slot and destroyed after a wait of 1.0.
            var vfx = BehaviourEx.loadPrefabFromResources(Scene.ScenePrefabDirectory + "Menu/Drop/Eff_stamp_get", _stamps[index]);

            yield return wait(1.0f);

            Destroy(vfx);
        }
    }
}
