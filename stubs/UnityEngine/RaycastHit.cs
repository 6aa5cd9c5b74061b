// Stand-in for the Unity engine (not rebuilt): RaycastHit, what a physics ray cast found.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }
	}
}
