/*
 * Polls the base JSON endpoint in an endless loop for as long as the component lives. Each parsed
 * response is stored in the shared settings, and its maintenance message is pushed to subscribers
 * of messageFetch. Start builds the success and failure callbacks, runs the generic fetch
 * coroutine and waits for it to finish, then waits on framework client time until Interval seconds
 * have passed. The fetch coroutine wraps a WWW GET with a timeout and maps transport failures to
 * the app's error types. A flag set in Finally lets the coroutine end once the request succeeds or
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using app.web.api;
using app.web.api.error;
using briteren.framework;
using LitJson;
using UniRx;
using UnityEngine;

namespace app
{
    public class MentenanceMessageFetch : app.util.Behaviour
    {
        /// <summary>
        /// Gap in seconds, compared against TotalSeconds. It is counted from the end of each fetch,
        /// so a slow request lengthens the whole cycle.
        /// </summary>
        private static int Interval = 300;
        /// <summary>
        /// Emits mmsg once per successful fetch. A failed fetch emits nothing, so subscribers keep
        /// their last value.
        /// </summary>
        public Subject<string> messageFetch = new Subject<string>();

        public IEnumerator Start()
        {
            while (true)
            {
                Debug.Log("メンテナンスメッセージ取得: 開始");
                string url = app.data.DataInterface.apiServerEnvironment.baseJsonUrl;

                System.Action<app.data.bootstrap.prbase> onSuccess = response =>
                {
                    Debug.Log("メンテナンスメッセージ取得: 成功");
                    // Replaces the shared pabase, so later readers such as MaintenanceCheck see
                    // the newest response.
                    app.data.DataInterface.setting.pabase = response;
                    messageFetch.OnNext(response.mmsg);
                };

                System.Action onError = () =>
                {
                    Debug.Log("メンテナンスメッセージ取得: 失敗");
                };

                yield return StartCoroutine(取得(url, onSuccess, onError));

                Debug.Log("メンテナンスメッセージ取得: 終了");

                var t = Framework.clientTime;
                while ((Framework.clientTime - t).TotalSeconds < Interval)
                    yield return null;
            }
        }

        protected IEnumerator 取得<T>(string url, Action<T> onSuccess, Action onError)
        {
            Dictionary<string, string> header = ApiCrypto.defaltHeaders;
            bool end = false;

            // The timeout is caught first. A WWWErrorException then becomes HttpError when a
            // status code came back, or a network error otherwise. The last Catch passes other
            // failures through unchanged, including a JSON mapping error.
            ObservableWWW.GetWWW(url, header)
                .Timeout(TimeSpan.FromSeconds(Define.HttpTimeoutDuration))
                .Select(www => JsonMapper.ToObject<T>(www.text))
                .Catch<T, TimeoutException>(error =>
                {
                    var exception = new タイムアウト();
                    exception.exception = error;
                    return Observable.Throw<T>(exception);
                })
                .Catch<T, UniRx.WWWErrorException>(error =>
                {
                    if (error.HasResponse)
                    {
                        var exception = new HttpError((int)error.StatusCode);
                        exception.exception = error;
                        return Observable.Throw<T>(exception);
                    }
                    else
                    {
                        var exception = new システムネットワークエラー();
                        exception.exception = error;
                        return Observable.Throw<T>(exception);
                    }
                })
                .Catch<T, Exception>(error => Observable.Throw<T>(error))
                .Finally(() => end = true)
                .Subscribe(response =>
                {
                    onSuccess(response);
                }, exception =>
                {
                    onError();
                }).AddTo(gameObject);

            // Finally sets end on both success and error. AddTo(gameObject) disposes the
            // subscription if the object is destroyed first.
            while (!end)
                yield return null;
        }
    }
}
