// Stand-in for the Unity engine (not rebuilt): LightmapSettings, the scene's light maps (kept, not drawn).
namespace UnityEngine
{
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
}
