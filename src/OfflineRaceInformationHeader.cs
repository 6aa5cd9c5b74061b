using System;
using UnityEngine;

/// <summary>
/// レース情報ヘッダー部分の制御
/// </summary>
public class OfflineRaceInformationHeader : RaceInformationHeader
{
	/// <summary>
	/// スキップボタン
	/// </summary>
	[SerializeField]
	private SkipButton skipButton = new SkipButton();

	/// <summary>
	/// スキップボタン
	/// </summary>
	public SkipButton Skip
	{
		get
		{
			return this.skipButton;
		}
	}

	/// <summary> スキップボタン </summary>
	[Serializable]
	public class SkipButton : RaceInformationHeader.Button
	{
		/// <summary> ボタンのテクスチャを「スキップ」から「次へ進む」に変更する </summary>
		public void ChangeSpriteSkipToFinish()
		{
			// The last argument is false here but true in RaceCapIcon, so this button does not
			// take the same sprite handling as the cap icons.
			UtilityNGUI.ApplySprite(this.sprite, "CommonButtonFinish", false);
		}
	}
}
