/*
 * Step-style video bonus layout: it runs the base Apply, then reads ExtrasJson for the current
 * step sprite name, a button title and a confirm text. It overrides the base values only where
 * those keys are present and the button can cast with uses left.
 */
using System;
using UnityEngine;

/// <summary>
/// VIDEO BONUSレイアウト(各レイアウトはプレハブ内のSTEPラベルの値を切り替えて処理する)
/// </summary>
[ExecuteInEditMode]
public class UILayoutVideoAdGachaStep : UILayoutVideoAdGacha
{
	// 現在のステップスプライト
	[SerializeField]
	private UISprite currentStepSprite;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 各レイアウトごとに情報を適応させる
	/// </summary>
	/// <param name="i_layoutData">I layout data.</param>
	public override void Apply(HttpConnectionVideoAdGachaGetInfo.LayoutData i_layoutData, Action i_requestRefreshAction, Action i_sceneRebranchAction)
	{
		// Runs first because the overrides below replace the text and dialog text the base sets.
		base.Apply(i_layoutData, i_requestRefreshAction, i_sceneRebranchAction);
		// サーバーから送られてくるExtrasJsonを見て、現在のステップのスプライトを切替
		string currentStepName = JsonUtility.getByJsonToString(i_layoutData.ExtrasJson, "current_step_name");
		// Looks up the sprite by exact name in the atlas sprite list; an empty name or no match
		// hides the step sprite.
		UIAtlas.Sprite currentStep = string.IsNullOrEmpty(currentStepName) ? null : currentStepSprite.atlas.spriteList.Find(x => x.name == currentStepName);
		if(currentStep != null)
		{
			currentStepSprite.gameObject.SetActive(true);
			currentStepSprite.spriteName = currentStep.name;
		}
		else
		{
			currentStepSprite.gameObject.SetActive(false);
		}

		// 「ボタンのタイトル」と「コンファームダイアログのテキスト」を
		// 各ステップごとに送られてくるExtrasJsonから取得して変更
		if(gachaRunButton.Actor.CanCast && 0 < i_layoutData.LimitedCount)
		{
			// ボタンのタイトルを移譲して変更
			string buttonTitle = JsonUtility.getByJsonToString(i_layoutData.ExtrasJson, "button_title");
			if(!string.IsNullOrEmpty(buttonTitle))
			{
				gachaRunButton.Text = buttonTitle;
			}

			// コンファームダイアログのテキストも変更
			string comfirmText = JsonUtility.getByJsonToString(i_layoutData.ExtrasJson, "button_comfirm_text");
			if(!string.IsNullOrEmpty(comfirmText))
			{
				gachaRunButton.Actor.ComfirmDialogSetting.Text = comfirmText;
			}
		}
	}
}
