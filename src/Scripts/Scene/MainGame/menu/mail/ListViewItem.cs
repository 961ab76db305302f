/*
 * One row of the mail list. It fills sender, subject, elapsed receive time, a read tint, a
 * new-mail icon and attachment icons from a Mail record. Tapping the row asks the enclosing Menu
 * to start a Read request, and requestForSlideOut is the exit animation that the delete flow waits
 * on. Unity's per-frame Update repeats only the read and new flags. The lower-case update()
 * rewrites every field, and setup calls it once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using app.scene;
using app.ui.dialog;
using app.util;
using briteren.framework;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UniRx;
using app.scene.maingame.menu.mail.request;

namespace app.scene.maingame.menu.mail
{
    public class ListViewItem : Scene.Object
    {
        /// <summary>
        /// Set by create before setup runs.
        /// </summary>
        public Menu menu;

        /// <summary>
        /// Public so that the request components (Read, Delete) can reach the mail through the row.
        /// </summary>
        public app.data.Mail _mail;

        [SerializeField] GameObject _frame;
        [SerializeField] Image _panel;
        [SerializeField] Text _fromText;
        [SerializeField] Text _subjectText;
        [SerializeField] Text _receiveTime;
        [SerializeField] Image _newIcon;
        [SerializeField] Image _dropIcon;
        [SerializeField] Image _receivedItem;
        [SerializeField] Button _button;

        public static string prefabPath { get { return Scene.ScenePrefabDirectory + "Menu/Mail/ListViewItem"; } }

        public static ListViewItem create(app.data.Mail mail, Menu menu, GameObject parent)
        {
            var listViewItem = BehaviourEx.loadPrefabFromResources<ListViewItem>(prefabPath, parent);
            listViewItem.menu = menu;
            listViewItem.setup(mail);
            return listViewItem;
        }

        string 送信者
        {
            set
            {
                Debug.Assert(_fromText != null);
                _fromText.text = value;
            }
        }

        string 件名
        {
            set
            {
                Debug.Assert(_subjectText != null);
                _subjectText.text = value;
            }
        }

        /// <summary>
        /// Stores a derived text, not the time: the label shows elapsed time measured against the
        /// client clock at the moment of the set.
        /// </summary>
        public DateTime 受け取り時刻
        {
            set
            {
                Debug.Assert(_receiveTime != null);
                _receiveTime.text = 受け取り時刻からの経過時間文字列に変換(value);
            }
        }

        bool 新着
        {
            set
            {
                _newIcon.gameObject.SetActive(value);
            }
        }

        bool 既読
        {
            set
            {
                if (value)
                {
                    // Read mail is tinted light grey and unread mail is drawn white.
                    _panel.color = new Color(0.75f, 0.75f, 0.75f, 1.0f);
                }
                else
                {
                    _panel.color = new Color(1, 1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Picks the largest whole unit. For example, 90 minutes gives 0 days and 1 hour, so the
        /// result is "1 時間前", and 30 seconds gives "0 分前". Each unit is truncated toward zero, and
        /// the difference is recomputed against the clock for each unit.
        /// </summary>
        private string 受け取り時刻からの経過時間文字列に変換(DateTime reveivedTime)
        {
            // A receive time in the future yields an empty label.
            if ((int)(Framework.clientTime - reveivedTime).TotalSeconds < 0) return string.Empty;

            int days = (int)(Framework.clientTime - reveivedTime).TotalDays;
            if (days < 1)
            {
                int hours = (int)(Framework.clientTime - reveivedTime).TotalHours;
                if (hours < 1)
                {
                    int minutes = (int)(Framework.clientTime - reveivedTime).TotalMinutes;
                    return minutes + " 分前";
                }
                else
                {
                    return hours + " 時間前";
                }
            }
            else
            {
                return days + " 日前";
            }
        }

        private void setup(app.data.Mail mail)
        {
            Debug.Assert(mail != null);
            _mail = mail;
            update();

            // The pulsing tween starts only for mail that is new at setup; it fades the icon
            // between 0 and 1 every 0.75 seconds in ping-pong.
            if (_mail.新着)
            {
                _newIcon.gameObject.tweenController().TweenAlpha(0, 1, 0.75f, EaseType.easeInOutSine, LoopStyle.PingPong);
            }

            _button.OnClickAsObservable()
            .Where(_ => UnityEngine.Input.touchCount == 1)
            .Subscribe(_ =>
            {
                選択時();
            }).AddTo(gameObject);

        }

        /// <summary>
        /// Unity calls this every frame, so a change to the Mail's read or new flag made elsewhere
        /// shows up without a full refresh.
        /// </summary>
        public void Update()
        {
            既読 = _mail.既読;
            新着 = _mail.新着;
        }

        public void update()
        {
            送信者 = _mail.from;
            件名 = _mail.header.subject;
            受け取り時刻 = _mail.receivedTime;
            既読 = _mail.既読;
            新着 = _mail.新着;

            // With an attachment already received, the drop icon is hidden and the received mark
            // is shown. An unreceived attachment of kind 2 shows the drop icon. Any other
            // unreceived kind leaves both icons as they were.
            if (_mail.添付物有り)
            {
                if (_mail.添付物受け取り済み)
                {
                    _dropIcon.gameObject.SetActive(false);
                    _receivedItem.gameObject.SetActive(true);
                }
                else if (_mail.添付物種類 == 2)
                {
                    _dropIcon.gameObject.SetActive(true);
                }
            }
            else
            {
                _dropIcon.gameObject.SetActive(false);
                _receivedItem.gameObject.SetActive(false);
            }
        }

        public void requestForSlideOut()
        {
            Debug.Log("スライドアウトリクエスト");
            // The button is disabled first so the row cannot be tapped again while it slides out.
            _button.interactable = false;
            StartCoroutine(slideOut());
        }

        IEnumerator slideOut()
        {
            Debug.Log("スライドアウト開始");
            var to = _frame.transform.localPosition;
            // The frame slides 1000 units to the right over 0.5 seconds.
            to.x = to.x + 1000;
            yield return wait(_frame.tweenController().TweenPosition(to, 0.5f, false, EaseType.easeInQuad, LoopStyle.Once));

            LayoutElement layoutElement = GetComponent<LayoutElement>();
            // After the slide, the layout height shrinks by 10 each frame so the list closes the
            // gap smoothly; a height of 120 takes 12 frames.
            while (layoutElement.minHeight > 0)
            {
                layoutElement.minHeight = Math.Max(0, layoutElement.minHeight - 10);
                yield return null;
            }
            Debug.Log("スライドアウト終了");

            gameObject.SetActive(false);
            // Destroying the row is what ends Delete's wait, since a destroyed Unity object
            // compares equal to null.
            Destroy(gameObject);
        }

        public void 選択時()
        {
            Debug.Log("選択時");
            メールを開く();
        }

        public void メールを開く()
        {
            Debug.Log("メールを開く");
            Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.決定);
            // The Menu is found by walking up the parent hierarchy, not through the menu field.
            var menu = this.getComponentForParentDirection<Menu>();
            menu.onRead(this);
        }
    }
}
