// Stand-in for the Unity engine (not rebuilt): RenderTexture, a render target that keeps the pixels copied into it (cameras draw nothing into it).
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		Default = 7
	}

	public class RenderTexture : Texture
	{
		// The render target that ReadPixels reads from.
		public static RenderTexture active { get; set; }

		public bool enableRandomWrite { get; set; }

		public bool useMipMap { get; set; }

		public bool autoGenerateMips { get; set; } = true;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.SetSize(width, height);
		}

		// Frees the target's pixels; the texture keeps its size.
		public void Release()
		{
			this.pixels = new Color[this.width * this.height];
		}
	}
}
