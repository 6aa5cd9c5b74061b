// Stand-in for the Unity engine (not rebuilt): BoxCollider, a box in its object's local space that ray casts are tested against.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		// A slab test in the object's local space, where the box is axis-aligned. The local ray is
		// the world ray mapped through the same affine transform, so its parameter is still the
		// world distance.
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 origin = this.transform.InverseTransformPoint(ray.origin);
			Vector3 direction = this.transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			Vector3 min = this.center - this.size * 0.5f;
			Vector3 max = this.center + this.size * 0.5f;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			int nearAxis = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(direction[axis]) < 1e-8f)
				{
					if (origin[axis] < min[axis] || origin[axis] > max[axis])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[axis] - origin[axis]) / direction[axis];
				float t2 = (max[axis] - origin[axis]) / direction[axis];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
				{
					near = t1;
					nearAxis = axis;
				}
				far = Mathf.Min(far, t2);
			}
			// A ray that starts inside the box does not hit it, as in Unity.
			if (near > far || near < 0f || near > maxDistance)
			{
				return false;
			}
			Vector3 localNormal = Vector3.zero;
			localNormal[nearAxis] = direction[nearAxis] > 0f ? -1f : 1f;
			hit.point = ray.GetPoint(near);
			hit.normal = this.transform.TransformDirection(localNormal).normalized;
			hit.distance = near;
			hit.collider = this;
			return true;
		}
	}
}
