// Stand-in for the Unity engine (not rebuilt): Event, the GUI event being handled during OnGUI.
namespace UnityEngine
{
	public sealed class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }

		public KeyCode keyCode { get; set; }

		public bool isKey
		{
			get { return this.type == EventType.KeyDown || this.type == EventType.KeyUp; }
		}

		// A key-down event for a key named as in the input manager, e.g. "space".
		public static Event KeyboardEvent(string key)
		{
			KeyCode code;
			if (!System.Enum.TryParse<KeyCode>(key, true, out code))
			{
				code = KeyCode.None;
			}
			return new Event { type = EventType.KeyDown, keyCode = code };
		}

		public override bool Equals(object obj)
		{
			Event other = obj as Event;
			return other != null && other.type == this.type && (!this.isKey || other.keyCode == this.keyCode);
		}

		public override int GetHashCode()
		{
			return ((int)this.type << 16) | (int)this.keyCode;
		}
	}

	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8
	}
}
