/*
 * A horizontal tab strip inside a clipped scroll panel, with left and right arrows that scroll it
 * by arrowsScrollValue. Each frame, Update measures how far the panel has moved from its starting
 * position and shows each arrow only while there is room to scroll that way; dragging is turned
 * off when neither arrow is shown. Arrow presses and FocusToTab both scroll through
 * AutoMoveScroll. It runs one coroutine at a time, which steps the panel each frame and then snaps
 * the panel and its clip range to the target.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class UIHorizontalScrollTab : UITab
{
	private const float DefaultScrollTimeOnSideArrow = 0.1f;
	private const float ThresholdSideArrowActivating = 0.1f;

	[SerializeField]
	private float arrowsScrollValue = 320f;
	[SerializeField]
	private UIPanel scrollViewPanel = null;
	[SerializeField]
	private UIDraggablePanel tabButtonsScrollDraggable = null;
	[SerializeField]
	private UIButtonMessage leftArrowButtonMessage = null;
	[SerializeField]
	private UIButtonMessage rightArrowButtonMessage = null;



	public float ScrollTimeOnSideArrow { get; set; }



	private TransformExtension.TransformValues defaultScrollViewTransformValues = null;

	private TimeKeeper timeKeeper = null;

	private Coroutine autoMoveScrollRoutine = null;

	protected override void Awake()
	{
		base.Awake();
		ScrollTimeOnSideArrow = DefaultScrollTimeOnSideArrow;

		timeKeeper = gameObject.AddComponent<TimeKeeper>();

		// The starting transform is captured once and later used as the zero point for scroll
		// length and clipping.
		if(scrollViewPanel != null && defaultScrollViewTransformValues == null)
			defaultScrollViewTransformValues = scrollViewPanel.transform.ToCopyValues();

		AdjustPanelToBackground();

		UtilityNGUI.SetButtonMessageEvent(leftArrowButtonMessage.gameObject,  this.gameObject, OnPushButtonLeftArrow, UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(rightArrowButtonMessage.gameObject, this.gameObject, OnPushButtonRightArrow, UIButtonMessage.Trigger.OnClick);
	}

	protected override void Update()
	{
		base.Update();

		float scrollMoveLength = CalculateScrollMoveLengthFromBasePosition();
		ActivateSwitchingSideArrow(leftArrowButtonMessage.gameObject, scrollMoveLength);
		// The right arrow gets the remaining distance: the scrollable width minus the length
		// already scrolled.
		ActivateSwitchingSideArrow(rightArrowButtonMessage.gameObject, CalculateScrollAbleWidth() - scrollMoveLength);

		tabButtonsScrollDraggable.enabled = leftArrowButtonMessage.gameObject.activeSelf || rightArrowButtonMessage.gameObject.activeSelf;
	}



	public void ResetScrollTimeOnSideArrow()
	{
		ScrollTimeOnSideArrow = DefaultScrollTimeOnSideArrow;
	}


	public void FocusPush(int i_index, float i_focusTime = 0f)
	{
		Push(i_index);
		FocusToTab(i_index, i_focusTime);
	}

	public void FocusToTab(int i_index, float i_time)
	{
		if(tabButtons.ElementAtOrDefault(i_index) == null)
			return;

		// Nothing to scroll when all tabs fit inside one item width.
		if(CalculateScrollAbleWidth() <= 0f)
			return;

		// Sums the widths of the tabs before i_index, giving that tab's left offset; e.g. widths
		// 100, 120, 80 with index 2 give 220. Subtracting the panel's current |x| leaves the extra
		// distance, which is negated because scrolling right moves the panel left.
		var indexItemWidthList = tabButtons.Where((x, index) => index < i_index).Select(x => x.Size.x).ToList();

		var moveWidth = indexItemWidthList.Sum();
		var toMovePos = moveWidth - Mathf.Abs(scrollViewPanel.transform.localPosition.x);

		AutoMoveScroll(-toMovePos, i_time);
	}

	private void ActivateSwitchingSideArrow(GameObject i_sideArrowObject, float i_length)
	{
		// Hides the arrow at 0.1 or less and shows it at 0.1 or more, and only calls SetActive
		// when the state would change.
		if (ThresholdSideArrowActivating >= i_length && i_sideArrowObject.activeSelf)
			i_sideArrowObject.SetActive(false);
		else if(ThresholdSideArrowActivating <= i_length && i_sideArrowObject.activeSelf == false)
			i_sideArrowObject.SetActive(true);
	}

	protected override void FormatingTabButtonSprite(GameObject o_tabButtonObject, UISprite o_sprite)
	{
	}
	
	private void AdjustPanelToBackground()
	{

		if (scrollViewPanel == null)
			return;
		scrollViewPanel.clipping = UIDrawCall.Clipping.AlphaClip;

		Vector2 itemSize = Vector2.zero, itemNum = Vector2.zero;
		CalculateItemSize(ref itemSize, ref itemNum);
		var defaultLocalPos	= (Vector2)defaultScrollViewTransformValues.localPosition;

		var allItemSize	= new Vector2(itemSize.x * itemNum.x, itemSize.y * itemNum.y);
		// Clip size is one item. With item 100x40, count 3x1 and default position (0,0), the total
		// is 300x40 and the clip centre is (350, 20).
		var offset = new Vector2(itemSize.x/2 + allItemSize.x, -itemSize.y/2 + allItemSize.y) - defaultLocalPos;
		scrollViewPanel.clipRange = new Vector4 (offset.x, offset.y, itemSize.x, itemSize.y);
	}

	private void OnPushButtonLeftArrow()
	{
		// A positive move shifts the panel right, bringing earlier tabs into view.
		AutoMoveScroll(arrowsScrollValue, ScrollTimeOnSideArrow);
	}

	private void OnPushButtonRightArrow()
	{
		AutoMoveScroll(-arrowsScrollValue, ScrollTimeOnSideArrow);
	}

	public void AutoMoveScroll(float i_moveValue,  float i_scrollMoveTime)
	{
		// Stopping the running scroll first keeps two coroutines from stacking their steps.
		if(autoMoveScrollRoutine != null)
			StopCoroutine(autoMoveScrollRoutine);

		autoMoveScrollRoutine = StartCoroutine(AutoMoveScrollProcess(i_moveValue, i_scrollMoveTime));
	}

	private float CalculateScrollMoveLengthFromBasePosition()
	{
		var length = defaultScrollViewTransformValues.localPosition.x - scrollViewPanel.transform.localPosition.x;

		// Clamped to 0..tabButtonsTolalWidth, so dragging past the start reads as 0.
		return Mathf.Clamp(length, 0, tabButtonsTolalWidth);
	}

	private float CalculateScrollAbleWidth()
	{
		// Total tab width minus one visible item width, never below 0; e.g. 900 - 320 = 580.
		return Mathf.Max(tabButtonsTolalWidth - ItemSize.x, 0f);
	}

	private IEnumerator AutoMoveScrollProcess(float i_moveValue, float i_time)
	{
		float targetPositionX = tabButtonsScrollDraggable.panel.transform.localPosition.x + i_moveValue;

		// Splits the move assuming 30 frames per second; e.g. 320 over 0.1 s is 3 steps of about
		// 106.7. A time of 0 or less makes the step the whole move.
		float frames = i_time <= 0f ? 1.0f : i_time * 30f;
		float value	 = i_moveValue / frames;

		timeKeeper.MeasureStart(i_time, true, null);
		while(timeKeeper.IsTimeLimit() == false)
		{
			tabButtonsScrollDraggable.MoveRelative(new Vector2(value, 0.0f));
			tabButtonsScrollDraggable.RestrictWithinBounds(true);

			yield return null;
		}

		// Snaps to the exact target because the timed steps and RestrictWithinBounds need not add
		// up to it. The clip x is set to minus the position so the visible area stays aligned.
		tabButtonsScrollDraggable.panel.transform.SetLocalPositionX(targetPositionX);

		var clipRange = tabButtonsScrollDraggable.panel.clipRange;
		clipRange.x = -targetPositionX;
		tabButtonsScrollDraggable.panel.clipRange = clipRange;

		tabButtonsScrollDraggable.RestrictWithinBounds(true);
	}
}
