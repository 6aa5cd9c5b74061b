// Stand-in for the Unity engine (not rebuilt): SkinnedMeshRenderer, which draws nothing and keeps what Renderer keeps.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
