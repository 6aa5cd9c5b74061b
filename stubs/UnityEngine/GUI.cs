// Stand-in for the Unity engine (not rebuilt): GUI, the immediate-mode GUI; nothing is drawn and no button is ever pressed, the settings are kept.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		public static int depth { get; set; }

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// True on the frame the button is clicked; with nothing on screen, it never is.
		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
		}
	}
}
