/*
 * Reports the end of the town tutorial to farm/towntutorialfarmfinish with success_flg fixed at 1,
 * and returns true for any reply without reading it.
 */
using System.Collections;

/// <summary>
/// 追い込みSHOWチュートリアル終了通知
/// </summary>
public class HttpConnectionFarmTownTutorialFinish : HttpConnectionScriptBase
{
	public HttpConnectionFarmTownTutorialFinish()
	{
	}

	public bool initSendData()
	{
		setUrl( UtilityFunction.makeURL("game","farm/towntutorialfarmfinish"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("success_flg", 1);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
