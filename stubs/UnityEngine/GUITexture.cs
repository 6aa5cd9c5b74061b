// Stand-in for the Unity engine (not rebuilt): GUITexture, a flat screen image that is not drawn; it keeps its texture and inset.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }

		public Rect pixelInset { get; set; }
	}
}
