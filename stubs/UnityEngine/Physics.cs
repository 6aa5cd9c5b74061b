// Stand-in for the Unity engine (not rebuilt): Physics, with no simulation; a ray cast tests the ray against the enabled colliders of the active objects.
namespace UnityEngine
{
	public static class Physics
	{
		// The nearest hit, skipping the "Ignore Raycast" layer as Unity's default mask does.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (collider.enabled && collider.gameObject.layer != 2 && collider.Raycast(ray, out hit, found ? hitInfo.distance : float.PositiveInfinity))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
