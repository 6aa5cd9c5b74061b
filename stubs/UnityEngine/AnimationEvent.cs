// Stand-in for the Unity engine (not rebuilt): AnimationEvent, a message sent to the animated object when its clip passes a time.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time { get; set; }

		public string functionName { get; set; } = string.Empty;

		public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;
	}
}
