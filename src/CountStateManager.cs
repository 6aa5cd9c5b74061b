/*
 * Shows and removes a game object by comparing an externally supplied count against two thresholds
 * set by Init. When the count reaches cleateTime, UpdateCount activates the object and runs the
 * callback, once only. When it reaches a nonzero deleteTime, it either destroys the object at once
 * or starts a 0.25 second fade. In the fade case, Update counts deleteDelay down from 30 and
 * destroys the object on the frame it reaches zero.
 */
using UnityEngine;


/// <summary>
/// カウント状態マネージャー
/// </summary>
public class CountStateManager : MonoBehaviour
{	
	private CallBack _callBack;
	private bool initFinishFlg = false;
	private int cleateTime = 0;
	private int deleteTime = 0;
	private bool isSetActiveFlg = false;
	private bool isDestroy = false;
	private int deleteDelay = 30;
	private bool deleteEffect = false;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnDestroy() 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isDestroy)
		{
			deleteDelay--;
			if(deleteDelay == 0)
			{
				Destroy(gameObject);
			}
		}
	}

	public void Init(int _cleateTime, int _deleteTime, bool _deleteEffect = false)
	{
		cleateTime = _cleateTime;
		deleteTime = _deleteTime;
		deleteEffect = _deleteEffect;
	}

	public void UpdateCount(int count)
	{
		if((cleateTime <= count) && (isSetActiveFlg == false))
		{
			gameObject.SetActive(true);
			
			callBackExec();
			
			isSetActiveFlg = true;
		}
		
		// A deleteTime of 0 means the object is never removed by the count.
		if((deleteTime != 0) && deleteTime <= count && (isDestroy == false))
		{
			if(deleteEffect == true)
			{
				TweenAlpha.Begin(gameObject, 0.25f, 0f);
			}
			else
			{
				Destroy(gameObject);
			}
			
			isDestroy = true;
		}
	}
	
	public CallBack getCallBack()
	{
		return _callBack;
	}
	
	public void setCallBack(CallBack callBack)
	{
		_callBack = callBack;
	}
	
	public void callBackExec()
	{
		if(_callBack == null)
		{
			return;
		}
		else
		{
			_callBack(gameObject);
		}
	}

	public delegate void CallBack(GameObject obj);
}
