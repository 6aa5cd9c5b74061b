/*
 * Drives a scroll bar made of a BG child that marks the track and a Bar child that slides down it,
 * and keeps the bar's offset as a rate in [0,1]. Callers size the track with SetRange, size the
 * bar with SetScrollBarFeasibleHeight and place it with UpdateBarPositionByRate; all three rely on
 * the children found in Awake. Press and drag handlers feed a state machine ticked in Update. A
 * press widens the bar, and after it is held for 0.2 seconds the bar enters dragging, where it
 * follows the last touch every frame and writes the rate back.
 */
using UnityEngine;


/// <summary>
/// スクロールバー（UIScrollVIew関連） class.
/// </summary>
[System.Serializable]
public class UIScrollViewBar : MonoBehaviour
{
	[SerializeField]
	private UIPanel uiPanel = null;
	/// <summary>
	/// Bar moves along y inside BG; both are found by name in Awake, and every sizing method reads
	/// their local y scale as their length.
	/// </summary>
	private GameObject barGameObject = null;
	private GameObject bgGameObject = null;
	private TimeKeeper timeKeeper = null;
	/// <summary>
	/// Every path that writes this clamps it; 0 puts the bar at local y 0, the top of its travel,
	/// and 1 puts it at the lowest position.
	/// </summary>
	private float rate = 0f;
	/// <summary>
	/// Captured in Awake so the idle state can undo the 1.5x width that the dragging states apply.
	/// </summary>
	private Vector3 defaultScale = Vector3.one;
	private StateMachine stateMachine = new StateMachine();
	
	
	//===================================================================
	/// <summary>
	/// get/set the value of rate [0,1].
	/// </summary>
	//===================================================================
	public float Rate
	{
		get { return Mathf.Clamp(rate, 0f, 1f); }
		set { rate = Mathf.Clamp(value, 0f, 1f); }
	}
	
	
	//===================================================================
	/// <summary>
	/// Awake.
	/// </summary>
	//===================================================================
	private void Awake()
	{
		barGameObject = UtilityFunction.findChildGameObject(this.transform, "Bar");
		bgGameObject = UtilityFunction.findChildGameObject(this.transform, "BG");
		timeKeeper = this.gameObject.GetComponent<TimeKeeper>();
		defaultScale = this.transform.localScale;
		stateMachine.SetState(State_Idle);
	}
	
	
	//===================================================================
	/// <summary>
	/// Update.
	/// </summary>
	//===================================================================
	private void Update()
	{
		stateMachine.Execute();
	}
	
	
	//===================================================================
	/// <summary>
	/// SetRange.
	/// </summary>
	/// <param name="i_top">I_top.</param>
	/// <param name="i_length">I_length.</param>
	//===================================================================
	public void SetRange(float i_top, float i_length)
	{
		// Does nothing while inactive, as do UpdateBarPositionByRate and UpdateScrollBarPosition,
		// so values passed while hidden are dropped rather than applied later.
		if(this.gameObject.activeSelf == false)
		{
			return;
		}

		this.transform.localPosition = new Vector3(
		this.transform.localPosition.x,
		i_top,
		this.transform.localPosition.z
		);
    
		this.bgGameObject.transform.SetScaleY(i_length);
	}


	//===================================================================
	/// <summary>
	/// Sets the scroll bar feasible height.
	/// </summary>
	/// <param name="i_range">.</param>
	//===================================================================
	public void SetScrollBarFeasibleHeight(float i_range)
	{
		var bgHeight = bgGameObject.transform.localScale.y;

		// This is the ratio of track plus scroll range to scroll range, floored at 1. Example: BG
		// height 100 and i_range 50 give 150/50 = 3, so the bar becomes 100 - 100/3 ≈ 66.7 long.
		var barScrollHeight = Mathf.Max(1f, 
			(bgHeight + i_range) / i_range
		);

		// A ratio of 1 or less leaves the bar as long as the whole track.
		if(barScrollHeight <= 1f)
		{
			this.barGameObject.transform.SetScaleY(
				bgHeight
			);
		}
		else
		{
			this.barGameObject.transform.SetScaleY(
				(bgHeight - (bgHeight / barScrollHeight))
			);
		}
	}
	
	
	//===================================================================
	/// <summary>
	/// UpdateBarPositionByRate.
	/// </summary>
	/// <param name="i_rate">I_rate.</param>
	//===================================================================
	public void UpdateBarPositionByRate(float i_rate)
	{
		if(this.gameObject.activeSelf == false)
		{
			return;
		}

		this.rate = Mathf.Clamp(i_rate, 0f, 1f);

		// The position is the negative travel length times i_rate. Example: BG 100 and bar 40 give
		// travel -60, so i_rate 0.5 puts the bar at y -30.
		this.barGameObject.transform.SetLocalPositionY(
			CalculateBarCanMoveLength() * i_rate
		);
	}
	
	
	//===================================================================
	/// <summary>
	/// UpdateScrollBarPosition.
	/// </summary>
	//===================================================================
	private void UpdateScrollBarPosition()
	{
		if(this.gameObject.activeSelf == false)
		{
			return;
		}

		var localPosition = this.barGameObject.transform.localPosition;

		var touchPosition = new Vector3(
			UICamera.lastTouchPosition.x,
			UICamera.lastTouchPosition.y,
			0f
		);

		// The last touch is turned into world space by the current UI camera, then into this
		// object's local space so it can be compared with the bar's local position.
		var touchPoint = UICamera.currentCamera.ScreenToWorldPoint(
			touchPosition
		);

		var ajustPoint = this.transform.InverseTransformPoint(
			touchPoint
		);

		var distance = Vector3.Distance(localPosition, ajustPoint);

		// Touches within 2 units of the bar's current position are ignored, which leaves both the
		// bar and the rate unchanged.
		if(distance < 2f)
		{
			return;
		}
		
		var barScale = this.barGameObject.transform.localScale;

		var yHalf = barScale.y / 2f;

		// The target is the touch y plus half the bar height, clamped between the travel length
		// and 0. Example: bar 40, travel -60 and a touch at y -30 give -10.
		localPosition.y = Mathf.Clamp(
			ajustPoint.y + yHalf, 
			this.CalculateBarCanMoveLength(), 
			0f
		);

		this.barGameObject.transform.localPosition = localPosition;
		
		var barMoveLength = this.CalculateBarCanMoveLength();

		// A travel of zero or more means the bar fills the track, so the rate is forced to 0
		// instead of dividing by it. Otherwise -10 / -60 gives a rate of about 0.17.
		if(barMoveLength >= 0f)
		{
			this.rate = 0f;
		}
		else
		{
			this.rate = localPosition.y / barMoveLength;
		}
	}
	
	
	//===================================================================
	/// <summary>
	/// CalculateBarCanMoveLength.
	/// </summary>
	/// <returns>The bar can move length.</returns>
	//===================================================================
	private float CalculateBarCanMoveLength()
	{
		var bgScale = bgGameObject.transform.localScale;

		// Negative distance from the top to the lowest bar position: BG 100 and bar 40 give -60.
		return -(bgScale.y - barGameObject.transform.localScale.y);
	}


	//===================================================================
	/// <summary>
	/// IsDraggingBar.
	/// </summary>
	//===================================================================
	public bool IsDraggingBar()
	{
		return stateMachine.IsSameState(State_DraggingBar);
	}
	
	
	private void RedirectedOnPress(bool i_isPress)
	{
		// A press while not already dragging starts the hold delay; a release, or a press that
		// arrives during a drag, returns to idle.
		if(i_isPress && 
			!stateMachine.IsSameState(State_DraggingBar))
		{
			stateMachine.SetState(State_DraggingTranslateInterval);
		}
		else
		{
			stateMachine.SetState(State_Idle);
		}
	}


	private void RedirectedOnDragStart()
	{
		// Starting a drag also enters the hold delay, unless the bar is already being dragged.
		if(!stateMachine.IsSameState(State_DraggingBar))
		{
			stateMachine.SetState(State_DraggingTranslateInterval);
		}
	}


	private void RedirectedOnDragEnd()
	{
		stateMachine.SetState(State_Idle);
	}
	
	
	//===================================================================
	/// <summary>
	/// State_Idle.
	/// </summary>
	//===================================================================
	private void State_Idle()
	{
		stateMachine.Begin = () => 
		{
			transform.localScale = defaultScale;
		};
	}
	
	
	//===================================================================
	/// <summary>
	/// State_DraggingTranslateInterval.
	/// </summary>
	//===================================================================
	private void State_DraggingTranslateInterval()
	{
		stateMachine.Begin = () => 
		{
			// Widens the bar to 1.5 times its default width and starts a 0.2-second timer. When
			// the limit is reached the state switches to dragging, and leaving early resets the
			// timer.
			const float scaleRate = 1.5f;
			this.transform.SetScaleX(defaultScale.x * scaleRate);
			this.timeKeeper.MeasureStart(0.2f);
		};
		
		stateMachine.Update = () => 
		{
			if(this.timeKeeper.IsTimeLimit())
			{
				stateMachine.SetState(State_DraggingBar);
			}
		};
		
		stateMachine.End = () => 
		{
			this.timeKeeper.MeasureReset();
		};
	}
	
	
	//===================================================================
	/// <summary>
	/// State_DraggingBar.
	/// </summary>
	//===================================================================
	private void State_DraggingBar()
	{
		stateMachine.Begin = () => 
		{
			// Tracks the touch on entry and then every frame, until a release or drag end returns
			// to idle and restores the scale.
			UpdateScrollBarPosition();
		};
		
		stateMachine.Update = () => 
		{
			UpdateScrollBarPosition();
		};
	}
}
