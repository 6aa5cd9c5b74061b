using UnityEngine;

/// <summary>
/// UISprite の拡張メソッド
/// </summary>
public static class UISpriteExtension
{
	/// <summary>
	/// スプライトを適用する(UtilityNGUI.ApplySprite と同じ)
	/// </summary>
	public static void ApplySprite(this UISprite i_self, string i_spriteName, bool i_normalize)
	{
		UtilityNGUI.ApplySprite(i_self, i_spriteName, i_normalize);
	}
}
