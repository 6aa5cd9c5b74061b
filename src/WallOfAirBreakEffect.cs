/*
 * Plays a one-shot expanding ring. Start launches five iTween value tweens together, and each
 * frame their current values are copied into the CustomRingTrailRenderer on the same object.
 * iTween calls the onupdate and oncomplete methods by name on this object, so those strings must
 * match the method names. The colour tween is the shortest at 0.75 seconds, and its completion
 * destroys the object, so the radius and depth tweens stop before they reach their targets.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CustomRingTrailRenderer))]
public class WallOfAirBreakEffect : MonoBehaviour {
	
	private const int LIFE_TIME = 60;
	
	private CustomRingTrailRenderer customRingTrailRenderer;
	
	private float insideRadius;
	private float outsideRadius;
	private float insidePosZ;
	private float outsidePosZ;
	private Color vertexColor;
	
	// Use this for initialization
	void Awake () {
		vertexColor = Color.white;
		
		insideRadius = 0f;
		outsideRadius = 0f;
		insidePosZ = 0f;
		outsidePosZ = 0f;
	}
	
	void Start () {
		
		// The string must match the renderer's class name, or the lookup finds nothing.
		customRingTrailRenderer = (CustomRingTrailRenderer)gameObject.GetComponent("CustomRingTrailRenderer");
		
		InitValueChangeInsideRadius();
		InitValueChangeOutsideRadius();
		InitValueChangeInsidePosZ();
		InitValueChangeOutsidePosZ();
		InitValueChangeVertexColor();
		
	}
	
	private void InitValueChangeInsideRadius()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",0f);
		animationData.Add("to",1f);
		animationData.Add("time",1.0f);
		animationData.Add("easetype","easeOutQuart");
		animationData.Add("onupdate","ValueChangeInsideRadius");
		iTween.ValueTo(gameObject,animationData);
	}
	
	/// <summary>
	/// Each handler only stores the value it receives; VertexUpdate forwards the stored values to
	/// the renderer.
	/// </summary>
	private void ValueChangeInsideRadius(float value)
	{
		insideRadius = value;
	}
	
	private void InitValueChangeOutsideRadius()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",0.1f);
		animationData.Add("to",1.5f);
		animationData.Add("time",1.0f);
		animationData.Add("easetype","easeOutCubic");
		animationData.Add("onupdate","ValueChangeOutsideRadius");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangeOutsideRadius(float value)
	{
		outsideRadius = value;
	}

	private void InitValueChangeInsidePosZ()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",0f);
		animationData.Add("to",1.75f);
		animationData.Add("time",1.0f);
		animationData.Add("easetype","easeInCubic");
		animationData.Add("onupdate","ValueChangeInsidePosZ");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangeInsidePosZ(float value)
	{
		insidePosZ = value;
	}
	
	
	private void InitValueChangeOutsidePosZ()
	{
		Hashtable animationData = new Hashtable();
		animationData.Add("from",0f);
		animationData.Add("to",2f);
		animationData.Add("time",1.1f);
		animationData.Add("easetype","easeInOutQuad");
		animationData.Add("onupdate","ValueChangeOutsidePosZ");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangeOutsidePosZ(float value)
	{
		outsidePosZ = value;
	}
	
	private void InitValueChangeVertexColor()
	{
		Hashtable animationData = new Hashtable();
		// Only alpha is tweened, from 1 to 0; RGB stays white as set in Awake.
		animationData.Add("from",1f);
		animationData.Add("to",0f);
		animationData.Add("time",0.75f);
		animationData.Add("easetype","easeOutQuad");
		animationData.Add("onupdate","ValueChangeVertexColor");
		animationData.Add("oncomplete","OnCompleteCallback");
		iTween.ValueTo(gameObject,animationData);
	}
	
	private void ValueChangeVertexColor(float value)
	{
		vertexColor.a = value;
	}
	
	private void OnCompleteCallback()
	{
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		VertexUpdate();
		
	}
	
	/// <summary>
	/// Pushes the stored values into the renderer's properties, which the renderer's own Update
	/// turns into vertex positions and colours.
	/// </summary>
	private void VertexUpdate()
	{
		customRingTrailRenderer.insideRadius = insideRadius;
		customRingTrailRenderer.outsideRadius = outsideRadius;
		customRingTrailRenderer.insidePosZ = insidePosZ;
		customRingTrailRenderer.outsidePosZ = outsidePosZ;
		customRingTrailRenderer.vertexColor = vertexColor;
	}
}
