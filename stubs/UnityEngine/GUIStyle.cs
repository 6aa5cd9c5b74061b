// Stand-in for the Unity engine (not rebuilt): GUIStyle and GUIStyleState, the look of an immediate-mode GUI element (kept, not drawn).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
