using System.Collections;

/// <summary>
/// サーバIFバインド厩舎に入る
/// </summary>
public class HttpConnectionFarmEnterStable : HttpConnectionScriptBase {
	/// <summary>
	/// Both are read from the top level of the response, not from an encrypted data block.
	/// </summary>
	public int retCode;
	public string extensionFlag;
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int horseId )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/enterstable" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		hashData.Add ("horse_id", string.Empty+horseId );
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		// Throws if ret_code is missing or not an integer.
		retCode = int.Parse( ((JSONObject)reciveData["ret_code"]).str );
		extensionFlag = ((JSONObject)reciveData["extension_flag"]).str;
		return true;
	}
}
