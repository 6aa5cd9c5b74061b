/*
 * Copies five public values each frame into the sibling CustomRingTrailRenderer, using alpha as
 * the alpha of a white ring colour. These values, and DeleteCallback, which destroys the object,
 * are driven from outside this class.
 */
using UnityEngine;

[RequireComponent(typeof(CustomRingTrailRenderer))]
public class WallOfAirBreakEffectUseAnimation : MonoBehaviour {
	
	private const int LIFE_TIME = 60;
	
	private CustomRingTrailRenderer customRingTrailRenderer;
	
	public float InsideRadius;
	public float OutsideRadius;
	public float InsidePosZ;
	public float OutsidePosZ;
	public float alpha;
	
	private Color VertexColor;
	
	// Use this for initialization
	void Awake () {
		VertexColor = Color.white;
		
		// Zeroed in Awake, so any values set before Awake are overwritten.
		InsideRadius = 0f;
		OutsideRadius = 0f;
		InsidePosZ = 0f;
		OutsidePosZ = 0f;
	}
	
	void Start () {
		customRingTrailRenderer = (CustomRingTrailRenderer)gameObject.GetComponent("CustomRingTrailRenderer");
	}


	public void DeleteCallback()
	{
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		VertexUpdate();
		
	}
	
	private void VertexUpdate()
	{
		VertexColor.a = alpha;
		customRingTrailRenderer.insideRadius = InsideRadius;
		customRingTrailRenderer.outsideRadius = OutsideRadius;
		customRingTrailRenderer.insidePosZ = InsidePosZ;
		customRingTrailRenderer.outsidePosZ = OutsidePosZ;
		customRingTrailRenderer.vertexColor = VertexColor;
	}
}
