/*
 * Fetches the home-extension pre-notice from farm/gethomeextentionbeforenotice and copies eleven
 * integer values from the reply into public fields. initSendData must run first to set the URL and
 * a form that holds only a placeholder. reciveResultData then reads each key's string form and
 * parses it with int.Parse, which throws if that text is not an integer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 拡張事前確認取得
/// </summary>
public class HttpConnectionFarmGetHomeExtentionBeforeNotice : HttpConnectionScriptBase
{
	/// <summary>
	/// /// 0:ブロンズ /// 1:-シルバー /// 2:-ゴールド /// 3:クリスタル
	/// </summary>						
	public int type;
	/// <summary>
	/// レベル
	/// </summary>						
	public int lv;
	/// <summary>
	/// shell and medal start at -1, so -1 marks that no reply has been parsed yet, unless the
	/// server itself sends -1.
	/// </summary>
	public int shell = -1;
	public int medal = -1;
	/// <summary>
	/// 年歳
	/// </summary>						
	public int year;
	/// <summary>
	/// 自然行属生織(5,年数で変わる
	/// </summary>						
	public int nowCount;
	/// <summary>
	/// 現在行属行治が可能ら枚内数(50,年数で変わる
	/// </summary>						
	public int nowMax;
	/// <summary>
	/// キャンセル時の最大行属生織
	/// </summary>						
	public int cancelMax;
	/// <summary>
	/// 厳密軌纏行属生織(2,年数で変わる
	/// </summary>						
	public int nowCount2;
	/// <summary>
	/// 現在行属行治が可能ら枚内数(20,年数で変わる
	/// </summary>						
	public int nowMax2;
	/// <summary>
	/// キャンセル時の最大行属行残
	/// </summary>						
	public int cancelMax2;

	public HttpConnectionFarmGetHomeExtentionBeforeNotice()
	{
	}

	public bool initSendData()
	{
		Debug.Log("aa");
		setUrl( UtilityFunction.makeURL("game","farm/gethomeextentionbeforenotice"));

		Hashtable dataTable = new Hashtable();
		// The request takes no arguments, so the form carries only a fixed dummy entry.
		dataTable.Add("dummy", 1);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		Debug.Log("bb");
		// Keys are parsed in this fixed order. If one parse throws, fields assigned before it
		// already hold the new reply while the rest keep their old values.
		type = int.Parse(((JSONObject)reciveData["type"]).str);
		lv = int.Parse(((JSONObject)reciveData["lv"]).str);
		shell = int.Parse(((JSONObject)reciveData["shell"]).str);
		medal = int.Parse(((JSONObject)reciveData["medal"]).str);
		year = int.Parse(((JSONObject)reciveData["year"]).str);
		nowCount = int.Parse(((JSONObject)reciveData["nowCount"]).str);
		nowMax = int.Parse(((JSONObject)reciveData["nowMax"]).str);
		cancelMax = int.Parse(((JSONObject)reciveData["cancelMax"]).str);
		nowCount2 = int.Parse(((JSONObject)reciveData["nowCount2"]).str);
		nowMax2 = int.Parse(((JSONObject)reciveData["nowMax2"]).str);
		cancelMax2 = int.Parse(((JSONObject)reciveData["cancelMax2"]).str);
	
		return true;
	}
}
