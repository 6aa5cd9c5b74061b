/*
 * Shows a dialog of the player's items for one horse, where items change the horse's weight in
 * RECOVER mode and its fatigue in the other modes. The static start method creates the dialog from
 * a prefab, fills in the info window, title and advice text, then requests the item atlas and
 * shows the loading screen. loadTextureCallBack lays out one button per item, sets loadEndFlag and
 * ends the loading screen. A pressed item is checked against the weight limit and then handed to
 * DialogItemUse, whose callbacks send a flag-clear request and close the dialog through end().
 * When firstFlag is set, Update drives a step-by-step tutorial over the built buttons once loading
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class DialogRecover : MonoBehaviour
{
	/// <summary>
	/// Tag for the highlight effect: Start creates it with count 1, the tutorial plays and stops
	/// it, and OnDestroy deletes it with the same count.
	/// </summary>
	const string EFFECT_TAG_TUTORIAL_RECOVER 	= "TutorialRecover";

	/// <summary>
	/// RECOVER selects the meal title and the weight-based advice. The other two modes get the
	/// fatigue title and the same fixed advice. The value is also cast to int and sent in the
	/// flag-clear request.
	/// </summary>
	public enum MODE
	{
		RECOVER,
		REFRESH,
		TRAINING_REFRESH,
	}
	private MODE	mode;

	/// <summary>
	/// Looks up CommentWindow again on every set, so it works only after Awake has assigned
	/// panelAnchorUp.
	/// </summary>
	public bool ActivateComment{ set{ panelAnchorUp.transform.Find( "CommentWindow" ).gameObject.SetActivateSafety( value ); } }

	/// <summary>
	/// Stored so that an enableButton call made before the item buttons exist is still applied when
	/// loadTextureCallBack builds them.
	/// </summary>
	bool			enableFlag = true;

	GameObject		recoverDlgObj;

	int				scaleFlag;

	GameObject		parentObj;

	// ステータス関係
	int				horseId;		// 馬ID
	/// <summary>
	/// pushItemButton rejects a weight item when Weight plus its value would exceed WeightBest plus
	/// this limit.
	/// </summary>
	int				weightLimit;	// 何キロ太るまで使用可能か

	/// <summary>
	/// Each entry is a Hashtable whose "value" and "type" strings are parsed in pushItemButton.
	/// Index i here matches button i in itemObjList.
	/// </summary>
	ArrayList		itemList;		// 持っているアイテムの一覧
	/// <summary>
	/// Returns null for horseId -1. If a dialog already exists under obj, it returns that dialog
	/// instead of creating a second one. Unity runs Awake during Instantiate for an active prefab,
	/// so panelAnchorUp is already set when it is used below.
	/// </summary>
	public static GameObject start( MODE mode, GameObject obj, float z, int horseId, int weightLimit, ArrayList itemList, HorseBase.STATUS status, bool firstFlag = false )
	{
		if( horseId == -1 )
		{
			UtilityFunction.debugLog( "DialogRecover::start horseId = " + horseId );
			return null;
		}

		// すでにダイアログがあるかをチェック
		Transform	prevDialogTran = obj.transform.Find( "CommonDialogRecover(Clone)" );
		if( prevDialogTran != null )
		{
			return prevDialogTran.gameObject;
		}

		// プレハブからオブジェクトを生成
		GameObject	recoverDlgObj = (GameObject)Instantiate( Resources.Load( "prefabs/Common/CommonDialogRecover" ) );
		recoverDlgObj.transform.parent = obj.transform;
		recoverDlgObj.transform.localScale = new Vector3( 1f, 1f, 1f );
		recoverDlgObj.transform.localPosition = new Vector3( 0f, 0f, z );
		DialogRecover	recoverDlg = recoverDlgObj.GetComponent<DialogRecover>();
		recoverDlg.parentObj	= obj;
		recoverDlg.mode			= mode;
		recoverDlg.recoverDlgObj= recoverDlgObj;
		recoverDlg.horseId		= horseId;
		recoverDlg.weightLimit	= weightLimit;
		recoverDlg.itemList		= itemList;
		// Created here because loadTextureCallBack fills it and the tutorial indexes into it.
		recoverDlg.itemObjList	= new ArrayList();
		// チュートリアル用
		recoverDlg.firstFlag	= firstFlag;

		// ステータスを設定
		recoverDlg.setStatus( status );

		////////////////////////////////////////
		// インフォウィンドウ
		GameObject	infoWindowObj = (GameObject)Instantiate( Resources.Load( "prefabs/training/ui/infoWindow" ) );
		infoWindowObj.name = "InfoWindow";
		infoWindowObj.transform.parent = recoverDlg.panelAnchorUp.transform;
		infoWindowObj.transform.localPosition = new Vector3( 0f, -462f, -40f );
		infoWindowObj.transform.localScale = new Vector3( 1f, 1f, 1f );

		infoWindowObj.AddComponent<TrainingSelectData>();
		recoverDlg.paneInfo = infoWindowObj.GetComponent<TrainingPaneInfo>();
		recoverDlg.paneInfo.setData( status );

		HorseInfo	horseInfo = infoWindowObj.GetComponent<HorseInfo>();
		horseInfo.setHorseName( status );

		////////////////////////////////////////
		// Panelあたる
		UILabel				label = recoverDlg.panelAnchorUp.transform.Find( "Panel/Label" ).gameObject.GetComponent<UILabel>();
		if( mode == MODE.RECOVER )
		{
			label.text = "食事メニュー (現在" + SingletonMonoBehaviour<DataManager>.Instance.calender.month + "月)";
		}
		else
		{
			label.text = "疲労回復メニュー (現在" + SingletonMonoBehaviour<DataManager>.Instance.calender.month + "月)";
		}

		////////////////////////////////////////
		string				txtComment	= string.Empty;
		// Only RECOVER computes advice from the horse's weight. REFRESH and TRAINING_REFRESH
		// currently set identical text.
		if( mode == MODE.RECOVER )
		{
			txtComment = recoverDlg.getRecoverComment( status );
		}
		else if( mode == MODE.REFRESH )
		{
			txtComment = "疲れがピークにきています。しばらく休ませるしかないですね。[FF4500]温泉[FFFFFF]ならすぐに疲労が全回復しますよ。";
		}
		else
		{
			txtComment = "疲れがピークにきています。しばらく休ませるしかないですね。[FF4500]温泉[FFFFFF]ならすぐに疲労が全回復しますよ。";
		}
		recoverDlg.setComment( txtComment );

		////////////////////////////////////////
		// レイアウトだけ先に作成するのでコールバック
		AssetBundleManager.LoadedCallback	callback = new AssetBundleManager.LoadedCallback( recoverDlgObj, "loadTextureCallBack" );
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad( "commonItemAtlas", callback );

		// ローディング開始
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

		return recoverDlgObj;
	}

	GameObject		panelAnchorUp;
	GameObject		panelAnchorBottom;
	GameObject		itemAtlasObj;

	TrainingGadge	growthGadge;
	TrainingGadge	fatiqueGadge;

	UILabel			labelWeight;
	UILabel			labelWeightPM;
	UILabel			labelGrowth;
	UILabel			labelGrowthPer;
	UILabel			labelFatique;
	UILabel			labelFatiquePer;

	TrainingPaneInfo	paneInfo;

	GameObject			statusStableObj;

	int					weightAdd;
	ArrayList			itemObjList;

	HorseBase.STATUS	status;

	/////////////////////////////////////////
	// チュートリアル用
	bool				firstFlag;

	/// <summary>
	/// Steps 1, 3, 5, 8 and 11 wait and do nothing. Step 3 advances when item use is confirmed
	/// (callBackItemUseEnd); the others advance through callBackTutorialNext from a comment window.
	/// Steps 6 and 7 run on consecutive frames. A nonzero value also makes an OK confirmation
	/// advance the tutorial instead of closing the dialog.
	/// </summary>
	int					tutorialStep;
	GameObject			tutorialCommentObj;
	GameObject			cursorObj;

	/// <summary>
	/// The anchors are found here, not in Start, because start() uses panelAnchorUp right after
	/// Instantiate.
	/// </summary>
	void Awake()
	{
		panelAnchorUp = transform.Find( "Anchor(Up)" ).gameObject;
		panelAnchorBottom = transform.Find( "Anchor(Bottom)" ).gameObject;
	}

	/// <summary>
	/// The touch guard is incremented here and decremented in OnDestroy, so it stays raised for the
	/// dialog's whole lifetime.
	/// </summary>
	void Start()
	{
		++SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
		ResolutionSupport.entryAnchorUp( panelAnchorUp, false );
		ResolutionSupport.entryAnchorBottom( panelAnchorBottom, false );

		SingletonMonoBehaviour<EffectManager>.Instance.createEffect( EffectManager.TYPE.WAVE, EFFECT_TAG_TUTORIAL_RECOVER, 1 );
	}

	// ダイアログ終了
	void end()
	{
		// Requires the parent passed to start() to carry LayerFarmStableStatus. Closing the dialog
		// calls sendNextWeek(0) and clears the stable's event flag before the dialog is destroyed.
		LayerFarmStableStatus	stable = parentObj.GetComponent<LayerFarmStableStatus>();
		stable.sendNextWeek( 0 );
		stable.clearEventFlag();

		Destroy( gameObject );
	}

	void OnDestroy()
	{
		// Shared managers are not touched while the application is quitting.
		if( ApplicationDetector.IsApplicationQuitting == false )
		{
			SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
			ResolutionSupport.clearAnchorUp( panelAnchorUp );
			ResolutionSupport.clearAnchorBottom( panelAnchorBottom );
			SingletonMonoBehaviour<EffectManager>.Instance.delete( EFFECT_TAG_TUTORIAL_RECOVER, 1 );
		}

		// Moves FarmStatusStable back to the position that Update moved it away from.
		if( statusStableObj != null )
		{
			statusStableObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		}
	}

	void Update()
	{
		// The tutorial waits for loadEndFlag because it indexes the first three item buttons, so
		// at least three items must exist. When it returns false after its last step, the dialog
		// closes.
		if( firstFlag == true && loadEndFlag == true )
		{	
			if( recoverTutorial() == false )
			{
				end();
				firstFlag = false;
			}
		}

		// Message窓にFarmStable
		if( statusStableObj == null )
		{
			// Searched for every frame until found, then shifted to x=1000 while the dialog is
			// open.
			statusStableObj = GameObject.Find( "FarmStatusStable" );
			if( statusStableObj != null )
			{
				statusStableObj.transform.localPosition = new Vector3( 1000f, 0f, 0f );
			}
		}
	}

	// チュートリアル用
	bool recoverTutorial()
	{
		GameObject		itemObj;
		DialogRecoverItem itemScript;

		bool			result = true;

		switch( tutorialStep )
		{
		case 0:
			// Step 0 disables the first three item buttons and opens a comment window whose close
			// callback moves the tutorial from step 1 to step 2.
			itemObj = (GameObject)itemObjList[ 0 ];
			itemScript = itemObj.GetComponent<DialogRecoverItem>();
			itemScript.Enable( false );

			itemObj = (GameObject)itemObjList[ 1 ];
			itemScript = itemObj.GetComponent<DialogRecoverItem>();
			itemScript.Enable( false );

			itemObj = (GameObject)itemObjList[ 2 ];
			itemScript = itemObj.GetComponent<DialogRecoverItem>();
			itemScript.Enable( false );


			string		txt01 = "疲労が限界に達したようですね。調教やレースで蓄積される疲労が100％になると休養させる必要がありますよ。";
			string		txt02 = "休養中は調教やレース出走ができませんが、温泉によってすぐに完全回復することもできます。";
			string		txt03 = "温泉入浴券をプレゼントしますので、これを使ってみましょう。";
			string[]	txt_comment = { txt01, txt02, txt03 };
			tutorialCommentObj = Comment.start( panelAnchorUp, -300f, txt_comment, "common_message_face_1_0", true );
			tutorialCommentObj.transform.localPosition = new Vector3( 0f, 707f, -300f );
			Comment	comment = tutorialCommentObj.GetComponent<Comment>();
			comment.setCallBack( gameObject, "callBackTutorialNext" );
			comment.setWaitMode( Comment.WAIT_MODE.WINDOW );
			comment.clearBackGround();
			++tutorialStep;
			break;

		case 1:
			break;

		case 2:
			// Step 2 re-enables only the third item and points a rotated cursor and a looping
			// highlight at it. Step 3 then waits for the item's use to be confirmed.
			itemObj = (GameObject)itemObjList[ 2 ];
			itemScript = itemObj.GetComponent<DialogRecoverItem>();
			itemScript.Enable( true );

			cursorObj = (GameObject)Instantiate( Resources.Load( "prefabs/Common/LWFAnimeObject" ) );
			cursorObj.transform.parent = panelAnchorUp.transform;
			string			assetBundleName		= "LWFAnimations/cursor1.lwfdata/cursor1";
			string			lwfAnimeName		= "LWFAnimations/cursor1.lwfdata/";
			float			offsetX				= 55f;
			float			offsetY				= 15f;
			LWFAnime		lwfAnime = cursorObj.GetComponent<LWFAnime>();
			lwfAnime.startAnimation( assetBundleName, lwfAnimeName );
			lwfAnime.setOffset( offsetX, offsetY );
			cursorObj.transform.localPosition = new Vector3( 163f, 47f, -200f );
			cursorObj.transform.localEulerAngles = new Vector3( 0f, 0f, 45f );
			cursorObj.transform.localScale = new Vector3( 1f, 1f, 1f );

			Vector3		effectPosition = new Vector3( 148f, 68f, -250f );
			Vector3		effectScale1 = new Vector3( 8.0625f, 9.8125f, 1f );
			Vector3		effectScale2 = new Vector3( 24.1875f, 29.4375f, 1f );
			SingletonMonoBehaviour<EffectManager>.Instance.playEffect( EFFECT_TAG_TUTORIAL_RECOVER, EffectManager.MODE.LOOP, panelAnchorUp.transform, effectPosition, effectScale1, effectScale2, 0.2f );

			++tutorialStep;
			break;

		case 3:
			break;

		case 4:
			Destroy( tutorialCommentObj );
			tutorialCommentObj = null;
			Destroy( cursorObj );
			cursorObj = null;

			// Only the local status copy is zeroed and redrawn in the info pane, so the pane shows
			// full recovery after the tutorial's item use.
			status.Tired = 0f;
			paneInfo.setData( status );

			txt01 = "疲労は100％に達するまではレースでの能力発揮に特に影響はありません。";
			txt02 = "ですが休養期間が長くなると馬の能力を最大まで鍛えることができずに引退を迎える可能性がありますよ。";
			txt_comment = new string[] { txt01, txt02, string.Empty };
			tutorialCommentObj = Comment.start( panelAnchorUp, -300f, txt_comment, "common_message_face_1_0", true );
			tutorialCommentObj.transform.localPosition = new Vector3( 0f, 707f, -300f );
			comment = tutorialCommentObj.GetComponent<Comment>();
			comment.setCallBack( gameObject, "callBackTutorialNext" );
			comment.setWaitMode( Comment.WAIT_MODE.WINDOW );
			comment.clearBackGround();
			++tutorialStep;
			break;

		case 5:
			break;

		case 6:
			Destroy( tutorialCommentObj );
			tutorialCommentObj = null;

			// Step 6 replays the highlight on the gauge area and falls straight through to step 7
			// on the next frame.
			Vector3		position = new Vector3( 41f, -250f, -350f );
			Vector3		cursorScale1 = new Vector3( 19.75f, 2f, 1f );
			Vector3		cursorScale2 = new Vector3( 59.25f, 6f, 1f );

			SingletonMonoBehaviour<EffectManager>.Instance.playEffect( EFFECT_TAG_TUTORIAL_RECOVER, EffectManager.MODE.LOOP, panelAnchorUp.transform, position, cursorScale1, cursorScale2, 0.2f );

			++tutorialStep;
			break;

		case 7:
			txt01 = "この能力ゲージは馬の潜在能力をどれだけ引き出しているかを表します。";
			txt_comment = new string[] { txt01, string.Empty };
			tutorialCommentObj = Comment.start( panelAnchorUp, -300f, txt_comment, "common_message_face_1_0", true );
			tutorialCommentObj.transform.localPosition = new Vector3( 0f, 707f, -300f );
			comment = tutorialCommentObj.GetComponent<Comment>();
			comment.setCallBack( gameObject, "callBackTutorialNext" );
			comment.setWaitMode( Comment.WAIT_MODE.WINDOW );
			comment.clearBackGround();
			++tutorialStep;
			break;

		case 8:
			break;

		case 9:
			Destroy( tutorialCommentObj );
			tutorialCommentObj = null;

			// The running highlight is stopped before it is replayed at the new position.
			SingletonMonoBehaviour<EffectManager>.Instance.stopEffect( EFFECT_TAG_TUTORIAL_RECOVER );

			position = new Vector3( 41f, -280f, -350f );
			cursorScale1 = new Vector3( 19.75f, 2f, 1f );
			cursorScale2 = new Vector3( 59.25f, 6f, 1f );

			SingletonMonoBehaviour<EffectManager>.Instance.playEffect( EFFECT_TAG_TUTORIAL_RECOVER, EffectManager.MODE.LOOP, panelAnchorUp.transform, position, cursorScale1, cursorScale2, 0.5f );

			++tutorialStep;
			break;

		case 10:
			txt01 = "毎月少しずつ右に進む成長ゲージ上の馬マークは、入厩してから衰え始めるまでの時間経過を表しています。";
			txt02 = "この馬マークよりも能力ゲージの伸びが遅れると、引退までに能力を高め切ることが難しくなります。";
			txt03 = "特に素質の高い馬は成長の余地も大きいのでできるだけ休養させず、ハードな調教を積みたいですね。";
			txt_comment = new string[] { txt01, txt02, txt03, string.Empty };
			tutorialCommentObj = Comment.start( panelAnchorUp, -300f, txt_comment, "common_message_face_1_0", true );
			tutorialCommentObj.transform.localPosition = new Vector3( 0f, 707f, -300f );
			comment = tutorialCommentObj.GetComponent<Comment>();
			comment.setCallBack( gameObject, "callBackTutorialNext" );
			comment.setWaitMode( Comment.WAIT_MODE.WINDOW );
			comment.clearBackGround();
			++tutorialStep;
			break;

		case 11:
			break;

		case 12:
			Destroy( tutorialCommentObj );
			tutorialCommentObj = null;

			SingletonMonoBehaviour<EffectManager>.Instance.stopEffect( EFFECT_TAG_TUTORIAL_RECOVER );
			// Resetting to 0 and returning false makes Update call end() and clear firstFlag. With
			// tutorialStep back at 0, a later OK confirmation closes the dialog.
			tutorialStep = 0;
			result = false;
			break;
		}


		return result;
	}

	////////////////////////////////////////
	void callBackTutorialNext()
	{
		++tutorialStep;
	}

	bool loadEndFlag;
	// テクスチャ読み込み終了。ここからレイアウト開始
	public void loadTextureCallBack( Dictionary<string, object> i_parameter )
	{
		// The bundle arrives in the "Asset" entry and the atlas prefab is loaded from it.
		AssetBundle assetBundle = ( AssetBundle )i_parameter[ "Asset" ];

		itemAtlasObj = ( GameObject )assetBundle.LoadAsset( "commonItemAtlas", typeof( GameObject ) ); 

		GameObject panelObj = panelAnchorUp.transform.Find( "Panel" ).gameObject;
		for( int i = 0; i < itemList.Count; ++i )
		{
			GameObject	newObj = (GameObject)Instantiate( Resources.Load( "prefabs/Common/CommonDialogRecoverItem" ) );
			newObj.transform.parent = panelObj.transform;
			newObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			// Four buttons per row, 147 apart, with rows 170 apart. For 3 items: x = -146, 1 and
			// 148, all at y = 70. With 5 items the fifth sits at (-292, -100), because the x start
			// depends on the total count, not on the row.
			newObj.transform.localPosition = new Vector3( -73f * ( itemList.Count - 1 ) + ( ( i % 4 ) * 147 ), 70 - ( ( i / 4 ) * 170 ), -1f );
			newObj.name = newObj.name + i;
			Destroy( newObj.GetComponent<UIPanel>() );
			itemObjList.Add( newObj );
			
			// アイテム
			DialogRecoverItem itemScript = newObj.GetComponent<DialogRecoverItem>();
			itemScript.Initialize( (Hashtable)itemList[ i ], itemAtlasObj.GetComponent<UIAtlas>() );

			// Every button reports presses to pushItemButton, which maps the pressed object back
			// to its itemList entry by index.
			itemScript.OnPushItemSelectButtonEvent += pushItemButton;
		}

		// Applies a disable requested before loading finished. The flag is passed to each item
		// through SendMessage "enableButton".
		if( enableFlag == false )
		{
			for( int i = 0; i < itemObjList.Count; ++i )
			{
				GameObject	newObj = (GameObject)itemObjList[ i ];
				newObj.SendMessage( "enableButton", enableFlag );
			}
		}

		loadEndFlag = true;
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
	}

	// パターンに分ける
	void pushItemButton( GameObject buttonObject )
	{
		// The button's index in itemObjList selects the matching itemList entry.
		int				num = itemObjList.Cast<GameObject>().ToList().FindIndex( x => x == buttonObject );
		Hashtable		hash = (Hashtable)itemList[ num ];

		weightAdd = 0;
		// int.Parse throws if "value" or "type" is not numeric.
		int				dieType = int.Parse( (string)hash[ "value" ] );
		int				type = int.Parse( (string)hash[ "type" ] );
		bool			errorFlag = false;
		// Only type 0 items change weight. Example: Weight 480, WeightBest 470, weightLimit 10,
		// value 5 gives 485 > 480, so the item is refused with the overweight advice. A value of 0
		// gives 480, which passes. For any other type, weightAdd stays 0 and no check is made.
		if( type == 0 )
		{
			if( status.Weight + dieType > status.WeightBest + weightLimit )
			{
				errorFlag = true;
			}
			else
			{
				weightAdd = dieType;
			}
		}

		if( errorFlag == false )
		{
			// DialogItemUse receives two callbacks by name: callBackItemUse for the server request
			// and callBackItemUseEnd for the button result.
			DialogItemUse.start( gameObject, -300f, hash, horseId, weightLimit, status, "callBackItemUseEnd", null, "callBackItemUse" );
		}
		else
		{
			setComment( "明らかに太り過ぎですね。\nしばらく水だけでダイエットさせましょう。" );
		}
	}

	// アイテムを使用した通信
	void callBackItemUse()
	{
		HttpConnectionFarmHorseRecoverClearFlag	httpItemUse = new HttpConnectionFarmHorseRecoverClearFlag();
		// Sends the mode as its int value with the horse id. The response handler recvClearFlag
		// does nothing.
		httpItemUse.initSendData( (int)mode, horseId );

		HttpConnection.CallBack	callback = new HttpConnection.CallBack( recvClearFlag );
		LayerConnection.ConnectionStart( httpItemUse, callback );
	}

	// 回復教室フラグクリア
	void recvClearFlag( HttpConnectionScriptBase script )
	{
	}

	// 「使用する」ボタンを押した場合の処理はこっち。進行用
	void callBackItemUseEnd( DialogItemUse.BUTTON type )
	{
		// Buttons other than OK leave the dialog open.
		if( type == DialogItemUse.BUTTON.OK )
		{
			if( tutorialStep == 0 )
			{
				// ダイアログ終了
				end();
			}
			else
			{
				++tutorialStep;
			}
		}
	}

	// ステータスを設定。更新処理は、updateStatus()へ
	public void setStatus( HorseBase.STATUS status )
	{
		this.status = status;
	}

	void updateStatus( HorseBase.STATUS status )
	{
		// When WeightBest is 0, the current weight is used as the reference for the plus/minus
		// label.
		int	bestWeight = status.WeightBest;
		if( bestWeight == 0 )
		{
			bestWeight = status.Weight;
		}

		labelWeight.text = ( status.Weight + weightAdd ).ToString();
		labelWeightPM.text = UtilityProject.getWeightPulsMinusString( status.Weight + weightAdd, bestWeight, "FFFFFF" );

		// ゲージ
		growthGadge.now = status.total_max_percent * 0.001f;
		growthGadge.then = status.total_max_percent * 0.001f;
		// 数値
		float growthNum = Mathf.Floor( growthGadge.then * 1000f ) * 0.1f;
		if( growthNum >= status.total_max_percent / 10 )
		{
			labelGrowth.text = ( status.total_max_percent / 10 ).ToString();
		}
		else
		{
			labelGrowth.text = string.Empty + UnityEngine.Mathf.Floor( growthNum );
		}
		// 小数点
		if( growthNum >= status.total_max_percent / 10 )
		{
			labelGrowthPer.text = "." + UnityEngine.Mathf.Floor( ( status.total_max_percent / 10 - UnityEngine.Mathf.Floor( status.total_max_percent / 10 ) ) * 10f ) + "%";
		}
		else
		{
			labelGrowthPer.text = "." + UnityEngine.Mathf.Floor( ( growthNum - UnityEngine.Mathf.Floor( growthNum ) ) * 10f ) + "%";
		}

		fatiqueGadge.now = status.Tired * 0.01f;
		fatiqueGadge.then = status.Tired * 0.01f;
		// The label is capped. Example: Tired 120 gives gauge 1.2 and dispNum 120, which is shown
		// as "100" and ".0%". Lower values show the floored integer and first decimal.
		float dispNum = Mathf.Floor( fatiqueGadge.then * 1000f ) * 0.1f;
		if( dispNum >= 100 )
		{
			labelFatique.text = "100";
		}
		else
		{
			labelFatique.text = string.Empty + UnityEngine.Mathf.Floor( dispNum );
		}

		if( dispNum >= 100 )
		{
			labelFatiquePer.text = ".0%";
		}
		else
		{
			labelFatiquePer.text = "." + UnityEngine.Mathf.Floor( ( dispNum - UnityEngine.Mathf.Floor( dispNum ) ) * 10f ) + "%";
		}
	}

	// コメント
	public void setComment( string str )
	{
		// Looks the label up on every call, so it can be used only after Awake.
		UILabel				label = panelAnchorUp.transform.Find( "CommentWindow/Label(Comment)" ).gameObject.GetComponent<UILabel>();
		label.text = str;
	}

	string getRecoverComment( HorseBase.STATUS status )
	{
		// コメント
		string		txtComment = string.Empty;

		// The first matching threshold on Weight minus WeightBest wins. Example: a difference of
		// -5 is not below -20, -14, -10, -8 or -6 but is below -4, giving the 16% message. A
		// difference of 2 or more gives the water message.
		if( status.Weight - status.WeightBest < -20 )
		{
			txtComment = "明らかに馬体が寂しいですね。スタミナが[1E90FF]80％減少[FFFFFF]しています。\n[FF4500]ハチミツ[FFFFFF]で回復してあげましょう。";
		}
		else if( status.Weight - status.WeightBest < -14 )
		{
			txtComment = "明らかに馬体が寂しいですね。スタミナが[1E90FF]60％減少[FFFFFF]しています。\n[FF4500]ハチミツ[FFFFFF]で回復してあげましょう。";
		}
		else if( status.Weight - status.WeightBest < -10 )
		{
			txtComment = "明らかに馬体が寂しいですね。スタミナが[1E90FF]48％減少[FFFFFF]しています。\n[FF4500]ハチミツ[FFFFFF]で回復してあげましょう。";
		}
		else if( status.Weight - status.WeightBest < -8 )
		{
			txtComment = "明らかに馬体が寂しいですね。スタミナが[1E90FF]36％減少[FFFFFF]しています。\n[FF4500]ハチミツ[FFFFFF]で回復してあげましょう。";
		}
		else if( status.Weight - status.WeightBest < -6 )
		{
			txtComment = "かなり馬体が寂しいですね。スタミナが[1E90FF]24％減少[FFFFFF]しています。[FF4500]ハチミツ[FFFFFF]でベスト馬体重を維持しましょう。";
		}
		else if( status.Weight - status.WeightBest < -4 )
		{
			txtComment = "馬体が寂しいですね。スタミナが[1E90FF]16％減少[FFFFFF]しています。[FF4500]ハチミツ[FFFFFF]がおすすめです。";
		}
		else if( status.Weight - status.WeightBest < -2 )
		{
			txtComment = "少し馬体が寂しいですね。スタミナが[1E90FF]8％減少[FFFFFF]しています。[FF4500]にんじん[FFFFFF]でベスト馬体重を維持しましょう。";
		}
		else if( status.Weight - status.WeightBest < 2 )
		{
			txtComment = "お腹が空いているみたいですね。\n飼葉がおすすめですよ。";
		}
		else
		{
			txtComment = "喉が渇いているようですね。\n水がおすすめですよ。";
		}

		return txtComment;
	}

	string getEffectString( int val )
	{
		string	str = string.Empty;
		if( mode == MODE.RECOVER )
		{
			// The projected weight is capped at WeightBest + 50. Example: Weight 500, WeightBest
			// 470, val 30 gives 530, shown as 520.
			int			weight = status.Weight + val;
			if( status.Weight + val > status.WeightBest + 50 )
			{
				weight = status.WeightBest + 50;
			}
			str += "馬体重：";
			str += UtilityProject.getWeightString( status.Weight, status.WeightBest, "000000" );
			str += "→";
			str += UtilityProject.getWeightString( weight, status.WeightBest, "000000" );
		}
		else
		{
			// Fatigue after the item is floored at 0. The result is colour-tagged red only when
			// val is nonzero, and both values are printed with one decimal.
			float		tired = status.Tired - val;
			if( tired < 0 )
			{
				tired = 0;
			}

			str += "疲労：";
			str += status.Tired.ToString( "f1" ) + "％";
			str += "→";
			if( val != 0 )
			{
				str += "[FF0000]";
			}
			str += tired.ToString( "f1" ) + "％";
		}

		return str;
	}

	public void enableButton( bool flag )
	{
		// The flag is stored even before loading finishes, so loadTextureCallBack can apply it
		// later.
		enableFlag = flag;
		if( loadEndFlag == false )
		{
			return;
		}
		for( int i = 0; i < itemObjList.Count; ++i )
		{
			GameObject				newObj = (GameObject)itemObjList[ i ];
			DialogRecoverItem	itemScript = newObj.GetComponent<DialogRecoverItem>();
			// Cancel用
			if( itemScript == null )continue;
			itemScript.Enable( enableFlag );
		}
	}

	/// <summary>
	/// Acts as an OK confirmation: outside the tutorial it closes the dialog through end(), and
	/// during the tutorial it advances the step.
	/// </summary>
	public void forceEndRecoverDialog()
	{
		callBackItemUseEnd( DialogItemUse.BUTTON.OK );
	}
}
