/*
 * Authenticates the session at session/auth. The encrypted payload goes in the data form field and
 * the device id in an X-Custom-Identifier header. The reply's auth result, invite id and push flag
 * are then stored in public fields.
 */
using System.Collections;

/// <summary>
/// セッション認証
/// </summary>
public class HttpConnectionScriptSessionAuth : HttpConnectionScriptBase
{
	// 実行結果
	public string _resultString;
	
	/// <summary>
	/// 確認用招待者ID
	/// </summary>
	public string inviteId;

	/// <summary>
	/// プッシュ通知を受け取るかどうかのフラグ
	/// </summary>
	public bool isPushEnable;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( string encryptData)
	{
		ConnectionData connectionData = ConnectionData.getInstance ();
		
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "session/auth"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// HTTPヘッダーで送信するのでPOSTからは削除
		hashData.Add ("data", encryptData);
		setFormData (hashData);
		
		// HTTPヘッダー生成
		Hashtable hashHeader = new Hashtable();
		// The device id is taken from the ConnectionData singleton at the moment this method runs.
		hashHeader.Add("X-Custom-Identifier", connectionData.getDeviceId());
		setHeaderData(hashHeader);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		_resultString = ((JSONObject)reciveData["auth_result"]).str;

        // Unlike the farm creation request, invite_id is read with a direct cast here. The key is
        // therefore required, and a missing one throws NullReferenceException.
        this.inviteId = ((JSONObject)reciveData["invite_id"]).str;
        this.isPushEnable = (JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "push_enable", 0) == 0) ? true : false;

		return true;
	}
}
