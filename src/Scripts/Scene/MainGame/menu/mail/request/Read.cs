/*
 * Opens one mail in a dialog. If the mail has no body yet, it first fetches the body from the
 * server and saves it on the mail record. Every finished path destroys this component: once the
 * dialog completes, or after a fetch error.
 */
using app.web.api;
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace app.scene.maingame.menu.mail.request
{
    public class Read : app.util.Behaviour
    {
        ListViewItem _listViewItem;

        app.data.Mail mail
        {
            get
            {
                return _listViewItem._mail;
            }
        }

        public Read setup(ListViewItem listViewItem)
        {
            _listViewItem = listViewItem;
            return this;
        }

        public Read start()
        {
            // A null or empty body counts as not fetched, so a mail whose real body is empty is
            // fetched again on every open.
            if (string.IsNullOrEmpty(mail.body))
            {
                StartCoroutine(メール本文取得());
            }
            else
            {
                StartCoroutine(メールを開く());
            }
            return this;
        }

        public IEnumerator メール本文取得()
        {
            Debug.Log("メール本文取得");

            var api = ApiCatalog.メール取得(mail.mid);
            api.Subscribe((response) =>
            {
                StartCoroutine(取得成功(response));

            }, (error) =>
            {
                StartCoroutine(取得失敗(error));
            }
            ).AddTo(this);

            yield return null;
        }

        public IEnumerator メールを開く()
        {
            yield return wait(メールダイアログ.create().setup(_listViewItem));
            Destroy(this);

            yield return null;
        }

        public IEnumerator 取得成功(app.web.api.pr_get_user_mail.Response response)
        {
            Debug.Log("メール本文取得: 成功");
            // The body is stored and saved before the dialog opens, so later opens skip the fetch.
            mail.body = response.body;
            mail.save();
            StartCoroutine(メールを開く());
            yield return null;
        }

        public IEnumerator 取得失敗(Exception error)
        {
            Debug.Log("メール本文取得: 失敗");
            // Like Delete, only these two errors replace the mail data with an empty Mails before
            // the shared error handler runs.
            if (error is app.web.api.error.予期せぬエラー || error is app.web.api.error.指定されたメールが見つからなかった)
            {
                data.DataInterface.mails.SetValueAndForceNotify(new data.Mails());
            }
            App.apiManager.onError(error);
            Destroy(this);
            yield return null;
        }
    }
}
