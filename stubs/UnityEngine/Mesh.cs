// Stand-in for the Unity engine (not rebuilt): Mesh, the vertex data the game builds; it keeps the arrays and works out its bounds.
namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] vertexArray = new Vector3[0];

		public int[] triangles { get; set; } = new int[0];

		public Color[] colors { get; set; } = new Color[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Bounds bounds { get; set; }

		// Copies in and out, as Unity does.
		public Vector3[] vertices
		{
			get { return (Vector3[])this.vertexArray.Clone(); }
			set { this.vertexArray = (Vector3[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (this.vertexArray.Length == 0)
			{
				this.bounds = new Bounds();
				return;
			}
			Bounds box = new Bounds(this.vertexArray[0], Vector3.zero);
			foreach (Vector3 vertex in this.vertexArray)
			{
				box.Encapsulate(vertex);
			}
			this.bounds = box;
		}

		// Normals only light the drawn mesh, and nothing is drawn.
		public void RecalculateNormals()
		{
		}
	}
}
