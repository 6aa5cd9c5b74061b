/*
 * Gacha selection page. Each time the base id is set it looks up the SelectionInformation with
 * that gachaId and shows its medal cost and title and face sprites. It then binds the selection
 * button to the base id and cost, and disables the button once the remaining gacha limit is used
 * up. A server medal override, applied after this in ActivateWithParameterApply, also updates the
 * selection cost label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// セレクション画面
/// </summary>
public class UILayoutGachaSelection : UILayoutGachaBase {

#region Inner Class Define

	[Serializable]
	public class SelectionInformation : BaseIdInformationBase {
		public int usePoint;
		public string titeSpriteName;
		public string faceSpriteName;

		public SelectionInformation() {
			usePoint = 0;
			titeSpriteName = string.Empty;
			faceSpriteName = string.Empty;
		}
	}

#endregion
#region Public Member Varaiables

	public GameObject selectionButtonObject;

	public UILabel selectionLotteryLabel;

	public UILabel selectionUsePointLabel;

	public UISprite titleSprite;

	public UISprite faceSprite;

	public string remainingLimitLabelMessage = string.Empty;

	public int remainingLimitLabelFontSize = 24;

	public List<SelectionInformation> selectionInformations = new List<SelectionInformation>();

#endregion
#region Private Member Varaiables

#endregion
#region Private Member Function

	protected new void Awake() {
		base.Awake();

		// Subscribing here makes SetBaseLayoutId, called during activation, apply the matching
		// selection data.
		OnCallbackSetBaseLayoutId += ChangeInformationToSelection;
	}

	/// <summary>
	/// 各情報からセレクション画面情報へ変更
	/// </summary>
	private void ChangeInformationToSelection() {
		// With no entry for the current base id the page keeps its inspector settings.
		SelectionInformation selection = FindBaseIdInformation<SelectionInformation>(baseId, selectionInformations) as SelectionInformation;
		if(selection == null) {
			return;
		}
		
		if(selectionUsePointLabel != null && selection != null) {
			selectionUsePointLabel.text = "x" + selection.usePoint + "枚";
		}

		if(titleSprite != null) {
			titleSprite.spriteName = selection.titeSpriteName;
			titleSprite.MakePixelPerfect();
		}

		if(faceSprite != null) {
			faceSprite.spriteName = selection.faceSpriteName;
			faceSprite.MakePixelPerfect();
		}

		foreach(ButtonInformation buttonInformation in buttonInformations) {
			if(buttonInformation.buttonObject == selectionButtonObject) {
				buttonInformation.gachaId = baseId;
				buttonInformation.usePoint = selection.usePoint;

				// 回数上限なら回数を非表示、ボタンを無効化する
				if(remainingGachaLimit <= 0) {
					selectionLotteryLabel.text = remainingLimitLabelMessage;
					selectionLotteryLabel.cachedTransform.localScale = new Vector3(remainingLimitLabelFontSize, remainingLimitLabelFontSize, 0);
					selectionButtonObject.GetComponent<UIButton>().isEnabled = false;
				}
				else {
					selectionLotteryLabel.cachedTransform.localScale = new Vector3(45, 45, 0);
					selectionButtonObject.GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
	}

	/// <summary>
	/// The base class sets the cost and the button's own label; for the selection button the
	/// separate cost label is kept in step.
	/// </summary>
	protected override void OverrideButtonInformationUseMedal(ButtonInformation i_dest, int i_useMedal) {
		base.OverrideButtonInformationUseMedal(i_dest, i_useMedal);

		if(selectionButtonObject != i_dest.buttonObject) {
			return;
		}
		
		selectionUsePointLabel.text = "x" + i_useMedal + "枚";
	}

#endregion
}
