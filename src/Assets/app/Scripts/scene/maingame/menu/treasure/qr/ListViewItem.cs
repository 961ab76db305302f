/*
 * Shows one acquired QR-code treasure as a list row built from a Data record: name, image,
 * acquisition time and a preview button. setup gives each row the event frame and the pulsing
 * special icon. Once the use-by time has passed, the row shows an expired label instead of the
 * button. This is checked at setup and again every frame, so a row can expire while on screen.
 * Pressing preview adds a preview request task to the enclosing Menu and blocks that menu's input
 * with the task.
 */
namespace app.scene.maingame.menu.treasure.qr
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

    using System;

    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using uTools;

    /*
     * プレイヤー情報リストビューアイテム
     */
    public class ListViewItem : app.util.Behaviour
    {
        /*
         * プレハブパス
         */
        public static readonly string prefabPath = "Prefabs/Scene/MainGame/Menu/Treasure/QR/ListViewItem";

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
         * 報酬情報
         */
        private Award _award;

        /*
         * 生成
         */
        public static ListViewItem create(GameObject parent)
        {
            // setup must follow before the first Update, which reads _data.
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
                // Shows or hides the row by the award's isDisplay, changing the active state only
                // when it differs.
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
         * データ
         */
        private Data _data;

        /*
         * セットアップ
         */
        public ListViewItem setup(Data data)
        {
            // _data must be set before Update runs, since Update reads its use-by time every
            // frame.
            _data = data;
            _award = data.報酬;

            // The frame and special icon are set whatever the data says. The icon's alpha pulses
            // between 0 and 1 over 1.5 in a ping-pong loop.
            _frame.sprite = uGUIHelper.GetSprite("Atlas_menu2", "plate_treasure_event_");
            _special.SetActive(true);
            _specialIcon.gameObject.tweenController().TweenAlpha(0f, 1f, 1.5f, EaseType.easeInOutSine, LoopStyle.PingPong);
            _specialIconFrame.gameObject.tweenController().TweenAlpha(0f, 1f, 1.5f, EaseType.easeInOutSine, LoopStyle.PingPong);
            
            報酬名のセットアップ(data.報酬名);
            報酬画像のセットアップ(data.報酬画像パス);

            取得日時のセットアップ(data.取得日時);            

            // Rows already expired get no click subscription at all. Otherwise the preview click
            // stays subscribed for this GameObject's lifetime, and Update hides the button once
            // the time passes.
            if (data.使用期限日時 < Framework.clientTime)
            {
                _previewButton.gameObject.SetActive(false);
                _expiratedText.gameObject.SetActive(true);
            } else
            {
                _previewButton.OnClickAsObservable()
                    .Subscribe(_ =>
                    {
                        プレビューボタン選択時();
                    })
                    .AddTo(gameObject);
            }
            
            return this;
        }

        /*
         * 取得日時のセットアップ
         */
        private void 取得日時のセットアップ(DateTime 取得日時)
        {
            // Only the minute is zero-padded: hour 9 and minute 5 are written 9:05 followed by 頃.
            // Year, month and day are left unpadded.
            var dateString = 取得日時.Year + "/" + 取得日時.Month + "/" + 取得日時.Day
                + " " + 取得日時.Hour + ":" + string.Format("{0:D2}", 取得日時.Minute) + "頃";

            // The time is appended on a new line after the label's existing text.
            _getAt.text += "\n" + dateString;
        }

        /*
         * 取得日時
         */
        [SerializeField]
        private Text _getAt;

        /*
         * プレビューボタン
         */
        [SerializeField]
        private Button _previewButton;

        /*
         * 期限切れ
         */
        [SerializeField]
        private Text _expiratedText;

        /*
         * プレビューボタン選択時
         */
        private void プレビューボタン選択時()
        {
            Managers.soundManager.requestPlay(SoundResourcesList.Type.決定, null);

            // Finds the enclosing Menu in the parent direction. The preview request component is
            // attached to that Menu's GameObject, and the returned task is used as the menu's
            // input lock.
            var menu = this.getComponentForParentDirection<Menu>();

            // プレビューに送るタスク
            var subTask = menu.gameObject.AddComponent<QRPreviewRequest>()
                .setup(_data)
                .start();

            // 押せないように
            menu.inputBlocking.locks.get(subTask);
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
         * 報酬画像のセットアップ
         */
        private void 画像のセットアップ(Image image, string path)
        {
            // The server URL and the cache path share the relative path. A failed load hides the
            // image, and a null sprite leaves it unchanged.
            var downloder = new Downloader
            {
                url = App.imageServer + path,
                header = ApiCrypto.defaltHeaders,
            };

            DownloadCache.loadSpriteFromCacheOrDownload(downloder, App.imageCachePath + path, (sprite) =>
            {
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
         * データ
         */
        public class Data
        {
            /*
             * スタンプタイプ
             */
            public int スタンプタイプ;

            /*
             * 取得日時
             */
            public DateTime 取得日時;

            /*
             * 使用期限日時
             */
            public DateTime 使用期限日時;

            /*
             * トレジャー名
             */
            public string 報酬名;

            /*
             * 報酬画像
             */
            public string 報酬画像パス;

            /*
             * 報酬情報
             */
            public Award 報酬;
        }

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

        /// <summary>
        /// Runs every frame and only moves toward the expired look. Once the use-by time is past,
        /// the button is hidden and the label shown; nothing here shows the button again.
        /// </summary>
        void Update()
        {
            if (_data.使用期限日時 < Framework.clientTime)
            {
                _previewButton.gameObject.SetActive(false);
                _expiratedText.gameObject.SetActive(true);
            }
        }
    }
}
