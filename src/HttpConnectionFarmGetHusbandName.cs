/*
 * Sends a horse id to farm/gethusbandname and keeps the returned husband_name text in husbandName,
 * which is null until a reply has been parsed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 預かった意図に対する種牡馬名を取る
/// </summary>
public class HttpConnectionFarmGetHusbandName : HttpConnectionScriptBase
{
	/// <summary>
	/// 種牡馬名
	/// </summary>						
	public string husbandName;

	public HttpConnectionFarmGetHusbandName()
	{
	}

	public bool initSendData(int horseId)
	{
		setUrl( UtilityFunction.makeURL("game","farm/gethusbandname"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("horse_id", string.Empty + horseId);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		// The text is stored as read, with no parsing, so an empty name is kept as is.
		husbandName = ((JSONObject)reciveData["husband_name"]).str;
		return true;
	}
}
