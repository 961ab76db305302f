// Stand-in for the game's server: JSON writing and the blank images it serves in place of the game's art.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
	static class Json
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		public static string Write(object value) { return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), options); }
	}

	public static class Images
	{
		static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

		// Atlases are cut in 128-pixel cells by the game, so they are 1024 square; other images 128.
		public static int SizeFor(string path) { return path.IndexOf("atlas", StringComparison.OrdinalIgnoreCase) >= 0 ? 1024 : 128; }

		internal static Reply Png(string path) { return Reply.Bytes("image/png", BlankPng(SizeFor(path), SizeFor(path))); }

		// A transparent RGBA PNG
		public static byte[] BlankPng(int width, int height)
		{
			var key = "png" + width + "x" + height;
			lock (cache)
			{
				if (cache.TryGetValue(key, out var cached)) return cached;
				var raw = new byte[(width * 4 + 1) * height];      // filter byte 0 and zeros on every row
				var data = new MemoryStream();
				using (var z = new ZLibStream(data, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
				var png = new MemoryStream();
				png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
				var ihdr = new byte[13];
				BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
				ihdr[8] = 8; ihdr[9] = 6;                            // 8 bits, RGBA
				Chunk(png, "IHDR", ihdr);
				Chunk(png, "IDAT", data.ToArray());
				Chunk(png, "IEND", new byte[0]);
				return cache[key] = png.ToArray();
			}
		}

		// A mid-grey baseline JPEG (sizes in multiples of 8): one component, every block DC 0 with no AC,
		// Huffman tables of a single one-bit code, so each block is the bits "00".
		public static byte[] BlankJpeg(int width, int height)
		{
			width = Math.Max(8, width / 8 * 8); height = Math.Max(8, height / 8 * 8);
			var s = new MemoryStream();
			s.Write(new byte[] { 0xFF, 0xD8 });                                                    // SOI
			s.Write(new byte[] { 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });   // APP0 JFIF
			s.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 }); for (int i = 0; i < 64; i++) s.WriteByte(1);   // DQT all ones
			s.Write(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });  // SOF0
			foreach (var table in new byte[] { 0x00, 0x10 })                                        // DHT DC0, AC0: one code of length 1 for symbol 0
			{
				s.Write(new byte[] { 0xFF, 0xC4, 0, 20, table, 1 }); s.Write(new byte[15]); s.WriteByte(0);
			}
			s.Write(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0 });                        // SOS
			int bits = width / 8 * (height / 8) * 2;
			var scan = new byte[(bits + 7) / 8];
			if (bits % 8 != 0) scan[scan.Length - 1] = (byte)(0xFF >> (bits % 8));                 // pad with ones
			s.Write(scan);
			s.Write(new byte[] { 0xFF, 0xD9 });                                                    // EOI
			return s.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4]; BigEndian(len, 0, data.Length); s.Write(len);
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body);
			var crc = new byte[4]; BigEndian(crc, 0, (int)Crc32(body)); s.Write(crc);
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (var b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
