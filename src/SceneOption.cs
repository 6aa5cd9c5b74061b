/*
 * Pushes the option layer and sets tablet support (false, false) in Awake and again each time the
 * scene is activated.
 */
using UnityEngine;

public class SceneOption : SceneBase {

	void Awake ()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	void Start()
	{
		pushLayer("layerOption");
	}

	void Update () {
	}
	
	public override void SceneActivated()
	{
		ResolutionSupport.Instance ().changeTabletSupport (false, false);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}
}
