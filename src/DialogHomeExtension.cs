/*
 * Runs the contract-renewal dialog for a farm (TYPE_FARM) or stable (TYPE_STABLE) whose term has
 * ended. start copies values from a Hashtable onto the instance and builds the first view. After
 * that, the phase field decides what the OK and Cancel buttons do, and each setDlg method rewrites
 * labels, icons and buttons in place and records the next phase. Server requests go through
 * HttpConnectionFarmGetHomeExtentionContinue, and recvContinue picks the next view from the return
 * code. end makes LayerFarmStableStatus advance and clear its event flag before the dialog is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class DialogHomeExtension : MonoBehaviour
{
	public const int TYPE_FARM = 1;
	public const int TYPE_STABLE = 2;

	/// <summary>
	/// NONE holds until setDlgContinue runs inside start. pushButtonOK ignores NONE, and
	/// pushButtonCancel ignores NONE, SUCCESS and CANCEL.
	/// </summary>
	enum PHASE
	{
		NONE = 0,
		CONTINUE,
		SECRETARY_ASK,
		SUCCESS,
		CANCEL,
		OVER,
	}

	//objにくっついてるコントローラ
	private GameObject parentObj;
	//今どのフェイズか
	private PHASE phase;
	//メダルオブジェクト
	private GameObject medalObj;

	//下画面
	private GameObject panelAnchorUp;
	/// <summary>
	/// Both anchors are found by name in Awake, registered with ResolutionSupport in Start and
	/// cleared in OnDestroy.
	/// </summary>
	private GameObject panelAnchorBottom;

	//施設タイプ
	private int type;
	//施設レベル
	private int lv;
	//満了年数
	private int year;
	//メダル所持数
	private int medal = -1;
	//カイバ所持数
	private int shell = -1;

	//1枚目の馬数
	private int nowCount;
	//1枚目の最大数
	private int nowMax;
	//1枚目名削減最大数
	private int cancelMax;

	//2枚目の馬数
	private int nowCount2;
	//2枚目の最大数
	private int nowMax2;
	//2枚目名削減最大数
	private int cancelMax2;

	//表示名
	private string sizeStr = string.Empty;

	/// <summary>
	/// An existing clone is returned without applying info. Every key must be present as a boxed
	/// int: a missing key gives null and the unboxing cast throws, as does any other value type.
	/// Awake has already run during Instantiate, so the anchors exist when setDlgContinue is called
	/// here, before Start.
	/// </summary>
	public static GameObject start( GameObject obj , float z , Hashtable info )
	{
		Transform tmpObj = obj.transform.Find( "CommonDialogExtension(Clone)" );
		if( tmpObj != null )
		{
			return tmpObj.gameObject;
		}

		GameObject game_object			= (GameObject)Instantiate( Resources.Load( "prefabs/Common/CommonDialogExtension" ) );
		game_object.transform.parent	= obj.transform;
		game_object.transform.localScale    = new Vector3( 1 , 1 , 1 );
		game_object.transform.localPosition	= new Vector3( 0 , 0 , z );

		DialogHomeExtension dlg = game_object.GetComponent<DialogHomeExtension>();
		dlg.parentObj       = obj;
		dlg.type    = (int)info["type"];
		dlg.lv     = (int)info["lv"];
		dlg.shell    = (int)info["shell"];
		dlg.medal      = (int)info["medal"];
		dlg.year    = (int)info["year"];
		dlg.nowCount     = (int)info["nowCount"];
		dlg.nowMax     = (int)info["nowMax"];
		dlg.cancelMax     = (int)info["cancelMax"];
		dlg.nowCount2     = (int)info["nowCount2"];
		dlg.nowMax2     = (int)info["nowMax2"];
		dlg.cancelMax2     = (int)info["cancelMax2"];
		dlg.setDlgContinue();

		return game_object;
	}

	void Awake()
	{
		// Throws if the prefab lacks either anchor child; every later lookup goes through
		// panelAnchorUp.
		panelAnchorUp = transform.Find("Anchor(Up)").gameObject;
		panelAnchorBottom = transform.Find("Anchor(Bottom)").gameObject;
	}

	void Start()
	{
		// Holds one touch-guard count for the dialog's lifetime; OnDestroy releases it unless the
		// application is quitting.
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;

		ResolutionSupport.entryAnchorUp(panelAnchorUp, false);
		ResolutionSupport.entryAnchorBottom(panelAnchorBottom, false);
	}

	void Update()
	{

	}

	//終了
	void end()
	{
		//ダイアログを閉じる
		LayerFarmStableStatus parentScr = parentObj.GetComponent<LayerFarmStableStatus>();
		// parentObj must carry LayerFarmStableStatus or this throws; the week advance and the flag
		// clearing both happen before the dialog is destroyed.
		parentScr.sendNextWeek( 0 );
		//イベント情報クリア
		parentScr.clearEventFlag();
		Destroy( gameObject );
	}

	void OnDestroy()
	{
		if( ! ApplicationDetector.IsApplicationQuitting )
		{
			SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
			ResolutionSupport.clearAnchorUp( panelAnchorUp );
			ResolutionSupport.clearAnchorBottom(panelAnchorBottom);
		}
	}

	//結果継続
	void setDlgContinue()
	{
		// Icon names start empty and stay empty, as does sizeStr, when lv is not 2, 3 or 4. A type
		// other than the two constants skips the switch entirely.
		string nowIconName = string.Empty;
		string nextIconName = string.Empty;

		//アイコン名変更
		switch( type )
		{
		case TYPE_FARM:
			setupExtendFarmStrings( lv, ref nowIconName, ref nextIconName );
			setupExtendFarmLayout( lv );
			break;
		case TYPE_STABLE:
			setupExtendStableStrings( lv, ref nowIconName, ref nextIconName );
			{
				//牧場レイアウト基準で配置しなおし
				Transform pos;
				// The stable view keeps only row 1, so its labels move to y 40 and its arrow to y
				// 36.
				pos = panelAnchorUp.transform.Find("Panel/Label1");
				pos.localPosition = new Vector3( pos.localPosition.x, 40, 0 );
				pos = panelAnchorUp.transform.Find("Panel/Label1L");
				pos.localPosition = new Vector3( pos.localPosition.x, 40, 0 );
				pos = panelAnchorUp.transform.Find("Panel/Label1R");
				pos.localPosition = new Vector3( pos.localPosition.x, 40, 0 );
				pos = panelAnchorUp.transform.Find("Panel/Sprite (FarmExtensionArrowS1)");
				pos.localPosition = new Vector3( pos.localPosition.x, 36, 0 );
			}
			//不要な部分消去
			{
				Transform obj;
				// Null checks are needed because setDlgContinue runs again from the OVER cancel
				// and the secretary NG paths, by which time these objects are already gone.
				obj = panelAnchorUp.transform.Find("Panel/Label2");
				if( obj != null )
				{
					Destroy( obj.gameObject );
				}
				obj = panelAnchorUp.transform.Find("Panel/Label2L");
				if( obj != null )
				{
					Destroy( obj.gameObject );
				}
				obj = panelAnchorUp.transform.Find("Panel/Label2R");
				if( obj != null )
				{
					Destroy( obj.gameObject );
				}
				obj = panelAnchorUp.transform.Find("Panel/Sprite (FarmExtensionArrowS2)");
				if( obj != null )
				{
					Destroy( obj.gameObject );
				}
			}
			//ラベル調整
			{
				UILabel label = panelAnchorUp.transform.Find( "Panel/Label1" ).gameObject.GetComponent<UILabel>();
				label.text = "競走馬：";

				// The medal sprite sits at (33, -14, -1) with depth 100 so it draws over the
				// panel; setDlgCancel removes it for stables.
				medalObj = new GameObject();
				medalObj.transform.parent = panelAnchorUp.transform.Find("Panel");
				medalObj.AddComponent<UISprite>();
				medalObj.transform.localPosition = new Vector3( 33, -14, -1 );
				medalObj.transform.localScale    = new Vector3( 1 , 1 , 1 );
				medalObj.name = "Sprite (Medal)";
				NGUISupport.changeSpriteImage( medalObj, "CommonIconMedal", "textures/common/common/CommonAtlasPrefab" );
				UISprite medalSprite = medalObj.GetComponent<UISprite>();
				medalSprite.depth = 100;
			}
			break;
		}
		//アイコンアイテムの切り替え
		{
			//ラベル調整
			string str = sizeStr + "の契約期間が終了しました。契約を更新しますか？";
			setComment( str );
			//アイコン切り替え
			GameObject nowObj = panelAnchorUp.transform.Find( "Panel/Sprite (FarmExtensionFarmNow)" ).gameObject;
			GameObject nextObj = panelAnchorUp.transform.Find( "Panel/Sprite (FarmExtensionFarmNext)" ).gameObject;
			NGUISupport.changeSpriteImage(nowObj, nowIconName, null);
			NGUISupport.changeSpriteImage(nextObj, nextIconName, null);
			// Both icons are forced to 120 by 120 after the sprite swap.
			nowObj.transform.localScale = new Vector3( 120, 120, 1 );
			nextObj.transform.localScale  = new Vector3( 120, 120, 1 );
		}
		//値の調整
		{
			UILabel label = panelAnchorUp.transform.Find( "Panel/Label1L" ).gameObject.GetComponent<UILabel>();
			// Row 1 shows the same count on both sides, for example nowCount 5 and nowMax 8 give
			// 5/8 twice; setDlgCancel and setDlgOver later replace only the right side.
			label.text = "" + nowCount + "/" + nowMax;
			label = panelAnchorUp.transform.Find( "Panel/Label1R" ).gameObject.GetComponent<UILabel>();
			label.text = "" + nowCount + "/" + nowMax;
			if( type == TYPE_FARM ) {
				label = panelAnchorUp.transform.Find( "Panel/Label2L" ).gameObject.GetComponent<UILabel>();
				label.text = "" + nowCount2 + "/" + nowMax2;
				label = panelAnchorUp.transform.Find( "Panel/Label2R" ).gameObject.GetComponent<UILabel>();
				label.text = "" + nowCount2 + "/" + nowMax2;
				//期間調整
				label = panelAnchorUp.transform.Find( "Panel/Label3L" ).gameObject.GetComponent<UILabel>();
				// The farm term line uses the shell string, while the stable line shows the medal
				// count.
				label.text = "" + year + "年口" + UtilityProject.getShellString(shell, true);
			}
			else {
				label = panelAnchorUp.transform.Find( "Panel/Label3L" ).gameObject.GetComponent<UILabel>();
				label.text = "" + year + "年口" + "　 " + medal + "枚";
			}
		}
		//ボタンラベル調整
		{
			UILabel label = panelAnchorUp.transform.Find( "Panel/Button(Cancel)/Label" ).gameObject.GetComponent<UILabel>();
			label.text = "契約を\n変更する";
			label = panelAnchorUp.transform.Find( "Panel/Button(OK)/Label" ).gameObject.GetComponent<UILabel>();
			label.text = sizeStr + "を\n契約更新する";
		}
		//フェイズ更新
		phase = PHASE.CONTINUE;
	}

	//秘書に相談コマンド
	void setDlgSecretaryAsk()
	{
		//ラベル調整
		string str = "所持金が不足しているようですね。";
		// Only the comment and the OK label change, so Cancel keeps its CONTINUE label and still
		// opens the extension web view.
		setComment( str );
		//ボタンの文章調整
		UILabel label = panelAnchorUp.transform.Find( "Panel/Button(OK)/Label" ).gameObject.GetComponent<UILabel>();
		label.text = "秘書に\n頼み込む";
		//フェイズ更新
		phase = PHASE.SECRETARY_ASK;
	}

	//結果成功
	void setDlgSuccess()
	{
		//ラベル調整
		string str = sizeStr + "の契約を更新しました";
		setComment( str );
		//ボタン切り替え
		GameObject dlgObj;
		// Success leaves one button: Cancel is destroyed, OK is centred at x 0 with a green
		// background, and its next press calls end.
		dlgObj = panelAnchorUp.transform.Find( "Panel/Button(Cancel)" ).gameObject;
		Destroy( dlgObj );
		dlgObj = panelAnchorUp.transform.Find( "Panel/Button(OK)" ).gameObject;
		dlgObj.transform.localPosition = new Vector3( 0, dlgObj.transform.localPosition.y, dlgObj.transform.localPosition.z );
		GameObject backgroundObj = dlgObj.transform.Find( "Background" ).gameObject;
		NGUISupport.changeSpriteImage( backgroundObj, "CommonButton195_98Green", null);
		UILabel label = dlgObj.transform.Find( "Label" ).gameObject.GetComponent<UILabel>();
		label.text = "OK";
		//フェイズ更新
		phase = PHASE.SUCCESS;
	}

	//結果キャンセル
	void setDlgCancel()
	{
		//アイコンアイテムの切り替え
		{
			GameObject nextObj = panelAnchorUp.transform.Find( "Panel/Sprite (FarmExtensionFarmNext)" ).gameObject;
			// The next icon is set to the small farm icon for both types.
			NGUISupport.changeSpriteImage( nextObj, "FarmExtensionFarmS", null );
			nextObj.transform.localScale  = new Vector3( 120, 120, 1 );
		}
		//値の調整
		{
			UILabel label = panelAnchorUp.transform.Find( "Panel/Label1R" ).gameObject.GetComponent<UILabel>();
			// The right side now shows the reduced cap, for example nowCount 5 and cancelMax 3
			// give 5/3.
			label.text = "" + nowCount + "/" + cancelMax;
			if( type == TYPE_FARM )
			{
				label = panelAnchorUp.transform.Find( "Panel/Label2R" ).gameObject.GetComponent<UILabel>();
				label.text = "" + nowCount2 + "/" + cancelMax2;
			}
			//期間は無くなるので文字を消す
			label = panelAnchorUp.transform.Find( "Panel/Label3L" ).gameObject.GetComponent<UILabel>();
			label.text = string.Empty;
			//種牡馬はメダル周りのスプライトも消す
			if( type == TYPE_STABLE && medalObj != null )
			{
				Destroy( medalObj );
				medalObj = null;
			}
		}
		//ラベル調整
		string str = sizeStr + "新しい契約をしました。";
		setComment( str );
		//ボタン切り替え
		GameObject dlgObj;
		// Same single-OK layout as setDlgSuccess; phase CANCEL also sends the next OK to end.
		dlgObj = panelAnchorUp.transform.Find( "Panel/Button(Cancel)" ).gameObject;
		Destroy( dlgObj );
		dlgObj = panelAnchorUp.transform.Find( "Panel/Button(OK)" ).gameObject;
		dlgObj.transform.localPosition = new Vector3( 0, dlgObj.transform.localPosition.y, dlgObj.transform.localPosition.z );
		GameObject backgroundObj = dlgObj.transform.Find( "Background" ).gameObject;
		NGUISupport.changeSpriteImage( backgroundObj, "CommonButton195_98Green", null);
		UILabel label2 = dlgObj.transform.Find( "Label" ).gameObject.GetComponent<UILabel>();
		label2.text = "OK";
		//フェイズ更新
		phase = PHASE.CANCEL;
	}


	//所有数制限オーバー
	void setDlgOver()
	{
		//値の調整
		{
			UILabel label = panelAnchorUp.transform.Find( "Panel/Label1R" ).gameObject.GetComponent<UILabel>();
			// [FF0000] and [000000] are NGUI colour tags, so a count above the cap shows red:
			// nowCount 5 with cancelMax 3 gives a red 5 followed by /3.
			if( nowCount > cancelMax )
			{
				label.text = "[FF0000]" + nowCount + "[000000]/" + cancelMax;
			}
			else
			{
				label.text = "" + nowCount + "/" + cancelMax;
			}
			if( type == TYPE_FARM ) {
				label = panelAnchorUp.transform.Find( "Panel/Label2R" ).gameObject.GetComponent<UILabel>();
				if( nowCount2 > cancelMax2 )
				{
					label.text = "[FF0000]" + nowCount2 + "[000000]/" + cancelMax2;
				}
				else
				{
					label.text = "" + nowCount2 + "/" + cancelMax2;
				}
			}
		}
		//ラベル調整
		string str = "所有馬が上限を超えてしまいますよ。";
		setComment( str );
		//ボタンラベル調整
		UILabel label2 = panelAnchorUp.transform.Find( "Panel/Button(Cancel)/Label" ).gameObject.GetComponent<UILabel>();
		label2.text = "契約更新に\n戻る";
		label2 = panelAnchorUp.transform.Find( "Panel/Button(OK)/Label" ).gameObject.GetComponent<UILabel>();
		// The OK label differs by facility type, while the request sent from OVER is the same for
		// both.
		if( type == TYPE_FARM ) {
			label2.text = "所有馬を\n売却する";
		}
		else {
			label2.text = "所有馬を\n引退させる";
		}
		//フェイズ更新
		phase = PHASE.OVER;
	}


	//コメント設定
	void setComment( string str )
	{
		// All status messages share this one comment label in the comment window.
		UILabel label = panelAnchorUp.transform.Find( "CommentWindow/Label(Comment)" ).gameObject.GetComponent<UILabel>();
		label.text = str;
	}

	void pushButtonCancel()
	{
		SoundManager.playSe( SoundManager.SE.OK );
		// CONTINUE and SECRETARY_ASK leave for the extension web view, and OVER returns to the
		// renewal view.
		switch( phase )
		{
		case PHASE.CONTINUE:
			//施設拡張画面へ
			changeExtensionDialog();
			break;
		case PHASE.SECRETARY_ASK:
			changeExtensionDialog();
			break;
		case PHASE.OVER:
			setDlgContinue();
			break;
		}
	}

	void pushButtonOK()
	{
		SoundManager.playSe( SoundManager.SE.OK );
		switch( phase )
		{
		case PHASE.CONTINUE:
			{
				// Farm sends 0 as the second value and stable sends 1; recvContinue handles the
				// reply either way.
				HttpConnectionFarmGetHomeExtentionContinue conn = new HttpConnectionFarmGetHomeExtentionContinue();
				if( type == TYPE_FARM ) {
					conn.initSendData( type, 0 );
				}
				else {
					conn.initSendData( type, 1 );
				}
				HttpConnection.CallBack callBack = recvContinue;
				LayerConnection.ConnectionStart( conn, callBack );
			}
			break;
		case PHASE.SECRETARY_ASK:
			//ラベル調整
			{
				string str = "わかりました。私がなんとかしましょう。";
				setComment( str );
			}
			//ダイアログ表示
			{
				string str = "秘書のへそくり" + UtilityProject.getShellString(shell, true) + "を受ける\n\n価格: 　"  + medal + "枚";
				// The nested Dialog reports its choice by calling callBackSecretaryAsk on this
				// object by name.
				GameObject o = Dialog.start( gameObject , -300 , Dialog.STYLE.OK_NG, str , "callBackSecretaryAsk" );
				Dialog script = o.GetComponent<Dialog>();
				//背景を消す
				script.clearBackGround();
				//メダルアイコン作成
				medalObj = new GameObject();
				medalObj.transform.parent = o.transform.Find("Panel");
				medalObj.AddComponent<UISprite>();
				medalObj.transform.localPosition = new Vector3( 0, 43, -1 );
				medalObj.transform.localScale    = new Vector3( 1 , 1 , 1 );
				medalObj.name = "Sprite (Medal)";
				NGUISupport.changeSpriteImage( medalObj, "CommonIconMedal", "textures/common/common/CommonAtlasPrefab" );
				UISprite medalSprite = medalObj.GetComponent<UISprite>();
				medalSprite.depth = 100;
				//ボタンラベル調整
				GameObject fontPrefab = (GameObject)Instantiate( Resources.Load( "fonts/FontShingoAtlas" ) );
				fontPrefab.transform.parent		= o.transform;
				UIFont font = fontPrefab.GetComponent<UIFont>();
				UILabel label = o.transform.Find( "Panel/Button(NG)/Label" ).gameObject.GetComponent<UILabel>();
				label.text = "契約更新に\n戻る";
				label.effectStyle = UILabel.Effect.None;
				label.font = font;
				label = o.transform.Find( "Panel/Button(OK)/Label" ).gameObject.GetComponent<UILabel>();
				label.text = "へそくりを\n受ける";
				label.effectStyle = UILabel.Effect.None;
				label.font = font;
				GameObject backgroundObj = o.transform.Find( "Panel/Button(OK)/Background" ).gameObject;
				NGUISupport.changeSpriteImage( backgroundObj, "CommonButton195_98Red", null);
			}
			break;
		case PHASE.SUCCESS:
			// SUCCESS and CANCEL both finish through end, which advances the parent and destroys
			// the dialog.
			end();
			break;
		case PHASE.CANCEL:
			end();
			break;
		case PHASE.OVER:
			{
				HttpConnectionFarmGetHomeExtentionContinue conn = new HttpConnectionFarmGetHomeExtentionContinue();
				// OVER sends 3 as the second value and waits on the same recvContinue handler.
				conn.initSendData( type, 3 );
				HttpConnection.CallBack callBack = recvContinue;
				LayerConnection.ConnectionStart( conn, callBack );
			}
			break;
		}
	}

	//メダル購入時のコールバック
	void callBackBuyMedal( Dialog.BUTTON type )
	{
		// Only OK opens the shop web view; NG leaves the dialog in its current phase.
		if( type == Dialog.BUTTON.OK )
		{
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName		= "ショップ";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps			= "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page			= "payment/index";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose	= true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack		= true;
			SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView" , false );
		}
	}

	//次の行動の結果が入る時
	void recvContinue( HttpConnectionScriptBase script )
	{
		HttpConnectionFarmGetHomeExtentionContinue conn = (HttpConnectionFarmGetHomeExtentionContinue)script;
		// 1 shows success, 2 the secretary offer, 4 the cancel view, and 3 opens a medal-purchase
		// prompt without changing phase; any other code ends the dialog.
		switch( conn.returnCode )
		{
		case 1:
			setDlgSuccess();
			break;
		case 2:
			setDlgSecretaryAsk();
			break;
		case 3:
			{
				string str = "Dメダルが足りません\nDメダルを購入しますか？";
				Dialog.start( gameObject , -300 , Dialog.STYLE.OK_NG , str , "callBackBuyMedal" );
			}
			break;
		case 4:
			setDlgCancel();
			break;
		default:
			end();
			break;
		}
	}

	void callBackSecretaryAsk( Dialog.BUTTON type )
	{
		if( type == Dialog.BUTTON.OK )
		{
            // The parameter type shadows the field, so this.type is needed to send the facility
            // type, here with 1 as the second value.
            HttpConnectionFarmGetHomeExtentionContinue conn = new HttpConnectionFarmGetHomeExtentionContinue();
            conn.initSendData(this.type, 1);
            HttpConnection.CallBack callBack = recvContinue;
            LayerConnection.ConnectionStart(conn, callBack);
        }
		else {
			//継続開始へ
			setDlgContinue();
		}
	}

	//上画面上限を超えているか
	bool checkOver()
	{
		// True when either row is over its reduced cap, for example nowCount 4 with cancelMax 3.
		bool ret = false;
		if( nowCount > cancelMax )
		{
			ret = true;
		}
		if( nowCount2 > cancelMax2 )
		{
			ret = true;
		}
		return ret;
	}

	//拡張施設のレベルから施設の名前を設定する
	void setupExtendFarmStrings( int level, ref string nowIconName, ref string nextIconName )
	{
		//レベル2は中
		if( level == 2 )
		{
			// Levels 2, 3 and 4 each set a size name and the same icon for now and next; any other
			// level leaves all three strings unchanged.
			sizeStr = "中牧場";
			nowIconName = "FarmExtensionFarmM";
			nextIconName = "FarmExtensionFarmM";
		}
		//レベル3は大
		else if( level == 3 )
		{
			sizeStr = "大牧場";
			nowIconName = "FarmExtensionFarmL";
			nextIconName = "FarmExtensionFarmL";
		}
		//レベル4は巨大
		else if( level == 4 )
		{
			sizeStr = "巨大牧場";
			nowIconName = "FarmExtensionFarmG";
			nextIconName = "FarmExtensionFarmG";
		}
	}
	//拡張施設のレベルから施設の名前を設定する
	void setupExtendStableStrings( int level, ref string nowIconName, ref string nextIconName )
	{
		//レベル2は中
		if( level == 2 )
		{
			// Mirrors the farm version with stable names and icons; other levels leave the strings
			// unchanged.
			sizeStr = "中厩舎";
			nowIconName = "FarmExtensionStableM";
			nextIconName = "FarmExtensionStableM";

		}
		//レベル3は大
		else if( level == 3 )
		{
			sizeStr = "大厩舎";
			nowIconName = "FarmExtensionStableL";
			nextIconName = "FarmExtensionStableL";
		}
		//レベル4は巨大
		else if( level == 4 )
		{
			sizeStr = "巨大厩舎";
			nowIconName = "FarmExtensionStableG";
			nextIconName = "FarmExtensionStableG";
		}
	}


	//拡張施設のレベルにより、表示位置を修正する
	void setupExtendFarmLayout( int level )
	{
		// Only level 4 and above shift the row 2 arrow and right label 20 units to the right;
		// lower levels keep the prefab layout.
		if( level > 3 )
		{
			float space = 20.0f;
			Transform pos;
			pos = panelAnchorUp.transform.Find("Panel/Sprite (FarmExtensionArrowS2)");
			if( pos != null ) {
				pos.localPosition += new Vector3( space, 0, 0 );
			}
			UILabel label = panelAnchorUp.transform.Find( "Panel/Label2R" ).gameObject.GetComponent<UILabel>();
			if( label != null ) {
				label.transform.localPosition += new Vector3( space, 0, 0 );
			}
		}
	}

	void changeExtensionDialog()
	{
		// Close and back buttons are turned off, and the page depends on the facility type.
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName		= "施設拡張";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps			= "web";
		if( type == TYPE_FARM )
		{
			SingletonMonoBehaviour<DataManager>.Instance.webView.page		= "extension/updatingfarm";
		}
		else
		{
			SingletonMonoBehaviour<DataManager>.Instance.webView.page		= "extension/updatingstable";
		}
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose	= false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack	= false;
		SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
		SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView" , false );
		// The cancel view is applied before the dialog is destroyed at the end of this frame.
		setDlgCancel();

		//終了する (the web view is left on top; the farm asks farm/get again when it comes back)
		Destroy( gameObject );
	}
}
