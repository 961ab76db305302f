// Stands in for Unity's asset types as state: Texture, Texture2D (size and bytes; LoadImage reads PNG/JPEG sizes,
// EncodeToPNG writes a real PNG), Sprite, Material, Mesh, AudioClip (blank: only its length), WebCamTexture.devices/WebCamDevice.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width => m_Width;
		public int height => m_Height;
	}

	public sealed class Texture2D : Texture
	{
		internal Color32[] m_Pixels;
		internal byte[] m_Encoded;

		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		Color32[] Pixels { get { if (m_Pixels == null) { m_Pixels = new Color32[m_Width * m_Height]; Array.Fill(m_Pixels, new Color32(255, 255, 255, 255)); } return m_Pixels; } }

		/// <summary>Reads the size of PNG or JPEG bytes; keeps the bytes. False (and an 8x8 texture) if they are neither.</summary>
		public bool LoadImage(byte[] data)
		{
			if (ImageSize(data, out var w, out var h))
			{
				m_Width = w; m_Height = h; m_Encoded = data; m_Pixels = null;
				return true;
			}
			m_Width = 8; m_Height = 8; m_Encoded = null; m_Pixels = null;
			return false;
		}
		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					int marker = d[i + 1];
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		/// <summary>
		/// This stub never decodes loaded image bytes, so after LoadImage the pixels are all white.
		/// Unity returns the decoded image.
		/// </summary>
		public Color32[] GetPixels32() => (Color32[])Pixels.Clone();
		public void SetPixels32(Color32[] colors) { var p = new Color32[m_Width * m_Height]; Array.Copy(colors, p, Math.Min(p.Length, colors.Length)); m_Pixels = p; m_Encoded = null; }
		/// <summary>
		/// Does nothing in this stub; Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>A valid PNG: the loaded PNG bytes if unchanged, else the pixels encoded (RGBA, 8 bit).</summary>
		public byte[] EncodeToPNG()
		{
			if (m_Encoded != null && m_Encoded.Length > 8 && m_Encoded[0] == 0x89) return (byte[])m_Encoded.Clone();
			return Png.Encode(m_Width, m_Height, Pixels);
		}
	}

	internal static class Png
	{
		static uint[] s_Crc;
		static uint Crc(byte[] b, int off, int len)
		{
			if (s_Crc == null)
			{
				s_Crc = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[n] = c; }
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = off; i < off + len; i++) crc = s_Crc[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[8 + data.Length + 4];
			WriteBE(buf, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			WriteBE(buf, 8 + data.Length, Crc(buf, 4, 4 + data.Length));
			s.Write(buf, 0, buf.Length);
		}
		static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		internal static byte[] Encode(int w, int h, Color32[] px)
		{
			w = Math.Max(1, w); h = Math.Max(1, h);
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)w); WriteBE(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(ms, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + w * 4];
				for (int y = h - 1; y >= 0; y--) // Unity stores rows bottom-up
				{
					for (int x = 0; x < w; x++)
					{
						int i = y * w + x;
						var c = px != null && i < px.Length ? px[i] : new Color32(255, 255, 255, 255);
						row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_Length = 1f;   // a placeholder clip lasts a second
		internal AudioClip() { }
	}

	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;
		internal Rect m_Rect;
		internal Sprite() { }
		/// <summary>
		/// The pivot is ignored in this stub; Unity stores it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { m_Texture = texture, m_Rect = rect };
		public Texture2D texture => m_Texture;
		public Rect rect => m_Rect;
	}

	public class Material : Object
	{
		internal Material() { }
		/// <summary>
		/// Copies only color, mainTexture and name in this stub; Unity's copy constructor also
		/// copies the shader and all other properties.
		/// </summary>
		public Material(Material source) { if (source != null) { color = source.color; mainTexture = source.mainTexture; m_Name = source.m_Name; } }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors32 = new Color32[0]; }
		/// <summary>
		/// These calls do nothing in this stub; Unity computes the bounds and normals from the
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	/// <summary>
	/// Has no fields in this stub; Unity's WebCamDevice exposes the device's name and
	/// isFrontFacing.
	/// </summary>
	public struct WebCamDevice { }

	public sealed class WebCamTexture : Texture
	{
		/// <summary>One back camera (none when StandIn.DeviceCamera.Present is false).</summary>
		public static WebCamDevice[] devices => StandIn.DeviceCamera.Present ? new WebCamDevice[1] : new WebCamDevice[0];
	}
}
