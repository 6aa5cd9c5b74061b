/*
 * Asks farm/receivesecretaryreward to grant the secretary's reward, sending only a dummy "0"
 * field. The reply is accepted without being read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 秘書からの報酬を受け取る
/// </summary>
public class HttpConnectionFarmSecretaryReceive : HttpConnectionScriptBase
{
	public HttpConnectionFarmSecretaryReceive()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/receivesecretaryreward"));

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
