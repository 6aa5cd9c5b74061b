using UnityEngine;
using PreviewLabs;

public class layerOption : ScrollViewLayer
{
	private delegate void AssedtDownloadingFunction();

	private bool pushDestroyFlag;
	private ComplateAssetBundleDownloader complateAssetBundleDownloader;
	private AssedtDownloadingFunction assetDownloadingFunction;

	private GameObject soundViewObject;
	private GameObject qualityViewObject;
	private GameObject cacheViewObject;
	private GameObject advancesMonthObject;
	private GameObject zaltevikIDViewObject;
	private GameObject pushNotificationViewObject;
	private GameObject breedCommentObject;
	private GameObject raceEffectViewObject;

	protected override void Awake() 
	{
		base.Awake();

		complateAssetBundleDownloader = gameObject.GetComponent<ComplateAssetBundleDownloader>();
		if( complateAssetBundleDownloader == null ) Debug.Log("ComplateAssetBundleDownloader is not found.");
		
		fadeStart(Color.black, 0, LayerBase.E_FADE_TYPE.OUT, null);
	}

	protected override void Start()
	{
		base.Start();

		soundViewObject = AddView("prefabs/Layout/Option/SoundView");
		qualityViewObject = AddView("prefabs/Layout/Option/3DQualityView");
		cacheViewObject = AddView("prefabs/Layout/Option/CacheView");
		advancesMonthObject = AddView("prefabs/Layout/Option/AdvancesMonthView");
		raceEffectViewObject = AddView("prefabs/Layout/Option/RaceEffectView");
		if (!DataManager.Instance.appInfo.appleCheckFlag)
		{
			zaltevikIDViewObject = AddView("prefabs/Layout/Option/ZaltevikIDView");
		}
		pushNotificationViewObject = AddView("prefabs/Layout/Option/PushNotificationView");
		ActivateViews(false);
		connectionOptionAccess();
	}

	/// <summary>
	/// View有効化切替
	/// </summary>
	/// <param name="i_flag">If set to <c>true</c> i_flag.</param>
	private void ActivateViews(bool i_flag)
	{
		if (soundViewObject != null)
		{
			soundViewObject.SetActive(i_flag);
		}
		if (qualityViewObject != null)
		{
			qualityViewObject.SetActive(i_flag);
		}
		if (cacheViewObject != null)
		{
			cacheViewObject.SetActive(i_flag);
		}
		if (advancesMonthObject != null)
		{
			advancesMonthObject.SetActive(i_flag);
		}
		if (raceEffectViewObject != null)
		{
			raceEffectViewObject.SetActive(i_flag);
		}
		if (zaltevikIDViewObject != null)
		{
			zaltevikIDViewObject.SetActive(i_flag);
		}
		if (pushNotificationViewObject != null)
		{
			pushNotificationViewObject.SetActive(i_flag);
		}
	}

	/// <summary>
	/// Scriptオブジェクトに紐づいたViewプレハブを追加する.
	/// </summary>
	/// <returns>The view.</returns>
	/// <param name="i_path">Path.</param>
	private GameObject AddView(string i_path)
	{
		var viewObj = Instantiate(Resources.Load(i_path)) as GameObject;
		uiScrollView.AddItem(viewObj, true);
		viewObj.GetComponent<NGUIButtonMessageObserver>().Parent = gameObject;
		return viewObj;
	}

	/// <summary>
	/// OP接続
	/// </summary>
	private void connectionOptionAccess()
	{
		HttpConnectionFarmOptionAccess script = new HttpConnectionFarmOptionAccess();
		script.initSendData();
		
		HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvOptionAccess);
		LayerConnection.ConnectionStart(script, callBack);
	}

	/// <summary>
	/// OP受信後の処理
	/// </summary>
	/// <param name="script"></param>
	private void recvOptionAccess(HttpConnectionScriptBase script)
	{
		// レスポンスからデータ取得
		HttpConnectionFarmOptionAccess access = (HttpConnectionFarmOptionAccess) script;
		if (access.DisplayBreedComment == 1)
		{
			// 表示がONの場合は追加
			breedCommentObject = AddView("prefabs/Layout/Option/BreedCommentView");
		}
		// ボタンを表示
		ActivateViews(true);
		updateButtonState();

		// ちらつき防止のため戻ってきてからフェードする.
		fadeStart(Color.black, 0.5f, LayerBase.E_FADE_TYPE.IN, null);

		switch ((HttpConnectionFarmOptionAccess.ATEAMID_RESULT_CODE) access.ZaltevikIdResultCode)
		{
		case HttpConnectionFarmOptionAccess.ATEAMID_RESULT_CODE.Maintenance:
			if (zaltevikIDViewObject != null)
			{
				var obj = zaltevikIDViewObject.transform.Find("Button(Home)").gameObject;
				obj.GetComponent<UIButton>().isEnabled = false;
				var labelObj = obj.transform.Find("Label").gameObject;
				labelObj.GetComponent<UILabel>().color = Color.gray;
			}
			break ;
		case HttpConnectionFarmOptionAccess.ATEAMID_RESULT_CODE.NotEntry:
			break;
		case HttpConnectionFarmOptionAccess.ATEAMID_RESULT_CODE.AlreadyEntry :
			break ;
		}
	}

	/// <summary>
	/// OP通知設定後の処理
	/// </summary>
	/// <param name="script"></param>
	private void recvOptionPushNotification(HttpConnectionScriptBase script)
	{
	}

	private void OnDestroy()
	{
		base.OnDestroy();
		
		//すぐに反映したい設定はここにて
		PreviewLabs.PlayerPrefs.Flush();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		if (ApplicationDetector.IsApplicationQuitting == false)
		{
			SingletonMonoBehaviour<DataManager>.Instance.longLoadingFlag = false;	
		}
	}
	
	/// <summary>
	/// assetロード時の戻るボタンを無効化する
	/// </summary>
	private void Update()
	{
		if( assetDownloadingFunction != null ) assetDownloadingFunction();
		else {
			#if UNITY_ANDROID && !UNITY_EDITOR
			if( Application.platform == RuntimePlatform.Android ) {
				if( Input.GetKeyUp( KeyCode.Escape ) ) pushButtonClose();
			}
			#endif	
		}
	}

	/// <summary>
	/// ボタンのON/OFF表示
	/// </summary>
	private void updateButtonState()
	{
		UILabel label;
		GameObject sprite;
		
		int flag_bgm = 0;
		int flag_se  = 0;
		int flag_training_month = 0;
		int flag_race = 0;
		
		flag_bgm = PreviewLabs.PlayerPrefs.GetInt( "SOUND_MANAGER_FLAG_BGM", 0 );
		label = soundViewObject.transform.Find("Button(Bgm)/Label").gameObject.GetComponent<UILabel>();
		sprite = soundViewObject.transform.Find("Button(Bgm)/Background").gameObject;
		if( flag_bgm == 0 ) {
			label.text = "ON"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
		} else {
			label.text = "OFF"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
		}
		
		flag_se = PreviewLabs.PlayerPrefs.GetInt( "SOUND_MANAGER_FLAG_SE", 0 );
		label = soundViewObject.transform.Find("Button(Se)/Label").gameObject.GetComponent<UILabel>();
		sprite = soundViewObject.transform.Find("Button(Se)/Background").gameObject;
		if( flag_se == 0 ) {
			label.text = "ON"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
		} else { 
			label.text = "OFF"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
		}
		
		flag_training_month = PreviewLabs.PlayerPrefs.GetInt( "ADVANCES_MONTH_FLAG_TRAINING", 1 );
		label = advancesMonthObject.transform.Find("Button(MonthTraining)/Label").gameObject.GetComponent<UILabel>();
		sprite = advancesMonthObject.transform.Find("Button(MonthTraining)/Background").gameObject;
		if( flag_training_month == 0 ) {
			label.text = "ON";  
			NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
		} else { 
			label.text = "OFF"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
		}
		
		flag_race    = PreviewLabs.PlayerPrefs.GetInt( "ADVANCES_MONTH_FLAG_RACE",    1 );
		label = advancesMonthObject.transform.Find("Button(MonthRace)/Label").gameObject.GetComponent<UILabel>();
		sprite = advancesMonthObject.transform.Find("Button(MonthRace)/Background").gameObject;
		if( flag_race == 0 ) { 
			label.text = "ON";  
			NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
		} else { 
			label.text = "OFF"; 
			NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
		}
		
		var qualityLv = PreviewLabs.PlayerPrefs.GetInt( "QUALITY_LV", 0 );
		var buttonFastObj = qualityViewObject.transform.Find("Button(QualityFast)/Background").gameObject;
		var buttonNormalObj = qualityViewObject.transform.Find("Button(QualityNormal)/Background").gameObject;
		var buttonHeightObj = qualityViewObject.transform.Find("Button(QualityHeight)/Background").gameObject;
		
		switch (qualityLv)
		{
		case 0:
			NGUISupport.changeSpriteImage( buttonFastObj, "CommonButtonBlue", null );
			NGUISupport.changeSpriteImage( buttonNormalObj, "CommonButtonGray", null );
			NGUISupport.changeSpriteImage( buttonHeightObj, "CommonButtonGray", null );
			break;
		case 1:
			NGUISupport.changeSpriteImage( buttonFastObj, "CommonButtonGray", null );
			NGUISupport.changeSpriteImage( buttonNormalObj, "CommonButtonBlue", null );
			NGUISupport.changeSpriteImage( buttonHeightObj, "CommonButtonGray", null );
			break;
		case 2:
			NGUISupport.changeSpriteImage( buttonFastObj, "CommonButtonGray", null );
			NGUISupport.changeSpriteImage( buttonNormalObj, "CommonButtonGray", null );
			NGUISupport.changeSpriteImage( buttonHeightObj, "CommonButtonBlue", null );
			break;
		default:
			break;
		}

		if (breedCommentObject != null)
		{
			// 育成コメント自動
			var breedCommentAuto = PreviewLabs.PlayerPrefs.GetInt("AUTO_BREED_COMMENT", 0);
			label = breedCommentObject.transform.Find("Button(BreedCommentAuto)/Label").gameObject.GetComponent<UILabel>();
			sprite = breedCommentObject.transform.Find("Button(BreedCommentAuto)/Background").gameObject;
			if (breedCommentAuto == 0)
			{
				label.text = "ON"; 
				NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
			}
			else
			{
				label.text = "OFF"; 
				NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
			}
		}

		if (raceEffectViewObject != null)
		{
			// レースエフェクト表示
			var raceAbilityView = PreviewLabs.PlayerPrefs.GetInt("RACE_ABILITY_VIEW", 0);
			label = raceEffectViewObject.transform.Find("Button(RaceEffect)/Label").gameObject.GetComponent<UILabel>();
			sprite = raceEffectViewObject.transform.Find("Button(RaceEffect)/Background").gameObject;
			if (raceAbilityView == 0)
			{
				label.text = "ON"; 
				NGUISupport.changeSpriteImage( sprite, "CommonButtonBlue", null ); 
			}
			else
			{
				label.text = "OFF"; 
				NGUISupport.changeSpriteImage( sprite, "CommonButtonGray", null );
			}
		}
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	private void pushButtonClose()
	{
		SoundManager.playSe( SoundManager.SE.CLOSE );
		SoundManager.stopBgm(0.1f);
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable( true, true, true );
	}

	/// <summary>
	/// リダイレクトの処理
	/// </summary>
	/// <param name="btnObj">押下ボタンのGameObject</param>
	private void RedirectedOnClick(GameObject btnObj)
	{
		SoundManager.playSe( SoundManager.SE.OK );
		
		bool flag_update_button = true;
		int flag;
	
		/* bgm - flag */
		if( btnObj.name.CompareTo("Button(Bgm)") == 0 ) {
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt( "SOUND_MANAGER_FLAG_BGM", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_BGM", flag );
			if( flag == 0 ) SoundManager.playBgm( SoundManager.getLastBgm() );
			else            SoundManager.stopBgm(0.1f);
		}
		
		/* se  - flag */
		if( btnObj.name.CompareTo("Button(Se)") == 0 ) {
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt( "SOUND_MANAGER_FLAG_SE", 0 );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_SE",  flag );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_ENV",  flag );
			PreviewLabs.PlayerPrefs.SetInt( "SOUND_MANAGER_FLAG_JINGLE",  flag );
		}

		/* training - flag */
		if (btnObj.name.CompareTo("Button(Training)") == 0 )
		{
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt("TRAINING_FLAG_DIRECT", 0);
			PreviewLabs.PlayerPrefs.SetInt("TRAINING_FLAG_DIRECT", flag);
		}

		/* gacha - flag */
		if (btnObj.name.CompareTo("Button(Gacha)") == 0 )
		{
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt("GACHA_FLAG_DIRECT", 0);
			PreviewLabs.PlayerPrefs.SetInt("GACHA_FLAG_DIRECT", flag);
		}

		/* horse mix - flag */
		if (btnObj.name.CompareTo("Button(HorseMix)") == 0 )
		{
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt("HORSE_MIX_FLAG_DIRECT", 0);
			PreviewLabs.PlayerPrefs.SetInt("HORSE_MIX_FLAG_DIRECT", flag);
		}

		/* 品質 - fast */
		if (btnObj.name.CompareTo("Button(QualityFast)") == 0 )
		{
			PreviewLabs.PlayerPrefs.SetInt("QUALITY_LV", 0);
		}

		/* 品質 - normal */
		if (btnObj.name.CompareTo("Button(QualityNormal)") == 0 )
		{
			PreviewLabs.PlayerPrefs.SetInt("QUALITY_LV", 1);
		}

		/* 品質 - height */
		if (btnObj.name.CompareTo("Button(QualityHeight)") == 0 )
		{
			PreviewLabs.PlayerPrefs.SetInt("QUALITY_LV", 2);
		}

		/* 成長の月表示 - 育成 */
		if (btnObj.name.CompareTo("Button(MonthTraining)") == 0 )
		{
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt("ADVANCES_MONTH_FLAG_TRAINING", 1);
			PreviewLabs.PlayerPrefs.SetInt("ADVANCES_MONTH_FLAG_TRAINING", flag);
		}
		
		/* 成長の月表示 - レース */
		if (btnObj.name.CompareTo("Button(MonthRace)") == 0 )
		{
			flag = 1 - PreviewLabs.PlayerPrefs.GetInt("ADVANCES_MONTH_FLAG_RACE", 1);
			PreviewLabs.PlayerPrefs.SetInt("ADVANCES_MONTH_FLAG_RACE", flag);
		}

		/* プッシュ設定 */
		if( btnObj.name.CompareTo("Button(Push)") == 0 )
		{
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "通知設定";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "option/notification";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.withSocialNetworkUI = false;
			SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView", false );
			return;
		}

		/* キャッシュ一括DL */
		else if( btnObj.name.CompareTo("Button(ChacheLoad)") == 0 )
		{
			complateAssetBundleDownloader.launchDownloader( gameObject, ComplateAssetBundleDownloader.E_DOWNLOAD_MODE.FULL, ComplateAssetBundleDownloader.E_DOWNLOAD_PAGE.OPTION );
			assetDownloadingFunction = assetDownloading;
			return;
		}

		/* ヘルプ */
		else if( btnObj.name.CompareTo("Button(Link)") == 0 )
		{

			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ヘルプ";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "help/guide?iid=faq&cid=services&id=36&disable_help_top=1";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.withSocialNetworkUI = false;
			SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView", false );
			return;
		}
		
		/* ATEAMID HOME */
		else if( btnObj.name.CompareTo("Button(Home)") == 0 )
		{
			pushZaltevikIdHome();
			return;
		}
		/* 交配コメント自動 */
		else if (btnObj.name.CompareTo("Button(BreedCommentAuto)") == 0)
		{
			var breedCommentAuto = PreviewLabs.PlayerPrefs.GetInt("AUTO_BREED_COMMENT", 0);
			PreviewLabs.PlayerPrefs.SetInt("AUTO_BREED_COMMENT", (breedCommentAuto == 0) ? 1 : 0);
		}
		/* レースエフェクト表現 */
		else if (btnObj.name.CompareTo("Button(RaceEffect)") == 0)
		{
			var raceAbilityView = PreviewLabs.PlayerPrefs.GetInt("RACE_ABILITY_VIEW", 0);
			PreviewLabs.PlayerPrefs.SetInt("RACE_ABILITY_VIEW", (raceAbilityView == 0) ? 1 : 0);
		}
		
		if( flag_update_button ) updateButtonState();
	}

	/// <summary>
	/// zaltevikIDの処理
	/// </summary>
	private void pushZaltevikIdHome()
	{
		SingletonMonoBehaviour<DataManager>.Instance.zaltevikIdBridge.openZaltevikIdHome();
	}

	/// <summary>
	/// dialogCloseListenerの処理
	/// </summary>
	/// <param name="type">Type.</param>
	private void assetLoad(Dialog.BUTTON type)
	{
		if( type == Dialog.BUTTON.OK ) 
		{
			complateAssetBundleDownloader.launchDownloader( gameObject, ComplateAssetBundleDownloader.E_DOWNLOAD_MODE.FULL, ComplateAssetBundleDownloader.E_DOWNLOAD_PAGE.OPTION );
			assetDownloadingFunction = assetDownloading;
		}
	}

	/// <summary>
	/// assetダウンロード動作
	/// </summary>
	private void assetDownloading()
	{
		if( complateAssetBundleDownloader.IsDownloadProcess() == false ) {
			assetDownloadingFunction = null;
		}
	}
	
	private void callBackGoTitle()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.pop( false );
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush( "sceneTitle", true, true, true, 0.2f );
	}
}
