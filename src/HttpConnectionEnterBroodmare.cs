/*
 * Sends one horse id, as decimal text, to farm/enterBroodmare, and accepts the reply without
 * reading any field.
 */
using System.Collections;

public class HttpConnectionEnterBroodmare : HttpConnectionScriptBase
{
	public HttpConnectionEnterBroodmare()
	{
	}

	public bool initSendData(int horseId)
	{
		setUrl(UtilityFunction.makeURL("game", "farm/enterBroodmare"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("horse_id", string.Empty + horseId);
		setFormData(dataTable);

		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;
	}
}
