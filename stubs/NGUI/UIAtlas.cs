// Stand-in for NGUI (not in the repository, not served by a registry): UIAtlas, a texture atlas; keeps its material and the list of named sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		// Rectangle of the sprite in the atlas texture, and of its middle part when sliced, in pixels.
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		// Transparent border trimmed from each side, as a fraction of the sprite's size.
		public float paddingLeft = 0f;
		public float paddingRight = 0f;
		public float paddingTop = 0f;
		public float paddingBottom = 0f;

		public bool hasPadding
		{
			get { return this.paddingLeft != 0f || this.paddingRight != 0f || this.paddingTop != 0f || this.paddingBottom != 0f; }
		}
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public Material spriteMaterial
	{
		get { return this.material; }
	}

	public List<Sprite> spriteList
	{
		get { return this.sprites; }
	}

	public Texture texture
	{
		get { return this.material != null ? this.material.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return this.sprites.Find(x => x.name == name);
	}

	public List<string> GetListOfSprites()
	{
		return this.sprites.ConvertAll(x => x.name);
	}
}
