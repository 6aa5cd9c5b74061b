/*
 * Sends a mode and a horse id to farm/clearhorserecoverflag to clear a horse's recovery flag. The
 * reply is accepted without being read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 馬の回復状態のフラグをクリアする
/// </summary>
public class HttpConnectionFarmHorseRecoverClearFlag : HttpConnectionScriptBase
{
	/// <summary>
	/// 処理終了コード(0:通信成功 1:不正な引数)
	/// </summary>						
	public int retCode;

	public HttpConnectionFarmHorseRecoverClearFlag()
	{
	}

	public bool initSendData(int modeType, int horseId)
	{
		setUrl( UtilityFunction.makeURL("game","farm/clearhorserecoverflag"));

		Hashtable dataTable = new Hashtable();
		// Both values go as decimal strings; for example, mode 1 and horse 42 are sent as "1" and
		// "42".
		dataTable.Add("mode", string.Empty + modeType);
		dataTable.Add("horse_id", string.Empty + horseId);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;
	}
}
