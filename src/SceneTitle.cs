/*
 * Pushes the title layer in Awake, then sets tablet support (true, false).
 */
using UnityEngine;

public class SceneTitle : SceneBase
{	
	void Awake()
	{
		pushLayer ("layerTitle/layerTitle");
		ResolutionSupport.Instance().changeTabletSupport(true, false);
	}
}
