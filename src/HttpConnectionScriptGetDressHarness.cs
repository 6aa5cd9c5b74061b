/*
 * Fetches the currently selected owner uniform and horse harness colors from
 * option/getdressharness. All six values are stored as strings without parsing.
 */
using System.Collections;

/// <summary>
/// 選択中の馬主キャラクター衣装・装備を取得する
/// </summary>
public class HttpConnectionScriptGetDressHarness : HttpConnectionScriptBase
{
	public string uniformType;
	public string uniformColor;
	public string uniformPatternColor;
	public string hoodColor;
	public string shadowrollColor;
	public string bandageColor;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(int type)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "option/getdressharness"));
	
	
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// The type selector is sent as its decimal text, so 2 goes out as "2".
		hashData.Add ("type", ""+type);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// All six keys must be present. The first missing one throws NullReferenceException and
		// leaves the later fields unchanged.
		uniformType = ((JSONObject)reciveData["uniform_type"]).str;
		uniformColor = ((JSONObject)reciveData["uniform_color"]).str;
		uniformPatternColor = ((JSONObject)reciveData["uniform_pattern_color"]).str;
		hoodColor = ((JSONObject)reciveData["hood_color"]).str;
		shadowrollColor = ((JSONObject)reciveData["shadowroll_color"]).str;
		bandageColor = ((JSONObject)reciveData["bandage_color"]).str;

		return true;
	}
}
