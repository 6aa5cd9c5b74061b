/*
 * Hides or shows the widgets and panels under one scroll-list item. Start finds the enclosing
 * UIScrollView and forces every child widget on. Update then checks each frame whether the item is
 * off screen, but only when IgnoreScreenOut is false. Awake sets that flag to true, so culling
 * stays off until a caller clears it. isEnableWidgets caches the last applied state, so repeated
 * unforced calls skip the child search.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScrollItem : UI2DLayoutItem
{
	public UIScrollView ParentView
	{
		get { return parentView; }
		set { parentView = value; }
	}
	public bool HasComment
	{
		get { return commentWindowObject != null; }
	}
	public bool IgnoreScreenOut { get; set; }

	/// <summary>親のスクロールビュー</summary>
	protected UIScrollView parentView = null;
	/// <summary>コメント表示ウィンドウオブジェクト</summary>
	protected GameObject commentWindowObject = null;

	/// <summary>表示物(anchor除く)が有効であるか</summary>
	private bool isEnableWidgets = false;

	protected virtual void Awake()
	{
		base.Awake();
		// Defaults to true, so Update does nothing until a caller sets this to false.
		IgnoreScreenOut = true;
	}

	protected virtual void Start()
	{
		parentView = UtilityFunction.findInParents<UIScrollView>( transform );
		// Forced so the child search runs and every widget and panel ends up enabled, whatever the
		// cached flag says.
		EnableWidgets( true, true );
	}

	protected virtual void OnDestroy()
	{
	}

	protected virtual void Update()
	{
		SwitchWidgetsEnableOnScreenOut();
	}

	/// <summary>
	/// 画面外に出た時には表示Widgetを非アクティブにする
	/// </summary>
	public void SwitchWidgetsEnableOnScreenOut()
	{
		if( IgnoreScreenOut )
		{
			return;
		}

		if( IsScreenOut() == true )
		{
			EnableWidgets( false );
		}
		else
		{
			EnableWidgets( true );
		}
	}

	/// <summary>
	/// 画面外判定
	/// </summary>
	public bool IsScreenOut()
	{
		Vector2 center = Vector2.zero;
		Vector2 size = Vector2.zero;
		CalculateItemSize( ref center, ref size );

		return UtilityFunction.IsScreenOutRectUICamera( transform, ItemSize, new Vector2( -0.5f, 0f ) );
	}

	/// <summary>
	/// 表示物を制御
	/// </summary>
	/// <param name="i_enable">有効状態</param>
	/// <param name="i_force">強制</param>
	public void EnableWidgets( bool i_enable, bool i_force = false )
	{
		// An unforced call that asks for the state already applied returns here without touching
		// the children.
		if( ( i_force == false ) && ( isEnableWidgets == i_enable ) )
		{
			return;
		}

		List<UIWidget> widgets	= UtilityFunction.findInChildren<UIWidget>( gameObject, true );
		List<UIPanel>  panels	= UtilityFunction.findInChildren<UIPanel>( gameObject, true );

		// UIWidgetを有効/無効する
		foreach( var con in widgets )
		{
            // Null entries in the search result are skipped instead of throwing.
            if (con == null) {
                continue;
            }

			con.enabled = i_enable;
		}

		// UIPanelを有効/無効する
		foreach( var con in panels )
		{
            if (con == null) {
                continue;
            }

			con.enabled = i_enable;
		}

		// Recorded only after both loops finish, so the next unforced call asking for the same
		// state returns early.
		isEnableWidgets = i_enable;
	}
}
