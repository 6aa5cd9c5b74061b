/*
 * Fetches the horse list for awakening using the awakening tailor. The reply fills the horse JSON,
 * the item JSON, the total horse count and the first-send flag.
 */
using System.Collections;

// ベース強化情報取得用クラス
public class HttpConnectionAwakeningSelect : HttpConnectionEnhanceSelect
{
	public HttpConnectionAwakeningSelect()
	{
	}

	protected override void Initialize()
	{
		// ベース強化で素材やコストの見た目を変えるためのデータ加工クラス
		this.dataTailor = new EnhanceConnection.DataTailorAwakening();
	}

	protected override string getModuleUrl()
	{
		return "awakening/awakeningHorseSelect";
	}

	// 送信して帰ってきた情報を、強化ロジック基本中身として、加工してセットする
	public override bool reciveResultData(Hashtable reciveData)
	{
		this.horsesJson = (JSONObject)reciveData["horse_data"];
		this.itemDataJson = (JSONObject)reciveData["item_data"];
		// The flag is true only for the exact string "1"; any other value, or a missing key, gives
		// false.
		firstFlag = JsonUtility.getByHashtableToString(reciveData, "first_flag", string.Empty) == "1"? true : false;
		// A missing count falls back to 0.
		this.totalHorseCount = JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "total_horse_count", 0);
		return true;
	}
}
