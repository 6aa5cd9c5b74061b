/*
 * Fetches a race's data over HTTP when this layer starts. On reply it either hands the data to
 * LayerRaceMain and moves to the information phase, or leaves the scene.
 */
using UnityEngine;

public class LayerRaceGetData : LayerRaceBase {    
    // Use this for initialization
    void Start () {
		HttpConnectionScriptRaceGetData script = new HttpConnectionScriptRaceGetData();
		script.initSendData();
		HttpConnection.CallBack call = new HttpConnection.CallBack(this.raceGetDataCallBack);
		LayerConnection.ConnectionStart(script,call);		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void raceGetDataCallBack(HttpConnectionScriptBase script){
		HttpConnectionScriptRaceGetData getScript = (HttpConnectionScriptRaceGetData)script;
		// With no race, the current scene is popped instead of advancing.
		if (getScript.existsRase() == true) {
			layerRaceMain.setOneRaceData (getScript.getOneRaceData ());
			
			layerRaceMain.changePhaseInformationPhase (true);

		} else {
			SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
			SingletonMonoBehaviour<SceneManager>.Instance.enable(false);
		}
	}
}
