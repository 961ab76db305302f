/*
 * Shows one neighbor as a list row and lets the player mark or unmark it with two buttons. setup
 * fills in the name, rank, attribute and leader thumbnail, then wires the buttons and a per-frame
 * countdown of usedExpiration. A press changes nothing here: it hands the row to the parent
 * neighbor Menu, whose request later calls onUse to swap the buttons and write the state back.
 * requestForSlideOut animates the row away and destroys it.
 */
#region

using System;
using app.data;
using app.scene.maingame.common;
using app.sound;
using app.ui.dialog;
using app.ui.parts.textView;
using briteren.framework;
using briteren.framework.util;
using UniRx;
using uTools;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace app.scene.maingame.menu.neighbor
{
    public class ListViewItem : Scene.Object
    {
        [SerializeField] private GameObject _frame;
        [SerializeField] private GameObject _leaderThumbnailAnchor;
        [SerializeField] private Text _playerNameText;
        [SerializeField] private GameObject _officialRecognition;
        [SerializeField] private GameObject _playerAttributeAnchor;
        /// <summary>
        /// Instantiated under its anchor by each setup call, as is _leaderThumbnail.
        /// </summary>
        private PlayerAttribute _playerAttribute;
        private MonsterThumbnail _leaderThumbnail;
        [SerializeField] private Text _playerRankText;
        [SerializeField] private Button _protectButton;
        [SerializeField] private Button _unProtectButton;
        [SerializeField] private Text _usedExpiration;
        /// <summary>
        /// Set in setup; onUse mutates this same object in place.
        /// </summary>
        private Neighbor _neighbor;

        private static string prefabPath
        {
            get { return "Prefabs/Scene/MainGame/Menu/Neighbor/ListViewItem"; }
        }

        public string playerName
        {
            set
            {
                // A name containing 公認 is shown with every occurrence removed and turns on
                // _officialRecognition; any other name turns that object off.
                if (value.Contains("公認"))
                {
                    value = value.Replace("公認", string.Empty);
                    _officialRecognition.SetActive(true);
                }
                else
                {
                    _officialRecognition.SetActive(false);
                }
                _playerNameText.text = value;
            }
        }

        public string playerRank
        {
            set
            {
                Debug.Assert(_playerRankText != null);
                // Callers pass only the number; the fixed ランク: prefix is added here.
                _playerRankText.text = "ランク: " + value;
            }
        }


        public Neighbor neighbor
        {
            get { return _neighbor; }
        }

        public new static ListViewItem create(GameObject parent)
        {
            return parent.loadPrefabFromResources<ListViewItem>(prefabPath);
        }

        /// <summary>
        /// Requires a non-null neighbor. The user part is filled before the buttons because the
        /// button setup may deactivate the row again when its expiration has already passed.
        /// </summary>
        public ListViewItem setup(Neighbor neighbor)
        {
            Debug.Assert(neighbor != null);
            gameObject.SetActive(true);
            _neighbor = neighbor;
            ユーザー情報部分のセットアップ(neighbor);

            助っ人ボタンのセットアップ(neighbor);

            return this;
        }

        private void ユーザー情報部分のセットアップ(Neighbor neighbor)
        {
            playerName = neighbor.name;
            playerRank = neighbor.rank.ToString();
            _playerAttribute = PlayerAttribute.create(_playerAttributeAnchor);
            _playerAttribute.gameObject.SetActive(true);
            _playerAttribute.setup(neighbor.attribute, neighbor.crowns);

            var monsterThumbnailData = MonsterThumbnail.Data.create(neighbor.leader);
            _leaderThumbnail = MonsterThumbnail.createAndSetup(_leaderThumbnailAnchor, monsterThumbnailData,true);
            _leaderThumbnail.SetActive(true);
        }

        /// <summary>
        /// Returns only the largest non-zero whole unit of to minus from: 1 day 3 hours gives 1
        /// with the day suffix, 2 hours 45 minutes gives 2 with the hour suffix, and 45 seconds
        /// gives 0 minutes, as does a zero or negative span.
        /// </summary>
        private string usedExpirationFormat(DateTime from, DateTime to)
        {
            TimeSpan span = to - from;

            if (span.TotalSeconds <= 0)
                return "0 分";

            int day = (int)span.TotalDays;
            int hour = ((int)span.TotalHours) % 24;
            int minute = ((int)span.TotalMinutes) % 60;


            if (day > 0)
                return day + " 日";


            if (hour > 0)
                return hour + " 時間";


            return minute + " 分";
        }


        private void 助っ人ボタンのセットアップ(Neighbor neighbor)
        {
            // Refreshes the countdown every frame against Framework.clientTime; AddTo ends the
            // subscription when this row's GameObject is destroyed.
            Observable.EveryUpdate().AsObservable().Subscribe(_ =>
            {
                if (neighbor.usedExpiration != null)
                    _usedExpiration.text = "あと " + usedExpirationFormat(Framework.clientTime, (DateTime)neighbor.usedExpiration);
            }).AddTo(gameObject);


            if (neighbor.used == true)
            {
                _protectButton.gameObject.SetActive(false);
                _unProtectButton.gameObject.SetActive(true);
                if (neighbor.usedExpiration != null)
                {
                    // An expiration already before clientTime hides the whole row, though the text
                    // below is still written.
                    if (neighbor.usedExpiration < Framework.clientTime)
                    {
                        this.gameObject.SetActive(false);
                    }
                    _usedExpiration.text = "あと " + usedExpirationFormat(Framework.clientTime, (DateTime)neighbor.usedExpiration);
                }
            }
            else
            {
                _unProtectButton.gameObject.SetActive(false);
                _protectButton.gameObject.SetActive(true);
            }


            // Clicks pass only while exactly one touch is registered, so presses made with several
            // fingers are ignored.
            _protectButton.OnClickAsObservable().Where(_ =>
                Input.touchCount == 1
                ).Subscribe(_ =>
                {
                    助っ人ボタン選択時();
                }).AddTo(gameObject);
            _unProtectButton.OnClickAsObservable().Where(_ =>
                Input.touchCount == 1
                ).Subscribe(_ =>
                {
                    助っ人解除ボタン選択時();
                }).AddTo(gameObject);
        }




        private void 助っ人ボタン選択時()
        {
            Debug.Log("助っ人ボタン選択時");
            Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);

            // A Use request starts only while the shared usedCount is below Neighbors.UseMax; with
            // usedCount equal to UseMax the limit dialog opens instead and nothing changes.
            if (DataInterface.neighbors.Value.usedCount < Neighbors.UseMax)
            {
                var menu = getComponentForParentDirection<Menu>();
                menu.onUse(this);
            }
            else
            {
                助っ人上限ダイアログ作成();
            }
        }

        private void 助っ人解除ボタン選択時()
        {
            Debug.Log("助っ人解除ボタン選択時");
            Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);

            var menu = getComponentForParentDirection<Menu>();
            menu.onUnuse(this);
        }

        /// <summary>
        /// Swaps to the unprotect button and marks the neighbor used with the given expiration. It
        /// then re-publishes the same neighbors value with SetValueAndForceNotify, so subscribers
        /// run even though the object passed back is unchanged.
        /// </summary>
        public void onUse(DateTime usedExpiration)
        {
            _protectButton.gameObject.SetActive(false);
            _unProtectButton.gameObject.SetActive(true);
            neighbor.used = true;
            neighbor.usedExpiration = usedExpiration;
            DataInterface.neighbors.SetValueAndForceNotify(DataInterface.neighbors.Value);
        }


        public void requestForSlideOut()
        {
            StartCoroutine(slideOut());
        }

        /// <summary>
        /// Slides _frame 1000 units right over 0.5 seconds, then lowers minHeight by 10 per frame
        /// so the layout closes the gap: a height of 125 takes 13 frames, with the last step
        /// clamped to 0 by Math.Max. Only then is the row deactivated and destroyed.
        /// </summary>
        public System.Collections.IEnumerator slideOut()
        {
            var to = _frame.transform.localPosition;
            to.x += 1000;

            yield return wait(_frame.tweenController().TweenPosition(to, 0.5f));

            var layoutElement = GetComponent<LayoutElement>();
            while (layoutElement.minHeight > 0)
            {
                layoutElement.minHeight = Math.Max(0, layoutElement.minHeight - 10);
                yield return null;
            }

            gameObject.SetActive(false);

            Destroy(gameObject);
        }

        private Dialog 助っ人上限ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup("助っ人上限",
                Messages.GetMessage("助っ人上限"),
                Messages.GetMessage("助っ人上限/文言"),
                () => { }, null);
        }
    }
}
