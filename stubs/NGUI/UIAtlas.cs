// Stand-in for NGUI (not in the repository, not served by a registry): UIAtlas, a texture atlas; keeps its material and the list of named sprite rectangles.
// An atlas that lists no sprite is a blank placeholder for an atlas whose art is missing here: it holds each sprite the game names,
// blank, on a blank material and texture, as the asset it stands for holds them.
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
		get
		{
			if (this.material == null && this.sprites.Count == 0)
			{
				this.material = new Material(Shader.Find("Unlit/Transparent Colored")) { name = this.name, mainTexture = new Texture2D(5, 5) };
			}
			return this.material;
		}
	}

	public List<Sprite> spriteList
	{
		get { return this.sprites; }
	}

	public Texture texture
	{
		get { return this.spriteMaterial != null ? this.spriteMaterial.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		Sprite sprite = this.sprites.Find(x => x.name == name);
		// One pixel amid the blank texture, with the two-pixel border that an atlas keeps around its sprites.
		return sprite == null && this.sprites.Count == 0 ? new Sprite { name = name, outer = new Rect(2f, 2f, 1f, 1f), inner = new Rect(2f, 2f, 1f, 1f) } : sprite;
	}

	public List<string> GetListOfSprites()
	{
		return this.sprites.ConvertAll(x => x.name);
	}
}
