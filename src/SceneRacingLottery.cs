/*
 * Pushes the racing lottery layer in Awake and sets tablet support (false, false).
 */
using UnityEngine;

public class SceneRacingLottery : SceneBase {
	void Awake ()
	{
		pushLayer("layerRacingLottery");
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}
}
