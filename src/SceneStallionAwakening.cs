/*
 * Drives the stallion awakening screens. Start adds three layers (stallion select, confirm and
 * enhance confirm) and shows the select layer first; the public Switch methods move to the other
 * two. AwakeningShareData gives those layers one shared place for the selected stallion's ability
 * list and maximum flag. The base class supplies the anchor, back-button and texture-cleanup
 * handling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逆転スタリオン解放に関わるシーン
/// </summary>
public class SceneStallionAwakening : SceneStallionEnhanceBase
{
	public class AwakeningLayerShareData
	{
		public List<AbilityVisualizer.AbilityInformation> awakeningStallionHasAbitilyInformationList = null;
		public bool isMaxAwakeningEnhancedMaxOnSelectedStallion = false;
		
		public AbilityVisualizer.AbilityInformation FindAwakeningStallionHasAbitilyInformation (int i_index)
		{
			// Returns null when no entry has the index. The list starts null and must be assigned
			// before this is called.
			return awakeningStallionHasAbitilyInformationList.Find (x => x.index == i_index);
		}
	}

	private GameObject selectLayerObject;
	
	private GameObject confirmLayerObject;

	private GameObject enhanceLayerObject;

	private AwakeningLayerShareData awakeningLayerShareData = new AwakeningLayerShareData();
	public AwakeningLayerShareData AwakeningShareData{ get { return this.awakeningLayerShareData; } }

	protected override void Start ()
	{
		base.Start ();

		this.selectLayerObject  = this.AddLayer ("layerEnhance/layerAwakeningStallionSelect");
		this.confirmLayerObject = this.AddLayer ("layerEnhance/layerAwakeningConfirm");
		this.enhanceLayerObject = this.AddLayer ("layerEnhance/layerAwakeningEnhanceConfirm");

		// Layers are switched by the instance names of the objects AddLayer returned.
		SwitchLayer (this.selectLayerObject.name, false, true);
		SoundManager.nextBgm(SoundManager.getLastBgm(), 0.0f);		
	}

	public void SwitchToAwakeningConfirmLayer ()
	{
		SwitchLayer (this.confirmLayerObject.name, true, false);
	}

	public void SwitchToAwakeningEnhanceConfirmLayer()
	{
		SwitchLayer (this.enhanceLayerObject.name, true, false);
	}

	public void PlayTutorial()
	{
		// すでにチュートリアルが開始されていたら何もしない
		var isAlreadyPlayedTutorial = (gameObject.GetComponent<AwakeningTutorialController>() != null);
		// The component check keeps repeated calls from adding a second tutorial controller.
		if (isAlreadyPlayedTutorial)
			return;

		var tutorialController = gameObject.AddComponent<AwakeningTutorialController>();
		tutorialController.Play(this);
	}

    public override void SceneActivated()
    {
        base.SceneActivated();
        // Restarts the last BGM with 0.0f each time the scene becomes active again.
        SoundManager.nextBgm(SoundManager.getLastBgm(), 0.0f);
    }
}
