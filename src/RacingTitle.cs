/*
 * Fills a race title banner from one race record. Apply sets the background by rank and racetrack,
 * then the race name, track, course and condition, and finally places the class badge.
 * SettingClass needs the race name to be set first, because it measures that label to put the
 * badge at its left edge.
 */
using UnityEngine;

/// <summary>
/// レースのタイトル背景部分を表示するクラス.
/// </summary>
public class RacingTitle : MonoBehaviour {

	/// <summary>
	/// タイトル背景.
	/// </summary>
	[SerializeField]
	private UISprite backgroundSprite;

	/// <summary>
	/// レース名ラベル.
	/// </summary>
	[SerializeField]
	private UILabel raceNameLabel;

	/// <summary>
	/// クラスの表示・非表示を行うスプライト.
	/// </summary>
	[SerializeField]
	private UISprite classSprite;

	/// <summary>
	/// 競馬場ラベル.
	/// </summary>
	[SerializeField]
	private UILabel trackNameLabel;

	/// <summary>
	/// コースラベル.
	/// </summary>
	[SerializeField]
	private UILabel racingCurseLabel;

	/// <summary>
	/// 条件ラベル.
	/// </summary>
	[SerializeField]
	private UILabel conditionLabel;


	/// <summary>
	//// 初期化時のクラススプライト位置補正値.
	/// </summary>
	private Vector2 classSpriteRevisePosition = new Vector2( 6f, 2f );


	public void Apply( OneRaceRaceData i_raceData ) {

		// タイトル背景画像.
		UtilityNGUI.ApplySprite( this.backgroundSprite, RaceUtility.getRaceTitleBackgroundTextureName( i_raceData.rank, i_raceData.racetrack_id ), true );

		// レース名.
		UtilityNGUI.ApplyLabelText( this.raceNameLabel, i_raceData.name );

		// クラス表示.
		this.SettingClass( i_raceData.rank, this.raceNameLabel );

		// 競馬場.
		UtilityNGUI.ApplyLabelText( this.trackNameLabel, i_raceData.GetTrackFullname() );

		// コース（例）「芝1400右」.
		UtilityNGUI.ApplyLabelText( this.racingCurseLabel, i_raceData.GetRacingCourseString() );

		// 条件（例）「晴・良」.
		UtilityNGUI.ApplyLabelText( this.conditionLabel, RaceUtility.getStringFromWeather( i_raceData.weather ) + "・" + i_raceData.GetGroundConditionString() );
	}

	/// <summary>
	/// クラスを設定.
	/// </summary>
	private void SettingClass( int i_rank, UILabel i_baseLabel ) {

		var widthAdapter = i_baseLabel.GetComponent<NGUILabelStretcher>();
		if( widthAdapter != null )
			widthAdapter.StretchWidth();

		// relativeSize times the x scale gives the label's width in its parent's units. For
		// example, 0.5 at scale 400 is 200.
		float baseLabelWorldWidth = i_baseLabel.relativeSize.x * i_baseLabel.transform.localScale.x;	// 基準ラベルの横幅.

		// 基本ラベルの横幅、中心の位置からクラス表示位置のローカル座標を求める.
		float positionX = i_baseLabel.transform.localPosition.x - baseLabelWorldWidth / 2f + this.classSpriteRevisePosition.x;
		// positionX is the label's centre minus half its width, which is its left edge, moved
		// right by 6. A centre of 0 and a width of 200 gives -94. The badge's y sits 2 below the
		// label.
		var baseLabelPositionY = i_baseLabel.transform.localPosition.y - this.classSpriteRevisePosition.y;

		// クラススプライトの縦と横の位置を設定.
		this.classSprite.transform.SetLocalPositionX( positionX );
		this.classSprite.transform.SetLocalPositionY( baseLabelPositionY );

		// クラステクスチャを設定.
		UtilityNGUI.ApplySprite( this.classSprite, RaceUtility.getRaceRankTextureName( i_rank ), true );
	}
}
