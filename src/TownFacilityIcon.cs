/*
 * Builds an icon from a facility's current look, scaled to fit a given size (256 by 256 by
 * default). Make hides every widget of the facility except its main sprite and lively sprite,
 * measures the bounds and re-shows them. It then copies the sprite's atlas, pivot, name and
 * position to iconBase and the lively animation to iconLively, shifting both by the measured
 * bounds. Finally it scales root so the longer side of the bounds fits the size.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class TownFacilityIcon : MonoBehaviour
{
	/// <summary>
	/// Static delegates that List.ForEach uses to hide and re-show the excluded widgets.
	/// </summary>
	readonly static System.Action<UIWidget> deactivateWidget = delegate(UIWidget x) {
		x.gameObject.SetActive(false);
	};
	readonly static System.Action<UIWidget> activateWidget = delegate(UIWidget x) {
		x.gameObject.SetActive(true);
	};

	[SerializeField]
	UnityEngine.Transform	root;
	[SerializeField]
	UISprite	iconBase;
	[SerializeField]
	NGUISpriteAnimator	iconLively;

	// デフォルトのアイコンである256のサイズを参考に.
	Vector2 DEFAULT_ICON_ADJUST_SIZE = new Vector2 (256, 256);

	public void Make (TownObjectBase i_townObject)
	{
		Make (i_townObject, DEFAULT_ICON_ADJUST_SIZE);
	}

	// 疑似アイコンの生成.
	public void Make (TownObjectBase i_townObject, Vector2 i_size)
	{
		// The main sprite is always kept visible while measuring. The lively sprite is kept only
		// when the facility has a lively animation.
		List<UIWidget> excludeTargetList = new List<UIWidget> {i_townObject.ObjectSprite} ;

		if (i_townObject.LivelyAnimation != null) {
			excludeTargetList.Add (i_townObject.LivelyAnimation.Sprite);
		}
		
		var hexcludeObject = GameObjectExtension.FindExpectComponentInChildren <UIWidget> (i_townObject.gameObject, excludeTargetList, true);
		// A null result means there is nothing to hide or restore.
		if (hexcludeObject != null) {
			// 除外対象を非アクティブにする.
			hexcludeObject.ForEach (deactivateWidget);
		}

		// Added to the sprite's pivotOffset to give the shift in bound sizes. For a pivotOffset of
		// (0.5, 0.5) the sum is (1, 0), so bounds of 200 by 100 move the icon 200 left and 0
		// vertically.
		Vector2 mFloatImageFramePositionCorrection = new Vector2 (0.5f, -0.5f);

		// 施設のオブジェクトの大きさを測定する.
		var bounds = NGUIMath.CalculateRelativeWidgetBounds (i_townObject.transform);
		// 枠内に収めるレート.
		var adjustRate = CalculateAdjustRate (i_size, bounds.size);

		if (hexcludeObject != null) {
			// 除外対象を再度アクティブにして幅を戻す.
			hexcludeObject.ForEach (activateWidget);
		}

		UISprite			tmp_sprite	= i_townObject.ObjectSprite;

		if (iconBase != null && tmp_sprite != null) {
			iconBase.atlas	= tmp_sprite.atlas;
			iconBase.pivot	= tmp_sprite.pivot;

			iconBase.transform.localPosition = new Vector3 (tmp_sprite.transform.localPosition.x
			                                                , tmp_sprite.transform.localPosition.y
			                                                , 0);

			iconBase.spriteName = tmp_sprite.spriteName;

			// Resizes iconBase to the copied sprite's native pixel size before the offset is
			// applied.
			iconBase.MakePixelPerfect ();

			// 大きさの計測を行うと対象のシェーダーが外れるのでシェーダーをくっつけ直す.
			UtilityNGUI.ReattachShaderInUIAtlas (iconBase.atlas);

			// 位置調整.
			var pivotAndOffset = mFloatImageFramePositionCorrection + tmp_sprite.pivotOffset;
			iconBase.transform.AddLocalPositionX ( - bounds.size.x * pivotAndOffset.x);
			iconBase.transform.AddLocalPositionY ( - bounds.size.y * pivotAndOffset.y);
		}



		
		UISprite TmpLivelySprite = null;
		
		var tmp_LivelyAnimation	= i_townObject.LivelyAnimation;
		if (iconLively != null && tmp_LivelyAnimation != null) {
			TmpLivelySprite = tmp_LivelyAnimation.Sprite;
			
			iconLively.Sprite.atlas = TmpLivelySprite.atlas;
			iconLively.Sprite.pivot = TmpLivelySprite.pivot;
			
			// The z of -1, against 0 for iconBase, keeps the lively sprite on a separate depth
			// from the base.
			iconLively.transform.localPosition = new Vector3 (tmp_LivelyAnimation.transform.localPosition.x
			                                                  , tmp_LivelyAnimation.transform.localPosition.y
			                                                  , -1);
			
			// Copies the facility's current animation set and plays it with that set's index and
			// Frame value, so the icon matches the facility's animation.
			iconLively.AddAnimationSet (tmp_LivelyAnimation.CurrentAnimationSet);
			iconLively.PlayAniation (tmp_LivelyAnimation.CurrentAnimationSetIndex
			                         , tmp_LivelyAnimation.CurrentAnimationSet.Frame
			                         , null);
			
			// 大きさの計測を行うと対象のシェーダーが外れるのでシェーダーをくっつけ直す.
			UtilityNGUI.ReattachShaderInUIAtlas (iconLively.Sprite.atlas);
			
			// 位置調整.
			var pivotAndOffset = mFloatImageFramePositionCorrection + tmp_LivelyAnimation.Sprite.pivotOffset;
			// Uses the same bounds as iconBase, so both parts stay aligned with each other.
			iconLively.transform.AddLocalPositionX ( - bounds.size.x * pivotAndOffset.x);
			iconLively.transform.AddLocalPositionY ( - bounds.size.y * pivotAndOffset.y);
		}

		// 施設の大きさを枠内に収める.
		ResizeTransform (root, adjustRate);
	}
	
	/// <summary>
	/// Fits the longer side. For a 256 by 256 size, bounds of 400 by 200 give 0.64, and bounds of
	/// 100 by 300 give about 0.853. This is float division, so a zero measured side gives infinity
	/// rather than an exception.
	/// </summary>
	float CalculateAdjustRate(Vector2 i_adjustSize, Vector2 i_target) {
		var isVertical = (i_target.x) < (i_target.y);	// 縦長で最大サイズを参照するのは幅(x)のためyを使って.
		if (isVertical) {
			return i_adjustSize.y / i_target.y;
		}
		return i_adjustSize.x / i_target.x;
	}	
	/// <summary>
	/// Multiplies the current x and y scale and leaves z alone, so the change is relative to
	/// whatever scale root already has.
	/// </summary>
	void ResizeTransform(Transform i_target, float i_resizeRate) {
		if (i_target == null) {
			return;
		}
		var tmp_localScale = i_target.localScale;
		tmp_localScale.x = tmp_localScale.x * i_resizeRate;
		tmp_localScale.y = tmp_localScale.y * i_resizeRate;
		i_target.localScale = tmp_localScale;		
	}
}
