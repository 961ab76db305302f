/*
 * Runs one API request as a component. create has ApiManager enqueue the subclass, and setup
 * stores the GetRequest. start builds the URL and headers and sends a GET, going through
 * HttpRequest when an HttpManager exists. Receiver forwards the outcome to receive or fail.
 * Whichever comes first goes to the subclass hooks, and then the component destroys itself.
 */
using UnityEngine;
using System;
using app.web.api.error;

namespace app.web.api
{
		/// <summary>
		/// API 1回分のリクエスト
		/// ApiManagerのGameObjectに付き、キューから start() されて通信し、結果を返したら自分を破棄する
		/// </summary>
		public class Api : ServerRequest
		{
				// レスポンスの基底 (res: エラーコード 0:エラーなし)
				public class Response
				{
						public int res;								// Int
						public string msg;						// String エラー時のメッセージ
						public string json;						// 受信したJSON文字列 (キャッシュ用)

						public virtual void check() {}

						public void checkErrorCode()
						{
								// A no-error res returns at once. Any other code becomes the
								// factory's ApiError subclass, with msg copied into detail, and
								// for the two types named here also into their own field, and then
								// it is thrown.
								if(res == (int)ApiError.ResponseCode.エラーなし) return;
								var error = ApiErrorFactory.create(res);
								error.detail = msg;
								if(error is アカバン及びクライアントバージョンエラー) ((アカバン及びクライアントバージョンエラー)error).msg = msg;
								if(error is 連動の時間制限エラー) ((連動の時間制限エラー)error).message = msg;
								throw error;
						}

						public virtual void onSuccess() {}
				}

				protected GetRequest _request;
				/// <summary>
				/// Set by the first of receive or fail, so any later callback is ignored.
				/// </summary>
				bool _complete;

				// ApiManagerのキューに積む
				public static T create<T>() where T : Api
				{
						return ApiManager.instance.enqueueRequest<T>();
				}

				public void setup(GetRequest request)
				{
						_request = request;
				}

				public void setup<TResponse>(GetRequest request) where TResponse : Response
				{
						setup(request);
				}

				public string url
				{
						get { return app.data.DataInterface.apiServer + _request.actionName + "?" + query; }
				}

				// aid=APIID&パラメータ...
				public string query { get { return "aid=" + _request.apiId + _request.toParameters(); } }

				public override void start()
				{
						Debug.Log("API: " + _request.actionName);
						// The signed text is the action plus query, which is the same string the
						// url ends with after apiServer.
						var headers = _request.signed ? ApiCrypto.signedHeaders(_request.actionName + "?" + query) : ApiCrypto.defaltHeaders;
						var source = briteren.framework.network.Get.create(url, headers, _request.timeOutDuration ?? Define.HttpTimeoutDuration);
						IObservable<WWW> http = source;
						if(briteren.framework.network.HttpManager.instance != null) http = briteren.framework.network.HttpRequest.create().setup(source);
						http.Subscribe(new Receiver(this));
				}

				class Receiver : IObserver<WWW>
				{
						Api _api;
						public Receiver(Api api) { _api = api; }
						public void OnNext(WWW www) { _api.receive(www); }
						public void OnError(Exception error) { _api.fail(error); }
						public void OnCompleted() {}
				}

				void receive(WWW www)
				{
						if(_complete) return;
						object response;
						// A parse failure goes to fail before _complete is set, so the failure
						// path still runs.
						try { response = toResponse(www); }
						catch(Exception error) { fail(error); return; }
						_complete = true;
						onResponse(response);
						finish();
				}

				void fail(Exception error)
				{
						if(_complete) return;
						_complete = true;
						var apiError = error as ApiError;
						if(apiError != null)
						{
								apiError.apiId = _request.apiId;
								apiError.url = url;
								if(apiError is API認証エラー) ApiManager.instance.onSignatureExpirated(this);
						}
						Debug.Log("API失敗: " + _request.actionName + " " + error);
						onFailure(error);
						finish();
				}

				void finish()
				{
						// Unity's overloaded comparison makes an already destroyed component equal
						// null, so Destroy is skipped then.
						if(this != null) Destroy(this);
				}

				protected virtual object toResponse(WWW www) { return null; }
				protected virtual void onResponse(object response) {}
				protected virtual void onFailure(Exception error) {}
		}
}
