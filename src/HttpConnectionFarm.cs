/*
 * Builds the request for the farm screen's data and unpacks the server's reply into public fields
 * and into the shared DataManager singleton. initSendData sets the "farm/get" URL and form values.
 * The reply handed to reciveResultData has its "data" string decrypted, URL-unescaped and parsed
 * as JSON. Top-level keys are then flattened into a Hashtable, and each value is read into a
 * field. isEvent and getShowPresentLimitNotificationFlag read what the last successful parse
 * stored, so they give their start values (false and true) until reciveResultData has run.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サーバIFバインド：牧場画面の情報取得
/// </summary>
public class HttpConnectionFarm : HttpConnectionScriptBase {
	public	string	resultString;
	public string name;
	public string money;
	public string medal;
	public string date;
	public string farmLv;
	public string stableLv;
	public int farmLvLimit;
	public int stableLvLimit;
	public int stableCountMax;
	/// <summary>
	/// Filled with the numeric value (n) of each "login_bonus_events" entry; left empty when that
	/// key is absent.
	/// </summary>
	public ArrayList loginEventArray;
	/// <summary>
	/// Filled from "event_array" with each entry's numeric value; isEvent searches it by parsing
	/// each element's string form.
	/// </summary>
	public ArrayList eventArray;
	public string info;
	public ArrayList horse;
	public System.Collections.Generic.List<JSONObject> banner;
	public ArrayList onlineRaceInfo;
	public	int		tutorialStep;
	public int inStableMessageIndex;
	public int breedingMessageIndex;
	public int goHorseStatusIndex;
	/// <summary>
	/// Null when the "horse_comment" string parses to no entries; otherwise holds the keys "key",
	/// "face", "id" and "comment".
	/// </summary>
	public Hashtable horseComment;
	/// <summary>
	/// Each element is a Hashtable with "id" plus keys that depend on the icon type, built in the
	/// switch in reciveResultData.
	/// </summary>
	public ArrayList infoIconArray;
	public bool isNewMission;
	/// <summary>
	/// One int per comma-separated part of "secretary_mission"; a part that fails to parse becomes
	/// 0, and a null string gives three zeros.
	/// </summary>
	public ArrayList secretaryMissionArray;
	public int secretaryMissionRewardLv;
	public string eventNoticeUrl = string.Empty;
	public string eventNoticeImage = string.Empty;
	public int eventNoticeCount;
	public int action_point;
	public int max_action_point;
	public int action_point_rest_recovery_second;
	public int action_point_one_recovery_second;
	public ArrayList nextRaceArray;
	public bool onlineOpenFlag;
	public bool legendCupOpenFlag;
	public bool legendCupStrongestOpenFlag;
	public bool limitedRaceOpenFlag;
	public int onlineCaptionType;
	public int legendCupCaptionType;
	public int onlineNotificationCount;
	public int eventlistNotificationCount;
	public int mainContentsDressUpEffectType;
	public bool monthAdvanceFreeFlag;
	public bool gachaLayoutRenewalFlag;
	public bool gachaEffectRenewalFlag;
	public bool breedLayoutRenewalFlag;
	public bool offlineraceNewspaperLayoutRenewalFlag;
	public bool jamPageOpenFlag;
	public bool videoAdOpenFlag;
	public bool chatOpenFlag;
	/// <summary>
	/// Only reciveResultData sets this; it falls back to 0 when "club_open_type" is missing.
	/// </summary>
	public int clubOpenType { get; private set; }
	public int isOpenedEvent;
	public int selectedRaceId;
	public bool tutorialAllLoad;
	public bool gachaNoticeFlg;
	public bool gacha100NoticeFlg;
	public ArrayList localNotificationArray;
	public bool disableVideoAdViewInformation;
	/// <summary>
	/// Starts true and is set to false when a reply carries
	/// "disable_show_present_limit_notification" = "1"; no line in this class sets it back to true.
	/// </summary>
	private bool showPresentLimitNotificationFlag = true;
	public bool saleNoticeIconFlg;
	public bool shopNoticeIconFlg;
	public bool gachaNoticeIconFlg;
	public bool gacha100NoticeIconFlg;
	public bool onlineNoticeIconFlg;
	public bool jamNoticeIconFlg;
	public int infoNoticeIconCount;
	public int ownerNoticeIconCount;
	public int friendNoticeIconCount;
	public int friendRaceIconCount;
	public int townNoticeIconCount;
	public int menuNoticeIconCount;
	public int gachaNoticeIconCount;

	/// <summary>
	///  現在の イベント参加状態を確認する
	/// </summary>
	/// <returns>The event.</returns>
	/// <param name="eventId">Event identifier.</param>
	public bool isEvent(int eventId)
	{
		// Null until reciveResultData has filled it, so calls made before the first parse return
		// false.
		if (eventArray == null) {
			return false;
		}
		for (int i = 0; i < eventArray.Count; i++) {
			// A linear scan that stops at the first match; e.g. eventArray [2, 5] with eventId 5
			// returns true at i = 1.
			if (int.Parse (eventArray[i].ToString ()) == eventId) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// APIに送るデータの設定
	/// </summary>
	/// <returns><c>true</c>, if send data was initialed, <c>false</c> otherwise.</returns>
	public bool initSendData( int skipWeek, int tutorialStep, ArrayList strokeIndexList, int nextDate )
	{
		//URLを検索
		setUrl( UtilityFunction.makeURL( "game", "farm/get" ) );
		
		// Each element is unboxed with an (int) cast, so strokeIndexList must hold boxed ints; any
		// other element type throws InvalidCastException.
		string strokeString = string.Empty;
		for (int i = 0; i < strokeIndexList.Count; i += 1)
		{
			strokeString += string.Empty + (int)strokeIndexList[i] + ",";
		}
		
		// Drops the trailing comma: [3, 7, 12] becomes "3,7,12," and then "3,7,12". An empty list
		// sends an empty string.
		strokeString = strokeString.TrimEnd (',');
		
		Hashtable hashData = new Hashtable();
		// Every form value is sent as a string.
		hashData.Add ("week", string.Empty+skipWeek );
		hashData.Add ("tutorial", string.Empty+tutorialStep );
		hashData.Add ("stroke", ""+strokeString);
		hashData.Add ("next_date", string.Empty+nextDate);
		// Sends the stored "TERMS_VERSION" preference, or 0 when it has never been saved.
		hashData.Add ("terms_version", string.Empty+PreviewLabs.PlayerPrefs.GetInt("TERMS_VERSION",0));
		setFormData( hashData );
		
		return true;
	}
	
	/// <summary>
	/// 受けとったJSONを各変数に代入
	/// </summary>
	/// <returns><c>true</c>, if resultData was recived, <c>false</c> otherwise.</returns>
	public override bool reciveResultData ( Hashtable reciveData  )
	{
		// Returns without touching any field, so values from an earlier parse stay in place.
		if (reciveData ["data"] == null) {
			return false;
		}
		// The payload is decrypted first and URL-unescaped second, and only then parsed as JSON.
		string jsonData = ((JSONObject)reciveData ["data"]).str;
		jsonData = UtilityFunction.tdesDecrypt (jsonData);
		jsonData = WWW.UnEscapeURL (jsonData);
		JSONObject obj = new JSONObject(jsonData,-2,false,false);
		// Flattens the top-level object into key → JSONObject. A missing key later reads as null
		// from the Hashtable indexer. Keys read with a direct ".str" are therefore required and
		// throw NullReferenceException when absent, while keys checked for null are optional.
		Hashtable resultTable = new Hashtable();
		for (int i = 0; i < obj.Count; i++) {
			resultTable.Add(obj.keys[i], obj.list[i]);
		}
		
		resultString = "noName";

		// The server's date string is stored together with the local receive time, so the two can
		// be compared later.
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.serverDate = ((JSONObject)resultTable["server_date"]).str;
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.recvDate = System.DateTime.Now;

		name = ((JSONObject)resultTable["name"]).str;
		money = ((JSONObject)resultTable["money"]).str;
		medal = ((JSONObject)resultTable["medal"]).str;
		date = ((JSONObject)resultTable["date"]).str;
		farmLv = ((JSONObject)resultTable["farm_lv"]).str;
		stableLv = ((JSONObject)resultTable["stable_lv"]).str;
		// int.Parse throws FormatException on a non-numeric string, and nothing in this method
		// catches it except the secretary mission parse.
		farmLvLimit = int.Parse( ((JSONObject)resultTable["farm_lv_limit"]).str );
		stableLvLimit = int.Parse( ((JSONObject)resultTable["stable_lv_limit"]).str );
		stableCountMax = int.Parse( ((JSONObject)resultTable["stable_count"]).str );
		action_point = int.Parse( ((JSONObject)resultTable["action_point"]).str );
		max_action_point = int.Parse( ((JSONObject)resultTable["max_action_point"]).str );
		action_point_rest_recovery_second = int.Parse( ((JSONObject)resultTable["action_point_rest_recovery_second"]).str );
		action_point_one_recovery_second = int.Parse( ((JSONObject)resultTable["action_point_one_recovery_second"]).str );
		// The info text is URL-unescaped a second time on top of the whole-payload unescape.
		info = WWW.UnEscapeURL (((JSONObject)resultTable ["info"]).str);

		isOpenedEvent = int.Parse(((JSONObject)resultTable["is_opened_event"]).str);
		selectedRaceId = int.Parse(((JSONObject)resultTable["selected_race_id"]).str);

		loginEventArray = new ArrayList();
		JSONObject loginEventArrayTemp = (JSONObject)resultTable["login_bonus_events"];
		
		// "login_bonus_events" is optional. "event_array" below is required, and only its list is
		// null-checked.
		if( loginEventArrayTemp != null ){
			for(int loginLoop = 0; loginLoop < loginEventArrayTemp.Count; loginLoop++){
				loginEventArray.Add( loginEventArrayTemp.list[loginLoop].n );
			}
		}
		eventArray = new ArrayList();
		System.Collections.Generic.List<JSONObject> tempArray = ((JSONObject)resultTable["event_array"]).list;
		if (tempArray != null) {
			for (int i = 0; i < tempArray.Count; i++) {
				eventArray.Add (tempArray [i].n);
			}
		}


		//秘書任務進捗情報配列格納
		this.secretaryMissionArray = new ArrayList();
		string secretaryMission = ( (JSONObject)resultTable[ "secretary_mission" ] ).str;
		if ( secretaryMission != null ) {
			// e.g. "1,x,3" gives [1, 0, 3], and the failing part is logged.
			string[] secretaryMissionValues = secretaryMission.Split( ',' );
			foreach ( string checkMission in secretaryMissionValues ) {
				try { 
					this.secretaryMissionArray.Add( int.Parse( checkMission ) );
				}catch ( System.Exception e ) {
					UtilityFunction.debugLog( "[ERROR] HttpConnectionFarm.cs reciveResultData secretaryMissionArray parse " + e.ToString() );
					this.secretaryMissionArray.Add( 0 );
				}
			}
		} else {
			this.secretaryMissionArray.Add( 0 );
			this.secretaryMissionArray.Add( 0 );
			this.secretaryMissionArray.Add( 0 );
		}

		//イベントお知らせ
		this.eventNoticeCount = 0;
		this.eventNoticeUrl = string.Empty;
		this.eventNoticeImage = string.Empty;
		// The count key is optional, but when it is present the "event_notice_url" and
		// "event_notice_image" keys must also be present.
		if ( ( JSONObject )resultTable[ "event_notice_count" ] != null ) {
			string eventNoticeCount = ( (JSONObject)resultTable[ "event_notice_count" ] ).str;
			if ( eventNoticeCount != null ) this.eventNoticeCount = int.Parse( eventNoticeCount );
			this.eventNoticeUrl = ( (JSONObject)resultTable[ "event_notice_url" ] ).str;
			this.eventNoticeImage = ( (JSONObject)resultTable[ "event_notice_image" ] ).str;			
		}

		//秘書任務段階報酬
		this.secretaryMissionRewardLv = int.Parse( ( (JSONObject)resultTable[ "secretary_mission_reward" ] ).str );

		// 秘書新任務取得
		this.isNewMission = ( ( (JSONObject)resultTable[ "is_new_mission" ] ).str == "1" );

		// インフォメーションアイコン配列格納
		this.infoIconArray = new ArrayList();
		// "info_icon_array" is required. The loop stops at the first null or "null" item, so items
		// after it are not read.
		foreach ( object iconItem in ( (JSONObject)resultTable[ "info_icon_array" ] ).list ) { 
			if ( ( iconItem == null ) || ( iconItem.ToString().CompareTo( "null" ) == 0 ) ) { break ; }
			// Each item is re-parsed from its string form into a standalone JSONObject.
			JSONObject iconObj = new JSONObject( iconItem.ToString() , -2,false,false); 
			Hashtable iconTable = new Hashtable();
			string iconId = iconObj.GetField( "id" ).str;
			iconTable.Add( "id" , iconId );
			// The id string is cast to FarmEventIconManager.ICON_TYPE and picks which extra fields
			// are copied; ids matching no listed case go to default.
			switch ( (FarmEventIconManager.ICON_TYPE)int.Parse( iconId ) ) {
			  case FarmEventIconManager.ICON_TYPE.EVENT_NOTICE:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				// Size is the only field here stored as an int; the others are stored as strings.
				iconTable.Add( "size" , int.Parse(iconObj.GetField( "size" ).str) );
				iconTable.Add( "date" , iconObj.GetField( "date" ).str );
				iconTable.Add( "url" , iconObj.GetField( "url" ).str );
				iconTable.Add( "image" , iconObj.GetField( "image" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.PRESENT:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.FIRST_PURCHASE:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.NEWSPAPER:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.ACHIEVEMENT:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.GOTO_HOME:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				break;
			case FarmEventIconManager.ICON_TYPE.PACK:
				iconTable.Add( "url" , iconObj.GetField( "url" ).str );
				iconTable.Add( "date" , iconObj.GetField( "date" ).str );
				iconTable.Add( "image" , iconObj.GetField( "image" ).str );
				// Optional field that becomes an empty string when absent.
				iconTable.Add( "resttime_connective_text" , JsonUtility.getByJsonToString( iconObj, "resttime_connective_text" , string.Empty ) );
				break;
			case FarmEventIconManager.ICON_TYPE.SUPPORT_CHARACTER:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );

				// Optional: when the field is missing, the JSONObject bool test fails and the
				// "simple_notification" key is not added at all.
				JSONObject simpleNotification = iconObj.GetField( "simple_notification" );
				if( simpleNotification ){
					ArrayList simple = new ArrayList();
					foreach ( object simpleObj in simpleNotification.list ) { 
						// Entries that stringify as "null" are skipped, and each remaining one
						// becomes a key → string Hashtable.
						if ( simpleObj.ToString().CompareTo( "null" ) != 0 ) {
							JSONObject supportObj = new JSONObject( simpleObj.ToString() , -2,false,false); 
							Hashtable supportTable = new Hashtable();
							for(int i = 0;i < supportObj.Count;i++){
								string tmpKey = supportObj.keys[i];
								string tmpValue = supportObj.list[i].str;
								supportTable.Add( tmpKey , tmpValue ); 
							}
							simple.Add( supportTable );
						}
					}
					iconTable.Add( "simple_notification" , simple );
				}
				
				// Always an empty list for this icon type.
				iconTable.Add( "mission_notification" , new ArrayList() );
				break;
			case FarmEventIconManager.ICON_TYPE.SPECIAL_OFFER:
				iconTable.Add( "url" , iconObj.GetField( "url" ).str );
				iconTable.Add( "date" , iconObj.GetField( "date" ).str );
				iconTable.Add( "unlocked_message" , JsonUtility.getByJsonToString( iconObj, "unlocked_message" , string.Empty ) );
				iconTable.Add( "resttime_connective_text" , JsonUtility.getByJsonToString( iconObj, "resttime_connective_text" , string.Empty ) );
				break;
			case FarmEventIconManager.ICON_TYPE.RACING_ESTIMATE:
				iconTable.Add("news_count", iconObj.GetField("news_count").str);
				break;

			  case FarmEventIconManager.ICON_TYPE.STAGE_MISSION:
				iconTable.Add("news_count", iconObj.GetField("news_count").str);
				iconTable.Add("entrance_state", iconObj.GetField("entrance_state").str);
				iconTable.Add("use_signpost", iconObj.GetField("use_signpost").str);
				break;

			  case FarmEventIconManager.ICON_TYPE.INFORMATION:
				iconTable.Add( "news_count" , iconObj.GetField( "news_count" ).str );
				iconTable.Add( "image" , string.Empty );
				break;
			  default:
				// Stores an int 0 here, whereas the cases above store "news_count" as a string, so
				// readers must handle both types.
				iconTable.Add( "news_count" , 0 );
				iconTable.Add( "image" , string.Empty );
				break;
			}
			infoIconArray.Add( iconTable );
		}

		//馬配列格納
		horse = new ArrayList();
		// "horse" is required. Each non-"null" entry becomes a Hashtable mapping every field name
		// to its string value.
		foreach ( object horseItem in ( (JSONObject)resultTable[ "horse" ] ).list ) { 
			if ( horseItem.ToString().CompareTo( "null" ) != 0 ) {
				JSONObject horseObj = new JSONObject( horseItem.ToString() , -2,false,false); 
				Hashtable horseTable = new Hashtable();
				for(int i = 0;i < horseObj.Count;i++){
					string tmpKey = horseObj.keys[i];
					string tmpValue = horseObj.list[i].str;
					horseTable.Add( tmpKey , tmpValue ); 
				}
				horse.Add(horseTable);
			}
		}

		banner = ((JSONObject)resultTable["banner"]).list;

		// The parsed step is also written to DataManager.tutorialInfo.step.
		tutorialStep = int.Parse (((JSONObject)resultTable ["tutorial_step"]).str);
		SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.step = tutorialStep;

		inStableMessageIndex = int.Parse (((JSONObject)resultTable ["in_stable_mes_idx"]).str);
		breedingMessageIndex = int.Parse (((JSONObject)resultTable ["breeding_mes_idx"]).str);
		goHorseStatusIndex = int.Parse (((JSONObject)resultTable ["go_horse_status_idx"]).str);
		horseComment = null;
		// The "horse_comment" value is itself a JSON string and is read by position. When it is
		// non-empty it must have at least four entries, mapped in order to key, face, id and
		// comment.
		JSONObject commentObj = new JSONObject (((JSONObject)resultTable ["horse_comment"]).str, -2, false, false);
			if(commentObj.Count > 0){
				horseComment = new Hashtable ();
				horseComment.Add ("key", commentObj.list [0].str);
				horseComment.Add ("face", commentObj.list [1].str);
				horseComment.Add ("id", commentObj.list [2].str);
				horseComment.Add ("comment", WWW.UnEscapeURL (commentObj.list [3].str));
			}
		//次レース情報格納
		onlineRaceInfo = new ArrayList();
		// Entries from "next_race" fill onlineRaceInfo, using the same key → string layout as the
		// horse entries.
		foreach ( object raceInfoItem in ( (JSONObject)resultTable[ "next_race" ] ).list ) { 
			if ( raceInfoItem.ToString().CompareTo( "null" ) != 0 ) {
				JSONObject raceInfoObj = new JSONObject( raceInfoItem.ToString() , -2,false,false); 
				Hashtable horseTable = new Hashtable();
				for(int i = 0;i < raceInfoObj.Count;i++){
					string tmpKey = raceInfoObj.keys[i];
					string tmpValue = raceInfoObj.list[i].str;
					horseTable.Add( tmpKey , tmpValue ); 
				}
				onlineRaceInfo.Add(horseTable);
			}
		}

		clubOpenType = JsonUtility.getByHashtableToStringWithParseInteger( resultTable, "club_open_type", 0 );

		onlineOpenFlag = false;
		string onlineOpen = ((JSONObject)resultTable["online_open_flg"]).str;
		if( onlineOpen == "1" ){
			onlineOpenFlag = true;
		}
		// A missing key reads as an empty string, so the flag is false unless the value is exactly
		// "1".
		legendCupOpenFlag = (JsonUtility.getByHashtableToString( resultTable, "legendcup_open_flg", string.Empty ) == "1"); 
		legendCupStrongestOpenFlag = (JsonUtility.getByHashtableToString( resultTable, "legendcup_strongest_open_flg", string.Empty ) == "1"); 
		limitedRaceOpenFlag = (JsonUtility.getByHashtableToString( resultTable, "limitedrace_open_flg", string.Empty ) == "1"); 
		string onlineCaptionTypeValue = JsonUtility.getByHashtableToString( resultTable, "online_caption_type", string.Empty );
		// When the key is absent, the field keeps its value from the previous parse instead of
		// being reset; the same applies to the counts and dressup type below.
		if (onlineCaptionTypeValue != string.Empty) {
			onlineCaptionType = int.Parse (onlineCaptionTypeValue);
		}
		string legendCupCaptionTypeValue = JsonUtility.getByHashtableToString( resultTable, "legendcup_caption_type", string.Empty );
		if (legendCupCaptionTypeValue != string.Empty) {
			legendCupCaptionType = int.Parse (legendCupCaptionTypeValue);
		}		
		
		string onlineNotificationCountValue = JsonUtility.getByHashtableToString( resultTable, "online_notification_count", string.Empty );
		if (onlineNotificationCountValue != string.Empty) {
			onlineNotificationCount = int.Parse (onlineNotificationCountValue);
		}

		string eventlistNotificationCountValue = JsonUtility.getByHashtableToString( resultTable, "eventlist_notification_count", string.Empty );
		if (eventlistNotificationCountValue != string.Empty) {
			eventlistNotificationCount = int.Parse (eventlistNotificationCountValue);
		}

		string mainContentsDressUpEffectTypeValue = JsonUtility.getByHashtableToString( resultTable, "dressup_effect_type", string.Empty );
		if (mainContentsDressUpEffectTypeValue != string.Empty) {
			mainContentsDressUpEffectType = int.Parse (mainContentsDressUpEffectTypeValue);
		}

		// Each of these flags is first reset to false and becomes true only when its key is
		// present with the value "1".
		monthAdvanceFreeFlag = false;
		JSONObject MonthAdvanceFreeFlag = (JSONObject)resultTable ["month_advance_free_flag"];
		if (MonthAdvanceFreeFlag != null && MonthAdvanceFreeFlag.str == "1") {
			monthAdvanceFreeFlag = true;
		}
		gachaLayoutRenewalFlag = false;
		JSONObject GachaLayoutRenewalFlag = (JSONObject)resultTable ["gacha_layout_renewal"];
		if (GachaLayoutRenewalFlag != null && GachaLayoutRenewalFlag.str == "1") {
			gachaLayoutRenewalFlag = true;
		}
		gachaEffectRenewalFlag = false;
		JSONObject GachaEffectRenewalFlag = (JSONObject)resultTable ["gacha_effect_renewal"];
		if (GachaEffectRenewalFlag != null && GachaEffectRenewalFlag.str == "1") {
			gachaEffectRenewalFlag = true;
		}
		breedLayoutRenewalFlag = false;
		JSONObject BreedLayoutRenewalFlag = (JSONObject)resultTable ["breed_layout_renewal"];
		if (BreedLayoutRenewalFlag != null && BreedLayoutRenewalFlag.str == "1") {
			breedLayoutRenewalFlag = true;
		}
		offlineraceNewspaperLayoutRenewalFlag = false;
		JSONObject offlineraceNewspaperLayoutRenewalFlagObj = (JSONObject)resultTable ["offlinerace_newspaper_renewal"];
		if (offlineraceNewspaperLayoutRenewalFlagObj != null && offlineraceNewspaperLayoutRenewalFlagObj.str == "1") {
			offlineraceNewspaperLayoutRenewalFlag = true;
		}
		jamPageOpenFlag = false;
		JSONObject JamPageOpenFlag = (JSONObject)resultTable ["jam_page_open_flag"];
		if (JamPageOpenFlag != null && JamPageOpenFlag.str == "1") {
			jamPageOpenFlag = true;
		}
		jamNoticeIconFlg = false;
		JSONObject JamNoticeIconFlg = (JSONObject)resultTable ["jam_notice_icon_flg"];
		if (JamNoticeIconFlg != null && JamNoticeIconFlg.str == "1") {
			jamNoticeIconFlg = true;
		}
		videoAdOpenFlag = false;
		JSONObject VideoAdOpenFlag = (JSONObject)resultTable ["video_ad_open_flag"];
		if (VideoAdOpenFlag != null && VideoAdOpenFlag.str == "1") {
			videoAdOpenFlag = true;
		}
		// Unlike the other flags, a missing "chat_open_flag" defaults to "1" and so to true.
		chatOpenFlag = (JsonUtility.getByHashtableToString (resultTable, "chat_open_flag", "1") == "1");
		gachaNoticeFlg = false;
		gacha100NoticeFlg = false;
		// "1" sets gachaNoticeFlg and "2" sets gacha100NoticeFlg; both are reset first, so at most
		// one ends up true.
		JSONObject GachaNoticeFlg = (JSONObject)resultTable ["gacha_notice_flg"];
		if (GachaNoticeFlg != null && GachaNoticeFlg.str == "1") {
			gachaNoticeFlg = true;
		} else if (GachaNoticeFlg != null && GachaNoticeFlg.str == "2") {
			gacha100NoticeFlg = true;
		}
		saleNoticeIconFlg = false;
		JSONObject saleNoticeIconFlgObj = (JSONObject)resultTable ["sale_notice_icon_flg"];
		if (saleNoticeIconFlgObj != null && saleNoticeIconFlgObj.str == "1") {
			saleNoticeIconFlg = true;
		}
		gachaNoticeIconFlg = false;
		JSONObject gachaNoticeIconFlgObj = (JSONObject)resultTable ["gacha_notice_icon_flg"];
		if (gachaNoticeIconFlgObj != null && gachaNoticeIconFlgObj.str == "1") {
			gachaNoticeIconFlg = true;
		}
		shopNoticeIconFlg = false;
		JSONObject shopNoticeIconFlgObj = (JSONObject)resultTable ["shop_notice_icon_flg"];
		if (shopNoticeIconFlgObj != null && shopNoticeIconFlgObj.str == "1") {
			shopNoticeIconFlg = true;
		}

		// This flag is stored on DataManager rather than on this class.
		SingletonMonoBehaviour<DataManager>.Instance.fusionNoticeIconFlg = false;
		JSONObject fusionNoticeIconFlgObj = (JSONObject)resultTable ["fusion_notice_icon_flg"];
		if (fusionNoticeIconFlgObj != null && fusionNoticeIconFlgObj.str == "1") {
			SingletonMonoBehaviour<DataManager>.Instance.fusionNoticeIconFlg = true;
		}
		onlineNoticeIconFlg = false;
		JSONObject onlineNoticeIconFlgObj = (JSONObject)resultTable ["online_notice_icon_flg"];
		if (onlineNoticeIconFlgObj != null && onlineNoticeIconFlgObj.str == "1") {
			onlineNoticeIconFlg = true;
		}

		//infoやタウンアイコン
		this.friendRaceIconCount = 0;
		// Optional counts: each stays 0 when its key or string is missing.
		if ( ( JSONObject )resultTable[ "info_friend_race_count" ] != null ) {
			string friendRaceIconCount = ( (JSONObject)resultTable[ "info_friend_race_count" ] ).str;
			if ( friendRaceIconCount != null ) this.friendRaceIconCount = int.Parse( friendRaceIconCount );
		}

		this.townNoticeIconCount = 0;
		if ( ( JSONObject )resultTable[ "town_notice_icon_count" ] != null ) {
			string townNoticeIconCount = ( (JSONObject)resultTable[ "town_notice_icon_count" ] ).str;
			if ( townNoticeIconCount != null ) this.townNoticeIconCount = int.Parse( townNoticeIconCount );
		}

		this.infoNoticeIconCount = 0;
		JSONObject infoNoticeIconCountObj = (JSONObject)resultTable [ "info_notice_icon_count" ];
		if ( infoNoticeIconCountObj != null ) { this.infoNoticeIconCount = int.Parse( infoNoticeIconCountObj.str ); }
		
		this.ownerNoticeIconCount = 0;
		JSONObject ownerNoticeIconCountObj = (JSONObject)resultTable [ "owner_notice_icon_count" ];
		if ( ownerNoticeIconCountObj != null ) { this.ownerNoticeIconCount = int.Parse( ownerNoticeIconCountObj.str ); }
		
		this.friendNoticeIconCount = 0;
		JSONObject friendNoticeIconCountObj = (JSONObject)resultTable [ "friend_notice_icon_count" ];
		if ( friendNoticeIconCountObj != null ) { this.friendNoticeIconCount = int.Parse( friendNoticeIconCountObj.str ); }	
		
		// Sum of the three counts, plus one when the jam icon flag is set; e.g. info 2, owner 1,
		// friend 0 and jam true gives 4.
		this.menuNoticeIconCount = this.infoNoticeIconCount + this.ownerNoticeIconCount + this.friendNoticeIconCount;
		if ( jamNoticeIconFlg ) this.menuNoticeIconCount ++;
		this.gachaNoticeIconCount = JsonUtility.getByHashtableToStringWithParseInteger( resultTable, "gacha_notice_icon_count", 0 );

		tutorialAllLoad = false;
		// "tutorial_all_load" is required; only "1" gives true.
		string tutorialAllLoadStr = ((JSONObject)resultTable ["tutorial_all_load"]).str;
		if (tutorialAllLoadStr == "1") {
			tutorialAllLoad = true;
		}
		// Can only lower the flag; a reply without this key leaves whatever an earlier reply set.
		JSONObject tPresentLimitDisp = (JSONObject)resultTable["disable_show_present_limit_notification"];
		if (tPresentLimitDisp != null && tPresentLimitDisp.str == "1") {
			showPresentLimitNotificationFlag = false;
		}

		localNotificationArray=new ArrayList();
		// "local_notification" is optional; when it is missing, localNotificationArray stays
		// empty.
		if((JSONObject)resultTable ["local_notification"]!=null){
			foreach ( object localNotificationItem in ( (JSONObject)resultTable[ "local_notification" ] ).list ) { 
				if ( localNotificationItem.ToString().CompareTo( "null" ) != 0 ) {
					JSONObject localNotificationObj = new JSONObject( localNotificationItem.ToString() , -2,false,false); 
					Hashtable localNotificationTable = new Hashtable();
					for(int i = 0;i < localNotificationObj.Count;i++){
						string tmpKey = localNotificationObj.keys[i];
						string tmpValue = localNotificationObj.list[i].str;
						localNotificationTable.Add( tmpKey , tmpValue ); 
					}
					localNotificationArray.Add(localNotificationTable);
				}
			}
		}

		// Any value other than "0" counts as true, e.g. "1" or "2"; a missing key defaults to "0"
		// and gives false.
		disableVideoAdViewInformation = (JsonUtility.getByHashtableToString (resultTable, "disable_videoad_viewinformation","0") == "0" ? false : true);
		// Reached only after every required key has been read without throwing.
		return true;
		
	}

	/// <summary>
	/// プレゼント期限通知の表示フラグを返す
	/// </summary>
	/// <returns>The show present limit notification flag.</returns>
	public bool getShowPresentLimitNotificationFlag()
	{
		// True unless some reply received by this instance has disabled it.
		return showPresentLimitNotificationFlag;
	}
}
