// Stand-in for the Unity engine (not rebuilt): TextMesh, 3D text that is not drawn; it keeps its text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
