// Stand-in for the Unity engine (not rebuilt): Input; no device is attached, so nothing is pressed or touched unless a test sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<int> buttons = new HashSet<int>();
		private static readonly HashSet<int> previousButtons = new HashSet<int>();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		private static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		public static string inputString
		{
			get { return string.Empty; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount
		{
			get { return Input.touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= Input.touches.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return Input.touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return Input.buttons.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Input.buttons.Contains(button) && !Input.previousButtons.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !Input.buttons.Contains(button) && Input.previousButtons.Contains(button);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !Input.keys.Contains(key) && Input.previousKeys.Contains(key);
		}

		/// <summary>Test hook: the mouse is at the position, with the button held or not from this frame on.</summary>
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			Input.mousePosition = position;
			if (pressed)
			{
				Input.buttons.Add(button);
			}
			else
			{
				Input.buttons.Remove(button);
			}
		}

		/// <summary>Test hook: the key is held or not from this frame on.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				Input.keys.Add(key);
			}
			else
			{
				Input.keys.Remove(key);
			}
		}

		/// <summary>Test hook: the touches on the screen from this frame on.</summary>
		public static void SetTouches(params Touch[] current)
		{
			Input.touches = current;
		}

		internal static void Reset()
		{
			Input.buttons.Clear();
			Input.keys.Clear();
			Input.EndFrame();
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
		}

		// Down and Up last one frame.
		internal static void EndFrame()
		{
			Input.previousButtons.Clear();
			Input.previousButtons.UnionWith(Input.buttons);
			Input.previousKeys.Clear();
			Input.previousKeys.UnionWith(Input.keys);
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32
	}
}
