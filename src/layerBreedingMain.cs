/*
 * Drives the main breeding screen. Awake builds the brood mare, foal, stallion and decide-button
 * panels, and Start adds them to the scroll view and requests the screen data for the selected
 * brood mare. Choosing or aiming at a stallion sends an aiming request, triggered either by the
 * stallion panel's events or by the focus status in the scene's shared data. Its reply fills the
 * stallion and foal panels and enables the decide button. Deciding passes through confirmation,
 * count-recovery and ability-inheritance dialogs whose callbacks are named by string, then sends
 * the combine request. That reply clones both horse models into DataManager and switches to the
 * breeding effect scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class layerBreedingMain : layerBreedingBase
{
	private	GameObject				breedingBroodMareObject;
	private	GameObject				breedingChildObject;
	private	GameObject				breedingStallionObject;
	private	GameObject				breedingDecideButtonObject;

	// BreedingStallionのイベント通知
	private	Action					stallionSelectFinishedEventHandler;		//!< 種牡馬選択終了
	/// <summary>
	/// Set to null when an aiming reply reports no available stallion, which drops every subscriber
	/// added through OnFinishedStallionAimingEvent.
	/// </summary>
	private	Action					stallionAimingFinishedEventHandler;		//!< 種牡馬狙い終了
	
	// 種付けしますかのダイアログのイベント通知
	private Action					breedingDecideFinishedEventHandler;		//!< 種付け決定(種付け確定UI押下)

	/// <summary>
	/// Holds which side's ability the combine request inherits. It is set from the yellow-plated
	/// abilities or from the inheritance dialog, and OnPushDecideDialogButton sends it as an int.
	/// As a field, it keeps its value between decisions.
	/// </summary>
	private DialogAbilityInherit.BUTTON	spAbilityInherit;

	/// <summary>
	/// 種牡馬情報取得
	/// </summary>
	/// <remarks>
	/// 種牡馬選択時のイベント通知を欲しい場合に利用するラッパー。\n
	/// サブスクライブは OnFinishedStallionSelectEvent で行います。
	/// </remarks>
	/// <see cref="OnFinishedStallionSelectEvent"/>
	/// <see cref="OnStallionSelectEvent"/>
	public	event	Action		OnFinishedStallionSelectEvent
	{
		add		{ stallionSelectFinishedEventHandler	+= value; }
		remove	{ stallionSelectFinishedEventHandler	-= value; }
	}

	/// <summary>
	/// 種牡馬狙った結果通知
	/// </summary>
	/// <remarks>
	/// 種牡馬狙い時のイベント通知を欲しい場合に利用するラッパー。\n
	/// サブスクライブは OnFinishedStallionAimingEvent で行います。
	/// </remarks>
	/// <see cref="OnFinishedStallionAimingEvent"/>
	/// <see cref="OnStallionAimingEvent"/>
	public	event	Action		OnFinishedStallionAimingEvent
	{
		add		{ stallionAimingFinishedEventHandler	+= value; }
		remove	{ stallionAimingFinishedEventHandler	-= value; }
	}

	/// <summary>
	/// 種付けが確定した時の通知
	/// </summary>
	/// <remarks>
	/// 種付ける確定時のイベント通知を欲しい場合に利用するラッパー。\n
	/// サブスクライブは OnFinishedDecideBreedingEvent で行います。
	/// </remarks>
	/// <see cref="OnFinishedDecideBreedingEvent"/>
	/// <see cref="OnDecidedEvent"/>
	public	event	Action		OnFinishedDecideBreedingEvent
	{
		add		{ breedingDecideFinishedEventHandler	+= value; }
		remove	{ breedingDecideFinishedEventHandler	-= value; }
	}


	/// <summary>
	/// 繁殖牝馬情報
	/// </summary>
	public	BreedingBroodMare		GetComponentBreedingBroodMare
	{
		get	{ return breedingBroodMareObject.GetComponent<BreedingBroodMare>(); }
	}

	/// <summary>
	/// 仔馬情報
	/// </summary>
	public	BreedingChild			GetComponentBreedingChild
	{
		get	{ return breedingChildObject.GetComponent<BreedingChild>(); }
	}

	/// <summary>
	/// 種牡馬情報
	/// </summary>
	public	BreedingStallion		GetComponentBreedingStallion
	{
		get	{ return breedingStallionObject.GetComponent<BreedingStallion>(); }
	}

	public	GameObject				BreedingBroodMareObject
	{
		get {return breedingBroodMareObject;}
	}

	public	GameObject				BreedingChildObject
	{
		get { return breedingChildObject;	}
	}

	public	GameObject				BreedingStallionObject
	{
		get { return breedingStallionObject;	}
	}

	public	GameObject				BreedingDecideButtonObject
	{
		get { return breedingDecideButtonObject;	}
	}

	/// <summary>
	/// Write-only, with no getter, so code that needs the current state derives it instead, as
	/// EnableAllButtons does from selectedStallionStatus.
	/// </summary>
	public	bool					DecideButtonEnabled
	{
		set {UtilityNGUI.EnableUIButton( breedingDecideButtonObject, value, false );}
	}

	/// <summary>
	/// Checked together with the AUTO_BREED_COMMENT preference in ShowBreedComment; true suppresses
	/// the foal comment regardless of the preference.
	/// </summary>
	public	bool HideBreedComment {
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();
		
		// All four panels start at the origin under the top anchor; their screen order comes from
		// the AddItem calls in Start.
		breedingBroodMareObject = UtilityFunction.createPrefab( "prefabs/Layout/Breeding/Main/BreedingBroodMare",  anchorUpObject, Vector3.zero );
		breedingChildObject		= UtilityFunction.createPrefab( "prefabs/Layout/Breeding/Main/BreedingChild",	   anchorUpObject, Vector3.zero );
		breedingStallionObject	= UtilityFunction.createPrefab( "prefabs/Layout/Breeding/Main/BreedingStallion",    anchorUpObject, Vector3.zero );
		breedingDecideButtonObject = UtilityFunction.createPrefab( "prefabs/Layout/Breeding/Main/BreedingDecideButton", anchorUpObject, Vector3.zero );

		// Wires the stallion panel buttons: select opens the selection layer, leave triggers an
		// aiming request, and reset clears the chosen stallion. OnDestroy removes the same three
		// handlers.
		GetComponentBreedingStallion.OnPushButtonStallionSelectEvent+= OnStallionSelectEvent;
		GetComponentBreedingStallion.OnPushButtonStallionLeaveEvent	+= OnStallionAimingEvent;
		GetComponentBreedingStallion.OnPushButtonStallionResetEvent	+= ResetSelectedStallion;

		// The decide button sends the OnDecidedEvent message to this object on click, so that
		// method's name must not change.
		UtilityNGUI.SetButtonMessageEvent( breedingDecideButtonObject, gameObject, "OnDecidedEvent", UIButtonMessage.Trigger.OnClick );
	}

	protected virtual void Start()
	{
		base.Start();
				
		uiScrollView.AddItem( breedingBroodMareObject,     true );
		uiScrollView.AddItem( breedingChildObject,         true );
		uiScrollView.AddItem( breedingStallionObject,      true );
		uiScrollView.AddItem( breedingDecideButtonObject, true );

		// The decide button stays disabled until an aiming reply or a shared stallion status
		// supplies a stallion.
		DecideButtonEnabled = false;

		// 種付けメイン画面情報

		HttpConnectionBreedingMain connectionMain = new HttpConnectionBreedingMain();

		connectionMain.initSendData( BreedingShareData.selectedBroodMareId );

		HttpConnection.CallBack callBack = new HttpConnection.CallBack( OnReceiveMainData );

		LayerConnection.ConnectionStart( connectionMain, callBack );
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		GetComponentBreedingStallion.OnPushButtonStallionSelectEvent-= OnStallionSelectEvent;
		GetComponentBreedingStallion.OnPushButtonStallionLeaveEvent	-= OnStallionAimingEvent;
		GetComponentBreedingStallion.OnPushButtonStallionResetEvent	-= ResetSelectedStallion;
	}
	
	private	void OnReceiveMainData( HttpConnectionScriptBase script )
	{
		HttpConnectionBreedingMain scriptData = (HttpConnectionBreedingMain)script;

		BreedingBroodMare breedingBroodMare = GetComponentBreedingBroodMare;
		// ApplyStatus takes the mare data by ref. The status read back is stored in the shared
		// data, so FocusUpdate and the combine request can use it without another request.
		breedingBroodMare.ApplyStatus( ref scriptData.broodmareData );

		// 繁殖牝馬のステータスデータを保存
		BreedingShareData.selectedBroodMareStatus = breedingBroodMare.GetStatus();
		BreedingShareData.broodMareExtraData = breedingBroodMare.BroodMareExtraData;

		// 子供の時の☆増え演出データ
		GetComponentBreedingChild.eventButtonFlag = scriptData.eventEffectFlag;

		// 種付選択画面のキャッシュ件数更新
		SingletonMonoBehaviour<DataManager>.Instance.cacheDataManagerData.maxSaveDataNum_Breeding = scriptData.breedingSelectPageCacheMaxNum;

		BreedingScene.ApplyRenewalTutorial( scriptData.renewalTutorialStepList );
	}

	// 種付け回復書使用
	private	void UseBreedingCountUpItem()
	{
		// アイテム情報
		HttpConnectionBreedingGetItemInfo conn = new HttpConnectionBreedingGetItemInfo();
		// 種付け回復書[100110]
		conn.initSendData(100110);
			
		// 受信後のコールバック関数設定
		HttpConnection.CallBack callBack = new HttpConnection.CallBack(OnReceiveBreedingItemData);
		// Fetches name and shop information for the fixed item id above; OnReceiveBreedingItemData
		// builds the use-or-buy dialog from the reply.
		LayerConnection.ConnectionStart( conn, callBack );
	}

	private void OnReceiveBreedingItemData( HttpConnectionScriptBase script )
	{
		HttpConnectionBreedingGetItemInfo conn = (HttpConnectionBreedingGetItemInfo)script;
		
		BreedingStallion breedingStallion = GetComponentBreedingStallion;

		string horseName = breedingStallion.GetStatus().name;

		Hashtable data = conn.ItemInfo();

		string itemName = data["name"].ToString();

		string errorMessage = string.Format("種牡馬の種付回数がありません。\n「{0}」を「{1}」に\n使用しますか？",itemName,horseName);
		
		string exString = string.Format("{0}を購入する",itemName);

		// An empty shop_url picks the two-button OK/NG style, and any other value adds a buy
		// button. Both styles route presses to OnPushBreedingItemButton.
		if( string.IsNullOrEmpty( data["shop_url"].ToString() ) ){
			//標準のダイアログ
			DialogItemUseOrShop.start( gameObject, -300, data, errorMessage , "OnPushBreedingItemButton", DialogItemUseOrShop.STYLE.OK_NG , exString );
			
		}else{
			
			//購入ボタンが3つ並ぶダイアログ
			DialogItemUseOrShop.start( gameObject, -300, data, errorMessage , "OnPushBreedingItemButton", DialogItemUseOrShop.STYLE.OK_NG_BUY ,exString );
		}
	}


	/// <summary>
	/// 種付けの情報取得
	/// </summary>
	/// <remarks>
	/// 種牡馬選択時とか種牡馬狙い時とかが対象になる
	/// </remarks>
	private	void OnReceiveAimingData( HttpConnectionScriptBase script )
	{
		HttpConnectionBreedingAiming	breedAiming = (HttpConnectionBreedingAiming)script;

		BreedingStallion breedingStallion = GetComponentBreedingStallion;

		BreedingChild breedingChild = GetComponentBreedingChild;
		
		// With no stallion to aim at, the panel and shared stallion state are reset, aiming
		// subscribers are dropped, and an OK dialog is shown instead of filling the foal panel.
		if( breedAiming.horseExistFlag == false )
		{
			ResetSelectedStallion();

			stallionAimingFinishedEventHandler = null;

			Dialog.start( gameObject, -200, Dialog.STYLE.OK, "種付可能な種牡馬がいません。", string.Empty, gameObject );

			return;
		}
		
		// 種牡馬のステータスデータを取得
		breedingStallion.ApplyStatus( ref breedAiming.sireData );
		// The shared stallion status must be set before the foal panel is filled, since the
		// ApplyStatus call below reads it back from the shared data alongside the mare status from
		// OnReceiveMainData.
		BreedingShareData.selectedStallionStatus = breedingStallion.GetStatus();
				
		
		breedingChild.ApplyStatus( BreedingShareData.selectedBroodMareStatus, BreedingShareData.selectedStallionStatus, JsonUtility.getByJsonToJSONObject( breedAiming.sireData, "breed_data" ) );
		
		
		// The foal's breed effect data is kept so FocusUpdate can rebuild the foal panel later
		// without asking the server again.
		BreedingShareData.breedEffectData = breedingChild.GetComponentBreedEffectVisualizer.BreedData;

		DecideButtonEnabled = true;

		// Marks this choice as made by aiming; ResetSelectedStallion clears it, and the combine
		// request sends it as 1 or 0.
		BreedingShareData.whetherLeaveBreeding = true;
		
		ShowBreedComment();

		// 通知先がある場合実行する
		if( stallionAimingFinishedEventHandler != null )
		{
			stallionAimingFinishedEventHandler();
		}
	}

	/// <summary>
	/// シーン間で引き継ぐための馬モデルを複製する
	/// </summary>
	/// <param name="i_originModelObject">複製元のモデルオブジェクト。</param>
	/// <param name="i_newName">複製先の馬モデルオブジェクト名。</param>
	/// <return>新しい馬モデルオブジェクトのリファレンス。</return>
	private	GameObject	CloneHorseModelToCutScene( GameObject i_originModelObject, string i_newName )
	{
		// The clone is made at the world origin with no rotation and unit scale;
		// LayerBreedingEffect then sets its pose and scale.
		GameObject newObject = (GameObject)GameObject.Instantiate( i_originModelObject, Vector3.zero, Quaternion.identity );

		newObject.transform.localScale = Vector3.one;

		newObject.name = i_newName;

		// 種付シーンまでは表示しない
		newObject.SetActive( false );

		return newObject;
	}

	/// <summary>
	/// 仔馬のコメントを表示する。
	/// </summary>
	/// <remarks>
	/// 仕様
	///  ・親から仔馬への遷移時に表示する
	///  ・仔馬から親への遷移時には消す
	///  ・種牡馬の狙い時に表示する
	///  ・種牡馬の選択時には何もしない
	/// ただしオプション設定でコメント表示抑止可能
	/// </remarks>
	private	void ShowBreedComment()
	{
		// オプションの種付けコメントを表示するかどうか取得(0 のとき表示する、それ以外表示しない)
		int autoBreedComment = PreviewLabs.PlayerPrefs.GetInt("AUTO_BREED_COMMENT", 0);

		// The preference defaults to 0 when unset, so the comment shows unless the player turned
		// it off or HideBreedComment is true.
		if( autoBreedComment == 0 && HideBreedComment == false )
		{
			GetComponentBreedingChild.ShowBreedComment();
		}
	}

	// 自分が表示される時
	public	override	void onFocus()
	{
		// 非アクティブ状態なら
		if( gameObject.activeSelf == false )
		{
			// 表示オブジェクトをアクティブにする
			gameObject.SetActive(true);
		}

		// NO_CHANGE keeps the screen as it is, SHARE rebuilds the panels from the shared data, and
		// REFRESH asks the server again through the aiming request, which sends the current
		// stallion id or 0.
		switch( BreedingShareData.layerMainFocusParameter.status )
		{
		case SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_NO_CHANGE : 
			break;
		case SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_SHARE		: 
			FocusUpdate();
            break;
		case SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH	: 
			OnStallionAimingEvent(); 
			break;
		default:break;
		}

		base.isReadyFocus = true;
	}

	// 自分がUnfocusされた時(別の画面に遷移することが決まっている状態)
	public	override	void onUnfocus()
	{
		base.onUnfocus();
		
		gameObject.SetActive(false);
	}

	private	void FocusUpdate()
	{
		HorseStatusVisualizer.StatusData	broodMareStatus = BreedingShareData.selectedBroodMareStatus;	// 種を付ける母親
		HorseStatusVisualizer.StatusData	stallionStatus  = BreedingShareData.selectedStallionStatus;		// 種付け依頼した種牡馬
		
		// A null stallion status means nothing is chosen, so only the decide button is touched.
		// Otherwise both panels are rebuilt and the select subscribers are notified.
		if( stallionStatus != null )
		{
			GetComponentBreedingStallion.ApplyStatus		( stallionStatus );
			GetComponentBreedingChild.ApplyStatus			( broodMareStatus, stallionStatus, BreedingShareData.breedEffectData );

			DecideButtonEnabled = true;
			
			// 通知先がある場合実行する
			if( stallionSelectFinishedEventHandler != null )
			{
				stallionSelectFinishedEventHandler();
			}
		}
		else
		{
			DecideButtonEnabled = false;
		}
	}

	public	override void		OnFinishedSwitchLayer()
	{
		base.OnFinishedSwitchLayer();

		// 状態に変化がなければコメントは表示しない
		if( BreedingShareData.layerMainFocusParameter.status == SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_NO_CHANGE )
		{
			return;
		}
		
		ShowBreedComment();
	}

	// 全てのボタンを(有効、無効にする)
	public	void EnableAllButtons( bool i_enable )
	{
		GetComponentBreedingBroodMare	.EnableAllButtons( i_enable );
		GetComponentBreedingStallion	.EnableAllButtons( i_enable );
		GetComponentBreedingChild		.EnableAllButtons( i_enable );

		HorseStatusVisualizer.StatusData	stallionStatus = BreedingShareData.selectedStallionStatus;

		// Even when enabling everything, the decide button stays off while no stallion is
		// selected; for example, EnableAllButtons(true) with a null status leaves it disabled.
		DecideButtonEnabled = ( stallionStatus == null ) ? false : i_enable;
	}
	
	// 種牡馬選択ボタン
	private void OnStallionSelectEvent()
	{
		// Moves to the selection layer; returning here goes through onFocus, whose action depends
		// on the focus status set in the shared data.
		BreedingScene.AdvanceLayer( "layerBreedingSelect(Clone)", true );
	}


	// 種牡馬狙うボタン
	private void OnStallionAimingEvent()
	{
		// 種牡馬情報取得
		HttpConnectionBreedingAiming	connection = new HttpConnectionBreedingAiming();

		if( BreedingShareData.selectedStallionStatus == null )
		{
			// 0 is sent as the stallion id when none is selected yet.
			connection.initSendData( BreedingShareData.selectedBroodMareId, 0 );
		}
		else
		{
			connection.initSendData( BreedingShareData.selectedBroodMareId, BreedingShareData.selectedStallionStatus.horseId );
		}

		HttpConnection.CallBack callBack = new HttpConnection.CallBack( OnReceiveAimingData );
		
		LayerConnection.ConnectionStart( connection, callBack );
	}

    // 種付けしますかのダイアログを表示
	private void OnDecidedEvent()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		
		BreedingBroodMare breedingBroodMare = GetComponentBreedingBroodMare;

		BreedingStallion breedingStallion = GetComponentBreedingStallion;
		
		// breedingCount and rarity are strings, and int.Parse throws on text that is not a number.
		// A rarity of "0" selects the item-use path when no breedings remain.
		int  nCnt = int.Parse(breedingStallion.GetStatus().breedingCount);
		bool redCnt = breedingStallion.GetStatus().rarity == 0.ToString();

		if (nCnt > 0)
		{
			string name_column_1 = "「[ff0000]" + breedingBroodMare.GetStatus().name + "[-]」";
			string name_column_2 = "「[0000FF]" + breedingStallion.GetStatus().name + "[-]」";
			
			// Shows the count before and after this breeding, for example 3 ⇒ 2, with the new
			// value in red via the [ff0000]…[-] color tags.
			string message03 = "種付け回数" + nCnt.ToString() + "回 ⇒ [ff0000]" + (nCnt-1).ToString() + "[-]回";
			
			string errorMessage = name_column_1 + "に\n" + name_column_2 + "を\n種付けしますか？\n\n" + message03;
			
			// Confirming leads to OnPushBreedingDecideComfirmDialogButton, which is named here by
			// string.
			Dialog.start( gameObject, -200, Dialog.STYLE.OK_NG, errorMessage, "OnPushBreedingDecideComfirmDialogButton", gameObject );
		}
		else if (redCnt)
		{
			// 種付け回復書を使うかだけ聞く
			UseBreedingCountUpItem();
		}
		else
		{
			string			errorMessage = "種牡馬の種付回数がありません。\n種付回復を行いますか？";
		
			// アイテム購入・使用可能なのでダイアログオープン
			string 		exString = "種付回復券を使う";
			// Offered when the count is 0 or less and rarity is not "0"; OnPushFusionDialogButton
			// handles OK and OTHER.
			DialogAddOther.start( gameObject, -300, errorMessage, exString, "OnPushFusionDialogButton" );	
		}
	}

	public void OnPushFusionDialogButton( DialogAddOther.BUTTON i_button )
	{
		// 共通のサウンド
		SoundManager.playSe(SoundManager.SE.OK);

		if( i_button == DialogAddOther.BUTTON.OK )
		{
			// 一旦共通処理として種付情報を改めて問い合わせる
			BreedingShareData.layerMainFocusParameter.status 	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;
			BreedingShareData.layerSelectFocusParameter.status 	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;

			// Both layers are set to REFRESH before leaving. When this screen regains focus,
			// onFocus re-sends the aiming request and picks up the recovered count.
			int	HorseID = BreedingShareData.selectedStallionStatus.horseId;
			
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName 	= "種付回復";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps 		= "web";
			
			// A non-zero rarity opens the fusion page for this stallion id; rarity 0 opens the
			// item list page for the fixed item id.
			if ( int.Parse(BreedingShareData.selectedStallionStatus.rarity) != 0 )
			{
				SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "fusion/index?base=" + HorseID;
			}
			else
			{
				SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "item/selecthorselist?item_id=" + 100110;
			}
			
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose	= true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack 	= true;
			SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
			// sceneBreeding の pop の処理があるので、pop 先は指定しない
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView", false );
		}
		else if( i_button == DialogAddOther.BUTTON.OTHER )
		{
			// OTHER goes to the item-use flow, the same as the rarity 0 branch of OnDecidedEvent.
			UseBreedingCountUpItem();
		}
	}

	// 種付回復券購入や使用する場合
	private void OnPushBreedingItemButton( DialogItemUseOrShop.BUTTON i_button )
	{
		switch( i_button )
		{
		case DialogItemUseOrShop.BUTTON.OK	:
			// Asks again before using the item; BreedingItemUsed receives the answer.
			Dialog.start( gameObject, -300, Dialog.STYLE.OK_NG, "本当によろしいですか？", "BreedingItemUsed" );
			break;

		case DialogItemUseOrShop.BUTTON.BUY	:	// 購入したのをみて、改めて確認しに来る
			// No request is sent here; only the status changes, so the next onFocus refreshes the
			// aiming data after the purchase.
			BreedingShareData.layerMainFocusParameter.status	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;
			BreedingShareData.layerSelectFocusParameter.status	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;
			break;
		}
	}

	public void BreedingItemUsed( Dialog.BUTTON i_button )
	{
		if( i_button == Dialog.BUTTON.NG ) { return; }

		
		int	horseID = BreedingShareData.selectedStallionStatus.horseId;
		
		// resultType : 結果表示するかどうか 0:結果表示あり 1:結果表示なし
		int resultType = 0;
		HttpConnectionBreedingUseItem connection = new HttpConnectionBreedingUseItem();
		connection.initSendData( horseID, 100110.ToString(), resultType );

		HttpConnection.CallBack callBack = new HttpConnection.CallBack( RecvItemUse );
		LayerConnection.ConnectionStart( connection, callBack );
	}
	private void  RecvItemUse(HttpConnectionScriptBase script)
	{
		// 一旦共通処理として種付情報を改めて問い合わせる
		BreedingShareData.layerMainFocusParameter.status 	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;
		BreedingShareData.layerSelectFocusParameter.status 	= SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH;
		
		HttpConnectionBreedingUseItem conn = (HttpConnectionBreedingUseItem)script;	
		
		// onFocus is given as the dialog's callback name. With both statuses already REFRESH,
		// calling it re-sends the aiming request so the panels show the restored count.
		Dialog.start( gameObject, -300, Dialog.STYLE.OK, "種付け回復を行いました。", "onFocus" );
	}

	// 種付け確認ダイアログのボタン押下時
	private void OnPushBreedingDecideComfirmDialogButton( Dialog.BUTTON i_button )
	{
		// これはやめた
		if( i_button == Dialog.BUTTON.NG ) { return; }

		BreedingStallion breedingStallion = GetComponentBreedingStallion;
		BreedingBroodMare breedingBroodMare = GetComponentBreedingBroodMare;

		// An empty icon type skips the awakening and ability checks and goes straight to the
		// combine request.
		string			awakeIconType = breedingStallion.GetStatus().abilityIconType;

		// アイコンタイプ設定されてなかったら、とりあえず先に進む
		if( string.IsNullOrEmpty( awakeIconType ) )
		{
			OnPushDecideDialogButton( i_button );
			return;
		}
		
		// Icon type 2 triggers the not-yet-awakened warning below; confirming it still proceeds
		// through OnPushDecideDialogButton without an inheritance choice.
		bool			isSparkle = (int.Parse( awakeIconType ) == 2);

		// まだ覚醒していないかどうか
		if( isSparkle )
		{
			string		horseName0 = "「[0000FF]" + breedingStallion.GetStatus().name + "[-]」";
			string		errorMessage = horseName0 + "\nは、まだ覚醒していません。\nアビリティを引き継ぐことが出来ませんが\nよろしいですか？";
			
			Dialog.start( gameObject, -300, Dialog.STYLE.OK_NG, errorMessage, "OnPushDecideDialogButton" );
			
			return;
		}
		
		// Collects yellow-plated abilities keyed by side. Each side is one key, so a count above
		// one means both the sire and the mare contributed. Each match also records its side in
		// spAbilityInherit, and the mare's match takes precedence because it is assigned later.
		Dictionary<DialogAbilityInherit.BUTTON, string>		abilityList = new Dictionary<DialogAbilityInherit.BUTTON, string>();

		// アビリティをきらめかせているかどうか
		foreach( AbilityVisualizer.AbilityInformation ability in breedingStallion.GetStatus().abilityInformationList )
		{
			if( ability.plateColorType == AbilityVisualizer.PlateColorType.Color_Yellow )
			{
				spAbilityInherit	= DialogAbilityInherit.BUTTON.SIRE;

				abilityList.Add( DialogAbilityInherit.BUTTON.SIRE		, ability.name );
			}
		}

		foreach( AbilityVisualizer.AbilityInformation ability in breedingBroodMare.GetStatus().abilityInformationList )
		{
			if( ability.plateColorType == AbilityVisualizer.PlateColorType.Color_Yellow )
			{
				spAbilityInherit	= DialogAbilityInherit.BUTTON.BROODMARE;

				abilityList.Add( DialogAbilityInherit.BUTTON.BROODMARE	, ability.name );
			}
		}

		// きらめいているアビリティが２つ以上なら
		if( 1 < abilityList.Count )
		{
			// アビリティ引き継ぎダイアログ
			GameObject dialog = DialogAbilityInherit.start( gameObject, -300, abilityList );

			DialogAbilityInherit comptDialog = dialog.GetComponent<DialogAbilityInherit>();

			// The dialog's choice arrives in OnPushAbilityInheritDialogButton, which stores it and
			// continues as if OK was pressed.
			comptDialog.OnPushButtonEvent += OnPushAbilityInheritDialogButton;

			return;
		}

		// 引き継ぐ対象がないので、種付実行
		OnPushDecideDialogButton( i_button );
	}
	private	void OnPushAbilityInheritDialogButton( DialogAbilityInherit.BUTTON i_button )
	{
		// CLOSE abandons the breeding without sending anything.
		if( i_button == DialogAbilityInherit.BUTTON.CLOSE ){ return; }

		spAbilityInherit = i_button;

		OnPushDecideDialogButton( Dialog.BUTTON.OK );
	}
	
	// 種付の結果
	private void OnPushDecideDialogButton( Dialog.BUTTON i_button )
	{
		if( i_button == Dialog.BUTTON.OK )
		{
			int	motherID	= BreedingShareData.selectedBroodMareStatus.horseId;
			int sireID		= BreedingShareData.selectedStallionStatus.horseId;
			
			// 種付実行リクエスト送信
			HttpConnectionBreedingCombine		connection = new HttpConnectionBreedingCombine();

			// The ability side is sent as its enum value, and whetherLeaveBreeding is sent as 1
			// for a stallion set by an aiming reply and 0 otherwise.
			connection.initSendData( motherID, sireID, (int)spAbilityInherit, BreedingShareData.whetherLeaveBreeding ? 1 : 0 );
			
			HttpConnection.CallBack callBack = new HttpConnection.CallBack( OnReceiveCombileResult );

			LayerConnection.ConnectionStart( connection, callBack );
		}
	}

	// 種付の結果を表示処理…というか演出処理への切り替え
	private void OnReceiveCombileResult( HttpConnectionScriptBase script )
	{
		// 画面が隠れている間にシーン遷移処理が動いてしまうのを防ぐため
		EnableAllButtons(false);

		// 通知先がある場合実行する
		if( breedingDecideFinishedEventHandler != null )
		{
			// Subscribers run before the models are cloned and the scene changes.
			breedingDecideFinishedEventHandler();
		}
		
		BreedingBroodMare breedingBroodMare = GetComponentBreedingBroodMare;

		BreedingStallion breedingStallion = GetComponentBreedingStallion;

		// Both models are cloned inactive and stored in DataManager's cut-scene info, where
		// LayerBreedingEffect's Awake picks them up and poses them.
		GameObject broodMareObj = CloneHorseModelToCutScene( breedingBroodMare.HorseModelObject, "BroodMareModel" );
		GameObject stallionObj  = CloneHorseModelToCutScene( breedingStallion.HorseModelObject, "StallionModel" );

		SingletonMonoBehaviour<DataManager>.Instance.breedingCutSceneInfo.broodMareModelObject = broodMareObj;
		SingletonMonoBehaviour<DataManager>.Instance.breedingCutSceneInfo.stallionModelObject = stallionObj;
		
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush( "sceneBreedingEffect", false, true, false );
	}

	// 狙っている種馬をリセットする
	private void ResetSelectedStallion()
	{
		BreedingStallion	breedingSatallion	= GetComponentBreedingStallion;
		BreedingChild		breedingChild		= GetComponentBreedingChild;

		// Clears the panel and every piece of shared stallion data together, so FocusUpdate and
		// EnableAllButtons see no stallion and keep the decide button off.
		breedingSatallion.ResetStatus();

		BreedingShareData.selectedStallionStatus = null;

		breedingChild.ResetStatus();

		BreedingShareData.breedEffectData = null;

		DecideButtonEnabled = false;

		BreedingShareData.whetherLeaveBreeding = false;
	}
}
