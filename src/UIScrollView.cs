/*
 * Fronts a scroll list made of a child named "ScrollList", which holds the UIPanel and
 * UIScrollItemView, and an "Outline" child with a BoxCollider. Awake caches both components from
 * the list root, so it requires that child to exist. Most methods forward to the item view when it
 * is present; the clip setters write the panel's clipRange directly and copy its height into the
 * view's ViewAreaHeight. SetViewArea derives the visible height from the screen height minus the
 * bar heights, then pushes it into the root position, the item view and the clip range.
 */
using UnityEngine;


public class UIScrollView : MonoBehaviour
{
	public UIPanel UIPanelScript
	{
		get;
		private set;
	}

	public float Top
	{
		get;
		private set;
	}

	public bool ScrollEnabled
	{
		set
		{
			// Without an Outline child, the setter does nothing at all, including the drag toggle.
			// Disabling also zeroes the drag momentum.
			var outlineObject = FindOutlineObject();
			if( outlineObject == null ) return;

			if( value == true )
			{
				outlineObject.SetActive( true );
			}
			else
			{
				outlineObject.SetActive( false );
				uiScrollItemViewScript.ResetDragMomentum();
			}

			uiScrollItemViewScript.EnableDrag( value );
		}
	}

	public UIDraggablePanel DraggablePanel
	{
		get { return uiScrollItemViewScript.DraggablePanel; }
	}

	public UIScrollItemView.ItemAlignType ItemAlign
	{
		set { uiScrollItemViewScript.ItemAlign = value; }
	}

	public UIScrollItemView.ScrollDirectionType ScrollDirection
	{
		set { uiScrollItemViewScript.ScrollDirection = value; }
	}

	public LayerBase DependentLayer
	{
		get { return UtilityFunction.findInParents<LayerBase>( transform ); }
	}

	private UIScrollItemView uiScrollItemViewScript = null;

	protected virtual void Awake()
	{
		var root = FindScrollListRoot();

		UIPanelScript = root.GetComponent<UIPanel>();
		uiScrollItemViewScript = root.GetComponent<UIScrollItemView>();
	}

	/// <summary>
	/// ドラッグエフェクトを設定する
	/// </summary>
	public void SetDragEffect( UIDraggablePanel.DragEffect i_dragEffect )
	{
		if( uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.SetDragEffect( i_dragEffect );
		}
	}

	/// <summary>
	/// スクロールビューの上端座標を設定し、他に伴う調整も行う。
	/// </summary>
	public void SetViewArea( float i_top )
	{
		Top = i_top;

		// Example: a base of 960 with Top 400 gives top 80; with bars of 40 and 0, screenHeight is
		// 960 - 80 - 40 = 840.
		var baseHeight	= Screen.height * ResolutionSupport.Instance().CameraScale;
		var top			= 480f - Top;
		var screenHeight= baseHeight - top - ResolutionSupport.getStatusBarHeight() - ResolutionSupport.getBottomBarHeight();

		var root		= FindScrollListRoot();
		if( root != null )
		{
			root.transform.localPosition = new Vector3( 0, Top, 0 );

			if( uiScrollItemViewScript != null )
			{
				uiScrollItemViewScript.Top				= Top;
				uiScrollItemViewScript.ViewAreaHeight	= screenHeight;
			}

			if( UIPanelScript != null )
			{
				var clippingRange		= UIPanelScript.clipRange;
				// A center y of -h/2 with height h makes the clip run from the root's origin
				// downward by h.
				clippingRange.y			= -screenHeight / 2f;
				clippingRange.w			= screenHeight;
				UIPanelScript.clipRange	= clippingRange;
			}
		}

		// 範囲外まわりのアウトラインの高さを調整する
		var outlineObject = FindOutlineObject();
		if( outlineObject != null )
		{
			var box			= outlineObject.GetComponent<BoxCollider>();
			// Example: a box 1000 tall with top 80 gives 80 + 20 = 100, and the outline moves down
			// by 100. The move is relative, so repeated calls add up.
			var diffOAO		= top + ( box.size.y - 960.0f ) / 2.0f;
			outlineObject.transform.AddLocalPositionY( -diffOAO );
		}
	}

	public float GetViewAreaHeight()
	{
		if( uiScrollItemViewScript != null )
		{
			return uiScrollItemViewScript.ViewAreaHeight;
		}

		return 0f;
	}

	public float GetScrollHeight()
	{
		if( uiScrollItemViewScript != null )
		{
			return uiScrollItemViewScript.ScrollHeight;
		}

		return 0f;
	}

	public void SetClippingArea( Vector2 i_centerPosition, Vector2 i_size )
	{
		if( UIPanelScript != null )
		{
			Vector4	clipper			= new Vector4( i_centerPosition.x, i_centerPosition.y, i_size.x, i_size.y );
			UIPanelScript.clipRange	= clipper;

			uiScrollItemViewScript.ViewAreaHeight = clipper.w;
		}
	}

	public void SetClippingAreaFromTop( Vector2 i_size )
	{
		if( UIPanelScript != null )
		{
			// Keeps the current x center and places the clip's top edge at the panel origin.
			Vector4	clipper			= new Vector4( UIPanelScript.clipRange.x, -i_size.y / 2f, i_size.x, i_size.y );
			UIPanelScript.clipRange	= clipper;

			uiScrollItemViewScript.ViewAreaHeight = clipper.w;
		}
	}

	/// <summary>
	/// スクロールビューに合わせてアウトラインをリサイズ
	/// </summary>
	public void AdjustSizeOutlineToScrollView()
	{
		if( UIPanelScript != null )
		{
			Vector4		clippingRange		= UIPanelScript.clipRange;
			var			outline				= FindOutlineObject();
			BoxCollider	outlineBoxCollider	= outline.GetComponent<BoxCollider>();

			// The outline takes the panel's position, and its collider takes the clip range's
			// center and size.
			outline.transform.localPosition = UIPanelScript.transform.localPosition;
			outlineBoxCollider.center		= new Vector2( clippingRange.x, clippingRange.y );
			outlineBoxCollider.size			= new Vector2( clippingRange.z, clippingRange.w );
		}
	}

	/// <summary>
	/// 表示領域のコライダーの位置を設定
	/// </summary>
	public void SetClippingBoxColliderArea( Vector2 i_centerPosition, Vector3 i_size )
	{
		var			outline				= FindOutlineObject();
		var			pos					= outline.transform.localPosition;
		pos.x							= i_centerPosition.x;
		pos.y							= i_centerPosition.y;
		outline.transform.localPosition	= pos;

		BoxCollider	outlineBoxCollider	= outline.GetComponent<BoxCollider>();
		outlineBoxCollider.size				= i_size;
	}

	/// <summary>
	/// 表示領域のサイズを設定
	/// </summary>
	public void SetClippingSize( Vector2 i_size )
	{
		if( UIPanelScript != null )
		{
			var old			= UIPanelScript.clipRange;
			// Keeps the current center and replaces only the size.
			Vector4	clipper	= new Vector4( old.x, UIPanelScript.clipRange.y, i_size.x, i_size.y );
			UIPanelScript.clipRange = clipper;
		}
	}

	/// <summary>
	/// アイテムを追加
	/// </summary>
	public void AddItem( GameObject i_itemObject, bool i_clipResize = true )
	{
		if( UIPanelScript != null && uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.AddItem( i_itemObject, i_clipResize );
		}
	}

	/// <summary>
	/// アイテムを削除
	/// </summary>
	public void RemoveItem( GameObject i_itemObject, bool i_doDestroy = false, bool i_clipResize = true )
	{
		if( UIPanelScript != null && uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.RemoveItem( i_itemObject, i_doDestroy, i_clipResize );
		}
	}

	/// <summary>
	/// アイテムを削除
	/// </summary>
	public void RemoveItemWithReplace( GameObject i_itemObject, bool i_doDestroy = false, bool i_clipResize = true )
	{
		if( UIPanelScript != null && uiScrollItemViewScript != null )
		{
			// Replace mode also shifts the following items to close the gap.
			uiScrollItemViewScript.RemoveItem( i_itemObject, i_doDestroy, i_clipResize, true );
		}
	}

	/// <summary>
	/// 全アイテムを削除
	/// </summary>
	public void RemoveAllItems( bool i_doDestroy = false, bool i_clipResize = true )
	{
		if( UIPanelScript != null && uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.RemoveAllItems( i_doDestroy, i_clipResize );
		}
	}

	/// <summary>
	/// アイテム追加/削除時にドラッグの移動ボーダー値によらず強制にドラッグ不可能にしない
	/// </summary>
	public void IgnoreDragFitWhenAddRemoveItem( bool i_flag )
	{
		if( uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.IgnoreDragFitWhenAddRemoveItem = i_flag;
		}
	}

	/// <summary>
	/// スクロール可能マージンを設定する
	/// </summary>
	public void SetScrollFeasibleMargin(float i_margin)
	{
		if( uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.ScrollFeasibleMargin = i_margin;
		}
	}

	/// <summary>
	/// UIPanelを指定座標に移動する
	/// </summary>
	/// <param name="i_position">目的座標</param>
	public void MoveAbsolute(Vector3 i_position)
	{
		// The panel moves by minus the position while the clip center moves by plus the position,
		// so the clip window keeps its place on screen and shows the content around i_position.
		UIPanelScript.transform.localPosition = -i_position;

		var range = UIPanelScript.clipRange;
		var newRange = new UnityEngine.Vector4( i_position.x, i_position.y, range.z, range.w );
		UIPanelScript.clipRange = newRange;
	}

	/// <summary>
	/// 表示エリアをリサイズ
	/// スクロールエリアの長さをアイテム長さに合わせる
	/// </summary>
	public void ClipResize()
	{
		if( uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.ClipResize();
		}
	}

	public GameObject FindScrollListRoot()
	{
		// A name without slashes finds only a direct child.
		Transform tran = transform.Find( "ScrollList" );
		if( tran == null ) return null;

		return tran.gameObject;
	}

	/// <summary>
	/// スクロール範囲を表す透明なオブジェクドを検索
	/// </summary>
	public GameObject FindOutlineObject()
	{
		Transform tran = transform.Find( "Outline" );
		if( tran == null ) return null;

		return tran.gameObject;
	}

	/// <summary>
	/// スクロール可能な高さを算出
	/// </summary>
	public float CalculateScrollFeasibleHeight()
	{
		if( uiScrollItemViewScript != null )
		{
			return uiScrollItemViewScript.CalculateScrollFeasibleHeight();
		}

		return 0f;
	}

	public void ResizeItem( GameObject i_target )
	{
		if( uiScrollItemViewScript != null )
		{
			uiScrollItemViewScript.ResizeItem( i_target );
		}
	}
}
