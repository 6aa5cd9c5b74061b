/*
 * tween precomputes steps+1 eased values from start to end into a Hashtable. Update then emits one
 * value per frame into value and sets ended once all values are used. For example, steps 4 with
 * LINEAR from 0 to 8 yields 0, 2, 4, 6, 8 over five frames, and ended becomes true on the sixth.
 */
using UnityEngine;
using System.Collections;

public class GachaTween : MonoBehaviour{

	public float value;
	public bool ended=true;

	private Hashtable tweenData;
	public const int LINEAR = 0;
	public const int EXPO = 1;
	public const int ELASTIC = 2;

	void Update () {
		if(tweenData != null){
			if( (int)tweenData["valueIndex"] == ((float[])tweenData["values"]).Length ){
				tweenData = null;
				ended = true;

			}else  if(tweenData != null) {
				value = ((float[])tweenData["values"])[(int)tweenData["valueIndex"]];
				tweenData["valueIndex"]=((int)tweenData["valueIndex"])+1;
			}
		}
	}
	
	public void tween(int steps,float start,float end,int type=LINEAR){
		// Calling tween again discards any tween in progress and restarts from index 0.
		tweenData = null;
		tweenData = new Hashtable();
		
		tweenData["start"]=start;
		tweenData["end"]=end;
		tweenData["steps"]=(float)steps;
		tweenData["valueIndex"]=0;
		tweenData["isItDone"]=false;
		tweenData["values"] = calculateValues(start,end,steps,type);
		ended = false;
	}
	

	private float[] calculateValues(float b, float c, int d, int tweenType){
		// An unknown type matches no case and leaves every entry at 0.
		float[] values = new float[d+1];

		switch(tweenType){
		    case LINEAR:
		        for (int t=0; t<=d; t++) {
					values[t] = linear(t, b, c-b, d);
				}
				break;
		    case EXPO:
		        for (int t=0; t<=d; t++) {
					values[t] = outExpo(t, b, c-b, d);
				}
				break;
			
		    case ELASTIC:
		        for (int t=0; t<=d; t++) {
					values[t] = outElastic(t, b, c-b, d, 0f, 0f);
				}
				break;
	    }
		
		return values;
	}

	private float outExpo (float t, float b , float c, float d){
		// At t = d the formula would give only about 0.999 of the change, so the end value is
		// returned exactly.
		return (t == d) ? b + c : ( c * (-Mathf.Pow(2, -10 * t/d) + 1) + b );
	}
	
	public float outElastic (float t, float b , float c, float d, float a, float p){
		if (t == 0) {
			return b;  
		}
		if ((t /= d) == 1){
			return b + c;
		}
			
		// The incoming p is always replaced by 0.3 * d; with a = 0 as passed here, a becomes c and
		// s = p/4, also when start equals end.
		p = d * 0.3f;
		float s;
		if (a <= Mathf.Abs(c)) { a = c; s = p / 4; }
	 	else s = p / (2 * Mathf.PI) * Mathf.Asin (c/a);
		// The oscillation decays by 2^-10t, so early steps overshoot the end and later ones settle
		// toward it.
		return (a*Mathf.Pow(2, -10*t) * Mathf.Sin( (t*d-s)*(2*Mathf.PI)/p ) + c + b);
	}
	
	public float linear (float t, float b , float c, float d){
		
		// Example: t 2, b 0, c 8, d 4 gives 4.
		return c * t / d + b;
	}
	
}
