/*
 * Hosts the training layer and passes the horse status and tutorial flag on to it. Awake renames
 * the pushed layer to layerTraining. OnDestroy removes World/training and any
 * trainingPowerUpEffect left under the 2D camera anchor.
 */
using UnityEngine;

public class SceneTraining : SceneBase {
	public HorseBase.STATUS horseStatus;
	
	private GameObject layerTraining;

	void Awake () {
		layerTraining = pushLayer("layerTraining");
		layerTraining.name = "layerTraining";
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	void Update () {
		
	}

	public void setMyHorseId(HorseBase.STATUS status)
	{
		horseStatus = status;
		layerTraining.GetComponent<LayerTraining>().setMyHorseId( status);
	}

	public void setTutorialFlag(bool flag=true)
	{
		var selection = layerTraining.GetComponent<LayerTraining> ().getSelectionScreen();
		// The tutorial flag reaches TrainingSelect through the selection screen the layer returns.
		selection.GetComponent<TrainingSelect> ().tutorialFlag = flag;
	}

	public override void SceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		GameObject go = GameObject.Find("World/training");
		if (go != null) {
			GameObject.Destroy(go);
		}
		if(GameObject.Find("Camera(2D)/Anchor(Up)/trainingPowerUpEffect(Clone)"))
		{
			GameObject.Destroy(GameObject.Find("Camera(2D)/Anchor(Up)/trainingPowerUpEffect(Clone)"));
		}
	}
}
