/*
 * The base component for a gacha layout page: Awake routes each configured button's click to
 * OnPushButtonEvent, and ActivateWithParameterApply fills the page from server layout parameters
 * and the user's balances. A button press works out the balance after spending and opens a confirm
 * dialog. OK on that dialog sends a gacha cast request for the button stored in pushedButtonIndex.
 * The response either opens the cutscene scene or shows an error dialog that refreshes the parent
 * GachaTop. A state machine, ticked in Update, counts refreshTime down and refreshes the page when
 * it reaches zero. Subclasses hook OnCallbackSetBaseLayoutId and the virtual override methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// ガチャ画面のベース
/// </summary>
public class UILayoutGachaBase : UIScrollItem {
#region Constant Define

	/// <summary>
	/// Marks an unset id or index, as used for gachaId, baseId and pushedButtonIndex.
	/// </summary>
	protected const int INVALID_VALUE = -1;

#endregion
#region Inner Class Define

	/// <summary>
	/// Inspector settings for one gacha button: what it costs, which gacha it casts, how many
	/// draws, and what its confirm dialog says.
	/// </summary>
	[Serializable]
	public class ButtonInformation {
		public GameObject buttonObject;

		public bool useBaseId;

		public E_USEPOINT_TYPE usePointType;

		/// <summary>
		/// unitPoint is the per-draw cost used by FP and MONEY buttons, while usePoint is the cost
		/// used by MEDAL buttons; ActualUsePoint multiplies either one by gachaCount.
		/// </summary>
		public int unitPoint;

		public int usePoint;

		/// <summary>
		/// Only these cost types can have a variable draw count, and only when fixedGachaCountFlag
		/// is also cleared.
		/// </summary>
		private List<E_USEPOINT_TYPE> enableFluctuationGachaCountTypes = new List<E_USEPOINT_TYPE>{
			E_USEPOINT_TYPE.FP,
			E_USEPOINT_TYPE.MONEY
		};

		/// <summary>
		/// Replaced by the layout's base id when useBaseId is set, and later by a server "gacha_id"
		/// override, which is applied last and so takes precedence.
		/// </summary>
		public int gachaId;

		/// <summary>
		/// For variable-count buttons SetUserInformations overwrites this with the number of draws
		/// the user can afford, capped at its current value, so across calls it can only stay the
		/// same or shrink.
		/// </summary>
		public int gachaCount;

		public Dialog.STYLE dialogStyle;

		public List<string> dialogMessage;

		[SerializeField]
		private bool displayCardExtensionMessage;

		[SerializeField]
		private GameObject cardStorageInformationRoot;

		/// <summary>
		/// Defaults to true, so a button keeps its count fixed unless this is cleared in the
		/// inspector.
		/// </summary>
		[SerializeField]
		private bool fixedGachaCountFlag;

		public bool DisplayCardExtensionMessage {
			get {
				return displayCardExtensionMessage;
			}
		}

		/// <summary>
		/// Total cost of one press, for example FP with unitPoint 200 and gachaCount 10 gives 2000;
		/// NOT_USE and ENUM_MAX give 0.
		/// </summary>
		public int ActualUsePoint {
			get {
				int point = 0;
				switch(usePointType) {
				case E_USEPOINT_TYPE.MEDAL:
					point = usePoint;
					break;
				case E_USEPOINT_TYPE.FP:
				case E_USEPOINT_TYPE.MONEY:
					point = unitPoint;
					break;
				default:
					break;
				}

				return point * gachaCount;
			}
		}

		/// <summary>
		/// gachaCount starts at 0, and a button left at 0 with a cost type always gets the shortage
		/// dialog in OnPushButtonEvent.
		/// </summary>
		public ButtonInformation() {
			buttonObject = null;
			dialogStyle = Dialog.STYLE.OK_NG;
			dialogMessage = new List<string>();
			useBaseId = false;
			usePointType = E_USEPOINT_TYPE.MEDAL;
			unitPoint = 0;
			usePoint = 0;
			gachaId = INVALID_VALUE;
			gachaCount = 0;
			displayCardExtensionMessage = false;
			cardStorageInformationRoot = null;
			fixedGachaCountFlag = true;
		}

		/// <summary>
		/// カード所持枠拡張関係の表示切り替え
		/// </summary>
		/// <param name="i_isEnable"></param>
		public void ChangeCardStorageExtension(bool i_isEnable) {
			// The flag is stored even when no root object is set, because OnPushButtonEvent reads
			// it to decide whether to add the storage line to the dialog.
			displayCardExtensionMessage = i_isEnable;

			if(cardStorageInformationRoot != null) {
				cardStorageInformationRoot.SetActive(i_isEnable);
			}
		}

		/// <summary>
		/// 回数変動ガチャが可能かどうか
		/// </summary>
		/// <returns></returns>
		public bool IsEnableFluctuationGachaCount() {
			return enableFluctuationGachaCountTypes.Contains(usePointType) && !fixedGachaCountFlag;
		}
	}

	/// <summary>
	/// Settings for a button that opens a web page; OnPushButtonLaunchWebViewEvent finds the entry
	/// whose launcherButton matches the clicked object.
	/// </summary>
	[Serializable]
	public class LaunchWebViewInformation {
		public GameObject launcherButton;

		public string title;

		public string url;

		public bool closeEnable;

		public bool reloadEnable;

		public bool backEnable;

		/// <summary>
		/// When set, "/gacha_id/" plus the current baseId is appended to url.
		/// </summary>
		public bool sendBaseIdParameter;

		public E_WEBVIEW_TYPE webViewType;

		public LaunchWebViewInformation() {
			launcherButton = null;
			title = string.Empty;
			url = string.Empty;
			closeEnable = true;
			reloadEnable = true;
			backEnable = true;
			sendBaseIdParameter = false;
			webViewType = E_WEBVIEW_TYPE.DEFAULT;
		}
	}

	/// <summary>
	/// Base for per-gacha data that subclasses look up by gachaId through FindBaseIdInformation.
	/// </summary>
	public class BaseIdInformationBase {
		public int gachaId;

		public BaseIdInformationBase() {
			gachaId = INVALID_VALUE;
		}
	}

#endregion
#region Enum Define

	/// <summary>
	/// The values index usePointTypeName, so the order here must match that array.
	/// </summary>
	public enum E_USEPOINT_TYPE {
		MEDAL, // メダル
		FP, // FP
		MONEY, // 所持G
		NOT_USE, // 無し
		ENUM_MAX
	}

	public enum E_WEBVIEW_TYPE {
		DEFAULT,
		MINI,
	}

#endregion
#region Event Define

	/// <summary>
	/// Raised at the end of SetBaseLayoutId and SetUserInformations respectively, after this class
	/// has applied its own changes.
	/// </summary>
	public event Action OnCallbackSetBaseLayoutId;
	public event Action OnCallbackSetUserInformations;

#endregion
#region Public Member Varaiables

	public UIAtlas layoutAtlas;

	/// <summary>
	/// カードビュー使用フラグ
	/// </summary>
	public bool use3DViewEffect;

	public ButtonInformation[] buttonInformations;

	public LaunchWebViewInformation[] launchWebViewInformations;

	public string bgName = string.Empty;

	/// <summary>
	/// Copied from the layout parameter in ActivateWithParameterApply.
	/// </summary>
	public JSONObject ExtraDataJson { get; set; }

	/// <summary>
	/// The labels that UserInformations.SetToLabels writes the balances into.
	/// </summary>
	public UserInformations.Labels userInformationLabels = new UserInformations.Labels();

	public UILabel termLabel;

	public UILabel remainingGachaLimitLabel;

	public UILabel layoutRefreshTimeLabel;

#endregion
#region Protected Member Varaiables
	
	/// <summary>
	/// Replaced by SetUserInformations; GetHasPoint and the storage check read from it, so balances
	/// are all zero-initialised values until activation.
	/// </summary>
	protected UserInformations userInformations = new UserInformations();

	protected string gachaName = string.Empty;

	/// <summary>
	/// Set by SetBaseLayoutId; used for the web view parameter and for the subclasses' lookups.
	/// </summary>
	protected int baseId = INVALID_VALUE;

	protected int remainingGachaLimit;

	/// <summary>
	/// Set when a button is pressed and read when its confirm dialog closes; it is reset only after
	/// a request is sent, so a cancelled dialog leaves it until the next press overwrites it.
	/// </summary>
	protected int pushedButtonIndex = INVALID_VALUE;

	protected float refreshTime;

	/// <summary>
	/// Parent for every dialog this page opens, found by object name in Awake.
	/// </summary>
	protected GameObject dialogPlane;
	
#endregion
#region Private Member Varaiables

	/// <summary>
	/// Display names indexed by E_USEPOINT_TYPE; NOT_USE maps to an empty string and ENUM_MAX has
	/// no entry.
	/// </summary>
	private string[] usePointTypeName = new string[] {
		"Dメダル",
		"FP",
		"所持G",
		string.Empty,
	};

	/// <summary>
	/// Stays without a state until SetLayoutRefreshRemainingTime gets a positive time; Update
	/// executes it every frame.
	/// </summary>
	private StateMachine refreshCountStateMachine = new StateMachine();

#endregion
#region Private Member Function
	
	/// <summary>
	/// Registers OnPushButtonEvent by method name as each button's click message, and reapplies
	/// each inspector flag so the storage-info object's visibility matches it from the start.
	/// </summary>
	protected void Awake() {
		base.Awake();

		buttonInformations.ToList().ForEach(x => {
			UtilityNGUI.SetButtonMessageEvent(x.buttonObject, gameObject, "OnPushButtonEvent", UIButtonMessage.Trigger.OnClick);
			x.ChangeCardStorageExtension(x.DisplayCardExtensionMessage);
		});

		dialogPlane =  GameObject.Find ("UIScrollView(Clone)");
		
		UtilityNGUI.ReattachShaderInUISprites(gameObject);
	}

	protected void Update() {
		refreshCountStateMachine.Execute();
	}
	
	/// <summary>
	/// ボタン押下処理
	/// </summary>
	/// <param name="i_object"></param>
	protected virtual void OnPushButtonEvent(GameObject i_object) {
		// Matches the clicked object to its button entry, then either confirms directly for
		// NOT_USE, offers a purchase or a failure dialog when the balance is short, or shows the
		// before-and-after balance in the confirm dialog.
		SoundManager.playSe(SoundManager.SE.OK ,1.0f);

		// 押下されたボタン情報を検索し取得する
		int foundIndex = buttonInformations.ToList().FindIndex(x => x.buttonObject == i_object);
		// An unknown object leaves pushedButtonIndex as it was.
		if(foundIndex == -1) {
			Debug.Log("UILayoutGachaBase OnPushButtonEvent() : PushButton not found in buttonInformations.");
			return;
		}

		// Kept so OnDialogClosedGachaComfirmSuccess knows which button's id, count and cost to
		// send.
		pushedButtonIndex = foundIndex;
		ButtonInformation pushButtonInformation = buttonInformations[pushedButtonIndex];

		Dialog.STYLE style = pushButtonInformation.dialogStyle;
		// The trailing blank line separates the configured message from the balance line appended
		// below.
		string message = string.Join("\n", pushButtonInformation.dialogMessage.ToArray()) + "\n\n";

		E_USEPOINT_TYPE type = pushButtonInformation.usePointType;

		// 必要ポイントが無い場合はポイント計算は不要
		if (type == E_USEPOINT_TYPE.NOT_USE) {
			Dialog.start(dialogPlane, -100, style, message, "OnDialogClosedGachaComfirmSuccess", gameObject);
			return;
		}
		
		int hasPoint = 0;
		int afterPoint = 0;

		// Returns false only for a type GetHasPoint does not know; NOT_USE has already left, so
		// only ENUM_MAX reaches the else branch.
		bool result = CalculateUsedAfterPoint(pushedButtonIndex, ref hasPoint, ref afterPoint);
		if (result) {
			string typeName = usePointTypeName[(int)type];
			string pointString = string.Empty;

			// 使用後のポイントが引数の回数に対して必要数を下回っているか、現在実行可能な最大回数が0回の場合は、ポイント不足のメッセージを出す。
			if (afterPoint < 0 || pushButtonInformation.gachaCount <= 0) {
				pointString = typeName + "が足りません";

				// Dの場合は表示するダイアログを違うものにする
				if(type == E_USEPOINT_TYPE.MEDAL) {
					pointString += "\nDメダルを購入しますか？";
					Dialog.start(dialogPlane, -100, Dialog.STYLE.OK_NG, pointString, "OnDialogClosedBuyMedal", gameObject);
				}
				else {
					Dialog.start(dialogPlane, -100, Dialog.STYLE.OK, pointString, "OnDialogClosedGachaComfirmFailure", gameObject);
				}
			}
			else {
				// The after-spending value is wrapped in NGUI colour tags so it shows in red and
				// the text after it in black.
				switch(type) {
				case E_USEPOINT_TYPE.MEDAL:
					pointString = typeName + " " + UserInformations.ConvertMedalFormat(hasPoint) + " ⇒ [ff0000]" + UserInformations.ConvertMedalFormat(afterPoint) + "[000000]";
					break;
				case E_USEPOINT_TYPE.FP:
					pointString = typeName + " " + UserInformations.ConvertFPFormat(hasPoint) + " ⇒ [ff0000]" + UserInformations.ConvertFPFormat(afterPoint) + "[000000]";
					break;
				case E_USEPOINT_TYPE.MONEY:
					pointString = typeName + " " + UserInformations.ConvertMoneyFormat(hasPoint) + " ⇒ [ff0000]" + UserInformations.ConvertMoneyFormat(afterPoint) + "[000000]";
					break;
				}

				message += pointString;

				// 種牡馬所有枠変動表示（種牡馬所有枠がMAXを超えない場合）
				bool extensionEnable = userInformations.CardStorage < userInformations.CardStorageMax;
				if(pushButtonInformation.DisplayCardExtensionMessage) {
					if(extensionEnable) {
						message += "\n種牡馬所有枠 " + UserInformations.ConvertCardStrageFluctuationFormat(userInformations.CardStorage);
					}
				}

				Dialog.start(dialogPlane, -100, style, message, "OnDialogClosedGachaComfirmSuccess", gameObject);
			}
		}
		else {
			Debug.Log("UILayoutGachaBase OnPushButtonEvent() : CalculateUsedAfterPoint is false.");
		}
	}

	/// <summary>
	/// Webビュー起動ボタン押下処理
	/// </summary>
	/// <param name="i_object"></param>
	protected void OnPushButtonLaunchWebViewEvent(GameObject i_object) {
		// 起動可能ボタンリストから対応しているボタンを取得する
		foreach(LaunchWebViewInformation info in launchWebViewInformations) {
			// Entries without a launcher button are skipped, and only the first match is handled.
			if(info.launcherButton != null && info.launcherButton == i_object) {
				string param = string.Empty;
				if(info.sendBaseIdParameter) {
					param = "/gacha_id/" + baseId;
				}

				var webView = DataManager.Instance.webView;
				webView.titlName = info.title;
				webView.apps = "web";
				webView.page = info.url + param;
				webView.buttonReload = info.reloadEnable;
				webView.buttonClose = info.closeEnable;
				webView.buttonBack = info.backEnable;

				// DEFAULT disables the current scene and pushes the full web view; MINI pushes an
				// overlay scene and positions it in front.
				if(info.webViewType == E_WEBVIEW_TYPE.DEFAULT) {
					SceneManager.Instance.disable(false);
					SceneManager.Instance.push("sceneWebView", false);
				}
				else if(info.webViewType == E_WEBVIEW_TYPE.MINI) {
					GameObject instance = SceneManager.Instance.push("sceneMiniWebView", false);
					instance.transform.SetPositionY(0);
					instance.transform.SetLocalPositionZ(-10);
				}

				return;
			}
		}
		
		Debug.Log("UILayoutGachaBase OnPushButtonLaunchWebViewEvent() : PushButton not found in launchWebViewInformations.");
		return;
	}

	/// <summary>
	/// 所持ポイントと使用後のポイントを計算する
	/// </summary>
	/// <param name="i_buttonIndex"></param>
	/// <param name="io_hasPoint"></param>
	/// <param name="io_afterPoint"></param>
	/// <returns></returns>
	protected bool CalculateUsedAfterPoint(int i_buttonIndex, ref int io_hasPoint, ref int io_afterPoint) {
		// The ref values are left untouched when the cost type is unknown; a negative afterPoint
		// means the balance is short.
		E_USEPOINT_TYPE type = buttonInformations[i_buttonIndex].usePointType;
		int hasPoint = 0;
		if(!GetHasPoint(type, ref hasPoint)) {
			return false;
		}

		io_hasPoint = hasPoint;
		io_afterPoint = hasPoint - buttonInformations[i_buttonIndex].ActualUsePoint;
		return true;
	}
	
	/// <summary>
	/// 引数から純粋に必要ポイントを引いたあとの処理が何回可能か計算する
	/// </summary>
	/// <param name="i_hasPoint"></param>
	/// <param name="i_usePoint"></param>
	/// <param name="i_lotteryCountMax"></param>
	/// <returns></returns>
	protected int CalculateLotteryCount(int i_hasPoint, int i_usePoint, int i_lotteryCountMax) {
		// Returns the largest count, up to the maximum, whose total cost the balance covers. For
		// example, a balance of 1000 at 300 each with a maximum of 10 passes counts 1 to 3 and
		// returns 3 at count 4; a cost of 0 returns the maximum.
		int lotteryCount = 0;
		for (lotteryCount = 0; lotteryCount < i_lotteryCountMax; lotteryCount++) {
			float sum = (i_hasPoint - (i_usePoint * (lotteryCount + 1)));
			if (sum < 0) {
				return lotteryCount;
			}
		}

		return i_lotteryCountMax;
	}

	/// <summary>
	/// ユーザー関係の情報更新
	/// </summary>
	/// <param name="i_informations"></param>
	private void SetUserInformations(UserInformations i_informations) {
		// Stores the balances, pushes them to the header labels, then rewrites each button's cost
		// label; buttons without a "UseInformation/Label" child are skipped.
		userInformations = i_informations;
		userInformations.SetToLabels(userInformationLabels);

		foreach(ButtonInformation buttonInfo in buttonInformations) {
			E_USEPOINT_TYPE type = buttonInfo.usePointType;

			// メダルは回数固定なので使いラベルのみ設定
			GameObject useLabelObj = UtilityFunction.findChildGameObject(buttonInfo.buttonObject, "UseInformation/Label");
			if(useLabelObj == null) continue;
			UILabel useLabel = useLabelObj.GetComponent<UILabel>();

			// FPは可変なので回数ラベルも設定
			if(buttonInfo.IsEnableFluctuationGachaCount()) {
				GameObject lotteryLabelObj = UtilityFunction.findChildGameObject(buttonInfo.buttonObject, "LotteryLabel");
				if(lotteryLabelObj == null) continue;
				UILabel lotteryLabel = lotteryLabelObj.GetComponent<UILabel>();

				// 所持ポイントから最大取得数の再計算
				int hasPoint = 0;
				if(GetHasPoint(type, ref hasPoint)) {
					// The current gachaCount is the cap, so a count cut to 3 by a low balance
					// stays 3 even after the balance grows.
					buttonInfo.gachaCount = CalculateLotteryCount(hasPoint, buttonInfo.unitPoint, buttonInfo.gachaCount);
				}

				// ラベルの更新
				if(buttonInfo.gachaCount > 0) {
					switch(type) {
					case E_USEPOINT_TYPE.FP:
						useLabel.text = "x" + UserInformations.ConvertFPFormat(buttonInfo.ActualUsePoint);
						lotteryLabel.text = buttonInfo.gachaCount.ToString() + "頭GET";
						break;
					case E_USEPOINT_TYPE.MONEY:
						useLabel.text = "x" + UserInformations.ConvertMoneyFormat(buttonInfo.ActualUsePoint);
						lotteryLabel.text = buttonInfo.gachaCount.ToString() + "頭GET";
						break;
					}
				}
			}
			// 回数固定の場合
			else {
				// NOT_USE buttons leave their label unchanged.
				switch(type) {
				case E_USEPOINT_TYPE.MEDAL:
					useLabel.text = "x" + UserInformations.ConvertMedalFormat(buttonInfo.ActualUsePoint);
					break;
				case E_USEPOINT_TYPE.FP:
					useLabel.text = "x" + UserInformations.ConvertFPFormat(buttonInfo.ActualUsePoint);
					break;
				case E_USEPOINT_TYPE.MONEY:
					useLabel.text = "x" + UserInformations.ConvertMoneyFormat(buttonInfo.ActualUsePoint);
					break;
				default:
					break;
				}
			}
		}

		if(OnCallbackSetUserInformations != null) {
			OnCallbackSetUserInformations();
		}
	}

	/// <summary>
	/// 個々のガチャのレイアウト情報にBaseIdを代入する。
	/// </summary>
	/// <param name="i_id"></param>
	private void SetBaseLayoutId(int i_id) {
		// Only buttons marked useBaseId take the id; listeners then update subclass data from the
		// new baseId.
		baseId = i_id;
		foreach(var info in buttonInformations) {
			if(info.useBaseId) {
				info.gachaId = i_id;
			}
		}

		if(OnCallbackSetBaseLayoutId != null) {
			OnCallbackSetBaseLayoutId();
		}
	}

	/// <summary>
	/// ガチャ回数上限表示を更新
	/// </summary>
	/// <param name="i_limit"></param>
	private void SetRemainingGachaLimit(int i_limit) {
		remainingGachaLimit = i_limit;
		if(remainingGachaLimitLabel != null) {
			remainingGachaLimitLabel.text = i_limit.ToString();
		}
	}

	/// <summary>
	/// 開催中ガチャ一覧リフレッシュまでの残り時間（秒）更新
	/// </summary>
	public void SetLayoutRefreshRemainingTime(float i_seconds) {
		// Zero or a negative time leaves the state machine as it is, so no countdown starts.
		refreshTime = i_seconds;
		if(refreshTime > 0 ) {
			refreshCountStateMachine.SetState(State_RefreshCounting, true);
		}
	}

	/// <summary>
	/// 期間文字列をセットする
	/// </summary>
	/// <param name="i_termString"></param>
	private void SetTerm(string i_termString) {
		// A missing label or an empty string keeps the previous text.
		if(termLabel == null || string.IsNullOrEmpty(i_termString)) {
			return;
		}
		
		termLabel.text = i_termString;
	}

#region State
	private void State_Idle() {

	}

	/// <summary>
	/// Installs a per-frame update that counts down and shows the remaining time; at zero or below
	/// it refreshes the page once and switches to the empty idle state.
	/// </summary>
	private void State_RefreshCounting() {
		refreshCountStateMachine.Update = () => {
			refreshTime -= Time.deltaTime;
			if(layoutRefreshTimeLabel != null) {
				layoutRefreshTimeLabel.text = UtilityFunction.ConvertSecToTimeFormat(refreshTime);
			}

			if(refreshTime <= 0) {
				RefleshLayoutPage();
				refreshCountStateMachine.SetState(State_Idle, true);
			}
		};
	}
#endregion

#endregion
#region Protected Member Function

	/// <summary>
	/// ガチャのパラメータをセットして対応するボタンを有効にする
	/// </summary>
	/// <param name="i_parameter"></param>
	/// <param name="i_userInformations"></param>
	public virtual void ActivateWithParameterApply(GachaLayoutParameter i_parameter ,UserInformations i_userInformations) {
		// The order matters: SetBaseLayoutId lets subclasses set button costs before
		// SetUserInformations builds labels from them, and the server overrides run last so they
		// win over both.
		gameObject.SetActive(true);

		ExtraDataJson = i_parameter.ExtraDataJson;

		SetTerm(i_parameter.TermString);
		SetRemainingGachaLimit(i_parameter.RemainingGachaLimit);

		SetBaseLayoutId(i_parameter.Id);

		// セット先のオブジェクトが無効状態だとUnityProperty例外が発生するのでアクティブにしてから処理を続行する
		SetUserInformations(i_userInformations);

		ReplaceSpritesFromParameter(i_parameter.ReplaceSpriteData);
		OverrideButtonInformation(i_parameter.OverrideButtonInformation);
	}

	/// <summary>
	/// ButtonInformationの情報をサーバーから検索して変更。
	/// </summary>
	/// <param name="i_json"></param>
	private void OverrideButtonInformation(JSONObject i_json) {
		// Element i of the JSON array overrides buttonInformations[i]; extra elements are ignored,
		// and an empty string stands for a missing key.
		if(i_json == null || i_json.Count <= 0) {
			return;
		}

		for(int i = 0; i < i_json.Count; i++) {
			if(i >= buttonInformations.Length) {
				break;
			}

			JSONObject jsonInformation = i_json[i];
			ButtonInformation buttonInformation = buttonInformations[i];

			string gachaIdString = JsonUtility.getByJsonToString(jsonInformation, "gacha_id", string.Empty);
			if(gachaIdString != string.Empty) {
				// int.Parse throws on a value that is not an integer, which stops the remaining
				// overrides.
				OverrideButtonInformationGachaId(buttonInformation, int.Parse(gachaIdString));
			}
			
			string messageString = JsonUtility.getByJsonToString(jsonInformation, "message", string.Empty);
			if(messageString != string.Empty) {
				OverrideButtonInformationMessage(buttonInformation, messageString);
			}

			string usePoint = JsonUtility.getByJsonToString(jsonInformation, "storage_extension", string.Empty);
			
			if(usePoint != string.Empty) {
				// "0" turns the storage display off and any other non-empty value turns it on.
				OverrideButtonInformationCardStorageExtensionEnable(buttonInformation, usePoint != "0" ? true : false);
			}

			// The "medal" key is read only for MEDAL buttons.
			switch(buttonInformation.usePointType) {
			case E_USEPOINT_TYPE.MEDAL:
				string useMedalString = JsonUtility.getByJsonToString(jsonInformation, "medal", string.Empty);
				if(useMedalString != string.Empty) {
					OverrideButtonInformationUseMedal(buttonInformation, int.Parse(useMedalString));
				}
				break;
			}
		}
	}

	protected virtual void OverrideButtonInformationGachaId(ButtonInformation i_dest, int i_gachaId) {
		i_dest.gachaId = i_gachaId;
	}
	
	protected virtual void OverrideButtonInformationMessage(ButtonInformation i_dest, string i_message) {
		// Replaces all configured lines with the single server message.
		i_dest.dialogMessage.Clear();
		i_dest.dialogMessage.Add(i_message);
	}

	protected virtual void OverrideButtonInformationCardStorageExtensionEnable(ButtonInformation i_dest, bool i_enable) {
		i_dest.ChangeCardStorageExtension(i_enable);
	}

	protected virtual void OverrideButtonInformationUseMedal(ButtonInformation i_dest, int i_useMedal) {
		i_dest.usePoint = i_useMedal;
		UILabel useLabel = UtilityFunction.findChildComponent<UILabel>(i_dest.buttonObject.transform, "UseInformation/Label");
		useLabel.text = "x" + i_useMedal + "枚";
	}

	/// <summary>
	/// 差し替えデータからスプライト名を差し替える
	/// </summary>
	/// <param name="i_replaceSpriteData"></param>
	private void ReplaceSpritesFromParameter(Dictionary<string, string> i_replaceSpriteData) {
		// Each key is an escaped transform path under this object, unescaped before lookup, and
		// each value is a sprite name in that sprite's own atlas; any failed step logs a warning
		// and skips the entry.
		if(i_replaceSpriteData == null) return;

		foreach(KeyValuePair<string, string> element in i_replaceSpriteData) {
			string path = Regex.Unescape(element.Key);
			string spriteName = element.Value;

			Transform pathTransform = transform.Find(path);

			if(pathTransform == null) {
				Debug.LogWarning("UILayoutGachaBase ActivateWithParameterApply : Not found Path!! ( " + path + " ) ");
				continue;
			}

			UISprite uiSprite = pathTransform.GetComponent<UISprite>();
			if(uiSprite == null) {
				Debug.LogWarning("UILayoutGachaBase ActivateWithParameterApply : Not found UISprite component!! ( " + pathTransform.name + " ) ");
				continue;
			}

			var sprite = uiSprite.atlas.GetSprite(spriteName);
			if (sprite == null) {
				Debug.LogWarning("UILayoutGachaBase ActivateWithParameterApply : Not found ToSprite in Atlas ( " + spriteName + " ) ");
				continue;
			}

			uiSprite.spriteName = (sprite.name);
			// Resizes the widget to the new sprite's native size.
			uiSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 所持しているポイントを取得
	/// </summary>
	/// <param name="i_type"></param>
	/// <param name="io_point"></param>
	/// <returns></returns>
	protected bool GetHasPoint(E_USEPOINT_TYPE i_type, ref int io_point) {
		// io_point is left untouched when the function returns false.
		bool result = true;

		switch(i_type) {
		case E_USEPOINT_TYPE.MEDAL:
			io_point = userInformations.Medal;
			break;
		case E_USEPOINT_TYPE.FP:
			io_point = userInformations.FP;
			break;
		case E_USEPOINT_TYPE.MONEY:
			io_point = userInformations.Money;
			break;
		default:
			result = false;
			break;
		}

		return result;
	}

	/// <summary>
	/// ガチャ確認ダイアログ閉じた時（成功時）
	/// </summary>
	/// <param name="i_button"></param>
	protected virtual void OnDialogClosedGachaComfirmSuccess(Dialog.BUTTON i_button) {
		// Nothing is sent unless a button press recorded an index.
		if(pushedButtonIndex == INVALID_VALUE) {
			Debug.Log("UILayoutGachaBase OnDialogClosed : pushedButtonIndex is invalid.");
			return;
		}

		if (i_button == Dialog.BUTTON.OK) {
			HttpConnectionGachaCast httpConnectionGachaCast = new HttpConnectionGachaCast();

			int gachaId = buttonInformations[pushedButtonIndex].gachaId;
			int count = buttonInformations[pushedButtonIndex].gachaCount;
			int usePoint = buttonInformations[pushedButtonIndex].ActualUsePoint;

			// Sends the gacha id, the draw count and the total cost; the subclass hook can add
			// form fields before the connection starts.
			httpConnectionGachaCast.initSendData(gachaId, count, usePoint);

			AddFormToHttpConnectionGachaCast(httpConnectionGachaCast);

			HttpConnection.CallBack callBack = new HttpConnection.CallBack (OnReceiveGachaCastInformataion);
			LayerConnection.ConnectionStart(httpConnectionGachaCast, callBack);

			// Reset so a later close without a new press sends nothing.
			pushedButtonIndex = INVALID_VALUE;
		}
	}

	/// <summary>
	/// ガチャ送信時のフォームデータを追加。
	/// </summary>
	/// <param name="i_httpConnectionGachaCast"></param>
	protected virtual void AddFormToHttpConnectionGachaCast(HttpConnectionGachaCast i_httpConnectionGachaCast) {

	}

	/// <summary>
	/// Dメダル購入ダイアログを閉じた時
	/// </summary>
	/// <param name="i_button"></param>
	private void OnDialogClosedBuyMedal(Dialog.BUTTON i_button) {
		// Only OK plays the sound and opens the shop page.
		if (i_button == Dialog.BUTTON.OK) {
			SoundManager.playSe(SoundManager.SE.OK ,1.0f);

			webView.Launch("sceneWebView", "ショップ", "payment/index", true, true, true);
		}
	}

	/// <summary>
	/// ガチャ確認ダイアログ閉じた時（失敗時）
	/// </summary>
	/// <param name="i_button"></param>
	protected virtual void OnDialogClosedGachaComfirmFailure(Dialog.BUTTON i_button) {

	}

	/// <summary>
	/// ガチャキャストのレスポンス取得処理
	/// </summary>
	/// <param name="script"></param>
	protected virtual void OnReceiveGachaCastInformataion(HttpConnectionScriptBase script) {
		// On success the gacha key and response JSON are stored in DataManager for the cutscene
		// scene before switching to it; on failure the error dialog's close callback refreshes the
		// page.
		HttpConnectionGachaCast castGachaResponse = (HttpConnectionGachaCast)script;

		// レスポンスに成功していたらガチャキーとレスポンスを取得
		if(castGachaResponse.retCode == HttpConnectionGachaCast.RET_CODE.SUCCESS) {
			var gachaCutSceneInfo = DataManager.Instance.gachaCutSceneInfo;
			gachaCutSceneInfo.AssociateWebViewScene = null;
			gachaCutSceneInfo.GachaKey = castGachaResponse.gachaKey;
			gachaCutSceneInfo.ConnectionRecievedJson = castGachaResponse.status;

			var dmWebView = DataManager.Instance.webView;
			dmWebView.sceneChangeArg = castGachaResponse.status.ToString ();
			SceneManager.Instance.changeSceneDisableWithPush("sceneGachaCutscene", true, true, true);
		}
		// 失敗していたらダイアログ表示
		else {
			string message = string.Empty;
			if(castGachaResponse.retCode == HttpConnectionGachaCast.RET_CODE.PRESENTBOX_FILL) {
				message = "プレゼントボックスが一杯です。";
			}
			else {
				// Other failures show the numeric return code in the message.
				string codeNum = ((int)castGachaResponse.retCode).ToString();
				message = "エラーが発生しました(E" + codeNum + ")";
			}
			
			Dialog.start(dialogPlane, -200, Dialog.STYLE.OK, message, "RefleshLayoutPage", gameObject);
		}
	}

	/// <summary>
	/// Linear search that returns the first entry whose gachaId matches, or null.
	/// </summary>
	protected BaseIdInformationBase FindBaseIdInformation<T>(int i_id, List<T> i_list) where T : BaseIdInformationBase {
		foreach(var i in i_list) {
			BaseIdInformationBase element = i as BaseIdInformationBase;
			if(element.gachaId == i_id) {
				return element;
			}
		}

		return null;
	}

	/// <summary>
	/// エラー発生時のコールバック
	/// </summary>
	/// <param name="i_button"></param>
	private void callBackGachaError(Dialog.BUTTON i_button) {
		RefleshLayoutPage();
	}
	
	/// <summary>
	/// ガチャトップのレイアウトをリフレッシュ。
	/// </summary>
	protected void RefleshLayoutPage() {
		// Needs a GachaTop on this object or an ancestor to rebuild the page.
		GachaTop gachaTop = gameObject.GetComponentInParent<GachaTop> ();
		gachaTop.RefleshPageLayout ();
	}
#endregion

}
