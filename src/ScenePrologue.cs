/*
 * Pushes the prologue layer on start and sets tablet support (false, false).
 */
using UnityEngine;

public class ScenePrologue : SceneBase {

	void Start () 
	{
		pushLayer("layerPrologue");
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	void Update () {
	}
}
