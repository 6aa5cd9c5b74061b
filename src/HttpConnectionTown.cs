/*
 * Fetches town/index and unpacks the town screen state: facility and partner JSON, talk id,
 * tutorial flags, explain image URLs, dialog text, mission notice count, secretary missions, stage
 * missions and decorate type. initSendData only sets the URL, and reciveResultData overwrites
 * every property on each response and always returns true.
 */
using System.Collections;
using System.Collections.Generic;

/**
	 * 町画面遷移時の情報取得用接続クラス.
	 * 町系の外部通信用コードはここに集める
	 * モジュール名:game/town
	 */
public class HttpConnectionTown : HttpConnectionScriptBase {
	/// <summary>
	/// Default for TalkId when the response has no talk_id, so an absent talk is distinct from any
	/// real id.
	/// </summary>
	private const int InvalidTalkId = -1;

	public JSONObject FacilityInfoJson { get; private set; }
	public JSONObject PartnerInfoJson { get; private set; }
	public Hashtable MissionInfo { get; private set; }
	public JSONObject StageMissionInfoJson { get; private set; }
	public ArrayList SecretaryMissionArray { get; private set; }
	public int TalkId { get; private set; }
	public bool IsTutorial { get; private set; }
	public bool IsBeforeTownTutorial { get; private set; }
	public string DialogMessage { get; private set; }
	public List<string> ExplainImageUrls { get; private set; }
	public int DecorateType { get; private set; }

	public bool initSendData ()
	{
		setUrl (UtilityFunction.makeURL ("game", "town/index"));
		return true;
	}

	public override bool reciveResultData (Hashtable reciveData)
	{
		//施設情報取得
		FacilityInfoJson = (JSONObject)reciveData ["facility_info"];
		//パートナー用情報取得
		PartnerInfoJson = (JSONObject)reciveData ["partner_info"];
		//町会話リストから、トークIDを取得
		this.TalkId = JsonUtility.getByHashtableToStringWithParseInteger (reciveData, "talk_id", InvalidTalkId);
		//新規会話を見ているかどうか
		this.IsTutorial = JsonUtility.getByHashtableToString (reciveData, "is_tutorial", "0") == "0" ? false : true;
		//デコレーションタッチチュートリアル会話かどうか
		this.IsBeforeTownTutorial = JsonUtility.getByHashtableToString (reciveData, "is_before_towntutotial", "0") == "0" ? false : true;
		//解説画像
		this.ExplainImageUrls = JsonUtility.getByHashTableToStringList (reciveData, "tutorial_explain_image_url");
		//会話のテキスト
		this.DialogMessage = JsonUtility.getByHashtableToString (reciveData, "dialog_message", string.Empty);
		//ミッションお知らせ情報
		MissionInfo = new Hashtable ();
		//通達
		JSONObject missionInfo = JsonUtility.getByHashtableToJSONObject (reciveData, "mission_info");
		// MissionInfo always gets news_count as a string and an empty mission_notification list;
		// nothing in this class fills that list.
		MissionInfo.Add ("news_count", missionInfo.GetField ("news_count").str);
		MissionInfo.Add ("mission_notification", new ArrayList ());
		//秘書任務
		SecretaryMissionArray = new ArrayList ();
		string justSecrataryMission = ((JSONObject)reciveData ["secretary_mission"]).str;
		// Each comma-separated entry becomes an int, and any entry that fails to parse is logged
		// and replaced by 0: "3,x,5" gives [3, 0, 5], and an empty string gives [0].
		if (justSecrataryMission != null) {
			string[] splitJustSecrataryMission = justSecrataryMission.Split (',');
			foreach (string missionNo in splitJustSecrataryMission) {
				try {
					SecretaryMissionArray.Add (int.Parse (missionNo));
				} catch (System.Exception e) {
					UtilityFunction.debugLog ("[ERROR] HttpConnectionTown.cs reciveResultData secretaryMissionArray parse " + e.ToString ());
					SecretaryMissionArray.Add (0);
				}
			}
		} else {
			// When secretary_mission is not a JSON string its str is null, and the list is padded
			// with three zeros instead.
			SecretaryMissionArray.Add (0);
			SecretaryMissionArray.Add (0);
			SecretaryMissionArray.Add (0);
		}
		//ストーリーミッション
		StageMissionInfoJson = JsonUtility.getByHashtableToJSONObject (reciveData, "stage_mission_info");
		//デコレーションタイプ
		this.DecorateType = JsonUtility.getByHashtableToStringWithParseInteger (reciveData, "decorate_type", 0);
		return true;
	}
}
