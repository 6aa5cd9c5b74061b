/*
 * Fetches the current trophy's details from farm/gettrophyinfo. id, name and the two comment
 * strings are stored as read, while type, lv and medal are parsed with int.Parse. The string
 * fields start empty so they are non-null before a reply arrives.
 */
using System.Collections;

/// <summary>
/// トロフィー情報を取得する
/// </summary>
public class HttpConnectionFarmGetTrophyInfo : HttpConnectionScriptBase
{
	/// <summary>
	/// トロフィーID
	/// </summary>						
	public string id = string.Empty;
	/// <summary>
	/// トロフィー名
	/// </summary>						
	public string name = string.Empty;
	/// <summary>
	/// トロフィーの種類（区分)
	/// </summary>						
	public int type;
	/// <summary>
	/// トロフィーのグレード（複数ある場あい使用
	/// </summary>						
	public int lv;
	/// <summary>
	/// 報酬玉数
	/// </summary>						
	public int medal;
	/// <summary>
	/// システムからのコメント
	/// </summary>						
	public string system_comment = string.Empty;
	/// <summary>
	/// 報酬コメント
	/// </summary>						
	public string reward_comment = string.Empty;

	public HttpConnectionFarmGetTrophyInfo()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/gettrophyinfo"));

		Hashtable dataTable = new Hashtable();
		// The request takes no argument, so the only form field is a dummy "0".
		dataTable.Add("dummy", "0");
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		id = ((JSONObject)reciveData["id"]).str;
		name = ((JSONObject)reciveData["name"]).str;
		// If a numeric parse throws, id and name already hold the new reply while the later fields
		// keep their earlier values.
		type = int.Parse(((JSONObject)reciveData["type"]).str);
		lv = int.Parse(((JSONObject)reciveData["lv"]).str);
		medal = int.Parse(((JSONObject)reciveData["medal"]).str);
		system_comment = ((JSONObject)reciveData["system_comment"]).str;
		reward_comment = ((JSONObject)reciveData["reward_comment"]).str;
		
		return true;
	}
}
