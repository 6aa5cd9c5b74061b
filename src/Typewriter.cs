/*
 * Types strings one character at a time into the NGUI label on this GameObject. setData loads a
 * list and starts the timer coroutine, which schedules itself again every typingSpeed seconds.
 * With autoIncrement off, typing stops after the current string and StopEvent fires. With it on,
 * the component moves through the list, wraps at the end and waits pauseTime between strings.
 * Coroutines are started and stopped by name, so freshSlate and next can cancel a running cycle.
 */
using UnityEngine;
using System.Collections;

public class Typewriter : MonoBehaviour {
	
	public delegate void EventHandler(GameObject e);
	public event EventHandler StopEvent;
	
	// PRIVATE
	private int _index;
	private bool _autoIncrement;
	
	private float _pauseTime;
	private float _speed;
	
	private bool _isTyping;
	
	// PRIVATE SHADOWS
	private int count;
	private string fullString;
	private string[] list;

	void Awake () {
		freshSlate();
		_autoIncrement = false;
		_pauseTime = 2f;
		_speed = 0.05f;
	}

	// PUBLIC
	public void setData (string[] stringList)
	{
		// An empty array is ignored, and the previous text and cycle keep running.
		if (stringList.Length > 0) {
			freshSlate();

			list = stringList;
			fullString = list[0];
			
			StartCoroutine("timer");
			isTyping = true;
		}
	}
	
	public void next ()
	{
		StopCoroutine("timer");
		StopCoroutine("pauseTimer");
		count = 0;
		// Uses the list set by setData and wraps to the first string after the last one.
		updateIndex();
		StartCoroutine("timer");
		isTyping = true;
	}

	// PRIVATE
	private IEnumerator timer()
	{
		// count runs up to Length+1: for "ab" the ticks write "", "a" and "ab" and leave count at
		// 3, which ends the string when autoIncrement is off.
		string str = fullString.Substring(0, Mathf.Min(count, fullString.Length));
		write(str);
		
		bool shouldUpdate = false;
		if (count < fullString.Length + 1) {
			count++;
		} else {
			count = 0;
			shouldUpdate = true;
			updateIndex();
		}

		yield return new WaitForSeconds(_speed);

		if ((!_autoIncrement) && (count >= fullString.Length + 1)) {
			isTyping = false;
			dispatchEvent();
		} else if (shouldUpdate) {
			StopCoroutine("timer");
			StartCoroutine("pauseTimer");
		} else {
			StartCoroutine("timer");
		}
	}
	
	private IEnumerator pauseTimer ()
	{
		yield return new WaitForSeconds(_pauseTime);
		StartCoroutine("timer");
	}

	public void write (string type)
	{
		UtilityNGUI.SetTextToUILabel (gameObject, type);
	}

	private void updateIndex ()
	{
		_index++;
		if (_index >= list.Length) {
			_index = 0;
		}
		fullString = list[_index];
	}

	private void freshSlate ()
	{
		// Fresh slate
		count = 0;
		_index = 0;
		fullString = string.Empty;
		write(string.Empty);
		
		StopCoroutine("timer");
		StopCoroutine("pauseTimer");
	}

	public void dispatchEvent ()
	{
		if (StopEvent != null) {
			StopEvent(gameObject);
		}
	}

	// GETTERS / SETTERS
	public bool autoIncrement {
		get { return _autoIncrement; }
		set { _autoIncrement = value; }
	}
	
	public float typingSpeed {
		get { return _speed; }
		set { _speed = value; }
	}
	
	public float pauseTime {
		get { return _pauseTime; }
		set { _pauseTime = value; }
	}

	public int index {
		get { return _index; }
		set { _index = value; }
	}

	public bool isTyping {
		get { return _isTyping; }
		set { _isTyping = value; }
	}
}
