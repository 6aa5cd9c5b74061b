// Stand-in for NGUI (not in the repository, not served by a registry): UISprite, a widget showing one sprite of an atlas; keeps atlas and sprite name, sizes itself to the sprite.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;

	public UIAtlas atlas
	{
		get { return this.mAtlas; }
		set { this.mAtlas = value; }
	}

	public string spriteName
	{
		get { return this.mSpriteName; }
		set { this.mSpriteName = value; }
	}

	// The atlas entry of spriteName, or null.
	public UIAtlas.Sprite sprite
	{
		get { return this.mAtlas != null ? this.mAtlas.GetSprite(this.mSpriteName) : null; }
	}

	public override Material material
	{
		get { return this.mMat != null ? this.mMat : (this.mAtlas != null ? this.mAtlas.spriteMaterial : null); }
		set { this.mMat = value; }
	}

	// Scales the widget to the sprite's size in pixels.
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = this.sprite;
		if (sp != null)
		{
			Vector3 scale = this.cachedTransform.localScale;
			scale.x = Mathf.Round(sp.outer.width);
			scale.y = Mathf.Round(sp.outer.height);
			scale.z = 1f;
			this.cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
