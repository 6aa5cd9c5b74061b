/*
 * Sends a finished online race's result string to the raceresult endpoint of the chosen mode and
 * reads back a numeric status. The mode numbers match those in
 * HttpConnectionScriptOnlineRaceGetData, so each mode reports to the raceresult endpoint of the
 * same family as its getdata. getSuccessId returns the parsed status, whose values the SUCCESS_ID
 * constants name.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptOnlineRaceResultSend : HttpConnectionScriptBase
{
	#region 定数

	/// <summary>
	/// These name the values 0 to 4 of success_flg; any other number is stored as is.
	/// </summary>
	public const int SUCCESS_ID_ERROR = 0;
	public const int SUCCESS_ID_SUCCESS = 1;
	public const int SUCCESS_ID_ERROR_ACTION_POINT = 2;
	public const int SUCCESS_ID_ERROR_ALREADY_ENTRY = 3;
	public const int SUCCESS_ID_ERROR_TIME_OUT = 4;

	#endregion

	#region 変数

	private int success_id;

	#endregion

	public int getSuccessId()
	{
		return this.success_id;
	}

	public bool initSendData(int open_id, int race_unique_id, string result, int online_race_type, string type_id, string common_id)
	{

		// The URL is chosen before the form is built. Unlisted types such as 5 keep the previous
		// URL.
		switch(online_race_type){
		case  0:	// オンラインレース（通常) 
			setUrl(UtilityFunction.makeURL("game","onlinerace/raceresult"));	
			break;			

		case  1:	// オンラインレース（友人)
			setUrl(UtilityFunction.makeURL("game","friendrace/raceresult"));	
			break;

		case  2: // オンラインレース（イベント成功度取得用)
			setUrl(UtilityFunction.makeURL("game","ev_impact/raceresult"));	
			break;

		case  3 :	// オンラインレース２（通常)
			setUrl(UtilityFunction.makeURL("game","onlinerace2/raceresult"));	
			break;
				
		case 4:	// アドベントレース
			setUrl(UtilityFunction.makeURL("game","adventrace/raceresult"));	
			break;

		case 6:	// クイックレース
			setUrl(UtilityFunction.makeURL("game","quickrace/raceresult"));	
			break;

		case 9:	// 選手権
			setUrl(UtilityFunction.makeURL ("game", "championship/raceresult"));	
			break;
		case 10:	// タッグ選手権
			setUrl(UtilityFunction.makeURL ("game", "championshipTeam/raceresult"));	
			break;
		}

		// Unlike the getdata request, online_race_type itself is not sent; only the endpoint
		// carries the mode.
		Hashtable sendForm = new Hashtable();

		sendForm.Add("open_id",open_id);
		sendForm.Add("race_unique_id",race_unique_id);
		sendForm.Add("result",result);
		sendForm.Add ("type_id", type_id);
		sendForm.Add ("common_id", common_id);
		this.setFormData(sendForm);
		

		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		if (null == reciveData["success_flg"])
			return false;

		// The flag is URL-unescaped before int.Parse; for example, "1" gives SUCCESS_ID_SUCCESS.
		this.success_id = int.Parse(WWW.UnEscapeURL(((JSONObject)reciveData["success_flg"]).str));

		return true;
	}
}
