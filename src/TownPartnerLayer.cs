/*
 * Builds the town layer where the player chooses a partner, sets or removes them, opens their
 * stories and changes their outfit. On start, once the asset bundle list is updated, the
 * base-class request returns a partner list; one data bank is loaded per partner, each load adds
 * an icon, and a coroutine waits for every load before restoring the selection. Picking an icon
 * fills the profile, buff text, story buttons and the decide and dress buttons from that partner's
 * data. Confirming or removing a partner, and changing a dress, go through a confirmation dialog
 * or a server request whose callback updates the cached data. When the layer closes, those changes
 * are pushed back to the town object. The main screen and the dress screen are two transformers
 * that slide in and out of each other.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// パートナー関連のレイヤー処理
/// </summary>
public class TownPartnerLayer : TownContentsLayerBase<HttpConnectionTownContents.ConnectionPartnerLayer>
{
	#region 定数
	/// <summary>
	/// Loaded once in Awake and then instantiated once for each partner icon.
	/// </summary>
	private const string PARTNER_ICON_PREFAB_PATH = "prefabs/layers/layerTown/Partner/PartnerSelectIcon";
	private const string DRESS_ICON_PREFAB_PATH = "prefabs/layers/layerTown/Partner/DressSelectIcon";
	/// <summary>
	/// Used both as the layer's local Z in Start and as the depth of every dialog this layer opens.
	/// </summary>
	private const float LAYER_DEPTH = -100.0f;
	#endregion

	#region インスペクタ上設定値
	/// <summary>
	/// Slides the dress screen in and out. It works against the base class's main-screen
	/// transformer.
	/// </summary>
	[SerializeField] protected BezierTransformer dressTransformer;

	[SerializeField] protected UIButtonMessage returnButtonMessage;
	[SerializeField] protected UIButtonMessage decideDressButtonMessage;

	[SerializeField] private UIItemSelector itemSelector;
	
	[SerializeField] private FramePartnerProfile framePartnerProfile;
	
	[SerializeField] private GameObject selectedPartnerMarkObject;
	
	/// <summary>
	/// Multi-state button whose state index selects its callback. Which state it shows comes from
	/// PartnerDecideButtonState.
	/// </summary>
	[SerializeField] private NGUIMultipleStateButton partnerDecideButton = new NGUIMultipleStateButton();
	[SerializeField] private NGUIMultipleStateButton dressChangeButton = new NGUIMultipleStateButton();
	[SerializeField] private List<NGUIMultipleStateButton> storyButtonList = new List<NGUIMultipleStateButton>();

	/// <summary>
	/// Holds the buff text of the chosen partner. That text is shown again after a partner is
	/// confirmed.
	/// </summary>
	[SerializeField] private TownContentsLayer.BuffInformation buffInformation = new TownContentsLayer.BuffInformation();

	[SerializeField] private UIItemSelector dressItemSelector;
	[SerializeField] private UISprite dressPreviewSprite;
	#endregion

	#region インスタンス変数、プロパティ
	private UnityEngine.Object partnerIconPrefabResource;
	
	/// <summary>
	/// Pairs a partner's loaded asset data bank with the data the server sent for it. Lookups by
	/// partner id go through ReceivedData.PartnerId.
	/// </summary>
	private class PartnerInformation
	{
		public TownPartnerAssetDataBank Databank { get; set; }
		public HttpConnectionTownContents.ConnectionPartnerLayer.ReceivedPartnerData ReceivedData { get; set; }
	}
	/// <summary>
	/// Keyed by the icon GameObject in the partner selector. Entries are added in the same callback
	/// that adds the icon, so the order of the values is also used as the selector's item index.
	/// </summary>
	private Dictionary<GameObject, PartnerInformation> partnerInformationDictionary = new Dictionary<GameObject, PartnerInformation>();
	private object partnerInformationDictionaryLock = new object();

	/// <summary>
	/// Partner set as of opening the layer or the last confirm or remove. It decides whether the
	/// decide button offers "set" or "remove".
	/// </summary>
	private int defaultSelectedPartnerId = TownPartnerObject.PARTNER_ID_INVALID;
	/// <summary>
	/// Partner whose icon is currently picked. It is the key for the profile, story, dress and
	/// decide actions.
	/// </summary>
	private int selectedPartnerId = TownPartnerObject.PARTNER_ID_INVALID;
	/// <summary>
	/// Partner handed to the town object on close. It only changes after a confirm, a remove or a
	/// dress change succeeds.
	/// </summary>
	private int decidedPartnerId = TownPartnerObject.PARTNER_ID_INVALID;
	/// <summary>
	/// Dress currently previewed on the dress screen, compared against decidedDressId before a
	/// request is sent.
	/// </summary>
	private int selectedDressId = TownPartnerObject.DRESS_ID_DEFAULT;
	private int decidedDressId = TownPartnerObject.DRESS_ID_DEFAULT;
	/// <summary>
	/// Set after any successful server change. OnPushButtonClose then refreshes the town object.
	/// </summary>
	private bool requiredRefresh;
	
	//衣装切り替え処理
	private UnityEngine.Object dressIconPrefabResource;
	/// <summary>
	/// Maps each dress icon to the atlas data used for its preview and its dress key.
	/// </summary>
	private Dictionary<GameObject, TownPartnerAssetDataBank.DressAtlas> dressAtlasDatabankDictionary = new Dictionary<GameObject, TownPartnerAssetDataBank.DressAtlas>();

	/// <summary>
	/// 衣装切り替えボタンの状態
	/// </summary>
	private enum DressChangeButtonState
	{
		/// <summary>
		/// These values are passed as int state indices to dressChangeButton.
		/// </summary>
		IsChange = 0,
		NotChange = 1,
	}

	/// <summary>
	/// パートナー確定ボタンの状態
	/// </summary>
	private enum PartnerDecideButtonState
	{
		/// <summary>
		/// These values are passed as int state indices to partnerDecideButton. The right one is
		/// chosen in SwitchStatePartnerDecideButton.
		/// </summary>
		CanDecide = 0,
		CanRemove = 1,
	}

	/// <summary>
	/// ストーリーボタンの状態
	/// </summary>
	private enum StoryButtonState
	{
		/// <summary>
		/// Story buttons are enabled in the Open state and disabled in the Close state. The
		/// callback is registered for Open only.
		/// </summary>
		Close = 0,
		Open = 1,
	}
	#endregion

	#region メソッド

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// The mark stays hidden until MoveSelectedPartnerMark finds an icon to attach it to.
		this.selectedPartnerMarkObject.SetActivateSafety(false);
		this.partnerIconPrefabResource = Resources.Load(PARTNER_ICON_PREFAB_PATH);

		//衣装切り替えの初期画面設定
		dressIconPrefabResource = Resources.Load(DRESS_ICON_PREFAB_PATH);

		// Puts the main screen in its open position and prepares the dress transformer. The dress
		// screen is deactivated later, after all partner data has loaded.
		ChangeScreenTransformer(this.transformer, ScreenTransformerState.Open);
		dressTransformer.StartTransform(null);

		//パートナー確定ボタンコールバック設定
		this.partnerDecideButton.SetButtonCallback(
			(int)PartnerDecideButtonState.CanDecide,
			this.OnPushButtonPartnerDecide
		);
		// The same button calls a different handler depending on its state: index CanDecide
		// confirms a partner, CanRemove removes the current one.
		this.partnerDecideButton.SetButtonCallback(
			(int)PartnerDecideButtonState.CanRemove,
			this.OnPushButtonPartnerRemove
		);
		//衣装切り替えボタンコールバック設定
		this.dressChangeButton.SetButtonCallback(
			(int)DressChangeButtonState.IsChange,
			this.OnPushButtonDressChange
		);
		// The NotChange state maps to an empty handler, so pressing it in that state does nothing.
		this.dressChangeButton.SetButtonCallback(
			(int)DressChangeButtonState.NotChange,
			this.OnPushButtonNotDressChange
		);
		//ストーリーボタンコールバック設定
		this.storyButtonList.ForEach(x => x.SetButtonCallback((int)StoryButtonState.Open, this.OnPushButtonStoryOpenState));

		// Both plain buttons belong to the dress screen: one returns to the main screen, one
		// confirms the previewed dress.
		UtilityNGUI.SetButtonMessageEvent(
			this.returnButtonMessage.gameObject,
			this.gameObject,
			this.OnPushButtonReturnMain,
			UIButtonMessage.Trigger.OnClick
		);
		UtilityNGUI.SetButtonMessageEvent(
			this.decideDressButtonMessage.gameObject,
			this.gameObject,
			this.OnPushButtonDecideDress,
			UIButtonMessage.Trigger.OnClick
		);
	}

	/// <summary>
	/// 開始時処理
	/// </summary>
	protected override void Start()
	{
		// Runs after Awake. Buttons start disabled and stories closed until a partner icon is
		// picked.
		base.Start();
		this.transform.SetLocalPositionZ(LAYER_DEPTH);

		this.partnerDecideButton.IsEnabled = false;
		this.dressChangeButton.IsEnabled = false;
		this.SwitchStateStoryButtonsAllClose();

		this.itemSelector.ItemAlign = UIScrollItemView.ItemAlignType.Horizon;
		this.itemSelector.ScrollDirection = UIScrollItemView.ScrollDirectionType.Horizon;
		// Fires when an icon in the partner selector is picked. That drives all updates on the
		// main screen.
		this.itemSelector.OnSelectedEvent += this.OnPushPartnerSelectIcon;
		
		//衣装切り替え用初期アイコン処理
		this.dressItemSelector.ItemAlign = UIScrollItemView.ItemAlignType.Horizon;
		this.dressItemSelector.ScrollDirection = UIScrollItemView.ScrollDirectionType.Horizon;
		// OnPushDressSelectIcon is also called directly while the dress list is built, to
		// preselect the current dress.
		this.dressItemSelector.OnSelectedEvent += OnPushDressSelectIcon;

		// The asset bundle list is refreshed before the layer data is requested, so the
		// per-partner data bank loads that follow can find their bundles.
		SingletonMonoBehaviour<AssetBundleListUpdater>.Instance.Request(
			() =>
			{
				// The partner list that comes back is handled by
				// OnCallbackContentsLayerGetConnection below.
				this.StartContentsLayerGetConnection(null);
			}
		);
	}

	/// <summary>
	/// レイヤーの通信完了時コールバック
	/// </summary>
	/// <param name="i_connection">接続情報クラス</param>
	protected override void OnCallbackContentsLayerGetConnection(HttpConnectionTownContents.ConnectionPartnerLayer i_connection)
	{
		//初期化
		List<HttpConnectionTownContents.ConnectionPartnerLayer.ReceivedPartnerData> partnerDataList = i_connection.ReceivedPartnerDataList;
		// One flag per partner, shared by reference with every load callback and with the waiting
		// coroutine. With an empty list the coroutine finds no false flag and continues at once.
		List<bool> onLoadedNotifyFlagList = new List<bool>();
		for (int n = 0; n < partnerDataList.Count; n++)
		{
			onLoadedNotifyFlagList.Add(false);
		}
		//データベースの読み込みを行う
		for (int i = 0; i < partnerDataList.Count; i++)
		{
			HttpConnectionTownContents.ConnectionPartnerLayer.ReceivedPartnerData partnerData = partnerDataList[i];
			PartnerInformation information = new PartnerInformation();
			information.ReceivedData = partnerData;

			// Each load carries its own PartnerInformation and index. Loads may finish in any
			// order, and each callback only flips its own flag.
			AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback();
			callback.gameObject = this.gameObject;
			// The handler name is taken from a delegate, so it follows a rename of
			// OnLoadedPartnerAssetDataBank instead of relying on a hand-typed string.
			callback.function = new Action<Dictionary<string, object>>(this.OnLoadedPartnerAssetDataBank).Method.Name;
			callback.Parameter.Add("Information", information);
			callback.Parameter.Add("LoadIndex", i);
			callback.Parameter.Add("OnLoadedNotifyFlagList", onLoadedNotifyFlagList);

			int partnerId = information.ReceivedData.PartnerId;
			// The bundle key is derived from the partner id, so each partner's data bank lives in
			// its own bundle.
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(TownPartnerAssetDataBank.MakeAssetKey(partnerId), callback);
		}

		//読み込み中かどうかの観測を行うコルーチンを呼び出す
		StartCoroutine(DataBanksOnLoadFinishedProcess(onLoadedNotifyFlagList));
	}

	/// <summary>
	/// パートナーアセットデータベースの読み取り完了時コールバック
	/// </summary>
	/// <param name="i_parameter">パラメータ</param>
	private void OnLoadedPartnerAssetDataBank(Dictionary<string, object> i_parameter)
	{
		//データベースの読み込みが成功(エラー時はクラッシュが起きるので処理が返ってこない)
		AssetBundle partnerAssetBundle = (AssetBundle)i_parameter["Asset"];
		// The first asset in the bundle whose name matches ".asset" is taken as the partner's data
		// bank.
		TownPartnerAssetDataBank databank = partnerAssetBundle.LoadAsset<TownPartnerAssetDataBank>(UtilityFunction.FindAssetName(partnerAssetBundle, ".asset", true));
		
		PartnerInformation information = (PartnerInformation)i_parameter["Information"];
		int loadIndex = (int)i_parameter["LoadIndex"];
		List<bool> onLoadedNotifyFlagList = (List<bool>)i_parameter["OnLoadedNotifyFlagList"];

		// One icon is instantiated per loaded partner. Its atlas comes from the dress the server
		// says the partner is wearing.
		GameObject partnerIconObject = (UnityEngine.Object.Instantiate(this.partnerIconPrefabResource) as GameObject);
		PartnerIcon partnerIcon = partnerIconObject.GetComponent<PartnerIcon>();

		Color imageColor1 = databank.MyImageColor.GradationColor_0;
		Color imageColor2 = databank.MyImageColor.GradationColor_1;
		//不具合対応により従来型の画像名を使用できるように
		partnerIcon.MakeIcon(databank.GetIconNameForOldVersion(0), databank.GetNowDressAtlas(information.ReceivedData.DressId), databank.IconOffset, imageColor1, imageColor2);
		
		// The selector receives the icon with a callback that destroys any UIPanel on the item.
		this.itemSelector.AddItem(
			partnerIconObject,
			item =>
			{
				Destroy(item.GetComponent<UIPanel>());
			}
		);

		information.Databank = databank;
		// Icon and dictionary entry are added together, which keeps the dictionary's order in step
		// with the selector's order.
		this.partnerInformationDictionary.Add(partnerIconObject, information);

		// Marks this load as done so the waiting coroutine can count it.
		onLoadedNotifyFlagList[loadIndex] = true;
	}

	/// <summary>
	/// データベース全部の読み取りが完了するまで監視するコルーチン
	/// </summary>
	/// <param name="i_onLoadedFlagList">読み込み中かどうかの監視フラグ</param>
	private IEnumerator DataBanksOnLoadFinishedProcess(List<bool> i_onLoadedFlagList)
	{
		// Polls once per frame until every load callback has set its flag.
		while (i_onLoadedFlagList.Any(x => !x))
		{
			yield return null;
		}

		// Restores the selection only when a partner was already set on the town object; otherwise
		// nothing is picked until the player chooses.
		lock (this.partnerInformationDictionaryLock)
		{
			//アイコンの選択状態を復帰させます。
			partnerInformationDictionary.OrderBy(x => x.Value.ReceivedData.PartnerId);
			//UIItemSelectorの仕様が変わったため変更
			if(selectedPartnerId != TownPartnerObject.PARTNER_ID_INVALID)
			{
				int selectedIndex = -1;
				// The index comes from the dictionary's order, which FindItemIndexByPartnerId uses
				// as the selector position.
				if(FindItemIndexByPartnerId(selectedPartnerId, out selectedIndex))
				{
					itemSelector.SelectItem(selectedIndex);
					this.MoveSelectedPartnerMark();
				}
			}
		}
		
		// The dress screen stays hidden until the dress button activates it.
		this.dressTransformer.gameObject.SetActivateSafety(false);
	}

	/// <summary>
	/// TownObjectをレイヤーに関連づける時に実行されます。
	/// </summary>
	/// <param name="i_townObject">TownObject</param>
	protected override void OnAssociatedTownObjectToLayer(TownObjectBase i_townObject)
	{
		TownPartnerObject partnerObject = i_townObject as TownPartnerObject;
		// Both ids start as the town object's partner. The loading coroutine reselects that icon,
		// and the decide button starts in its remove state.
		this.defaultSelectedPartnerId = this.selectedPartnerId = partnerObject.PartnerId;
	}

	/// <summary>
	/// 選択中パートナーマークを移動させる
	/// </summary>
	private void MoveSelectedPartnerMark()
	{
		//選択中パートナーマークの必要な値
		if(this.selectedPartnerMarkObject == null) { return; }
		// With no partner selected, the mark keeps its current visibility.
		if(this.selectedPartnerId == TownPartnerObject.PARTNER_ID_INVALID) { return; }

		//選択中パートナーが項目内に無い場合は何もしない
		GameObject partnerObject = null;
		// The mark is only moved once the selected partner's icon exists, which needs the icon's
		// data bank to have loaded.
		if(FindItemObjectByPartnerId(this.selectedPartnerId, out partnerObject) != true) { return; }

		//選択中パートナーアイコンの位置が変わっても大丈夫なように設定
		this.selectedPartnerMarkObject.SetActivateSafety(true);

		//選択中パートナーマークの子にあるSpriteList
		UIWidget widget = this.selectedPartnerMarkObject.GetComponentInChildren<UIWidget>();

		//choiceしたアイコンのSpriteList(選択中パートナーマークを移動する為にSpriteListのScaleが必要)
		UIWidget choice = partnerObject.GetComponentInChildren<UIWidget>();

		//選択中パートナーマークの移動処理
		float markOffsetX = choice.transform.localScale.x / 2 - widget.transform.localScale.x / 2;
		// Places the mark at the icon's corner: with an icon widget scale of 100×100 and a mark
		// scale of 40×40, the offset is 50−20 = 30 on each axis.
		float markOffsetY = choice.transform.localScale.y / 2 - widget.transform.localScale.y / 2;
		// Re-parenting makes the mark follow the icon while the selector scrolls.
		this.selectedPartnerMarkObject.transform.SetParentNormalize(partnerObject.transform);
		this.selectedPartnerMarkObject.transform.SetLocalPositionX(markOffsetX);
		this.selectedPartnerMarkObject.transform.SetLocalPositionY(markOffsetY);
		// Negative local Z pulls the mark in front of the icon.
		this.selectedPartnerMarkObject.transform.SetLocalPositionZ(-10.0f);
		// An NGUI widget is drawn by the panel it is registered in, so the mark's widget moves
		// from its old panel to the icon's panel.
		if(widget.panel != null && widget.panel != choice.panel)
		{
			widget.panel.RemoveWidget(widget);
		}
		if(choice.panel != null && !choice.panel.widgets.Contains(widget))
		{
			choice.panel.AddWidget(widget);
		}
		// Forces the widget visible and marks it changed so the panel redraws it at its new place.
		widget.visibleFlag = 1;
		widget.MarkAsChanged();
	}

	/// <summary>
	/// 衣装切り替え時の現在どの衣装を使用しているか判断してマークを付与
	/// </summary>
	/// <param name="i_dressIconObject"></param>
	/// <param name="i_selected"></param>
	private void ChangeSelectedDressMark(GameObject i_dressIconObject, bool i_selected)
	{
		// Dress icons without a child named "CurrentDressMark" are left as they are.
		GameObject selectedMark = i_dressIconObject.FindChildObject("CurrentDressMark");

		if(selectedMark == null) { return; }

		if(i_selected == false)
		{
			selectedMark.SetActivateSafety(false);
		}
		else
		{
			selectedMark.SetActivateSafety(true);
		}
	}

	/// <summary>
	/// パートナー確定処理
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonPartnerDecide(GameObject i_buttonObject)
	{
		// Only opens a dialog. The actual change happens in
		// OnPushDialogButtonPartnerDecideCaution, once the player presses OK.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		string windowText = string.Empty;
		// The affection warning is only added when another partner is already set, since only then
		// can an existing partner lose affection.
		if(this.defaultSelectedPartnerId == TownPartnerObject.PARTNER_ID_INVALID)
		{
			//パートナー未設定状態
			windowText = "こちらをパートナーにしますか？";
		}
		else
		{
			//パートナー設定状態だったら
			windowText = "こちらをパートナーにしますか？" + "\n\n" + "※変更すると変更前のパートナーの好感度が\n[FF0000]80[-]を超えている場合は[FF0000]80[-]まで下がります。\n(ストーリーは公開したままとなります)";
		}
		// Dialog reports the result by method name, taken from a delegate so it stays in step with
		// the handler.
		string methodName = new Action<Dialog.BUTTON>(this.OnPushDialogButtonPartnerDecideCaution).Method.Name;
		Dialog.start(this.gameObject, LAYER_DEPTH, Dialog.STYLE.OK_NG, windowText, methodName);
	}

	/// <summary>
	/// パートナー解除処理
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonPartnerRemove(GameObject i_buttonObject)
	{
		// Only opens a dialog. The removal is sent from OnPushDialogButtonPartnerRemoveCaution,
		// once the player presses OK.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		//パートナー解除警告文
		string windowText = "パートナーから外しますか？" + "\n\n" + "※外すと外したパートナーの好感度が\n[FF0000]80[-]を超えている場合は[FF0000]80[-]まで下がります。\n(ストーリーは公開したままとなります)";
		string methodName = new Action<Dialog.BUTTON>(this.OnPushDialogButtonPartnerRemoveCaution).Method.Name;
		Dialog.start(this.gameObject, LAYER_DEPTH, Dialog.STYLE.OK_NG, windowText, methodName);
	}

	/// <summary>
	/// ダイアログを返された時の処理(パートナー確定)
	/// </summary>
	/// <param name="i_buttonType"></param>
	private void OnPushDialogButtonPartnerDecideCaution(Dialog.BUTTON i_buttonType)
	{
		// Any result other than OK leaves all state unchanged.
		if(i_buttonType != Dialog.BUTTON.OK) { return;}
		// The previous partner is captured before the fields are overwritten. The response's
		// favorability is then written to that partner's cached data.
		int prevPartnerId = this.defaultSelectedPartnerId;//変更前のパートナーを退避しておく
		HttpConnectionTownContents.ConnectionPartnerDecide connection = new HttpConnectionTownContents.ConnectionPartnerDecide();
		
		//送信用パラメータ作成
		HttpConnectionTownContents.ConnectionPartnerDecide.SendParameter sendParameter = new HttpConnectionTownContents.ConnectionPartnerDecide.SendParameter();
		sendParameter.prevPartnerId = prevPartnerId;
		// The ids are updated before the request is sent, so they already hold the new partner
		// when the callback runs.
		this.defaultSelectedPartnerId = decidedPartnerId = sendParameter.partnerId = this.selectedPartnerId;//選択中のパートナーのキー
		connection.initSendData(sendParameter);
		
		LayerConnection.ConnectionStart(connection,
			i_connection =>
		{
			HttpConnectionTownContents.ConnectionPartnerDecide cntn = i_connection as HttpConnectionTownContents.ConnectionPartnerDecide;
			PartnerInformation partnerInformation = null;
			if(this.FindParnerInformationByPartnerId(prevPartnerId, out partnerInformation))
			{
				// Keeps the cached favorability of the replaced partner in line with the server
				// value. A later pick of that icon then shows the lowered value.
				partnerInformation.ReceivedData.Favorability = cntn.PrevPartnerFavorability;
			}

			// Ensures OnPushButtonClose pushes the new partner to the town object.
			this.requiredRefresh = true;

			MoveSelectedPartnerMark();
			// defaultSelectedPartnerId now equals selectedPartnerId, so the decide button switches
			// to its remove state.
			SwitchStatePartnerDecideButton();
			SwitchStateDressChangeButton();
			
			string changeBuff = "以下のパートナー効果が発生しています。" + "\n\n" + this.buffInformation.ShowingBuffDescriptionText;
			
			// The buff text shown is the one Apply stored when this partner's icon was picked.
			Dialog.start(this.gameObject , LAYER_DEPTH , Dialog.STYLE.OK , changeBuff , string.Empty );
		});
	}

	/// <summary>
	/// ダイアログを返された時の処理(パートナー解除)
	/// </summary>
	/// <param name="i_buttonType"></param>
	private void OnPushDialogButtonPartnerRemoveCaution(Dialog.BUTTON i_buttonType)
	{
		// Any result other than OK leaves all state unchanged.
		if (i_buttonType != Dialog.BUTTON.OK) { return; }
		int prevPartnerId = this.defaultSelectedPartnerId;//変更前のパートナーを退避しておく
		HttpConnectionTownContents.ConnectionPartnerDecide connection = new HttpConnectionTownContents.ConnectionPartnerDecide();
		
		//送信用パラメータ作成
		HttpConnectionTownContents.ConnectionPartnerDecide.SendParameter sendParameter = new HttpConnectionTownContents.ConnectionPartnerDecide.SendParameter();
		sendParameter.prevPartnerId = prevPartnerId;
		// All four ids become invalid before sending. An invalid partnerId in the request stands
		// for "no partner".
		this.defaultSelectedPartnerId = decidedPartnerId = this.selectedPartnerId = sendParameter.partnerId = TownPartnerObject.PARTNER_ID_INVALID;
		connection.initSendData(sendParameter);
		
		LayerConnection.ConnectionStart(connection,
			i_connection =>
		{
			HttpConnectionTownContents.ConnectionPartnerDecide cntn = i_connection as HttpConnectionTownContents.ConnectionPartnerDecide;
			PartnerInformation partnerInformation = null;
			if(this.FindParnerInformationByPartnerId(prevPartnerId, out partnerInformation))
			{
				partnerInformation.ReceivedData.Favorability = cntn.PrevPartnerFavorability;
			}

			// On close, decidedPartnerId is invalid, so the town object is refreshed with no
			// partner.
			this.requiredRefresh = true;
			
			//選択中のパートナーが解除されたので全て初期項目に復帰させる
			this.framePartnerProfile.ApplyToEmptyProfile();
			this.selectedPartnerMarkObject.SetActivateSafety(false);
			// The buttons stay disabled until another icon is picked. OnPushPartnerSelectIcon
			// enables the decide button again.
			this.partnerDecideButton.IsEnabled = false;
			this.dressChangeButton.IsEnabled = false;
			
			// With defaultSelectedPartnerId invalid, this sets the decide button to its CanDecide
			// state.
			SwitchStatePartnerDecideButton();
			
			//ストーリー関連
			this.SwitchStateStoryButtonsAllClose();
		});
	}

	/// <summary>
	/// 押されたストーリー解放ボタン用のコールバック
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonStoryOpenState(GameObject i_buttonObject)
	{
		// Stories are only opened for the currently selected partner. Button N maps to story N
		// through that partner's data bank.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		
		//毎度取得するとボタンが押されるタイミングで取得されてしまい
		//再度別のパートナーにすると更新されていないせいでデータが切り替わらない為
		PartnerInformation partnerInformation = null;
		// Looked up when the button is pressed, so switching partners between presses opens the
		// newly selected partner's stories.
		if(this.FindParnerInformationByPartnerId(selectedPartnerId, out partnerInformation) != true)
		{
			return;
		}

		//押されたストーリー解放ボタンのインデックス取得
		int index = this.storyButtonList.FindIndex(x => x.gameObject == i_buttonObject);
		// A GameObject not in storyButtonList is ignored.
		if(index == -1) { return; }

		//押されたボタンキーからストーリーキーを取得
		int storyId = 0;
		// Stops here when the data bank has no story for this button index.
		if(partnerInformation.Databank.TryGetStoryId(index, out storyId) != true) { return; }
		
		//ストーリー閲覧画面に移動する為にストーリーキーを保存
		SingletonMonoBehaviour<DataManager>.Instance.characterTalkInfo.talk_id = storyId;
		//ストーリー閲覧画面に移動
		SceneManager.Instance.changeSceneDisableWithPush("sceneCharacterTalk", true, true, true);
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	protected override void OnPushButtonClose()
	{
		// The town object is only refreshed when a confirm, a remove or a dress change succeeded
		// while the layer was open.
		base.OnPushButtonClose();
		if(this.requiredRefresh)
		{
			TownPartnerObject partnerObject = this.TownObject as TownPartnerObject;
			int favorability = 0;
			// With no decided partner, for example after a remove, favorability stays 0 and the
			// last decided dress id is sent.
			int dressId = this.decidedDressId;
			PartnerInformation partnerInformation = null;
			if(this.FindParnerInformationByPartnerId(this.decidedPartnerId, out partnerInformation))
			{
				favorability = partnerInformation.ReceivedData.Favorability;
				// The cached dress id already holds any dress confirmed here, because
				// OnPushButtonDecideDress writes it back on success.
				dressId = partnerInformation.ReceivedData.DressId;
			}
			
			partnerObject.RefreshToSubscriptionLayout(this.decidedPartnerId, favorability, dressId);//衣装を切り替えた場合を反映する為
		}
	}

	/// <summary>
	/// パートナー選択アイコンボタンを選択した時の処理
	/// </summary>
	/// <param name="i_item">押されたアイコンのオブジェクト</param>
	/// <param name="i_selectedIndex">押されたアイコンのインデックス</param>
	private void OnPushPartnerSelectIcon(GameObject i_item, int i_selectedIndex)
	{
		//選択したアイテムに関連付いたパートナー情報を取得
		PartnerInformation information = null;
		// Items the dictionary does not know, such as an icon not yet registered, are ignored.
		if (!this.partnerInformationDictionary.TryGetValue(i_item, out information)) { return; }
		
		HttpConnectionTownContents.ConnectionPartnerLayer.ReceivedPartnerData partnerData = information.ReceivedData;
		TownPartnerAssetDataBank partnerDatabank = information.Databank;
		
		//パートナー決定ボタンの有効化
		this.partnerDecideButton.IsEnabled = true;
		this.selectedPartnerId = partnerData.PartnerId;
		// Both dress ids take the picked partner's current dress. The dress screen compares
		// against this value to tell whether a dress change is needed.
		this.selectedDressId = this.decidedDressId = partnerData.DressId;

		//プロフィール情報取得
		this.framePartnerProfile.ApplyToProfile(partnerDatabank.MyProfile, partnerDatabank.MyImageColor);
		//好感度の適用
		this.framePartnerProfile.ApplyToFavorability(partnerData.Favorability);

		//プロフィールの画像変更
		this.framePartnerProfile.ApplyToIcon(i_item.GetComponent<PartnerIcon>(), partnerDatabank.IconOffset, partnerDatabank.MyImageColor);
		
		//効果の適用
		this.buffInformation.Apply(string.Empty, partnerData.BuffDescription);

		// Must run after selectedPartnerId is updated, because the state depends on comparing it
		// with defaultSelectedPartnerId.
		this.SwitchStatePartnerDecideButton();
		
		//ストーリーボタンの切り替え
		this.SwitchStateStoryButtons(partnerData.StoryLv, partnerData.StoryReleaseConditions);
		
		//衣装切り替えを行うかどうかを見る処理
		SwitchStateDressChangeButton();
	}

	/// <summary>
	/// パートナー確定ボタンの状態を切り替える
	/// </summary>
	private void SwitchStatePartnerDecideButton()
	{
		//認証前選択パートナーがない場合と選択パートナーがある場合で表示を切り替える

		//認証前のパートナーがいない場合
		if (this.defaultSelectedPartnerId == TownPartnerObject.PARTNER_ID_INVALID)
		{
			// No partner set yet: every pick offers "set as partner".
			this.partnerDecideButton.StateIndex = (int)PartnerDecideButtonState.CanDecide;
		}
		else
		{
			if (this.defaultSelectedPartnerId == this.selectedPartnerId)
			{
				//認証前のパートナーと選択中のパートナーが同じ場合、外す選択肢を出す
				this.partnerDecideButton.StateIndex = (int)PartnerDecideButtonState.CanRemove;
			}
			else{
				//認証前のパートナーと選択中のパートナーが違う場合、パートナーにする選択肢を出す
				this.partnerDecideButton.StateIndex = (int)PartnerDecideButtonState.CanDecide;
			}
		}
	}

	/// <summary>
	/// 着せ替え選択ボタンの状態を切り替える
	/// </summary>
	private void SwitchStateDressChangeButton()
	{
		//着替えを持ってない場合解放前扱いにする
		PartnerInformation information = null;
		// If the selected partner's data is not found, the button is left enabled in its IsChange
		// state.
		if (FindParnerInformationByPartnerId(selectedPartnerId, out information) != true)
		{
			this.dressChangeButton.StateIndex = (int)DressChangeButtonState.IsChange;
			dressChangeButton.IsEnabled = true;
			return;
		}

		// True when the partner has at least one non-default dress whose state equals GetCheck.
		// With only the default dress, the button is disabled in its NotChange state.
		bool hasIsDefaultDress = information.ReceivedData.DressConditions.Any(dress => dress.Key != TownPartnerObject.DRESS_ID_DEFAULT && dress.Value == (int)HttpConnectionTownContents.ConnectionPartnerLayer.ReceivedPartnerData.DressState.GetCheck);

		if (hasIsDefaultDress != true)
		{
			this.dressChangeButton.StateIndex = (int)DressChangeButtonState.NotChange;
			dressChangeButton.IsEnabled = false;
		}
		else
		{
			this.dressChangeButton.StateIndex = (int)DressChangeButtonState.IsChange;
			dressChangeButton.IsEnabled = true;
		}
	}

	/// <summary>
	/// ストーリーボタンの切り替え
	/// </summary>
	/// <param name="i_storyLv">解放済みのストーリーレベル</param>
	/// <param name="i_storyReleaseConditions">ストーリー解放条件</param>
	private void SwitchStateStoryButtons(int i_storyLv, List<int> i_storyReleaseConditions)
	{
		//解放済みのボタンを明るく使用状態に設定上に有効化する
		int openNum = Math.Min(Math.Max(i_storyLv + 1, 0), this.storyButtonList.Count);
		// Clamps storyLv+1 to the button count: with 4 buttons, level 1 opens 2, level −1 opens 0,
		// and level 10 opens 4.
		for (int i = 0; i < openNum; i++)
		{
			NGUIMultipleStateButton button = this.storyButtonList[i];
			button.StateIndex = (int)StoryButtonState.Open;
			button.IsEnabled = true;
		}
		//未解放のボタンを暗く使用不可状態に下限上に無効化する
		for (int i = openNum; i < this.storyButtonList.Count; i++)
		{
			NGUIMultipleStateButton button = this.storyButtonList[i];
			// A locked button shows its affection threshold when one exists for its index;
			// otherwise it gets its default closed text back.
			if(i_storyReleaseConditions != null && i < i_storyReleaseConditions.Count)
			{
				int conditionValue = i_storyReleaseConditions[i];
				button.SetStateText((int)StoryButtonState.Close, "好感度" + conditionValue + "で解放");
			}else
			{
				button.ResetToDefaultStateText((int)StoryButtonState.Close);
			}

			button.StateIndex = (int)StoryButtonState.Close;
			button.IsEnabled = false;
		}
	}

	/// <summary>
	/// ストーリーボタンの全て未解放設定に切り替える
	/// </summary>
	private void SwitchStateStoryButtonsAllClose()
	{
		// Level −1 gives openNum 0, so every button is closed and shows its default text because
		// no conditions are passed.
		this.SwitchStateStoryButtons(-1, null);
	}

	/// <summary>
	/// パートナーのキーから所有情報のキャッシュを返す
	/// </summary>
	/// <param name="i_partnerId">キー</param>
	/// <param name="o_partnerInformation">所有情報のキャッシュ</param>
	/// <returns>true:取得成功false:取得失敗</returns>
	private bool FindParnerInformationByPartnerId(int i_partnerId, out PartnerInformation o_partnerInformation)
	{
		o_partnerInformation = null;
		// The invalid id and an empty dictionary both return false without searching.
		if (i_partnerId == TownPartnerObject.PARTNER_ID_INVALID) { return false; }
		if (partnerInformationDictionary.Count <= 0) { return false; }
		
		// Linear search over the cached values. The first entry with a matching partner id wins.
		o_partnerInformation = this.partnerInformationDictionary.Values.ToList().Find(x => x.ReceivedData.PartnerId == i_partnerId);

		if(o_partnerInformation == null) { return false; }

		return true;
	}

	/// <summary>
	/// パートナーキーで項目内のインデックスを検索する
	/// </summary>
	/// <param name="i_partnerId">パートナーID</param>
	/// <param name="o_index">項目内のインデックス</param>
	/// <returns>true:取得成功false:取得失敗</returns>
	private bool FindItemIndexByPartnerId(int i_partnerId, out int o_index)
	{
		// Returns false and −1 when the partner is unknown.
		o_index = -1;

		//キーの存在検索
		PartnerInformation partnerInformation = null;
		if(this.FindParnerInformationByPartnerId(i_partnerId, out partnerInformation) != true) { return false; }

		//値の検索(同じ内容のデータセットが複数あると最初のが選択されて意図しない画面になるので注意)
		o_index = this.partnerInformationDictionary.Values.ToList().FindIndex(x => x == partnerInformation);

		if(o_index == -1) { return false; }
		
		return true;
	}

	/// <summary>
	/// パートナーキーで項目内の該当オブジェクトを検索する
	/// </summary>
	/// <param name="i_partnerId">パートナーID</param>
	/// <param name="o_itemObject">項目内のオブジェクト</param>
	/// <returns>true:取得成功false:取得失敗</returns>
	private bool FindItemObjectByPartnerId(int i_partnerId, out GameObject o_itemObject)
	{
		o_itemObject = null;

		//キーが項目内に無い場合は何もしない
		int foundIndex = -1;
		// Reuses the value-order index. Keys and Values of one dictionary enumerate in the same
		// order, so the key at that index is the icon of that entry.
		if (this.FindItemIndexByPartnerId(i_partnerId, out foundIndex) != true) { return false; }
		
		//該当オブジェクトを返す
		o_itemObject = this.partnerInformationDictionary.Keys.ToList()[foundIndex];
		if(o_itemObject == null) { return false; }

		return true;
	}
	
	/// <summary>
	/// 指定した遷移レイヤー同士の遷移を行う
	/// </summary>
	/// <param name="transformer"></param>
	/// <param name="moveState"></param>
	private void StartChangeTransformer(BezierTransformer transformer, ScreenTransformerState moveState, System.Action action = null)
	{
		// Sets the target state first, so that StartTransform animates toward it. The optional
		// action goes to that transformer's StartTransform.
		ChangeScreenTransformer(transformer, moveState);
		transformer.StartTransform(action);
	}

	/// <summary>
	/// 着せ替えボタンを押した場合
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonDressChange(GameObject i_buttonObject)
	{
		// Activates the dress screen before it slides in, then slides the main screen out to the
		// right.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		//処理確認
		dressTransformer.gameObject.SetActivateSafety(true);

	   //画面の切り替え
		StartChangeTransformer(this.transformer, ScreenTransformerState.ScreenOutToRight, null);

	   // Runs through the dress transformer's StartTransform. It fills the dress list and then
	   // hides the main screen.
	   System.Action action = 
			() =>
			{
				//選択画面の切り替え
				SetClohesChangeScreenInformation();

				this.transformer.gameObject.SetActivateSafety(false);
			};
	   
		//着せ替え画面の切り替え
		StartChangeTransformer(this.dressTransformer, ScreenTransformerState.ScreenInFromRight, action);
	}

	/// <summary>
	/// 着せ替えしないボタンを押した場合
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonNotDressChange(GameObject i_buttonObject)
	{
	}

	/// <summary>
	/// 着せ替え画面からメイン画面に戻るボタンの処理
	/// </summary>
	private void OnPushButtonReturnMain()
	{
		// Clears the dress icons first, so that the next visit rebuilds the list from current
		// data.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		//着せ替えのアイコンを削除する処理
		ResetDressScreen();
		//着せ替え画面からメイン画面に戻る処理
		StartDressChangeTransform();
	}

	/// <summary>
	/// 着せ替え画面からメイン画面に戻る処理
	/// </summary>
	private void StartDressChangeTransform()
	{
		// Reactivates the main screen before it slides in. The dress screen is deactivated through
		// the action handed to the main transformer.
		this.transformer.gameObject.SetActivateSafety(true);
		
		StartChangeTransformer(this.dressTransformer, ScreenTransformerState.ScreenOutToRight, null);

		System.Action action =
			() =>
			{
				this.dressTransformer.gameObject.SetActivateSafety(false);
			};
		
		StartChangeTransformer(this.transformer, ScreenTransformerState.ScreenInFromRight, action);
	}

	/// <summary>
	/// 着せ替え選択画面の初期化処理
	/// </summary>
	private void SetClohesChangeScreenInformation()
	{
		//パートナーアイコンレイヤー側の情報を参照する
		GameObject partnerObject = null;
		// Needs the selected partner's icon to exist. Without it the dress list stays empty.
		if (this.FindItemObjectByPartnerId(this.selectedPartnerId, out partnerObject) != true)
        {
			return;
        }

		//パートナーアイコン情報を取得する
		PartnerInformation partnerInfo = null;
		if(!this.partnerInformationDictionary.TryGetValue(partnerObject, out partnerInfo))
        {
			return;
        }

		//パートナー情報を取得する
		PartnerInformation playableInfo = null;
		// A second lookup by id returns the same cached entry. Its DressConditions decide which
		// dress icons are built.
		if (this.FindParnerInformationByPartnerId(this.selectedPartnerId, out playableInfo) != true)
		{
			return;
		}

		//基本アイコンは表示させる
		int index = 0;
		//所持分を回してアイコンを作成して追加
		foreach (KeyValuePair<int, int> dress in playableInfo.ReceivedData.DressConditions)
		{
			GameObject insertObject = null;
			//押された衣装のアトラスを探して設定する
			if (dress.Key == TownPartnerObject.DRESS_ID_DEFAULT)
			{
				//仮型のデータを作成して渡す

				TownPartnerAssetDataBank.DressAtlas dressAtlas = new TownPartnerAssetDataBank.DressAtlas(0, "私服", partnerInfo.Databank.Atlas , partnerInfo.Databank.PositionX );
				insertObject = this.AddDressIcon(playableInfo.Databank.GetIconNameForOldVersion(0), dressAtlas, playableInfo.Databank);
			}else
			{
				//衣装を検索して追加する
				TownPartnerAssetDataBank.DressAtlas dressAtlas = partnerInfo.Databank.DressesAtlas.Find(dressMaster => dressMaster.DressKey == dress.Key);
				if(dressAtlas != null)
				{
					insertObject = this.AddDressIcon(playableInfo.Databank.GetIconNameForOldVersion(0), dressAtlas, playableInfo.Databank);
				}
			}

			//今現在の着ている着替えを選択状態にして色づけする処理
			if(dress.Key == selectedDressId)
			{
				// Preselects the currently worn dress, which sets the preview and selectedDressId
				// just as a tap would.
				this.OnPushDressSelectIcon(insertObject, index);

				ChangeSelectedDressMark(insertObject, true);
			}
			else
			{
				ChangeSelectedDressMark(insertObject, false);
			}

			index++;
		}
	}

	/// <summary>
	/// 衣装選択アイコンを追加するコールバック
	/// </summary>
	/// <param name="i_spriteName">アイコン画像の名前</param>
	/// <param name="i_dressAtlasDatabank">項目内のオブジェクト</param>
	/// <param name="i_databank">new画像に必要データ</param>
	private GameObject AddDressIcon(string i_spriteName,  TownPartnerAssetDataBank.DressAtlas i_dressAtlasDatabank, TownPartnerAssetDataBank i_databank)
	{
		
		// Each dress icon is built like a partner icon but from the dress's own atlas, and its
		// label shows the dress name.
		GameObject dressIconObject = (UnityEngine.Object.Instantiate(this.dressIconPrefabResource) as GameObject);
		PartnerIcon partnerIcon = dressIconObject.GetComponent<PartnerIcon>();

		Color imageColor1 = i_databank.MyImageColor.GradationColor_0;
		Color imageColor2 = i_databank.MyImageColor.GradationColor_1;
		//不具合対応により従来型の画像名を使用できるように
		partnerIcon.MakeIcon(i_spriteName, i_dressAtlasDatabank.Atlas, i_databank.IconOffset,  imageColor1, imageColor2);
		
		//衣装の名前を最下部に表示する処理へ
		UILabel dressName = dressIconObject.FindChildObject("DressName").GetComponent<UILabel>();
		dressName.text = i_dressAtlasDatabank.DressName;

		this.dressItemSelector.AddItem(
			dressIconObject,
			item =>
			{
				Destroy(item.GetComponent<UIPanel>());
			}
		);

		// The icon is registered so that a tap can find the dress key and atlas.
		this.dressAtlasDatabankDictionary.Add(dressIconObject, i_dressAtlasDatabank);
		
		return dressIconObject;
	}

	/// <summary>
	/// 衣装変更アイコンを押した時の処理
	/// </summary>
	/// <param name="i_item">押されたアイコンのオブジェクト</param>
	/// <param name="i_selectedIndex">押されたアイコンのインデックス</param>
	private void OnPushDressSelectIcon(GameObject i_item, int i_selectedIndex)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		//選択したアイテムに関連づいた衣装アトラスを特定して割り当て
		PartnerInformation information = null;
		if(!this.FindParnerInformationByPartnerId(this.selectedPartnerId, out information))
		{
			return;
		}

		//パートナーアイコン情報から一致するアトラスを選択
		UIAtlas atlas = null;
		// Taps on icons not in the dress map are ignored.
		if(!this.dressAtlasDatabankDictionary.ContainsKey(i_item))
		{
			return;
		}

		atlas = this.dressAtlasDatabankDictionary[i_item].Atlas;

		// The preview uses the partner's portrait sprite name with the tapped dress's atlas, so a
		// dress is shown by swapping atlases.
		UtilityNGUI.ApplySprite(this.dressPreviewSprite, information.Databank.GetPortraitNameForOldVersion(0), true, atlas);

		this.selectedDressId = this.dressAtlasDatabankDictionary[i_item].DressKey;

	}
	
	/// <summary>
	/// 衣装決定ボタンの処理
	/// </summary>
	/// <param name="i_buttonObject"></param>
	private void OnPushButtonDecideDress(GameObject i_buttonObject)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		
	   //選択衣装を確定
		if (selectedDressId == decidedDressId)
		{
			//選択中の場合
			Dialog.start(this.gameObject, LAYER_DEPTH, Dialog.STYLE.OK, "選択中の衣装です。", string.Empty);
			return;
		}
		HttpConnectionTownContents.ConnectionChangePartnerDress connection = new HttpConnectionTownContents.ConnectionChangePartnerDress();
		HttpConnectionTownContents.ConnectionChangePartnerDress.SendParameter sendParameter = new HttpConnectionTownContents.ConnectionChangePartnerDress.SendParameter();

		PartnerInformation information = null;
		// Looked up before the request, so the callback updates the entry that was selected when
		// the request was sent.
		this.FindParnerInformationByPartnerId(this.selectedPartnerId, out information);

		sendParameter.partnerId = this.selectedPartnerId;
		sendParameter.dressId = this.selectedDressId;
		connection.initSendData(sendParameter);
		
		LayerConnection.ConnectionStart(connection,
			i_connection =>
		{
			HttpConnectionTownContents.ConnectionChangePartnerDress cntn = i_connection as HttpConnectionTownContents.ConnectionChangePartnerDress;
			// On success the confirmed dress and the cached dress id are both set to the previewed
			// dress, so the close refresh and later icon rebuilds use it.
			decidedDressId = this.selectedDressId;
			this.requiredRefresh = true;
			// decidedPartnerId takes the current partner, so the close refresh targets that
			// partner.
			sendParameter.partnerId = decidedPartnerId = defaultSelectedPartnerId;
			information.ReceivedData.DressId = this.selectedDressId;
			
			// The dialog's handler is OnPushButtonReturnMain, so dismissing it clears the dress
			// list and returns to the main screen.
			Dialog.start(this.gameObject, 
				LAYER_DEPTH, 
				Dialog.STYLE.OK,
				"パートナー衣装を変更しました。",
				new System.Action(this.OnPushButtonReturnMain).Method.Name,
				this.gameObject);

			//立ち絵・アイコンの切り替え
			ChangePartnerPartnerIcon();

		});
	}

	/// <summary>
	/// 着替え変更画面の初期化処理作成
	/// </summary>
	private void ResetDressScreen()
	{
		// Clears the dress selector's items and the preview atlas before the list is rebuilt on
		// the next visit.
		dressItemSelector.RemoveAllItems(true, false);
		dressPreviewSprite.atlas = null;
	}

	/// <summary>
	/// パートナー立ち絵とアイコンの切り替えの処理
	/// </summary>
	private void ChangePartnerPartnerIcon()
	{
		//パートナーの特定
		PartnerInformation partnerInformation = null;
		if(this.FindParnerInformationByPartnerId(this.selectedPartnerId, out partnerInformation) != true)
        {
			return;
        }

		GameObject partnerObject = null;
		if(this.FindItemObjectByPartnerId(this.selectedPartnerId, out partnerObject) != true)
        {
			return;
        }

		PartnerIcon partnerIcon = partnerObject.GetComponent<PartnerIcon>();

		String spriteName = partnerInformation.Databank.GetIconNameForOldVersion(0);
		// The icon is rebuilt from decidedDressId, so it shows the dress the server just accepted.
		UIAtlas atlas = partnerInformation.Databank.GetNowDressAtlas(this.decidedDressId);
		Vector2 vec = partnerInformation.Databank.IconOffset;
		Color imageColor1 = partnerInformation.Databank.MyImageColor.GradationColor_0;
		Color imageColor2 = partnerInformation.Databank.MyImageColor.GradationColor_1;

		partnerIcon.MakeIcon(spriteName, atlas, vec,  imageColor1, imageColor2);
		// Updates the profile frame's portrait with the rebuilt icon as well.
		this.framePartnerProfile.ApplyToIcon(partnerIcon, vec, partnerInformation.Databank.MyImageColor);
	}

	#endregion
}
