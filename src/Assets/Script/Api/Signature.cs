/*
 * Computes an HMAC-SHA256 of the UTF-8 text, keyed with the UTF-8 key. It writes the 32-byte
 * digest as 64 lowercase hex characters and then Base64-encodes those characters, giving an
 * 88-character string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace app.web.api
{
		// Network通信用 認証署名情報取得クラス
		public class Signature
		{
				// 暗号化してエンコードされた文字列の作成
				public static string calculate(string text, string key)
				{

						// バイトデータはUTF８形式にする
						UTF8Encoding enc = new UTF8Encoding();

						// "iso-8859-1","us-ascii", "utf-8", "utf-16"
						byte[] bytes = enc.GetBytes(text);

						// 暗号化キーを変数に格納
						byte[] kbytes = enc.GetBytes(key);

						// クラスのインスタンスを作成
						HMACSHA256 hmac = new HMACSHA256(kbytes);

						// SHA256ダイジェストを取得する
						byte[] dig = hmac.ComputeHash(bytes);

						// 変数を用意
						string hexDig = string.Empty;

						// ダイジェストを文字列で表現するため連結する
						foreach (byte b in dig) {
								// Each byte becomes two hex digits; for example, 10 gives "0a".
								hexDig += string.Format("{0,0:x2}", b);    // 16進数に変換し、連結
						}

						// base64エンコードで返却
						return Convert.ToBase64String(enc.GetBytes(hexDig));
				}
		}
}
