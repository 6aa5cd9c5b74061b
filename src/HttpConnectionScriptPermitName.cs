/*
 * Sends a name to make/permitname and records whether the reply's permit_flg is the text true.
 * PersonsName returns that stored result.
 */
using System;
using System.Collections;

/// <summary>
/// 過去に登録した名前が同じかどうか
/// </summary>
public class HttpConnectionScriptPermitName : HttpConnectionScriptBase
{
	// 実行結果
	public bool _resultInvitePermitFlg;
	

	/// <summary>
	/// 過去に登録した名前が同じかどうか
	/// </summary>
	public bool PersonsName()
	{
		return _resultInvitePermitFlg;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string name)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "make/permitname"));

		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("name", name);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Cleared before reading, so a reply lacking permit_flg, which returns false, does not
		// leave an earlier true in place.
		_resultInvitePermitFlg = false;
		// 受け渡しが無い場合について対応
		if(reciveData["permit_flg"] == null)
			return false;

		string perm = ((JSONObject)reciveData["permit_flg"]).str;
		
		// A case-sensitive match on the text true; any other value, including True or 1, keeps the
		// flag false.
		if(perm.CompareTo("true") == 0)
		{
			_resultInvitePermitFlg = true;
		}
		return true;
	}
}
