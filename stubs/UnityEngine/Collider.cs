// Stand-in for the Unity engine (not rebuilt): Collider, the base of the colliders; there is no simulation, colliders only answer ray casts.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// Where the ray, of unit direction, first meets the collider within maxDistance.
		internal virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			return false;
		}
	}
}
