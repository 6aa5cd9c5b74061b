// Stand-in for the Unity engine (not rebuilt): LightmapData, one baked light map of the scene (kept, not drawn).
namespace UnityEngine
{
	public class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
	}
}
