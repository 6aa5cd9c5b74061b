// Stand-in for the Unity engine (not rebuilt): Graphics, of which the game copies one texture into a render target.
namespace UnityEngine
{
	public static class Graphics
	{
		// Copies the source's pixels into the target, scaled to its size (no shader is run).
		public static void Blit(Texture source, RenderTexture dest)
		{
			dest.CopyScaled(source);
		}
	}
}
