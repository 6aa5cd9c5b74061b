/*
 * Requests high-prize overseas race info for a given month from farm/getoversearaceinfo. The
 * reply's oversearace_info object is copied into overseaRaceInfo as key-to-string pairs, in the
 * same way the item info request does it.
 */
using System.Collections;

/// <summary>
/// 海外高額賞金レース情報を取得
/// </summary>
public class HttpConnectionFarmGetOverseaRaceInfo : HttpConnectionScriptBase
{
	/// <summary>
	/// 海外高額賞金レース情報
	/// </summary>						
	public Hashtable overseaRaceInfo;

	public HttpConnectionFarmGetOverseaRaceInfo()
	{
	}

	public bool initSendData(int month)
	{
		setUrl( UtilityFunction.makeURL("game","farm/getoversearaceinfo"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("month", string.Empty + month);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		// Each reply replaces the table, and Add throws if a key repeats within one reply.
		overseaRaceInfo = new Hashtable();

		JSONObject json = new JSONObject(reciveData["oversearace_info"].ToString()); 
		for(int i = 0; i < json.Count; i++){
			string key = json.keys[i];
			string value = json.list[i].str;
			overseaRaceInfo.Add(key,value);
		}

		return true;
	}
}
