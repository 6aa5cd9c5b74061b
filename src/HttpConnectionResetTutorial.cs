using System.Collections;

/// <summary>
/// サーバIFバインド チュートリアルを初期化
/// </summary>
public class HttpConnectionResetTutorial : HttpConnectionScriptBase {
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/resettutorial" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// A placeholder field so the form is not empty; the server only needs the call itself.
		hashData.Add ("dummy", "0" );
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		// The reply is ignored; success is always returned.
		return true;
	}
}
