/*
 * Asks farm/checkEnterBroodmare for a status and stores the reply's return_code in returnCode.
 * returnCode stays -1 until a reply has been parsed.
 */
using System.Collections;

public class HttpConnectionCheckEnterBroodmare : HttpConnectionScriptBase
{
	public int returnCode = -1;

	public HttpConnectionCheckEnterBroodmare()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/checkEnterBroodmare"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("dummy", 1);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		// If return_code is missing, the cast yields null and reading .str throws before
		// returnCode changes.
		returnCode = int.Parse( ((JSONObject)reciveData["return_code"]).str );
		return true;
	}
}
