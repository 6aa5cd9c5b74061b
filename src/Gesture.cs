/*
 * Detects horizontal swipes and reports them through SendMessage to registered targets. A touch is
 * tracked only if it starts inside the vertical band between touchLimmitUp and touchLimmitBottom.
 * The swipe is judged once, on release, from the start and last positions and from the elapsed
 * time.
 */
using UnityEngine;

public class Gesture : MonoBehaviour {
    /*
	 * public members
	 */
	public float touchLimmitUp;
	public float touchLimmitBottom = 960;

	/*
	 * private members
	 */
	const float TOUCH_TIME = 1f;
	bool touchFlag;
	Vector2 startPos;
	Vector2 lastPos;
	float panelPosX;
	float startTime = 0f;

	public GameObject cbLeftTarget = null;
	public string cbLeftFuncName = string.Empty;
	public GameObject cbRightTarget = null;
	public string cbRightFuncName = string.Empty;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		// While touch is guarded, the whole update is skipped, so a touch already being tracked is
		// still tracked when the guard lifts.
		if (DataManager.Instance.touchGuardCount > 0) return;
		if (touchFlag == false)
		{
			if (ResolutionSupport.checkTouch())
			{
				Vector2 pos = ResolutionSupport.getTouchPos();
				// Both band limits are exclusive. A touch outside the band is ignored for its
				// whole duration.
				if (touchLimmitUp < pos.y && pos.y < touchLimmitBottom)
				{
					touchFlag = true;
					startPos = pos;
					lastPos = pos;
					startTime = Time.time;
				}
			}
		}
		else
		{
			if (ResolutionSupport.checkTouch())
			{
				Vector2 pos = ResolutionSupport.getTouchPos();
				lastPos = pos;
			}
			else
			{
				touchFlag = false;
				Vector2 def = new Vector2(Mathf.Abs( lastPos.x - startPos.x), Mathf.Abs( lastPos.y - startPos.y));
				// Example: a move of 150 in x and 60 in y passes, because 150 > 100 and 150 > 120.
				// A move of 150 in x and 80 in y fails, because 150 is not greater than 160.
				if (def.x > 100 && def.x > def.y*2)
				{
					if (lastPos.x > startPos.x) 
					{
						// Movement toward larger x calls the left callback, and only if release
						// came within TOUCH_TIME seconds of the start.
						if (cbLeftTarget != null && (Time.time - startTime <= TOUCH_TIME)) cbLeftTarget.SendMessage(cbLeftFuncName);
					} 
					else if (lastPos.x < startPos.x)
					{
						if (cbRightTarget != null && (Time.time - startTime <= TOUCH_TIME)) cbRightTarget.SendMessage(cbRightFuncName);
					}
				}
			}
		}
	}

	public void entryGestureLeft(GameObject obj, string funcName)
	{
		cbLeftTarget = obj;
		cbLeftFuncName = funcName;
	}

	public void entryGestureRight(GameObject obj, string funcName)
	{
		cbRightTarget = obj;
		cbRightFuncName = funcName;
	}
}
