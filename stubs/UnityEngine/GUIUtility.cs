// Stand-in for the Unity engine (not rebuilt): GUIUtility, of which the game scales the GUI matrix.
namespace UnityEngine
{
	public static class GUIUtility
	{
		// Scales GUI.matrix by scale around the pivot point, in GUI coordinates.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
