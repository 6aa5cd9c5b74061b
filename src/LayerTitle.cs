/*
 * Runs the title screen from first display to the move into the game. Awake starts platform
 * services and shows the default theme. Start clears objects left by earlier scenes and sends the
 * title, init-data, device-token and banner requests, then applies the server's theme once the
 * title response arrives. Pressing start moves the `step` state machine in Update through key
 * setup, an app version check, an asset pre-download and a session request. SessionCheckCallBack
 * then opens the farm scene, or resets settings and opens the takeover or settings scene. The
 * banner coroutine and a 2.5-second timer share `titleAdState`, and the banner is dropped if its
 * image misses that deadline.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

//! タイトル画面
/*!
	@note これはタイトル画面のコントローラクラス
*/
public class LayerTitle : LayerBase
{
	//! 状態遷移定義
	int step = 0;
	//! アンカーアップ
	[SerializeField]
	private GameObject frontViewAnchorUp;
	//! アンカーダウン
	[SerializeField]
	private GameObject frontViewAnchorBottom; 
	[SerializeField]
	private UILabel inviteIdLabel; 
	[SerializeField]
	private UILabel appVersionLabel; 
	[SerializeField]
	private UILabel uuidLabel; 
	[SerializeField]
	private TitleThemeSelector themeSelector;
	[SerializeField]
	private ComplateAssetBundleDownloader complateAssetBundleDownloader;
	[SerializeField]
	private TitleDressUpDirector dressUpDirector; 
	[SerializeField]
	private UISprite titleSprite; 
	/// <summary>
	/// Sent as ad_frame_id in the banner request and in both the impression and click log posts.
	/// </summary>
	private const string AD_FRAME_ID = "20";
	private const string SUIRO_URL = "http://api.banner-ad.example/api/ad";
	private const string SUIRO_LOG_URL = "http://api.banner-ad.example/api/log/ad";
	/// <summary>
	/// NONE means no banner, SUIRO_PREPARE means a request is in flight and still allowed to show,
	/// and SUIRO means the banner is displayed.
	/// </summary>
	public enum TITLE_AD_STATE{
		AD_STATE_NONE = 0,
		AD_STATE_SUIRO_PREPARE,
		AD_STATE_SUIRO,
	}
	/// <summary>
	/// Written by both showSuiroBanner and countSuiroTimer, so whichever runs first decides whether
	/// a late image is shown.
	/// </summary>
	private TITLE_AD_STATE titleAdState;
	private string suiroBannerUrl = string.Empty;
	/// <summary>
	/// Stays "0" until a banner has loaded; sendSuiroClickLog sends nothing while it is "0".
	/// </summary>
	private string suiroAdId = "0";
	/// <summary>
	/// Cleared by OnPushButtonStart to block repeat presses, and set again only when the version
	/// check fails.
	/// </summary>
	private bool enablesPushButtonStartFlg = true;

	//=========================================================================
	//
	//　ローカル関数
	//
	//=========================================================================	
	void Awake()
	{
		/// NeighUtilityPluginの初期化
		NeighUtilityPlugin.init();
		SingletonMonoBehaviour<MbaasManager>.Instance.Initialize();
		SingletonMonoBehaviour<VideoAdManager>.Instance.Initialize();
		SingletonMonoBehaviour<NeighFirebase.FirebaseManager>.Instance.Initialize();

		/// バッジをリセットする
		try{
			// Wrapped in try so a plugin exception is only logged and Awake still goes on to apply
			// the theme.
			LocalNotificationPlugin.DeleteBadge();
		}catch(System.Exception e){
			Debug.Log("error title  LocalNotificationPlugin = " + e);
		}
		// Binds the start button through the default theme at once, before the server chooses a
		// theme in Start.
		ApplyTheme(TitleThemeSelector.ThemeType.Default);
	}
	
	void Start()
	{
		// Registered here and cleared again in OnDestroy.
		ResolutionSupport.entryAnchorUp( frontViewAnchorUp, false );
		ResolutionSupport.entryAnchorBottom( frontViewAnchorBottom, false );
		
		/// チャットセッションが起動されているなら終了する
		if(SingletonMonoBehaviour<ChatSession>.Instance.Client.IsLogin)
		{
			// A new chat session is opened with the invite id after a successful session check, so
			// an existing login is ended first.
			SingletonMonoBehaviour<ChatSession>.Instance.DestroySession();
		}

		/// 残ったモーダルを削除
		Destroy(GameObject.Find("CommonFadePlane(Clone)"));
		
		// Leftover tutorial and race-opening objects from a previous scene are removed; Destroy is
		// skipped for the camera component when no "Camera(3D)" exists.
		Destroy(GameObject.Find("Tutorial(Clone)"));
		GameObject gobjectCamera3D = GameObject.Find("Camera(3D)");
		if(gobjectCamera3D != null){
			Destroy(gobjectCamera3D.GetComponent<RaceOpeningCamera>());
		}
		
		/// ゲームオブッジェクトWorldが残っている場合は初期化しておく
		GameObject worldObject = GameObject.Find("World");
		// Other scenes can expect a "World" object, so it is created when missing or emptied when
		// it survives.
		if(worldObject == null){
			worldObject = new GameObject("World");
		}else{
			worldObject.DestroyChildren();
		}
		
		// Zero-length black fade of type OUT; the matching 0.2-second IN fade runs only after the
		// title response arrives.
		fadeStart(Color.black, 0.0f, E_FADE_TYPE.OUT, null  );
		
		// The title BGM starts only in the callback, after the asset bundle list request
		// completes.
		SingletonMonoBehaviour<AssetBundleListUpdater>.Instance.Request(() => SoundManager.playBgm(SoundManager.BGM.TITLE));
		UtilityNGUI.SetTextToUILabel( appVersionLabel, MakeAppVersionText() );
		UtilityNGUI.SetTextToUILabel( inviteIdLabel, MakeInviteIdText() );
		UtilityNGUI.SetTextToUILabel( uuidLabel, MakeUUIDText() );

		InitSendDataConnectionStart();

		// Started by name, like countSuiroTimer and sendSuiroClickLog.
		StartCoroutine("showSuiroBanner");

		SingletonMonoBehaviour<MbaasManager>.Instance.RequestGetDeviceToken(
			(i_token) => 
			{
				Debug.Log("LayerTitle RequestGetDeviceToken : " + i_token);
				// The token is stored on ConnectionData for later requests whenever the callback
				// fires.
				ConnectionData.getInstance().setDeviceToken(i_token);
			});


		var httpConnection = new HttpConnectionTitle();
		httpConnection.initSendData();
		LayerConnection.ConnectionStart(httpConnection, i_resultConnection => 
		{
			// The callback result is cast to HttpConnectionTitle, so the title connection must
			// hand back its own type.
			var connTitle = (HttpConnectionTitle)i_resultConnection;
			var themeType = connTitle.ThemeType;
			var fallbackType = connTitle.FallbackThemeType;
			// If the server's theme is not defined in the selector, the server-given fallback
			// theme is used instead.
			ApplyTheme(themeSelector.IsDefinedThemeType(themeType) ? themeType : fallbackType);

			// The effect enum is passed as its int value; TitleDressUpDirector registers kits
			// under those same ints.
			if (dressUpDirector != null) dressUpDirector.HijackStart((int)connTitle.DressUpEffectType);

			fadeStart(Color.black, 0.2f, E_FADE_TYPE.IN, null);
		});
	}
	
	// 終了時処理
	void OnDestroy()
	{
		ResolutionSupport.clearAnchorUp( frontViewAnchorUp );
		ResolutionSupport.clearAnchorBottom( frontViewAnchorBottom );
		// Undoes the NeverSleep setting made in step 1 of Update.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// The loading flag is reset only on a normal scene exit, not while the application is
		// quitting.
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<DataManager>.Instance.longLoadingFlag = false;
		}
	}

	private void ApplyTheme(TitleThemeSelector.ThemeType i_type)
	{
		// Without a selector no theme is shown and the start button is never bound, but the screen
		// continues.
		if(themeSelector == null)
		{
		    Debug.Log("LayerTitle SelectTheme : ThemeSelector is null.");
		    return;
		}
		// Each theme gets OnPushButtonStart as its start button handler.
		themeSelector.Select(i_type, OnPushButtonStart);
	}

	private string MakeAppVersionText()
	{
		string text = "Version " + SingletonMonoBehaviour<DataManager>.Instance.appInfo.version;
		return text;
	}

	private string MakeInviteIdText()
	{
		string text = string.Empty;
		// INVITE_ID is saved after a successful session check, so on a first launch the label
		// stays empty.
		string inviteId = PreviewLabs.PlayerPrefs.GetString("INVITE_ID");
		if(inviteId != string.Empty)
		{
			text = "ID:" + inviteId;
		}
		return text;
	}

	private string MakeUUIDText()
	{
		string text = string.Empty;
		// The label always gets the "UUID:" prefix, even when the id is empty.
		string uiId = SingletonMonoBehaviour<PluginManager>.Instance.getUIID();
		return "UUID:" + uiId;
	}
	
	private IEnumerator showSuiroBanner() {
		string idfa = NeighUtilityPlugin.getIDFA();
		// PREPARE must still be in place when the image arrives, or the banner is not shown.
		titleAdState = TITLE_AD_STATE.AD_STATE_SUIRO_PREPARE;
		
		// The timer runs alongside both downloads and can cancel the display after 2.5 seconds.
		StartCoroutine("countSuiroTimer");

		string suiroUrl = string.Empty;
		// The idfa parameter is left out when the plugin returns no value.
		if (string.IsNullOrEmpty(idfa)) {
			suiroUrl = SUIRO_URL + "?ad_frame_id="+AD_FRAME_ID+"&app_version="+GeneralDefine.AppInfo.VERSION_CLIENT;
		} else {
			suiroUrl = SUIRO_URL + "?idfa="+idfa+"&ad_frame_id="+AD_FRAME_ID+"&app_version="+GeneralDefine.AppInfo.VERSION_CLIENT;
		}
		using (WWW w = new WWW(suiroUrl)) {
			yield return w;
			
			// api通信でエラー
			if(!string.IsNullOrEmpty(w.error)) {
				titleAdState = TITLE_AD_STATE.AD_STATE_NONE;
				yield break;
			}
			
			// The response is unescaped before JSON parsing.
			string wwwText = Regex.Unescape(w.text);
			JSONObject json = new JSONObject(wwwText, -2, false, false);
			string imageUrl = json.GetField("image_url").str;
			
			using (WWW w2 = new WWW(imageUrl)) {
				yield return w2;
				
				// banner取得でエラー
				if(!string.IsNullOrEmpty(w2.error)) {
					titleAdState = TITLE_AD_STATE.AD_STATE_NONE;
					yield break;
				}else{
					/// active状態でない場合は表示しない
					if(titleAdState != TITLE_AD_STATE.AD_STATE_SUIRO_PREPARE){
						yield break;
					}
					titleAdState = TITLE_AD_STATE.AD_STATE_SUIRO;
				}
				suiroBannerUrl = json.GetField("link_url").str;
				suiroAdId = json.GetField("ad_id").ToString();
				
				// LoadImageIntoTexture replaces the texture's contents and size with the
				// downloaded image, so the initial size only matters until then.
				Texture2D tex2d = new Texture2D(50, 320, TextureFormat.ARGB32, false, true);
				w2.LoadImageIntoTexture(tex2d);
				
				// Requires a "ButtonSuiro" child with a "Background" UITexture under the bottom
				// anchor; the button stays hidden until an image loads.
				GameObject suiroObject = frontViewAnchorBottom.transform.Find("ButtonSuiro").gameObject;
				UITexture tex = suiroObject.transform.Find("Background").GetComponent<UITexture>();
				tex.mainTexture = tex2d;
				suiroObject.SetActive(true);
				tex2d = null;

				WWWForm form = new WWWForm();
				if (!string.IsNullOrEmpty(idfa)) {
					form.AddField("idfa", idfa);
				}
				form.AddField("ad_frame_id", AD_FRAME_ID);
				form.AddField("ad_id", suiroAdId);
				// log_type 0 marks an impression; sendSuiroClickLog uses 1 for a click.
				form.AddField("log_type", 0.ToString());
				using (WWW w3 = new WWW(SUIRO_LOG_URL, form)) {
					yield return w3;
					
					if(string.IsNullOrEmpty(w3.error)) {
						Debug.Log("Suiro IMP Log Send Success");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 間に合わなかったら即終了するタイマー
	/// </summary>
	private IEnumerator countSuiroTimer() {
		yield return new WaitForSeconds (2.5f);
		// Only a banner still in PREPARE is cancelled; one already shown stays shown.
		if(titleAdState == TITLE_AD_STATE.AD_STATE_SUIRO_PREPARE){
			titleAdState = TITLE_AD_STATE.AD_STATE_NONE;
		}
	}

	void Update()
	{
		// Step 0 waits for the start press, 1 is set by OnPushButtonStart, 2 waits for the version
		// check callbacks, 20 waits for the download, and 100 is idle after the session request.
		switch(step)
		{
			case 0:
				// Only in step 0 does the Android back button quit the application.
				if( UtilityFunction.WhetherPushedAndroidBackbutton() )
				{
					Application.Quit();
				}
				break;
			case 1:
				// Kept on until OnDestroy restores the system setting.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				SingletonMonoBehaviour<DataManager>.Instance.longLoadingFlag = true;

				/// 暗号キーの生成
				string publicKeyString = PreviewLabs.PlayerPrefs.GetString( "CNCT_DATA0" );
				string privateKeyString = PreviewLabs.PlayerPrefs.GetString( "CNCT_DATA1" );
				// Stored with its digits swapped by encryption, so it is decoded before the empty
				// check; an empty stored value stays empty.
				privateKeyString = decryption( privateKeyString );
				// If either key is missing, a new pair is generated and both are overwritten so
				// the stored pair stays matched.
				if( publicKeyString == string.Empty || privateKeyString == string.Empty )
				{
					Debug.Log("******** create RSA key ********");
					RSA.CreateKeys( out publicKeyString, out privateKeyString );
					PreviewLabs.PlayerPrefs.SetString( "CNCT_DATA0", publicKeyString );
					PreviewLabs.PlayerPrefs.SetString( "CNCT_DATA1", encryption( privateKeyString ) );
					PreviewLabs.PlayerPrefs.Flush();
				}
				ConnectionData cD = ConnectionData.getInstance();
				// Keys are set on ConnectionData before any later request in this flow.
				cD.setPrivateKeyAndPublicKey( privateKeyString, publicKeyString );

				/// アプリのバージョンチェック開始
				gameObject.GetComponent<AppVersionChecker>().CheckStart( gameObject, Callback_AppVersionCheckSuccess , Callback_AppVersionCheckFailure , true );
				// Ends the loading display that OnPushButtonStart began.
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
				// Step 2 does nothing, so the version check callbacks alone decide the next step.
				step = 2;
				break;
			case 2:
				break;
			case 20:
				// Polled each frame; the session request is sent once, when the pre-download has
				// finished.
				if(!complateAssetBundleDownloader.IsDownloadProcess())
				{
					sessionConnectionStart();
					step = 100;
				}
				break;
			case 100:
				break;
		}
	}

	private void Callback_AppVersionCheckSuccess()
	{
		// Runs the PRE download for the title page; Update then waits on IsDownloadProcess in step
		// 20.
		complateAssetBundleDownloader.launchDownloader(
			gameObject,
			ComplateAssetBundleDownloader.E_DOWNLOAD_MODE.PRE,
			ComplateAssetBundleDownloader.E_DOWNLOAD_PAGE.TITLE);
		
		/// アラートをオフにする
		complateAssetBundleDownloader.DisableMessageCompleted();
		// The downloader's completion and cancel messages are switched off here.
		complateAssetBundleDownloader.DisableMessageCanceled();
		
		step = 20;
	}

	private void Callback_AppVersionCheckFailure()
	{
		// Returns to the waiting step and unlocks the start button so the player can try again.
		step = 0;
		enablesPushButtonStartFlg = true;
	}

	/// @fn		OnPushButtonStart()
	/// @brief 	ボタン「スタート」押下イベント
	public void OnPushButtonStart( GameObject i_buttonObject )
	{
		/// 二つ連続して同じボタンを押されないようにフラグ管理
		if( enablesPushButtonStartFlg == false )
		{
			return;
		}

		// The integer Random.Range excludes its upper bound, so 0 comes up 1 time in 16 and plays
		// the breath sound; the other 15 play the neigh.
		if( Random.Range( 0, 16 ) != 0 )
		{
			SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
		}
		else
		{
			SoundManager.playSe(SoundManager.SE.HORSE_BREATH);
		}

		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		
		// Update performs the start sequence in step 1 on the next frame.
		step = 1;
		enablesPushButtonStartFlg = false;

		ApplicationInsight.SendSessionStart();
	}

	/// @fn		sessionConnectionStart()
	/// @brief	セッション通信開始処理
	private void sessionConnectionStart()
	{
		// The result arrives in SessionCheckCallBack.
		HttpConnection conn = LayerConnection.CreateSessionConnection(SessionCheckCallBack);
		LayerConnection.ConnectionStart(conn);
	}

	/// @fn 	SessionCheckCallBack()
	/// @param  script 通信結果
	/// @brief	セッション通信被呼出しコールバック関数
	public void SessionCheckCallBack( HttpConnectionScriptBase script )
	{
		HttpConnectionScriptSessionAuth http_script = (HttpConnectionScriptSessionAuth)script;
		// Both result strings are checked separately; any other result changes nothing, and step
		// stays at 100.
		string resultString = http_script._resultString;

		// 認証成功
		if( resultString.CompareTo("success") == 0 )
		{
			/// inviteId取得
			string inviteId = http_script.inviteId;
			
			/// プッシュの受信フラグ
			var isPushEnable = http_script.isPushEnable;

			/// MBaaSにinviteIdを登録
			SingletonMonoBehaviour<MbaasManager>.Instance.SaveInstallation(inviteId, isPushEnable);

			/// 厩舎へ遷移
			SoundManager.nextBgm(SoundManager.BGM.FARM);
			// The farm scene change is requested before the invite id is saved and the chat
			// session is opened.
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush(
				"sceneFarm",
				true,
				true,
				true,
				0.2f);
			
			// Saved so MakeInviteIdText shows it on the next visit to the title.
			PreviewLabs.PlayerPrefs.SetString("INVITE_ID", inviteId);
			PreviewLabs.PlayerPrefs.Flush();

			/// チャットセッション開始
			SingletonMonoBehaviour<ChatSession>.Instance.Connect(inviteId);
			
			// Runs after the invite id is saved and the chat session is connected.
			rewardNoahReceive( inviteId );
		}
		// サーバー上に存在しないデータ( 情報をリセットする )
		if( resultString.CompareTo("no_data") == 0 )
		{
			// Each of these eight stored flags is set back to 0 before the player is sent to
			// takeover or settings.
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_BGM", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_SE", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_ENV", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_JINGLE", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "TRAINING_FLAG_DIRECT", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "GACHA_FLAG_DIRECT", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "HORSE_MIX_FLAG_DIRECT", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "PUSH_NOTIFICATION", 0 );
			// appleCheckFlag false leads to the takeover scene, and true leads to the settings
			// scene.
			if(SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag == false)
			{
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush( 
				"sceneTakeOver",
				true,
				true,
				true,
				0.2f);
			}
			else
			{
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush( 
			"sceneSetting",
				true,
				true,
				true,
				0.2f);
			}
		}
	}

	private void InitSendDataConnectionStart()
	{
		HttpConnectionInitSendData http = new HttpConnectionInitSendData();
		http.initSendData();
		// Sent once from Start; no result callback is passed.
		LayerConnection.ConnectionStart(http);
	}
	/// @fn		pushButtonUserReset()
	/// @brief	UUIDを再登録
	public void pushButtonUserReset()
	{
		UtilityFunction.debugLog( "UIID-DELETE" );
		// The id is deleted and the label is rebuilt at once, so it shows whatever getUIID now
		// returns.
		SingletonMonoBehaviour<PluginManager>.Instance.deleteUIID();
		UtilityNGUI.SetTextToUILabel( uuidLabel, MakeUUIDText() );
	}

	/// @fn		pushButtonAssetReset()
	/// @brief	AssetCacheを再登録
	public void pushButtonAssetReset()
	{
		UtilityFunction.debugLog( "Cache-DELETE" );
		SingletonMonoBehaviour<AssetBundleManager>.Instance.ClearCache();
	}

	/// @fn		pushButtonInformation()
	/// @brief	「インフォメーション」ボタンが押された時呼ばれる
	public void pushButtonInformation()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		// The platform id and client version are passed as query parameters to the information
		// page.
		string uriQuery = "info_title/index?platformid=" + UtilityProject.getPlatformId() + "&ver=" + GeneralDefine.AppInfo.VERSION_CLIENT;
		webView.Launch("sceneWebView","お知らせ",uriQuery,true,true,true);
	}
	/// @fn		pushButtonSupportWidget()
	/// @brief	メールサーポートボタン
	public void pushButtonSupportWidget()
	{
		SoundManager.playSe(SoundManager.SE.OK);
	
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneSupportWidget");

	}
	
	/// @fn		pushButtonSuiro()
	/// @brief	スポンサーボタンタップ
	public void pushButtonSuiro() {
		// Does nothing until a banner has loaded, because link_url is set only after its image
		// download succeeds.
		if (suiroBannerUrl.CompareTo (string.Empty) != 0) {
			// The click log is started before the URL opens, and neither waits on the other.
			StartCoroutine("sendSuiroClickLog");
			Application.OpenURL(suiroBannerUrl);
		}
	}
	
	/// @fn		PushButtonEnvSettings()
	/// @brief	環境設定ボタン押下
	public void PushButtonEnvSettings()
	{
		/// 使用なし
	}
	

	private IEnumerator sendSuiroClickLog() {
		string idfa = NeighUtilityPlugin.getIDFA ();
		// Skips the click log when no banner id was ever loaded.
		if (suiroAdId == "0") {
			yield break;
		}

		WWWForm form = new WWWForm();
		if (!string.IsNullOrEmpty(idfa)) {
			form.AddField("idfa", idfa);
		}
		form.AddField("ad_frame_id", AD_FRAME_ID);
		form.AddField("ad_id", suiroAdId);
		// log_type 1 marks a click; the impression log uses 0.
		form.AddField("log_type", 1.ToString());
		using (WWW w = new WWW(SUIRO_LOG_URL, form)) {
			yield return w;
			
			if(string.IsNullOrEmpty(w.error)) {
				Debug.Log("Suiro Click Log Send Success");
			}
		}
	}
	
	// 暗号
	//  0    9
	//  1    8 
	//  2    7
	//  3    6
	//  4    5
	//  5    4
	//  6    3
	//  7    2
	//  8    1
	//  9    0
	// 入力された文字列を暗号化する
	private string encryption( string str )
	{
		// Replaces each digit d with 9 - d and leaves other characters unchanged, so "a3b7"
		// becomes "a6b2"; any ':', ';' or ',' makes it return an empty string.
		System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex( "[0-9]" );
		StringBuilder crypt = new StringBuilder( str );
		

		char[] lAay_hitword = { ':' , ';' , ','};
		int lret = str.IndexOfAny( lAay_hitword );
	
		if( lret != -1 )
		{
			Debug.Log( "***** hit error char    idx -> " + lret.ToString() );
			return string.Empty;
		}
		
		int cnt = str.Length;
		for (int i = 0; i < cnt; ++i)
		{
			char ch = crypt[i];	

			if (rg.IsMatch(ch.ToString()))
			{
				int num = int.Parse(ch.ToString());
				string str_aft = string.Empty + (9 - num);
				// The replace covers only index i with count 1, so the length never changes and
				// later indexes stay aligned.
				crypt.Replace(ch.ToString(), str_aft, i, 1);
			}		
		}

		return crypt.ToString();
	}
	
	// 入力された文字列を解読する
	private string decryption( string str )
	{
		// Uses the same 9 - d digit mapping as encryption, which reverses it because 9 - (9 - d) =
		// d; there is no forbidden-character check here.
		System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex( "[0-9]" );
		StringBuilder crypt = new StringBuilder( str );

		int cnt = str.Length;
		for (int i = 0; i < cnt; ++i)
		{
			char ch = crypt[i];	

			if (rg.IsMatch(ch.ToString()))
			{
				int num = int.Parse(ch.ToString());
				string str_aft = string.Empty + (9 - num);
				crypt.Replace(ch.ToString(), str_aft, i, 1);
			}		
		}

		return crypt.ToString();
	}

	private void rewardNoahReceive( string i_inviteId )
	{
		// Nothing is sent unless NoahManager is connected and an invite id is present.
		if( !SingletonMonoBehaviour<NoahManager>.Instance.IsConnected 
			|| string.IsNullOrEmpty(i_inviteId))
		{
			return;
		}
		SingletonMonoBehaviour<NoahManager>.Instance.SendUserId(i_inviteId);
		string noahId = SingletonMonoBehaviour<NoahManager>.Instance.NoahId;
		// The NoahId is registered with the server only when NoahManager already has one.
		if(!string.IsNullOrEmpty( noahId ))
		{
			var conn = new HttpConnectionNoahResistNoahId();
			conn.initSendData(i_inviteId, noahId);
			LayerConnection.ConnectionStart(conn);
		}
	}

	private void NoahUserDataClear()
	{
	}
}
