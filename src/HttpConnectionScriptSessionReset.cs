/*
 * Posts a fixed data value to session/reset and keeps the auth_result string from the reply.
 */
using System.Collections;

/// <summary>
/// セッションのリセット
/// </summary>
public class HttpConnectionScriptSessionReset : HttpConnectionScriptBase
{
	// 実行結果
	public string _resultString;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData()
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "session/reset"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("data", "aaa");
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Reads the same auth_result key as session authentication, and it must be present or .str
		// throws NullReferenceException.
		_resultString = ((JSONObject)reciveData["auth_result"]).str;

		return true;
	}
}
