// Stand-in for the Unity engine (not rebuilt): Renderer, the base of the renderers; it draws nothing and keeps its materials and settings.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] materialArray = new Material[0];

		public bool enabled { get; set; } = true;

		public int sortingOrder { get; set; }

		public bool receiveShadows { get; set; } = true;

		public bool motionVectors { get; set; } = true;

		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

		// The renderer's materials; one is made when a renderer that has none is asked for its material.
		public Material[] materials
		{
			get
			{
				if (this.materialArray.Length == 0)
				{
					this.materialArray = new Material[] { new Material(Shader.Find("Standard")) };
				}
				return this.materialArray;
			}
			set
			{
				this.materialArray = value ?? new Material[0];
			}
		}

		public Material[] sharedMaterials
		{
			get { return this.materials; }
		}

		public Material material
		{
			get { return this.materials[0]; }
			set { this.materials = new Material[] { value }; }
		}
	}
}
