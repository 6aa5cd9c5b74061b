// Stand-in for the Unity engine (not rebuilt): ColorUtility, colours as HTML hex strings.
namespace UnityEngine
{
	public class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color)
		{
			return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
		}

		private static int ToByte(float f)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
		}
	}
}
