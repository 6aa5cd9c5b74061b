using System.Collections;

/// <summary>
/// サーバIFバインド クエスト既読設定
/// </summary>
public class HttpConnectionFarmQuestRead : HttpConnectionScriptBase {
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int questId )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/questread" ) );
		
		//送るFormを作成
		Hashtable hashData = new Hashtable();
		// Sends the quest id as a string form value; the response carries nothing to read.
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
		// The response body is ignored and always counts as success.
		return true;
	}
}
