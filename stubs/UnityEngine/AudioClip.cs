// Stand-in for the Unity engine (not rebuilt): AudioClip, a sound that is never heard; it has a name and a length in seconds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}
}
