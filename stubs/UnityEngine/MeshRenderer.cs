// Stand-in for the Unity engine (not rebuilt): MeshRenderer, which draws nothing and keeps what Renderer keeps.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
