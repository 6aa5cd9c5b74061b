using System.Collections;

/// <summary>
/// サーバIFバインド 繁殖可能になる
/// </summary>
public class HttpConnectionRetire : HttpConnectionScriptBase {
	public int error;
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int horse_id )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/retire" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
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
		// Throws if the error key is missing; the value is stored for callers to check.
		error = int.Parse( ((JSONObject)reciveData["error"]).str );
		return true;
	}
}
