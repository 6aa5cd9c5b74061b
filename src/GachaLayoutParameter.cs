using System.Collections.Generic;

/// <summary>
/// ガチャ間レイアウト情報.
/// </summary>
public class GachaLayoutParameter
{
	/// <summary> 無効値. </summary>
	const int INVALID_VALUE = -1;

	/// <summary> プリロード完了?. </summary>
	public bool	PreLoadFinished { get; set; }

	/// <summary> アセットキー. </summary>
	public string AssetKey { get; private set; }

	/// <summary> ガチャID. </summary>
	public int	Id { get; private set; }

	/// <summary> 期間 "XXXX年XX月XX日〜XXXX年XX月XX日". </summary>
	public string	TermString { get; private set; }

	/// <summary> 残り回転数. </summary>
	public int RemainingGachaLimit { get; private set; }

	/// <summary> 残り時間リフレッシュ時間. </summary>
	public float RefreshRemainingTime { get; private set; }

	/// <summary> リストURL. </summary>
	public string AdventlistUrl { get; private set; }

	/// <summary> リストURL. </summary>
	public string FeaturelistUrl { get; private set; }

	/// <summary> リスト. </summary>
	public Dictionary<string, string> ReplaceSpriteData { get; private set; }

	/// <summary> ボタンの表示非表示挿げ替え情報. </summary>
	public JSONObject OverrideButtonInformation { get; private set; }

	/// <summary>拡張用に保持しておくJSONオブジェクト</summary>
	public JSONObject ExtraDataJson { get; private set; }

	/// <summary> ガチャキー. </summary>
	public string GachaKey { get; private set; }

	/// <summary>
	/// jsonから値を設定.
	/// </summary>
	/// <param name="i_assetKey">アセットキー.</param>
	/// <param name="i_layoutParameterJson">レイアウト情報Json.</param>
	public void StoreFromJson(string i_assetKey, JSONObject i_layoutParameterJson)
	{
		// Every field is overwritten on each call, so reusing an instance for a second layout
		// leaves nothing from the first; keys missing from the JSON fall back to the defaults
		// given here.
		AssetKey				= i_assetKey;
		// A missing or unparsable "gacha_id" yields -1, so callers can tell an absent id apart
		// from a real one.
		Id						= JsonUtility.getByJsonToStringWithParseInteger(i_layoutParameterJson, "gacha_id", INVALID_VALUE);
		TermString				= JsonUtility.getByJsonToString(i_layoutParameterJson, "term", string.Empty);
		// The JSON keys are spelled "remining_limit" and "remining_second"; these spellings must
		// match the server payload exactly.
		RemainingGachaLimit		= JsonUtility.getByJsonToStringWithParseInteger(i_layoutParameterJson, "remining_limit", 0);
		// The integer read is widened to float on assignment, so fractional seconds from the
		// server are not kept.
		RefreshRemainingTime	= JsonUtility.getByJsonToStringWithParseInteger(i_layoutParameterJson, "remining_second", 0);
		AdventlistUrl			= JsonUtility.getByJsonToString(i_layoutParameterJson, "gacha_list_url", string.Empty);
		FeaturelistUrl			= JsonUtility.getByJsonToString(i_layoutParameterJson, "feature_list_url", string.Empty);
		ReplaceSpriteData		= JsonUtility.getByJsonToDictionary(i_layoutParameterJson, "replace_sprite_data");
		OverrideButtonInformation = JsonUtility.getByJsonToJSONObject(i_layoutParameterJson, "override_button_information");
		GachaKey				= JsonUtility.getByJsonToString(i_layoutParameterJson, "gacha_key", string.Empty);
		ExtraDataJson			= JsonUtility.getByJsonToJSONObject(i_layoutParameterJson, "extra_data");
	}
}
