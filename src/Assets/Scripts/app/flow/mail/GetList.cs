/*
 * Refreshes the cached mail list from the server when the reported mail count suggests new mail.
 * start runs one coroutine that either finishes at once or subscribes to the mail list API. The
 * success handler rebuilds the whole Mails collection and publishes it, and the error handler may
 * clear it before passing the error on.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using LitJson;
using briteren.framework.flow;
using System;
using app.web.api;
using app.data;
using System.Collections.Generic;
using app.web.api.error;

namespace app.flow.mail {
    public class GetList : Flow<Unit> {
        public static GetList create () {
            return InstanciateFlow <GetList>();
        }

        public GetList start (int mailCount) {
            StartCoroutine (メール一覧の取得 (mailCount));
            return this;
        }

        IEnumerator メール一覧の取得 (int mailCount) {
            Debug.Log ("メール一覧の取得");
            // Skips the request when the count is 0, matches the cached count (5 reported with 5
            // cached skips, 6 fetches) or there is no account; a count of 0 does not clear cached
            // mail.
            if (mailCount == 0 ||
               mailCount == DataInterface.mails.Value.Count ||
               DataInterface.account.isNoAcount()
             ){
                // 新着メールが無ければ終了
                yield return wait (0.1f);
                onSuccess (null);
            }else{
                Debug.Log ("新着メール有り");
                var api = ApiCatalog.メール一覧取得();
                api.Subscribe (
                       (pr_get_user_mails.Response response) => {
                           StartCoroutine (メール一覧の取得成功 (response));
                       },
                       (Exception error) => {
                           StartCoroutine (メール一覧の取得エラー (error));
                       }
                       ).AddTo (gameObject);
            }
        }
        
        IEnumerator メール一覧の取得成功 (pr_get_user_mails.Response response) {
            Debug.Log ("メール一覧の取得成功");
            var mails = new Mails();
            foreach (var kvp in  response.mails) {
                // Keys arrive as strings and become int ids; a non-numeric key makes int.Parse
                // throw before anything is published.
                var mid = int.Parse(kvp.Key);
                var header = kvp.Value;
               
                var mail = new Mail();
                mail.mid     = mid;
                mail.header  = header;
                
                mails[mid] = mail;
            }
            
            DataInterface.mails.SetValueAndForceNotify(mails);
            
            onSuccess(null);
            yield return null;
        }
        
        IEnumerator メール一覧の取得エラー (System.Exception error) {
            Debug.LogError ("メール一覧の取得エラー");
            // Only an 予期せぬエラー publishes an empty list; other errors keep the cached mails.
            if (error is 予期せぬエラー) {
               DataInterface.mails.SetValueAndForceNotify(new Mails());
            }
            onError (error);
            yield return null;
        }
        
    }
}
