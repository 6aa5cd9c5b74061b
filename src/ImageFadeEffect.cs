using UnityEngine;

/// <summary>
/// Fades the image of the UITexture on this object through a mask texture: the material's shader
/// shows the parts of the image whose mask value is under Range (over it when Flip is set), so
/// moving Range from 0 to 1 wipes the image in the shape of the mask.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class ImageFadeEffect : MonoBehaviour
{
	private float range = 1f;
	private bool flip = false;

	/// <summary>
	/// 表示範囲 0～1
	/// </summary>
	public float Range
	{
		get { return this.range; }
		set
		{
			this.range = value;
			this.SetMaterialFloat("_Range", value);
		}
	}

	/// <summary>
	/// マスクを反転するか
	/// </summary>
	public bool Flip
	{
		get { return this.flip; }
		set
		{
			this.flip = value;
			this.SetMaterialFloat("_Flip", value ? 1f : 0f);
		}
	}

	private UITexture Image
	{
		get { return this.GetComponent<UITexture>(); }
	}

	/// <summary>
	/// 表示する画像を替える
	/// </summary>
	/// <param name="i_texture">画像</param>
	/// <param name="i_isNormalize">画像の大きさに合わせるか</param>
	public void UpdateMainTexture(Texture i_texture, bool i_isNormalize)
	{
		this.Image.mainTexture = i_texture;
		if (i_isNormalize)
		{
			this.Image.MakePixelPerfect();
		}
	}

	/// <summary>
	/// マスク画像を替える
	/// </summary>
	public void UpdateMaskTexture(Texture i_maskTexture)
	{
		Material material = this.Image.material;
		if (material != null)
		{
			material.SetTexture("_MaskTex", i_maskTexture);
		}
	}

	private void SetMaterialFloat(string i_name, float i_value)
	{
		Material material = this.Image.material;
		if (material != null)
		{
			material.SetFloat(i_name, i_value);
		}
	}
}
