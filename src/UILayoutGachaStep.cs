/*
 * Step gacha layout that highlights the current step and passes its cost to the step button. Awake
 * greys every step's bonus frame and subscribes to the base layout-id callback. Each time that
 * callback fires, the step matching baseId has its frame turned white and the current-frame marker
 * moved onto it. The cost label is then set, and the step button entry is updated with baseId and
 * usePoint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ui layout gacha step.
/// </summary>
public class UILayoutGachaStep : UILayoutGachaBase
{	
	[Serializable]
	public class StepInformation : BaseIdInformationBase
	{
		public int usePoint;
		public GameObject frameObject;// ボーナスフレーム用オブジェクト.
		
		public StepInformation(){
			usePoint = 0;
			frameObject = null;
		}
	}
	
	[SerializeField]
	public List<StepInformation> stepInformations = new List<StepInformation>();
	
	/// <summary>
	/// The step button object.
	/// </summary>
	public GameObject stepButtonObject;
	/// <summary>
	/// The current frame object.
	/// </summary>
	public GameObject currentFrameObject;
	
	public UILabel stepUsePointLabel;
	
	protected new void Awake(){
		base.Awake();
		
		foreach(StepInformation elem in stepInformations){
			//ボーナスフレームをグレーでいったん初期化
			if(elem.frameObject != null){
				UISprite frameUiSprite = elem.frameObject.GetComponent<UISprite>();
				// The frame object must carry a UISprite, because the component is used without a
				// null check.
				frameUiSprite.color = Color.gray;
			}
		}
		
		OnCallbackSetBaseLayoutId += ChangeInformationToStep;
	}
	
	private void ChangeInformationToStep(){
		StepInformation setInformation = (StepInformation)FindBaseIdInformation(baseId, stepInformations);
			
		if(setInformation == null){ return; }
		
		if(setInformation.frameObject != null){
			UISprite frameUiSprite = setInformation.frameObject.GetComponent<UISprite>();
			frameUiSprite.color = Color.white;
			
			if(currentFrameObject != null){
				currentFrameObject.transform.localPosition = setInformation.frameObject.transform.localPosition;
			}
		}

		if (stepUsePointLabel != null && setInformation != null)
		{
			// For example, usePoint 3 gives "x3枚".
			stepUsePointLabel.text = "x" + setInformation.usePoint + "枚";
		}
		
		// Every button entry whose buttonObject is stepButtonObject is updated, so the button
		// sends the current step's id and cost.
		foreach(ButtonInformation elem in buttonInformations) {
			if(elem.buttonObject == stepButtonObject){
                elem.gachaId = baseId;
                elem.usePoint = setInformation.usePoint;
			}
		}
	}
}
