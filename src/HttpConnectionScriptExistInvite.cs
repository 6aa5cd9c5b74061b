/*
 * Asks make/existinviteid whether an invite id exists and stores the answer as a bool that
 * InviteUserExists returns.
 */
using System;
using System.Collections;

/// <summary>
/// 招待者IDが存在するかどうか
/// </summary>
public class HttpConnectionScriptExistInvite : HttpConnectionScriptBase
{
	// 実行結果
	public bool _resultInviteExistFlg;
	

	/// <summary>
	/// 招待者IDが存在するかどうか
	/// </summary>
	public bool InviteUserExists()
	{
		return _resultInviteExistFlg;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string InviteUserId)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "make/existinviteid"));

		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("id", InviteUserId);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Reset first so a reply without exist_flg reports false instead of a result left from an
		// earlier call. The false return value then signals the missing key.
		_resultInviteExistFlg = false;
		// 受け渡しが無い場合について対応
		if(reciveData["exist_flg"] == null)
			return false;

		string perm = ((JSONObject)reciveData["exist_flg"]).str;
		
		// Only the exact, case-sensitive string true counts; True, 1 or yes all leave the flag
		// false.
		if(perm.CompareTo("true") == 0)
		{
			_resultInviteExistFlg = true;
		}
		return true;
	}
}
