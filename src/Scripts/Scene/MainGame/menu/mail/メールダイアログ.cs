/*
 * Dialog that shows one mail. The title is the subject, or the sender when the subject is empty,
 * and the body gets a yellow note when an attachment was already received. The left button claims
 * the attachment through menu.onReceiveItem while it can still be taken, and otherwise deletes the
 * mail through menu.onDelete. OK refreshes the list row. Both buttons run the dialog's close
 * action before their own action.
 */
using System;
using System.Collections.Generic;
using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts.button;
using app.ui.parts.textView;
using UnityEngine;

namespace app.scene.maingame.menu.mail
{
    // メールの本文を表示するダイアログ: 添付物を受け取る(受け取り済みなら削除)とOKのボタン
    public class メールダイアログ : ボタン2付きダイアログ
    {
        ListViewItem _listViewItem;

        app.data.Mail mail
        {
            get
            {
                return _listViewItem._mail;
            }
        }

        /// <summary>
        /// True only for a mail that has an attachment not yet received. It decides both the left
        /// button's label and what that button does.
        /// </summary>
        bool 添付物を受け取れる
        {
            get
            {
                return mail.添付物有り && !mail.添付物受け取り済み;
            }
        }

        public static メールダイアログ create()
        {
            return create<メールダイアログ>();
        }

        public メールダイアログ setup(ListViewItem listViewItem)
        {
            _listViewItem = listViewItem;
            _frame = createFrame(
                () =>
                {
                    // This is checked when the button is tapped, so the action follows the mail's
                    // state at that moment. The label was fixed when the buttons were built.
                    if (添付物を受け取れる)
                    {
                        _listViewItem.menu.onReceiveItem(_listViewItem);
                    }
                    else
                    {
                        _listViewItem.menu.onDelete(_listViewItem);
                    }
                },
                () =>
                {
                    _listViewItem.update();
                });
            setupDefaultBackKeyAction();
            return this;
        }

        Frame createFrame(Action onLeft, Action onOk)
        {
            return Frame.create(this.gameObject, frame =>
            {
                var title = mail.from;
                // A null or empty subject falls back to mail.from.
                if (!string.IsNullOrEmpty(mail.件名))
                {
                    title = mail.件名;
                }
                frame
                    .setupNeme("メールダイアログ")
                    .setupTitle(title)
                    .setupContent((anchor) =>
                    {
                        var text = mail.body;
                        // The note is added only for mails that had an attachment and already
                        // received it; mails with no attachment show the body alone.
                        if (mail.添付物有り && mail.添付物受け取り済み)
                        {
                            text += "\n";
                            text += "<color=yellow>※受取済みです</color>";
                        }
                        // TextView sizes its height to the text, so long bodies make the content
                        // taller.
                        var textView = TextView.create(anchor);
                        textView.setText(text);
                        return textView;
                    })
                    .setupButtons(ボタンセット(ダイアログ閉じるアクション() + onLeft, ダイアログ閉じるアクション() + onOk))
                ;
            });
        }

        /* ボタンセット */
        protected override List<Button.SetupData> ボタンセット(Action onLeft, Action onOk)
        {
            return new List<Button.SetupData> {
                new Button.SetupData {
                    // The same string is used as the button name and as the message key, so both
                    // switch together with 添付物を受け取れる.
                    _name = 添付物を受け取れる ? "受け取る" : "削除",
                    _text = Messages.GetMessage(添付物を受け取れる ? "受け取る" : "削除"),
                    _soundType = app.sound.SoundResourcesList.Type.決定,
                    _onTap = onLeft
                },
                new Button.SetupData {
                    _name = "OK",
                    _text = Messages.GetMessage("OK"),
                    _soundType = app.sound.SoundResourcesList.Type.決定,
                    _onTap = onOk
                },
            };
        }
    }
}
