/*
 * Turns API and download failures into dialogs and recovery steps. ApiErrorDefaultFlow handles an
 * authentication failure by logging in again and handles maintenance by jumping to the title; any
 * other error gets an error dialog followed by a jump to the title. Subclasses reuse its handler.
 * ApiErrorDefaultFlow2 shows the dialog (except on maintenance) and reports the error through
 * onError instead of navigating. DownloadBaseJson fetches the app base data and then the game
 * settings whose URL comes from it; each fetch retries through an error dialog until it succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using LitJson;
using system.extentions;
using UniRx;
using briteren.framework.flow;
using briteren.framework.scene;
using briteren.framework.web.api.tornado;
using app.scene.maingame.menu.download;
using app.ui.parts.button;
using app.ui.parts.dialog;
using app.data;
using app.data.data_know;
using app.web.api;
using system.extentions.coroutine;
using app.ui;

namespace app.flow
{
	/// <summary>
	/// 汎用的な通信エラー処理
	/// </summary>
	public class ApiErrorDefaultFlow : Flow
	{
		public static ApiErrorDefaultFlow create(GameObject parent)
		{
			return InstanciateFlow<ApiErrorDefaultFlow>(parent);
		}

		//---------------------------------------------------------

		public ApiErrorDefaultFlow start(Exception error)
		{
			StartCoroutine(デフォルトエラー処理(error));
			return this;
		}

		/// <summary>
		/// 汎用的な通信エラー処理
		/// </summary>
		/// <param name="error"></param>
		protected IEnumerator デフォルトエラー処理(Exception error)
		{
			// An authentication error is recovered by logging in again. The new player id and
			// crypto keys are stored, and the flow closes without showing a dialog.
			if (error is app.web.api.error.API認証エラー)
			{
				var api = ApiCatalog.ログイン();
				// If the login itself fails, the handler runs again on that new error, so a
				// repeated authentication error repeats the login.
				api.Subscribe(response =>
				{
					DataInterface.pid = response.id;
					ApiCrypto.setup(response.ak, response.time, response.sk);

					Close();
				}, err => { StartCoroutine(デフォルトエラー処理(err)); }).AddTo(gameObject);

				yield return WaitFor(api);
				yield break;
			}

			// Maintenance skips the dialog and goes straight to the title.
			if (error is app.web.api.error.メンテナンス中)
			{
				JumpToTitle.create().start();
				
				Close();
				yield break;
			}

			// A missing-mail error clears the stored mail list, then still falls through to the
			// dialog and the title jump below.
			if (error is app.web.api.error.指定されたメールが見つからなかった)
			{
				DataInterface.mails.SetValueAndForceNotify(new Mails());
			}

			var dialog = 通信関連ダイアログファクトリ.通信エラーダイアログ作成("通信エラー", error, () => { }, string.Empty);
			// Polls once per frame until dialog compares equal to null, and only then moves to the
			// title.
			while (dialog != null)
			{
				yield return null;
			}

			JumpToTitle.create().start();

			Close();
		}
	}

	/// <summary>
	/// 汎用的な通信エラー処理
	/// 
	/// 強制ジャンプで外側の制御をしたいので。。
	/// </summary>
	public class ApiErrorDefaultFlow2 : Flow<UniRx.Unit>
	{
		public static ApiErrorDefaultFlow2 create()
		{
			return InstanciateFlow<ApiErrorDefaultFlow2>(null);
		}

		//---------------------------------------------------------

		public ApiErrorDefaultFlow2 start(Exception error)
		{
			StartCoroutine(デフォルトエラー処理(error));
			return this;
		}

		/// <summary>
		/// 汎用的な通信エラー処理
		/// </summary>
		/// <param name="error"></param>
		protected IEnumerator デフォルトエラー処理(Exception error)
		{
			// Maintenance errors get no dialog here, but the error is still reported below.
			if (error is app.web.api.error.メンテナンス中)
			{
				// ダイアログはここでは出さない！
			}
			else
			{
				var dialog = 通信関連ダイアログファクトリ.通信エラーダイアログ作成("通信エラー", error, () => { }, string.Empty);
				while (dialog != null)
				{
					yield return null;
				}
			}

			// Instead of jumping to the title, the error is handed to onError.
			onError(error);
                }
	}

    /// <summary>
    /// 基本データダウンロード
    /// </summary>
    public class DownloadBaseJson : Flow
    {
        public static DownloadBaseJson create()
        {
            return InstanciateFlow<DownloadBaseJson>();
        }

        /// <summary>
        /// 開始
        /// </summary>
        public DownloadBaseJson start()
        {
            StartCoroutine(基本データダウンロード());
            return this;
        }

        private IEnumerator 基本データダウンロード()
        {
            Debug.Log("基本データダウンロード: 開始");

            Debug.Log("prbae.jsonダウンロード: 更新あり");
            // The base data must come first. It sets DataInterface.setting.pabase, whose prpj
            // field is the URL the settings fetch reads.
            yield return WaitComplete(アプリ基本データ取得フロー.create(gameObject).start());

            // Pj更新あり returns true, so the settings fetch runs on every download.
            if (Pj更新あり())
            {
                Debug.Log("prpad.json: 更新あり");
                Debug.Log("prpad.jsonダウンロード: 更新あり");
                yield return WaitComplete(ゲーム設定データ取得フロー.create(gameObject).start());
            }

            Debug.Log("基本データダウンロード: 完了");

            Close();
            yield return null;
        }

        private bool Pj更新あり()
        {
            return true;
        }

        public class アプリ基本データ取得フロー : 成功するまでトライ
        {
            public static アプリ基本データ取得フロー create(GameObject parent)
            {
                return InstanciateFlow<アプリ基本データ取得フロー>(parent);
            }

            /// <summary>
            /// 開始
            /// </summary>
            public アプリ基本データ取得フロー start()
            {
                StartCoroutine(アプリ基本データ取得());
                return this;
            }

            private IEnumerator アプリ基本データ取得()
            {
                Debug.Log("アプリ基本データ取得: 開始");

                {
                    // On success the result is stored and the flow closes. On failure the
                    // coroutine starts again from the top, so it keeps retrying until a fetch
                    // succeeds.
                    var url = app.data.DataInterface.apiServerEnvironment.baseJsonUrl;
					Action<app.data.bootstrap.prbase> onSuccess = (response) =>
					{
						DataInterface.setting.pabase = response;
						Close();
					};
					Action onError = () =>
					{
						StartCoroutine(アプリ基本データ取得());
					};

                    yield return StartCoroutine(データ取得(url, onSuccess, onError));
                }
                
                Debug.Log("アプリ基本データ取得: 終了");

                yield return null;
            }
        }

        public class ゲーム設定データ取得フロー : 成功するまでトライ
        {
            public static ゲーム設定データ取得フロー create(GameObject parent)
            {
                return InstanciateFlow<ゲーム設定データ取得フロー>(parent);
            }

            /// <summary>
            /// 開始
            /// </summary>
            public ゲーム設定データ取得フロー start()
            {
                StartCoroutine(ゲーム設定データ取得());
                return this;
            }

            private IEnumerator ゲーム設定データ取得()
            {
                Debug.Log("ゲーム設定データ取得: 開始");

                {
                    // Reads the URL stored by the base-data fetch, so this flow must run after
                    // that fetch has succeeded.
                    var url = DataInterface.setting.pabase.prpj;

					Action<app.data.bootstrap.prpad> onSuccess = (response) =>
					{
						DataInterface.setting.prpad = response;
						Close();
					};
					Action onError = () =>
					{
						StartCoroutine(ゲーム設定データ取得());
					};

                    yield return StartCoroutine(データ取得(url, onSuccess, onError));
                }

                Debug.Log("ゲーム設定データ取得取得: 終了");

                yield return null;
            }
        }

        public class 成功するまでトライ : Flow
        {
            /// <summary>
            /// Performs one GET with the default crypto headers and maps the body to T with
            /// JsonMapper. The coroutine ends when the request finishes, whether it succeeds or
            /// fails; retrying is left to the onError callback.
            /// </summary>
            protected IEnumerator データ取得<T>(string url, Action<T> onSuccess, Action onError)
            {
                var header = ApiCrypto.defaltHeaders;

				bool end = false;
				// Errors are normalized before reaching the subscriber. A timeout becomes タイムアウト.
				// A WWW error with a response becomes HttpError with its status code, so a 404
				// gives HttpError(404). One without a response becomes システムネットワークエラー. Any other
				// exception passes through unchanged. Each wrapper keeps the original in its
				// exception field.
				ObservableWWW.GetWWW(url, header)
					.Timeout(TimeSpan.FromSeconds(Define.HttpTimeoutDuration))
					.Select(www => JsonMapper.ToObject<T>(www.text))
					.Catch((TimeoutException error) =>
					{
						var exception = new app.web.api.error.タイムアウト();
						exception.exception = error;
						return UniRx.Observable.Throw<T>(exception);
					})
					.Catch((UniRx.WWWErrorException error) =>
					{
						if (error.HasResponse)
						{
							var exception = new app.web.api.error.HttpError((int)error.StatusCode);
							exception.exception = error;
							return UniRx.Observable.Throw<T>(exception);
						}
						else
						{
							var exception = new app.web.api.error.システムネットワークエラー();
							exception.exception = error;
							return UniRx.Observable.Throw<T>(exception);
						}
					})
					.Catch((Exception error) => UniRx.Observable.Throw<T>(error))
					.Finally(() => end = true)
					.Subscribe(response => 
					{
						onSuccess(response);
					}, exception =>
					{
						Debug.Log("Exception");
						// onError is not called directly. It is given to the error dialog, so a
						// retry starts only through that dialog's callback.
						app.ui.通信関連ダイアログファクトリ.通信エラーダイアログ作成("マスターデータ取得エラー", exception, () => { onError(); }, url);
					}, () =>
					{
						Debug.Log("Complete");
					})
					.AddTo(gameObject);
				// end is set in Finally, so this loop exits after success and failure alike.
				while (!end)
				{
					yield return null;
				}
				yield break;
			}
        }
    }
}
