// Stand-in for the Unity engine (not rebuilt): WrapMode, what an animation does when it reaches its end.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2
	}
}
