/*
 * Keeps an inspector-set root and item spacing for a side menu, stores the owner given to
 * Initialize, and lets subclasses lay item objects out top to bottom or left to right through
 * UtilityNGUI using that spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サイドメニューの基底クラス.
/// root の下に並べた項目を持ち主 (レイヤー) のボタン処理につなぐ.
/// </summary>
[Serializable]
public class SideMenuBase<T> where T : class
{
	/// <summary>
	/// メニュー項目.
	/// </summary>
	[Serializable]
	public class ItemBase
	{
		public GameObject itemObject = null;
	}

	[SerializeField]
	protected GameObject root = null;			// 項目を並べる親.
	[SerializeField]
	protected float itemInterval = 0f;			// 項目の間隔.

	protected T owner = null;

	/// <summary>
	/// Until this runs, owner stays null, so subclasses should call it before touching owner.
	/// </summary>
	public virtual void Initialize(T i_owner)
	{
		this.owner = i_owner;
	}

	/// <summary>
	/// 上から下へ並べる.
	/// </summary>
	protected void PlacementVertical(List<GameObject> i_itemObjects)
	{
		UtilityNGUI.PlacementVertical(i_itemObjects, this.itemInterval);
	}

	/// <summary>
	/// 左から右へ並べる.
	/// </summary>
	protected void PlacementHorizontal(List<GameObject> i_itemObjects)
	{
		UtilityNGUI.PlacementHorizontal(i_itemObjects, this.itemInterval);
	}

	/// <summary>
	/// The class is not a MonoBehaviour, so these static wrappers give subclasses short access to
	/// Unity object creation and destruction.
	/// </summary>
	protected static UnityEngine.Object Instantiate(UnityEngine.Object i_original)
	{
		return UnityEngine.Object.Instantiate(i_original);
	}

	protected static void Destroy(UnityEngine.Object i_object)
	{
		UnityEngine.Object.Destroy(i_object);
	}
}
