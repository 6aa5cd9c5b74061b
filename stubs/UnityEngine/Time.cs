// Stand-in for the Unity engine (not rebuilt): Time, a clock that moves by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		// One frame is 1/30 s of game time, whatever the wall clock does.
		public const float FixedFrameStep = 1f / 30f;

		private static double scaledSeconds;
		private static double unscaledSeconds;

		public static int frameCount { get; private set; }

		public static float time
		{
			get { return (float)Time.scaledSeconds; }
		}

		// Game time unaffected by timeScale: frames times the step, not the wall clock.
		public static float unscaledTime
		{
			get { return (float)Time.unscaledSeconds; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Time.unscaledSeconds; }
		}

		public static float deltaTime
		{
			get { return Time.FixedFrameStep; }
		}

		internal static void Advance()
		{
			Time.frameCount++;
			Time.scaledSeconds += 1.0 / 30.0;
			Time.unscaledSeconds = Time.frameCount / 30.0;
		}

		internal static void Restart()
		{
			Time.frameCount = 0;
			Time.scaledSeconds = 0.0;
			Time.unscaledSeconds = 0.0;
		}
	}
}
