/*
 * Posts a race result with its open id to race/raceresult. It reads the success flag from the
 * reply, plus the open status, class-up and status-open values.
 */
using System;
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptRaceResultSend : HttpConnectionScriptBase
{
	//######################################################################
	// 変数
	//######################################################################
	public bool			successFlg = false;
	public JSONObject 	openStatus;
	public string 	classUp;
	public string 	statusOpen;
	

	public bool initSendData(int open_id, string result){
		
		Debug.Log(result);

		setUrl(UtilityFunction.makeURL("game", "race/raceresult"));
		Hashtable sendForm = new Hashtable();

		sendForm.Add("open_id",open_id);
		sendForm.Add("result",result);
		this.setFormData(sendForm);
		
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		if (null == reciveData["success_flg"])
			return false;

		string success_flg = ((JSONObject)reciveData["success_flg"]).str;
		
		// openStatus keeps the JSONObject itself, while classUp and statusOpen take its .str text.
		openStatus = (JSONObject)reciveData[ "open_status"];
		classUp = ((JSONObject)reciveData["class_up"]).str;
		statusOpen = ((JSONObject)reciveData["status_open"]).str;
				                     
		//クリアフラグ
		if(0 == success_flg.CompareTo("1")){	
			this.successFlg = true;
		}
		
	
		return true;
	}
}
