/*
 * Special-up gacha page. Each time the base id is set it looks up the StageInformation with that
 * gachaId and shows its next-stage sprite, draw count and medal cost. It then binds the special-up
 * button to the base id and cost, and disables the button once the remaining gacha limit is used
 * up. A server medal override, applied after this in ActivateWithParameterApply, also updates the
 * cost label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 激熱スペシャルアップガチャ画面
/// </summary>
public class UILayoutGachaSpecialUp : UILayoutGachaBase {

#region Inner Class Define

	[Serializable]
	public class StageInformation : BaseIdInformationBase {
		public int usePoint;

		public int lottery;

		public string nextStateSpriteName;

		public StageInformation() {
			usePoint = 0;
			lottery = 0;
			nextStateSpriteName = string.Empty;
		}
	}

#endregion
#region Public Member Varaiables

	public GameObject specialUpButtonObject;

	public UILabel specialUpLotteryLabel;

	public UILabel specialUpUsePointLabel;

	public UISprite nextStageSprite;

	public string remainingLimitLabelMessage = string.Empty;

	public int remainingLimitLabelFontSize = 24;

	public List<StageInformation> specialUpInformations = new List<StageInformation>();

#endregion
#region Private Member Varaiables
	
#endregion
#region Private Member Function

	protected new void Awake() {
		base.Awake();

		// Subscribing here makes SetBaseLayoutId, called during activation, apply the matching
		// stage data.
		OnCallbackSetBaseLayoutId += ChangeInformationToSpecialUp;
	}

	/// <summary>
	/// 各情報からスペシャルアップ情報へ変更
	/// </summary>
	private void ChangeInformationToSpecialUp() {
		// With no entry for the current base id the page keeps its inspector settings.
		StageInformation specialUp = FindBaseIdInformation<StageInformation>(baseId, specialUpInformations) as StageInformation;
		if(specialUp == null) {
			return;
		}

		// An empty sprite name keeps the current next-stage sprite.
		if(specialUp.nextStateSpriteName != string.Empty) {
			nextStageSprite.spriteName = specialUp.nextStateSpriteName;
			nextStageSprite.MakePixelPerfect();
		}

		if(specialUpLotteryLabel != null && specialUp != null) {
			specialUpLotteryLabel.text = specialUp.lottery + "頭GET";
		}
		
		if(specialUpUsePointLabel != null && specialUp != null) {
			specialUpUsePointLabel.text = "x" + specialUp.usePoint + "枚";
		}
		
		foreach(ButtonInformation buttonInformation in buttonInformations) {
			if(buttonInformation.buttonObject == specialUpButtonObject) {
				buttonInformation.gachaId = baseId;
				buttonInformation.usePoint = specialUp.usePoint;

				// 回数上限なら回数を非表示、ボタンを無効化する
				if(remainingGachaLimit <= 0) {
					specialUpLotteryLabel.text = remainingLimitLabelMessage;
					specialUpLotteryLabel.cachedTransform.localScale = new Vector3(remainingLimitLabelFontSize, remainingLimitLabelFontSize, 0);
					specialUpButtonObject.GetComponent<UIButton>().isEnabled = false;
				}
				else {
					specialUpLotteryLabel.cachedTransform.localScale = new Vector3(45, 45, 0);
					specialUpButtonObject.GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
	}

	/// <summary>
	/// The base class sets the cost and the button's own label; for the special-up button the
	/// separate cost label is kept in step.
	/// </summary>
	protected override void OverrideButtonInformationUseMedal(ButtonInformation i_dest, int i_useMedal) {
		base.OverrideButtonInformationUseMedal(i_dest, i_useMedal);

		if(i_dest.buttonObject != specialUpButtonObject) {
			return;
		}
		
		specialUpUsePointLabel.text = "x" + i_useMedal + "枚";
	}

#endregion
}
