using UnityEngine;
using System.Collections;

/// <summary>
/// Shows two sliders: `now` is set at once, and `then` eases toward its new value over 101 frames
/// with an exponential ease-out.
/// </summary>
public class TrainingGadge : MonoBehaviour
{
	private float _now;
	private float _then;
	private float currentThen;

	private bool enterFrame;
	private Hashtable tweenData;
	
	//accessors
	public float now {
		//accessor returns the value of a private field
		get{ return _now; }

		//accessor to validate and assign a value to a private field
		set { 
			_now = value; //keep the new number in _now

			//update "now" slider
			sliderNow.sliderValue = now;
		}
	}

	public float then {
		//accessor returns the value of a private field
		get{ return _then; }
		
		//accessor to validate and assign a value to a private field
		set { 
			//make the current _then the new "currentThen"
			currentThen = (float) then; //this is basically _then but an accessor, otherwise the value got lost when updating _then
			_then = value; //keep the new number in _then
			makeTweenData();
		}
	}

	public UISlider sliderNow;//dark color
	public UISlider sliderThen;//light color

	private void Awake()
	{
		Transform darkGadge = gameObject.transform.Find("gadgeContainer/dark");
		
		if (darkGadge != null)
		{
			this.sliderNow = darkGadge.GetComponent<UISlider>();
		}

		Transform lightGadge = gameObject.transform.Find("gadgeContainer/light");
		
		if (lightGadge != null)
		{
			this.sliderThen = lightGadge.GetComponent<UISlider>();
		}
	}

	private void Update()
	{
		// Only the `then` slider is stepped here. Setting `then` again during a tween restarts it
		// from the old target, not from the slider's current position.
		if (enterFrame && !((bool) tweenData["done"]))
		{
			// The index runs 0..steps over the steps+1 precomputed values, then needs one extra
			// frame to mark the tween done.
			if ((int) tweenData["index"] == ((int) tweenData["steps"]) + 1)
			{
				tweenData["done"] = true;
				currentThen = (float) tweenData["end"];
			}
			else
			{
				float[] timeArray = (float[]) tweenData["values"];//get array of time values
				sliderThen.sliderValue = (float) timeArray[(int) tweenData["index"]];
				tweenData["index"] = ((int) tweenData["index"]) + 1;
			}
		}
	}

	private void makeTweenData()
	{
		tweenData = new Hashtable();

		tweenData["start"] = currentThen;
		tweenData["end"] = then;
		tweenData["steps"] = 100;
		tweenData["index"] = 0;
		tweenData["done"] = false;
		tweenData["values"] = calculateValues((float) tweenData["start"], (float) tweenData["end"], (int) tweenData["steps"]); 
		enterFrame = true;
	}

	private float[] calculateValues(float b, float c, int d) {//b:start, c:change to(end), d:steps
		// Holds steps+1 values so both the start (i=0) and the exact end (i=d) are included.
		float[] values = new float[d + 1];
		for(int i=0; i <= d; i++)//"steps" will controle how fast the sliders need to go
			values[i] = (float) outExpo(i, b, (c-b), d);
		return values;
	}
	
	// t: current time, b: begInnIng value, c: change In value, d: duration
	private float outExpo(float t, float b, float c, float d) {
		// At t==d it returns exactly b+c, because the formula alone stops short by c/1024.
		// Example: b=0, c=1, t=50, d=100 gives 1-2^-5 = 0.96875.
		return (t==d) ? b+c : c * (-Mathf.Pow(2, -10 * t/d) + 1) + b;
	}
}
