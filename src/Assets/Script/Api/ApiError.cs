/*
 * Defines the exception types for API failures. ApiRequestError carries the endpoint URL, an
 * underlying exception and a callback. ApiError adds an integer error code, the API id and detail
 * text, and ResponseCode names the known server-side and client-side codes.
 */
using UnityEngine;
using System;

using app.ui.dialog;
using app.web.api.error;

// 003.2. エラー定義
namespace app.web.api
{
		public class ApiRequestError : Exception {
				// APIエンドポイントのURL
				public string url;
				// Http通信が原因の場合
				public Exception exception;
				// ダイアログで選択肢が押下された時に呼ばれる関数 
				public Action onError;
		}

		// APIリクエストエラー
		public class ApiError : ApiRequestError
		{
				#region 基底レスポンスと、それを継承するレスポンス
				/// <summary>
				/// ゲームAPI共通項目
				/// </summary>
				// このindexは仕様書の「３ エラー定義」を参照
				public enum ResponseCode {
						エラーなし = 0,
						予期せぬエラー = 1,
						ユーザ未登録 = 3,
						指定されたメールが見つからなかった = 30,
						アカバン及びクライアントバージョンエラー = 31,
						メンテナンス中 = 99,                                       // サーバがメンテ中だった時
						JSONパースエラー = 100,

						// http通信できなかった場合
						システムネットワークエラー = 101,
						リクエストエラー = 102,                                    // リクエスト送信エラー
						レスポンスバッファーオーバーフロー = 103,                  // レスポンスバッファーオーバーフロー
						タイムアウト = 104,                                        // タイムアウト

						API認証エラー = 701,                                       // 認証エラー
						サーチ回数が回復していない = 702,
						近くの人更新実行可能時間まで経っていない = 703,
						ドロップ交換済み = 704,
						ドロップ交換期間切れ = 705,
						ドロップ不足 = 706,
						トレジャーの取得に失敗 = 707,
						メール添付アイテム数上限エラー = 708,
						メール添付アイテム受取済み = 709,
						ドロップ交換価格エラー = 710,
						連動の時間制限エラー = 711,
						トレジャー取得失敗ハッシュ不一致エラー = 712,

						パズドラXシリアルコード使用済みエラー = 713,
						パズドラXモンスター有効日時エラー = 714
				};
				#endregion

				/// <summary>
				/// Stays zero unless a caller sets it; neither constructor assigns it.
				/// </summary>
				public int apiId;										// ApiId
				public int errorCode;								// errorCode 
				public string detail;               // 詳細

				/// <summary>
				/// For errorCode 701 and apiId 9 this yields "エラーコード: 701-9".
				/// </summary>
				public override string ToString() {
						return "エラーコード: " + this.errorCode + "-" +apiId;
				}
		
				/// <summary>
				/// errorCode is a plain int, so codes outside ResponseCode can also be stored, such
				/// as the 999 of ResponseApplyError or any value passed to HttpError.
				/// </summary>
				public ApiError(int res) { this.errorCode = res; }
				public ApiError(ResponseCode res) { this.errorCode = (int)res; }
		}
}
