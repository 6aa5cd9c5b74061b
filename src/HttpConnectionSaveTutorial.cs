using System.Collections;

/// <summary>
/// サーバIFバインド チュートリアルを保存
/// </summary>
public class HttpConnectionSaveTutorial : HttpConnectionScriptBase {
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int 	step )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/savetutorial" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// The step is sent as a decimal string.
		hashData.Add ("step", string.Empty+step);
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		// Response content is ignored and success is always returned.
		return true;
	}
}
