using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// AES KEY生成にPBKDF2を使用する.
/// GenerateKeyFromPassword.
/// Derives a key from a password (using PBKDF2) and then creates an AES key and IV.
/// 
/// Password: Password used to derive an AES key. This is the only value you need to know to decrypt the file later.
/// Salt: Salt to thwart dictionary attacks (against the password, not the encryption itself).
/// </summary>
public static class CryptData
{
	/// <summary>
	/// Reads src from its current position, so a freshly written stream must be rewound first;
	/// exceptions are logged and dest is returned anyway.
	/// </summary>
	public static MemoryStream encrypt( MemoryStream src, string password )
	{
		MemoryStream dest = new MemoryStream();
		try
		{
			// Setup
			using( RijndaelManaged rijndael = new RijndaelManaged() )
			{
				GenerateKeyFromPassword( rijndael, password );

				// Read Input
				byte[] buffer = new byte[1024];
				int readSize = 0;

				// Encrypting
				using( ICryptoTransform encryptor = rijndael.CreateEncryptor() )
				using( CryptoStream cryptoStream = new CryptoStream( dest, encryptor, CryptoStreamMode.Write ) )
				{
					while( ( readSize = src.Read( buffer, 0, buffer.Length ) ) > 0 )
					{
						cryptoStream.Write( buffer, 0, readSize );
					}
				}
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.Message );
		}
		// Disposing the CryptoStream also closes dest; ToArray still works on it, but Read and
		// Position do not.
		return dest;
	}

	/// <summary>
	/// Unlike encrypt, failures are rethrown, such as padding errors from a wrong password or
	/// damaged data.
	/// </summary>
	public static MemoryStream decrypt( MemoryStream src, string password )
	{
		MemoryStream dest = new MemoryStream();
		try
		{
			// Setup
			using( RijndaelManaged rijndael = new RijndaelManaged() )
			{
				GenerateKeyFromPassword( rijndael, password );

				// Read Input // デコード時はsrcを指定して読み込む
				byte[] buffer = new byte[1024];
				int readSize = 0;

				// decrypt
				using( ICryptoTransform decryptor = rijndael.CreateDecryptor() )
				using( CryptoStream cryptoStream = new CryptoStream( src, decryptor, CryptoStreamMode.Read ) )
				{
					while( ( readSize = cryptoStream.Read( buffer, 0, buffer.Length ) ) > 0 )
					{
						dest.Write( buffer, 0, readSize );
					}
				}
			}
		}
		catch( Exception ex )
		{
			Debug.Log( ex.Message );
			throw;
		}
		// dest is left at its end, not rewound.
		return dest;
	}

    private static void GenerateKeyFromPassword( RijndaelManaged rijndael, string password )
	{
		byte[] salt = Encoding.UTF8.GetBytes( "ｷﾀ━━━ヽ(*´□`)ﾉﾞ━━━ｧ!!" );
		Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes( password, salt );
		// Changing the salt, the iteration count or the password derives a different key, and
		// existing data no longer decrypts.
		rfc2898.IterationCount = 512;
		// Key and IV come from one PBKDF2 output in this order, so swapping these calls changes
		// both; with the default 256-bit key and 128-bit block that is 32 then 16 bytes.
		rijndael.Key = rfc2898.GetBytes( rijndael.KeySize / 8 );
		rijndael.IV = rfc2898.GetBytes( rijndael.BlockSize / 8 );
	}
}
