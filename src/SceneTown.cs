/*
 * Pushes the town layer in Awake. When the layer is found, scene activation and interruption are
 * forwarded to it as the OnSceneActivated and OnSceneDeactivated messages.
 */
using UnityEngine;

public class SceneTown : SceneBase {

	void Awake () {
		pushLayer("layerTown/layerTown");
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	public override void SceneActivated()
	{
		Transform tr = gameObject.transform.Find("layerTown(Clone)");

		if (tr != null) {
			tr.gameObject.SendMessage("OnSceneActivated");
		}
	}

	public override void SceneInterrupted()
	{
		Transform tr = gameObject.transform.Find("layerTown(Clone)");

		if (tr != null) {
			tr.gameObject.SendMessage("OnSceneDeactivated");
		}
	}
}
