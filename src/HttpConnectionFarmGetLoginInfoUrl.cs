/*
 * Fetches a login-info title and url from farm/getLoginInfo. Both fields start as empty strings,
 * so they are non-null before a reply is read.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionFarmGetLoginInfoUrl : HttpConnectionScriptBase
{
	public string title = string.Empty;
	public string url = string.Empty;

	public HttpConnectionFarmGetLoginInfoUrl()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/getLoginInfo"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", 1);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		this.title = ((JSONObject)reciveData["title"]).str;
		this.url = ((JSONObject)reciveData["url"]).str;

		return true;
	}
}
