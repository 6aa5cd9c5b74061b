// Stand-in for the Unity engine (not rebuilt): LayerMask, of which the game looks up layers by name.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the project's own layers the game's code names:
		// GUILower (LWFAnimation.cs) and characterim, layer 10 (LayerBreedingEffect.cs).
		private static readonly string[] names = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"GUILower", "", "characterim", "", "", "", "", "",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", ""
		};

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			return System.Array.IndexOf(names, layerName);
		}
	}
}
