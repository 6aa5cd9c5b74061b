/*
 * Moves this object's world position from StartPos to EndPos with one iTween value tween per axis,
 * then destroys the object. X and Y each get a random duration of 0.5 to 1 second and one of three
 * random easings. Z takes exactly 1 second, and its completion destroys the object, so the X and Y
 * tweens never run longer than Z.
 */
using UnityEngine;
using System.Collections;

public class WindLineEffect : MonoBehaviour {
	
	public WindLineEffect()
	{}
	
	public Vector3 StartPos { get; set; }
	public Vector3 EndPos { get; set; }
	
	// Use this for initialization
	void Awake()
	{
		// Awake resets both to the origin, so callers must set them after Awake and before Start
		// for the tweens to use them.
		StartPos = new Vector3(0,0,0);
		EndPos = new Vector3(0,0,0);
	}

	void Start () {
		InitValueChangePosX();
		InitValueChangePosY();
		InitValueChangePosZ();
	}

	// Update is called once per frame
	void Update () {

	}
	
	private void InitValueChangePosZ()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.z);
		animationData.Add("to",EndPos.z);
		animationData.Add("time",1.0f);
		animationData.Add("easetype","easeOutQuart");
		animationData.Add("onupdate","ValueChangePosZ");
		animationData.Add("oncomplete","OnCompleteCallback");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosZ(float value)
	{
		// Each handler writes one axis and keeps the other two, so the three tweens can run at the
		// same time without overwriting each other.
		Vector3 pos = transform.position;
		pos.z = value;
		transform.position = pos;
	}

	
	private void InitValueChangePosX()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.x);
		animationData.Add("to",EndPos.x);
		animationData.Add("time",UnityEngine.Random.Range(0.5f,1f));
		// Integer Random.Range excludes its upper bound, so cases 0, 1 and 2 are each picked with
		// equal chance.
		switch(UnityEngine.Random.Range(0,3)){
			case 0:
				animationData.Add("easetype","easeOutCirc");
				break;
			case 1:
				animationData.Add("easetype","easeInCirc");
				break;
			case 2:
				animationData.Add("easetype","easeInOutCirc");
				break;
		}
		animationData.Add("onupdate","ValueChangePosX");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosX(float value)
	{
		Vector3 pos = transform.position;
		pos.x = value;
		transform.position = pos;
	}

	
	private void InitValueChangePosY()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.y);
		animationData.Add("to",EndPos.y);
		animationData.Add("time",UnityEngine.Random.Range(0.5f,1f));
		switch(UnityEngine.Random.Range(0,3)){
			case 0:
				animationData.Add("easetype","easeOutCirc");
				break;
			case 1:
				animationData.Add("easetype","easeOutSine");
				break;
			case 2:
				animationData.Add("easetype","easeInOutCirc");
				break;
			
		}
		animationData.Add("onupdate","ValueChangePosY");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosY(float value)
	{
		Vector3 pos = transform.position;
		pos.y = value;
		transform.position = pos;
	}

	
	
	private void OnCompleteCallback()
	{
		Destroy(gameObject);
	}
}
