using UnityEngine;
using System.Collections;

/// <summary>
/// ホーム拡張情報取得
/// </summary>
public class HttpConnectionFarmGetHomeExtentionInfo : HttpConnectionScriptBase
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
	/// 現在消費USハーレー
	/// </summary>						
	public int shell = -1;
	/// <summary>
	/// 安食数
	/// </summary>						
	public int medal = -1;
	/// <summary>
	/// 誕生年(x年uma)
	/// </summary>						
	public int year;
	/// <summary>
	/// 現在スタッミナフル所持数
	/// </summary>						
	public int nowCount;
	/// <summary>
	/// 現在最大使用数
	/// </summary>						
	public int nowMax;
	/// <summary>
	/// フルスタミナキャンセル時の最大使用数
	/// </summary>						
	public int cancelMax;
	/// <summary>
	/// 現在所持スタッミナハーフ数
	/// </summary>						
	public int nowCount2;
	/// <summary>
	/// 現在最大使用数(ハーフスタミナ)
	/// </summary>						
	public int nowMax2;
	/// <summary>
	/// ハーフ最大使用数キャンセル時の最大使用数
	/// </summary>						
	public int cancelMax2;

	public HttpConnectionFarmGetHomeExtentionInfo()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/gethomeextentioninfo"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", 1 );
		setFormData( dataTable );
		return true;
	}

	/// <summary>
	/// All eleven counters are parsed from strings, so any missing key makes the whole read throw.
	/// </summary>
	public override bool reciveResultData( Hashtable reciveData )
	{
		type = int.Parse(((JSONObject)reciveData["type"]).str);
		lv = int.Parse(((JSONObject)reciveData["lv"]).str);
		// shell and medal start at -1, so -1 means no reply has been parsed yet.
		shell = int.Parse(((JSONObject)reciveData["shell"]).str);
		medal = int.Parse(((JSONObject)reciveData["medal"]).str);
		year = int.Parse(((JSONObject)reciveData["year"]).str);
		// The camelCase keys here differ from the snake_case keys used by most other endpoints.
		nowCount = int.Parse(((JSONObject)reciveData["nowCount"]).str);
		nowMax = int.Parse(((JSONObject)reciveData["nowMax"]).str);
		// The cancel maximums are the use limits that apply if the extension is cancelled, per the
		// field summaries.
		cancelMax = int.Parse(((JSONObject)reciveData["cancelMax"]).str);
		nowCount2 = int.Parse(((JSONObject)reciveData["nowCount2"]).str);
		nowMax2 = int.Parse(((JSONObject)reciveData["nowMax2"]).str);
		cancelMax2 = int.Parse(((JSONObject)reciveData["cancelMax2"]).str);

		return true;
	}
}
