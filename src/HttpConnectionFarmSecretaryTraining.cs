/*
 * Posts to farm/receivesecretarytraining for the secretary's trainer choice, sending only a dummy
 * "0" field. Success is assumed and no reply field is read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 秘書からの情報選択-調教師
/// </summary>
public class HttpConnectionFarmSecretaryTraining : HttpConnectionScriptBase
{
	public HttpConnectionFarmSecretaryTraining()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/receivesecretarytraining"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", "0");
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;
	}
}
