/*
 * Requests title/GetDressUpEffectType with no form data and stores the dress-up effect type, theme
 * and fallback theme from the response. initSendData must run before the request so the URL is
 * set. reciveResultData then casts each integer field straight to its enum.
 */
using System.Collections;
using UnityEngine;

/**
	 * 初期画面遷移時の情報取得用接続クラス.
	 * タイトル系の外部通信用コードはここに集める
	 * モジュール名:game/title
	 */
///タイトル
public class HttpConnectionTitle : HttpConnectionScriptBase
{
	/// <summary>
	/// ドレス演出タイプ
	/// </summary>
	public TitleDressUpDirector.EffectType DressUpEffectType{get; private set;}

	/// <summary>
	/// テーマの種類
	/// </summary>
	public TitleThemeSelector.ThemeType ThemeType{get; private set;}

	/// <summary>
	/// テーマの種類　フォールバック
	/// </summary>
	public TitleThemeSelector.ThemeType FallbackThemeType{get; private set;}

    /// <summary>
    /// 初期化.
    /// </summary>
    public void initSendData()
    {
		setUrl(UtilityFunction.makeURL("game", "title/GetDressUpEffectType"));
        
    }	
	
	/// <summary>
	/// 受信データをパースしてオブジェクトに格納する
	/// </summary>
	/// <param name="i_reciveData">受信データ</param>
	/// <returns>成功か</returns>
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		// A missing key falls back to exprosion or tutorial; an integer outside the enum is still
		// cast and kept as an unnamed enum value.
		DressUpEffectType = (TitleDressUpDirector.EffectType)JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "dressup_effect_type", (int)TitleDressUpDirector.EffectType.exprosion);
		ThemeType = (TitleThemeSelector.ThemeType)JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "theme_type", (int)TitleThemeSelector.ThemeType.tutorial);
		FallbackThemeType = (TitleThemeSelector.ThemeType)JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "theme_type_fallback", (int)TitleThemeSelector.ThemeType.tutorial);
		return true;
	}
}
