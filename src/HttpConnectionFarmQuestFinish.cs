using System.Collections;

/// <summary>
/// サーバIFバインド クエスト完了報告
/// </summary>
public class HttpConnectionFarmQuestFinish : HttpConnectionScriptBase {
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int questId )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/questfinish" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// Reports the quest id as finished; the server's response body is not read.
		hashData.Add ("quest_id", string.Empty+questId );
		setFormData( hashData );
		
		return true;
	}
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		// Nothing is read from the response, and the call always counts as success.
		return true;
	}
}
