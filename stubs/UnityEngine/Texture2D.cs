// Stand-in for the Unity engine (not rebuilt): Texture2D, a texture whose pixels are kept in memory; PNG data is decoded for real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false)
		{
		}

		/// <summary>
		/// mipmap and linear are ignored, so only one level of pixels is kept; Unity builds a mip
		/// chain when mipmap is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.format = format;
			this.SetSize(width, height);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < this.width && y < this.height)
			{
				this.pixels[y * this.width + x] = color;
			}
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length < this.pixels.Length)
			{
				throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data provided");
			}
			Array.Copy(colors, this.pixels, this.pixels.Length);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > this.width || y + blockHeight > this.height)
			{
				throw new ArgumentException("Texture2D.GetPixels: the requested block lies outside the texture");
			}
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(this.pixels, (y + row) * this.width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		// Reads a rectangle of the active render target into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// With no active render texture, nothing is read here and the texture stays as it was;
			// Unity then reads from the screen instead.
			RenderTexture target = RenderTexture.active;
			for (int row = 0; row < (int)source.height; row++)
			{
				for (int column = 0; column < (int)source.width; column++)
				{
					int sx = (int)source.x + column;
					int sy = (int)source.y + row;
					if (target != null && sx >= 0 && sy >= 0 && sx < target.width && sy < target.height)
					{
						this.SetPixel(destX + column, destY + row, target.pixels[sy * target.width + sx]);
					}
				}
			}
		}

		// Uploads the pixels to the GPU in Unity; here the pixels are already where they are drawn from.
		public void Apply()
		{
		}

		public bool Resize(int width, int height)
		{
			this.SetSize(width, height);
			return true;
		}

		// Four bytes a pixel, in the order the format names.
		public byte[] GetRawTextureData()
		{
			// Covers one level only; Unity's GetRawTextureData also holds every mip level of a
			// texture made with mipmaps.
			byte[] data = new byte[this.pixels.Length * 4];
			for (int i = 0; i < this.pixels.Length; i++)
			{
				Color c = this.pixels[i];
				float[] channels = this.format == TextureFormat.ARGB32 ? new float[] { c.a, c.r, c.g, c.b } : new float[] { c.r, c.g, c.b, c.a };
				for (int k = 0; k < 4; k++)
				{
					data[i * 4 + k] = (byte)Mathf.RoundToInt(Mathf.Clamp01(channels[k]) * 255f);
				}
			}
			return data;
		}

		public void LoadRawTextureData(byte[] data)
		{
			if (data.Length < this.pixels.Length * 4)
			{
				throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
			}
			for (int i = 0; i < this.pixels.Length; i++)
			{
				float b0 = data[i * 4] / 255f, b1 = data[i * 4 + 1] / 255f, b2 = data[i * 4 + 2] / 255f, b3 = data[i * 4 + 3] / 255f;
				this.pixels[i] = this.format == TextureFormat.ARGB32 ? new Color(b1, b2, b3, b0) : new Color(b0, b1, b2, b3);
			}
		}

		// Replaces size and pixels with those of a PNG image; other data is refused, as Unity refuses
		// data it cannot read.
		public bool LoadImage(byte[] data)
		{
			Color[] decoded;
			int imageWidth, imageHeight;
			// Only PNG is decoded here; Unity's LoadImage also accepts JPG data.
			if (!Texture2D.DecodePng(data, out decoded, out imageWidth, out imageHeight))
			{
				return false;
			}
			this.SetSize(imageWidth, imageHeight);
			this.pixels = decoded;
			return true;
		}

		// 8-bit, non-interlaced PNG of any colour type.
		private static bool DecodePng(byte[] data, out Color[] image, out int width, out int height)
		{
			image = null;
			width = height = 0;
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 8 || !data.AsSpan(0, 8).SequenceEqual(signature))
			{
				return false;
			}
			int colorType = 0;
			bool supported = false;
			byte[] palette = new byte[0];
			byte[] paletteAlpha = new byte[0];
			MemoryStream compressed = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= data.Length)
			{
				int length = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (length < 0 || start + length > data.Length)
				{
					return false;
				}
				if (type == "IHDR")
				{
					width = (data[start] << 24) | (data[start + 1] << 16) | (data[start + 2] << 8) | data[start + 3];
					height = (data[start + 4] << 24) | (data[start + 5] << 16) | (data[start + 6] << 8) | data[start + 7];
					colorType = data[start + 9];
					supported = data[start + 8] == 8 && data[start + 12] == 0 && colorType != 1 && colorType != 5 && colorType <= 6;
				}
				else if (type == "PLTE")
				{
					palette = data.AsSpan(start, length).ToArray();
				}
				else if (type == "tRNS")
				{
					paletteAlpha = data.AsSpan(start, length).ToArray();
				}
				else if (type == "IDAT")
				{
					compressed.Write(data, start, length);
				}
				pos = start + length + 4;
			}
			if (!supported || width <= 0 || height <= 0)
			{
				return false;
			}
			int channels = colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 1;
			int stride = width * channels;
			byte[] raw = new byte[(stride + 1) * height];
			compressed.Position = 0;
			using (ZLibStream inflater = new ZLibStream(compressed, CompressionMode.Decompress))
			{
				int read = 0, n;
				while (read < raw.Length && (n = inflater.Read(raw, read, raw.Length - read)) > 0)
				{
					read += n;
				}
				if (read < raw.Length)
				{
					return false;
				}
			}
			image = new Color[width * height];
			byte[] previous = new byte[stride];
			byte[] line = new byte[stride];
			for (int y = 0; y < height; y++)
			{
				int filter = raw[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0;
					int b = previous[i];
					int c = i >= channels ? previous[i - channels] : 0;
					int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Texture2D.Paeth(a, b, c) : 0;
					line[i] = (byte)(raw[y * (stride + 1) + 1 + i] + predictor);
				}
				// PNG rows run from the top, Unity's from the bottom.
				int row = (height - 1 - y) * width;
				for (int x = 0; x < width; x++)
				{
					int p = x * channels;
					Color color;
					if (colorType == 3)
					{
						int index = line[p];
						if (index * 3 + 2 >= palette.Length)
						{
							return false;
						}
						color = new Color(palette[index * 3] / 255f, palette[index * 3 + 1] / 255f, palette[index * 3 + 2] / 255f, index < paletteAlpha.Length ? paletteAlpha[index] / 255f : 1f);
					}
					else if (channels <= 2)
					{
						color = new Color(line[p] / 255f, line[p] / 255f, line[p] / 255f, channels == 2 ? line[p + 1] / 255f : 1f);
					}
					else
					{
						color = new Color(line[p] / 255f, line[p + 1] / 255f, line[p + 2] / 255f, channels == 4 ? line[p + 3] / 255f : 1f);
					}
					image[row + x] = color;
				}
				byte[] swap = previous;
				previous = line;
				line = swap;
			}
			return true;
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
	}
}
