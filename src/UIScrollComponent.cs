/*
 * Turns the "scrollObject" child into a horizontal pager dragged with the mouse. A press counts
 * only if a ray from the "Camera(GUI)" camera hits a collider named like this object. While held,
 * the strip follows the pointer's x offset. On release it either coasts with decaying inertia
 * (restrict off) or moves to a page index through a precomputed ease-out tween (restrict on).
 * Position is clamped between 0 and the last page, and a press released within 5 pixels of where
 * it began sends "Send" to the current page's Button.
 */
using UnityEngine;
using System.Collections;

public class UIScrollComponent : MonoBehaviour
{
	public bool restrict = true;
	public bool isTouching = false;
	
	public int scrollIndex = 0;
	public int transitionSpeed = 10;
	/// <summary>
	/// Width of one page; page i rests at localPosition.x = -i * transitionDistance.
	/// </summary>
	public float transitionDistance = 640;
	
	private Transform scrollable;
	private bool isPanable = false;
	private float touchPosition = 0;
	private float touchPoint = 0;
	private float inertia = 0;
	private float position = 0;
	private float difference = 0;
	private float lastPoint = 0;
	private Camera cam2D;
	private Hashtable tweenData;
	/// <summary>
	/// Pixel threshold used both for tap detection and as the minimum release speed that flips a
	/// page.
	/// </summary>
	private const int TOUCH_TOLERENCE = 5;
	/// <summary>
	/// Coasting speed is multiplied by this each frame: 10, 9, 8.1 and so on.
	/// </summary>
	private const float DECAY = 0.9f;
	
	void Start()
	{
		cam2D = GameObject.Find("Camera(GUI)").GetComponent<Camera>();
		
		if(cam2D == null)
		{
			Debug.LogWarning("(UIScrollComponent) : could not find camera");
		}
		
		this.scrollable = gameObject.transform.Find("scrollObject");
	}
	
	void Update()
	{
		this.detectInputs();
		
		// Inertia and bounds run only while held or while there is speed left.
		if(this.isTouching || this.inertia != 0)
		{
			this.enterFrameHandler();
			this.ensureBounds();
		}
		
		// Geometric decay never reaches zero exactly, so speeds under 0.1 are zeroed to end
		// coasting.
		if(Mathf.Abs(0 - inertia) < 0.1f)
		{
			inertia = 0;
		}
		
	    // Tween playback is suspended while dragging so it does not fight the pointer.
	    if(!isTouching)
		{
			this.updateTween();
		} 
	}
	
	private void onTouchDown(float e)
	{
		this.touchPoint = e;
		this.lastPoint = e;
		this.inertia = 0;
		this.isPanable = true;
		this.difference = 0;
		
		// The drag is applied as an absolute offset from this start position plus total pointer
		// travel, not accumulated deltas.
		this.touchPosition = this.scrollable.transform.localPosition.x;
	}
	
	private void onTouchUp(float e)
	{
		// The last frame's pointer delta becomes the release speed in pixels per frame.
		this.inertia = this.difference;
		this.isPanable = false;
		
		// Coasting continues from wherever the drag left the strip.
		this.position = this.scrollable.transform.localPosition.x;
		this.difference = 0;
		
		if(this.restrict)
		{
			this.updateTweenValues();
		}
	}
	
	private void onTouchMove(float e)
	{
		if(this.isPanable)
		{
			this.difference = e - this.lastPoint;
			
			this.scrollable.transform.localPosition = new Vector3(this.touchPosition + (e - this.touchPoint), this.scrollable.transform.localPosition.y, this.scrollable.transform.localPosition.z);
			
			this.lastPoint = e;
		}
	}
	
	private void ensureBounds()
	{
		if(this.scrollable.transform.position.x > 0)
		{
			this.inertia = 0;
			this.scrollable.transform.localPosition = new Vector3(0, this.scrollable.transform.localPosition.y, this.scrollable.transform.localPosition.z);
		}
		
		// Lower bound: with 4 children and 640 width, x is held at -1920 or above.
		if(this.scrollable.transform.localPosition.x <= -(this.transitionDistance * (this.scrollable.transform.childCount - 1)))
		{
			this.inertia = 0;
			this.scrollable.transform.localPosition = new Vector3(-(this.transitionDistance * (this.scrollable.transform.childCount - 1)), this.scrollable.transform.localPosition.y, this.scrollable.transform.localPosition.z);
		}
	}
	
	private void detectInputs()
	{
		if(Input.GetMouseButtonDown(0) && this.castRay())
		{
			this.isTouching = true;
			this.onTouchDown(Input.mousePosition.x);
		}
		
		// Release is handled without the ray test, so a drag ending off the object still stops.
		if(Input.GetMouseButtonUp(0))
		{
			this.isTouching = false;
			this.onTouchUp(Input.mousePosition.x);
			
			if(this.castRay())
			{
				// Total travel is measured to the last move position, which onTouchUp does not
				// update.
				if(Mathf.Abs(this.lastPoint - this.touchPoint) < TOUCH_TOLERENCE)
				{
					// trigger button here
					Transform currentButton = this.scrollable.GetChild(this.scrollIndex);
					
					if(currentButton != null)
					{
						currentButton = currentButton.Find("Button");
					}
					
					if(currentButton != null)
					{
						UIButtonMessage button = currentButton.GetComponent<UIButtonMessage>();
						
						if(button != null)
						{
							button.SendMessage("Send");
						}
					}
				}
			}
		}
		
		if(this.isTouching)
		{
			this.onTouchMove(Input.mousePosition.x);
		}
	}
	
	private bool castRay()
	{
		// draw ray
		Ray ray = cam2D.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			// Objects are matched by name, not by reference.
			if(hit.collider.gameObject.name == this.gameObject.name)
			{
				return true;	
			}
		}
		
		return false;
	}
	
	private void enterFrameHandler()
	{
		if(this.isPanable)
		{
			return;
		}
		
		if(!this.restrict)
		{
			this.position += this.inertia;
			this.inertia *= DECAY;
			this.scrollable.transform.localPosition = new Vector3((float)this.position, this.scrollable.transform.localPosition.y, this.scrollable.transform.localPosition.z);
		}
		
		if(this.restrict)
		{
			// In restrict mode a flick faster than 5 px per frame moves one page: rightward to the
			// previous page, leftward to the next, within 0 and childCount - 1. Zeroing inertia
			// makes the flick act only once.
			if(this.inertia > 0 && this.inertia > TOUCH_TOLERENCE)
			{
				if(this.scrollIndex > 0)
				{
					this.scrollIndex--;
				}
			}
			
			if(this.inertia < 0 && this.inertia < -TOUCH_TOLERENCE)
			{
				if(this.scrollIndex < this.scrollable.transform.childCount - 1)
				{
					this.scrollIndex++;
				}
			}
			
			this.inertia = 0;
			
			this.updateTweenValues();
		}
	}
	
	private void updateTweenValues()
	{
		// Tweens run in positive distance: from the current -x to index * width, and are negated
		// again when applied.
		this.tweenData = this.tween(this.transitionSpeed, -this.scrollable.transform.localPosition.x, this.scrollIndex * this.transitionDistance);
	}
	
	private void updateTween()
	{
		if(this.tweenData != null)
		{
			// All values have been applied, so playback stops.
			if((int)this.tweenData["valueIndex"] == ((float[])this.tweenData["values"]).Length)
			{
				this.tweenData = null;
			}
		}
		
		if(this.tweenData != null)
		{
			float[] values = (float[])this.tweenData["values"];
			float newValue = (float)values[(int)this.tweenData["valueIndex"]];

			this.scrollable.transform.localPosition = new Vector3(-newValue, this.scrollable.transform.localPosition.y, this.scrollable.transform.localPosition.z);
			this.tweenData["valueIndex"] = (int)this.tweenData["valueIndex"] + 1;
		}
	}
	
	/// <summary>
	/// Clears this component's running tween and returns a new one without storing it, so the
	/// caller decides who plays it. The table holds steps + 1 values.
	/// </summary>
	public Hashtable tween(int steps, float start, float end)
	{
		this.tweenData = null;
		
		Hashtable data = new Hashtable();
		
		data["start"] = (float)start;
		data["end"] = (float)end;
		
		data["steps"] = (float)steps;
		data["valueIndex"] = 0;
		data["values"] = this.calculateValues(start, end, steps);
		
		
		return data;
	}
	
	private float[] calculateValues(float b, float c, int d)
	{
		// Index 0 is the start and index d is exactly the end.
		float[] vals = new float[d + 1];
		
		for(int t = 0; t <= d; t++)
    	{
			vals[t] = (float)this.outExpo(t, b, c - b, d);
    	}
		
		return vals;
	}
	
	private float outExpo(float t, float b, float c, float d)
	{
		// Ease-out exponential, c * (1 - 2^(-10t/d)) + b. With b = 0, c = 640 and d = 10: t = 1
		// gives 320, t = 2 gives 480. t = d is forced to b + c, since the formula alone would stop
		// near 639.4.
		return (t == d) ? b + c : c * (-Mathf.Pow(2, -10 * t / d) + 1) + b;
	}
}
