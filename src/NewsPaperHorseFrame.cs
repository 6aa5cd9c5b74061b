/*
 * Lays out one horse's row in the race newspaper. ApplyData runs the shared entry-frame fill from
 * the base class, then adds the ability mark, the gate number with its background colour, the
 * owner name, the running-style icon and the popularity rank. ApplyExpectMarks is a separate call
 * that turns five ranks into forecast symbols. Every sprite name is built from a fixed prefix plus
 * an index or a name taken from the read-only tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class NewsPaperHorseFrame : RaceEntryHorseFrame {

	/// <summary>
	/// フレームの背景スプライト.
	/// </summary>
	[SerializeField]
	private UISprite backgroundSprite;

	/// <summary>
	/// 能力率テクスチャスペキュラエフェクト.
	/// </summary>
	[SerializeField]
	private UITextureSpecularEffect abilityMarkTextureSpecuclar;

	/// <summary>
	/// 枠番ラベル.
	/// </summary>
	[SerializeField]
	private UILabel numberLabel;

	/// <summary>
	/// 馬主名ラベル.
	/// </summary>
	[SerializeField]
	private UILabel ownerNameLabel;

	/// <summary>
	/// 脚質スプライト.
	/// </summary>
	[SerializeField]
	private UISprite runningStyleSprite;

	/// <summary>
	/// 人気ランキングラベル.
	/// </summary>
	[SerializeField]
	private UILabel oddsRankingLabel;

	/// <summary>
	/// 予想記号スプライトリスト.
	/// </summary>
	[SerializeField]
	private List<UISprite> anticipateMarkSpriteList = new List<UISprite>();

	// 予想記号テクスチャ名リスト.
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<string> expectMarkTextureNames =
		Array.AsReadOnly(new string[] { "double_circle", "circle", "triangle_2", "triangle", "cross" });

	// 12頭立ての枠色.
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<string> horseFrame12thColors =
		Array.AsReadOnly(new string[] { "white", "black", "red", "blue", "yellow", "yellow", "green", "green", "orange", "orange", "pink", "pink" });


	/// <summary>
	/// i_length is the number of runners and picks the colour table. Only a field of 12 has one;
	/// any other count leaves the background sprite as it was.
	/// </summary>
	public virtual void ApplyData( OneRaceHorseData i_oneRaceHorseData, int i_length ) {

		// The base fill calls SettingJockeyName, which this class overrides to also match the
		// label's line width to its scale.
		base.ApplyData( i_oneRaceHorseData );

		this.SettingAbilityMark( i_oneRaceHorseData.abilityState );
		this.SettingNumber( i_oneRaceHorseData.number, this.GetFrameNumberColors( i_length ) );
		UtilityNGUI.ApplyLabelText( this.ownerNameLabel, i_oneRaceHorseData.owner_name );
		this.SettingRunningStyle( i_oneRaceHorseData.running_style );
		UtilityNGUI.ApplyLabelText( this.oddsRankingLabel, i_oneRaceHorseData.oddsRanking + "番人気" );
	}

	/// <summary>
	/// 予想記号スプライトにデータを適用.
	/// </summary>
	public void ApplyExpectMarks( int i_oddsSpeed, int i_oddsStamina, int i_oddsAccelate, int i_oddsSpirit, int i_oddsRanking ) {

		// anticipateMarkSpriteList must hold at least five sprites in this order, or the list
		// indexer throws.
		this.SettingExpectMark( i_oddsSpeed, this.anticipateMarkSpriteList[ 0 ] );		// 予想記号スピード.
		this.SettingExpectMark( i_oddsStamina, this.anticipateMarkSpriteList[ 1 ] );	// 予想記号スタミナ.
		this.SettingExpectMark( i_oddsAccelate, this.anticipateMarkSpriteList[ 2 ] );	// 予想記号テクニック.
		this.SettingExpectMark( i_oddsSpirit, this.anticipateMarkSpriteList[ 3 ] );	// 予想記号学習力.
		this.SettingExpectMark( i_oddsRanking, this.anticipateMarkSpriteList[ 4 ] );	// 予想記号総合指数.
	}

	/// <summary>
	/// 能力率のマークを設定.
	/// </summary>
	private void SettingAbilityMark( int i_abilityState ) {

		string textureName = null;
		// State 1 picks the ability texture and state 4 the decoration texture. Any other state
		// hides the specular effect object.
		if( i_abilityState == 1 )
			textureName = "AbilityIcon";
		else if( i_abilityState == 4 )
			textureName = "DecorationIcon";

		// スペキュラエフェクトを行う場合.
		if( textureName != null ) {

			this.abilityMarkTextureSpecuclar.MainTexture =
				Resources.Load( "textures/race/newspaper/" + textureName ) as Texture2D;
			this.abilityMarkTextureSpecuclar.UseSharedMaterial = false;
		}
		else
			this.abilityMarkTextureSpecuclar.gameObject.SetActivateSafety( false );
	}

	/// <summary>
	/// 予想記号を設定.
	/// </summary>
	private void SettingExpectMark( int i_rank, UISprite i_sprite ) {

		string handlePart = "newspaper_icon_";
		// Rank 0 maps to double_circle and rank 4 to cross. Any rank of 5 or more falls back to
		// newspaper_icon_non.
		if( i_rank < this.expectMarkTextureNames.Count )
			UtilityNGUI.ApplySprite( i_sprite, handlePart + this.expectMarkTextureNames[ i_rank ], true );
		else
			UtilityNGUI.ApplySprite( i_sprite, handlePart + "non", true );
	}

	/// <summary>
	/// 枠番色を設定.
	/// </summary>
	private void SettingNumber( int i_number, ReadOnlyCollection<string> i_colors ) {

		// 枠番.
		UtilityNGUI.ApplyLabelText( this.numberLabel, ( i_number + 1 ).ToString() );

		// The label shows the one-based number even when colouring is skipped here for a null
		// table or an out-of-range index. With 12 runners, number 4 gives newspaper_yellow and the
		// label 5.
		if( i_colors == null || i_number < 0 || i_number >= i_colors.Count )
			return;

		// 色.
		UtilityNGUI.ApplySprite( this.backgroundSprite, "newspaper_" + i_colors[ i_number ], true );
	}

	/// <summary>
	/// 頭数から枠色リストを返す.
	/// </summary>
	private System.Collections.ObjectModel.ReadOnlyCollection<string> GetFrameNumberColors( int i_length ) {

		// Only 12 returns a table. A count of 16, and every other count, returns null, which
		// SettingNumber treats as no colour.
		switch( i_length ) {
			case 12:
				return this.horseFrame12thColors;

			case 16:
				return null;
		}

		return null;
	}

	/// <summary>
	/// 騎手名を設定.
	/// </summary>
	/// <param name="i_jockeyName">騎手名.</param>
	/// <param name="i_jockeyFullName">騎手フルネーム.</param>
	protected override void SettingJockeyName( string i_jockeyName, string i_jockeyFullName ) {

		// 騎手名は短い方を表示.
		base.SettingJockeyName( i_jockeyName, i_jockeyFullName );

		// ラベルの行幅をスケールに合わせる.
		this.jockeyNameLabel.lineWidth = ( int )this.jockeyNameLabel.transform.localScale.x;
	}

	/// <summary>
	/// 脚質を設定し、スプライトを切り替える.
	/// </summary>
	private void SettingRunningStyle( int i_style ) {

		// The style value is appended as is, so style 2 selects newspaper_running_icon_2.
		UtilityNGUI.ApplySprite( this.runningStyleSprite, "newspaper_running_icon_" + i_style, true );
	}
}
