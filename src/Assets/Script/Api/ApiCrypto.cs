/*
 * Holds the credentials received at login and builds the request headers. setup stores ak,
 * decrypts sk, and sets the server time. signedHeaders adds ak, a timestamp and a signature over
 * the caller's text plus that timestamp to the default headers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using app.data;

namespace app.web.api
{
		/// <summary>
		/// 通信の認証情報
		/// ログインで ak(アクセスキー), time(サーバー時刻), sk(秘密鍵: uuidを鍵, akの先頭16文字をIVにしたAES暗号文のbase64) を受け取る。
		/// 以後のAPIは X-Radar-Ak, X-Radar-Ts(UNIX時間), X-Radar-Sig(Signature.calculate("actionName?クエリ\nTs", sk)) ヘッダー付きで送る。
		/// </summary>
		public static class ApiCrypto
		{
				public const string AkHeader = "X-Radar-Ak";
				public const string TimeStampHeader = "X-Radar-Ts";
				public const string SignatureHeader = "X-Radar-Sig";

				static string _ak;
				static string _sk;

				// ログイン時のサーバー時刻
				public static DateTime? serverTimeOnLogin = null;

				// すべての通信に付けるヘッダー
				public static Dictionary<string, string> defaltHeaders
				{
						get
						{
								var headers = new Dictionary<string, string>();
								headers["User-Agent"] = DataInterface.apiServerEnvironment.userAgent;
								return headers;
						}
				}

				public static void setup(string ak, string time, string sk)
				{
						_ak = ak;
						// The key is the UTF-8 bytes of DataInterface.uuid and the IV is the first
						// 16 characters of ak, so an ak shorter than 16 characters makes Substring
						// throw.
						var key = Encoding.UTF8.GetBytes(DataInterface.uuid);
						var iv = Encoding.UTF8.GetBytes(ak.Substring(0, 16));
						_sk = AES.Decrypt(Convert.FromBase64String(sk), key, iv);
						// The login time is parsed once and also written to
						// TimeManager.serverTime.
						serverTimeOnLogin = time.ToDateTime();
						briteren.framework.time.TimeManager.serverTime = serverTimeOnLogin.Value;
				}

				// 署名付きヘッダー
				public static Dictionary<string, string> signedHeaders(string text)
				{
						// defaltHeaders builds a new dictionary on each access, so adding the
						// signed headers leaves other calls unaffected.
						var headers = defaltHeaders;
						var timeStamp = ApiUtility.timeStamp.ToString();
						headers[AkHeader] = _ak ?? string.Empty;
						headers[TimeStampHeader] = timeStamp;
						// The signed text is the caller's text, a newline, and the same timestamp
						// sent in the Ts header.
						headers[SignatureHeader] = Signature.calculate(text + "\n" + timeStamp, _sk ?? string.Empty);
						return headers;
				}
		}
}
