/*
 * Stacks item objects end to end along one axis inside a clipped, draggable panel, and sizes the
 * clip range to their total length. scrollHeight is that running length: it is the sum of y sizes
 * for Vertical and x sizes for Horizon. AddItem places each item at the current length and then
 * adds its size, RemoveItem subtracts it, and ResizeItem re-sums it. scrollFeasibleHeight is how
 * far that length plus a margin exceeds the view area. ClipResize turns both values into the panel
 * clip range, clears drag momentum, updates drag-if-fits and refreshes each item's widgets.
 * itemList keeps the items in insertion order along with the size recorded for each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// スクロールアイテム表示
/// </summary>
[ExecuteInEditMode]
[RequireComponent( typeof( UIPanel ) )]
[RequireComponent( typeof( UIDraggablePanel ) )]
public class UIScrollItemView : MonoBehaviour
{
	public enum ItemAlignType
	{
		Vertical,
		Horizon,
		Nothing,
	}

	public enum ScrollDirectionType
	{
		Vertical,
		Horizon,
		Both,
	}

	/// <summary>
	/// Pairs an object with the size it had when it was added or last resized; ResizeItem compares
	/// the current size against this one.
	/// </summary>
	public class Item
	{
		public Item( GameObject i_object, Vector2 i_size )
		{
			Object = i_object;
			Size   = i_size;
		}

		public GameObject Object
		{
			get;
			private set;
		}

		public Vector2 Size
		{
			get;
			set;
		}
	}

	public float ScrollHeight
	{
		get { return scrollHeight; }
		private set { scrollHeight = value; }
	}

	public float Top
	{
		get { return top; }
		set { top = value; }
	}

	public float ViewAreaHeight
	{
		get { return viewAreaHeight; }
		set { viewAreaHeight = value; }
	}

	public bool IgnoreDragFitWhenAddRemoveItem
	{
		set { ignoreDragFitWhenAddRemoveItem = value; }
	}

	public float ScrollFeasibleMargin
	{
		get { return scrollFeasibleMargin; }
		set
		{
			scrollFeasibleMargin = value;
			// Changing the margin recomputes the scrollable excess and reclips at once.
			scrollFeasibleHeight = CalculateScrollFeasibleHeight();
			ClipResize();
		}
	}

	public ItemAlignType ItemAlign
	{
		set
		{
			// The objects are copied first because RemoveAllItems empties itemList. Each removal
			// deactivates and reparents its object, and AddItem then reactivates it and lays it
			// out again under the new alignment. With Nothing, AddItem positions no item and adds
			// nothing to the length.
			System.Collections.Generic.List<GameObject>	itemObjects = new System.Collections.Generic.List<GameObject>( itemList.Select( x => x.Object ) );
			RemoveAllItems();

			itemAlign = value;
			foreach( var itemObj in itemObjects )
			{
				AddItem( itemObj );
			}
		}
	}

	public ScrollDirectionType ScrollDirection
	{
		set { ApplyScrollDirection( value ); }
	}

	public UIDraggablePanel DraggablePanel
	{
		get { return uiDraggablePanel; }
	}

	private System.Collections.Generic.List<Item> itemList = new List<Item>();
	private UIPanel uiPanel = null;
	private UIDraggablePanel uiDraggablePanel = null;

	/// <summary>表示領域の高さ(top , bottom)</summary>
	private float scrollHeight	= 0;
	private float top			= 0;
	private float viewAreaHeight= 0;

	private float scrollFeasibleHeight = 0;
	private float scrollFeasibleMargin = 0f;
	private Vector2 clipRangeCenterBase = Vector2.zero;

	/// <summary>アイテム追加/削除時にドラッグの移動ボーダー値によらず強制にドラッグ不可能にしない</summary>
	[SerializeField]
	private bool				ignoreDragFitWhenAddRemoveItem	= false;
	[SerializeField]
	private ItemAlignType		itemAlign						= ItemAlignType.Vertical;
	[SerializeField]
	private ScrollDirectionType	scrollDirection					= ScrollDirectionType.Vertical;

	private void Awake()
	{
		uiPanel         = gameObject.GetComponent<UIPanel>();
		uiDraggablePanel= gameObject.GetComponent<UIDraggablePanel>();

		ApplyScrollDirection( scrollDirection );

		// With Nothing alignment, ViewAreaHeight stays 0. NGUI clipRange holds the center in x,y
		// and the size in z,w.
		switch(itemAlign)
		{
			case ItemAlignType.Vertical:
				ViewAreaHeight = uiPanel.clipRange.w;
				break;
			case ItemAlignType.Horizon:
				ViewAreaHeight = uiPanel.clipRange.z;
				break;
		}
	}

	private void OnDestroy()
	{
		itemList.Clear();
	}

	/// <summary>
	/// ドラッグエフェクトを設定する
	/// </summary>
	public void SetDragEffect( UIDraggablePanel.DragEffect i_dragEffect )
	{
		if( uiDraggablePanel != null )
		{
			uiDraggablePanel.dragEffect = i_dragEffect;
		}
	}

	/// <summary>
	/// ドラッグの有効無効を設定
	/// </summary>
	public void EnableDrag( bool i_enable )
	{
		if( uiDraggablePanel != null )
		{
			uiDraggablePanel.enabled = i_enable;
		}
	}

	/// <summary>
	/// アイテムを追加
	/// </summary>
	public void AddItem( GameObject i_itemObject, bool i_clipResize = true )
	{
		if( uiPanel == null || i_itemObject == null )
		{
			return;
		}

		// Reactivates objects that an earlier RemoveItem call deactivated.
		i_itemObject.SetActive( true );

		// アイテムをリストに追加
		i_itemObject.transform.SetParentNormalize( transform );

		UIScrollItem	itemScript = i_itemObject.GetComponent<UIScrollItem>();
		// A script added here finds its ParentView in its own Start; an existing script is pointed
		// at the view now.
		if( itemScript == null ) itemScript = i_itemObject.AddComponent<UIScrollItem>();
		else itemScript.ParentView = UtilityFunction.findInParents<UIScrollView>( transform );
		Vector2 size = itemScript.ItemSize;

		switch( itemAlign )
		{
		case ItemAlignType.Vertical:
			// Vertical items grow downward. Example: the first item, 100 tall, goes at y 0 and the
			// length becomes 100; the next goes at y -100 and the length becomes 200. Horizon
			// items grow toward +x instead.
			i_itemObject.transform.localPosition = new Vector3( 0f, -scrollHeight, 0f );
			scrollHeight += size.y;
			break;
		case ItemAlignType.Horizon:
			i_itemObject.transform.localPosition = new Vector3( scrollHeight, 0f, 0f );
			scrollHeight += size.x;
			break;
		}

		// Recomputed even when clipping is deferred, so a later ClipResize uses the current value.
		scrollFeasibleHeight = CalculateScrollFeasibleHeight();
		if( i_clipResize )
		{
			ClipResize();
		}

		// The item joins the list after ClipResize, so it is not among the items whose widgets
		// that call switches.
		itemList.Add( new Item( i_itemObject, size ) );
	}

	/// <summary>
	/// アイテムのリサイズに合わせて表示整形を行う。
	/// </summary>
	/// <param name="i_target">リサイズ対象</param>
	public void ResizeItem( GameObject i_target )
	{
		// An object that is not in the list is ignored.
		Item	targetItem	= itemList.Find( x => x.Object == i_target );
		if( targetItem == null )
		{
			return;
		}

		UIScrollItem	script	= targetItem.Object.GetComponent<UIScrollItem>();
		var 	newSize		= script.ItemSize;
		// Example: an item recorded as 100x80 that now measures 100x120 gives a difference of
		// (0,40).
		var 	diffSize	= newSize - targetItem.Size;
		targetItem.Size		= newSize;

		float	sumSize		= 0;
		switch( itemAlign )
		{
			case ItemAlignType.Vertical:
				sumSize		= itemList.Select( x => x.Size.y ).Sum( x => x );
				break;

			case ItemAlignType.Horizon:
				sumSize		= itemList.Select( x => x.Size.x ).Sum( x => x );
				break;
		}

		// 全体のアイテムサイズに差異がある場合は、全アイテムを作りなおす(再配置パターン)
		if( Mathf.Abs( sumSize - scrollHeight ) > 0.01f )
		{
			var	fullItemObjectList	= itemList.Select( x => x.Object ).ToList();

			// With fewer than two items nothing can be moved; the length follows the item, and the
			// drag offset below is left unchanged.
			if( fullItemObjectList.Count < 2 )
			{
				scrollHeight = sumSize;
				return;
			}

			for( int i = 0 ; i < fullItemObjectList.Count - 1 ; i++ )
			{
				var		itemObject	= fullItemObjectList[ i + 0 ];
				if( itemAlign == ItemAlignType.Horizon )
				{
					float	nextX		= itemObject.transform.localPosition.x + itemObject.GetComponent<UIScrollItem>().ItemSize.x;
					fullItemObjectList[ i + 1 ].transform.SetLocalPositionX( nextX );
					continue;
				}
				float	nextY		= itemObject.transform.localPosition.y - itemObject.GetComponent<UIScrollItem>().ItemSize.y;
				fullItemObjectList[ i + 1 ].transform.SetLocalPositionY( nextY );
			}
		}

		scrollHeight = sumSize;
		// The panel is shifted by the full size difference on both axes.
		uiDraggablePanel.MoveRelative( diffSize );
	}

	/// <summary>
	/// アイテムを削除
	/// </summary>
	public void RemoveItem( GameObject i_itemObject, bool i_doDestroy = false, bool i_clipResize = true, bool i_replace = false )
	{
		// Objects that are not in the list are ignored.
		if( uiPanel == null || i_itemObject == null || itemList.Find( x => x.Object == i_itemObject ) == null )
		{
			return;
		}

		// 下アイテムがあれば、つめあげる
		System.Collections.Generic.List<GameObject>	itemObjects		= itemList.Select( x => x.Object ).ToList();
		int		 removeItemIndex= itemObjects.FindIndex( x => x == i_itemObject );
		// This list is filled only in replace mode. It also includes the removed item itself,
		// which is moved before it is detached. Without replace, the following items keep their
		// positions and leave a gap.
		System.Collections.Generic.List<GameObject>	downItemObjects	= !i_replace ? new System.Collections.Generic.List<GameObject>() : itemObjects.Where( ( x, index ) => index >= removeItemIndex ).ToList();

		UIScrollItem	scrollItem	= i_itemObject.GetComponent<UIScrollItem>();
		// An object without a UIScrollItem only loses its list entry; the length and the clip stay
		// unchanged.
		if( scrollItem != null )
		{
			switch( itemAlign )
			{
				case ItemAlignType.Vertical:
					// Uses the current ItemSize, not the recorded Item.Size. Example: removing a
					// 100-tall item in replace mode raises every following item by 100.
					scrollHeight -= scrollItem.ItemSize.y;
					foreach( var downItemObject in downItemObjects )
					{
						downItemObject.transform.AddLocalPositionY( scrollItem.ItemSize.y );
					}
					break;

				case ItemAlignType.Horizon:
					scrollHeight -= scrollItem.ItemSize.x;
					foreach( var downItemObject in downItemObjects )
					{
						downItemObject.transform.AddLocalPositionX( -scrollItem.ItemSize.x );
					}
					break;
			}

			scrollFeasibleHeight = CalculateScrollFeasibleHeight();
			if( i_clipResize )
			{
				ClipResize();
			}
		}

		itemList.RemoveAt( removeItemIndex );
		if( i_doDestroy == false )
		{
			// A kept object moves to this view's parent and is deactivated, so AddItem can take it
			// back later.
			i_itemObject.transform.SetParent( transform.parent );
			i_itemObject.SetActive( false );
		}
		else
		{
			GameObject.Destroy( i_itemObject );
		}
	}

	/// <summary>
	/// 全アイテムを削除
	/// </summary>
	public void RemoveAllItems( bool i_doDestroy = false, bool i_clipResize = true )
	{
		if( itemList == null ) return;

		// Walks backwards so that RemoveAt never shifts an entry that has not been visited yet;
		// items are not moved, since replace mode is off.
		for( int i = itemList.Count - 1; i >= 0; i-- )
		{
			RemoveItem( itemList[ i ].Object, i_doDestroy, i_clipResize );
		}
	}

	/// <summary>
	/// 表示エリアをリサイズ
	/// またスクロールサイズに応じたドラッグ可能設定も行う
	/// </summary>
	public void ClipResize()
	{
		Vector4 newClipRange = Vector4.zero;
		switch( itemAlign )
		{
			case ItemAlignType.Vertical:
				float zRange = uiPanel.clipRange.z;
				// Example: a length of 1000 with a view of 600 and no margin gives an excess of
				// 400, a clip height of 1400 and a center y of -500+200 = -300. Horizon mirrors
				// this on x with a center of L/2 - F/2.
				newClipRange = new Vector4( 0f, -scrollHeight / 2f + scrollFeasibleHeight / 2f, zRange, scrollHeight + scrollFeasibleHeight );
				break;

			case ItemAlignType.Horizon:
				float wRange = uiPanel.clipRange.w;
				newClipRange = new Vector4( scrollHeight / 2f - scrollFeasibleHeight / 2f, 0f, scrollHeight + scrollFeasibleHeight, wRange );
				break;
		}

		// Puts the panel back at (0, top, 0), which discards any offset left by dragging.
		uiPanel.cachedTransform.localPosition	= new Vector3( 0f, top, 0f );
		uiPanel.clipRange						= newClipRange;
		clipRangeCenterBase						= new Vector2( newClipRange.x, newClipRange.y );

		ResetDragMomentum();
		if( uiDraggablePanel.dragEffect == UIDraggablePanel.DragEffect.MomentumAndSpring )
		{
			// For MomentumAndSpring, a spring is started toward the position just reset.
			SpringPanel.Begin( uiDraggablePanel.panel.gameObject, uiPanel.cachedTransform.localPosition, 0 );
		}

		if( ignoreDragFitWhenAddRemoveItem == false )
		{
			// Dragging is disabled when the content fits, that is when the excess is 0, unless the
			// ignore flag is set.
			uiDraggablePanel.disableDragIfFits = ( scrollFeasibleHeight <= 0 );
		}

		// ドラッグ状態に応じたアクティブ非アクティブ切り替えを行う
		{
			var	itemScriptList = itemList.Select( x => x.Object.GetComponent<UIScrollItem>() ).ToList();
			foreach( var script in itemScriptList )
			{
				if( script == null )
				{
					continue;
				}

				script.SwitchWidgetsEnableOnScreenOut();
			}

			//アイテム追加時に出現しないアイテムが出る不具合が起きてしまうので、強制的にrefresh
			//強制的なrefreshのため、ソース位置移動は禁
			uiPanel.Refresh();
		}
	}

	/// <summary>
	/// スクロール可能な高さを計算する
	/// </summary>
	public float CalculateScrollFeasibleHeight()
	{
		// Example: a length of 300, a margin of 50 and a view of 600 give -250, which is clamped
		// to 0.
		float scrollFeasibleHeight = scrollHeight + scrollFeasibleMargin - viewAreaHeight;
		if( scrollFeasibleHeight < 0 )
		{
			scrollFeasibleHeight = 0;
		}

		return scrollFeasibleHeight;
	}

	/// <summary>
	/// ドラッグモーメントを初期化する
	/// </summary>
	public void ResetDragMomentum()
	{
		uiDraggablePanel.currentMomentum = Vector3.zero; // ドラッグモーメントをゼロで処理し、スナップを抑止
	}

	/// <summary>
	/// スクロール方向を適用
	/// </summary>
	/// <param name="i_direction"></param>
	private void ApplyScrollDirection( ScrollDirectionType i_direction )
	{
		// Stored even when the draggable panel is not cached yet, so Awake can apply the stored
		// value later.
		scrollDirection = i_direction;

		if( uiDraggablePanel == null )
		{
			return;
		}

		switch(scrollDirection)
		{
			case ScrollDirectionType.Vertical:
				// A scale component of 0 blocks dragging on that axis, so Vertical drags only
				// along y.
				uiDraggablePanel.scale = new Vector3( 0f, 1f, 0f );
				break;

			case ScrollDirectionType.Horizon:
				uiDraggablePanel.scale = new Vector3( 1f, 0f, 0f );
				break;

			case ScrollDirectionType.Both:
				uiDraggablePanel.scale = new Vector3( 1f, 1f, 0f );
				break;
		}
	}
}
