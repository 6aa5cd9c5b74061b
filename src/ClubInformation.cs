/*
 * Two MonoBehaviours for showing and editing a club's details. ClubInformation keeps one ClubData
 * record, fills it from a JSON object in ApplyData, and its ApplyView pushes it into labels, the
 * symbol texture, the search sprite and the buttons allowed for the club type; button presses play
 * a sound and then raise its events or open a web view. ClubInformationChanger is the editing
 * side: on Start it fills four popup lists from ClubInformation's static text tables. Popup
 * choices and text input are written straight into the shared ClubInfoData record, while its
 * ApplyView refreshes the display and sets each popup's default item. Data must be applied before
 * either ApplyView, since both read whatever the record holds at that moment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(ClubInformation))]
public class ClubInformationChanger : MonoBehaviour
{
	#region define
	#endregion

	#region variable

	/// <summary>
	/// Every display and edit below goes through this component's ClubInfoData, so the popups and
	/// the labels here act on the same record that ClubInformation shows.
	/// </summary>
	[SerializeField]
	private ClubInformation clubInfo = null;

	[SerializeField]
	private UIPopupListController playPeakTypePopupListController = null;

	[SerializeField]
	private UIPopupListController activityTypePopupListController = null;

	[SerializeField]
	private UIPopupListController joinRuleTypePopupListController = null;

	[SerializeField]
	private UIPopupListController requestTypePopupListController = null;

	[SerializeField]
	private UILabel nameLabel = null;

	[SerializeField]
	private UILabel messageLabel = null;

    //クラブシンボル最大数
    public int SymbolMaxNum = 1;

    /// <summary>
    /// Holds every character the font can show, read from the text/fontcode resource on the first
    /// CheckDisplayableText call and reused after that.
    /// </summary>
    private string fontCodeStr = string.Empty;

	#endregion


	#region mono
	private void Start()
	{
		// Each list is filled from a static table with its NONE entry left out, so popup item n
		// stands for the key after NONE plus n.
		ApplyPlayPeaktypePopupList();
		ApplyActivilyTypePopupList();
		ApplyJoinRuleTypePopupList();
		ApplyRequestTypePopopList();
	}
	#endregion


	#region public
	public void ApplyView()
	{
		if(clubInfo == null)
		{
			return;
		}

		clubInfo.ApplyView();

		// Popup items start after NONE, so the enum value minus one is the item position; for
		// example NIGHT (3) selects item 2, the third entry. A NONE value leaves the popup's
		// current default untouched.
		if(0 < (int)clubInfo.ClubInfoData.PlayPeakType)
		{
			playPeakTypePopupListController.DefaultItemIndex = (int)clubInfo.ClubInfoData.PlayPeakType - 1;
		}

		if(0 < (int)clubInfo.ClubInfoData.ActivityType)
		{
			activityTypePopupListController.DefaultItemIndex = (int)clubInfo.ClubInfoData.ActivityType - 1;
		}

		if(0 < (int)clubInfo.ClubInfoData.JoinRuleType)
		{
			joinRuleTypePopupListController.DefaultItemIndex = (int)clubInfo.ClubInfoData.JoinRuleType - 1;
		}

		if(0 < (int)clubInfo.ClubInfoData.RequestType)
		{
			requestTypePopupListController.DefaultItemIndex = (int)clubInfo.ClubInfoData.RequestType - 1;
		}
	}
	#endregion


	#region private
	private void ApplyPlayPeaktypePopupList()
	{
		// Items are cleared first so that running this again does not add the four entries a
		// second time.
		playPeakTypePopupListController.ResetItems();

		foreach(KeyValuePair<ClubInformation.PLAY_PEAK_TYPE, string> dataPair in ClubInformation.PlayPeakTypeDict)
		{
			if(ClubInformation.PLAY_PEAK_TYPE.NONE == dataPair.Key)
			{
				continue;
			}

			playPeakTypePopupListController.AddItem( dataPair.Value );
		}

		// Removing the handler before adding it keeps exactly one subscription however many times
		// the list is built.
		playPeakTypePopupListController.OnSelectionChangedEvent -= OnSubmitPlayPeakType;
		playPeakTypePopupListController.OnSelectionChangedEvent += OnSubmitPlayPeakType;
	}

	private void ApplyActivilyTypePopupList()
	{
		activityTypePopupListController.ResetItems();

		foreach(KeyValuePair<ClubInformation.ACTIVITY_TYPE, string> dataPair in ClubInformation.ActivityTypeDict)
		{
			if(ClubInformation.ACTIVITY_TYPE.NONE == dataPair.Key)
			{
				continue;
			}

			activityTypePopupListController.AddItem( dataPair.Value );
		}

		activityTypePopupListController.OnSelectionChangedEvent -= OnSubmitActivityType;
		activityTypePopupListController.OnSelectionChangedEvent += OnSubmitActivityType;
	}

	private void ApplyJoinRuleTypePopupList()
	{
		joinRuleTypePopupListController.ResetItems();

		foreach(KeyValuePair<ClubInformation.JOIN_RULE_TYPE, string> dataPair in ClubInformation.JoinRuleTypeDict)
		{
			if(ClubInformation.JOIN_RULE_TYPE.NONE == dataPair.Key)
			{
				continue;
			}

			joinRuleTypePopupListController.AddItem( dataPair.Value );
		}

		joinRuleTypePopupListController.OnSelectionChangedEvent -= OnSubmitJoinRuleType;
		joinRuleTypePopupListController.OnSelectionChangedEvent += OnSubmitJoinRuleType;
	}

	private void ApplyRequestTypePopopList()
	{
		foreach(KeyValuePair<ClubInformation.REQUEST_TYPE, string> dataPair in ClubInformation.RequestTypeDict)
		{
			if(ClubInformation.REQUEST_TYPE.NONE == dataPair.Key)
			{
				continue;
			}

			requestTypePopupListController.AddItem( dataPair.Value );
		}

		requestTypePopupListController.OnSelectionChangedEvent -= OnSubmitRequestType;
		requestTypePopupListController.OnSelectionChangedEvent += OnSubmitRequestType;
	}

	//テキスト入力設定
	public void OnSubmitName(string i_inputString)
	{
		if(clubInfo == null)
		{
			return;
		}

		clubInfo.ClubInfoData.Name = i_inputString;
	}

	public void OnSubmitMessage(string i_inputString)
	{
		if(clubInfo == null)
		{
			return;
		}

		clubInfo.ClubInfoData.Message = i_inputString;
	}

	public void OnSubmitPlayPeakType(int i_key)
	{

		if (null == clubInfo){
			return;
		}
		// The keys are copied into a list so they can be indexed by position; NONE is the first
		// entry in each table, and the +1 skips it to match the popup, which has no NONE item. For
		// example, item 1 gives index 2, which is DAYTIME.
		List<ClubInformation.PLAY_PEAK_TYPE> typeList = new List<ClubInformation.PLAY_PEAK_TYPE>(ClubInformation.PlayPeakTypeDict.Keys);
		int index = i_key + 1;
		// Positions that would land on NONE or past the last key are ignored, so the stored value
		// stays as it was.
		if (0 < index && index < typeList.Count) {
			clubInfo.ClubInfoData.PlayPeakType = typeList [index];
		}
	}

	public void OnSubmitActivityType(int i_key)
	{
		if (null == clubInfo) {
			return;
		}
		List<ClubInformation.ACTIVITY_TYPE> typeList = new List<ClubInformation.ACTIVITY_TYPE>(ClubInformation.ActivityTypeDict.Keys);
		int index = i_key + 1;
		if (0 < index && index < typeList.Count) {
			clubInfo.ClubInfoData.ActivityType = typeList [index];
		}
	}

	public void OnSubmitJoinRuleType(int i_key)
	{
		if(clubInfo.ClubInfoData == null)
		{
			return;
		}

		List<ClubInformation.JOIN_RULE_TYPE> typeList = new List<ClubInformation.JOIN_RULE_TYPE>(ClubInformation.JoinRuleTypeDict.Keys);
		int index = i_key + 1;
		if(0 < index && index < typeList.Count)
		{
			clubInfo.ClubInfoData.JoinRuleType = typeList[index];
		}
	}

	public void OnSubmitRequestType(int i_key)
	{
		if(clubInfo.ClubInfoData == null)
		{
			return;
		}

		List<ClubInformation.REQUEST_TYPE> typeList = new List<ClubInformation.REQUEST_TYPE>(ClubInformation.RequestTypeDict.Keys);
		int index = i_key + 1;
		if(0 < index && index < typeList.Count)
		{
			clubInfo.ClubInfoData.RequestType = typeList[index];
		}
	}

    //シンボル変更
    public void OnPushButtonSymbolChange(GameObject i_object)
    {
        // The dialog opens at the current symbol with SymbolMaxNum as its upper limit; each press
        // opens a new dialog and subscribes to that dialog's event.
        GameObject dialog = DialogClubSymbolChange.start(this.gameObject, -1000, clubInfo.ClubInfoData.SymbolNumber, SymbolMaxNum);
        DialogClubSymbolChange clubSymbolChangeDialog = dialog.GetComponent<DialogClubSymbolChange>();
        if (clubSymbolChangeDialog) {
            clubSymbolChangeDialog.OnPushButtonEvent += this.OnDecideClubSymbolChange;
        }
    }

    //シンボル変更決定時
    public void OnDecideClubSymbolChange(DialogClubSymbolChange.BUTTON i_button, int i_symbolNumber)
    {
        // Only the OK button applies the choice; any other button leaves the symbol as it was.
        if (DialogClubSymbolChange.BUTTON.OK != i_button)
        {
            return;
        }

        if (clubInfo.ClubInfoData == null) {
            return;
        }

        clubInfo.ClubInfoData.SymbolNumber = i_symbolNumber;

        // Only the symbol texture is reloaded, so other unsaved edits on screen are not
        // overwritten by a full ApplyView.
        clubInfo.ApplySymbolView();
    }

    public bool CheckDisplayableName() {
        if (nameLabel == null) {
            return false;
        }

        // A missing label counts as not displayable, so callers get false rather than an
        // exception.
        return CheckDisplayableText(nameLabel.text);
    }

    public bool CheckDisplayableMessage() {
        if (messageLabel == null) {
            return false;
        }

        return CheckDisplayableText(messageLabel.text);
    }

    private bool CheckDisplayableText(string i_text) {
        // The font character list is loaded only once; an empty resource would cause it to be read
        // again on each call.
        if (string.IsNullOrEmpty(fontCodeStr))
        {
            TextAsset dataTable = Resources.Load("text/fontcode") as TextAsset;
            fontCodeStr = dataTable.text;
        }

        // Each character is looked up separately as a one-character string, and the first one not
        // found returns false; an empty text has nothing to check and returns true.
        for (int i = 0; i < i_text.Length; i++) {
            if (fontCodeStr.IndexOf(i_text[i].ToString()) < 0) {
                return false;
            }
        }
        return true;
    }
    #endregion

}


/// <summary>
/// Holds one club's data and its display: JSON goes in through ApplyData, ApplyView shows it, and
/// the button handlers pass the club id and name on through the events.
/// </summary>
public class ClubInformation : MonoBehaviour
{
	#region define
	public enum CLUB_TYPE
	{
		VIEWER,       // 参照のみ
		OWN_LEADER,   // 所属先のクラブ（リーダーとして所属している）
		OWN_EDITABLE,
		OWN_NORMAL,
		NEW_CREATE,   // 新規作成
		OTHER_ENROLLABLE, // 他人のクラブ（所属申請出来る）
		OTHER_ENROLLED // 他人のクラブ（所属申請出来ない）
	}

	public enum PLAY_PEAK_TYPE
	{
		NONE,    // 指定なし
		MORNING, // 朝
		DAYTIME,  // 昼
		NIGHT    // 夜
	}

	public enum ACTIVITY_TYPE
	{
		NONE,	// 指定なし
		EASY,	// のんびり
		NORMAL,	// ふつう
		HARD	// がっつり
	}

	public enum JOIN_RULE_TYPE
	{
		NONE,	// 指定なし
		APPROVAL,	// 承認必要あり
		FREE	// 承認必要なし
	}

	public enum REQUEST_TYPE
	{
		NONE,	// 指定なし
		FREE,	// 条件なし
		G1_WIN_10,	// GⅠ勝利10回以上
		G1_WIN_100,	// GⅠ勝利100回以上
		G1_WIN_1000,	// GⅠ勝利1000回以上
		G1_WIN_10000	// GⅠ勝利10000回以上
	}

	//クラブ検索設定タイプ
	public enum SEARCH_TYPE {
		NONE,
		DEFAULT,
		STRENGTHEN //化の時は画面表示が切り替わる
	}

    //デフォルトシンボルベーステキスト
    public const string SYMBOL_BASE_TEXT = "club_symbol_";

    //クラブ最大人数
    public const int MEMBER_MAX_NUM = 12;

    //クラブ加盟条件タイプ
    public const int CONDITION_TYPE_NONE = 0;

    /// <summary>
    /// A plain record that ApplyData fills and the editor changes in place; its enum fields are
    /// used as keys into the static text tables when ApplyView runs.
    /// </summary>
    public class ClubData
	{
		public long         ClubId         = 0;
		public CLUB_TYPE    ClubType       = CLUB_TYPE.VIEWER;
        public int          SymbolNumber   = 0;
        public string       Name           = string.Empty;
		public string       Message        = string.Empty;
		public PLAY_PEAK_TYPE PlayPeakType   = PLAY_PEAK_TYPE.NONE;
		public ACTIVITY_TYPE  ActivityType   = ACTIVITY_TYPE.NONE;
		public JOIN_RULE_TYPE JoinRuleType   = JOIN_RULE_TYPE.NONE;
		public REQUEST_TYPE   RequestType    = REQUEST_TYPE.NONE;
		public SEARCH_TYPE	  SearchType     = SEARCH_TYPE.NONE; //検索
		public int          MemberCount    = 0;
	}

	public static Dictionary<PLAY_PEAK_TYPE, string> PlayPeakTypeDict
	{
		get
		{
			return playPeakTypeDict;
		}
	}

	public static Dictionary<ACTIVITY_TYPE, string> ActivityTypeDict
	{
		get
		{
			return activityTypeDict;
		}
	}

	public static Dictionary<JOIN_RULE_TYPE, string> JoinRuleTypeDict
	{
		get
		{
			return joinRuleTypeDict;
		}
	}

	public static Dictionary<REQUEST_TYPE, string> RequestTypeDict
	{
		get
		{
			return requestTypeDict;
		}
	}
	#endregion

	#region variable
	/// <summary>
	/// Enum-to-display-text tables used for both labels and popup items; the order of entries sets
	/// the popup order, and NONE comes first in each.
	/// </summary>
	private static Dictionary<PLAY_PEAK_TYPE, string>	playPeakTypeDict = new Dictionary<PLAY_PEAK_TYPE, string>
	{
		{PLAY_PEAK_TYPE.NONE,		"指定なし"},
		{PLAY_PEAK_TYPE.MORNING,	"朝"},
		{PLAY_PEAK_TYPE.DAYTIME,	"昼"},
		{PLAY_PEAK_TYPE.NIGHT,		"夜"}
	};

	private static Dictionary<ACTIVITY_TYPE, string> activityTypeDict = new Dictionary<ACTIVITY_TYPE, string>
	{
		{ACTIVITY_TYPE.NONE,	"指定なし"},
		{ACTIVITY_TYPE.EASY,	"のんびり"},
		{ACTIVITY_TYPE.NORMAL,	"ふつう"},
		{ACTIVITY_TYPE.HARD,	"がっつり"}
	};

	private static Dictionary<JOIN_RULE_TYPE, string> joinRuleTypeDict = new Dictionary<JOIN_RULE_TYPE, string>
	{
		{JOIN_RULE_TYPE.NONE,		"指定なし"},
		{JOIN_RULE_TYPE.APPROVAL,	"承認必要あり"},
		{JOIN_RULE_TYPE.FREE,		"承認必要なし"}
	};

	private static Dictionary<REQUEST_TYPE, string> requestTypeDict = new Dictionary<REQUEST_TYPE, string>
	{
		{REQUEST_TYPE.NONE,		"指定なし"},
		{REQUEST_TYPE.FREE,		"条件なし"},
		{REQUEST_TYPE.G1_WIN_10,	"GⅠ勝利10回以上"},
		{REQUEST_TYPE.G1_WIN_100,	"GⅠ勝利100回以上"},
		{REQUEST_TYPE.G1_WIN_1000,	"GⅠ勝利1000回以上"},
		{REQUEST_TYPE.G1_WIN_10000,	"GⅠ勝利10000回以上"}
	};

	//加盟クラブ情報
	[SerializeField]
	private UILabel nameLabel = null;

	[SerializeField]
	public UILabel messageLabel = null;

    [SerializeField]
    private UITexture symbolTexture = null;

	[SerializeField]
	private UILabel playPeakTypeLabel = null;

	[SerializeField]
	private UILabel activityTypeLabel = null;

	[SerializeField]
	private UILabel joinRuleTypeLabel = null;

	[SerializeField]
	private UILabel requestTypeLabel = null;

	[SerializeField]
	private UILabel memberCountLabel = null;

	//ボタン類
	[SerializeField]
	private GameObject manageButtonObject = null;

	[SerializeField]
	private GameObject joinButtonObject = null;

	[SerializeField]
	private GameObject cancelButtonObject = null;

	[SerializeField]
	private GameObject memberDetailButtonObject = null;

	[SerializeField]
	private GameObject clubResultsButtonObject = null;

	//クラブ検索設定タイプ
	[SerializeField]
	private UISprite searchTypeSprite = null;

	//クラブ情報
	private ClubData clubInfoData = new ClubData();

	//コールバック
	private event Action onPushButtonManageEvent = null;
	/// <summary>
	/// Join and cancel handlers receive the club id and club name; the public events below only add
	/// or remove handlers on these fields.
	/// </summary>
	private event Action<long, string> onPushButtonJoinEvent = null;
	private event Action<long, string> onPushButtonCancelEvent = null;

	#endregion

	#region property
	public ClubData ClubInfoData
	{
		get
		{
			return clubInfoData;
		}
	}
	#endregion

	#region public
	public event Action OnPushButtonManageEvent
	{
		add
		{
			onPushButtonManageEvent += value;
		}
		remove
		{
			onPushButtonManageEvent -= value;
		}
	}

	public event Action<long, string> OnPushButtonJoinEvent
	{
		add
		{
			onPushButtonJoinEvent += value;
		}
		remove
		{
			onPushButtonJoinEvent -= value;
		}
	}

	public event Action<long, string> OnPushButtonCancelEvent
	{
		add
		{
			onPushButtonCancelEvent += value;
		}
		remove
		{
			onPushButtonCancelEvent -= value;
		}
	}

	/// <summary>
	/// True for the same two club types that show the manage button in ApplyView.
	/// </summary>
	public bool IsRoleEditor()
	{
		if(clubInfoData.ClubType == CLUB_TYPE.OWN_LEADER ||
			clubInfoData.ClubType == CLUB_TYPE.OWN_EDITABLE){
			return true;
		}
		return false;
	}

	public void ResetData()
	{
		// A new record replaces the old one, so anything still holding the previous ClubInfoData
		// keeps the old values.
		clubInfoData = new ClubData();
	}

	public void ApplyData(ref JSONObject i_json)
	{
		// Each missing key falls back to a default: id 0, VIEWER, an empty text, NONE for the
		// enums, and symbol number 1 rather than the record's own default of 0.
		clubInfoData.ClubId           = JsonUtility.getByJsonToStringWithParseLong(i_json, "club_id", 0);
		clubInfoData.ClubType         = (CLUB_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,   "club_type",     (int)CLUB_TYPE.VIEWER);
        clubInfoData.Name             = JsonUtility.getByJsonToString(i_json, "name", string.Empty);
        clubInfoData.SymbolNumber     = JsonUtility.getByJsonToStringWithParseInteger(i_json, "symbol_number", 1);
        clubInfoData.Message          = JsonUtility.getByJsonToString(i_json, "message", string.Empty);
        // The numbers are cast to the enums unchecked, and ApplyView looks them up in the text
        // tables, so a value outside an enum's defined members makes that lookup throw.
        clubInfoData.PlayPeakType     = (PLAY_PEAK_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,   "play_peak_type", (int)PLAY_PEAK_TYPE.NONE);
        clubInfoData.ActivityType     = (ACTIVITY_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,   "activity_type",  (int)ACTIVITY_TYPE.NONE);
        clubInfoData.JoinRuleType     = (JOIN_RULE_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,  "join_rule_type", (int)JOIN_RULE_TYPE.NONE);
        clubInfoData.RequestType      = (REQUEST_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,   "request_type",   (int)REQUEST_TYPE.NONE);
		clubInfoData.SearchType       = (SEARCH_TYPE)JsonUtility.getByJsonToStringWithParseInteger(i_json,   "search_type",   (int)SEARCH_TYPE.NONE);
        clubInfoData.MemberCount      = JsonUtility.getByJsonToStringWithParseInteger(i_json,   "member_count",   0);
	}

	public void ApplyView()
	{
		ApplyToLabel(nameLabel,           clubInfoData.Name);
        // The asset name is the prefix plus the number, so symbol 3 loads club_symbol_3; the
        // texture is set later, when the load callback runs.
        ApplyTextureAsset(symbolTexture, SYMBOL_BASE_TEXT + clubInfoData.SymbolNumber.ToString());
        ApplyToLabel(messageLabel,        clubInfoData.Message);
		ApplyToLabel(playPeakTypeLabel,   playPeakTypeDict[clubInfoData.PlayPeakType]);
		ApplyToLabel(activityTypeLabel,   activityTypeDict[clubInfoData.ActivityType]);
		ApplyToLabel(joinRuleTypeLabel,   JoinRuleTypeDict[clubInfoData.JoinRuleType]);
		ApplyToLabel(requestTypeLabel,    RequestTypeDict[clubInfoData.RequestType]);

		//メンバーカウント表示
		string memberCountText = clubInfoData.MemberCount.ToString() +  " / " + MEMBER_MAX_NUM.ToString();
		ApplyToLabel(memberCountLabel,    memberCountText);

		//クラブ検索設定表示
		ApplySearchTypeView(clubInfoData.SearchType);

		//ボタン類初期化
		GameObjectExtension.SetActivateSafety(manageButtonObject, false);
		GameObjectExtension.SetActivateSafety(joinButtonObject, false);
		GameObjectExtension.SetActivateSafety(cancelButtonObject, false);

		switch(clubInfoData.ClubType)
		{
		// These types show none of the three buttons.
		case CLUB_TYPE.VIEWER:          // 参照のみ
		case CLUB_TYPE.OWN_NORMAL:
		case CLUB_TYPE.NEW_CREATE:   // 新規作成
		{
		}
		break;

		case CLUB_TYPE.OWN_LEADER:   // 所属先のクラブ（リーダーとして所属している）
		case CLUB_TYPE.OWN_EDITABLE:
		{
			GameObjectExtension.SetActivateSafety(manageButtonObject, true);
		}
		break;

		case CLUB_TYPE.OTHER_ENROLLABLE: // 他人のクラブ（所属申請出来る）
		{
			GameObjectExtension.SetActivateSafety(joinButtonObject, true);
		}
		break;

		case CLUB_TYPE.OTHER_ENROLLED: // 他人のクラブ（所属申請出来ない）
		{
			GameObjectExtension.SetActivateSafety(cancelButtonObject, true);
		}
		break;
		}
	}

    public void ApplySymbolView()
    {
        ApplyTextureAsset(symbolTexture, SYMBOL_BASE_TEXT + clubInfoData.SymbolNumber.ToString());
    }

	//クラブ検索表示
	public void ApplySearchTypeView(SEARCH_TYPE i_searchType)
	{
		if(searchTypeSprite == null)
		{
			return;
		}

		// The sprite is shown only for STRENGTHEN; it follows the record's SearchType rather than
		// the argument passed in.
		if(clubInfoData.SearchType == SEARCH_TYPE.STRENGTHEN)
		{
			GameObjectExtension.SetActivateSafety(searchTypeSprite.gameObject, true);
		}
		else
		{
			GameObjectExtension.SetActivateSafety(searchTypeSprite.gameObject, false);
		}
	}
	#endregion

	#region private
	private void ApplyToLabel(UILabel i_label, string i_text)
	{
		if(i_label == null)
		{
			return;
		}

		i_label.text = i_text;
	}

    //シンボルテクスチャのビュー反映
    private void ApplyTextureAsset(UITexture i_texture, string i_text)
    {
        // The callback names its handler method as a string on this GameObject, so renaming
        // OnCallbackTextureAssetLoaded would stop the texture from being set.
        AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnCallbackTextureAssetLoaded");
        // The asset name and the target UITexture are stored as parameters so the callback can
        // find the texture inside the bundle and know which widget to set.
        callback.Parameter.Add("key", i_text);
        callback.Parameter.Add("texture", i_texture);

        SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(i_text, callback);
    }

	//シンボルテクスチャのロード完了時
    private void OnCallbackTextureAssetLoaded(Dictionary<string, object> i_object)
    {
        // The loaded bundle comes under Asset; if it is missing the widget keeps its previous
        // texture.
        AssetBundle asset = i_object["Asset"] as AssetBundle;

        if (asset == null)
        {
            return;
        }

        // The texture inside the bundle uses the same name that was used to load the bundle.
        Texture texture = asset.LoadAsset(i_object["key"] as string) as Texture;
        UITexture uiTexture = i_object["texture"] as UITexture;
        uiTexture.mainTexture = texture;
    }

	//ボタン管理
	public void OnPushButtonClubManage(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK);

		// The sound plays even when no handler is subscribed; the event is raised only when one
		// is.
		if(onPushButtonManageEvent != null)
		{
			onPushButtonManageEvent();
		}
	}

	public void OnPushButtonClubJoin(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK);

		if(onPushButtonJoinEvent != null)
		{
			onPushButtonJoinEvent(clubInfoData.ClubId, clubInfoData.Name);
		}
	}

	public void OnPushButtonClubCancel(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK);

		if(onPushButtonCancelEvent != null)
		{
			onPushButtonCancelEvent(clubInfoData.ClubId, clubInfoData.Name);
		}
	}

	//メンバー一覧
	public void OnPushButtonMemberDetail(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK);

		// An id of 0 is the default for a record that has not been filled from JSON, so no page is
		// opened.
		if(clubInfoData.ClubId == 0)
		{
			return;
		}

		// The club id goes into the page's query string, so club 42 opens
		// club/memberList?clubId=42.
		webView.Launch("sceneWebView", "クラブ", "club/memberList?clubId=" + clubInfoData.ClubId);
	}

	//クラブ実績
	public void OnPushButtonClubResults(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK);

		if(clubInfoData.ClubId == 0)
		{
			return;
		}

		webView.Launch("sceneWebView", "クラブ", "club/clubResults?clubId=" + clubInfoData.ClubId);
	}
	#endregion
}
