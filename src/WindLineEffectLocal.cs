/*
 * Animates a trail head along a random path. iTween tweens nowPos axis by axis, and alpha as well,
 * and each Update passes both to the CustomLocalTrailRenderer on the same object. deleteTime,
 * chosen in Awake between 0.8 and 1.0 seconds, sets the length of the Z tween, and deleteTime
 * minus 0.2 sets the alpha fade, whose completion destroys the object. With deleteTime 0.9, the
 * object goes at 0.7 seconds, before the Z tween and the 0.8 to 1 second X and Y tweens finish.
 */
using UnityEngine;
using System.Collections;

public class WindLineEffectLocal : MonoBehaviour {
	
	public Vector3 nowPos;
	public float alpha;
	
	public float deleteTime;
	
	private CustomLocalTrailRenderer customLocalTrailRenderer;
	
	public WindLineEffectLocal()
	{}
	
	public Vector3 StartPos { get; set; }
	public Vector3 EndPos { get; set; }
	
	// Use this for initialization
	void Awake()
	{
		StartPos = new Vector3(0,0,0);
		EndPos = new Vector3(0,0,0);
		nowPos = new Vector3(0,0,0);
		// This value holds only until the alpha tween's first update, which starts the fade from
		// 0.8.
		alpha = 0.7f;
		deleteTime = UnityEngine.Random.Range(0.8f, 1.0f);
	}

	void Start () {

		InitValueChangePosX();
		InitValueChangePosY();
		InitValueChangePosZ();
		
		InitValueChangeAlpha();
		
		customLocalTrailRenderer = (CustomLocalTrailRenderer)gameObject.GetComponent("CustomLocalTrailRenderer");
		
		// The renderer is initialised at StartPos, so StartPos must be set before Start runs.
		nowPos = StartPos;
		customLocalTrailRenderer.init(nowPos);
	}

	void Update () {
	
		customLocalTrailRenderer.TopPosition = nowPos;
		customLocalTrailRenderer.setAlpha(alpha);
	}
	
	private void InitValueChangePosZ()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.z);
		animationData.Add("to",EndPos.z);
		animationData.Add("time",deleteTime);
		animationData.Add("easetype","easeOutQuart");
		animationData.Add("onupdate","ValueChangePosZ");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosZ(float value)
	{
		// Each handler updates only its own axis of nowPos, so the three position tweens combine.
		nowPos.z = value;
	}

	
	private void InitValueChangePosX()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.x);
		animationData.Add("to",EndPos.x);
		animationData.Add("time",UnityEngine.Random.Range(0.8f,1f));
		switch(UnityEngine.Random.Range(0,3)){
			case 0:
				animationData.Add("easetype","easeOutExpo");
				break;
			case 1:
				animationData.Add("easetype","easeOutCirc");
				break;
			case 2:
				animationData.Add("easetype","easeInOutQuad");
				break;
		}
		animationData.Add("onupdate","ValueChangePosX");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosX(float value)
	{
		nowPos.x = value;
	}
	
	private void InitValueChangePosY()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",StartPos.y);
		animationData.Add("to",EndPos.y);
		animationData.Add("time",UnityEngine.Random.Range(0.8f,1f));
		switch(UnityEngine.Random.Range(0,3)){
			case 0:
				animationData.Add("easetype","easeOutExpo");
				break;
			case 1:
				animationData.Add("easetype","easeOutCirc");
				break;
			case 2:
				animationData.Add("easetype","easeInOutQuad");
				break;
			
		}
		animationData.Add("onupdate","ValueChangePosY");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangePosY(float value)
	{
		nowPos.y = value;
	}


	private void InitValueChangeAlpha()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",0.8f);
		animationData.Add("to",0f);
		// For deleteTime from 0.8 to 1.0, this gives a fade of 0.6 to 0.8 seconds.
		animationData.Add("time",(deleteTime - 0.2f));
		animationData.Add("easetype","easeOutCirc");
		animationData.Add("onupdate","ValueChangeAlpha");
		animationData.Add("oncomplete","OnCompleteCallback");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangeAlpha(float value)
	{
		alpha = value;
	}
	
	private void OnCompleteCallback()
	{
		Destroy(gameObject);
	}
}
