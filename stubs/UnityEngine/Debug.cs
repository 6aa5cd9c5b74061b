// Stand-in for the Unity engine (not rebuilt): Debug, the console log, written to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message ?? "Null");
		}

		public static void LogFormat(string format, params object[] args)
		{
			Debug.Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + (message ?? "Null"));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Debug.LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + (message ?? "Null"));
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}

		/// <summary>
		/// Draws nothing in this stub, whereas Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
