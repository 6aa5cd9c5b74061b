/*
 * Asks charactertalk/gettalkid which word the placed character should say and stores the result in
 * talk_id.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 配置キャラの発言ワードIDの取得
/// </summary>
public class HttpConnectionGetCharacterTalkId : HttpConnectionScriptBase
{
	/// <summary>
	/// TalkID 
	/// </summary>						
	public int talk_id;

	public HttpConnectionGetCharacterTalkId()
	{
	}

	public bool initSendData()
	{
		ConnectionData instance =  ConnectionData.getInstance();
		setUrl( UtilityFunction.makeURL("game", "charactertalk/gettalkid" ) );
		Hashtable dataHashtable = new Hashtable();
		dataHashtable.Add( "dummy", "" );
		setFormData( dataHashtable );

		return true;

	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		// Unlike most replies here, talk_id is read from the JSON number field n and cast to int,
		// so any fraction is truncated toward zero.
		talk_id = (int)((JSONObject)reciveData["talk_id"]).n;
		return true;	
	}
}
