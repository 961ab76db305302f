/*
 * Deletes one mail after the user confirms it. The flow is start, then a yes/no dialog, then the
 * delete API. On success, the mail's mid is removed from the shared mail collection and observers
 * are force-notified. The row's slide-out then plays, and the component waits until the row is
 * destroyed. On failure, some error types clear the whole collection before the shared error
 * handler runs. Saying no destroys the component straight away.
 */
using app.data;
using app.ui.dialog;
using briteren.framework;
using briteren.framework.util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using app.web.api;
using UniRx;

namespace app.scene.maingame.menu.mail.request
{
    public class Delete : app.util.Behaviour
    {
        ListViewItem _listViewItem;

        app.data.Mail mail
        {
            get
            {
                return _listViewItem._mail;
            }
        }

        public Delete setup(ListViewItem listViewItem)
        {
            _listViewItem = listViewItem;
            return this;
        }

        public Delete start()
        {
            確認ダイアログの作成();
            return this;
        }

        IEnumerator 実行()
        {
            Debug.Log("メール削除: 実行");
            // Deletes by the mail's mid; the second argument is always 0 here.
            var api = ApiCatalog.メール削除(mail.mid, 0);
            api.Subscribe((response) =>
            {
                StartCoroutine(成功());

            }, (error) =>
            {
                StartCoroutine(失敗(error));
            }
            ).AddTo(this);
            yield return null;
        }

        IEnumerator 成功()
        {

            Debug.Log("メール削除: 成功");
            var mails = DataInterface.mails.Value;
            // The collection object is modified in place, so SetValueAndForceNotify is needed to
            // notify observers even though the reference is unchanged.
            mails._.Remove(mail.mid);
            DataInterface.mails.SetValueAndForceNotify(mails);

            yield return StartCoroutine(演出());
            Destroy(this);
            yield return null;
        }

        IEnumerator 演出()
        {
            Debug.Log("メール削除: 演出");
            _listViewItem.requestForSlideOut();
            // Relies on Unity's destroyed-object null check: the loop ends once slideOut destroys
            // the row.
            while (_listViewItem != null)
            {
                yield return null;
            }
            yield return null;
        }

        IEnumerator 失敗(Exception error)
        {
            Debug.LogError("メール削除: 失敗");
            // Only these two errors replace the mail data with an empty Mails; other errors leave
            // it as it was.
            if (error is app.web.api.error.予期せぬエラー || error is app.web.api.error.指定されたメールが見つからなかった)
            {
                DataInterface.mails.SetValueAndForceNotify(new data.Mails());
            }
            App.apiManager.onError(error);
            Destroy(this);
            yield return null;
        }

        Dialog 確認ダイアログの作成()
        {
            return YesNoボタン付きダイアログ.create()
            .setup(
                "確認ダイアログ",
                Messages.GetMessage("メールの削除"),
                Messages.GetMessage("メールの削除/文言"),
                () =>
                {
                    StartCoroutine(実行());
                },
                () =>
                {
                    Destroy(this);
                });
        }
    }
}
