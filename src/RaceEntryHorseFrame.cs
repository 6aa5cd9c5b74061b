using UnityEngine;

/// <summary>
/// Base row for a race entry. Subclasses change the individual Setting steps, and ApplyData keeps
/// the order in which they are applied.
/// </summary>
public class RaceEntryHorseFrame : UIScrollItem {

    /// <summary>
    /// 馬名ラベル.
    /// </summary>
    [SerializeField]
    protected UILabel horseNameLabel;

    /// <summary>
    /// 騎手名ラベル.
    /// </summary>
    [SerializeField]
    protected UILabel jockeyNameLabel;

	/// <summary>
	/// 馬年齢ラベル.
	/// </summary>
	[SerializeField]
	protected UILabel horseAgeLabel;

	/// <summary>
	/// 体重ラベル.
	/// </summary>
	[SerializeField]
	protected UILabel horseWeightLabel;

	/// <summary>
	/// 体重差分ラベル.
	/// </summary>
	[SerializeField]
	protected UILabel horseWeightDifferenceLabel;

	/// <summary>
	/// オッズラベル.
	/// </summary>
	[SerializeField]
	protected UILabel oddsLabel;


	/// <summary>
	/// データの反映.
	/// </summary>
	/// <param name="i_oneRaceHorseData">単走馬データ.</param>
	public virtual void ApplyData( OneRaceHorseData i_oneRaceHorseData ) {

		// 名前.
		this.SettingHorseName( i_oneRaceHorseData.name, i_oneRaceHorseData.mine_flg );

		// 騎手名.
		this.SettingJockeyName( i_oneRaceHorseData.jockey_short_name, i_oneRaceHorseData.jockey_full_name );
	
		// 年齢.
		UtilityNGUI.ApplyLabelText( this.horseAgeLabel, i_oneRaceHorseData.GetSexAndAgeString() );

		// 体重.
		this.SettingHorseWeight( i_oneRaceHorseData.weight, i_oneRaceHorseData.best_weight );

		// オッズ.
		this.SettingOdds( i_oneRaceHorseData.odds, i_oneRaceHorseData.oddsRanking );
	}

	/// <summary>
	/// 馬名を設定.
	/// </summary>
	/// <param name="i_horseName">馬名.</param>
	/// <param name="i_isMine">自分の持ち馬かどうか.</param>
	protected virtual void SettingHorseName( string i_horseName, bool i_isMine ) {

		// Colour is only ever set to green and never reset, so a reused row that turns to another
		// horse keeps the green.
		UtilityNGUI.ApplyLabelText( this.horseNameLabel, i_horseName );

		// 自分の持ち馬の場合、緑色にして強調させる.
		if( i_isMine )
			this.horseNameLabel.color = new Color( 0f, 180f / 255f, 0 );	// 緑色.
	}

	/// <summary>
	/// 騎手名を設定.
	/// </summary>
	/// <param name="i_jockeyName">騎手名.</param>
	/// <param name="i_jockeyFullName">騎手フルネーム.</param>
	protected virtual void SettingJockeyName( string i_jockeyName, string i_jockeyFullName ) {

		// The base row shows the short name.
		UtilityNGUI.ApplyLabelText( this.jockeyNameLabel, i_jockeyName );
	}

	/// <summary>
	/// 体重を設定.
	/// </summary>
	/// <param name="i_weight">体重.</param>
	/// <param name="i_bestWeight">ベスト体重.</param>
	protected virtual void SettingHorseWeight( int i_weight, int i_bestWeight ) {

		this.ApplyHorseWeight( i_weight, i_bestWeight, true, false );
	}

	/// <summary>
	/// オッズを設定.
	/// </summary>
	/// <param name="i_odds">オッズ.</param>
	protected virtual void SettingOdds( float i_odds, int i_oddsRanking ) {

		// 人気順位により色を変更.
		UtilityNGUI.ApplyLabelText( this.oddsLabel, string.Format( "{0:f1}", i_odds ) );
		// Only the favourite, ranking 1, turns red, and the colour is never reset afterwards.
		if( ( i_oddsRanking -1 ) == 0 )
			this.oddsLabel.color = Color.red;
	}

	/// <summary>
	/// 体重表示の設定.
	/// </summary>
	protected void ApplyHorseWeight( int i_weight, int i_bestWeight, bool i_changeDifferenceColor, bool i_addWeightUnit ) {

		// 体重.
		string weightText = !i_addWeightUnit ? i_weight.ToString() : i_weight.ToString() + "kg";
		// The full-width signs ＋ and － are used in the difference text below.
		UtilityNGUI.ApplyLabelText( this.horseWeightLabel, weightText );

		// 体重増減表示.
		int diff = i_weight - i_bestWeight;
		// For example, weight 480 against best 476 gives "(＋4)", red when colouring is on. 474
		// against 476 gives "(－2)", which is not coloured because only a difference beyond 2 is.
		string differenceText = string.Empty;

		// 維持.
		if( diff == 0 )
			differenceText = "±" + diff.ToString();

		// 以下、増減.
		else if( diff > 0 ) {

			// 増加かつ増加差分が2kgより上なら.
			if( i_changeDifferenceColor && diff > 2 )
				differenceText = "[FF0000]＋" + diff + "[-]";
			else
				differenceText = "＋" + diff;
		}

		// 以下、減少.
		else {

			// 減少かつ減少差分が2kgより上なら.
			if( i_changeDifferenceColor && diff < -2 )
				differenceText = "[0000FF]－" + System.Math.Abs( diff ) + "[-]";
			else
				differenceText = "－" + System.Math.Abs( diff );
		}

		// An unchanged weight gives "(±0)".
		UtilityNGUI.ApplyLabelText( this.horseWeightDifferenceLabel, "(" + differenceText + ")" );
	}
}
