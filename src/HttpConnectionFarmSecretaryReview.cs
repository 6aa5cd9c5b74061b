/*
 * Calls farm/receiveSecretaryReview with a dummy field and stores the url string from the reply.
 * url starts empty, so it is non-null before a reply arrives.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionFarmSecretaryReview : HttpConnectionScriptBase
{
	public string url = string.Empty;

	public HttpConnectionFarmSecretaryReview()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/receiveSecretaryReview"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", "0");
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		this.url = ((JSONObject)reciveData["url"]).str;

		return true;
	}
}
