/*
 * Reports the end of the online-race tutorial to farm/onlineracetutorialfarmfinish with
 * success_flg fixed at 1. Nothing in the reply is read.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 対人チュートリアル終了通知
/// </summary>
public class HttpConnectionFarmOnlineRaceTutorialFinish : HttpConnectionScriptBase
{
	public HttpConnectionFarmOnlineRaceTutorialFinish()
	{
	}


	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/onlineracetutorialfarmfinish"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("success_flg", 1);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
