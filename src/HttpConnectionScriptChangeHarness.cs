/*
 * Posts the hood, shadow roll and bandage colors to option/changeharness. The reply body is
 * ignored and reciveResultData returns true.
 */
using System.Collections;

/// <summary>
/// 馬用ハーネスを選択する
/// </summary>
public class HttpConnectionScriptChangeHarness: HttpConnectionScriptBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( int menkoColor, int shadowRollColor, int bandageColor)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "option/changeharness"));
	
	
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// The value passed as menkoColor is sent under the hood_color key, and each int is turned
		// into its decimal string first.
		hashData.Add ("hood_color", ""+menkoColor);
		hashData.Add ("shadowroll_color", ""+shadowRollColor);
		hashData.Add ("bandage_color", ""+bandageColor);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
