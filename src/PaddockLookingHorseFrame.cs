using UnityEngine;

/// <summary>
/// Paddock row. It shows the helmet-coloured number sprite, always the jockey's full name, the
/// weight in kg without difference colouring, and the odds with their ranking.
/// </summary>
public class PaddockLookingHorseFrame : RaceEntryHorseFrame {

    /// <summary>
    /// 馬番スプライト.
    /// </summary>
    [SerializeField]
    private UISprite numberSprite;

	/// <summary>
	/// Here the second argument is the horse carriage value used for the helmet colour, not the
	/// field size as in the newspaper frame.
	/// </summary>
	public virtual void ApplyData( OneRaceHorseData i_oneRaceHorseData, int i_horseCarriage ) {

		base.ApplyData( i_oneRaceHorseData );
		this.SettingNumber( i_oneRaceHorseData.number, i_horseCarriage );
	}

	/// <summary>
	/// 馬番を設定.
	/// </summary>
	protected virtual void SettingNumber( int i_number, int i_horseCarriage ) {

		// Converted to one-based before it is used for both the colour lookup and the sprite name.
		int number = i_number + 1;
		string colorName = UtilityFunction.getHelmetColor( number, i_horseCarriage );
		UtilityNGUI.ApplySprite( this.numberSprite, "PaddockNo" + number.ToString() + colorName, false );
	}

	/// <summary>
	/// 馬名を設定.
	/// </summary>
	/// <param name="i_horseName">馬名.</param>
	/// <param name="i_isMine">自分の持ち馬かどうか.</param>
	protected override void SettingHorseName( string i_horseName, bool i_isMine ) {
		
		// 自分の物かは関係ない.
		UtilityNGUI.ApplyLabelText( this.horseNameLabel, i_horseName );
	}

	/// <summary>
	/// 騎手名を設定.
	/// </summary>
	/// <param name="i_jockeyName">騎手名.</param>
	/// <param name="i_jockeyFullName">騎手フルネーム.</param>
	protected override void SettingJockeyName( string i_jockeyName, string i_jockeyFullName ) {

		// 短い名前は使わない.
		UtilityNGUI.ApplyLabelText( this.jockeyNameLabel, i_jockeyFullName + " 騎手" );
	}

	/// <summary>
	/// 体重を設定.
	/// </summary>
	/// <param name="i_weight">体重.</param>
	/// <param name="i_bestWeight">ベスト体重.</param>
	protected override void SettingHorseWeight( int i_weight, int i_bestWeight ) {

		// Appends "kg" and never colours the difference.
		this.ApplyHorseWeight( i_weight, i_bestWeight, false, true );
	}

	/// <summary>
	/// オッズを設定.
	/// </summary>
	/// <param name="i_odds">オッズ.</param>
	/// <param name="i_oddsRanking">人気ランキング.</param>
	protected override void SettingOdds( float i_odds, int i_oddsRanking ) {

		// 表示文字列.
		string str = "単勝 " + string.Format( "{0:f1}", i_odds ) + "倍 " + "(" + i_oddsRanking + "番人気" + ")";
		// For example, 3.25 with ranking 2 gives "単勝 3.2倍 (2番人気)" or 3.3, depending on rounding.
		UtilityNGUI.ApplyLabelText( this.oddsLabel, str );
	}
}
