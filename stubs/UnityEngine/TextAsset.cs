// Stand-in for the Unity engine (not rebuilt): TextAsset, a text or binary file among the assets.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return new System.Text.UTF8Encoding(false).GetString(this.data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return this.data; }
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
