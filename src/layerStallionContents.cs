/*
 * Scroll-view layer that, on Start, builds the stable content menu from its prefab under the upper
 * anchor and adds it to the scroll view. The view's top position is a fixed 236 rather than a
 * computed value.
 */
using UnityEngine;

/// <summary>
/// レイヤー厩舎コンテンツメニュー.
/// </summary>
public class layerStallionContents : ScrollViewLayer
{
	////////////////////////////////////////////////////////////////////////////////
	#region Constant.

	/// <summary>
	/// レイアウトプレハブまでのパス..
	/// </summary>
	private const string LAYOUT_PREFAB_PATH = "prefabs/Layout/StallionContents/";

	/// <summary>
	/// 一番上の余白.
	/// </summary>
	private const float TOP_DISTANCE = 164f;

	#endregion	// Constant.

	////////////////////////////////////////////////////////////////////////////////
	#region MonoBehaviour methods.

	/// <summary>
	/// インスタンスが生成されたときに呼ばれるメソッド.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 開始処理.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// メニュー部の生成.
		GameObject menuContents = UtilityFunction.createPrefab(
			LAYOUT_PREFAB_PATH + "stallionContentsMenu",
			this.anchorUpObject,
			Vector3.zero
		);
		// The item is created after base.Start has run, parented to anchorUpObject at the origin,
		// and only then handed to the scroll view.
		this.uiScrollView.AddItem(menuContents, true);
	}

	#endregion	// MonoBehaviour methods.

	////////////////////////////////////////////////////////////////////////////////
	#region Protect methods.

	/// <summary>
	/// スクロールビュー開始位置を取得する.
	/// </summary>
	/// <returns>The scroll view top.</returns>
	protected override float CalculateScrollViewTop()
	{
		// Fixed value that overrides the base calculation.
		return 236f;
	}

	#endregion	// Protect methods.
}
