using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the items laid out on the 2D UI (scroll items, tabs, frames): an item measures itself by
/// the bounds of the widgets under it.
/// </summary>
public class UI2DLayoutItem : MonoBehaviour
{
	/// <summary>
	/// 表示物の大きさ
	/// </summary>
	public Vector2 ItemSize
	{
		get
		{
			Vector2 size = Vector2.zero;
			Vector2 pivotOffset = Vector2.zero;
			this.CalculateItemSize(ref size, ref pivotOffset);
			return size;
		}
	}

	protected virtual void Awake()
	{
	}

	/// <summary>
	/// 表示物の大きさと、原点から見た左上の位置(大きさに対する割合)を求める
	/// </summary>
	/// <param name="o_size">大きさ</param>
	/// <param name="o_pivotOffset">左上の位置. 上端中央が原点なら (-0.5, 0)</param>
	public void CalculateItemSize(ref Vector2 o_size, ref Vector2 o_pivotOffset)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		o_size = new Vector2(bounds.size.x, bounds.size.y);
		o_pivotOffset = new Vector2(
			o_size.x > 0f ? bounds.min.x / o_size.x : 0f,
			o_size.y > 0f ? bounds.max.y / o_size.y : 0f);
	}

	/// <summary>
	/// アイテムの高さの合計
	/// </summary>
	/// <param name="i_items">アイテム</param>
	/// <param name="i_includeInactive">非表示のアイテムも数えるか</param>
	public static float CalculateTotalItemHeight(List<UIScrollItem> i_items, bool i_includeInactive = true)
	{
		float height = 0f;
		foreach (UIScrollItem item in i_items)
		{
			if (!i_includeInactive && !item.gameObject.activeSelf)
			{
				continue;
			}
			height += item.ItemSize.y;
		}
		return height;
	}
}
