// Stand-in for Unity's textures (engine outside code): Texture, Texture2D with its pixels and PNG
// encoding, RenderTexture with the temporary pool, and Graphics.Blit. There is no GPU: render
// textures hold only their size, and nothing is drawn into them.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;

		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Pixels are kept bottom row first, as in Unity; a new texture is blank (clear).</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		Color[] Pixels
		{
			get { return pixels ?? (pixels = new Color[width * height]); }
		}

		public Color[] GetPixels(int miplevel = 0)
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors, int miplevel = 0)
		{
			if (colors.Length != width * height)
			{
				throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data that was provided");
			}
			pixels = (Color[])colors.Clone();
		}

		/// <summary>Filtered between the four nearest pixels at (u, v) from 0 to 1, wrapping at the edges.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Mix(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
			Color top = Mix(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
			return Mix(bottom, top, fy);
		}

		Color Pixel(int x, int y)
		{
			return Pixels[((y % height + height) % height) * width + (x % width + width) % width];
		}

		static Color Mix(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>Uploads to the GPU in Unity; here the pixels are already where they are read.</summary>
		public void Apply()
		{
		}

		/// <summary>An 8-bit RGBA PNG of the pixels.</summary>
		public byte[] EncodeToPNG()
		{
			int stride = width * 4 + 1;
			var raw = new byte[stride * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = Pixels[(height - 1 - y) * width + x];
					int at = y * stride + 1 + x * 4;
					raw[at] = ToByte(c.r);
					raw[at + 1] = ToByte(c.g);
					raw[at + 2] = ToByte(c.b);
					raw[at + 3] = ToByte(c.a);
				}
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(raw, 0, raw.Length);
			}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 6;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
			data.CopyTo(typeAndData, 4);
			png.Write(typeAndData, 0, typeAndData.Length);
			BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.Compute(typeAndData));
			png.Write(number, 0, 4);
		}

		/// <summary>A blank texture for an image file: of the file's size when it is a PNG.</summary>
		internal static Texture2D Placeholder(string name, byte[] file)
		{
			bool png = file.Length >= 24 && file[1] == 'P' && file[2] == 'N' && file[3] == 'G';
			var texture = png ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(file.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(file.AsSpan(20))) : new Texture2D(1, 1);
			texture.name = name;
			return texture;
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> freeTemporaries = new List<RenderTexture>();

		public int depth { get; private set; }
		public RenderTextureFormat format { get; private set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>A released temporary of the same size and format if there is one, else a new one.</summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			RenderTexture found = freeTemporaries.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
			freeTemporaries.Remove(found);
			return found ?? new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !freeTemporaries.Contains(temp))
			{
				freeTemporaries.Add(temp);
			}
		}

		/// <summary>Frees GPU contents in Unity; there are none here.</summary>
		public void DiscardContents()
		{
		}

		/// <summary>Frees GPU memory in Unity; there is none here.</summary>
		public void Release()
		{
		}
	}

	public static class Graphics
	{
		/// <summary>Draws the source into the destination through the material in Unity; nothing is drawn here.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
		{
		}
	}

	/// <summary>The CRC-32 of PNG chunks and of downloaded asset bundles.</summary>
	static class Crc32
	{
		internal static uint Compute(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte value in data)
			{
				crc ^= value;
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
				}
			}
			return ~crc;
		}
	}
}
