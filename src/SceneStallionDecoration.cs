/*
 * Drives the stallion sticker decoration screens. Start adds a stallion select layer and a confirm
 * layer and shows select first. The confirm layer is opened by SwitchToDecorationConfirmLayer or
 * by OnPushFrameSelectButton, which perform the same switch. DecorationShareData carries the
 * selected stallion's abilities, the post-decoration horse data and status, and a caution string
 * between those layers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 種牡馬強化のステッカー装飾に関わるシーン
/// </summary>
public class SceneStallionDecoration : SceneStallionEnhanceBase
{
	public class DecorationLayerShareData
	{
		public List<AbilityVisualizer.AbilityInformation> stallionHasAbitilyInformationList = null;
		public JSONObject afterHorseData;
		public HorseStatusVisualizer.StatusData decorationStallionStatus = null;
		public List<AbilityVisualizer.AbilityInformation> decorationStallionHasAbitilyInformationList = null;
		public string decideCautionStr = string.Empty;
		public bool isMaxAwakeningEnhancedMaxOnSelectedStallion = false;
		
		/// <summary>
		/// Both finders return null when no entry matches the index. Both lists start null, so each
		/// must be assigned before its finder is called.
		/// </summary>
		public AbilityVisualizer.AbilityInformation FindStallionHasAbitilyInformation (int i_index)
		{
			return stallionHasAbitilyInformationList.Find (x => x.index == i_index);
		}

		public AbilityVisualizer.AbilityInformation FindDecorationStallionHasAbitilyInformation (int i_index)
		{
			return decorationStallionHasAbitilyInformationList.Find (x => x.index == i_index);
		}
	}

	private GameObject selectLayerObject;

	private GameObject confirmLayerObject;

	private DecorationLayerShareData decorationLayerShareData = new DecorationLayerShareData();
	public DecorationLayerShareData DecorationShareData{ get { return this.decorationLayerShareData; } }

	protected override void Start ()
	{
		base.Start ();
		this.selectLayerObject = this.AddLayer ("layerEnhance/layerDecorationStallionSelect");
		this.confirmLayerObject = this.AddLayer ("layerEnhance/layerDecorationConfirm");
		
		SwitchLayer (this.selectLayerObject.name, false, true);
		SoundManager.nextBgm(SoundManager.getLastBgm(), 0.0f);
	}

	public void SwitchToDecorationConfirmLayer()
	{
		SwitchLayer (this.confirmLayerObject.name, true, false);
	}	

	private void OnPushFrameSelectButton (GameObject i_target)
	{
		//各フレーム確定間違い防止画面を開く
		SwitchLayer (this.confirmLayerObject.name, true, false);
	}	
}
