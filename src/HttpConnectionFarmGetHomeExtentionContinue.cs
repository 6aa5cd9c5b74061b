/*
 * Sends a home-extension type and a continue type to farm/gethomeextentioncontinue and stores the
 * reply's return_code in returnCode. Because returnCode starts at -1, a caller can tell an
 * unparsed reply from a code the server sent.
 */
using System.Collections;

/// <summary>
/// ホーム拡張引き継ぎ
/// </summary>
public class HttpConnectionFarmGetHomeExtentionContinue : HttpConnectionScriptBase
{
	/// <summary>
	/// 顔面コード0:拡張成功1:ハーレー不足2:首なし制限入口満枚
	/// </summary>						
	public int returnCode = -1;

	public HttpConnectionFarmGetHomeExtentionContinue()
	{
	}

	public bool initSendData( int type, int continueType )
	{
		setUrl( UtilityFunction.makeURL("game","farm/gethomeextentioncontinue"));

		Hashtable dataTable = new Hashtable();
		// Both integers go as decimal strings; for example, type 2 is sent as "2".
		dataTable.Add("type", string.Empty + type);
		dataTable.Add("continue_type", string.Empty + continueType);

		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		returnCode = int.Parse( ((JSONObject)reciveData["return_code"]).str );
		return true;
	}
}
