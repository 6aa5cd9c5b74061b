/*
 * Helpers that change one NGUI widget on a GameObject: a sprite's atlas and name, a widget's or
 * button's colour, a button's enabled flag, a texture, and a label's displayed width. Most of them
 * look up the component they need and return early or give 0 when it is missing.
 */
using UnityEngine;

/// <summary>
/// NGUI のウィジェットを操作する便利関数
/// </summary>
public static class NGUISupport
{
	/// <summary>
	/// スプライトの画像を変える
	/// </summary>
	/// <param name="i_spriteObject">UISprite の付いたオブジェクト</param>
	/// <param name="i_spriteName">スプライト名</param>
	/// <param name="i_atlas">アトラス. UIAtlas か、アトラスのプレハブの Resources パス. null ならアトラスはそのまま</param>
	public static void changeSpriteImage(this GameObject i_spriteObject, string i_spriteName, object i_atlas = null)
	{
		// Without a UISprite nothing changes, not even the atlas.
		UISprite sprite = i_spriteObject.GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}

		// The atlas argument may be a UIAtlas or a Resources path. Any other type, an empty path,
		// or a path that loads nothing leaves the current atlas as it is, and the sprite name is
		// still set.
		UIAtlas atlas = i_atlas as UIAtlas;
		string atlasPath = i_atlas as string;
		if (atlas == null && !string.IsNullOrEmpty(atlasPath))
		{
			GameObject atlasObject = Resources.Load(atlasPath) as GameObject;
			if (atlasObject != null)
			{
				atlas = atlasObject.GetComponent<UIAtlas>();
			}
		}
		if (atlas != null)
		{
			sprite.atlas = atlas;
		}

		sprite.spriteName = i_spriteName;
	}

	/// <summary>
	/// スプライト(ウィジェット)の色を変える
	/// </summary>
	public static void changeSpriteColor(GameObject i_spriteObject, Color i_color)
	{
		UtilityNGUI.SetUIWidgetColor(i_spriteObject.GetComponent<UIWidget>(), i_color);
	}

	/// <summary>
	/// ボタンの色を変える. 通常時の色と、ボタンの背景の色を変える
	/// </summary>
	public static void changeButtonColor(GameObject i_buttonObject, Color i_color)
	{
		GameObject target = null;
		UIButton button = i_buttonObject.GetComponent<UIButton>();
		if (button != null)
		{
			button.defaultColor = i_color;
			target = button.tweenTarget;
		}
		// The colour goes to the button's tween target if it has one, else to a child named
		// Background, else to the button object itself.
		if (target == null)
		{
			target = UtilityFunction.findChildGameObject(i_buttonObject, "Background");
		}
		changeSpriteColor((target != null) ? target : i_buttonObject, i_color);
	}

	/// <summary>
	/// ボタンの有効・無効
	/// </summary>
	public static void ButtonEnable(GameObject i_buttonObject, bool i_enable)
	{
		UIButton button = i_buttonObject.GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = i_enable;
		}
	}

	/// <summary>
	/// ラベルの表示幅
	/// </summary>
	public static float getLabelWidth(GameObject i_labelObject)
	{
		UILabel label = i_labelObject.GetComponent<UILabel>();
		if (label == null)
		{
			return 0f;
		}
		// The label's size scaled by its local x scale, so a label of size 200 scaled to 0.5
		// reports 100.
		return label.relativeSize.x * label.transform.localScale.x;
	}

	/// <summary>
	/// テクスチャの画像を変える
	/// </summary>
	public static void changeSimpleTextureImage(GameObject i_textureObject, Texture i_texture)
	{
		UITexture texture = i_textureObject.GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = i_texture;
		}
	}
}
