/*
 * Component that claims a mail attachment. setup stores the list row, start shows a yes/no
 * confirmation, and Yes runs the API call; its result is handled in a success or failure
 * coroutine. On success it copies any drops into DataInterface.drops, marks the mail received,
 * renotifies the mail list, refreshes the row and shows a success dialog. Two known errors get
 * their own dialogs, and any other error goes to App.apiManager.onError. Every path ends by
 * destroying this component, and No reopens the mail.
 */
using app.data;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.util;
using System;
using System.Collections;
using UnityEngine;
using app.web.api;
using UniRx;

namespace app.scene.maingame.menu.mail.request
{
    public class ReceiveItem : app.util.Behaviour
    {
        /// <summary>
        /// Both mail and the return to the open mail read this row, so setup must run before start.
        /// </summary>
        ListViewItem _listViewItem;

        app.data.Mail mail
        {
            get
            {
                return _listViewItem._mail;
            }
        }

        public ReceiveItem setup(ListViewItem listViewItem)
        {
            _listViewItem = listViewItem;
            return this;
        }

        public ReceiveItem start()
        {
            確認ダイアログの作成();
            return this;
        }

        IEnumerator 実行()
        {
            Debug.Log("メール添付アイテム取得: 実行");
            var api = ApiCatalog.メール添付アイテム取得(mail.mid);
            // The callbacks start coroutines on this component so that the dialogs can be waited
            // on; AddTo ties the subscription to this GameObject's lifetime.
            api.Subscribe((response) =>
            {
                StartCoroutine(成功(response));

            }, (error) =>
            {
                StartCoroutine(失敗(error));
            }
            ).AddTo(this);
            yield return null;
        }

        IEnumerator 成功(pr_get_user_mail_item.Response response)
        {
            Debug.Log("メール添付アイテム取得: 成功");
            if (response.drop != null)
            {
                var drops = Drops.create(response.drop);
                DataInterface.drops.SetValueAndForceNotify(drops);
            }

            // The mail is changed in place inside the current list. SetValueAndForceNotify
            // republishes that same list so subscribers fire even though the reference has not
            // changed.
            var mails = DataInterface.mails.Value;
            mail.添付物受け取り済み = true;
            DataInterface.mails.SetValueAndForceNotify(mails);

            _listViewItem.update();

            // The component is removed only after the wait on the success dialog returns.
            yield return wait(成功ダイアログの作成());
            Destroy(this);
        }

        IEnumerator 失敗(Exception error)
        {
            Debug.LogError("メール添付アイテム取得: 失敗");
            // Any error other than these two goes to the shared API error handling, and this
            // component is still destroyed afterward.
            if (error is app.web.api.error.メール添付アイテム数上限エラー)
            {
                yield return wait(数上限エラーダイアログの作成());
            }
            else if (error is app.web.api.error.メール添付アイテム受取済み)
            {
                yield return wait(受取済みダイアログの作成());
            }
            else
            {
                App.apiManager.onError(error);
            }
            Destroy(this);
        }

        void 開いているメールに戻る()
        {
            // The same row is handed back to the menu to reopen its mail before this component
            // goes away.
            _listViewItem.menu.onRead(_listViewItem);
            Destroy(this);
        }

        Dialog 確認ダイアログの作成()
        {
            return YesNoボタン付きダイアログ.create()
            .setup(
                "メール添付アイテム受け取り確認",
                null,
                Messages.GetMessage("メール添付アイテム受け取り確認/文言"),
                () =>
                {
                    // Yes starts the request coroutine on this component; the coroutine yields
                    // once after subscribing, and the result arrives through the callbacks.
                    StartCoroutine(実行());
                },
                () =>
                {
                    開いているメールに戻る();
                });
        }

        Dialog 成功ダイアログの作成()
        {
            return OKボタン付きダイアログ.create()
            .setup(
                "メール添付アイテム受け取り成功",
                null,
                Messages.GetMessage("メール添付アイテム受け取り成功/文言"),
                () =>
                {
                });
        }

        Dialog 数上限エラーダイアログの作成()
        {
            return OKボタン付きダイアログ.create()
            .setup(
                "メール添付アイテム数上限エラー",
                null,
                Messages.GetMessage("メール添付アイテム数上限エラー/文言"),
                () =>
                {
                });
        }

        Dialog 受取済みダイアログの作成()
        {
            return OKボタン付きダイアログ.create()
            .setup(
                "メール添付アイテム受取済み",
                Messages.GetMessage("メール添付アイテム受取済み"),
                Messages.GetMessage("メール添付アイテム受取済み/文言"),
                () =>
                {
                });
        }
    }
}
