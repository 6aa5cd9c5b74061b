/*
 * Stores the online race type in DataManager before switching to this scene, whose Start pushes
 * the main online race layer.
 */
using UnityEngine;

public class SceneOnlineRaceMain : SceneBase {
	public static void ChangeToOnlineRace(int i_onlineRaceType )
	{
		DataManager.Instance.online_race_type = i_onlineRaceType;
		SceneManager.Instance.changeSceneDisableWithPush ("sceneOnlineRaceMain");
	}
	
	void Start () {
		pushLayer("layerOnlineRace/layerOnlineRaceMain");
	}
}
