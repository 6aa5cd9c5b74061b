using System.Collections;

/// <summary>
/// 招待者のNoahIDをDBに登録
/// </summary>
public class HttpConnectionNoahResistNoahId : HttpConnectionScriptBase
{
	/// <summary>
	/// NoahID
	/// </summary>
	public string noahId = null;

	/// <summary>
	/// 招待者のNoahID
	/// </summary>
	public string inviteId = null;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initSendData(string i_inviteId, string i_noahId)
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "noah/resistNoahId"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		inputData.Add("invite_id", i_inviteId);
		inputData.Add("noah_id", i_noahId);
		setFormData(inputData);
	}
}
