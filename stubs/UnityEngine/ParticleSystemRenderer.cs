// Stand-in for the Unity engine (not rebuilt): ParticleSystemRenderer, which draws nothing and keeps how the particles would be drawn.
namespace UnityEngine
{
	public enum ParticleSystemRenderMode
	{
		Billboard = 0,
		Mesh = 4
	}

	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }

		public Mesh mesh { get; set; }
	}
}
