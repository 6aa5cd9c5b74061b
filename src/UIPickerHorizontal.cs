/*
 * Horizontal snapping picker for an NGUI panel. A drag moves scrollObject along x, and on release
 * the speed of the last frame picks how many slots to jump. An eased tween, kept in tweenData and
 * advanced one precomputed position per Update, then slides the object to a slot boundary.
 * currentSlot is zero or negative and value is its negation, with positionX near currentSlot *
 * segmentWidth. Update fires CHANGE_EVENT whenever value changes, and magicScroll animates to a
 * value from code.
 */
using UnityEngine;
using System.Collections;

public class UIPickerHorizontal : MonoBehaviour
{
	public delegate void EventHandler();
	public event EventHandler CHANGE_EVENT;

	private bool _isEnabled = true;
	private bool _isMagicEnabled;
	
	public GameObject scrollObject;
	private float scrollObjectWidth;
	
	private Hashtable tweenData = new Hashtable();
	
	private Camera cam2D;
	
	public int segments;
	public float segmentWidth;
	public int value;
	
	private float positionX;
	private float lastX;
	private float scrollViewX;
	private float diffX;
	private float inertiaX;
	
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
		// The collider takes the panel's clip width and height so raycasts from the GUI camera can
		// hit the picker.
		collider.size = new Vector3(clipper.clipRange.z, clipper.clipRange.w, 0);
		
		currentSlot = value * -1;
		lastValue = currentSlot;
		
		enterFrame = false;
		positionX = -segmentWidth * value;
		scrollObjectWidth = segments * segmentWidth;
		
		canScroll = true;
	}
	
	void Update() {
		if (isEnabled || isMagicEnabled) {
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
					// valueIndex steps through steps+1 precomputed positions; one more frame after
					// the last marks the tween done and clears it.
					if (!(bool)tweenData["isItDone"]) {
						if ((int)tweenData["valueIndex"] == (int)tweenData["steps"]+1) {
							tweenData["isItDone"] = true;
						} else {
							float[] values = (float[])tweenData["values"];
							positionX = (float)values[(int)tweenData["valueIndex"]];
							tweenData["valueIndex"] = (int)tweenData["valueIndex"] + 1;
						}
					}
					
					if ((bool)tweenData["isItDone"]) {
						tweenData.Clear();
						enterFrame = false;
					}
				}
				
				// Touch input only runs when isEnabled; with only isMagicEnabled set, a running
				// tween still plays and value is still reported.
				if (isEnabled) {
					if(Input.GetMouseButtonDown(0)) {
						Ray ray = cam2D.ScreenPointToRay(Input.mousePosition);
						Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit)) {
							hitObject = hit.collider.gameObject;
							// A press counts when the hit object, its grandparent or its
							// great-grandparent has this object's name; names are compared, not
							// references.
							if (hitObject.name == gameObject.name) { // Main object
								onMouseDown( Input.mousePosition.x );
								isTouching = true;	
							} else if (hitObject.transform.parent != null && hitObject.transform.parent.transform.parent != null) {
								if (hitObject.transform.parent.transform.parent.name == gameObject.name) { // Sub object
									onMouseDown( Input.mousePosition.x );
									isTouching = true;
								} else if (hitObject.transform.parent.transform.parent.transform.parent != null) {
									if (hitObject.transform.parent.transform.parent.transform.parent.name == gameObject.name) { // Sub sub object
										onMouseDown( Input.mousePosition.x );
										isTouching = true;	
									}
								}
							}
						}
					}
					if(Input.GetMouseButtonUp(0)) {
						onMouseUp( Input.mousePosition.x );
						isTouching = false;
					}
					if (isTouching) {
						onMouseMove( Input.mousePosition.x );
					}
				}
			
				scrollObject.transform.localPosition = new Vector3(positionX, scrollObject.transform.localPosition.y, scrollObject.transform.localPosition.z);
				
				// The segments terms cancel, so value is -currentSlot; for example, slot -3
				// reports 3.
				value = segments - currentSlot - segments;
				if (lastValue != value) {
					lastValue = value;
					dispatchEvent();
				}
			}
		}
	}
	
	private void onMouseDown(float mouseX) {
		enterFrame = false;
		canMove = true;
		canUp = true;
		
		inertiaX = 0;
		scrollViewX = positionX;
		touchPoint = mouseX;
		lastX = mouseX;
		diffX = 0;
		
		// The hit object's UIButtonMessage is disabled for the press so a drag does not trigger
		// it; onMouseUp sends Send itself on a tap.
		if (hitObject != null) {
			UIButtonMessage buttonMessage = hitObject.GetComponent<UIButtonMessage>();
			if (buttonMessage != null) {
				buttonMessage.enabled = false;
			}
		}
	}
	
	private void onMouseMove(float mouseX) {
		if (canMove) {
			if (isTouching) {
				// diffX is only the last frame's movement and becomes the fling speed at release.
				diffX = mouseX - lastX;
				lastX = mouseX;
				positionX = scrollViewX + (mouseX - touchPoint);
				// Moving more than 10 pixels from the press point makes the gesture a drag, which
				// blocks the tap in onMouseUp.
				if ( Mathf.Abs(touchPoint - mouseX) > 10f ) {
					didMove = true;
				}
			}
		}
		
		ensureStop();
	}
	private float touchPoint;
	private GameObject hitObject;
	private bool didMove;
	
	private void onMouseUp(float mouseX) {
		// canUp makes this run once per press; only onMouseDown sets it and canMove again.
		if (canUp) {
			canUp = false;
			canMove = false;
			
			if (isTouching) {
				isTouching = false;
				
				inertiaX = diffX;
				
				float diffPosx = segmentWidth;
				float setinertiaX = Mathf.Abs(inertiaX);
				
				// Release speed in pixels per frame picks the jump: under 8.8 one slot over 6
				// steps, strictly between 8.8 and 17.6 two slots, strictly between 17.6 and 33
				// five slots, otherwise six, all over 15 steps.
				if (setinertiaX < 8f*STRENGTH_MULTIPLIER ) {
					destinationSlot = 1;
					duration = 6;
				} else if (setinertiaX > 8f*STRENGTH_MULTIPLIER && setinertiaX < 16f*STRENGTH_MULTIPLIER) {
					destinationSlot = 2;
					duration = 15;
				} else if (setinertiaX > 16f*STRENGTH_MULTIPLIER && setinertiaX < 30f*STRENGTH_MULTIPLIER) {
					destinationSlot = 5;
					duration = 15;
				} else {
					destinationSlot = 6;
					duration = 15;
				}
				
				if (setinertiaX < 8f*STRENGTH_MULTIPLIER ) {
					// On a slow release, one slot is added when currentSlot and floor(positionX /
					// segmentWidth) differ by two or more, since atan(2) is about 1.107 and
					// atan(1) about 0.785.
					float atan = Mathf.Atan( currentSlot - Mathf.Floor(positionX/segmentWidth));
					if (Mathf.Abs(atan) > 1.1) {
						destinationSlot = destinationSlot + 1;
					}
				}
				
				int endSlot = - segments+1;
				Hashtable properties = new Hashtable();
				// A leftward fling moves toward endSlot and is clamped there: with 5 segments
				// endSlot is -4, so from slot -3 a jump of 2 becomes 1 and the tween ends at -4 *
				// segmentWidth.
				if (inertiaX < 0) {
					if ( currentSlot > endSlot ) {
						if ( currentSlot - destinationSlot < endSlot ) {
							destinationSlot = currentSlot-endSlot;
						}
						properties["end"] = (float)currentSlot*diffPosx - (diffPosx*destinationSlot);
						properties["steps"] = duration;
						tween(properties);
						if ( (currentSlot - destinationSlot) > endSlot ) {
							currentSlot = currentSlot - destinationSlot;
						} else {
							currentSlot = endSlot;
						}
					}
				} else if (inertiaX > 0) {
					if (currentSlot < 0) {
						if (currentSlot + destinationSlot > 0) {
							destinationSlot = -currentSlot;
						}
						properties["end"] = (float)currentSlot*diffPosx + (diffPosx*destinationSlot);
						properties["steps"] = duration;
						tween(properties);
						if (((float)currentSlot*diffPosx + (diffPosx*destinationSlot)) < 1) {
							currentSlot = currentSlot + destinationSlot;
						} else {
							currentSlot = 0;
						}
					}
				} else {
					// With no movement in the last frame, the picker snaps to the nearest slot
					// over 6 steps.
					properties["end"] = Mathf.Round(positionX/segmentWidth) * segmentWidth;
					properties["steps"] = 6;
					tween(properties);
					currentSlot = (int)Mathf.Round((float)positionX/segmentWidth);
				}
				
				// A tap re-enables UIButtonMessage and sends Send only when the hit object also
				// has an enabled UIButton.
				if ( !didMove && hitObject != null ) {
					UIButtonMessage buttonMessage = hitObject.GetComponent<UIButtonMessage>();
					UIButton button = hitObject.GetComponent<UIButton>();
					if (button != null && buttonMessage != null && button.enabled) {
						hitObject.SendMessage("Send");
						buttonMessage.enabled = true;
					}
				}
			}
			
			didMove = false;
		}
	}


	/// <summary>
	/// Precomputes every position from the current positionX to end, so playback in Update is one
	/// lookup per frame; a new tween replaces the old one.
	/// </summary>
	private void tween(Hashtable properties) {
		tweenData["start"] = (float)positionX;
		tweenData["end"] = (float)properties["end"];
		tweenData["steps"] = (int)properties["steps"];
		tweenData["valueIndex"] = 0;
		tweenData["isItDone"] = false;
		tweenData["values"] = calculateValues((float)tweenData["start"], (float)tweenData["end"], (int)tweenData["steps"] );
		
		enterFrame = true;
	}

	/// <summary>
	/// During a drag inertiaX is 0, so positionX is held between 0 and segmentWidth -
	/// scrollObjectWidth, for example 0 to -400 with 5 segments of 100, and any tween is cancelled
	/// when it clamps.
	/// </summary>
	private void ensureStop() {
		if (positionX > inertiaX) {
			enterFrame = false;
			positionX = inertiaX;
			tweenData.Clear();
		}
		if (positionX < inertiaX-scrollObjectWidth+segmentWidth) {
			enterFrame = false;
			positionX = inertiaX-scrollObjectWidth+segmentWidth;
			tweenData.Clear();
		}else if(!isTouching)
			currentSlot = (int)Mathf.Round((float)positionX/segmentWidth);
	
		scrollObject.transform.localPosition = new Vector3(positionX, scrollObject.transform.localPosition.y, scrollObject.transform.localPosition.z);
	}

	private float[] calculateValues(float b, float c, int d) {
		float[] values = new float[d+1];
		
		for (int i=0; i<=d; i++) {
			values[i] = (float)outQuad( i, b, c-b, d );
		}
		
		return values;
	}
	
	/// <summary>
	/// Quadratic ease-out: t is scaled to 0..1 and the result is b + c * (2t - t^2); from 0 to 100
	/// in 10 steps, step 5 gives 75, so motion slows near the end.
	/// </summary>
	private float outQuad(float t, float b, float c, float d)
	{
	    t /= d;
	    return -c * t*(t-2) + b;
	}

	private void dispatchEvent() {
		if (CHANGE_EVENT != null) {
			CHANGE_EVENT();
		}
	}
	
	public bool isEnabled {
		get { return _isEnabled; }
		set { _isEnabled = value; }
	}

	public bool isMagicEnabled {
		get { return _isMagicEnabled; }
		set { _isMagicEnabled = value; }
	}
	
	public int magicScroll {
		set {
			// With currentSlot at -1 the target works out to -value * segmentWidth, the absolute
			// position of the assigned value. The assigned value shadows the public field.
			// currentSlot is then set to the target slot once the tween starts.
			currentSlot = - 1;
			Hashtable properties = new Hashtable();
			properties["end"] = (float)((currentSlot + 1) * segmentWidth) - (segmentWidth * value);
			properties["steps"] = 10;
			// currentSlot is set before the tween plays, so the next Update reports the new value
			// and fires CHANGE_EVENT while the animation is still running.
			tween(properties);
			currentSlot = -value;
		}
	}
}
