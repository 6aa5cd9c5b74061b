// Stand-in for the Unity engine (not rebuilt): LineRenderer, which draws nothing and keeps its points and colours.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private Vector3[] points = new Vector3[0];

		private Color startColor = Color.white;

		private Color endColor = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetColors(Color start, Color end)
		{
			this.startColor = start;
			this.endColor = end;
		}

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref this.points, count);
		}

		// Copies as many points as the line has.
		public void SetPositions(Vector3[] positions)
		{
			System.Array.Copy(positions, this.points, Mathf.Min(positions.Length, this.points.Length));
		}
	}
}
