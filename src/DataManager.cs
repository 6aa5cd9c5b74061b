/*
 * Holds app-wide mutable state in one singleton component so that scenes can pass data to each
 * other. Each scene reads and writes the public fields and nested info objects directly. Awake
 * creates every nested holder once, so from then on they are non-null for as long as this
 * component lives. The nested classes are plain holders whose init, reset, Reset or Clear methods
 * restore defaults. TutorialInfo pairs a registered scene tutorial controller with a lock flag,
 * and GachaTopInfo carries string parameters parsed from JSON into the next gacha scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

//------------------------------------------------------------------------------
/// <summary>
/// 動的なデータを管理する
/// </summary>
//------------------------------------------------------------------------------
public class DataManager : SingletonMonoBehaviour<DataManager>
{
	//-- メンバー変数 宣言部 -----------------------------------------------------
	//  
	//----------------------------------------------------------------------------
	/// <summary> アプリ情報 </summary>
	public AppInfo appInfo = null;
	/// <summary> カレンダー情報 </summary>
	public Calender calender = null;
	/// <summary>存在するタッピングガードの数</summary>
	public int touchGuardCount = 0;

	/// <summary> オレのターン オンラインレース </summary>
	public int online_race_type = 0;
	/// <summary> オレのターン オンラインレース </summary>
	public string online_race_type_id = string.Empty;
	/// <summary> オレのターン オンラインレース </summary>
	public string online_race_common_id = string.Empty;
	/// <summary> オレのターン オンラインレース </summary>
	public bool online_race_result_skip_flg = false;
	/// <summary>
	/// ガチャレイアウトリニューアルロード用フラグ
	/// </summary>
	public bool gachaLayoutRenewalFlag = false;

	/// <summary>
	/// ガチャのエフェクトリニューアルロード用フラグ
	/// </summary>
	public bool gachaEffectRenewalFlag = false;

	/// <summary>
	/// 繁殖のレイアウトリニューアルロード用フラグ
	/// </summary>
	public bool breedLayoutRenewalFlag = false;

	/// <summary>
	/// 壁新聞のレイアウトリニューアルロード用フラグ
	/// </summary>
	public bool offlineraceNewspaperLayoutRenewalFlag = false;

	/// <summary>
	/// JAMページを表示したかどうかのフラグ
	/// </summary>
	public bool jamPageOpenFlag = false;

	/// <summary>
	/// チャットを表示したかどうかのフラグ
	/// </summary>
	public bool chatOpenFlag = false;

	/// <summary>
	/// ロングロード状態かどうか
	/// </summary>
	public bool longLoadingFlag = false;

	/// <summary>
	/// ADVシーンの情報
	/// </summary>
	public CharacterTalkInfo characterTalkInfo = null;


	/// <summary>
	/// 騎手更新情報
	/// </summary>
	public EventInfo eventInfo = null;
	/// <summary>
	/// 牧場シーン情報
	/// </summary>
	public FarmInfo farmInfo = null;

	public bool fusionNoticeIconFlg = false;

	/// <summary>
	/// 育成シーン情報
	/// </summary>
	public Training training = null;
	/// <summary>
	/// 繁殖シーン情報
	/// </summary>
	public BreedingInfo breedingInfo = null;
	/// <summary>
	/// 繁殖演出シーン情報
	/// </summary>
	public BreedingCutSceneInfo breedingCutSceneInfo = null;
	/// <summary>
	/// 各シーンで用いられる固定値
	/// </summary>
	public CacheDataManagerData cacheDataManagerData = null;
	/// <summary>
	/// ウェブビュー
	/// </summary>
	public WebView webView = null;
	public ZaltevikIDBridge zaltevikIdBridge = null;
	/// <summary>
	/// (各シーンで認証結果が必要なため)チュートリアルの管理気をまとめる
	/// </summary>
	public TutorialInfo tutorialInfo = null;
	/// <summary>
	/// ガチャ画面管理クラス
	/// </summary>
	public GachaTopInfo gachaTopInfo = null;

	/// <summary>
	/// ガチャ受け取り画面マネージャー
	/// </summary>
	public GachaReceiptSceneInfo gachaReceiptSceneInfo = null;

	/// <summary>
	/// ガチャ演出画面マネージャー
	/// </summary>
	public GachaCutSceneInfo gachaCutSceneInfo = null;

	/// <summary>
	/// うまかけ配合情報マネージャー
	/// </summary>
	public MergeSceneInfo mergeSceneInfo = null;
	//----------------------------------------------------------------------------



	//-- アプリケーション・ライフ・サイクル --------------------------------------
	//  void Awake()  … 呼出最初
	//  void Start()  … 呼出二番目
	//  void Update() … 呼出三番目
	//  void LateUpdate() … 呼出最後
	//----------------------------------------------------------------------------
	//		<summary>	 初期化										 </summary>
	//----------------------------------------------------------------------------
	private void Awake()
	{
		// The holders are created here rather than in field initialisers, so every one of these
		// fields reads null until Awake has run.
		this.appInfo      = new AppInfo();
		this.calender     = new Calender();
		this.training     = new Training();
		this.webView	  = new WebView();
		this.webView.init();

		this.characterTalkInfo = new CharacterTalkInfo();

		this.eventInfo      = new EventInfo();
		this.farmInfo      = new FarmInfo();
		this.breedingInfo = new BreedingInfo();
		this.breedingCutSceneInfo = new BreedingCutSceneInfo();
		this.cacheDataManagerData = new CacheDataManagerData();
		this.zaltevikIdBridge        = new ZaltevikIDBridge();

		this.tutorialInfo = new TutorialInfo();
		this.gachaTopInfo = new GachaTopInfo();
		this.gachaReceiptSceneInfo = new GachaReceiptSceneInfo();
		this.gachaCutSceneInfo = new GachaCutSceneInfo();
		this.mergeSceneInfo = new MergeSceneInfo();

		this.touchGuardCount = 0;

		this.longLoadingFlag = false;
	}
	//----------------------------------------------------------------------------
	//  ゲーム情報クラス
	//----------------------------------------------------------------------------
	//		<summary>	 ゲーム情報クラス							</summary>
	//----------------------------------------------------------------------------
	public class AppInfo
	{
		public string   version         = null;			// バージョン情報
		public string   serverDate      = null;			// サーバー時間
		public DateTime recvDate;						// 通信を受けた日付
		public string   deviceToken     = null;			// deviceToken
		public int      restActionCount = 0;			// Restの通信結果受信数
		public bool     homeUpdateFlag = false;			// 「ホーム」前回のシーンの状態 ture :続行 false :Falsの場合ゲームをもう一度ログインして開く
		public bool appleCheckFlag = false;         // 「アップルチェック」前回申請時に未認識かどうかの状態
		public bool informationFlag = false;        // 「インフォーメーション」アプリのアップデートが必要かどうかの状態

		public AppInfo() { this.init(); }

		//		<summary>	 初期化										</summary>
		//----------------------------------------------------------------------------
		public void init()
		{
			// Resets version and deviceToken to empty strings, restActionCount to zero, and
			// homeUpdateFlag and informationFlag to false. serverDate, recvDate and appleCheckFlag
			// keep their current values, so after the constructor serverDate is null and recvDate
			// is DateTime's default.
			this.version           = string.Empty;
			this.deviceToken       = string.Empty;
			this.restActionCount   = 0;
			this.homeUpdateFlag    = false;
			this.informationFlag   = false;
		}
	}
	//----------------------------------------------------------------------------
	/// <summary> カレンダークラス </summary>
	public class Calender
	{
		public int year	 = 0;   // 何年
		public int month = 0;   // 何月
		public int week  = 0;   // 何週
		public int date  = 0;   // 何日 ※日付番号は0.1.2.3..と続く



		public Calender(){ this.init(); }
		//----------------------------------------------------------------------------
		/*!
			@brief	 初期化
			@return	　何もしない。
			@detail	  year	= 1
						month	= 1        1 ... 12
						week	= 1        1 ... 4
						date	= 0
		 */
		//----------------------------------------------------------------------------
		public void init()
		{
			// These four values are exactly what setDate(0) produces, so init and setDate(0) leave
			// the same state.
			this.year  = 1;                         //  48日毎に1年
			this.month = 1;                         //  4日毎に1ヶ月
			this.week  = 1;                         //  1日毎に1週
			this.date  = 0;                         //  0.1.2.3..
		}
		//----------------------------------------------------------------------------
		/*!
			@brief	 日付を元に、年月週日を決定して初期化
			@return	　何もしない。
			@detail　 日付を元にカレンダーを設定する
		 */
		//----------------------------------------------------------------------------
		public void setDate(int date)
		{
			// For date 53: year = 53/48+1 = 2, 53%48 = 5, month = 5/4+1 = 2, week = 5%4+1 = 2. C#
			// division truncates toward zero and the remainder keeps the sign, so -1 gives year 1,
			// month 1, week 0.
			this.year  = (date / (12 * 4)) + 1;     //　1年は12ヶ月
			this.month = (date % (12 * 4)) / 4 + 1; //　1月は4週
			this.week  = (date % (12 * 4)) % 4 + 1; //  1.2.3.4

			this.date = date;
		}
	}
	//----------------------------------------------------------------------------
	/// <summary> 育成シーン情報クラス </summary>
	public class Training
	{
		public string[] secretaryComment = null;    // 僚屋ランダムコメント
		public int      menuCount        = 0;       // メニューボタンの個数
		public int		selectedHorseId		= 0;	//フルフレ切り替え用

		public Training() { this.init(); }
		//----------------------------------------------------------------------------
		/*!
			@brief	 初期化
			@return	　何もしない。
		 */
		//----------------------------------------------------------------------------
		public void init()
		{
			// init clears the comments and sets menuCount to 2, but selectedHorseId keeps whatever
			// value it had.
			this.secretaryComment = null;
			this.menuCount        = 2;
		}
	}

	//----------------------------------------------------------------------------
	public class WebView
	{
		public enum TYPE
		{
			NORMAL = 0,
			RED,
		}
		public string     titlName           = null;                                  //WebViewタイトル文字　WebViewを表示したときにタイトルバーに表示する文字
		public string     apps               = null;                                  //WebViewの起動画面	 //WebViewに表示するページを指定する
		public string     page               = null;                                  //WebViewのページ	   //WebViewで表示する画面を指定する
		public string     pageTutorial       = null;                                  //WebViewのページ	   //特定のWebのページを起動するために既存システムを復元しておくパス
		public bool       buttonClose        = false;                                 //WebView画面を「閉じる」ボタンによって終了させるか制御する
		public ButtonCloseCallBack buttonCloseCallBack; //WebViewの「閉じる」ボタンを押下した時のCallBack
		public bool       buttonBack         = false;                                 //WebViewの「BACK」ボタンを表示するか制御する
		public ButtonBackCallBack buttonBackCallBack;     //WebViewの「BACK」ボタンを押下した時のCallBack
		public bool       buttonReload       = false;                                 //WebViewの「リロード」ボタンを表示するか制御する
		public bool       cookie             = false;                                 //通信するにあたってCookieを使用するか制御する
		public string     sceneChangeArg     = "0";                                   //arg = 0 // 何も無し
													//arg = 1 // 牧場に戻る時に立ち絵を生成しないようにする（牧場から投稿した時用病気治療予定）
													//arg = 3 // 左トップから戻る時にCharaImageDataを全てダウンロードし直す。
		public string     zaltevikIdApiUrl      = null;							//IDを引き継ぐ時にApiAccessにポストするURL
		public WebViewDestroyedCallBack webViewDestroyedCallBack; //WebViewが破棄されたことを通知するCallBack
		public TYPE		  type				 = TYPE.NORMAL;					//外部ブラウザを起動 or Web起動
		public bool		  tutorialSuccess	 = true;						//チュートリアル認証
		public bool		  tutorialFlag		 = false;						//チュートリアル中
		public CallBack	  callBack;                                 //CookieのCallBack
		public bool	fullscreenFlag = false;	//webViewの状態をフルスクリーンにする状態
		public bool	withSocialNetworkUI = false;//ウィンドウをスクロールしていくと出てくるツールボタンを表示する状態
		public string postData;

		public WebView() { init(); }
		//WebViewの初期化
		public void init()
		{
			this.titlName				= string.Empty;
			this.apps					= string.Empty;
			this.page					= string.Empty;
			this.pageTutorial			= string.Empty;
			this.buttonClose			= false;
			this.buttonBack				= false;
			// Reload and cookies default to on, while the close and back buttons default to off.
			// The callbacks, zaltevikIdApiUrl and tutorialFlag are not reset here.
			this.buttonReload			= true;
			// tutorialSuccess goes back to true while tutorialFlag is left alone, so a tutorial
			// marked as in progress stays marked across init calls.
			this.tutorialSuccess		= true;
			this.cookie					= true;
			this.fullscreenFlag = false;
			this.sceneChangeArg			= "0";
			this.type					= TYPE.NORMAL;
			this.postData				= string.Empty;
			this.withSocialNetworkUI	= false;
		}
		public delegate void ButtonCloseCallBack();
		public delegate void ButtonBackCallBack();
		public delegate void WebViewDestroyedCallBack();
		//cookie情報
		public delegate void CallBack(string result);
	}
	//セリフ管理
	public class CharacterTalkInfo
	{
		public int talk_id;	//セリフID

		public CharacterTalkInfo() { }

		//----------------------------------------------------------------------------
		//初期化
		public void reset()
		{
			// The constructor sets nothing, so talk_id starts at the int default of 0, the same
			// value reset writes.
			this.talk_id = 0;
		}
	}

	//----------------------------------------------------------------------------
	/// <summary> 騎手アップデート情報クラス </summary>
	public class EventInfo
	{
		public int isOpenedEvent = 1;

		public EventInfo() { }
	}

	//----------------------------------------------------------------------------
	/// <summary> 牧場シーン情報クラス </summary>
	public class FarmInfo
	{
		//チュートリアルですべての背景をデバイスに読み込ませるためのフラグ
		public bool tutorialAllLoad;

		public FarmInfo() { }
	}

	//----------------------------------------------------------------------------
	/// <summary> 繁殖シーン情報クラス </summary>
	public class BreedingInfo
	{
		//選択した母馬
		public int selectedBroodMareId = -1;

		public BreedingInfo() { }

		//情報をクリアする
		public void Reset()
		{
			// Reset writes back the same -1 the field starts with, so a reset object matches a
			// freshly created one.
			this.selectedBroodMareId = -1;
		}
	}

	//----------------------------------------------------------------------------
	/// <summary>
	/// 繁殖演出用シーン情報クラス
	///
	/// </summary>
	//----------------------------------------------------------------------------
	public class BreedingCutSceneInfo
	{
		/// <summary> 配合する母馬モデル </summary>
		public GameObject broodMareModelObject = null;
		//配合する種牡馬モデル
		public GameObject stallionModelObject = null;

		public BreedingCutSceneInfo() { }

		/// <summary>
		/// 情報をクリアする
		/// ////モデルもクリアするので使いかたには注意
		/// </summary>
		public void Clear()
		{
			//モデルを削除
			GameObject.Destroy(this.broodMareModelObject);
			// Unity's Destroy removes the object later in the frame, so the fields are nulled
			// straight away to stop later code reaching the dying models through this holder.
			this.broodMareModelObject = null;
			GameObject.Destroy(this.stallionModelObject);
			this.stallionModelObject = null;
		}

	}

	//----------------------------------------------------------------------------
	/// <summary>
	/// 各シーンで使われる一部情報を格納するクラス
	///
	/// </summary>
	//----------------------------------------------------------------------------
	public class CacheDataManagerData
	{
		//今期配合上限件数
		public int maxSaveDataNum_Breeding = -1;
		public CacheDataManagerData() { }
	}
	//----------------------------------------------------------------------------
	/// <summary>
	/// チュートリアル情報を管理するクラス
	/// </summary>
	//----------------------------------------------------------------------------
	public class TutorialInfo
	{
		public int step = Tutorial.STEP_NONE;
		private SceneTutorialController controller = null;
		/// <summary>
		/// Registration and LockToFinishedSceneTutorial set this flag, and only a matching
		/// unregistration clears it.
		/// </summary>
		private bool lockSceneTutorial = false;


		public TutorialInfo() { }

		/// <summary>
		/// シーン中のチュートリアルロック状態を設定する
		/// 重要：ロック中は指定しても反映されない
		/// </summary>
		public bool LockToFinishedSceneTutorial
		{
			// Writes are dropped whenever the lock is already true. Once the lock is on, only
			// UnregistSceneTutorialController can turn it off.
			set
			{
				if (!this.IsLockSceneTutorial())
				{
					this.lockSceneTutorial = value;
				}
			}
		}

		/// <summary>
		/// シーン中のチュートリアルのControllerを登録する
		/// 既に登録済みの状態で登録を行おうとすると失敗する (ロック中)
		/// </summary>
		/// <param name="i_controller">シーン中チュートリアルコントローラー</param>
		public void RegistSceneTutorialController(SceneTutorialController i_controller)
		{
			// While a controller is held, a second registration is ignored, so the first
			// controller stays until it is unregistered. Registering null turns the lock on but
			// stores no controller, so a later registration still succeeds.
			if (this.controller != null)
			{
				return;
			}
			this.lockSceneTutorial = true;
			this.controller = i_controller;
		}

		/// <summary>
		/// シーン中のチュートリアルの登録を解除する
		/// 登録済みのものと一致しないものは解除しない
		/// </summary>
		/// <param name="i_controller">シーン中チュートリアルコントローラー</param>
		public void UnregistSceneTutorialController(SceneTutorialController i_controller)
		{
			// The comparison is by reference, so only the exact registered instance clears the
			// controller and the lock. When no controller is held, passing null also clears the
			// lock.
			if (i_controller != this.controller)
			{
				return;
			}
			this.lockSceneTutorial = false;
			this.controller = null;
		}

		public bool IsLockSceneTutorial()
		{
			// Comparing the flag with true just returns lockSceneTutorial itself.
			bool empty = true;
			return (this.lockSceneTutorial == empty) ? true : false;
		}

		public bool IsStepTutorial()
		{
			// STEP_NONE is checked first; after that only steps 0 through 499 count. For example,
			// 120 gives true, while 500 or any negative value gives false.
			if (this.step == Tutorial.STEP_NONE)
			{
				return false;
			}
			return this.step >= 0 && this.step < 500;
		}
	}

	/// <summary>
	/// ガチャ画面ごとに管理するクラス
	/// </summary>
	public class GachaTopInfo
	{
		/// <summary>
		/// Starts empty, and SetGotoSceneParameter replaces it as a whole.
		/// </summary>
		private Dictionary<string, string> gotoSceneParameter = new Dictionary<string, string>();

		public GachaTopInfo() { }

		public Dictionary<string, string> GotoSceneParameter
		{
			// Returns the live dictionary, so a caller's edits change what InitializeGachaKey and
			// later readers see.
			get { return this.gotoSceneParameter;  }
		}

		/// <summary>
		/// ガチャを復元する
		/// </summary>
		public string InitializeGachaKey
		{
			get
			{
				// A missing "gacha_key" entry yields an empty string rather than null.
				string gacha_key = string.Empty;
				if (this.gotoSceneParameter.TryGetValue("gacha_key", out gacha_key) == false)
				{
					return string.Empty;
				}
				return gacha_key;
			}
		}

		/// <summary>
		/// Scene間でのパラメーター受け渡し
		/// </summary>
		/// <param name="i_jsonObject"></param>
		public void SetGotoSceneParameter(JSONObject i_jsonObject)
		{
			// A null JSON object leaves the previous parameters in place instead of clearing them.
			if (i_jsonObject == null)
			{
				return;
			}
			// Replaces the dictionary with the one built from the JSON instead of merging, so keys
			// from an earlier call are kept only if this JSON repeats them.
			this.gotoSceneParameter = i_jsonObject.ToDictionary();
		}

		/// <summary>
		/// GotoSceneParameterを消去する
		/// </summary>
		public void ClearGotoSceneParameter()
		{
			// Clears in place, so references already taken through GotoSceneParameter see the
			// empty dictionary too.
			if (this.gotoSceneParameter == null)
			{
				return;
			}
			this.gotoSceneParameter.Clear();
		}
	}

	/// <summary>
	/// WebViewと連携するシーンのインターフェイス
	/// </summary>
	public class IAssociationWebViewScene
	{
		private webView AssociateWebViewScene { get; set; }
	}

	/// <summary>
	/// ガチャ受け取り画面で使用する情報
	/// </summary>
	public class GachaReceiptSceneInfo : IAssociationWebViewScene
	{
		//引継ぎを指定するコード（"1"単体ガチャをWebViewを経由して戻る際に使用します）
		public string sceneChangeArg = string.Empty;

		public GachaReceiptSceneInfo() { }

		public webView AssociateWebViewScene { get; set; }
	}

	/// <summary>
	/// ガチャ演出で使用する情報クラス
	/// </summary>
	public class GachaCutSceneInfo : IAssociationWebViewScene
	{
		public GachaCutSceneInfo() { }

		public webView AssociateWebViewScene { get; set; }

		public JSONObject ConnectionRecievedJson { get; set; }

		public string GachaKey { get; set; }

	}
	//----------------------------------------------------------------------------
	/// <summary>
	/// MergeScene,WebView両方に受け渡す情報クラス
	/// </summary>
	public class MergeSceneInfo : IAssociationWebViewScene
	{

		public string sceneChangeArg = string.Empty;

		public MergeSceneInfo() { }

		public webView AssociateWebViewScene { get; set; }
	}


}
