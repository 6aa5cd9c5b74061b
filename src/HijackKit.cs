/*
 * Base MonoBehaviour for a kit prefab. On Awake it registers its two serialized anchor objects
 * with ResolutionSupport, and on OnDestroy it clears them again. It also hands out Bezier units
 * whose coroutines run on this component. Subclasses that override Awake or OnDestroy must call
 * the base so that registering and clearing stay paired.
 */
using UnityEngine;
using Hijack;
using HijackUnit;

public class HijackKit : MonoBehaviour {

	#region field
	[SerializeField] protected GameObject anchorUpObject = null;
	[SerializeField] protected GameObject anchorBottomObject = null;
	#endregion

	#region public unityMethod
	protected virtual void Awake ()
	{
		//mコンポン、繁。
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);
		ResolutionSupport.entryAnchorBottom(anchorBottomObject, false);
	}

	protected virtual void Start () {}
	protected virtual void Update () {}
	
	protected virtual void OnDestroy()
	{
		ResolutionSupport.clearAnchorUp(anchorUpObject);
		ResolutionSupport.clearAnchorBottom(anchorBottomObject);
	}
	#endregion
	
	#region HijackUnitDeploy
	/// <summary>
	/// The kit is passed in as the coroutine host, so the unit's coroutines end when this component
	/// is destroyed or its GameObject is deactivated.
	/// </summary>
	public BezierInjector CreateBezierInjector(){
		return new BezierInjector(this);
	}

	public BezierRotator CreateBezierRotator(){
		return new BezierRotator(this);
	}
	#endregion

	#region shareMethodInKit
	public GameObject CloneObject(GameObject i_origin , Transform i_parent){
			var _go = Instantiate<GameObject>(i_origin);		
			TransformExtension.SetParentNormalize(_go.transform , i_parent);
			// This runs after reparenting, so the clone takes the origin's local position under
			// the new parent. For example, an origin at local (1,0,0) lands at (1,0,0) relative to
			// i_parent.
			_go.transform.localPosition = i_origin.transform.localPosition;
			return _go;
	}

	/// <summary>
	/// Destroys the whole kit GameObject, not only this component.
	/// </summary>
	public void Destroy(){
		UnityEngine.Object.Destroy(gameObject);
	}
	#endregion

}
