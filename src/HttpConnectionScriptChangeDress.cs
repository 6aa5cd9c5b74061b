/*
 * Posts the owner character's chosen uniform design, color and pattern color to
 * option/changedress. The reply is not read, and reciveResultData returns true whatever it
 * contains.
 */
using System.Collections;

/// <summary>
/// 馬主キャラクター衣装を変更する
/// </summary>
public class HttpConnectionScriptChangeDress: HttpConnectionScriptBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( int design, int color, int patternColor)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "option/changedress"));
	
	
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// Concatenating with an empty string sends each int as text, so 12 goes out as "12".
		hashData.Add ("uniform_type", ""+design);
		hashData.Add ("uniform_color", ""+color);
		hashData.Add ("uniform_pattern_color", ""+patternColor);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
