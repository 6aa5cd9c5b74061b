// Stand-in for the Unity engine (not rebuilt): Time, a clock that moves by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		// One frame is 1/30 s of game time, whatever the wall clock does.
		public const float FixedFrameStep = 1f / 30f;

		private static float scale = 1f;

		public static int frameCount { get; private set; }

		public static float time { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float realtimeSinceStartup
		{
			get { return Time.unscaledTime; }
		}

		public static float deltaTime
		{
			get { return Time.FixedFrameStep * Time.scale; }
		}

		public static float unscaledDeltaTime
		{
			get { return Time.FixedFrameStep; }
		}

		public static float timeScale
		{
			get { return Time.scale; }
			set { Time.scale = value; }
		}

		internal static void Advance()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.FixedFrameStep;
		}

		internal static void Restart()
		{
			Time.frameCount = 0;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.scale = 1f;
		}
	}
}
