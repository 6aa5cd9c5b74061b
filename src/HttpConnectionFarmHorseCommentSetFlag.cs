/*
 * Posts a flag key and a horse id to farm/horseCommentSetFlag. The key string is sent unchanged
 * and the id as decimal text, and the reply is accepted without being read.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionFarmHorseCommentSetFlag : HttpConnectionScriptBase
{

	public HttpConnectionFarmHorseCommentSetFlag()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public bool initSendData( string key, int horseId)
	{
		setUrl(UtilityFunction.makeURL("game" , "farm/horseCommentSetFlag"));

		//  データ
		Hashtable dataTable = new Hashtable();
		dataTable.Add( "key", key);
		dataTable.Add("horse_id", string.Empty + horseId);
		setFormData( dataTable );

		return true;
	}

	/// <summary>
	/// recive データ取得する。
	/// </summary>
	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;
	}


}
