/*
 * Sends queued API requests one at a time from a single coroutine and limits their rate.
 * enqueueRequest attaches a ServerRequest component to this GameObject and queues it. manage,
 * started from Start, dequeues the request, calls start and records the send time; those times
 * feed the 10-second rate check. The _error flag is raised by a signature expiry or by the error
 * dialog's button, and it makes the next send wait for the retry duration first. Awake must run
 * before instance is read, or instance returns null.
 */
using UnityEngine;

using app.linkage;
using app.data.site.apiran;
using app.ui.dialog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace app.web.api
{
		/// <summary>
		/// ApiManager
		/// 任意サーバへのAPIリクエストを管理する
		// リクエスト制限は直近10秒間の実行数の平均をとって、それを見て調整する
		/// </summary>
		public class ApiManager : ApiCatalog
		{
				public static ApiManager _instance;
				private bool _error;							// 通信エラーが起きたら、一段落したら通常状態へ持っていく
	
				private Queue<ServerRequest> _queue = new Queue<ServerRequest>();							// リクエスト待ちキュー
				private Queue<ServerRequest> _retryQueue = new Queue<ServerRequest>();							// リクエスト再実行キュー

			  private int apiExecuteCount = 0;
				private List<DateTime> _executionDateTime = new List<DateTime>();						// 実行時間時間記録

				public briteren.framework.util.Locks signatureUpdating = new briteren.framework.util.Locks();


				public static ApiManager instance {
						get { return _instance; }
				}

				public void Awake() {
						_instance = this;
				}

				private static float 秒間実行可能API数 { get {
								return Define.Api.defalutExecutableApiPerSecond;
				} }

				public bool isSignatureUpdating { get { return signatureUpdating.isLocked; } }
	
				// APIマネージャーが空か
				public bool isQueueEmpty() { return _queue.Count == 0 && _retryQueue.Count == 0; }

  	    // APIマネージャーが実行中か
				public bool isExecuting() { return !isQueueEmpty() || this.GetComponent<ServerRequest>() != null; }

				// リトライ待機時間
				private static int retryDuration() {
						// When setting.pabase and its rs are both non-null, rs replaces this
						// default.
						int duration = Define.Api.defaultRetryDuration;
						if(app.data.DataInterface.setting.pabase != null
							 && app.data.DataInterface.setting.pabase.rs != null) duration = (int)app.data.DataInterface.setting.pabase.rs;
						return duration;
				}
					
				// Apiをすべて破壊
				public void clean() {
						// Unity destroys these components later in the frame, while both queues
						// are emptied immediately.
						foreach(var e in GetComponents<Api>())
								GameObject.Destroy(e);
						_queue.Clear();
						_retryQueue.Clear();
				}

				// APIリクエスト発行
				public TServerRequest enqueueRequest<TServerRequest>() where TServerRequest : ServerRequest {
						TServerRequest request = this.gameObject.AddComponent<TServerRequest>();
						_queue.Enqueue(request);
						return request;
				}

				private void Start() {
						this.StartCoroutine(manage());	
				}

				// リクエストキュー管理
				private IEnumerator manage() {
						while (true) {
								if (_queue.Count != 0) {
										// 通信エラー中は、リトライ待機時間だけ遅延させてリクエストする
										if(_error) { 
												_error = false;
												yield return wait(retryDuration());											
										}
						
										// リクエスト送信
										ServerRequest serverRequest = _queue.Dequeue();
										try {
												serverRequest.start();
												// The time is recorded only after start returns, so
												// a request that throws is neither timed nor
												// counted.
												_executionDateTime.Add(Framework.clientTime);
												apiExecuteCount++;
										}
										catch {
												if(serverRequest != null) GameObject.Destroy(serverRequest);
										}

										Debug.Log("直近秒間API実行数:" + 直近実行API数(10f)/10f);
										// With a limit of 2 per second, 21 sends in the last 10
										// seconds give 2.1, so the loop yields each frame until an
										// old send ages out of the window.
										while (直近実行API数(10f)/10f > 秒間実行可能API数) { yield return null; }
								}
								// This yield caps sending at one request per frame even when the
								// queue holds many.
								yield return null;
						}
				}
	
				// 直近実行API数
				private int 直近実行API数(float duration) {
						var around = Framework.clientTime.AddSeconds(-duration);
						return _executionDateTime.Where(a => a > around).Count();
				}
	
				// リクエスト結果はApi(Monobehaviourを持つ)
				public void onSignatureExpirated(Api api) {
						_error = true;
				}


				// 通信エラー時にAPIキューにApiを追加する
				public void retryRequest(Api api) {
				}

				public void onError(Exception error)
				{
						通信エラーダイアログ作成及びセットアップ(error);
				}

				// 通信エラーダイアログを作成し、選択後はタイトルへ戻す
				private Dialog 通信エラーダイアログ作成及びセットアップ(Exception error)
				{
						return 通信エラーダイアログ.create().
								setup(error, () => { _error = true; App.RequestJumpToTitle(); });
				}
		}
}
