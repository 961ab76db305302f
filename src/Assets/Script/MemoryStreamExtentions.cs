/*
 * Stream helpers for copying, gzip compression and decompression with Ionic.Zlib, and decoding
 * bytes to text. copy and zip read their source from its current Position, so a caller must rewind
 * it first; ungzip rewinds the source itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using Ionic.Zlib;

/// <summary>
/// MemoryStream拡張クラス.
/// </summary>
public static class MemoryStreamExtentions
{
	/// <summary>
	/// コピー.
	/// </summary>
	public static MemoryStream copy( this MemoryStream self )
    {
        var stream = new MemoryStream();
		byte[] buffer = new byte[1024];

		int readSize = 0;
        while( (readSize = self.Read( buffer, 0, buffer.Length )) > 0 )
		{
            stream.Write( buffer, 0, readSize );
		}
        // The copy is returned with Position at its end, not rewound.
        stream.Flush();

		return stream;
    }

	/// <summary>
	/// 暗号化.
	/// </summary>
	public static MemoryStream encrypt( this MemoryStream self, string password )
	{
		return self;
	}

	/// <summary>
	/// 復号化.
	/// </summary>
	public static MemoryStream decrypt( this MemoryStream self, string password )
	{
		return self;
	}

	public static MemoryStream zip( this MemoryStream self, Int32 blockSize = 4096 )
    {
        var output = new MemoryStream();
		// leaveOpen is true, so disposing the gzip stream, which writes its final data, keeps
		// output usable. Output is returned positioned at its end.
		using( var dstStream = new GZipStream( output, Ionic.Zlib.CompressionMode.Compress, true ) )
        {
            const int bufferSize = 1024;
            byte[] buffer = new byte[bufferSize];

			int readSize = 0;
            while( ( readSize = self.Read( buffer, 0, buffer.Length ) ) > 0 )
            {
				dstStream.Write( buffer, 0, readSize );
            }
        }

        return output;
    }

    public static MemoryStream ungzip( this MemoryStream self, Int32 blockSize = 4096 )
	{
		var dest = new MemoryStream();

		self.Position = 0;
		// Disposing this GZipStream also closes the source stream, so self cannot be read again
		// after ungzip.
		using( var source = new GZipStream( self, Ionic.Zlib.CompressionMode.Decompress ) )
		{
			var buffer = new byte[1024];
			int readSize = 0;

			while( (readSize = source.Read( buffer, 0, buffer.Length )) > 0 )
			{
				dest.Write( buffer, 0, readSize );
			}
			dest.Position = 0;
		}

        return dest;
    }

	/// <summary>
	/// 文字列に変換(UTF-8).
	/// </summary>
	public static string toString( this MemoryStream self )
	{
		return self.toString( new UTF8Encoding() );
	}

	/// <summary>
	/// 文字列に変換(指定したエンコード).
	/// </summary>
	public static string toString( this MemoryStream self, Encoding encoding )
	{
		// ToArray ignores Position, so the whole buffer is decoded.
		return encoding.GetString( self.ToArray() );
	}
}
