// Stand-in for the Unity engine (not rebuilt): AudioListener, the ears of the scene; nothing is heard, it is only enabled or not.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
