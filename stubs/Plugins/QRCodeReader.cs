// Stand-in for the QR-reader asset (global QRCodeDecodeController / DeviceCameraController, ZXing inside).
// The phone's camera is the host's picture file StandIn.DeviceCamera.ImagePath (null = the camera sees nothing).
// DeviceCameraController.setup() starts the camera. While a camera is playing, QRCodeDecodeController reads
// the picture on its Update, decodes it with ZXing.Net and raises onQRScanFinished(text) once; after that it
// stays idle until Reset(). A picture without a readable code raises nothing (the asset kept scanning), and
// is not decoded again until the file (or the path) changes. StopWork() ends the work and stops the camera.
// Pictures: PNG (8-bit and lower gray/palette, RGB, RGBA, gray+alpha; 16-bit by their high byte; not interlaced).
// JPEG is not decoded (logged once, as no code found).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using ZXing;
using ZXing.Common;

public class DeviceCameraController : MonoBehaviour
{
	// The cameras started and not stopped: the phone has one camera, every controller sees the same picture.
	static readonly List<DeviceCameraController> playing = new List<DeviceCameraController>();

	bool isPlaying;

	internal static bool anyPlaying
	{
		get
		{
			playing.RemoveAll(c => c == null || !c.isPlaying);
			return playing.Count > 0;
		}
	}

	// Starts the camera (the game calls it once the camera permission is granted).
	public void setup()
	{
		isPlaying = true;
		if (!playing.Contains(this))
			playing.Add(this);
	}

	public void StopWork()
	{
		isPlaying = false;
		playing.Remove(this);
	}

	void OnDestroy()
	{
		StopWork();
	}
}

public class QRCodeDecodeController : MonoBehaviour
{
	public delegate void QRScanFinished(string str);

	public event QRScanFinished onQRScanFinished;

	public DeviceCameraController e_DeviceController;

	bool decoding;     // true once a code was read (or the work was stopped): no more scanning until Reset()
	bool stopped;

	// The last picture decoded: path, write time, length, and the text found (null = no code).
	static string lastPath;
	static DateTime lastWrite;
	static long lastLength;
	static string lastText;
	static bool lastDecoded;

	void Update()
	{
		if (decoding || stopped || onQRScanFinished == null)
			return;
		if (!DeviceCameraController.anyPlaying)
			return;

		string text = ReadCamera();
		if (text == null)
			return;

		decoding = true;
		onQRScanFinished(text);
	}

	// Scanning again: the next code read is raised anew.
	public void Reset()
	{
		decoding = false;
		stopped = false;
	}

	public void StopWork()
	{
		decoding = true;
		stopped = true;
		if (e_DeviceController != null)
			e_DeviceController.StopWork();
	}

	// The text of the code in the camera's picture, or null.
	static string ReadCamera()
	{
		string path = StandIn.DeviceCamera.ImagePath;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
			return null;

		var info = new FileInfo(path);
		if (lastDecoded && path == lastPath && info.LastWriteTimeUtc == lastWrite && info.Length == lastLength)
			return lastText;

		lastPath = path;
		lastWrite = info.LastWriteTimeUtc;
		lastLength = info.Length;
		lastDecoded = true;
		lastText = null;
		try
		{
			lastText = DecodeFile(path);
		}
		catch (Exception e)
		{
			Debug.Log("QRCodeDecodeController: cannot read " + path + ": " + e.Message);
		}
		return lastText;
	}

	public static string DecodeFile(string path)
	{
		byte[] bytes = File.ReadAllBytes(path);
		int width, height;
		byte[] gray = PngReader.ReadLuminance(bytes, out width, out height);
		if (gray == null)
		{
			Debug.Log("QRCodeDecodeController: not a PNG picture (JPEG is not decoded here): " + path);
			return null;
		}
		return DecodeLuminance(gray, width, height);
	}

	static string DecodeLuminance(byte[] gray, int width, int height)
	{
		var reader = new BarcodeReaderGeneric
		{
			AutoRotate = true,
			Options = new DecodingOptions
			{
				TryHarder = true,
				PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE },
			},
		};
		var source = new RGBLuminanceSource(gray, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
		var result = reader.Decode(source);
		return result != null ? result.Text : null;
	}

	// A small PNG decoder: non-interlaced PNG to 8-bit luminance (transparent pixels over white).
	static class PngReader
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static byte[] ReadLuminance(byte[] png, out int width, out int height)
		{
			width = height = 0;
			if (png.Length < 8)
				return null;
			for (int i = 0; i < 8; i++)
				if (png[i] != Signature[i])
					return null;

			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			var idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= png.Length)
			{
				int length = ReadInt(png, pos);
				string type = System.Text.Encoding.ASCII.GetString(png, pos + 4, 4);
				int data = pos + 8;
				if (length < 0 || data + length > png.Length)
					throw new InvalidDataException("truncated PNG chunk " + type);
				switch (type)
				{
					case "IHDR":
						width = ReadInt(png, data);
						height = ReadInt(png, data + 4);
						bitDepth = png[data + 8];
						colorType = png[data + 9];
						interlace = png[data + 12];
						break;
					case "PLTE":
						palette = new byte[length];
						Array.Copy(png, data, palette, 0, length);
						break;
					case "tRNS":
						paletteAlpha = new byte[length];
						Array.Copy(png, data, paletteAlpha, 0, length);
						break;
					case "IDAT":
						idat.Write(png, data, length);
						break;
				}
				pos = data + length + 4; // + CRC
				if (type == "IEND")
					break;
			}
			if (interlace != 0)
				throw new NotSupportedException("interlaced PNG");

			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break; // gray
				case 2: channels = 3; break; // RGB
				case 3: channels = 1; break; // palette
				case 4: channels = 2; break; // gray + alpha
				case 6: channels = 4; break; // RGBA
				default: throw new NotSupportedException("PNG colour type " + colorType);
			}
			int bitsPerPixel = channels * bitDepth;
			int stride = (width * bitsPerPixel + 7) / 8;
			int bpp = Math.Max(1, bitsPerPixel / 8); // filter distance in bytes

			byte[] raw;
			idat.Position = 0;
			using (var z = new ZLibStream(idat, CompressionMode.Decompress))
			using (var outStream = new MemoryStream())
			{
				z.CopyTo(outStream);
				raw = outStream.ToArray();
			}
			if (raw.Length < (stride + 1) * height)
				throw new InvalidDataException("PNG image data too short");

			var gray = new byte[width * height];
			var prev = new byte[stride];
			var line = new byte[stride];
			for (int y = 0; y < height; y++)
			{
				int rowStart = y * (stride + 1);
				int filter = raw[rowStart];
				Array.Copy(raw, rowStart + 1, line, 0, stride);
				Unfilter(filter, line, prev, bpp);
				for (int x = 0; x < width; x++)
					gray[y * width + x] = Pixel(line, x, colorType, bitDepth, palette, paletteAlpha);
				var t = prev; prev = line; line = t;
			}
			return gray;
		}

		static void Unfilter(int filter, byte[] line, byte[] prev, int bpp)
		{
			int n = line.Length;
			switch (filter)
			{
				case 0:
					break;
				case 1: // Sub
					for (int i = bpp; i < n; i++) line[i] = (byte)(line[i] + line[i - bpp]);
					break;
				case 2: // Up
					for (int i = 0; i < n; i++) line[i] = (byte)(line[i] + prev[i]);
					break;
				case 3: // Average
					for (int i = 0; i < n; i++)
					{
						int left = i >= bpp ? line[i - bpp] : 0;
						line[i] = (byte)(line[i] + ((left + prev[i]) >> 1));
					}
					break;
				case 4: // Paeth
					for (int i = 0; i < n; i++)
					{
						int a = i >= bpp ? line[i - bpp] : 0;
						int b = prev[i];
						int c = i >= bpp ? prev[i - bpp] : 0;
						int p = a + b - c;
						int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
						int pred = (pa <= pb && pa <= pc) ? a : (pb <= pc ? b : c);
						line[i] = (byte)(line[i] + pred);
					}
					break;
				default:
					throw new InvalidDataException("PNG filter " + filter);
			}
		}

		// Sample `index` (of `bitDepth` bits) of the line, scaled to 0..255 for gray values.
		static int Sample(byte[] line, int index, int bitDepth)
		{
			switch (bitDepth)
			{
				case 8: return line[index];
				case 16: return line[index * 2];
				default:
				{
					int bit = index * bitDepth;
					return (line[bit >> 3] >> (8 - bitDepth - (bit & 7))) & ((1 << bitDepth) - 1);
				}
			}
		}

		static byte Pixel(byte[] line, int x, int colorType, int bitDepth, byte[] palette, byte[] paletteAlpha)
		{
			int r, g, b, a = 255;
			switch (colorType)
			{
				case 0:
				{
					int v = Sample(line, x, bitDepth);
					if (bitDepth < 8) v = v * 255 / ((1 << bitDepth) - 1);
					r = g = b = v;
					break;
				}
				case 3:
				{
					int i = Sample(line, x, bitDepth);
					if (palette == null || i * 3 + 2 >= palette.Length)
						r = g = b = 0;
					else { r = palette[i * 3]; g = palette[i * 3 + 1]; b = palette[i * 3 + 2]; }
					if (paletteAlpha != null && i < paletteAlpha.Length) a = paletteAlpha[i];
					break;
				}
				case 4:
					r = g = b = Sample(line, x * 2, bitDepth);
					a = Sample(line, x * 2 + 1, bitDepth);
					break;
				case 2:
					r = Sample(line, x * 3, bitDepth);
					g = Sample(line, x * 3 + 1, bitDepth);
					b = Sample(line, x * 3 + 2, bitDepth);
					break;
				default: // 6
					r = Sample(line, x * 4, bitDepth);
					g = Sample(line, x * 4 + 1, bitDepth);
					b = Sample(line, x * 4 + 2, bitDepth);
					a = Sample(line, x * 4 + 3, bitDepth);
					break;
			}
			int lum = (r * 299 + g * 587 + b * 114) / 1000;
			return (byte)((lum * a + 255 * (255 - a)) / 255);
		}

		static int ReadInt(byte[] b, int i)
		{
			return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
		}
	}
}
