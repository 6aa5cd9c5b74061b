/*
 * Calls farm/updateShowPopupAt with a single dummy field and no arguments. Nothing is read from
 * the reply, which is always accepted.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionFarmUpdateShowPopupAt : HttpConnectionScriptBase
{

	public HttpConnectionFarmUpdateShowPopupAt()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/updateShowPopupAt"));

		
		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", 1);
		setFormData( dataTable );

		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;
	}
}
