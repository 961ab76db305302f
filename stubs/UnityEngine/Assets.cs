// Stands in for Unity's asset types as state: Texture, Texture2D (size and bytes; LoadImage reads PNG/JPEG sizes,
// EncodeToPNG writes a real PNG), Sprite, Material, Shader, Mesh, TextAsset, Font, WebCamTexture/WebCamDevice.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get => m_Width; set => m_Width = value; }
		public virtual int height { get => m_Height; set => m_Height = value; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public Vector2 texelSize => new Vector2(m_Width == 0 ? 0 : 1f / m_Width, m_Height == 0 ? 0 : 1f / m_Height);
	}

	public sealed class Texture2D : Texture
	{
		internal Color32[] m_Pixels;
		internal byte[] m_Encoded;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public int mipmapCount => 1;

		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height) { format = textureFormat; }

		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(255, 255, 255, 255))); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(0, 0, 0, 255))); return t; } }
		static Color32[] Fill(int n, Color32 c) { var a = new Color32[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

		Color32[] Pixels => m_Pixels ??= Fill(m_Width * m_Height, new Color32(255, 255, 255, 255));

		/// <summary>Reads the size of PNG or JPEG bytes; keeps the bytes. False (and an 8x8 texture) if they are neither.</summary>
		public bool LoadImage(byte[] data) => LoadImage(data, false);
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (ImageSize(data, out var w, out var h))
			{
				m_Width = w; m_Height = h; m_Encoded = data; m_Pixels = null;
				return true;
			}
			m_Width = 8; m_Height = 8; m_Encoded = null; m_Pixels = null;
			return false;
		}
		public bool LoadRawTextureData(byte[] data) => true;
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

		public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) { Pixels[y * m_Width + x] = c; m_Encoded = null; } }
		public Color[] GetPixels() { var p = Pixels; var r = new Color[p.Length]; for (int i = 0; i < p.Length; i++) r[i] = p[i]; return r; }
		public Color32[] GetPixels32() => (Color32[])Pixels.Clone();
		public void SetPixels(Color[] colors) { var p = new Color32[m_Width * m_Height]; for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i]; m_Pixels = p; m_Encoded = null; }
		public void SetPixels32(Color32[] colors) { var p = new Color32[m_Width * m_Height]; Array.Copy(colors, p, Math.Min(p.Length, colors.Length)); m_Pixels = p; m_Encoded = null; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; m_Encoded = null; return true; }
		public void ReadPixels(Rect source, int destX, int destY) { m_Encoded = null; }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { m_Encoded = null; }

		/// <summary>A valid PNG: the loaded PNG bytes if unchanged, else the pixels encoded (RGBA, 8 bit).</summary>
		public byte[] EncodeToPNG()
		{
			if (m_Encoded != null && m_Encoded.Length > 8 && m_Encoded[0] == 0x89) return (byte[])m_Encoded.Clone();
			return Png.Encode(m_Width, m_Height, Pixels);
		}
		public byte[] EncodeToJPG() => EncodeToJPG(75);
		public byte[] EncodeToJPG(int quality) => m_Encoded != null && m_Encoded.Length > 2 && m_Encoded[0] == 0xFF ? (byte[])m_Encoded.Clone() : EncodeToPNG();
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

	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;
		internal Rect m_Rect;
		internal Vector2 m_Pivot;
		internal float m_PixelsPerUnit = 100f;
		internal Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit, border = border };
		public Texture2D texture => m_Texture;
		public Rect rect => m_Rect;
		public Rect textureRect => m_Rect;
		public Vector2 pivot => new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height);
		public float pixelsPerUnit => m_PixelsPerUnit;
		public Vector4 border { get; private set; }
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0));
	}
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public sealed class Shader : Object
	{
		internal Shader() { }
		public static Shader Find(string name) => new Shader { m_Name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		internal Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source != null) { shader = source.shader; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; m_Name = source.m_Name; renderQueue = source.renderQueue; } }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => m_Props.TryGetValue("_MainTex_ST_O", out var v) ? (Vector2)v : Vector2.zero; set => m_Props["_MainTex_ST_O"] = value; }
		public Vector2 mainTextureScale { get => m_Props.TryGetValue("_MainTex_ST_S", out var v) ? (Vector2)v : Vector2.one; set => m_Props["_MainTex_ST_S"] = value; }
		public bool HasProperty(string name) => m_Props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
		public void SetColor(string name, Color value) => m_Props[name] = value;
		public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
		public void SetFloat(string name, float value) => m_Props[name] = value;
		public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetInt(string name, int value) => m_Props[name] = (float)value;
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
		public Texture GetTexture(string name) => m_Props.TryGetValue(name, out var v) ? v as Texture : null;
		public void SetVector(string name, Vector4 value) => m_Props[name] = value;
		public Vector4 GetVector(string name) => m_Props.TryGetValue(name, out var v) && v is Vector4 x ? x : Vector4.zero;
	}

	public sealed class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Bounds bounds { get; set; }
		public int vertexCount => vertices?.Length ?? 0;
		public void Clear() => Clear(true);
		public void Clear(bool keepVertexLayout) { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; colors32 = new Color32[0]; bounds = default(Bounds); }
		public void RecalculateBounds()
		{
			if (vertices == null || vertices.Length == 0) { bounds = default(Bounds); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals() { normals = new Vector3[vertexCount]; for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back; }
		public void MarkDynamic() { }
		public void SetTriangles(int[] t, int submesh) => triangles = t;
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
		public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { m_Name = name; }
		public int fontSize => 14;
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public sealed class WebCamTexture : Texture
	{
		public WebCamTexture() : this("StandIn Camera", 640, 480, 30) { }
		public WebCamTexture(string deviceName) : this(deviceName, 640, 480, 30) { }
		public WebCamTexture(int requestedWidth, int requestedHeight) : this("StandIn Camera", requestedWidth, requestedHeight, 30) { }
		public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) : this("StandIn Camera", requestedWidth, requestedHeight, requestedFPS) { }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 30) { }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName; this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight; requestedFPS_ = requestedFPS;
			m_Width = 16; m_Height = 16;
		}
		float requestedFPS_;
		/// <summary>One back camera (none when StandIn.DeviceCamera.Present is false).</summary>
		public static WebCamDevice[] devices => StandIn.DeviceCamera.Present ? new[] { new WebCamDevice { name = "StandIn Camera", isFrontFacing = false } } : new WebCamDevice[0];
		public string deviceName { get; set; }
		public int requestedWidth { get; set; }
		public int requestedHeight { get; set; }
		public float requestedFPS { get => requestedFPS_; set => requestedFPS_ = value; }
		public bool isPlaying { get; private set; }
		public bool didUpdateThisFrame => isPlaying;
		public int videoRotationAngle => 0;
		public bool videoVerticallyMirrored => false;
		/// <summary>The bytes of StandIn.DeviceCamera.ImagePath (what the camera sees), or null.</summary>
		public byte[] imageBytes => StandIn.DeviceCamera.ImagePath != null && File.Exists(StandIn.DeviceCamera.ImagePath) ? File.ReadAllBytes(StandIn.DeviceCamera.ImagePath) : null;
		public void Play()
		{
			isPlaying = true;
			var b = imageBytes;
			if (b != null && Texture2D.ImageSize(b, out var w, out var h)) { m_Width = w; m_Height = h; }
			else { m_Width = requestedWidth > 0 ? requestedWidth : 640; m_Height = requestedHeight > 0 ? requestedHeight : 480; }
		}
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public Color32[] GetPixels32() => new Color32[m_Width * m_Height];
		public Color[] GetPixels() => new Color[m_Width * m_Height];
	}
}
