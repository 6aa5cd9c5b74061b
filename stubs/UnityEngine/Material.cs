// Stand-in for the Unity engine (not rebuilt): Material, a shader and the property values set on it (nothing is drawn).
using System.Collections.Immutable;

namespace UnityEngine
{
	public class Material : Object
	{
		// Immutable, so that a copy made by Instantiate does not share later changes.
		private ImmutableDictionary<string, object> properties = ImmutableDictionary<string, object>.Empty;

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			this.name = shader != null ? shader.name : string.Empty;
		}

		public Color color
		{
			get { return this.GetProperty("_Color", Color.white); }
			set { this.SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return this.GetProperty<Texture>("_MainTex", null); }
			set { this.SetTexture("_MainTex", value); }
		}

		private T GetProperty<T>(string name, T fallback)
		{
			object value;
			return this.properties.TryGetValue(name, out value) ? (T)value : fallback;
		}

		public void SetColor(string name, Color value)
		{
			this.properties = this.properties.SetItem(name, value);
		}

		public void SetFloat(string name, float value)
		{
			this.properties = this.properties.SetItem(name, value);
		}

		public void SetVector(string name, Vector4 value)
		{
			this.properties = this.properties.SetItem(name, value);
		}

		public void SetTexture(string name, Texture value)
		{
			this.properties = this.properties.SetItem(name, value);
		}
	}
}
