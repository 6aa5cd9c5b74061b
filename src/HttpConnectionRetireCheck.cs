using System.Collections;

/// <summary>
/// サーバIFバインド 繁殖に向いているかの判別
/// </summary>
public class HttpConnectionRetireCheck : HttpConnectionScriptBase {
	/// <summary>
	/// Both are filled from the response; both keys are required or parsing throws.
	/// </summary>
	public int growth_peak;
	public int error;

	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int horse_id )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/retirecheck" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// The boxed int is passed directly, unlike the other calls, which send a string.
		hashData.Add ("horse_id", horse_id );
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		growth_peak = int.Parse( ((JSONObject)reciveData["growth_peak"]).str );
		error = int.Parse( ((JSONObject)reciveData["error"]).str );
		return true;
	}
}
