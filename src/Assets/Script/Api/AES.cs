/*
 * Encrypts a string with AES (CBC mode, PKCS7 padding) into Base64 text, and decrypts raw cipher
 * bytes back into a string. Encrypt takes the key and IV as strings and uses their UTF-8 bytes.
 * Decrypt takes byte arrays, so text from Encrypt must be Base64-decoded before it is passed back
 * in. Both methods return null when they catch a CryptographicException.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace app.web.api
{
		/// <summary>
		/// AES暗号化
		/// </summary>
		public class AES
		{
			/// <summary>
			/// 配列化されたデータを復号化
			/// </summary>
			/// <param name="data">复号化する配置</param>
			public static string Decrypt(byte[] data,byte[] key,byte[] iv)
			{
				try
				{
					//復号する文字列のセットアップ
					using (RijndaelManaged rijndael = new RijndaelManaged())
					{
						//キーをセットアップ
						rijndael.Key = key;
						// The IV must be 16 bytes to match the 128-bit block size.
						rijndael.IV = iv;
						rijndael.Mode = CipherMode.CBC;
						rijndael.BlockSize = 128;
						rijndael.KeySize = 256;
						rijndael.Padding = PaddingMode.PKCS7;
						//複号化する
						using (MemoryStream memoryStream = new MemoryStream(data))
						using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndael.CreateDecryptor(key, iv), CryptoStreamMode.Read))
						using (StreamReader streamReader = new StreamReader(cryptoStream))
						{
							// The decryptor is built from the key and iv arguments themselves.
							// Reading to the end strips the PKCS7 padding, and a wrong key or
							// damaged data usually raises a CryptographicException here.
							return streamReader.ReadToEnd();
						}
					}
				}
				catch (CryptographicException e)
				{
					Console.WriteLine("A Cryptographic error occurred: {0}" + e.ToString());
					return null;
				}
			}

				// Encryptする関数
				public static string Encrypt(string message, string KeyString,string IVString)
				{
						// The key string must encode to 16, 24 or 32 UTF-8 bytes and the IV string
						// to 16 bytes. Key and IV are assigned before the try below, so a bad
						// length raises an exception that propagates to the caller.
						byte[] keyStringByteArray = System.Text.UTF8Encoding.UTF8.GetBytes(KeyString);
						byte[] IVStringByteArray = System.Text.UTF8Encoding.UTF8.GetBytes(IVString);

						string encryptedData = null;

						// Cryptographic名前空間のRijindael （規格 AES ）クラスのインスタンスを取得
						using (RijndaelManaged rijndael = new RijndaelManaged())
						{
							//クラスのキーを設定
							rijndael.Key = keyStringByteArray;
							rijndael.IV = IVStringByteArray;
							rijndael.KeySize = 256;
							rijndael.BlockSize = 128;
							rijndael.Mode = CipherMode.CBC;
							rijndael.Padding = PaddingMode.PKCS7;
							// 暗号化する文字列をストリームに 格納する 
							try
							{
								MemoryStream memoryStream = new MemoryStream();
								using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndael.CreateEncryptor(keyStringByteArray, IVStringByteArray), CryptoStreamMode.Write))
								{
									using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
									{
										streamWriter.Write(message);
										// Closing the writer also closes the CryptoStream, which
										// writes the final padded block, so ToArray must come
										// after this. For example, a 3-byte message pads to one
										// 16-byte block, which Base64 turns into 24 characters.
										streamWriter.Close();
									}
									cryptoStream.Close();
								}
								byte[] resultsBytes = memoryStream.ToArray();
								encryptedData = System.Convert.ToBase64String(resultsBytes, 0, resultsBytes.Length);
								memoryStream.Close();
							}
							catch (CryptographicException e)
							{
								System.Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
								return null;
							}
							catch (UnauthorizedAccessException e)
							{
								System.Console.WriteLine("A file error occurred: {0}", e.Message);
								return null;
							}
							catch (Exception e)
							{
								System.Console.WriteLine("An error occurred: {0}", e.Message);
							}
							finally
							{
								// Clears the algorithm's key material on every path out of the
								// try.
								rijndael.Clear();
							}
						}
						return encryptedData;
				}
	}
}
