/*
 * Vertical snapping picker for an NGUI panel, driven by the pointer's y. A drag moves
 * scrollObject, and a release picks a slot jump from the last frame's speed. An eased tween kept
 * in tweenData then plays one precomputed position per Update. currentSlot is zero or negative,
 * value is its negation, and the object's y is set to -positionY, so higher values shift the
 * content up. CHANGE_EVENT fires when value changes and SCROLL_STOP_EVENT when a tween ends, and
 * everything pauses while isEnabled is false.
 */
using UnityEngine;
using System.Collections;

public class UIPickerVertical : MonoBehaviour
{
	public delegate void EventHandler();
	public event EventHandler CHANGE_EVENT;
	public event EventHandler SCROLL_STOP_EVENT;
	
	public int _segments;
	public GameObject scrollObject;
	
	private float scrollObjectWidth;
	public float segmentWidth;
	public int value;
	
	private Hashtable tweenData = new Hashtable();
	private bool _isEnabled = true;
	
	private Camera cam2D;
	
	private float positionY;
	private float lastY;
	private float scrollViewY;
	private float diffY;
	private float inertiaY;
	
	private bool isTouching;
	private bool canUp;
	private bool canMove;
	
	private int currentSlot;
	private int destinationSlot;
	private float STRENGTH_MULTIPLIER = 1.1f;
	private int duration;
	
	private bool enterFrame;
	private bool canScroll;
	private int lastValue;

	void Start() {
		cam2D = GameObject.Find("Camera(GUI)").GetComponent<Camera>();

		// Collider
		UIPanel clipper = gameObject.GetComponent<UIPanel>();
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(clipper.clipRange.z, clipper.clipRange.w, 0);
		
		currentSlot = value * -1;
		lastValue = currentSlot;
		
		enterFrame = false;		
		positionY = -segmentWidth * value;
		// Uses the segments property, whose setter also recomputes scrollObjectWidth; changing
		// segmentWidth alone leaves the width as it was.
		scrollObjectWidth = segments * segmentWidth;
	
		canScroll = true;
	}
	
	void Update() {
		if (isEnabled) {
			if (canScroll) {
				if (cam2D == null) {
					canScroll = false;            
					Debug.LogError("UIScrollView ( " + gameObject.name + " ) Error: No 2D camera found. Please create one in your scene.");
					return;
				}
				if (scrollObject == null) {
					canScroll = false;            
					Debug.LogWarning("UIScrollView ( " + gameObject.name + " ) Error: No scroll object set. Please set one in the inspector.");
					return;
				}
				
				if (enterFrame) {
					if (!(bool)tweenData["isItDone"]) {
						// After the last of steps+1 positions, one more frame marks the tween done
						// and raises SCROLL_STOP_EVENT, so the event fires only for tweens that
						// play to the end, not for ones stopped by a press.
						if ((int)tweenData["valueIndex"] == (int)tweenData["steps"]+1) {
							tweenData["isItDone"] = true;
							dispatchScrollEventEvent();
						} else {
							float[] values = (float[])tweenData["values"];
							positionY = (float)values[(int)tweenData["valueIndex"]];
							tweenData["valueIndex"] = (int)tweenData["valueIndex"] + 1;
						}
					}
					
					if ((bool)tweenData["isItDone"]) {
						tweenData.Clear();
						enterFrame = false;
					}
				}
				
				if(Input.GetMouseButtonDown(0)) {
					Ray ray = cam2D.ScreenPointToRay(Input.mousePosition);
					Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit)) {
						hitObject = hit.collider.gameObject;
						// A press counts when the hit object, its grandparent or its
						// great-grandparent carries this object's name.
						if (hitObject.name == gameObject.name) { // Main object
							onMouseDown( Input.mousePosition.y );
							isTouching = true;	
						} else if (hitObject.transform.parent != null && hitObject.transform.parent.transform.parent != null) {
							if (hitObject.transform.parent.transform.parent.name == gameObject.name) { // Sub object
								onMouseDown( Input.mousePosition.y );
								isTouching = true;
							} else if (hitObject.transform.parent.transform.parent.transform.parent != null) {
								if (hitObject.transform.parent.transform.parent.transform.parent.name == gameObject.name) { // Sub sub object
									onMouseDown( Input.mousePosition.y );
									isTouching = true;	
								}
							}
						}
					}
				}
				if(Input.GetMouseButtonUp(0)) {
					onMouseUp( Input.mousePosition.y );
					isTouching = false;
				}
				if (isTouching) {
					onMouseMove( Input.mousePosition.y );
				}
				
				scrollObject.transform.localPosition = new Vector3(scrollObject.transform.localPosition.x, -positionY, scrollObject.transform.localPosition.z);
				
				// The segments terms cancel, so value is -currentSlot; changeSlot(3) sets slot -3
				// and the next frame reports 3.
				value = segments - currentSlot - segments;
				if (lastValue != value) {
					lastValue = value;
					dispatchEvent();
				}
			}
		}
	}
	
	/// <summary>
	/// mouseX carries the pointer's y coordinate in this class.
	/// </summary>
	private void onMouseDown(float mouseX) {
		if (isEnabled) {
			enterFrame = false;
			canMove = true;
			canUp = true;
			
			inertiaY = 0;
			scrollViewY = positionY;
			touchPoint = mouseX;
			lastY = mouseX;
			diffY = 0;
			
			if (hitObject != null) {
				// UIButtonMessage is disabled during the press, so only a tap, handled in
				// onMouseUp, sends Send.
				UIButtonMessage buttonMessage = hitObject.GetComponent<UIButtonMessage>();
				if (buttonMessage != null) {
					buttonMessage.enabled = false;
				}
			}
		}
	}
	
	private void onMouseMove(float mouseX) {
		if (isEnabled) {
			if (canMove) {
				if (isTouching) {
					diffY = mouseX - lastY;
					lastY = mouseX;
					// Moving the pointer up lowers positionY, which Update turns into a higher y
					// for the scroll object.
					positionY = scrollViewY - (mouseX - touchPoint);
					if ( Mathf.Abs(touchPoint - mouseX) > 10f ) {
						didMove = true;
					}
				}
			}
			
			ensureStop();
		}
	}
	private float touchPoint;
	private GameObject hitObject;
	private bool didMove;
	
	private void onMouseUp(float mouseX) {
		if (isEnabled) {
			if (canUp) {
				canUp = false;
				canMove = false;
				
				if (isTouching) {
					isTouching = false;
					
					// diffY is only the last frame's movement; under 8.8 it gives one slot over 6
					// steps, strictly between 8.8 and 17.6 two slots, strictly between 17.6 and 33
					// five slots, otherwise six, all over 15 steps.
					inertiaY = diffY;
					
					float diffPosy = segmentWidth;
					float setinertiaY = Mathf.Abs(inertiaY);
					
					if (setinertiaY < 8f*STRENGTH_MULTIPLIER ) {
						destinationSlot = 1;
						duration = 6;
					} else if (setinertiaY > 8f*STRENGTH_MULTIPLIER && setinertiaY < 16f*STRENGTH_MULTIPLIER) {
						destinationSlot = 2;
						duration = 15;
					} else if (setinertiaY > 16f*STRENGTH_MULTIPLIER && setinertiaY < 30f*STRENGTH_MULTIPLIER) {
						destinationSlot = 5;
						duration = 15;
					} else {
						destinationSlot = 6;
						duration = 15;
					}
					
					if (setinertiaY < 8f*STRENGTH_MULTIPLIER ) {
						// On a slow release, one slot is added when currentSlot and
						// floor(positionY / segmentWidth) differ by two or more, since atan(2) is
						// about 1.107 and atan(1) about 0.785.
						float atan = Mathf.Atan( currentSlot - Mathf.Floor(positionY/segmentWidth));
						if (Mathf.Abs(atan) > 1.1) {
							destinationSlot = destinationSlot + 1;
						}
					}
					
					// endSlot is the last reachable slot; for example, 5 segments give floor(-5) +
					// 1 = -4.
					int endSlot = (int)Mathf.Floor(-scrollObjectWidth/segmentWidth)+1;
					Hashtable properties = new Hashtable();
					// Upward pointer motion (positive diffY) moves toward endSlot and is clamped
					// there; downward motion moves toward slot 0.
					if (inertiaY > 0) {
						if ( currentSlot > endSlot ) {
							if ( currentSlot - destinationSlot < endSlot ) {
								destinationSlot = currentSlot-endSlot;
							}
							properties["end"] = (float)currentSlot*diffPosy - (diffPosy*destinationSlot);
							properties["steps"] = duration;
							tween(properties);
							if ( (currentSlot - destinationSlot) > endSlot ) {
								currentSlot = currentSlot - destinationSlot;
							} else {
								currentSlot = endSlot;
							}
						}
					} else if (inertiaY < 0) {
						if (currentSlot < 0) {
							if (currentSlot + destinationSlot > 0) {
								destinationSlot = -currentSlot;
							}
							properties["end"] = (float)currentSlot*diffPosy + (diffPosy*destinationSlot);
							properties["steps"] = duration;
							tween(properties);
							if (((float)currentSlot*diffPosy + (diffPosy*destinationSlot)) < 1) {
								currentSlot = currentSlot + destinationSlot;
							} else {
								currentSlot = 0;
							}
						}
					} else {
						// With no movement in the last frame, positionY snaps to the nearest slot
						// over 6 steps.
						properties["end"] = Mathf.Round(positionY/segmentWidth) * segmentWidth;
						properties["steps"] = 6;
						tween(properties);
						currentSlot = (int)Mathf.Round((float)positionY/segmentWidth);
					}
					
					if ( !didMove && hitObject != null ) {
						UIButtonMessage buttonMessage = hitObject.GetComponent<UIButtonMessage>();
						if (buttonMessage != null) {
							// A tap here needs only a UIButtonMessage on the hit object, with no
							// UIButton check.
							hitObject.SendMessage("Send");
							buttonMessage.enabled = true;
						}
					}
				}
				
				didMove = false;
			}
		}
	}


	private void tween(Hashtable properties) {
		tweenData["start"] = (float)positionY;
		tweenData["end"] = (float)properties["end"];
		tweenData["steps"] = (int)properties["steps"];
		tweenData["valueIndex"] = 0;
		tweenData["isItDone"] = false;
		tweenData["values"] = calculateValues((float)tweenData["start"], (float)tweenData["end"], (int)tweenData["steps"] );
		
		enterFrame = true;
	}

	/// <summary>
	/// During a drag inertiaY is 0, so positionY is held between 0 and segmentWidth -
	/// scrollObjectWidth, cancelling any tween; the y written here is replaced by -positionY later
	/// in the same Update.
	/// </summary>
	private void ensureStop() {
		if (positionY > inertiaY) {
			enterFrame = false;
			positionY = inertiaY;
			tweenData.Clear();
		}
		if (positionY < inertiaY-scrollObjectWidth+segmentWidth) {
			enterFrame = false;
			positionY = inertiaY-scrollObjectWidth+segmentWidth;
			tweenData.Clear();
		}
	
		scrollObject.transform.localPosition = new Vector3(scrollObject.transform.localPosition.x, positionY, scrollObject.transform.localPosition.z);
	}

	private float[] calculateValues(float b, float c, int d) {
		float[] values = new float[d+1];
		
		for (int i=0; i<=d; i++) {
			values[i] = (float)outQuad( i, b, c-b, d );
		}
		
		return values;
	}
	
	private float outQuad(float t, float b, float c, float d)
	{
	    // Quadratic ease-out: t becomes i/d and the result is b + c * (2t - t^2); from 0 to -100
	    // in 10 steps, step 5 gives -75.
	    t /= d;
	    return -c * t*(t-2) + b;
	}


	private void dispatchEvent() {
		if (CHANGE_EVENT != null) {
			CHANGE_EVENT();
		}
	}
	
	private void dispatchScrollEventEvent() {
		if (SCROLL_STOP_EVENT != null) {
			SCROLL_STOP_EVENT();
		}
	}
	
	public void changeSlot(int value) {
		// Only the slot changes; positionY stays where it is until a tween or drag moves it.
		currentSlot = -value;
	}
	
	public bool isEnabled {
		get { return _isEnabled; }
		set { _isEnabled = value; }
	}

	public int magicScroll {
		set {
			Hashtable properties = new Hashtable();
			// The end lies value slots past currentSlot; for example, slot -2 with 1 gives -3 *
			// segmentWidth. currentSlot is left unchanged, so value and CHANGE_EVENT do not follow
			// this tween.
			properties["end"] = (float)(currentSlot * segmentWidth) - (segmentWidth * value);
			properties["steps"] = 10;
			tween(properties);
		}
	}
	
	public int segments {
		get { return _segments; }
		set { 
			_segments = value;
			scrollObjectWidth = segments * segmentWidth;
		}
	}
}
