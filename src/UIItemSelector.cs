/*
 * Turns the items added to a scroll view into a single-choice selector. AddItem wires each item's
 * UIButtonMessage children to OnSelectedItem, which records the chosen item, raises the selection
 * event with its list index and moves a selection mark onto it. The mark is moved by the
 * BezierTransformer on the same object, which Awake configures and which starts with the mark
 * hidden. DeselectItem hides the mark and raises the deselection event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIオブジェクト選択
/// </summary>
[RequireComponent(typeof(BezierTransformer))]
public class UIItemSelector : MonoBehaviour
{
    /// <summary>
    /// 見た目の種類
    /// </summary>
    public UIScrollItemView.ItemAlignType ItemAlign { set { itemView.ItemAlign = value; } }

	/// <summary>
	/// スクロールビュー(アイテム群)
	/// </summary>
	[SerializeField]
	private UIScrollView itemView;

	/// <summary>
	/// スクロールの方向
	/// </summary>
	public UIScrollItemView.ScrollDirectionType ScrollDirection { set { itemView.ScrollDirection = value; } }

	/// <summary>
	/// 選択することしかできなくする(他で任意に選択解除する必要あり)
	/// </summary>
	public bool EnableNonSelect { set { enableNonSelect = value; } }
	private bool enableNonSelect;

	/// <summary>
	/// 同じアイテムを選択したら選択解除可能にするか
	/// </summary>
	[SerializeField]
	private bool enableSameSelectToDeselect;

    /// <summary>
    /// 選択出来ているかどうか
    /// </summary>
    public bool IsSelected { get { return selectedItem != null; } }

    /// <summary>
    /// 選択マーク
    /// </summary>
    [SerializeField]
    private Transform selectMarkTransform;

	/// <summary>
	/// 選択マーク - オフセット
	/// </summary>
	[SerializeField]
	private Vector3 markOffset = Vector3.zero;

	/// <summary>
	/// 選択マーク - 移動時間
	/// </summary>
	[SerializeField]
	private float markSelectMoveTime = 0.1f;

    /// <summary>
    /// 選択したときに取得できるイベント
    /// </summary>
    public event Action<GameObject, int> OnSelectedEvent
    {
        add { onSelectedEvent += value; }
        remove { onSelectedEvent -= value; }
    }
    private event Action<GameObject, int> onSelectedEvent;

    /// <summary>
    /// 未選択になったら取得できるイベント
    /// </summary>
    public event Action OnDeselectedEvent
    {
        add { onDeselectedEvent += value; }
        remove { onDeselectedEvent -= value; }
    }
    private event Action onDeselectedEvent;
	
	//詳細 選択可能なオブジェクトリスト(スクロールビューにも登録されている)
	private List<GameObject> selectableItemList = new List<GameObject>();

	//詳細 現在選択しているアイテムオブジェクト
	private GameObject selectedItem;

	//詳細 選択マーク遷移
	private BezierTransformer transformer;

	/// <summary>
	/// アイテム追加
	/// </summary>
	/// <param name="i_item"></param>
	/// <param name="i_addedCallback"></param>
	public void AddItem(GameObject i_item, Action<GameObject> i_addedCallback = null)
	{
		List<UIButtonMessage> buttonMessageList = UtilityFunction.findInChildren<UIButtonMessage>(i_item, false);
		// An item with no UIButtonMessage child is dropped entirely: it is not added to the view
		// or the list, and the callback is not invoked.
		if (buttonMessageList == null || buttonMessageList.Count <= 0)		return;

		//Buttonに対して、タップ時アイテム選択用Buttonにするためのイベント登録。
		buttonMessageList.ForEach(x => {
			UtilityNGUI.SetButtonMessageEvent(x.gameObject, this.gameObject, OnSelectedItem, UIButtonMessage.Trigger.OnClick);
		});

		//スクロール可能なビューに追加
		this.itemView.AddItem(i_item, false);

		//選択可能なオブジェクト
		this.selectableItemList.Add(i_item);
        if (i_addedCallback != null)    i_addedCallback(i_item);
	}

	/// <summary>
	/// アイテム選択
	/// </summary>
	/// <param name="i_index"></param>
	public void SelectItem(int i_index)
	{
		//indexがリストの範囲外だったら何もしない
		if (i_index < 0 || i_index >= this.selectableItemList.Count)	return;

		// The index is a position in selectableItemList, which follows the order of AddItem calls
		// since the last RemoveAllItems.
		this.OnSelectedItem(this.selectableItemList[i_index]);
	}

    /// <summary>
    /// アイテム選択を解除させる
    /// </summary>
    public void DeselectItem()
    {
        if (selectedItem == null)   return;

        ActivateSelectMark(false);
        this.selectedItem = null;

        // Because of the early return above, this event fires only when an item was actually
        // selected.
        if (onDeselectedEvent != null)    onDeselectedEvent();
    }

	/// <summary>
	/// オブジェクトを選択したときにコールされる関数
	/// </summary>
	/// <param name="i_item"></param>
	private void OnSelectedItem(GameObject i_item)
	{
		// Picking the current item again deselects it only when enableSameSelectToDeselect is set;
		// otherwise selection runs again and the event fires again.
		if (this.selectedItem == i_item && this.enableSameSelectToDeselect)
		{
            this.DeselectItem();
			return;
		}
		
		//マークの移動
		if (this.selectMarkTransform != null)
		{
            ActivateSelectMark(true);

			// markOffset is read in the UIRoot's local space, or in the item's own space when no
			// UIRoot is found above it.
			UIRoot uiRoot = UtilityFunction.findInParents<UIRoot>(i_item.transform);
			Transform uiRootTransform = uiRoot == null ? i_item.transform : uiRoot.transform;

			//マーク移動遷移アップデート
			Vector3 markOffsetWorldPos = uiRootTransform.TransformPoint(this.markOffset);

			Vector3 pointBeg = this.transformer.transformTarget.position;
			// With a UIRoot at the origin, unit scale and no rotation, an offset of (0,10,0) puts
			// the mark 10 units above the item.
			Vector3 pointEnd = i_item.transform.position + markOffsetWorldPos;

			// The control point equals the start point on both axes, so the quadratic curve eases
			// straight toward the end; z is not set here.
			this.transformer.pointX.point_0 = pointBeg.x;
			this.transformer.pointX.point_1 = pointBeg.x;
			this.transformer.pointX.point_2 = pointEnd.x;

			this.transformer.pointY.point_0 = pointBeg.y;
			this.transformer.pointY.point_1 = pointBeg.y;
			this.transformer.pointY.point_2 = pointEnd.y;

			// selectedItem still holds the previous choice at this point. The first selection, and
			// any selection after a deselect, makes the mark jump in zero time, while a change
			// between items animates over markSelectMoveTime.
			var transformTime = selectedItem != null ? markSelectMoveTime : 0.0f;
			this.transformer.StartTransform(transformTime);
		}

		if (onSelectedEvent != null)
		{
			// FindIndex yields -1 when the item is no longer in the list.
			int indexOf = this.selectableItemList.FindIndex(x => x == i_item);
			onSelectedEvent(i_item, indexOf);
		}

		// This is set after the event, so handlers that read IsSelected see the state from before
		// this selection.
		this.selectedItem = i_item;
	}

	/// <summary>
	/// マーク表示状態を切り替える
	/// </summary>
	/// <param name="i_activate"></param>
	private void ActivateSelectMark(bool i_activate)
	{
		if ( this.selectMarkTransform == null )  return;
		this.selectMarkTransform.gameObject.SetActivateSafety( i_activate );
	}

	private void Awake()
	{
		// RequireComponent guarantees that this lookup finds a transformer.
		this.transformer = this.GetComponent<BezierTransformer>();
		this.transformer.transformTarget = this.selectMarkTransform;
		this.transformer.transformType = BezierTransformer.TRANSFORM_TYPE.WORLD_POSITION;
		this.transformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;
		this.transformer.autoStart = false;
		this.transformer.directionType = BezierTransformer.DIRECTION_TYPE.DIRECTION_BEG;

		//選択マークの表示状態非表示にしておく
		this.ActivateSelectMark( false );
	}

    public void RemoveAllItems(bool i_doDestroy = false, bool i_clipResize = true)
    {
        this.itemView.RemoveAllItems(i_doDestroy, i_clipResize);
        // Replacing the list restarts the indices for later AddItem calls at 0.
        this.selectableItemList = new List<GameObject>();
    }
}
