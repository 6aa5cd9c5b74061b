/*
 * Extends the step gacha layout for the 11-pull variant. Whenever the base layout id is set, it
 * looks up the Step11Information for that id and applies its cost label, button data and frame
 * sprite.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary> ガチャレイアウト段階ステップ.11連用. </summary>
public class UILayoutGacha11Step : UILayoutGachaStep {
	/// <summary>
	/// Step11用インフォメーション
	/// </summary>
	[System.Serializable]
	public class Step11Information : StepInformation {
		public string spriteName;

		public Step11Information() {
			this.spriteName = string.Empty;
		}
	}

	/// <summary>見た目用スプライトデータ</summary>
	[SerializeField]
	private List<Step11Information> step11Informations = null;

	/// <summary>ガチャを回す度に表示される状況演出コマ</summary>
	public List<string> stepPopSprites = new List<string>();

	/// <summary>
	/// 初期化.
	/// </summary>
	protected void Awake() {
		base.Awake();

		// Subscribed after base.Awake so that ChangeInformationToStep11 runs each time the base
		// raises OnCallbackSetBaseLayoutId.
		this.OnCallbackSetBaseLayoutId += this.ChangeInformationToStep11;
	}

	/// <summary>
	/// info to step11
	/// </summary>
	private void ChangeInformationToStep11() {
		// ガチャIDから探す.
		Step11Information findInformation = (Step11Information)this.FindBaseIdInformation<Step11Information>(this.baseId, this.step11Informations);
		// Without a matching entry, the label, the buttons and the frame keep their current
		// values.
		if(findInformation == null) {
			return;
		}

		// 情報を見た目に反映する.
		if(this.stepUsePointLabel != null && findInformation != null) {
			// A usePoint of 5 produces the text x5枚.
			this.stepUsePointLabel.text = "x" + findInformation.usePoint + "枚";
		}

		// ボタンの情報に反映.
		foreach(ButtonInformation one in this.buttonInformations) {
			// Only entries whose button is this step's button receive the gacha id and the cost.
			if(one.buttonObject == this.stepButtonObject){
				one.gachaId = this.baseId;
				one.usePoint = findInformation.usePoint;
			}
		}

		// フレームのスプライトを反映.
		if(findInformation.frameObject != null) {
			UISprite frameObject = findInformation.frameObject.GetComponent<UISprite>();
			if(frameObject != null) {
				frameObject.spriteName = findInformation.spriteName;
				frameObject.MakePixelPerfect();
			}
		}
	}
}
