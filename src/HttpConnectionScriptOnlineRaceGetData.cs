/*
 * Fetches race data for one of several online race modes, chosen by online_race_type, and turns
 * the encrypted reply into a OneRaceData. initSendData builds the form and selects the endpoint.
 * reciveResultData decrypts the data field, unescapes it, parses it as JSON and copies its
 * top-level pairs into a Hashtable for OneRaceData.init. It also reads goto_scene from the outer
 * reply.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptOnlineRaceGetData : HttpConnectionScriptBase
{

	private int gotoScene;

	/// <summary>
	/// レースデータ
	/// </summary>
	private OneRaceData oneRaceCata;

	public int getGotoScene()
	{
		return this.gotoScene;
	}

	public OneRaceData getOneRaceData()
	{
		return this.oneRaceCata;
	}

	public bool initSendData(int open_id=0,int race_unique_id=0, int online_race_type = 0, string type_id = "", string common_id = "")
	{
		
		Hashtable sendForm = new Hashtable();
		// All five values are sent whatever the mode, including the defaults 0 and empty string.
		sendForm.Add("online_race_type",online_race_type);
		
		sendForm.Add("open_id", open_id );
		sendForm.Add("race_unique_id",race_unique_id);
		sendForm.Add ("type_id", type_id);
		sendForm.Add ("common_id", common_id);
		
		setFormData(sendForm);
		
		// Each mode maps to its own getdata endpoint. A type with no case here, for example 5,
		// leaves the URL as it was before the call.
		switch(online_race_type){
			
		case  0:	// オンラインレース（通常)
			setUrl(UtilityFunction.makeURL ("game", "onlinerace/getdata"));	
			break;
			
		case  1: 	// オンラインレース（友人)
			setUrl(UtilityFunction.makeURL("game", "friendrace/getdata"));	
			break;
			
		case  2:	// オンラインレース（イベント成功度取得用)
			setUrl(UtilityFunction.makeURL("game", "ev_impact/getdata"));	
			break;
			
		case  3 :	// オンラインレース２（通常)
			setUrl(UtilityFunction.makeURL("game", "onlinerace2/getdata"));	
			break;
			
		case 4:	// アドベントレース
			setUrl(UtilityFunction.makeURL("game","adventrace/getdata"));
			break;
			
		case 6:	// クイックレース
			setUrl(UtilityFunction.makeURL("game","quickrace/getdata"));
			break;
			
		case 9:	// 選手権
			setUrl(UtilityFunction.makeURL ("game", "championship/getdata"));	
			break;
		case 10:	// タッグ選手権
			setUrl(UtilityFunction.makeURL ("game", "championshipTeam/getdata"));	
			break;
		}

		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		
		// Without data the reply is rejected before goto_scene is read, so gotoScene and the race
		// data keep their earlier values.
		if (null == reciveData["data"])
			return false;

		string strData = UtilityFunction.tdesDecrypt(((JSONObject)reciveData["data"]).str);
		strData = WWW.UnEscapeURL(strData);
		JSONObject json = new JSONObject (strData, -2, false, false);
		Hashtable ht = new Hashtable ();
		// Values stay JSONObject instances rather than strings, so OneRaceData.init receives them
		// unconverted.
		for (int i=0; i<json.list.Count; i++) {
			ht.Add (json.keys[i], json.list[i]);
		}
			
		this.gotoScene = int.Parse(((JSONObject)reciveData["goto_scene"]).str);
			
		this.oneRaceCata = new OneRaceData();
		this.oneRaceCata.init(ht);

		return true;
	}
}
