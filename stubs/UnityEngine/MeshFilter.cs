// Stand-in for the Unity engine (not rebuilt): MeshFilter, which holds the mesh a renderer would draw.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
