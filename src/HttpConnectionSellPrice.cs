using System.Collections;

/// <summary>
/// サーバIFバインド 売却値段を取得
/// </summary>
public class HttpConnectionSellPrice : HttpConnectionScriptBase {
	/// <summary>
	/// Set only after a successful parse; the key is required.
	/// </summary>
	public int price;
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int horse_id )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/getsellprice" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// The horse id is passed as a boxed int, not a string.
		hashData.Add ( "horse_id", horse_id );
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		price = int.Parse( ((JSONObject)reciveData["price"]).str );
		return true;
	}
}
