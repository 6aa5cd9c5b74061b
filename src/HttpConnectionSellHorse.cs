using System.Collections;

/// <summary>
/// サーバIFバインド馬を売却
/// </summary>
public class HttpConnectionSellHorse : HttpConnectionScriptBase {
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int horse_id )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/sellhorse" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// Passed as a boxed int; the reply carries no data to read.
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
		// Always reports success without reading the reply.
		return true;
	}
}
