/*
 * Creates the farm through make/createfarm. initSendData puts the caller's encrypted payload in
 * the data form field and the device id in an X-Custom-Identifier header. reciveResultData then
 * keeps the create_result string, the invite id and a push flag.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 牧場を作成する
/// </summary>
public class HttpConnectionScriptCreateFarm : HttpConnectionScriptBase
{
	// 実行結果
	public string _resultString;

	/// <summary>
	/// 確認用招待者ID
	/// </summary>
	public string InviteId { get; private set; }

	/// <summary>
	/// プッシュ通知を受け取るかどうかのフラグ
	/// </summary>
	public bool IsPushEnable { get; private set; }

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string encryptData)
	{
		ConnectionData connectionData = ConnectionData.getInstance();
		
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "make/createfarm"));

		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// HTTPヘッダーで送信するのでPOSTからは削除
		hashData.Add("data", encryptData);
		setFormData(hashData);
		
		// HTTPヘッダー生成
		Hashtable hashHeader = new Hashtable();
		// The device id is read from the ConnectionData singleton when initSendData runs, not when
		// the reply arrives.
		hashHeader.Add("X-Custom-Identifier", connectionData.getDeviceId());
		setHeaderData(hashHeader);
		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// create_result is required: a missing key yields a null cast and NullReferenceException.
		// invite_id below is instead read through a helper given string.Empty as its default.
		_resultString = ((JSONObject)reciveData["create_result"]).str;

        this.InviteId = JsonUtility.getByHashtableToString(reciveData, "invite_id", string.Empty);
        this.IsPushEnable = (JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "push_enable", 0) == 0) ? true : false;

		return true;
	}
}
