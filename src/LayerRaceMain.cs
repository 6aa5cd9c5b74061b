/*
 * Owns the race flow: it keeps the shared OneRaceData and swaps child layers as the race moves
 * from data fetch to information, race and result. Each phase change can pop the current layer,
 * then pushes that phase's prefab and gives the new layer a back reference to this object. Child
 * layers use that reference to read the data and request the next phase.
 */
using UnityEngine;

public class LayerRaceMain : LayerBase {

	public enum PHASE{
		DATA_GET,
		INFORMATION,
		RACE,
		RESULT,
	}

	private OneRaceData _oneRaceData;
	private OneRaceHorseData _oneRaceHorseData;
	public string classUp="0";
	public string statusOpen="0";
	// Use this for initialization
	void Start () {
		// Pushes the data-fetch layer first; the camera and quality settings follow.
		this.changePhaseDataGetPhase ();
		SuperCamera camera = GameObject.Find("Camera(3D)").GetComponent<SuperCamera>();
		camera.zoom = 25;
		camera.startZoom = 25;
		camera.endZoom = 25;

		int targetLv = 0;
		// Stored quality 0 and 1 map to themselves and 2 maps to 5; any other stored value keeps
		// 0.
		switch( PreviewLabs.PlayerPrefs.GetInt("QUALITY_LV",0) ){
		case 0: targetLv = 0; break;
		case 1: targetLv = 1; break;
		case 2: targetLv = 5; break;
		}
		UtilityFunction.changeQuality(targetLv);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setOneRaceData (OneRaceData data){
		this._oneRaceData = data;
	}

	public OneRaceData getOneRaceData (){
		return this._oneRaceData;
	}


	public void changePhaseDataGetPhase (bool popLayer = false){
		this.changePhase (LayerRaceMain.PHASE.DATA_GET, popLayer);
	}

	public void changePhaseInformationPhase (bool popLayer = false){
		this.changePhase (LayerRaceMain.PHASE.INFORMATION, popLayer);
	}

	public void changePhaseRacePhase (bool popLayer = false){
		this.changePhase (LayerRaceMain.PHASE.RACE, popLayer);
	}

	public void changePhaseResultPhase (bool popLayer = false){
		this.changePhase (LayerRaceMain.PHASE.RESULT, popLayer);
	}

	private void changePhase (LayerRaceMain.PHASE phase, bool popLayer = false){
		if (popLayer) {
			this.popLayer ();
		}
		GameObject obj = null;
		switch (phase) {
		 case LayerRaceMain.PHASE.DATA_GET:
            obj = this.pushLayer ("layerRace/layerRaceGetData");
			break;
		 case LayerRaceMain.PHASE.INFORMATION:
            obj = this.pushLayer ("layerRace/layerRaceInformation");
			break;
		case LayerRaceMain.PHASE.RACE:
            obj = this.pushLayer ("layerRace/layerRaceRace");
			break;
		case LayerRaceMain.PHASE.RESULT:
            obj = this.pushLayer ("layerRace/layerRaceResult");
			break;
		}
		// Unity's bool conversion skips a null or destroyed object. The pushed prefab must carry a
		// LayerRaceBase component, or script is null on the next lines.
		if (obj) {
			var script = (LayerRaceBase)obj.GetComponent<LayerRaceBase>();
			script.layerRaceMain = this;
		}
	}

	/// <summary>
	/// Reads and writes the same field as setOneRaceData and getOneRaceData.
	/// </summary>
	public OneRaceData oneRaceData {
		get {
			return this._oneRaceData;
		}
		set {
			this._oneRaceData = value;
		}
	}
	
	public OneRaceHorseData oneRaceHorseData {
		get {
			return this._oneRaceHorseData;
		}
		set {
			this._oneRaceHorseData = value;
		}
	}
}
