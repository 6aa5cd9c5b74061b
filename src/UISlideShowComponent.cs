/*
 * Auto-advances a UIScrollComponent on the same object one page every timerInterval seconds,
 * wrapping to the first page after the last. Each frame it plays its own tween, then counts time,
 * then reads the scroll component's isTouching flag. A touch stops the timer and resets it to
 * zero. Tweens come from the scroll component's tween(), which clears that component's own tween,
 * so this component alone drives automatic page moves.
 */
using UnityEngine;
using System.Collections;

public class UISlideShowComponent : MonoBehaviour
{
	public float timerInterval = 5f;
	
	private float timerValue = 0;
	private bool runTimer = true;
	
	private Hashtable tweenData;
	private UIScrollComponent scrollComponent;
	private Transform scrollObject;
	
	void Start()
	{
		this.scrollObject = gameObject.transform.Find("scrollObject");
		// Starts with the strip at world x 0, the first page.
		this.scrollObject.transform.position = new Vector3(0, this.scrollObject.transform.position.y, this.scrollObject.transform.position.z);
		this.scrollComponent = gameObject.GetComponent<UIScrollComponent>();
		
		if(this.scrollComponent == null)
		{
			// Adds a scroll component when none exists, so the pager always has touch handling.
			this.scrollComponent = gameObject.AddComponent<UIScrollComponent>();
		}
	}
	
	void Update()
	{
		this.updateTween();
		this.countTimer();
		this.detectTouchEvents();
	}
	
	void OnDestroy()
	{
		// The scroll component is destroyed together with this one, including one it did not add.
		Destroy(scrollComponent);
	}
	
	private void detectTouchEvents()
	{
		if(this.scrollComponent.isTouching)
		{
			this.runTimer = false;
			// Resetting here gives a full interval after release before the next automatic move.
			this.timerValue = 0;
		}
		else if(!this.scrollComponent.isTouching)
		{
			this.runTimer = true;
		}
	}
	
	private void countTimer()
	{
		if(this.runTimer)
		{
			// Counts real elapsed time, so the interval holds at any frame rate.
			this.timerValue += Time.deltaTime;
			
			if(this.timerValue >= this.timerInterval)
			{
				this.timerValue = 0;
				
				this.scrollComponent.scrollIndex++;
				
				// Wraps around: with 3 children, index 2 goes to 3 and back to 0.
				if(this.scrollComponent.scrollIndex >= this.scrollObject.transform.childCount)
				{
					this.scrollComponent.scrollIndex = 0;
				}
				
				tweenData = this.scrollComponent.tween(this.scrollComponent.transitionSpeed, -this.scrollObject.transform.localPosition.x, this.scrollComponent.scrollIndex * this.scrollComponent.transitionDistance);
			}
		}	
	}
	
	private void updateTween()
	{
		if(this.tweenData != null)
		{
			// Same stepping as UIScrollComponent: one precomputed value per frame, cleared after
			// the last.
			if((int)this.tweenData["valueIndex"] == ((float[])this.tweenData["values"]).Length)
			{
				this.tweenData = null;
			}
		}
		
		if(this.tweenData != null)
		{
			float[] values = (float[])this.tweenData["values"];
			float newValue = (float)values[(int)this.tweenData["valueIndex"]];

			this.scrollObject.transform.localPosition = new Vector3(-newValue, this.scrollObject.transform.localPosition.y, this.scrollObject.transform.localPosition.z);
			this.tweenData["valueIndex"] = (int)this.tweenData["valueIndex"] + 1;
		}
	}
}
