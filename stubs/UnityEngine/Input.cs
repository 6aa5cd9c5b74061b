// Stand-in for the Unity engine (not rebuilt): Input; no device is attached, so nothing is pressed or touched; the text typed this frame comes from a tap (Taps).
using System;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static string inputString { get; internal set; } = string.Empty;

		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}
	}

	public struct Touch
	{
		public Vector2 position { get; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32
	}
}
