/*
 * Pushes the race main layer on start, and on destroy removes World/race if that object exists.
 */
using UnityEngine;

public class SceneRaceMain : SceneBase {

	void Start () {
		pushLayer("layerRace/layerRaceMain");
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		GameObject go = GameObject.Find("World/race");
		if (go != null) {
			GameObject.Destroy(go);
		}
	}

	public override void SceneActivated()
	{
	}

	public override void SceneInterrupted()
	{
	}
}
