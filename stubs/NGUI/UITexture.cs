// Stand-in for NGUI (not in the repository, not served by a registry): UITexture, a widget showing a whole texture; keeps texture, material and shader, sizes itself to the texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Shader mShader;
	[SerializeField] Texture mTex;

	public Texture mainTexture
	{
		get { return this.mTex != null ? this.mTex : (this.mMat != null ? this.mMat.mainTexture : null); }
		set
		{
			this.mTex = value;
			if (this.mMat != null)
			{
				this.mMat.mainTexture = value;
			}
		}
	}

	public Shader shader
	{
		get { return this.mMat != null ? this.mMat.shader : this.mShader; }
		set
		{
			this.mShader = value;
			if (this.mMat != null)
			{
				this.mMat.shader = value;
			}
		}
	}

	// Scales the widget to the texture's size in pixels.
	public override void MakePixelPerfect()
	{
		Texture tex = this.mainTexture;
		if (tex != null)
		{
			this.cachedTransform.localScale = new Vector3(tex.width, tex.height, 1f);
		}
		base.MakePixelPerfect();
	}
}
