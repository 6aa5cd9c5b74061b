/*
 * Sends the race id held in sendRaceId to farm/getoversearacevictory and parses the race_id from
 * the reply into recvRaceId.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// コメントを取得する
/// </summary>
public class HttpConnectionFarmGetOverseaRaceVictoryComment : HttpConnectionScriptBase
{
	/// <summary>
	/// Defaults to 9999 unless a caller assigns another id before initSendData runs.
	/// </summary>
	public int sendRaceId = 9999;					// 送信レースID

	/// <summary>
	/// 受信レースID
	/// </summary>						
	public int recvRaceId;
	/// <summary>
	/// コメント
	/// </summary>						
	public Hashtable commentFin;
	/// <summary>
	/// 最新かどうか
	/// </summary>						
	public bool isLatest;

	public HttpConnectionFarmGetOverseaRaceVictoryComment()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/getoversearacevictory"));
		Hashtable dataTable = new Hashtable();
		// The id is read from the field when the form is built, so sendRaceId must be set before
		// initSendData is called.
		dataTable.Add("race_id", string.Empty + sendRaceId);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		recvRaceId = int.Parse(((JSONObject)reciveData["race_id"]).str);
		return true;
	}
}
