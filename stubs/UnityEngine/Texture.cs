// Stand-in for the Unity engine (not rebuilt): Texture, the base of the textures; it keeps its size and pixels in memory.
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		// Row by row from the bottom left, as Unity numbers them.
		internal Color[] pixels = new Color[0];

		internal int pixelWidth;

		internal int pixelHeight;

		public TextureWrapMode wrapMode { get; set; }

		public int width
		{
			get { return this.pixelWidth; }
		}

		public int height
		{
			get { return this.pixelHeight; }
		}

		internal void SetSize(int width, int height)
		{
			this.pixelWidth = width;
			this.pixelHeight = height;
			this.pixels = new Color[width * height];
		}

		// Copies the pixels of another texture, scaled to this one's size by nearest sample.
		internal void CopyScaled(Texture source)
		{
			for (int y = 0; y < this.pixelHeight; y++)
			{
				for (int x = 0; x < this.pixelWidth; x++)
				{
					int sx = x * source.pixelWidth / this.pixelWidth;
					int sy = y * source.pixelHeight / this.pixelHeight;
					this.pixels[y * this.pixelWidth + x] = source.pixels.Length > 0 ? source.pixels[sy * source.pixelWidth + sx] : new Color(0f, 0f, 0f, 0f);
				}
			}
		}
	}
}
