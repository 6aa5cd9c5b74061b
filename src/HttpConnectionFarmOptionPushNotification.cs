/*
 * Sends the given flag as decimal text to farm/optionpushnotification to switch push
 * notifications. The reply is accepted without reading any field.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Push通知 ON/OFF切り替え
/// </summary>
public class HttpConnectionFarmOptionPushNotification : HttpConnectionScriptBase
{
	public HttpConnectionFarmOptionPushNotification()
	{
	}
	
	public bool initSendData(int flag)
	{
		setUrl( UtilityFunction.makeURL( "game", "farm/optionpushnotification" ) );
		
		Hashtable dataTable = new Hashtable();
		dataTable.Add( "flag", string.Empty + flag );
		setFormData( dataTable );		
		
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
