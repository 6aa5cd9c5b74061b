/*
 * Fetches the horse list for decoration using the decoration tailor. The reply fills the horse
 * JSON, the item JSON and the total horse count.
 */
using System.Collections;

// 装飾情報取得用クラス
public class HttpConnectionDecorationSelect : HttpConnectionEnhanceSelect
{
	public HttpConnectionDecorationSelect()
	{
	}
	
	protected override void Initialize()
	{
		// 装飾で素材やコストの見た目を変えるためのデータ加工クラス
		this.dataTailor = new EnhanceConnection.DataTailorDecoration();
	}

	protected override string getModuleUrl()
	{
		return "decoration/decorationHorseSelect";
	}


	// 送信して帰ってきた情報を、強化ロジック基本中身として、加工してセットする
	public override bool reciveResultData(Hashtable reciveData)
	{
		this.horsesJson = (JSONObject)reciveData["horse_data"];
		this.itemDataJson = (JSONObject)reciveData["item_data"];
		// A missing count falls back to 0.
		this.totalHorseCount =JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "total_horse_count", 0);
		return true;
	}
}
