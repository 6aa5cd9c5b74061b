// Stand-in for the Unity engine (not rebuilt): Input; no device is attached: the mouse (a finger, as Unity reports a touch) is pressed only by a drag tap (Taps),
// and the text typed this frame comes from a tap.
using System;

namespace UnityEngine
{
	public static class Input
	{
		// The finger that a drag tap moves: its screen position each frame from the press on; it is lifted in the last.
		private static Vector3[] finger = new Vector3[0];
		private static int pressFrame;

		public static Vector3 mousePosition
		{
			get { return Input.finger.Length == 0 ? Vector3.zero : Input.finger[Mathf.Clamp(Time.frameCount - Input.pressFrame, 0, Input.finger.Length - 1)]; }
		}

		// A press on the next frame, at the positions given a frame each.
		internal static void Drag(Vector3[] positions)
		{
			Input.finger = positions;
			Input.pressFrame = Time.frameCount + 1;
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
			return button == 0 && Input.pressFrame <= Time.frameCount && Time.frameCount < Input.pressFrame + Input.finger.Length - 1;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Input.finger.Length > 0 && Time.frameCount == Input.pressFrame;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && Input.finger.Length > 0 && Time.frameCount == Input.pressFrame + Input.finger.Length - 1;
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
