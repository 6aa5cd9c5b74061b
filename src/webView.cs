/*
 * Hosts a web page inside a Unity scene and bridges it to the game. Launch writes the title, URL
 * and button flags into the shared DataManager.webView record and pushes one of three web scenes.
 * Start reads that record, creates a separate WebViewObject, wires its load, cookie and scheme
 * callbacks, and loads the first URL behind a zero-length fade. Page scripts drive the game
 * through JSON messages that callbackIframe routes with SendMessage, or through in-app scheme URLs
 * that InAppMethod_Call resolves by reflection; that is how most private handlers below are
 * reached. A URL history drives the back button, and OnDestroy resets the shared record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Subclasses change behaviour through the virtual Initialize, addButton*, setDisplayMode,
/// callbackLoadURLPrepareFinished, pushButtonClose and OnDestroy members. Awake, Start, Update and
/// OnDestroy follow the Unity lifecycle, so Awake's components exist before Start uses them.
/// </summary>
public class webView : LayerBase
{
	/// <summary>
	/// Only webViewSceneFinish sets this, and nothing resets it, so every later close request is
	/// ignored.
	/// </summary>
	public bool IsClosing { get; private set; }

	public webViewButtonBack ButtonBack
	{
		get { return this.webViewButtonBack; }
	}

	public webViewButtonClose ButtonClose
	{
		get { return this.webViewButtonClose; }
	}

	public webViewButtonReload ButtonReload
	{
		get { return this.webViewButtonReload; }
	}

	// メッセージやりとりに関する定義
	private const string WEBVIEWOBJECT_NAME = "WebViewObject";
	/// <summary>
	/// Serves both as the URL query parameter read in finishLoadCallback and as the JSON key read
	/// in changeDisplayMode. Its value is the integer of an E_DISPLAY_MODE member.
	/// </summary>
	private const string DISPLAYMODE_QUERY  = "neigh_displaymode";

	// インスペクタから設定するビュー類
	[SerializeField]
	protected GameObject headerObject = null;

	/// <summary>
	/// Lives on its own root GameObject created in Start, not under this object, which is why
	/// OnDestroy destroys that GameObject explicitly.
	/// </summary>
	[HideInInspector]
	public WebViewObject myWebview = null;

	// ビュー生成用
	private GameObject anchorUpObj = null;
	/// <summary>
	/// Stays null when Anchor(Up)/socialNetworkingUI is absent, so every use checks for null first.
	/// </summary>
	private GameObject socialNetwrokFrame = null;			// Webview表示時に同時に使用するウィジェット
	/// <summary>
	/// Non-null from the start of a page load until the fade-in finishes. While it is set, Update
	/// ignores the back key and startLoadCallback does not start another fade.
	/// </summary>
	private GameObject layerNowLoading = null;

	// コントロール
	protected webViewFader webViewFader = null;
	protected webViewButtonBack webViewButtonBack = null;
	protected webViewButtonClose webViewButtonClose = null;
	protected webViewButtonReload webViewButtonReload = null;

	// 認証によるcookieの書き換えをしたかどうか
	private string nowCookie = string.Empty;

	// Webviewで表示している画面のURLの履歴を管理する
	private UrlLog urlLog = new UrlLog();

	// バックボタンの表示解除フラグ
	private bool backButtonVisibleFlg = true;

	// ディスプレイモード
	protected double topMargin = 0d;
	/// <summary>
	/// setDisplayMode recomputes both margins together, floors them and passes them to the webview
	/// as ints.
	/// </summary>
	protected double bottomMargin = 0d;
	/// <summary>
	/// Starts at NONE, so the first setDisplayMode call never hits its same-mode early return.
	/// onPushAndroidBackKey reads it to ignore the back key in fullscreen.
	/// </summary>
	private E_DISPLAY_MODE displayMode = E_DISPLAY_MODE.NONE;
	/// <summary>
	/// Because NONE is -1, the members that follow are NORMAL 0, FULLSCREEN 1, WITH_SOCIAL_UI 2 and
	/// WITHOUT_NAVIGATION 3. Pages send these integers, and they are cast without a range check. An
	/// unlisted value matches no switch case, so only the zero margins are applied.
	/// </summary>
	protected enum E_DISPLAY_MODE
	{
		NONE = -1,
		NORMAL,				// 既存表示と同じ
		FULLSCREEN,			// 全画面表示
		WITH_SOCIAL_UI,		// Social Network UIあり
		WITHOUT_NAVIGATION,	// ナビゲーションなし
	};

	/// <summary>
	/// When a subclass sets this false, no loading layer is created, so Update blocks input only
	/// while fading and every load start fades again.
	/// </summary>
	protected bool useNowLoadingLayer = true;

	// シーン再開時、強制的に任意のメソッドから抜けるための仕組み
	protected Action forceChangeNextSceneExecuteMethod = null;

	// Twitter取得
	private SNTwitterAccesser directTwitterAccesser = null;

	// inappスキームのホスト名と処理メソッドの対応表
	private Dictionary<string, Action<Dictionary<string, string>>> inappSchemeMethodTable = new Dictionary<string, Action<Dictionary<string, string>>>();

	/// <summary>
	/// ランチ.
	/// </summary>
	/// <param name="i_launchSceneName">子シーン名.</param>
	/// <param name="i_titleName">タイトル名文字列.</param>
	/// <param name="enableCloseButton">ボタンクローズが有効かフラグ.</param>
	/// <param name="enableReloadButton">ボタンリロードが有効かフラグ.</param>
	/// <param name="enableBackButton">ボタンバックが有効かフラグ.</param>
	public static GameObject Launch(string i_launchSceneName, string i_titleName, string i_url, bool i_enableCloseButton = true, bool i_enableReloadButton = true, bool i_enableBackButton = true)
	{
		// Launch accepts only these three scene names.
		List<string> webViewLaunchbleSceneNames = new List<string>()
		{
			"sceneWebView",
			"sceneMiniWebView",
			"sceneMinusculeWebView",
		};

		// An unknown scene name returns null before any shared state is written.
		if(!webViewLaunchbleSceneNames.Contains(i_launchSceneName))
		{
			return null;
		}

		// Start in the pushed scene reads these fields, so they must be written before the push
		// below.
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = i_titleName;
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = i_url;

		// 各種ボタンの制御
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = i_enableCloseButton;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonReload = i_enableReloadButton;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = i_enableBackButton;

		// ウェブビューを起動するとき
		if(i_launchSceneName == "sceneWebView")
		{
			// Only the full-size scene disables the current scene first. The mini variants are
			// pushed without this call.
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		}

		// ウェブビューを積む
		GameObject go = SingletonMonoBehaviour<SceneManager>.Instance.push(i_launchSceneName, false);

		return go;
	}

	/// <summary>
	/// Opens the mini scene with only the close button enabled; reload and back are off. The
	/// returned object is moved to the given local z, -10 by default.
	/// </summary>
	public static GameObject LaunchMiniWebView(string i_titleName, string i_url, float i_zIndex = -10f)
	{
		GameObject go = Launch("sceneMiniWebView", i_titleName, i_url,
			true, false, false);

		// Handles a null result from Launch before the transform is touched.
		if(go == null)
		{
			return null;
		}

		go.transform.SetLocalPositionZ(i_zIndex);

		return go;
	}


	//==========================================
	//　生成直後
	//==========================================
	void Awake()
	{
		// "call" is the only registered host, so OnCatchInAppScheme drops scheme URLs with any
		// other host.
		inappSchemeMethodTable.Add("call", this.InAppMethod_Call);

		// 起動/シーン終了開始フラグを初期化
		this.IsClosing = false;

		// ツイート用コンポーネント追加
		this.directTwitterAccesser = this.gameObject.AddComponent<SNTwitterAccesser>();

		// コントロールクラス類をインスタンス化
		this.webViewFader = this.gameObject.AddComponent<webViewFader>();

		// These controls are added in Awake so that Start, the addButton* methods and the
		// callbacks can rely on them being non-null.
		this.webViewButtonBack = this.gameObject.AddComponent<webViewButtonBack>();
		this.webViewButtonClose = this.gameObject.AddComponent<webViewButtonClose>();
		this.webViewButtonReload = this.gameObject.AddComponent<webViewButtonReload>();

		// ヘッダービュー等の設定を行う
		Transform anchorUpTransform = base.transform.Find("Anchor(Up)");
		// The social network frame is looked up only beneath Anchor(Up). Without that child, both
		// anchorUpObj and the frame stay null.
		if(anchorUpTransform != null)
		{
			this.anchorUpObj = anchorUpTransform.gameObject;

			Transform socialNetworkUITransform = this.anchorUpObj.transform.Find("socialNetworkingUI");
			if(socialNetworkUITransform != null)
			{
				this.socialNetwrokFrame = socialNetworkUITransform.gameObject;

				// 初期状態ではSocialNetworkUIは非表示
				this.socialNetworkFrameActivate(false);
			}
		}

		// Registered here and released in OnDestroy through clearAnchorUp.
		ResolutionSupport.entryAnchorUp(this.anchorUpObj, false);
	}

	//==========================================
	//　立ち上げ時
	//==========================================
	//
	// 当該シーンでコントロールするWebviewの挙動に応じ、復帰時用処理を登録する
	//
	private void Start()
	{
		// Gives each stacked web scene a distinct object name. Example: if two stacked scene names
		// contain dependentScene.name, Count-1 is 1 and the object becomes WebViewObject_1. If
		// none match, -1 is clamped to 0.
		string[] sceneNames = SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames;
		int sceneIdx = System.Math.Max(0,
				// 派生先シーンのWebviewを含んでいるシーン名を探し
				sceneNames.Where(x => x.IndexOf(dependentScene.name) != -1).Count() - 1
			);

		// Webview生成
		GameObject initWebview = new GameObject("WebViewObject_" + sceneIdx);
		// The webview is created on a new root GameObject, so its lifetime is not tied to this
		// scene's hierarchy.
		this.myWebview = initWebview.AddComponent<WebViewObject>();
		// Init receives a placeholder URL built from "web" and an empty page. Messages posted by
		// the page arrive in callbackIframe.
		this.myWebview.Init(UtilityFunction.makeURL("web", string.Empty), this.callbackIframe);

		// These plugin events feed the loading and fade cycle (start/finish), cookie syncing and
		// in-app scheme dispatch.
		this.myWebview.OnCallbackStartLoad 					+= this.startLoadCallback;
		this.myWebview.OnCallbackFinishLoad 				+= this.finishLoadCallback;
		this.myWebview.OnCallbackSetCookieNotification 		+= this.setCookieNotification;
		this.myWebview.OnCallbackCatchInAppScheme			+= this.OnCatchInAppScheme;

		// Webview非表示
		this.myWebview.SetVisibility(false);

		// ローディングアニメーションを強制終了しておく
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEndForce();

		// _WEBVIEW.DATA データ保持
		DataManager.WebView webViewData = SingletonMonoBehaviour<DataManager>.Instance.webView;

		// Close and reload buttons are created only outside fullscreen. The back button is not
		// created here; setUrlLog or externalSetButtonBack adds it later.
		if(webViewData.buttonClose && !webViewData.fullscreenFlag)
		{
			this.addButtonClose();
		}

		if(webViewData.buttonReload && !webViewData.fullscreenFlag)
		{
			this.addButtonReload();
		}

		// オンライン種別で起動された場合はタイトルバーをオンライン用に差し替える
		if(webViewData.type == DataManager.WebView.TYPE.RED)
		{
			this.enableTitleBarOnline(true);
		}

		// title表示/非表示(全画面表示 = 非表示)
		if(!SingletonMonoBehaviour<DataManager>.Instance.webView.fullscreenFlag)
		{
			// Titleの設定
			this.setTitleString(webViewData.titlName);
		}
		else	// 全画面表示の場合、タイトルバーは非表示
		{
			// In fullscreen only the title label and background renderers are switched off here.
			// setDisplayMode(FULLSCREEN) later deactivates the whole header.
			GameObject label = this.headerObject.transform.Find("Title/Label").gameObject;
			GameObject background = this.headerObject.transform.Find("Title/Background").gameObject;

			if(label != null)
			{
				label.GetComponent<UILabel>().enabled = false;
			}

			if(background != null)
			{
				background.GetComponent<UISprite>().enabled = false;
			}
		}

		// While the tutorial page is still set here, the close button created above is created
		// disabled (see createButtonClose).
		string str = string.Empty;

		// チュートリアル表示URL設定、他処理の管理に使用するため一時退避
		if(webViewData.pageTutorial.CompareTo(string.Empty) != 0)
		{
			// The tutorial URL takes priority and is used once. Clearing pageTutorial and the back
			// flag means the next launch falls back to page.
			str = webViewData.pageTutorial;

			webViewData.buttonBack = false;
			webViewData.pageTutorial = string.Empty;
		}
		else
		{
			str = webViewData.page;
		}

		// シェルからセットされてきたcookieを同期させる webで使用されるsharedCookieを上書きするため
		if(webViewData.cookie == true)
		{
			// ゲーム内認証クッキーをIframeのクッキーと同期する初期化を行う
			this.sharedWebViewCookie();
		}

		// 次にセットするクッキーはシェルからのモノ（初回起動時）か、既にセット済みのモノ（戻るボタン時）かを判断するためのフラグ
		webViewData.cookie = true;

		// A value starting with "http" is used as is. Anything else, such as a relative page path,
		// goes through makeURL with webViewData.apps, which Launch sets to "web".
		string setUrl = (str.StartsWith("http")) ? str : UtilityFunction.makeURL(webViewData.apps, str);
		// If the URL is empty, Start ends before Initialize and the fade. The webview stays hidden
		// and nothing loads.
		if(string.IsNullOrEmpty(setUrl))
		{
			Debug.Log("***** url error");
			return;
		}

		// 外部からURLをロードする際に、Postデータがセットされていたら活用する
		string outsidePostData = SingletonMonoBehaviour<DataManager>.Instance.webView.postData;
		// Post data is used once and then cleared, so a later launch does not resend it. The same
		// data is also stored in the history so back navigation and session recovery can repost
		// it.
		if(!string.IsNullOrEmpty(outsidePostData))
		{
			this.myWebview.SetPostData(outsidePostData);
			SingletonMonoBehaviour<DataManager>.Instance.webView.postData = string.Empty;
		}
		
		// 履歴にURLをセットする
		this.urlLog.Push(setUrl, outsidePostData);

		// inapp管理コンポーネント初期化
		SingletonMonoBehaviour<inAppPurchaseManager>.Instance.setWebview(this);

		// シーン復帰時のデフォルトイベントメソッドとして、webVewシーン終了を登録
		this.forceChangeNextSceneExecuteMethod = changeNextScenePopWithEnable;

		// 派生用初期化
		this.Initialize();

		// まずは現実画面を暗転させるのみ
		this.webViewFader.FadeStart(this.myWebview, webViewFader.E_FADE_TYPE.OUT, 0.0f, callbackLoadURLPrepareFinished);
	}

	/// <summary>
	/// Runs when Start's zero-length fade-out completes. The view is made visible before LoadURL.
	/// </summary>
	protected virtual void callbackLoadURLPrepareFinished()
	{
		// url hackで対処、setMarginsを実行した時に落ちるのを回避
		this.myWebview.SetVisibility(true);

		// urlを読み込む
		this.LoadURL();
	}

	/// <summary>
	/// An empty argument loads the oldest history entry, which is the launch URL pushed in Start. A
	/// non-empty URL is loaded without touching the history.
	/// </summary>
	protected void LoadURL(string i_url = "")
	{
		string url = (i_url == string.Empty) ? this.urlLog.GetOldestLog().Url : i_url;
		this.myWebview.LoadURL(url);
	}

	/// <summary>
	/// Init.
	/// </summary>
	protected virtual void Initialize()
	{
		// Display mode priority comes from GetShouldApplayDisplayMode: fullscreen, then social UI,
		// then normal.
		this.setDisplayMode(this.GetShouldApplayDisplayMode());
	}

	// Webviewに設定するCookieをゲームエンジン側ハードキャッシュデータから取得する
	private void sharedWebViewCookie()
	{
		// Rebuilds the auth cookie from the connection layer's stored cookie string and pushes it
		// into the webview. The auth value is also remembered in nowCookie.
		string cookienames = ConnectionData.getInstance().getToClientString();

		// With no stored cookie string, nothing is set and nowCookie keeps its old value.
		if(cookienames == string.Empty)
		{
			return;
		}

		// cookieに書き込む文字列(;区切り)をまず[json object]に持つ
		JSONObject cookieJson = new JSONObject(JSONObject.Type.OBJECT);
		string cookieDomain = string.Empty;
		// Example: "neigh_ja=abc; Path=/; Domain=d; httponly" gives keys neigh_ja, Path and
		// Domain; httponly is left out, the domain is d and nowCookie is abc. Spaces are stripped
		// only from keys, and a value holding '=' keeps only the text before its first '='.
		string[] cookieParts = cookienames.Split(';');
		foreach (var cookiePart in cookieParts)
		{
			string[] str = cookiePart.Split('=');
			if(str[0] != string.Empty)
			{
				str[0] = str[0].Replace(" ", string.Empty);
				if(str[0] != "httponly")
				{
					cookieJson.AddField(str[0], str[1]);
				}

				// Domainは別途処理する
				if(str[0] == "Domain" || str[0] == "domain")
				{
					cookieDomain = str[1];
				}

				// 認証でneigh_jaが上書きされたかどうか判定
				if(str[0] == "neigh_ja")
				{
					this.nowCookie = str[1];
				}
			}
		}

		// Cookieのドメインがなかったら空通信が発生いるのるので、空の場合はdefaultドメインを設定る
		if(cookieDomain == string.Empty)
		{
			// When the string has no Domain part, this default domain is used.
			cookieDomain = "game.racing-app.example";
		}
		// The whole JSON object is passed along with the auth cookie name and the domain.
		setCookie(cookieJson.ToString(), "neigh_ja", cookieDomain);
	}

	// Cookieが書き換わったときにデータを取得する
	private void setCookieNotification(string cookieSrting)
	{
		// Called by the plugin when the page changes cookies. An empty notification is ignored.
		if(cookieSrting == string.Empty)
		{
			return;
		}

		System.Net.Cookie cookie = ConnectionData.getInstance().getCookie();

		// cookieに書き込む文字列(;区切り)をまず[json object]に持つ
		JSONObject cookieJson = new JSONObject(JSONObject.Type.OBJECT);
		string[] cookieParts = cookieSrting.Split(';');
		foreach (var cookiePart in cookieParts)
		{
			string[] str = cookiePart.Split('=');
			if(str[0] != string.Empty)
			{
				str[0] = str[0].Replace(" ", string.Empty);
				// Pairs whose value equals nowCookie are dropped. An unchanged auth value
				// therefore leaves neigh_ja missing, Value ends up empty, and the method returns
				// below without writing anything.
				if(str[0] != "httponly" && this.nowCookie.CompareTo(str[1]) != 0)
				{
					cookieJson.AddField(str[0], str[1]);
				}
			}
		}

		cookie = new System.Net.Cookie();
		cookie.Name   = "neigh_ja";
		cookie.Value  = JsonUtility.getByJsonToString(cookieJson, "neigh_ja", string.Empty);
		cookie.Path   = JsonUtility.getByJsonToString(cookieJson, "Path", string.Empty);
		cookie.Domain = JsonUtility.getByJsonToString(cookieJson, "Domain", string.Empty);

		// The connection layer's cookie is replaced only when name value, Path and Domain are all
		// present.
		if(string.IsNullOrEmpty(cookie.Value) ||
			string.IsNullOrEmpty(cookie.Path) ||
			string.IsNullOrEmpty(cookie.Domain))
		{
			return;
		}

		ConnectionData.getInstance().setCookie(cookie);

		// Remembering the new value makes the next notification with the same value a no-op.
		this.nowCookie = cookie.Value;
	}

	/// <summary>
	/// Polls the Android back key only when neither a fade nor a loading layer is active.
	/// </summary>
	private void Update()
	{
		// フェード中はタッチ許容しない
		if(this.webViewFader.IsFading())
		{
			return;
		}

		// ロード中はタッチ許容しない
		if(this.layerNowLoading != null)
		{
			return;
		}

		// Androidの戻るキー
		if(UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			this.onPushAndroidBackKey();
		}
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	protected virtual void OnDestroy()
	{
		// The shared singletons are not touched while the application is quitting.
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<inAppPurchaseManager>.Instance.setWebview(null);
		}

		this.destroyLayerNowLoading();

		ResolutionSupport.clearAnchorUp(this.anchorUpObj);

		// 各値を破棄する
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			// Resets the per-launch fields that Launch does not overwrite. Title, page and button
			// flags are rewritten by the next Launch.
			DataManager.WebView webViewData = SingletonMonoBehaviour<DataManager>.Instance.webView;
			webViewData.postData = string.Empty;
			webViewData.buttonBackCallBack = null;
			webViewData.buttonCloseCallBack = null;
			webViewData.fullscreenFlag = false;
			webViewData.tutorialFlag = false;
			webViewData.cookie = true;
			webViewData.withSocialNetworkUI = false;
			webViewData.type = DataManager.WebView.TYPE.NORMAL;
		}

		// ウェブビュー破棄時のコールバック
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			// The destroyed callback fires at most once and is cleared afterwards.
			if(SingletonMonoBehaviour<DataManager>.Instance.webView.webViewDestroyedCallBack != null)
			{
				SingletonMonoBehaviour<DataManager>.Instance.webView.webViewDestroyedCallBack();
				SingletonMonoBehaviour<DataManager>.Instance.webView.webViewDestroyedCallBack = null;
			}
		}

		if(this.myWebview != null)
		{
			// Needed because the webview GameObject was created at the root in Start and would
			// otherwise outlive this scene.
			Destroy(this.myWebview.gameObject);
		}
	}

	//==========================================
	// シーンを戻った時
	//==========================================
	private void sceneActivated()
	{
		// ローディングアニメーションを強制終了しておく
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEndForce();

		// webライトボックスを復帰時処理
		if(this.myWebview != null)
		{
			// Mirrors sceneInterrupted in reverse order: re-enable, then show.
			// SessionCheckCallBack also calls this to undo sessionConnectionStart's hiding.
			this.myWebview.enabled = true;
			this.myWebview.SetVisibility(true);
		}

		// The social frame is restored from the shared flag, not from the current displayMode.
		this.socialNetworkFrameActivate(SingletonMonoBehaviour<DataManager>.Instance.webView.withSocialNetworkUI);

		this.LayerNowloadingActivate(true);
	}

	//==========================================
	// 子シーンが立ち上がった時
	//==========================================
	private void sceneInterrupted()
	{
		// webライトボックスを非表示
		if(this.myWebview != null)
		{
			// Hides the native view, the social widget and the loading layer. A native webview
			// would otherwise stay visible over scenes stacked above this one.
			this.myWebview.SetVisibility(false);
			this.myWebview.enabled = false;
		}

		//SocialNetwork時に使用するウィジェットを非表示
		this.socialNetworkFrameActivate(false);

		this.LayerNowloadingActivate(false);
	}

	/// <summary>
	/// Androidの戻るキー対応
	/// </summary>
	private void onPushAndroidBackKey()
	{
		// チュートリアルの実行を判定するためのクラスから、処理実行継続中の場合
		bool tutorialFlag = false;

		// Androidのバックボタンを押した場合、ボタンのタッチガード確認用
		GameObject tutorialObj = GameObject.Find("Tutorial(Clone)");
		// A Tutorial(Clone) object with an active touch guard blocks the back key.
		if(tutorialObj != null)
		{
			Tutorial tutorial = tutorialObj.GetComponent<Tutorial>();
			tutorialFlag = tutorial.isTouchGuard();
		}

		// タッチガード確認処理
		// 演出再生中、NowLoading中,タグメッセージ発生時等はバックキー対応不可とする
		if(SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount <= 0 &&
			!tutorialFlag)
		{
			// 全画面表示時は戻るボタンによる動作は行わない
			if(this.displayMode == E_DISPLAY_MODE.FULLSCREEN)
			{
				// In fullscreen there are no header buttons, so the back key does nothing.
				return;
			}

			DataManager.WebView webViewData = SingletonMonoBehaviour<DataManager>.Instance.webView;
			// If back is allowed, a press goes back when the button is enabled and history exists,
			// otherwise it closes. If only close is allowed, it closes. With neither flag set,
			// nothing happens.
			if(webViewData.buttonBack)
			{
				if(this.webViewButtonBack.IsEnable() && this.urlLog.HasHistory)
				{
					this.pushButtonBack();
				}
				else
				{
					this.pushButtonClose();
				}
			}
			else if(webViewData.buttonClose)
			{
				this.pushButtonClose();
			}
		}
	}


	/// <summary>
	/// Now Loading表示(NGUI)の表示/非表示を切り替える
	/// </summary>
	protected void LayerNowloadingActivate(bool i_flag)
	{
		// Hides or shows the loading layer without destroying it. A hidden layer still counts as
		// loading in Update.
		if(this.layerNowLoading != null)
		{
			this.layerNowLoading.SetActive(i_flag);
		}
	}

	/// <summary>
	/// Nulling the field after Destroy is what lets Update and startLoadCallback treat loading as
	/// finished.
	/// </summary>
	protected void destroyLayerNowLoading()
	{
		if(this.layerNowLoading != null)
		{
			Destroy(this.layerNowLoading);
			this.layerNowLoading = null;
		}
	}

	//==========================================
	// 各通信時のコールバック
	//==========================================
	//
	// ページロード開始 Webview画面をフェードアウト
	//
	private void startLoadCallback(string url)
	{
		// Runs for each load start. Work is done only when no loading layer exists, so extra start
		// events before the fade-in (for example redirects) do not stack layers or fades.
		Debug.Log("Load url : " + url);

		// NowLoading
		if(this.layerNowLoading == null)
		{
			DataManager.WebView webViewData = SingletonMonoBehaviour<DataManager>.Instance.webView;

			// The back button stays disabled until callbackFadeInFinished, so it cannot be pressed
			// mid-load.
			if(webViewData.buttonBack && !webViewData.fullscreenFlag)
			{
				this.webViewButtonBack.Enable(false, false);
			}

			if(this.useNowLoadingLayer)
			{
				this.layerNowLoading = LayerNowLoading.Create(false);
			}

			// A 0.2 s fade-out whose completion callback does nothing. Update keeps blocking input
			// while it runs.
			this.webViewFader.FadeStart(this.myWebview, webViewFader.E_FADE_TYPE.OUT, 0.2f, this.callbackFadeOutFinished);
		}
	}


	//
	// ページロード完了 Webview画面をフェードイン
	//
	private void finishLoadCallback(string url)
	{
		// 自動設定されるdisplay_modeの場合、displayModeのクエリがnullである
		string displayModeStr = UtilityUrl.GetQueryValue(url, DISPLAYMODE_QUERY);
		// The page can force a mode with a query value, for example "2" for WITH_SOCIAL_UI. The
		// value must be integer text, because int.Parse throws on anything else. Without the
		// query, the mode comes from the DataManager flags.
		if(displayModeStr != string.Empty)
		{
			this.setDisplayMode((E_DISPLAY_MODE)int.Parse(displayModeStr));
		}
		else
		{
			this.setDisplayMode(this.GetShouldApplayDisplayMode());
		}

		// フェードイン開始
		this.webViewFader.FadeStart(this.myWebview, webViewFader.E_FADE_TYPE.IN, 0.2f, this.callbackFadeInFinished);
	}

	private void callbackFadeOutFinished()
	{
		// 取り急ぎ何もしない
		return;
	}

	/// <summary>
	/// Ends the load cycle started in startLoadCallback: it re-enables back and destroys the
	/// loading layer, which lets Update handle the back key again.
	/// </summary>
	private void callbackFadeInFinished()
	{
		DataManager.WebView webViewData = SingletonMonoBehaviour<DataManager>.Instance.webView;

		if(webViewData.buttonBack && !webViewData.fullscreenFlag)
		{
			this.webViewButtonBack.Enable(true, false);
		}

		this.destroyLayerNowLoading();
	}
	
	protected virtual void addButtonBack()
	{
		this.createButtonBack(new Vector3(-256f, 438f, -2f));
	}

	/// <summary>
	/// The HasButton guard makes repeated calls, such as one per navigation from setUrlLog, a
	/// no-op. The created button calls pushButtonBack on this GameObject by name.
	/// </summary>
	protected void createButtonBack(Vector3 i_position)
	{
		if(this.webViewButtonBack.HasButton())
		{
			return;
		}

		this.webViewButtonBack.Create(this.headerObject, i_position, this.gameObject, "pushButtonBack");

		// While a tutorial page is pending, the back button is created disabled.
		if(SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial.CompareTo(string.Empty) != 0)
		{
			this.webViewButtonBack.Enable(false, false);
		}
	}

	protected virtual void addButtonClose()
	{
		this.createButtonClose(new Vector3(278f, 438f, -2f));
	}

	/// <summary>
	/// Same duplicate guard as createButtonBack. The button calls pushButtonClose by name, so a
	/// subclass override of that virtual method runs.
	/// </summary>
	protected void createButtonClose(Vector3 i_position)
	{
		if(this.webViewButtonClose.HasButton())
		{
			return;
		}

		this.webViewButtonClose.Create(this.headerObject, i_position, this.gameObject, "pushButtonClose");

		if(SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial.CompareTo(string.Empty) != 0)
		{
			this.webViewButtonClose.Enable(false, false);
		}
	}

	protected virtual void addButtonReload()
	{
		this.createButtonReload(new Vector3(188f, 438f, -2f));
	}

	/// <summary>
	/// The reload button is never disabled for tutorials, unlike back and close.
	/// </summary>
	protected void createButtonReload(Vector3 i_position)
	{
		if(this.webViewButtonReload.HasButton())
		{
			return;
		}

		this.webViewButtonReload.Create(this.headerObject, i_position, this.gameObject, "pushButtonReload");
	}

	//=====================================================
	// オンラインから起動された場合、タイトルバーを差し替えるのに使用
	// @param	bool	flag	切り替えのon/off
	//=====================================================
	private void enableTitleBarOnline(bool flag)
	{
		// false restores the default title bar sprite. In this class it is only called with true.
		string sprite_id = "CommonTitleBar";
		if(flag)
		{
			sprite_id = "CommonTitleBarOnline";
		}

		GameObject bgObj = this.headerObject.transform.Find("Title/Background").gameObject;
		if(bgObj != null)
		{

			NGUISupport.changeSpriteImage(bgObj, sprite_id, null);
			bgObj.transform.localScale = new Vector3(640f, 82f, 1f);
		}
	}

	// 次シーンに移動しながら、強制的にHomeシーンに戻るための仕組み
	private void changeNextSceneForceGotoFarm()
	{
		// Pops scenes until sceneFarm(Clone) is on top. webViewCloseSetCallBackGotoFarm selects
		// it.
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopTillWithEnable("sceneFarm(Clone)", true, true, true);
	}

	// 次シーンに移動する
	protected void changeNextScenePopWithEnable()
	{
		// The default exit used by webViewSceneFinish.
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);
	}

	// 画面は明示的に表示しておき、次のシーンに移動する
	protected void changeNextScenePop()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
	}

	/// <summary>
	/// ウェブビューシーンを終了させる
	/// </summary>
	protected void webViewSceneFinish()
	{
		// The guard makes closing happen once. The order is fade the view out, drop the loading
		// layer, change scene, then run the one-shot close callback.
		if(this.IsClosing)
		{
			return;
		}
		this.IsClosing = true;

		this.webViewFader.FadeStart(this.myWebview, webViewFader.E_FADE_TYPE.OUT, 0.0f, callbackFadeOutFinished);

		this.destroyLayerNowLoading();

		// A null delegate, as set by pushButtonCloseNoCallBack, falls back to the same default
		// pop.
		if(this.forceChangeNextSceneExecuteMethod != null)
		{
			this.forceChangeNextSceneExecuteMethod();
		}
		else
		{
			this.changeNextScenePopWithEnable();
		}

		if(SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack != null)
		{
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack();
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack = null;
		}
	}

	/// <summary>
	/// Title部分の文字列を書き換える
	/// </summary>
	/// <param name="title">title.</param>
	private void setTitleString(string title)
	{
		// The label and its shadow get the same text so they stay in step.
		GameObject label = this.headerObject.transform.Find("Title/Label").gameObject;
		UILabel nguiLabel = label.GetComponent<UILabel>();
		nguiLabel.text = title;

		label = this.headerObject.transform.Find("Title/LabelShadow").gameObject;
		nguiLabel = label.GetComponent<UILabel>();
		nguiLabel.text = title;
	}

	// クッキーをセットする
	public void setCookie(string cookie, string cookiename, string domain)
	{
		// Exceptions from the plugin call are swallowed, so callers cannot tell whether the cookie
		// was set.
		try
		{
			this.myWebview.SetCookie(cookie, cookiename, domain);
		}
		catch(Exception)
		{

		}
	}

	//https認証チェックコールバック
	private void SessionCheckCallBack(HttpConnectionScriptBase script)
	{
		// The view is shown again first for every result, undoing sessionConnectionStart.
		this.sceneActivated();
		HttpConnectionScriptSessionAuth resScript = (HttpConnectionScriptSessionAuth)script;
		string authResult = resScript._resultString;
		if(authResult.CompareTo("success") == 0)
		{
			this.sharedWebViewCookie();

			// With history, the newest entry (the current page) is reloaded; otherwise the launch
			// URL is reloaded, reposting stored data in both cases.
			UrlLog.Log log = this.urlLog.HasHistory ? this.urlLog.GetNewestLog() : this.urlLog.GetOldestLog();
			if(log.Post != string.Empty)
			{
				this.myWebview.SetPostData(log.Post);
			}
			this.myWebview.LoadURL(log.Url);
		}
		// "no_data" closes the web scene. Any other result only shows the view again.
		if(authResult.CompareTo("no_data") == 0)
		{
			this.webViewSceneFinish();
		}
	}

	/// <summary>
	/// 表示モードを設定する
	/// </summary>
	/// <param name="i_mode">I mode.</param>
	protected virtual void setDisplayMode(E_DISPLAY_MODE i_mode)
	{
		// Re-entering the current mode does nothing, so display-mode queries repeated on every
		// page load do not relayout.
		if(this.displayMode == i_mode)
		{
			return;
		}

		ResolutionSupport.Instance().changeCameraScaleAndAnchor();

		this.topMargin = 0.0d;
		this.bottomMargin = 0.0d;

		switch(i_mode)
		{
			// 既存のwebViewの表示
			case E_DISPLAY_MODE.NORMAL:
			// WITHOUT_NAVIGATION gets exactly the NORMAL layout here.
			case E_DISPLAY_MODE.WITHOUT_NAVIGATION:
				this.headerObject.SetActive(true);

				if(this.socialNetwrokFrame != null)
				{
					this.socialNetworkFrameActivate(false);
				}

				// Margins are in webview units after dividing by CameraScale. Example: status bar
				// 40 and scale 2 give floor((82+40)/2) = 61.
				this.topMargin = System.Math.Floor(((82f + ResolutionSupport.getStatusBarHeight())) / ResolutionSupport.Instance().CameraScale);
				this.bottomMargin = System.Math.Floor(ResolutionSupport.getBottomBarHeight() / ResolutionSupport.Instance().CameraScale);
				break;

			// 全画面表示
			case E_DISPLAY_MODE.FULLSCREEN:
				this.headerObject.SetActive(false);

				if(this.socialNetwrokFrame != null)
				{
					this.socialNetworkFrameActivate(false);
				}

				// Fullscreen reserves only the status bar at the top, since the header is hidden.
				this.topMargin = System.Math.Floor(ResolutionSupport.getStatusBarHeight() / ResolutionSupport.Instance().CameraScale);
				this.bottomMargin = System.Math.Floor(ResolutionSupport.getBottomBarHeight() / ResolutionSupport.Instance().CameraScale);
				break;

			// socialNetworkUIの表示
			case E_DISPLAY_MODE.WITH_SOCIAL_UI:
				this.headerObject.SetActive(true);

				// The bottom margin leaves room for the social widget. Example: a layer height of
				// 1137.8 gives 637.8, which with scale 2 floors to 318.
				float maxSocialNetworkHeight = this.getWebViewLayerHeight() - 500;

				this.topMargin = System.Math.Floor(((82f + ResolutionSupport.getStatusBarHeight())) / ResolutionSupport.Instance().CameraScale);
				this.bottomMargin = System.Math.Floor(maxSocialNetworkHeight / ResolutionSupport.Instance().CameraScale);

				if(this.socialNetwrokFrame != null)
				{
					var socialWidget = this.socialNetwrokFrame.GetComponent<SNManager>();

					if(socialWidget != null)
					{
						// Showing the widget also starts its invitation-code request.
						socialWidget.connectionGetInvitationCode();
					}
					else
					{
						Debug.Log("webView : not found SNManager.");
					}

					this.socialNetworkFrameActivate(true);
				}
				break;
		}

		if(this.myWebview != null)
		{
			// Left and right margins are always 0. The floored doubles are truncated to int.
			this.myWebview.SetMargins(0, (int)this.topMargin, 0, (int)this.bottomMargin);
		}

		// The mode is stored only after it has been applied, so the early return compares against
		// what is on screen.
		this.displayMode = i_mode;
	}

	/// <summary>
	/// webViewが表示されているレイヤーの高さを返す. 表示/非表示の設定ではない
	/// </summary>
	/// <returns>The web view layer height.</returns>
	public float getWebViewLayerHeight()
	{
		// Scales the screen to a width of 640. Example: 1080x1920 gives 640/1080*1920 ≈ 1137.8,
		// while 1080x2400 gives ≈ 1422.2, which is capped to 1400.
		float maxHeight = 640f / Screen.width * Screen.height;

		if(maxHeight > 1400)
		{
			maxHeight = 1400;
		}

		return maxHeight;
	}

	public void forceReload()
	{
		if(this.myWebview != null)
		{
			// Asks the page script to reload itself, as pushButtonReload does, but without the
			// sound or the fade guard.
			this.myWebview.EvaluateJS("$.reload();");
		}
	}

	/// <summary>
	/// SocialNetworkのウィジェットの表示、非表示
	/// </summary>
	/// <param name="i_flag">If set to <c>true</c> i_flag.</param>
	private void socialNetworkFrameActivate(bool i_flag)
	{
		// The widget and the direct-tweet component are mutually exclusive: showing the frame
		// disables the accessor, and hiding it enables the accessor again.
		if(this.socialNetwrokFrame != null)
		{
			this.socialNetwrokFrame.SetActive(i_flag);
		}

		// ウィジェットを表示する時は、通常時に使用しているツイートの挙動は停止する
		if(this.directTwitterAccesser != null)
		{
			this.directTwitterAccesser.enabled = !i_flag;
		}
	}

	/// <summary>
	/// fullscreenFlag wins over withSocialNetworkUI, and NORMAL is the fallback.
	/// </summary>
	protected E_DISPLAY_MODE GetShouldApplayDisplayMode()
	{
		if(SingletonMonoBehaviour<DataManager>.Instance.webView.fullscreenFlag)
		{
			return E_DISPLAY_MODE.FULLSCREEN;
		}

		if(SingletonMonoBehaviour<DataManager>.Instance.webView.withSocialNetworkUI)
		{
			return E_DISPLAY_MODE.WITH_SOCIAL_UI;
		}
		
		return E_DISPLAY_MODE.NORMAL;
	}

	private void OnCatchInAppScheme(string i_url)
	{
		// Decodes twice, first URL percent-encoding and then regex-style escapes, before parsing.
		// new Uri throws on a malformed result, and nothing here catches that.
		string dstUrl = Regex.Unescape(WWW.UnEscapeURL(i_url));

		Uri url = new Uri(dstUrl);
		// Only the app's own in-app scheme is handled; every other scheme is ignored.
		if(!url.Scheme.Equals("derbyimpact-inapp"))
		{
			return;
		}

		Action<Dictionary<string, string>> inappSchemeMethod = null;
		// The URL host picks the handler from the table filled in Awake.
		if(!this.inappSchemeMethodTable.TryGetValue(url.Host, out inappSchemeMethod))
		{
			return;
		}

		// The query is parsed from the fully decoded URL, not from the Uri object.
		Dictionary<string, string> queryPairs = UtilityUrl.ParseQueryString(dstUrl);

		inappSchemeMethod(queryPairs);
	}
	
	/// <summary>
	/// JavaScriptからの呼び出し
	/// </summary>
	private void InAppMethod_Call(Dictionary<string, string> i_queryPairs)
	{
		// Runs the webView method named by the "name" query value. Example: name=setTitle with
		// args={"title":"x"} calls setTitle with that JSON string.
		string methodName = string.Empty;
		if(!i_queryPairs.TryGetValue("name", out methodName))
		{
			Debug.Log("webView InAppMethod_Call : name was not found.");
			return;
		}

		// DeclaredOnly with typeof(webView) finds only methods declared in this class, public or
		// private. Methods added by a subclass or inherited from LayerBase are not found, even on
		// a subclass instance.
		BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		MethodInfo method = typeof(webView).GetMethod(methodName, flags);
		if(null == method)
		{
			Debug.Log("webView InAppMethod_Call : method was not found. " + methodName);
			return;
		}

		string methodArgsJson = string.Empty;
		if(i_queryPairs.TryGetValue("args", out methodArgsJson)
		&& methodArgsJson != string.Empty)
		{
			if(i_queryPairs.ContainsKey("parsingArgs"))
			{
				// With "parsingArgs" present, args must be a JSON array whose strings become
				// separate parameters. The count must match the method, or Invoke throws.
				List<string> args = JsonUtility.convertJsonToStringList(new JSONObject(methodArgsJson));
				if(null == args)
				{
					return;
				}

				method.Invoke(this, args.ToArray());
			}
			else
			{
				// Without "parsingArgs", the whole args JSON is passed as a single string
				// parameter.
				method.Invoke(this, new object[] { methodArgsJson });
			}
		}
		else
		{
			// Missing or empty args invoke the method with no parameters.
			method.Invoke(this, null);
		}
	}

	/// <summary>
	/// Calls the back.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void callbackIframe(string msg)
	{
		// WebViewのコールバックメッセージ発行はaddComponentで追加されている為、Component自体の削除のタイミングでWebViewのコールバック値も消すようにした
		if(this == null)
		{
			// Unity's overloaded equality makes a destroyed component compare equal to null, so
			// plugin messages that arrive after destruction are dropped here.
			return;
		}

		// The message is URL-decoded JSON. Routing keys pick a target object and method, and
		// __VALUES__ holds the argument.
		JSONObject jsonData = new JSONObject(WWW.UnEscapeURL(msg));
		string _findPath			= JsonUtility.getByJsonToString(jsonData,"__FIND_PATH__",string.Empty);
		string _gameObjectName		= JsonUtility.getByJsonToString(jsonData,"__GAME_OBJECT_NAME__",string.Empty);
		string _functionName		= JsonUtility.getByJsonToString(jsonData,"__FUNCTION_NAME__",string.Empty);

		// Backslashes are stripped from the three routing strings.
		_findPath = _findPath.Replace("\\",string.Empty);
		_gameObjectName = _gameObjectName.Replace("\\",string.Empty);
		_functionName = _functionName.Replace("\\",string.Empty);
		string _functionValues = string.Empty;

		if(jsonData.HasField("__VALUES__"))
		{
			JSONObject _val =  JsonUtility.getByJsonToJSONObject(jsonData,"__VALUES__");
			// Quoted arrays are unquoted in the serialized values. Example: {"a":"[1,2]"} becomes
			// {"a":[1,2]}. With no __VALUES__ the method is sent without an argument.
			_functionValues =  _val.ToString().Replace("\"[","[").Replace("]\"","]");
		}

		GameObject targetObject = null;

		// An empty path leaves the target null, which leads to the generic callback branch below.
		if (_findPath == string.Empty)
		{
			//データがない場合処理をスキップ(ここでの処理はしないため)
		}
		else if(_findPath =="./")
		{
			// "./" targets this GameObject, except that the name "inapp" targets the purchase
			// manager's GameObject.
			if(_gameObjectName == "inapp")
			{
				inAppPurchaseManager inapp = SingletonMonoBehaviour<inAppPurchaseManager>.Instance;
				targetObject = inapp.transform.gameObject;
			}
			else
			{
				targetObject = this.gameObject;
			}
		}
		else if(_findPath.IndexOf("/") == 0)
		{
			// A path starting with "/" only switches to a scene-wide search by object name; the
			// rest of the path is not used.
			targetObject = GameObject.Find(_gameObjectName);
		}
		else
		{
			// Any other path looks up a direct child of this object by name.
			Transform objTransform = this.gameObject.transform.Find(_gameObjectName);
			if(objTransform)
			{
				targetObject = objTransform.gameObject;
			}
		}

		if(targetObject !=null)
		{
			// inappはパスが特殊なのでスキップする
			if(_gameObjectName != "inapp")
			{
				// Messages to an inactive target, or to one whose immediate parent is inactive,
				// are dropped without notice. Higher ancestors are not checked.
				if(targetObject.activeSelf == false)
				{
					return;
				}
				if( targetObject.transform.parent != null &&
					targetObject.transform.parent.gameObject.activeSelf == false)
				{
					return;
				}
			}

			if(_functionValues.Equals(string.Empty))
			{
				// DontRequireReceiver means an unknown function name is ignored silently.
				targetObject.SendMessage(_functionName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				targetObject.SendMessage(_functionName, _functionValues, SendMessageOptions.DontRequireReceiver);
			}
		}
		// 送信先が見つからない場合は、バックボタンの動作と汎用化する
		else
		{
			// When no target is found, a pending callBack gets the values and the view closes.
			// buttonCloseCallBack is cleared first so webViewSceneFinish does not also fire it.
			if(SingletonMonoBehaviour<DataManager>.Instance.webView.callBack != null)
			{
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack(_functionValues);
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = null;
				SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack = null;
				this.pushButtonClose();
			}
		}
	}


	/// <summary>
	/// Scenes the push.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void scenePush(string msg)
	{
		// Stashes "arg" for the destination scene, then replaces this scene with
		// changeScenePopWithPush after a 0.2 s delay argument.
		JSONObject jsonData = new JSONObject(WWW.UnEscapeURL(msg));
		string scene	= JsonUtility.getByJsonToString(jsonData,"scene",string.Empty);
		string arg		= JsonUtility.getByJsonToString(jsonData,"arg",string.Empty);

		SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg = arg;
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush(scene, true, true, true, 0.2f);
	}

	/// <summary>
	///  キャラクター会話画面を呼び出す前に台詞番号を設定する
	/// </summary>
	/// <param name="msg">Message.</param>
	private void scenePushCharacterTalk(string msg)
	{
		// talk_id must be integer text, because int.Parse throws otherwise. The pushed scene is
		// always sceneCharacterTalk.
		JSONObject jsonData = new JSONObject(WWW.UnEscapeURL(msg));
		string scene   = JsonUtility.getByJsonToString(jsonData,"scene",string.Empty);
		string talk_id = JsonUtility.getByJsonToString(jsonData,"talk_id",string.Empty);

		// キャラクター選択画面表示時に、台詞IDを登録しておく
		SingletonMonoBehaviour<DataManager>.Instance.characterTalkInfo.talk_id = int.Parse(talk_id);

		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneCharacterTalk", true, true, true, 0.2f);
	}

	/// <summary>
	/// Callbacks the push.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void callbackScenePush(string msg)
	{
		// Same parsing as scenePush, but it uses changeSceneDisableWithPush.
		JSONObject jsonData = new JSONObject(WWW.UnEscapeURL(msg));
		string scene	= JsonUtility.getByJsonToString(jsonData,"scene",string.Empty);
		string arg		= JsonUtility.getByJsonToString(jsonData,"arg",string.Empty);

		SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg = arg;
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush(scene, true, true, true);
	}

	/// <summary>
	/// セッション確保
	/// </summary>
	private void sessionConnectionStart()
	{
		Debug.Log("webview sessionConnectionStart success");

		// The session check result comes back in SessionCheckCallBack, which shows the view again.
		HttpConnection httpConnection = LayerConnection.CreateSessionConnection(SessionCheckCallBack);
		LayerConnection.ConnectionStart(httpConnection);

		// 非表示にすることでタッチを防ぎます。
		this.sceneInterrupted();
	}


	/// <summary>
	/// URLを履歴に積む
	/// </summary>
	/// <param name="urlData">値</param>
	private void setUrlLog(string urlData)
	{
		// Each navigation report clears the back-override URL, so pushButtonBackSetUrl must be
		// sent after this for the page it targets.
		this.pushButtonBackGotoUrl = string.Empty;

		// 溜め込んだ文字列リストに文字列を追加する
		if (this.urlLog == null) { return; }

		JSONObject jsonData = new JSONObject(urlData);
		string inputUrl		= JsonUtility.getByJsonToString(jsonData,"url",string.Empty);
		string inputData	= JsonUtility.getByJsonToString(jsonData,"data",string.Empty);

		// アクセスした履歴の最新のurlがセットするURLと同一な場合は、履歴にセットしない
		UrlLog.Log newestLog = this.urlLog.GetNewestLog();
		// A report that repeats the newest URL is not pushed again, which keeps reloads out of the
		// history.
		if(newestLog.Url != inputUrl)
		{
			this.urlLog.Push(inputUrl, inputData);
		}

		// バックボタンの表示、非表示を行うための処理、必要な画面生成時は追加/削除するという仕様に変更
		if(this.backButtonVisibleFlg)
		{
			// 画面推移時に、既に非表示になっている場合、バックボタン再生成
			if(SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack)
			{
				// バックボタンのコールバックがある場合はバックボタンを表示する
				if(SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack != null)
				{
					this.addButtonBack();
				}
				// 戻れる履歴がある場合はバックボタンを追加
				else if(this.urlLog.HasHistory)
				{
					this.addButtonBack();
				}
				else
				{
					this.webViewButtonBack.Delete();
				}
			}
		}
		else
		{
			// バックボタンを非表示にする必要がある画面が入った場合はBackボタンを非表示にする
			this.webViewButtonBack.Delete();
		}

		this.backButtonVisibleFlg = true;
	}

	private void setNavi(string dataStr)
	{

	}

	/// <summary>
	/// Titleの変更
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void setTitle(string dataStr)
	{
		// The title is percent-decoded before it is shown.
		JSONObject jsonData = new JSONObject(dataStr);
		string inputTitle	= JsonUtility.getByJsonToString(jsonData,"title",string.Empty);
		inputTitle = System.Uri.UnescapeDataString(inputTitle);

		this.setTitleString(inputTitle);
	}

	/// <summary>
	/// SEの再生
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void playSE(string dataStr)
	{
		JSONObject jsonData = new JSONObject(dataStr);
		JSONObject id    = JsonUtility.getByJsonToJSONObject(jsonData, "id");
		// The JSON number is truncated to int and cast to a SoundManager.SE value.
		int seID = (int)id.n;
		SoundManager.playSe((SoundManager.SE)(seID), 1.0f);
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void playBGM(string dataStr)
	{
		JSONObject jsonData = new JSONObject(dataStr);
		int bgmId 			= JsonUtility.getByJsonToInteger(jsonData, "id", 0);
		// A missing id plays BGM 0. Any non-zero usePackage counts as true.
		bool isSplitPackage = JsonUtility.getByJsonToInteger(jsonData, "usePackage", 0) != 0;

		SoundManager.playBgm((SoundManager.BGM)(bgmId), 1.0f, isSplitPackage);
	}

	/// <summary>
	/// BGMの変更
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void chagneBGM(string dataStr)
	{
		JSONObject jsonData = new JSONObject(dataStr);
		int bgmId 		= JsonUtility.getByJsonToInteger(jsonData, "id", 0);
		// A missing fadeTime gives an immediate switch with 0 seconds.
		float fadeTime 	= JsonUtility.getByJsonToFloat(jsonData, "fadeTime", 0.0f);
		
		SoundManager.nextBgm((SoundManager.BGM)(bgmId), fadeTime);
	}

	/// <summary>
	/// 表示モードを変更する
	/// </summary>
	/// <param name="i_message">Message.</param>
	private void changeDisplayMode(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		JSONObject displayMode = JsonUtility.getByJsonToJSONObject(jsonData, DISPLAYMODE_QUERY);
		if(displayMode != null)
		{
			// The field's text must be integer text for int.Parse.
			E_DISPLAY_MODE mode = (E_DISPLAY_MODE)int.Parse(displayMode.str);

			// ナビゲーションなしの指定は通常表示として扱う
			if(mode == E_DISPLAY_MODE.WITHOUT_NAVIGATION)
			{
				mode = E_DISPLAY_MODE.NORMAL;
			}

			this.setDisplayMode(mode);
		}
	}


	/// <summary>
	/// 戻るボタン表示非表示
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void externalSetButtonBack(string dataStr)
	{
		if(dataStr == string.Empty)
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		string flag			= JsonUtility.getByJsonToString(jsonData,"flag",string.Empty);
		// Only the exact string "true" counts as on. Anything else, including a missing flag,
		// removes the button.
		bool onFlag 		= (flag == "true") ? true : false;

		// 状態によって挙動を変えて対応する
		if(onFlag)
		{
			this.addButtonBack();
		}
		else
		{
			this.webViewButtonBack.Delete();
		}

		this.backButtonVisibleFlg = onFlag;

		// The shared flag is updated too, so the Android back key and setUrlLog follow the page's
		// choice.
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = onFlag;
	}

	/// <summary>
	/// ボタンバックの有効無効
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void enableButtonBackCall(string dataStr)
	{
		// Has no effect until the back button exists.
		if(!this.webViewButtonBack.HasButton())
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		JSONObject flag	= JsonUtility.getByJsonToJSONObject(jsonData,"flag");
		// The flag is compared through its serialized text, so it must serialize as true.
		bool onFlag     = (flag.ToString() == "true") ? true : false;

		this.webViewButtonBack.Enable(onFlag, false);
	}

	/// <summary>
	/// ボタンクローズの有効無効
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void enableButtonCloseCall(string dataStr)
	{
		// Same pattern as enableButtonBackCall, for the close button.
		if(!this.webViewButtonClose.HasButton())
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		JSONObject flag		= JsonUtility.getByJsonToJSONObject(jsonData,"flag");
		bool onFlag			= (flag.ToString() == "true") ? true : false;

		this.webViewButtonClose.Enable(onFlag, false);
	}

	/// <summary>
	/// ボタンリロードの有効無効
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	private void enableButtonReloadCall(string dataStr)
	{
		// Same pattern as enableButtonBackCall, for the reload button.
		if(!this.webViewButtonReload.HasButton())
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		JSONObject flag		= JsonUtility.getByJsonToJSONObject(jsonData,"flag");
		bool onFlag			= (flag.ToString() == "true") ? true : false;

		this.webViewButtonReload.Enable(onFlag, false);
	}

	/// <summary>
	/// backボタン押下時に、何かのタイミングでgotoする任意のURLを文字列に格納しておく
	/// </summary>
	/// <param name="dataStr">Data string.</param>
	public string pushButtonBackGotoUrl = string.Empty;
	/// <summary>
	/// An empty string or missing url leaves or sets the override empty, so back then falls through
	/// to history.
	/// </summary>
	private void pushButtonBackSetUrl(string dataStr)
	{
		if(dataStr == string.Empty)
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		string goToUrl = JsonUtility.getByJsonToString(jsonData, "url", string.Empty);
		this.pushButtonBackGotoUrl = goToUrl;
	}

	/// <summary>
	/// バックボタンを押す
	/// </summary>
	private void pushButtonBack()
	{
		// フェード中はバックキーを許容しない
		if(this.webViewFader.IsFading())
		{
			return;
		}

		// Back has three paths in priority order: a pending back callback, then a one-shot
		// override URL, then the previous history entry.
		SoundManager.playSe(SoundManager.SE.BACK, 1.0f);

		// コールバックは通常の機能より優先する(最初のページから別のWEBビューに一時的に移動する場合対応)
		if(SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack != null)
		{
			// The scene is popped before the callback runs, and the callback fires only once.
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);

			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack();
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = null;
		}
		// 戻るボタンを押して、任意のゲーム内URLに遷移する
		else if(!string.IsNullOrEmpty(this.pushButtonBackGotoUrl))
		{
			this.myWebview.LoadURL(this.pushButtonBackGotoUrl);
			this.pushButtonBackGotoUrl = string.Empty;
		}
		// 一つ前のページに戻る
		else
		{
			// 一つ前のログを取得する
			UrlLog.Log prevLog = this.urlLog.GetPrevLog();
			// With no previous entry, the press only plays the sound.
			if(prevLog != null && !string.IsNullOrEmpty(prevLog.Url))
			{
				if(!string.IsNullOrEmpty(prevLog.Post))
				{
					this.myWebview.SetPostData(prevLog.Post);
				}

				// Cookies are re-synced before the previous page loads, and its stored post data
				// is reposted.
				this.sharedWebViewCookie();
				this.myWebview.LoadURL(prevLog.Url);

				// 現在のログをスタックから外す
				this.urlLog.Pop();

				// これ以上戻れない状態となった場合、backボタンを非表示にする
				if(!this.urlLog.HasHistory)
				{
					// With no history left, the back button is removed rather than disabled.
					this.webViewButtonBack.Delete();
				}
			}
		}
	}

	/// <summary>
	/// クローズボタンを押す
	/// </summary>
	protected virtual void pushButtonClose()
	{
		// Also reached by name from the close button and from Android back and iframe fallbacks.
		// Subclasses may override it.
		SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);

		this.webViewSceneFinish();
	}

	private void pushButtonCloseNoCallBack()
	{
		// A null delegate makes webViewSceneFinish use changeNextScenePopWithEnable.
		this.forceChangeNextSceneExecuteMethod = null;

		SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);

		this.webViewSceneFinish();
	}

	/// <summary>
	/// クローズ時にHOMEへ強制遷移するかどうかを設定する
	/// </summary>
	private void webViewCloseSetCallBackGotoFarm(string dataStr)
	{
		if(dataStr == string.Empty)
		{
			return;
		}

		JSONObject jsonData = new JSONObject(dataStr);
		string flag		= JsonUtility.getByJsonToString(jsonData,"flag",string.Empty);
		// Only "true" selects the farm exit; anything else restores the default pop. Nothing
		// changes until the view actually closes.
		bool onFlag 	= (flag == "true") ? true : false;

		// 実際にWebviewが終了するタイミングで次のシーンへの遷移を制御する
		if(onFlag)
		{
			this.forceChangeNextSceneExecuteMethod = changeNextSceneForceGotoFarm;
		}
		else
		{
			this.forceChangeNextSceneExecuteMethod = changeNextScenePopWithEnable;
		}
	}

	/// <summary>
	/// リロードボタンを押す
	/// </summary>
	private void pushButtonReload()
	{
		// フェード中はタッチ許容しない
		if(this.webViewFader.IsFading())
		{
			// Ignored during a fade, like the back button.
			return;
		}

		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		if(this.myWebview != null)
		{
			this.myWebview.EvaluateJS("$.reload();");
		}
	}

	/// <summary>
	/// goto Title
	/// </summary>
	private void gotoTitle()
	{
		// Clears the whole scene stack before the title scene is pushed.
		SingletonMonoBehaviour<SceneManager>.Instance.popAll();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
	}
	
	private void setSleepNever()
	{
		UtilityFunction.setSleepNever();
	}
	
	private void setSleepDefault()
	{
		UtilityFunction.setSleepDefault();
	}

	/// <summary>
	/// サーバーから　チュートリアル成功フラグ変更
	/// </summary>
	/// <param name="str">String.</param>
	private void changeTutorialSuccess(string str)
	{
		JSONObject jsonData = new JSONObject(str);
		JSONObject flag = JsonUtility.getByJsonToJSONObject(jsonData,"flag");
		// Stores the JSON boolean as is for the tutorial flow to read.
		bool flag2 = flag.b;

		SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialSuccess = flag2;
	}

	/// <summary>
	/// ガチャ画面呼び出し
	/// </summary>
	/// <param name="i_args">JSON文字列形式のガチャパラメータ用画面遷移先指定情報</param>
	private void callGachaTop(string i_args)
	{
		JSONObject jsonData = new JSONObject(i_args);

		// ガチャ画面情報にガチャ種類を渡す
		SingletonMonoBehaviour<DataManager>.Instance.gachaTopInfo.SetGotoSceneParameter(JsonUtility.getByJsonToJSONObject(jsonData ,"parameter"));

		// The parameter object is handed to gachaTopInfo before the scene change.
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneGachaTop", true, true, true, 0.2f);
	}

	/// <summary>
	/// 動画広告経由ガチャ画面呼び出し
	/// </summary>
	/// <param name="i_args">JSON文字列形式のガチャパラメータ用画面遷移先指定情報</param>
	private void callVideoAdGachaTop(string i_args)
	{
		JSONObject jsonData = new JSONObject(i_args);

		// ガチャ画面情報にガチャ種類を渡す
		SingletonMonoBehaviour<DataManager>.Instance.gachaTopInfo.SetGotoSceneParameter(JsonUtility.getByJsonToJSONObject(jsonData,"parameter"));

		// Same as callGachaTop, but it opens the video-ad gacha scene.
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneVideoAdGachaTop", true, true, true, 0.2f);
	}

	/// <summary>
	/// ガチャ演出呼び出し
	/// </summary>
	/// <param name="status">文字列化した処理判定フラグ</param>
	private void callGachaEffect(string status)
	{
		// 演出を呼び出したwebview
		SingletonMonoBehaviour<DataManager>.Instance.gachaReceiptSceneInfo.AssociateWebViewScene = this;

		// 当選ガチャの識別文字列
		SingletonMonoBehaviour<DataManager>.Instance.gachaReceiptSceneInfo.sceneChangeArg = status;

		// This instance is stored on the shared receipt info so the receipt scene can reach the
		// calling webview.
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaReceipt", true, true, true);
	}

	/// <summary>
	/// ガチャカットシーン演出呼び出し
	/// </summary>
	/// <param name="status">文字列化した処理判定フラグ</param>
	private void callGachaCutscene(string status)
	{
		// 演出を呼び出したwebview
		SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo.AssociateWebViewScene = this;

		// クラウド経由でないので、ガチャキーは空です。
		SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo.GachaKey = string.Empty;

		// status is parsed as JSON and stored as the received connection data. GachaKey is left
		// empty.
		SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo.ConnectionRecievedJson = new JSONObject(status);

		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaCutscene", true, true, true);
	}

	//======================================
	// ホールオブフェーム表示用
	//======================================
	private void callHallOfFame(string horseID)
	{
		SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg = horseID;
		// The horse ID is passed through sceneChangeArg unchanged.
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneHallOfFame", true, true, true);
	}

	/// <summary>
	/// 競走馬合成演出呼び出し
	/// </summary>
	/// <param name="status">文字列化した処理判定フラグ</param>
	private void callFusionEffect(string status)
	{
		// 合成演出への引数
		SingletonMonoBehaviour<DataManager>.Instance.mergeSceneInfo.sceneChangeArg = status;

		// 演出を呼び出したwebview
		SingletonMonoBehaviour<DataManager>.Instance.mergeSceneInfo.AssociateWebViewScene = this;

		// Stores the argument and this instance on mergeSceneInfo before the scene change.
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaMerge", true, true, true);
	}

	/// <summary>
	/// 馬券CT呼び出し用
	/// </summary>
	/// <param name="i_args">引数文字列</param>
	private void CallRacingLottery(string i_args)
	{
		SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg = i_args;
		// Passes the raw argument string through sceneChangeArg.
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneRacingLottery", true, true, true, 0.2f);
	}

	/// <summary>
	/// 外部ブラウザを開く
	/// </summary>
	/// <param name="str">file_path.</param>
	private void launchNativeBrowser(string str)
	{
		JSONObject jsonData = new JSONObject(str);
		JSONObject url = JsonUtility.getByJsonToJSONObject(jsonData, "url");
		// An empty url is ignored; any other value is opened by the platform.
		if (url.str != string.Empty)
		{
			Application.OpenURL(url.str);
		}
	}

	private void callStallionContents()
	{
		// 種牡馬シーンからコンテンツ内のシーンに繊維する前に選択シーンをDisableに
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		// Disables the current scene instead of popping it, then pushes the stallion scene.
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneStallionContents", false);
	}

	/// Online対戦メインシーンの呼び出し
	/// <param name="dataStr">Data string.</param>
	private void callOnlineRaceLanding(string dataStr)
	{
		// パラメータ読み込み
		JSONObject jsonData = new JSONObject(dataStr);
		string online_race_type		= JsonUtility.getByJsonToString(jsonData,"online_race_type", string.Empty);

		// DataManager読み込み
		int online_race_type_int = int.Parse(online_race_type);
		// online_race_type must be integer text. The type id, common id and result-skip flag are
		// reset for a fresh race.
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type = online_race_type_int;
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type_id = string.Empty;
		SingletonMonoBehaviour<DataManager>.Instance.online_race_common_id = string.Empty;
		SingletonMonoBehaviour<DataManager>.Instance.online_race_result_skip_flg = false;

		// シーンの呼び出し
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneOnlineRaceMain", true, true, true, 0.2f);
	}

	/// <summary>
	/// ローカル通知を設定する
	/// </summary>
	/// <param name="str">Data String.</param>
	private void setLocalNotification(string str)
	{
		try
		{
			JSONObject jsonData = new JSONObject(str);

			JSONObject typeJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "type");
			JSONObject messageJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "comment");
			JSONObject timeJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "time");
			JSONObject keyidJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "key_id");

			if (typeJsonData.str != string.Empty)
			{
				// Type 0 deletes the notification by key_id, type 1 schedules comment after time
				// with key_id, and other types do nothing. Missing or non-numeric fields throw and
				// are logged by the catch below.
				switch (int.Parse(typeJsonData.str))
				{
					case 0:
						if (keyidJsonData.str != string.Empty)
						{
							LocalNotificationPlugin.Delete(int.Parse(keyidJsonData.str));
						}
						break;
					case 1:
						if (messageJsonData.str != string.Empty && timeJsonData.str != string.Empty && keyidJsonData.str != string.Empty)
						{
							LocalNotificationPlugin.Send(messageJsonData.str, int.Parse(timeJsonData.str), int.Parse(keyidJsonData.str));
						}
						break;
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("error webView LocalNotificationPlugin = " + e);
		}
	}

	private void sendDirectTweet(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		JSONObject messageJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "post_message");
		JSONObject typeJsonData = JsonUtility.getByJsonToJSONObject(jsonData, "reward_type");

		if(this.directTwitterAccesser != null && messageJsonData != null && typeJsonData != null)
		{
			// reward_type must be integer text to be cast to the reward enum.
			HttpConnectionScriptSNS.E_REWARD_TYPE rewardType = (HttpConnectionScriptSNS.E_REWARD_TYPE)int.Parse(typeJsonData.str);

			// Twitter呟き用にエスケープするための処理
			string removedText = Regex.Unescape(messageJsonData.str);
			// After unescaping, the two-character sequence "/n" becomes a newline. Example: "a/nb"
			// becomes "a", newline, "b".
			string replacedText = Regex.Replace(removedText, @"/n", "\n");

			// ツイート直投稿のため、第二引数がfalseを設定し動的生成を行わないようにする(ウィジェットは動的生成が衝突するため)
			this.directTwitterAccesser.tweetWithPostMessage(replacedText, rewardType, false);
		}
	}

	private void pasteToClipboard(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		string pasteText = JsonUtility.getByJsonToString(jsonData, "text", string.Empty);

		// A missing text copies an empty string.
		ClipboardPlugin.SetText(pasteText);
	}

	private void sendRemotePushNotification(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		string title = JsonUtility.getByJsonToString(jsonData, "title", string.Empty);
		string message = JsonUtility.getByJsonToString(jsonData, "message", string.Empty);

		// inviteIds becomes the recipient list for the push request.
		List<string> frontIds = JsonUtility.getByJsonToStringList(jsonData, "inviteIds");

		SingletonMonoBehaviour<MbaasManager>.Instance.SendPushNotification(title, message, frontIds);
	}

	private void updateToNCMBInstallationFieldIsReadyForReceive(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		string isReadyForReceive = JsonUtility.getByJsonToString(jsonData, "isReadyForReceive", string.Empty);
		if(isReadyForReceive == null)
		{
			return;
		}

		// Only "1" means ready; any other value, including a missing field, sets false.
		bool flag = (isReadyForReceive == "1") ? true : false;

		SingletonMonoBehaviour<MbaasManager>.Instance.UpdateInstallation<bool>(MbaasManager.FIELD_KEY_IS_READY_FOR_RECEIVE, flag);
	}

	/// <summary>
	/// 動画広告を再生する
	/// </summary>
	private void showVideoAd()
	{
		// Ad playback is handled entirely by the manager.
		SingletonMonoBehaviour<VideoAdManager>.Instance.Show();
	}

	/// <summary>
	/// シーンを遷移する
	/// </summary>
	private void transScene(string i_message)
	{
		JSONObject jsonData = new JSONObject(i_message);

		string to = JsonUtility.getByJsonToString(jsonData, "to", string.Empty);
		if(to == string.Empty)
		{
			return;
		}

		string action = JsonUtility.getByJsonToString(jsonData, "action", string.Empty);
		if(action == string.Empty)
		{
			return;
		}

		// "push" disables this scene and pushes the target, "pop" replaces it, and any other
		// action is ignored.
		if(action == "push")
		{
			SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush(to, true, true, true);
		}
		else if(action == "pop")
		{
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush(to, true, true, true, 0.2f);
		}
	}

	/// <summary>
	/// 動画広告経由ガチャの分岐画面を呼び出す
	/// </summary>
	private void videoAdGachaBranch()
	{
		// Branching is delegated entirely to VideoAdGachaBrancher.
		VideoAdGachaBrancher.Branch();
	}
}
