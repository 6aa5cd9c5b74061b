/*
 * Calls lobi/launch with an empty form and keeps the friend_externalIds list from the reply.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ロビログイン(タイトル画面用)ローンチ
/// </summary>
public class HttpConnectionLobiLaunch : HttpConnectionScriptBase
{
	/// <summary>
	/// Stays null until a reply has been processed.
	/// </summary>
	public List<string> FriendExternalIds { get; private set; }

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initSendData()
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "lobi/launch"));
		
		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		setFormData(inputData);
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
        FriendExternalIds = JsonUtility.getByHashTableToStringList(reciveData, "friend_externalIds");
		return true;
	}
}
