/*
 * Pushes the support widget layer and sets tablet support (false, false) in Awake and on each
 * reactivation. When destroyed, it sets tablet support to (true, false).
 */
using UnityEngine;

public class SceneSupportWidget : SceneBase 
{
	void Awake()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	void Start ()
	{
		pushLayer("layerSupportWidget");
	}
	
	void Update ()
	{
	}

	public override void SceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		ResolutionSupport.Instance().changeTabletSupport(true, false);
	}
}
