// Stand-in for the Unity engine (not rebuilt): QualitySettings, the rendering quality level (kept, nothing is drawn).
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static int qualityLevel;

		public static void SetQualityLevel(int index)
		{
			QualitySettings.qualityLevel = index;
		}
	}
}
