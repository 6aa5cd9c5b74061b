// Stand-in for the Unity engine (not rebuilt): CapsuleCollider, which keeps its shape; ray casts are tested against boxes only.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		// The axis of the capsule's height: 0 for x, 1 for y, 2 for z.
		public int direction { get; set; } = 1;
	}
}
