/*
 * Tells farm/trophyfinish that the trophy with the given id was achieved. The id string goes into
 * the form unchanged and the reply is not read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// トロフィー獲得達成通知
/// </summary>
public class HttpConnectionFarmTrophyFinish : HttpConnectionScriptBase
{
	public HttpConnectionFarmTrophyFinish()
	{
	}


	public bool initSendData( string trophyId )
	{
		setUrl( UtilityFunction.makeURL("game","farm/trophyfinish"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("trophy_id", trophyId);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
