/*
 * Central table of compile-time settings and identifiers for the game: platform and environment
 * switches, server host strings, screen and layer constants, names of scenes, layers, prefabs,
 * textures and animations, and integer codes for horses, races, tracks, events, items and breeding
 * effects. The only members that compute anything are two static getters. PLATFORM_ID returns a
 * fixed platform number, and MARKET_ID turns that number into a string, so both depend only on the
 * enum. Other code reads every member through the class name; there is no instance state, no
 * shared mutable data and no required call order. Most numeric groups are plain int constants
 * rather than enums, so the compiler does not stop a value from one group being passed where
 * another group's value is expected.
 */
using UnityEngine;

/// <summary>
/// Inherits MonoBehaviour but declares no instance fields, methods or Unity callbacks, only nested
/// enums, consts and two static getters, so reading a value needs no attached instance. C# copies
/// const values into the code that reads them when that code is compiled, so a changed value
/// reaches callers only once they are recompiled.
/// </summary>
public class Define : MonoBehaviour {
	//========================================================
	/// <summary>プラットフォーム判別用ID</summary>
	public enum PLATFORM_IDENTIFIER {
		/// <summary>
		/// UNKNOWN is pinned at -1 so the real platforms number from zero in declaration order: PC
		/// 0, IOS 1, ANDROID 2, WP7 3, AMAZON 4. Reordering or inserting entries shifts these
		/// numbers, and PLATFORM_ID and MARKET_ID expose them as a plain int and as text.
		/// </summary>
		UNKNOWN = -1,	// 機種不明
		PC,				// PC
		IOS,			// IOS
		ANDROID,		// ANDROID
		WP7,			// 電話
		AMAZON,			// Amazon
	};
	/// <summary>エンバイロメントのタイプ</summary>
	public enum E_EVN_TYPE {
		/// <summary>ローカル</summary>
		EVN_TYPE_LOCAL = 1,
		/// <summary>試験的サーバ</summary>
		EVN_TYPE_STAGING,
		/// <summary>商品版</summary>
		EVN_TYPE_PROD,
	}
	/// <summary>
	/// Worked out again on every read from PLATFORM_ID rather than stored. With the current getter
	/// the trace is PLATFORM_IDENTIFIER.ANDROID, then the int 2, then the text "2", so the market
	/// ID is the platform's number written as digits and not its enum name.
	/// </summary>
	public static string MARKET_ID {
		get{
			// The int is converted here, not the enum, so the result is digits such as "2". It
			// never contains a member name like ANDROID.
			return PLATFORM_ID.ToString();
		}
	}

	/// <summary>メンテナンスを無視してタイトルにいくか</summary>
	public const bool IGNORE_MAINTENANCE					= false				;
	
	/// <summary>バンドルのバージョンを</summary>
	public const string APP_VERSION							= "3.5.2"			;
	/// <summary>レースのバージョン</summary>
	public const string RACE_VERSION						= "107"				;
	/// <summary>環境モードを変えられるように。 local/staging/prod</summary>
	public const E_EVN_TYPE EVN_TYPE = E_EVN_TYPE.EVN_TYPE_PROD;
	/// <summary>
	/// ENV_MODE is a separate string from EVN_TYPE, and nothing in this class derives one from the
	/// other. Both name production at present. Moving to another environment means changing both,
	/// and ENV_MODE must be set to one of the three ENV_MODE_* strings that follow so that
	/// comparisons against them match.
	/// </summary>
	public const string ENV_MODE							= "prod"			;
	/// <summary>
	/// These three mode strings are the spellings that comparisons can rely on. ENV_MODE currently
	/// holds the same text as ENV_MODE_PROD, so ENV_MODE == ENV_MODE_PROD is true and the tests
	/// against the local and staging strings are false.
	/// </summary>
	public const string ENV_MODE_LOCAL						= "local"			;
	public const string ENV_MODE_STAGING					= "staging"			;
	public const string ENV_MODE_PROD						= "prod"			;
	// サーバのドメイン
	public const string EVN_URL								= "http://game.horsegame.example"; 
	/// <summary>
	/// EVN_DOMAIN is the host part of EVN_URL without its scheme, and EVN_DOMAIN_GET_APP_VERSION is
	/// that host followed by a path. The three are independent literals, so a change of host has to
	/// be repeated in each one.
	/// </summary>
	public const string EVN_DOMAIN							= "game.horsegame.example"; 		
	/// <summary>メンテナンス用ドメイン</summary>
	public const string EVN_DOMAIN_GET_APP_VERSION			= "game.horsegame.example/neigh"; 		
	
	// Environment authentication key
	public const string ENV_ATEAMID_KEY						= "YOUR_AUTH_KEY"; 		
	public const string ENV_ATEAMID_SECRET					= "YOUR_AUTH_SECRET"; 		
	public const string ENV_NCMB_APPLICATION_KEY			= "YOUR_NCMB_APPLICATION_KEY";
	public const string ENV_NCMB_CLIENT_KEY					= "YOUR_NCMB_CLIENT_KEY";

	/// <summary>HTTPリクエスト時に、送信時にハッシュ値も一緒に設定するカスタムヘッダ</summary>
	public const string HTTP_X_CUSTOM_IDENTIFIER = "X-Custom-Identifier"; 		

	public const string APP_CODE							= "neigh_ja"		;
	
	/// <summary>
	/// ネイティブ系ストアに依存しないID。
	/// モジュール、育成プラットフォーム用
	/// </summary>
	public static int PLATFORM_ID {
		// Returns a hard-coded value instead of querying the device, so this class reports ANDROID
		// on whatever it runs on. The result is the enum cast to int, 2 here, so callers comparing
		// it with PLATFORM_IDENTIFIER members must cast those members to int as well.
		get{
			return ( int ) PLATFORM_IDENTIFIER.ANDROID;
		}
	}

	// 日時系のフォーマットの種類(1ファイルに入れるのが嫌なので分ける)
	public const string DATE_FORMAT							= "yyyy-MM-dd HH:mm:ss";
	
	// 言語区分
	public const int LANGUAGE_JAPANESE						= 0;
	/// <summary>
	/// Language codes are plain ints, 0 for Japanese and 1 for English. No constant covers any
	/// other value, so code that receives some other number finds no named fallback here.
	/// </summary>
	public const int LANGUAGE_ENGLISH						= 1;

	// 画面の幅と高さ
	public const float DEFAULT_WIDTH						= 640.0f;
	/// <summary>
	/// Reference screen size is 640 by 960, a 2:3 portrait ratio. A screen of 1280 by 1920 is
	/// exactly twice this size on both axes, while a wider or taller screen gives different X and Y
	/// scale factors.
	/// </summary>
	public const float DEFAULT_HEIGHT						= 960.0f;

	// レイヤー(OnGUIで描画される)の深度
	// ステータスバー
	public const float STATUSBAR_DEPTH						= -1000.0f;		
	// ロード画面
	public const float NOWLOADING_DEPTH						= -900.0f;		
	// レイヤーを覆う黒い幕
	public const float FADE_PLANE_DEPTH						= -890.0f;		
	// ネットワーク通信中
	public const float CONNECTION_DEPTH						= -910.0f;		
	// お知らせダイアログボックス
	public const float NOTICE_DIALOGBOX_DEPTH				= -920.0f;		
	
	// レイヤーのレイヤーID(unity レイヤーと混同しないように)
	public const int LAYER_ID_3D_LOWER						= 8;			// 下（とはいえ馬モデルよりは前に出る）
	/// <summary>
	/// Layer IDs step by two and go 3D then GUI within each tier: 8 and 10 for lower, 12 and 14 for
	/// medium, 16 and 18 for upper, then 20 for touch events. The odd numbers between them are not
	/// assigned, and within this set a larger ID always belongs to a higher tier.
	/// </summary>
	public const int LAYER_ID_GUI_LOWER						= 10;
	
	public const int LAYER_ID_3D_MEDIUM						= 12;
	public const int LAYER_ID_GUI_MEDIUM					= 14;			// 標準
	
	public const int LAYER_ID_3D_UPPER						= 16;			// 標準より上
	public const int LAYER_ID_GUI_UPPER						= 18;
	
	/// <summary>
	/// Touch events take 20, the largest ID in the set, one step above the upper GUI layer at 18.
	/// </summary>
	public const int LAYER_ID_TOUCH_EVENT					= 20;
	
	// 描画品質
	public const int QUALITY_FASTEST						= 0;
	/// <summary>
	/// Quality values are indices, not a continuous scale: 0, 1, 4 and 5 are named, and 2 and 3
	/// have no constant. Using BEAUTIFUL or FANTASTIC therefore assumes a quality list with at
	/// least five or six entries respectively.
	/// </summary>
	public const int QUALITY_FAST							= 1;
	public const int QUALITY_BEAUTIFUL						= 4;
	public const int QUALITY_FANTASTIC						= 5;
	
		
	/// シーン名
	public const string SCENE_NAME_TITLE					= "sceneTitle"; 		
	/// <summary>
	/// Each scene constant is a literal string, and the value, not the constant's name, is the text
	/// any lookup sees. For example SCENE_NAME_RACE_PADDOCK holds "scenePaddock" without the word
	/// Race, so values cannot be rebuilt from constant names.
	/// </summary>
	public const string SCENE_NAME_TAKE_OVER				= "sceneTakeOver"; 		// ゲーム引継ぎ
	public const string SCENE_NAME_PROLOGUE					= "scenePrologue"; 		
	public const string SCENE_NAME_SETTING					= "sceneSetting"; 		
	public const string SCENE_NAME_FARM						= "sceneFarm"; 		
	public const string SCENE_NAME_RACE_TITLE				= "sceneRaceTitle"; 		// レース序盤シーン
	public const string SCENE_NAME_RACE_PADDOCK				= "scenePaddock"; 		// レース序盤シーン ( SCENE_NAME_RACE_TITLE から呼ぶ )
	public const string SCENE_NAME_RACE_INTRO				= "sceneRaceIntro"; 		// レース入直前シーン ( SCENE_NAME_RACE_PADDOCK から呼ぶ , 3Dモード確認用)
	public const string SCENE_NAME_RACE_MAIN				= "sceneRaceMain"; 		// レース終盤シーン ( SCENE_NAME_RACE_INTRO から呼ぶ)
	public const string SCENE_NAME_OFFLINE_RACE_MAIN= "sceneOfflineRaceMain"; 		// オフラインレース終盤シーン ( SCENE_NAME_OFLINE_RACE_MAIN から呼ぶ)
	public const string SCENE_NAME_ONLINE_RACE_MAIN	= "sceneOnlineRaceMain"; 		// オンラインレース終盤シーン ( SCENE_NAME_OFLINE_RACE_MAIN から呼ぶ)
	public const string SCENE_NAME_RACE_RESULT				= "sceneRaceResult"; 		// レース結果 ( SCENE_NAME_RACE から呼ぶ ) (SCENE_NAME_RACE_MAIN から呼ぶ)
	public const string SCENE_NAME_MAINTENANCE				= "sceneMaintenance"; 		// メンテナンス
	
	public const string SCENE_NAME_TRAINING					= "sceneTraining"; 		
	public const string SCENE_NAME_BORN						= "sceneBorn"; 		
	public const string SCENE_NAME_OPTION					= "sceneOption"; 		
	public const string SCENE_NAME_GACHA_CUTSCENE			= "sceneGachaCutscene"; 		
	public const string SCENE_NAME_GACHA_TOP				= "sceneGachaTop"; 		
	public const string SCENE_NAME_GACHA_RECEIPT			= "sceneGachaReceipt"; 		
	public const string SCENE_NAME_GACHA_MERGE				= "sceneGachaMerge";
	public const string SCENE_NAME_HALL_OF_FAME				= "sceneHallOfFame";
 	/// <summary>
 	/// The three web view scene names differ only in their size word: plain, Mini and Minuscule.
 	/// Each has a matching layer constant further down whose value begins with "layer" instead of
 	/// "scene".
 	/// </summary>
 	public const string SCENE_NAME_WEBVIEW					= "sceneWebView"; 		
 	public const string SCENE_NAME_MINI_WEBVIEW				= "sceneMiniWebView"; 		
 	public const string SCENE_NAME_MINUSCULE_WEBVIEW		= "sceneMinusculeWebView";
 	public const string SCENE_NAME_SUPPORTWIDGET			= "sceneSupportWidget";
	/// <summary>
	/// Several scenes from here on have a layer whose value is a folder followed by a name, for
	/// example the town scene and "layerTown/layerTown". The scene constant itself carries no
	/// folder.
	/// </summary>
	public const string SCENE_NAME_TOWN						= "sceneTown";
	public const string SCENE_NAME_BREEDING					= "sceneBreeding";
	public const string SCENE_NAME_BREEDING_EFFECT			= "sceneBreedingEffect";
	/// <summary>
	/// The stallion contents, awakening and decoration scenes correspond to layers under the
	/// "layerStallionContents/" and "layerEnhance/" folders below.
	/// </summary>
	public const string SCENE_NAME_STALLION_CONTENTS		= "sceneStallionContents";
	public const string SCENE_NAME_STALLION_AWAKENING		= "sceneStallionAwakening";
	public const string SCENE_NAME_STALLION_DECORATION		= "sceneStallionDecoration";
	public const string SCENE_NAME_VIDEO_AD_GACHA_TOP		= "sceneVideoAdGachaTop";
	public const string SCENE_NAME_CLUB						= "sceneClub";
	public const string SCENE_NAME_RACING_LOTTERY			= "sceneRacingLottery";
	public const string SCENE_NAME_CHAT						= "sceneChat";
	public const string SCENE_NAME_CHARACTER_TALK			= "sceneCharacterTalk";
	
	// GameObjectに持たせてあるタグ
	public const string TAG_NAME_SCENE						= "Scene"; 		
	
	// イベント領止値
	public const string MESSAGEBOX_EVENT_CALLBACK_YES  		= "pushButtonMessageBoxYes";
	/// <summary>
	/// The three message box event names are plain strings, so the compiler cannot check them
	/// against whatever receives them. Each value must match that receiver's spelling exactly,
	/// including the capital OK in the third.
	/// </summary>
	public const string MESSAGEBOX_EVENT_CALLBACK_NO   		= "pushButtonMessageBoxNo";
	public const string MESSAGEBOX_EVENT_CALLBACK_OK   		= "pushButtonMessageBoxOK";
	
	// prefab を格納しているフォルダパス
	public const string FOLDER_PATH_PREFAB								= "prefabs/"; 		
	/// <summary>
	/// Every prefab folder path starts with "prefabs/" and ends with a slash, so a file name can be
	/// appended directly. For example, FOLDER_PATH_PREFAB_HORSES + PREFAB_NAME_HORSE_BABY reads
	/// "prefabs/horses/horseBaby". Without the trailing slash the folder and file names would run
	/// together.
	/// </summary>
	public const string FOLDER_PATH_PREFAB_SCENES						= "prefabs/scenes/"; 		
	public const string FOLDER_PATH_PREFAB_LAYERS						= "prefabs/layers/"; 		
	public const string FOLDER_PATH_PREFAB_HORSES						= "prefabs/horses/"; 		
	public const string FOLDER_PATH_PREFAB_OBJECTS						= "prefabs/objects/"; 		
	public const string FOLDER_PATH_PREFAB_SCROLLVIEWITEMS				= "prefabs/scrollViewItems/"; 		
	public const string FOLDER_PATH_PREFAB_SOUNDS						= "prefabs/sounds/"; 		
	public const string FOLDER_PATH_PREFAB_RACE							= "prefabs/race/";
	public const string FOLDER_PATH_PREFAB_TRACKS						= "prefabs/tracks/";
	/// <summary>
	/// Unlike its neighbours, this folder is written with a capital L. The text must be kept
	/// exactly as written, because string comparison is case-sensitive.
	/// </summary>
	public const string FOLDER_PATH_PREFAB_LAYOUT						= "prefabs/Layout/"; 		
	/// <summary>
	/// The town folders sit one level deeper, under "prefabs/town/", and still end with a slash
	/// like the rest.
	/// </summary>
	public const string FOLDER_PATH_PREFAB_TOWNCONTENTS					= "prefabs/town/contents/"; 		
	public const string FOLDER_PATH_PREFAB_TOWNEFFECT					= "prefabs/town/effect/"; 		

	// 着せ替え用テクスチャの格納場所
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_BODY			= "textures/horseAdult/body/"; 
	/// <summary>
	/// All adult horse texture folders share the "textures/horseAdult/" prefix and end with a
	/// slash, one folder per dressable part. The baby body folder below mirrors the adult body
	/// folder under "textures/horseBaby/".
	/// </summary>
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_MENKO			= "textures/horseAdult/menko/"; 
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_NUMBER			= "textures/horseAdult/number/"; 
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_SHADOWROLL		= "textures/horseAdult/shadowroll/"; 
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_VANTAGE			= "textures/horseAdult/vantage/";
	public const string FOLDER_PATH_TEXTURE_HORSE_ADULT_ZEKKEN			= "textures/horseAdult/zekken/";
	// 越冬馬の着せ替え用テクスチャの格納場所
	public const string FOLDER_PATH_TEXTURE_HORSE_BABY_BODY				= "textures/horseBaby/body/"; 
	
	// Layer フォルダ名
	
	//--- UIレイヤー ---//
	
	// メッセージボックス（「はい・いいえ」）
	public const string LAYER_NAME_UI_MESSAGEBOX_YESNO			= "prfLayerUIMessageBoxYesNo"; 		
	// メッセージボックス（「はい・いいえ」＋「コメントウインドウ」）
	public const string LAYER_NAME_UI_MESSAGEBOX_YESNO_COMMENT	= "prfLayerUIMessageBoxYesNoComment";
	// コメントウインドウ
	public const string LAYER_NAME_UI_COMMENT					= "prfLayerUIComment"; 		
	// 3Dフレーム
	public const string LAYER_NAME_UI_3DFRAME					= "prfLayerUI3DFrame"; 		
	// 背景色
	public const string LAYER_NAME_BACKGROUND_COLOR				= "prfLayerBackgroundColor";
	
	/// <summary>
	/// Layer names carry no trailing slash, unlike the folder paths above. Some are a bare name and
	/// some put a folder segment before the name, as the title layer does with
	/// "layerTitle/layerTitle". The "prf" names above and the "layer" names here use different
	/// prefixes, so one cannot be built from the other.
	/// </summary>
	public const string LAYER_NAME_INIT						= "layerInit"; 		
	public const string LAYER_NAME_TITLE					= "layerTitle/layerTitle"; 		
	public const string LAYER_NAME_TAKE_OVER				= "layerTakeOver"; 		
	public const string LAYER_NAME_PROLOGUE					= "layerPrologue";
	
	// 牧場
	public const string LAYER_NAME_FARM_STABLE_STATUS		= "layerFarm/layerFarmStableStatus";
	// 繁殖馬ステータス
	public const string LAYER_NAME_STATUS_RACE_STABLE		= "layerStatusHorseRaceStable"; 		
	// 育成馬ステータス
	public const string LAYER_NAME_STATUS_RACE_FARM			= "layerStatusHorseRaceFarm"; 		
	/// <summary>
	/// The status layers share the "layerStatusHorse" prefix, followed by the horse group: race
	/// stable, race farm, baby and broodmares.
	/// </summary>
	public const string LAYER_NAME_STATUS_BABY				= "layerStatusHorseBaby";
	public const string LAYER_NAME_STATUS_BROODMARES		= "layerStatusHorseBroodmares";
	// 設定
	public const string LAYER_NAME_SETTING					= "layerSetting"; 		
	// 厩舎名
	public const string LAYER_NAME_SETTING_CREATE_FARM		= "layerSetting/layerSettingFarmName";
	// 着せ替え
	public const string LAYER_NAME_SETTING_CHANGE_DRESS		= "layerSetting/layerSettingChangeDress";
	// ハーネス
	public const string LAYER_NAME_SETTING_CHANGE_HARNESS	= "layerSetting/layerSettingChangeHarness";
	// 調教
	public const string LAYER_NAME_TRAINING					= "layerTraining"; 		
	// イベント：誕生
	public const string LAYER_NAME_EVENT_BIRTH_3DSCENE		= "prfLayerEventBirth3DScene";
	/// <summary>
	/// The birth event uses three layers, each starting with "prfLayerEventBirth": a 3D scene, the
	/// main layer and the crown-name layer.
	/// </summary>
	public const string LAYER_NAME_EVENT_BIRTH_MAIN			= "prfLayerEventBirthMain";
	public const string LAYER_NAME_EVENT_BIRTH_CROWNNAME	= "prfLayerEventBirthCrownName";
	// イベント：厩舎に移動
	public const string LAYER_NAME_EVENT_MOVETO_RACETRACK	= "prfLayerEventMoveToRaceTrack";
	// イベント：牧場広がる
	public const string LAYER_NAME_EVENT_EXPAND_FARM		= "prfLayerEventExpandFarm";
	// イベント：繁殖馬引退
	public const string LAYER_NAME_EVENT_RETIRE_BROODMARES	= "prfLayerEventRetireBroodmares";
	// イベント：繁殖馬死亡
	public const string LAYER_NAME_EVENT_DEAD_BROODMARES	= "prfLayerEventDeadBroodmares";
	// レース序盤
	public const string LAYER_NAME_RACE_TITLE				= "prfLayerRaceTitle";
	/// <summary>
	/// The race opening layers add a suffix, Order or Newspaper, to LAYER_NAME_RACE_TITLE's value.
	/// The result layers below do the same with LAYER_NAME_RACE_RESULT.
	/// </summary>
	public const string LAYER_NAME_RACE_TITLE_ORDER			= "prfLayerRaceTitleOrder";
	public const string LAYER_NAME_RACE_TITLE_NEWSPAPER		= "prfLayerRaceTitleNewspaper";
	// レース結果
	public const string LAYER_NAME_RACE_RESULT				= "prfLayerRaceResult";
	/// <summary>
	/// Board, WinnersCircle, List and Prize each extend "prfLayerRaceResult", so a plain prefix
	/// check on that text matches all five result layers, the base one included.
	/// </summary>
	public const string LAYER_NAME_RACE_RESULT_BOARD		= "prfLayerRaceResultBoard";
	public const string LAYER_NAME_RACE_RESULT_WINNERSCIRCLE	= "prfLayerRaceResultWinnersCircle";
	public const string LAYER_NAME_RACE_RESULT_LIST			= "prfLayerRaceResultList";
	public const string LAYER_NAME_RACE_RESULT_PRIZE		= "prfLayerRaceResultPrize";
	// ネットワーク接続用
	public const string LAYER_NAME_CONNECTION				= "layerConnection"; 		
	
	public const string LAYER_NAME_NOWLOADING				= "layerNowLoading";
	
	public const string LAYER_NAME_BLACK					= "layerBlack"; 		// 黒幕
	public const string LAYER_NAME_ROULETTE					= "layerRoulette"; 		
	public const string LAYER_NAME_OPTION					= "layerOption"; 		
	public const string LAYER_NAME_SUPPORTWIDGET			= "layerSupportWidget";
	/// <summary>
	/// LAYER_FOLDER_WEB_VIEW is LAYER_NAME_WEB_VIEW's value plus a slash, and it is the only layer
	/// constant that ends in one. Appending another name gives a nested path: LAYER_FOLDER_WEB_VIEW
	/// + LAYER_NAME_MINI_WEB_VIEW reads "layerWebView/layerMiniWebView".
	/// </summary>
	public const string LAYER_FOLDER_WEB_VIEW 				= "layerWebView/";
	public const string LAYER_NAME_WEB_VIEW 				= "layerWebView";
	public const string LAYER_NAME_MINI_WEB_VIEW 			= "layerMiniWebView";
	public const string LAYER_NAME_MINUSCULE_WEB_VIEW 		= "layerMinusculeWebView";
	public const string LAYER_NAME_MAINTENANCE 				= "layerMaintenance";
	/// <summary>
	/// Born, gacha cutscene, town, breeding effect and stallion contents use the same text for
	/// folder and name, as title does. Breeding main does not: its folder is "layerBreeding" and
	/// its name is "layerBreedingMain".
	/// </summary>
	public const string LAYER_NAME_BORN						= "layerBorn/layerBorn";
	public const string LAYER_NAME_GACHA_CUTSCENE			= "layerGachaCutscene/layerGachaCutscene";
	public const string LAYER_NAME_GACHA_TOP		 		= "layerGachaTop";
	public const string LAYER_NAME_GACHA_RECEIPT	 		= "layerGachaReceipt";
	public const string LAYER_NAME_GACHA_MERGE 				= "layerGachaMerge";
	public const string LAYER_NAME_HALL_OF_FAME				= "layerHallOfFame";
	public const string LAYER_NAME_TOWN 					= "layerTown/layerTown";
	public const string LAYER_NAME_BREEDING_MAIN			= "layerBreeding/layerBreedingMain";
	/// <summary>
	/// Breeding select has no folder segment, although breeding main and breeding effect each have
	/// one, so the three breeding layers share no common folder.
	/// </summary>
	public const string LAYER_NAME_BREEDING_SELECT			= "layerBreedingSelect";
	public const string LAYER_NAME_BREEDING_EFFECT			= "layerBreedingEffect/layerBreedingEffect";
	/// <summary>
	/// The awakening and decoration layers all sit under the "layerEnhance/" folder. The
	/// stallion-select and confirm names differ only after that prefix.
	/// </summary>
	public const string LAYER_NAME_STALLION_SELECT_AWAKENING= "layerEnhance/layerAwakeningStallionSelect";
	public const string LAYER_NAME_CONFIRM_AWAKENING		= "layerEnhance/layerAwakeningConfirm";
	public const string LAYER_NAME_CONFIRM_AWAKENING_ENHANCE= "layerEnhance/layerAwakeningEnhanceConfirm";
	public const string LAYER_NAME_STALLION_SELECT_DECORATION= "layerEnhance/layerDecorationStallionSelect";
	public const string LAYER_NAME_CONFIRM_DECORATION		= "layerEnhance/layerDecorationConfirm";
	public const string LAYER_NAME_STALLION_CONTENTS		= "layerStallionContents/layerStallionContents";
	public const string LAYER_NAME_CHARACTER_TALK			= "layerCharactertTalk";
	public const string LAYER_NAME_VIDEO_AD_GACHA_TOP		= "layerVideoAdGacha/layerVideoAdGachaTop";
	/// <summary>
	/// The five club layers share the "layerClub/" folder. The top screen has two values, one for
	/// joined and one for not joined, and create, manage and search sit alongside them.
	/// </summary>
	public const string LAYER_NAME_CLUB_TOP_JOIN			= "layerClub/layerClubTopJoin";
	public const string LAYER_NAME_CLUB_TOP_NOT_JOIN		= "layerClub/layerClubTopNotJoin";
	public const string LAYER_NAME_CLUB_CREATE				= "layerClub/layerClubCreate";
	public const string LAYER_NAME_CLUB_MANAGE				= "layerClub/layerClubManage";
	public const string LAYER_NAME_CLUB_SEARCH				= "layerClub/layerClubSearch";
	public const string LAYER_NAME_RACING_LOTTERY			= "layerRacingLottery";
	
	// Prefab フォルダ名
	public const string PREFAB_NAME_HORSE_RACE				= "horseRace";					// 競走馬（Animation）本体のPrefab
	/// <summary>
	/// Prefab names here are bare names with no folder, so they combine with a folder path that
	/// ends in a slash. Each value is fixed text, and renaming a constant leaves the text
	/// unchanged.
	/// </summary>
	public const string PREFAB_NAME_HORSE_ADULT_HI			= "horseAdultHi";				// 競走馬（成馬）腹のPrefab
	public const string PREFAB_NAME_HORSE_ADULT_ALLPARTS	= "horseAdultAllParts";			// 繁殖馬のPrefab
	public const string PREFAB_NAME_HORSE_BODY				= "horseBody";					// 競走馬（Animationなし）本体のPrefab
	public const string PREFAB_NAME_HORSE_BABY				= "horseBaby";					// 競走馬（越冬馬）本体のPrefab
	public const string PREFAB_NAME_HORSE_BABY_HI			= "horseBabyHi";				// 競走馬（違動馬）腹のPrefab
	public const string PREFAB_NAME_HORSE_NAMEPLATE			= "horseNamePlate";				// 競走馬（Nameplate）本体のPrefab
	public const string PREFAB_NAME_HORSE_JOCKEY 			= "horseJockey";				// ジョッキーのPrefab
	public const string PREFAB_NAME_HORSE_JOCKEY_HI			= "horseJockeyHi";				// ジョッキー横パーツ のPrefab
	
	/// <summary>
	/// Background music prefab names use the "bgm" prefix and the sound effect name uses "se"; all
	/// are bare names without a folder.
	/// </summary>
	public const string PREFAB_NAME_BGM_FARM				= "bgmFarm";
	public const string PREFAB_NAME_BGM_STABLE				= "bgmStable";

	public const string PREFAB_NAME_SOUNDEFFECT_HORSE_ADULT_NEIGH				= "seHorseAdultNeigh";
		
	/// <summary>クラウンネームポジションフォワード</summary>	
	public const string SPRITE_NAME_CROWNNAME_POSITION_FOWARD	= "UIButtonPositionFoward";
	/// <summary>クラウンネームポジションバック</summary>	
	public const string SPRITE_NAME_CROWNNAME_POSITION_BACK		= "UIButtonPositionBack";
	/// <summary>ランダム</summary>	
	public const string SPRITE_NAME_CROWNNAME_POSITION_RANDOM	= "UIButtonRandom";
	
	/// <summary>カレンダー(月次)</summary>	
	public const string SPRITE_NAME_CALENDAR_MONTH				= "MainMenuButtonCalendarMonth";
	/// <summary>カレンダー(週次)</summary>	
	public const string SPRITE_NAME_CALENDAR_WEEK				= "MainMenuButtonCalendarWeek";
	
	/// <summary>
	/// The on and off pennant sprite names differ only in their last word, so choosing between them
	/// takes a single yes-or-no condition.
	/// </summary>
	public const string SPRITE_NAME_PENNANT_ON					= "MainMenuOwnerInfoObjectPennantOn";
	public const string SPRITE_NAME_PENNANT_OFF					= "MainMenuOwnerInfoObjectPennantOff";
	
	// Anim フォルダ名
	public const string ANIME_NAME_GATE_OPEN							= "open";

	/// <summary>
	/// The racing body clip names all start with "horseBody". The constant names use English words
	/// while the values keep their own wording, so a value cannot be inferred from its constant.
	/// </summary>
	public const string ANIME_NAME_HORSE_NECK_ROTATE					= "horseBodyHidariMuki";
	public const string ANIME_NAME_HORSE_KAKARI							= "horseBodyKakari";
	public const string ANIME_NAME_HORSE_NECK_SHAKE						= "horseBodyKubiBuruburu";
	public const string ANIME_NAME_HORSE_NECK_STRETCH					= "horseBodyKubiNobasi";
	public const string ANIME_NAME_HORSE_NECK_LITTLE					= "horseBodyKubiSukosi";
	public const string ANIME_NAME_HORSE_EAT							= "horseBodyKusa";
	public const string ANIME_NAME_HORSE_LEG_UP							= "horseBodyMigiAsiAge";
	/// <summary>
	/// Run and spurt are separate clips. The jockey list below has its own run and spurt clips
	/// under the "horseJockey" prefix.
	/// </summary>
	public const string ANIME_NAME_HORSE_RUN							= "horseBodyRun";
	public const string ANIME_NAME_HORSE_SPURT							= "horseBodySpurt";
	public const string ANIME_NAME_HORSE_WAIT							= "horseBodyStandby";
	public const string ANIME_NAME_HORSE_TAIL_HAPPY						= "horseBodyTailHappy";
	public const string ANIME_NAME_HORSE_TAIL_ANGRY						= "horseBodyTailWhip";
	public const string ANIME_NAME_HORSE_SYONNBORI						= "horseBodySyonnbori";

	/// <summary>
	/// The racing body has six walk variants. The adult horse and guide lists below have the same
	/// six plus a seventh, Syonbori. Their sideways variant contains "KubiYokofuri" where this one
	/// has only "Yokofuri", so a value built by swapping the prefix would not match.
	/// </summary>
	public const string ANIME_NAME_HORSE_WALK							= "horseBodyWalk";
	public const string ANIME_NAME_HORSE_WALK_ABARE						= "horseBodyWalkAbare";
	public const string ANIME_NAME_HORSE_WALK_KAROYAKA					= "horseBodyWalkKaroyaka";		
	public const string ANIME_NAME_HORSE_WALK_KUBI_JOUGE				= "horseBodyWalkKubiJouge";
	public const string ANIME_NAME_HORSE_WALK_KUBI_SITA					= "horseBodyWalkKubiSita";
	public const string ANIME_NAME_HORSE_WALK_YOKOFURI					= "horseBodyWalkYokofuri";
	// 繁殖馬
	public const string ANIME_NAME_HORSE_ADULT_WALK						= "horseAdultWalk";
	/// <summary>
	/// The adult walk list and the guide walk list line up constant for constant, with the same
	/// suffix after the prefix in each value, from plain walk through Syonbori.
	/// </summary>
	public const string ANIME_NAME_HORSE_ADULT_WALK_ABARE				= "horseAdultWalkAbare";
	public const string ANIME_NAME_HORSE_ADULT_WALK_KAROYAKA			= "horseAdultWalkKaroyaka";
	public const string ANIME_NAME_HORSE_ADULT_WALK_KUBI_JOUGE			= "horseAdultWalkKubiJouge";		
	public const string ANIME_NAME_HORSE_ADULT_WALK_KUBI_SITA			= "horseAdultWalkKubiSita";
	public const string ANIME_NAME_HORSE_ADULT_WALK_YOKOFURI			= "horseAdultWalkKubiYokofuri";		
	public const string ANIME_NAME_HORSE_ADULT_WALK_SYONBORI			= "horseAdultWalkSyonbori";
	// 越冬馬
	public const string ANIME_NAME_HORSE_BABY_NECK_ROTATE				= "horseBabyHidariMuki";
	/// <summary>
	/// The baby list reuses racing body suffixes such as HidariMuki, Kusa and TailWhip under the
	/// "horseBaby" prefix. It adds Sleep and has no walk, run or spurt clips.
	/// </summary>
	public const string ANIME_NAME_HORSE_BABY_NECK_SHAKE				= "horseBabyKubiBuruburu";
	public const string ANIME_NAME_HORSE_BABY_NECK_STRETCH				= "horseBabyKubiNobasi";
	public const string ANIME_NAME_HORSE_BABY_NECK_LITTLE				= "horseBabyKubiSukosi";
	public const string ANIME_NAME_HORSE_BABY_EAT						= "horseBabyKusa";
	public const string ANIME_NAME_HORSE_BABY_LEG_UP					= "horseBabyMigiAsiAge";
	public const string ANIME_NAME_HORSE_BABY_SLEEP						= "horseBabySleep";
	public const string ANIME_NAME_HORSE_BABY_WAIT						= "horseBabyStandby";
	public const string ANIME_NAME_HORSE_BABY_TAIL_HAPPY				= "horseBabyTailHappy";
	public const string ANIME_NAME_HORSE_BABY_TAIL_ANGRY				= "horseBabyTailWhip";
	// 厩務員
	public const string ANIME_NAME_GUIDE_WALK							= "guideWalk";
	public const string ANIME_NAME_GUIDE_WALK_ABARE						= "guideWalkAbare";
	public const string ANIME_NAME_GUIDE_WALK_KAROYAKA					= "guideWalkKaroyaka";	
	public const string ANIME_NAME_GUIDE_WALK_KUBI_JOUGE				= "guideWalkKubiJouge";
	public const string ANIME_NAME_GUIDE_WALK_KUBI_SITA					= "guideWalkKubiSita";
	public const string ANIME_NAME_GUIDE_WALK_YOKOFURI					= "guideWalkKubiYokofuri";
	public const string ANIME_NAME_GUIDE_WALK_SYONBORI					= "guideWalkSyonbori";

	/// <summary>
	/// This sleep clip name has no horse prefix, unlike the baby sleep clip above, so neither can
	/// be derived from the other.
	/// </summary>
	public const string ANIME_NAME_HORSE_SLEEP							= "sleep";
	
	// ジョッキー用アニメーション
	public const string ANIME_HORSE_JOCKEY_DIR 							="animations/horse/horseJockey/";
	/// <summary>
	/// ANIME_HORSE_JOCKEY_DIR ends with a slash, so appending a jockey clip name gives a full path,
	/// for example "animations/horse/horseJockey/horseJockeyRun".
	/// </summary>
	public const string ANIME_NAME_HORSE_JOCKEY_RUN 					= "horseJockeyRun";
	public const string ANIME_NAME_HORSE_JOCKEY_KAKARI					= "horseJockeyKakari";
	public const string ANIME_NAME_HORSE_JOCKEY_SPURT	 				= "horseJockeySpurt";
	public const string ANIME_NAME_HORSE_JOCKEY_GATE_IN 				= "horseJockeyGatein";
	/// <summary>
	/// Victory poses come in left and right pairs with two variants. In the second variant the
	/// value puts the 2 straight after Vpose, as in "horseJockeyRunVpose2Right", while the constant
	/// name puts it at the end.
	/// </summary>
	public const string ANIME_NAME_HORSE_JOCKEY_RUN_VPOSE_RIGHT 		= "horseJockeyRunVposeRight";
	public const string ANIME_NAME_HORSE_JOCKEY_RUN_VPOSE_LEFT 			= "horseJockeyRunVposeLeft";
	public const string ANIME_NAME_HORSE_JOCKEY_RUN_VPOSE_RIGHT2 		= "horseJockeyRunVpose2Right";
	public const string ANIME_NAME_HORSE_JOCKEY_RUN_VPOSE_LEFT2 		= "horseJockeyRunVpose2Left";
	/// <summary>
	/// The three spurt clips share the "horseJockeySpurtMuti" prefix. The normal one's value ends
	/// in "Nomal", and that text must be kept exactly as written.
	/// </summary>
	public const string ANIME_NAME_HORSE_JOCKEY_MUTI_FUSHA 				= "horseJockeySpurtMutiFusha";
	public const string ANIME_NAME_HORSE_JOCKEY_MUTI_HARD 				= "horseJockeySpurtMutiHard";
	public const string ANIME_NAME_HORSE_JOCKEY_MUTI_NORMAL 			= "horseJockeySpurtMutiNomal";

	// カメラデータの格納場所
	public const string CAMERA_XML_PATH									= "text/cameras/";

	// イベント ID (バイブレーション説明)
	public const int EVENT_ID_BIRTH										= 1;
	/// <summary>
	/// Event IDs start at 1, and no constant here uses 0. Birth, death and farm extension take 1, 2
	/// and 3.
	/// </summary>
	public const int EVENT_ID_DEAD										= 2;
	public const int EVENT_ID_FARM_EXTEND								= 3;

	// リバースポジション用シーン戻り値 ID
	public const int SCENE_RETURN_ID_FARM								= 0;
	/// <summary>
	/// Return IDs are 0 for the farm and 1 for the stable, and no third value is defined.
	/// </summary>
	public const int SCENE_RETURN_ID_STABLE								= 1;

	// UICommentWindow WindowID
	public const int UI_COMMENT_WINDOW_CHARA_ID_00				        = 13;           // アラート
	/// <summary>
	/// The three comment window character IDs are consecutive, 13 to 15, so a position n from 0 to
	/// 2 corresponds to 13 + n; position 2, for example, gives 15.
	/// </summary>
	public const int UI_COMMENT_WINDOW_CHARA_ID_01				        = 14;           // アラート
	public const int UI_COMMENT_WINDOW_CHARA_ID_02				        = 15;           // アラート

	/// <summary>牧場名最小文字数</summary>
	public const int FARM_NAME_INPUT_MIN								= 1;
	/// <summary>牧場名最大文字数</summary>
	public const int FARM_NAME_INPUT_MAX								= 6;
	
	//カラーパレット
	/// <summary>カラーパレットID　なし </summary>
	public const int COLOR_PALETTE_ID_NONE 		= 0;
	/// <summary>カラーパレットID　白　</summary>
	public const int COLOR_PALETTE_ID_WHITE 	= 1;
	/// <summary>カラーパレットID　黒　</summary>
	public const int COLOR_PALETTE_ID_BLACK 	= 2;
	/// <summary>カラーパレットID　赤　</summary>
	public const int COLOR_PALETTE_ID_RED	 	= 3;
	/// <summary>カラーパレットID　青　</summary>
	public const int COLOR_PALETTE_ID_BLUE 		= 4;
	/// <summary>カラーパレットID　黄　</summary>
	public const int COLOR_PALETTE_ID_YELLOW 	= 5;
	/// <summary>カラーパレットID　緑　</summary>
	public const int COLOR_PALETTE_ID_GREEN 	= 6;
	/// <summary>カラーパレットID　ピンク　</summary>
	public const int COLOR_PALETTE_ID_PINK 		= 7;
	/// <summary>カラーパレットID　水色　</summary>
	public const int COLOR_PALETTE_ID_LIGHTBLUE = 8;
	/// <summary>カラーパレットID　紫　</summary>
	public const int COLOR_PALETTE_ID_PURPLE 	= 9;
	/// <summary>カラーパレットID　薄紫　</summary>
	public const int COLOR_PALETTE_ID_LIGHTPURPLE = 10;
	/// <summary>カラーパレットID　深灰　</summary>
	public const int COLOR_PALETTE_ID_DARKGRAY 	= 11;
	/// <summary>カラーパレットID　茶　</summary>
	public const int COLOR_PALETTE_ID_BROWN 	= 12;
	
	//クロスデザイン
	/// <summary>クロスデザインID  ライン</summary>
	public const int CLOTH_DESIGN_ID_LINE 				= 1;	
	/// <summary>クロスデザインID ストライプ</summary>
	public const int CLOTH_DESIGN_ID_STRIPE 			= 2;
	/// <summary>クロスデザインID  市松</summary>
	public const int CLOTH_DESIGN_ID_TESSELLATED 		= 3;
	/// <summary>クロスデザインID  波</summary>
	public const int CLOTH_DESIGN_ID_WAVE 				= 4;
	/// <summary>クロスデザインID  星</summary>
	public const int CLOTH_DESIGN_ID_STAR 				= 5;
	/// <summary>クロスデザインID  斜め線</summary>
	public const int CLOTH_DESIGN_ID_SLANT 				= 6;
	
	// 馬の性別
	public const int HORSE_GENDER_MALE			= 0;				// 牡
	/// <summary>
	/// Gender codes run from 0 to 2 without gaps, so an array of three entries can be indexed by
	/// them directly.
	/// </summary>
	public const int HORSE_GENDER_FEMALE		= 1;				// 牝
	public const int HORSE_GENDER_GELDING		= 2;				// 騸

	/// <summary>怪我・故障なし</summary>
	public const int HORSE_HURT_NONE					= 0; 
	/// <summary>怪我</summary>
	public const int HORSE_HURT_HAGYOU					= 1; 
	/// <summary>蹄葉炎</summary>
	public const int HORSE_HURT_SOE						= 2; 
	/// <summary>繋靭帯炎・骨折</summary>
	public const int HORSE_HURT_KIRETU_KOSSETU			= 3; 
	/// <summary>屈腱炎</summary>
	public const int HORSE_HURT_KUKKENEN				= 4; 
	/// <summary>分哉骨折</summary>
	public const int HORSE_HURT_FUNSAI_KOSSETU			= 5; 
	/// <summary>怪我・故障種類の数</summary>
	public const int HORSE_HURT_NUM						= 6;
	
	//競走馬のタイプ
	/// <summary>競走馬のタイプ: レース</summary>
	public const int HORSE_TYPE_RACE					= 0;
	/// <summary>競走馬のタイプ: 越冬馬</summary>
	public const int HORSE_TYPE_BABY					= 1;
	/// <summary>競走馬のタイプ: 繁殖馬</summary>
	public const int HORSE_TYPE_BROODMARES				= 2;
	/// <summary>競走馬のタイプ: 種馬(※使用エリアが異なるため、種馬専用競走馬クラスコントローラにて使用)</summary>
	public const int HORSE_TYPE_STALLION				= 3;
	/// <summary>競走馬のタイプ数</summary>
	public const int HORSE_TYPE_NUM						= 4;

	/// <summary>厩舎クラス: 当歳個体</summary>
	public const int HORSE_CLASS_YOUNG					= 0;
	/// <summary>厩舎クラス: 新馬</summary>
	public const int HORSE_CLASS_NEWHORSE				= 1;
	/// <summary>厩舎クラス: 未勝利</summary>
	public const int HORSE_CLASS_NOWIN					= 2;
	/// <summary>厩舎クラス: 500万下</summary>
	public const int HORSE_CLASS_UNDER500				= 3;
	/// <summary>厩舎クラス: 1000万下</summary>
	public const int HORSE_CLASS_UNDER1000				= 4;
	/// <summary>厩舎クラス: 1600万下</summary>
	public const int HORSE_CLASS_UNDER1600				= 5;
	/// <summary>オープンクラス</summary>
	public const int HORSE_CLASS_OPEN					= 6;
	/// <summary>馬房見学レース繁殖牝馬クラス</summary>
	public const int HORSE_CLASS_BREED_MARE				= 7;
	/// <summary>馬房見学レース種牡馬クラス</summary>
	public const int HORSE_CLASS_BREED_STALLION			= 8;
	/// <summary>馬房見学レースレンタルクラス</summary>
	public const int HORSE_CLASS_BREED_RENTAL			= 9;


	//競走馬のいる場所タイプ
	public const int HORSE_PLACE_FARM					= 0;
	/// <summary>
	/// Place codes are 0 for the farm and 1 for in the stable; no value is set aside for an unknown
	/// place.
	/// </summary>
	public const int HORSE_PLACE_STABLE_IN				= 1;

	//競走馬の種馬タイプ
	/// <summary>内部データ水準(負担重量6キロ)</summary>
	public const int HORSE_STALLION_TYPE_INTERNAL		= 0;
	/// <summary>持ち込み種馬</summary>
	public const int HORSE_STALLION_TYPE_CARD			= 1;
	/// <summary>自前の種馬</summary>
	public const int HORSE_STALLION_TYPE_SELF			= 2;
	/// <summary>貸し出し種馬</summary>
	public const int HORSE_STALLION_TYPE_OTHER			= 3;
	/// <summary>種馬の数</summary>
	public const int HORSE_STALLION_TYPE_NUM			= 4;
	

	// 競走馬お・能力ランク定数
	public const int HORSE_STATUS_RANK_UNKNOWN			= 99;
	/// <summary>
	/// Ranks encode a letter and a plus count. The tens digit picks the letter band, from D at 10
	/// up to SSS at 60, and the ones digit counts steps within it, so A is 40, A+ is 41 and AA is
	/// 42. Comparing the ints therefore orders the ranks, with P at 0 below them all. UNKNOWN is 99
	/// and compares above SSS unless it is checked first.
	/// </summary>
	public const int HORSE_STATUS_RANK_P				= 0;
	public const int HORSE_STATUS_RANK_D				= 10;
	public const int HORSE_STATUS_RANK_DP				= 11;
	public const int HORSE_STATUS_RANK_C				= 20;
	public const int HORSE_STATUS_RANK_CP				= 21;
	public const int HORSE_STATUS_RANK_B				= 30;
	public const int HORSE_STATUS_RANK_BP				= 31;
	public const int HORSE_STATUS_RANK_A				= 40;
	public const int HORSE_STATUS_RANK_AP				= 41;
	public const int HORSE_STATUS_RANK_AA				= 42;
	public const int HORSE_STATUS_RANK_S				= 50;
	public const int HORSE_STATUS_RANK_SP				= 51;
	public const int HORSE_STATUS_RANK_SS				= 52;
	public const int HORSE_STATUS_RANK_SSP				= 53;
	public const int HORSE_STATUS_RANK_SSS				= 60;

	// 馬能力の速力関連を１つの数値にまとめる場合の重み
	public const int TOTAL_SPEED_WEIGHT					= 3;
	
	//馬能力の評価定数（数字は配列に使えるように0から定義）
	public const int HORSE_STATUS_QUALITY_UNKNOWN		= 9;
	/// <summary>
	/// Quality codes run from best to worst, GOOD at 0 to BAD at 3, so they index a four-element
	/// array directly. UNKNOWN is 9, outside that range, and must be handled before any indexing.
	/// </summary>
	public const int HORSE_STATUS_QUALITY_BAD			= 3;
	public const int HORSE_STATUS_QUALITY_TRIANGLE		= 2;
	public const int HORSE_STATUS_QUALITY_OK			= 1;
	public const int HORSE_STATUS_QUALITY_GOOD			= 0;
	
	//馬能力の上限値
	public const int HORSE_STATUS_UPPER_LIMIT			= 1300;
	/// <summary>
	/// Status values are capped at 1300 in general and at 800 for speed, so a speed value of 900 is
	/// within the general cap but above its own.
	/// </summary>
	public const int HORSE_STATUS_UPPER_LIMIT_SPEED		= 800;
	
	// 馬の精神力効果の方向
	/// <summary>精神力、ダウン方向</summary>
	public const int MENTALITY_FORCE_DOWN				= 0;
	/// <summary>精神力、アップ方向</summary>
	public const int MENTALITY_FORCE_UP					= 1;
	
	//馬の能力距離関連の倍率
	public const int DISTANCE_MAGNIFICATION				= 2;
	
	//★マークのレベル定義
	/// <summary>★なし</summary>
	public const int ARROW_OFF							= 0;
	/// <summary>★黄色</summary>
	public const int ARROW_YELLOW						= 1;
	/// <summary>★オレンジ色</summary>
	public const int ARROW_ORANGE						= 2;
	/// <summary>★赤色</summary>
	public const int ARROW_RED							= 3;

	// 馬の成長タイプ
	/// <summary>早熟</summary>
	public const int HORSE_STATUS_GROWTH_PREMATURE			= 0;
	/// <summary>普通</summary>
	public const int HORSE_STATUS_GROWTH_NORMAL				= 1;
	/// <summary>晩成</summary>
	public const int HORSE_STATUS_GROWTH_CONTINUATION		= 2;
	/// <summary>超晩成</summary>
	public const int HORSE_STATUS_GROWTH_LATE				= 3;
	
	/// <summary>新馬の誕生月（当歳ボーナス付与条件）</summary>
	public const int BORN_HORSE_MONTH				= 8;
	
	// 毛色定数
	public const int HORSE_HAIR_COLOR_KURIGE		= 1;	// 栗毛
	/// <summary>
	/// Hair colour codes run from 1 to 8, so 0 has no colour. An array indexed by code needs nine
	/// slots, or the code minus one.
	/// </summary>
	public const int HORSE_HAIR_COLOR_TOCHIKUROGE	= 2;	// 栃栗毛
	public const int HORSE_HAIR_COLOR_KAGE			= 3;	// 鹿毛
	public const int HORSE_HAIR_COLOR_KUROKAGE		= 4;	// 黒鹿毛
	public const int HORSE_HAIR_COLOR_AOKAGE		= 5;	// 青鹿毛
	public const int HORSE_HAIR_COLOR_AOGE			= 6;	// 青毛
	public const int HORSE_HAIR_COLOR_ASHIGE		= 7;	// 芦毛
	public const int HORSE_HAIR_COLOR_SHIROGE		= 8;	// 白毛
	
	// 頭流星と体流星のパターン
	public const int HORSE_HEAD_PATTERN_NORMAL		= 0;	// 何もなし
	/// <summary>
	/// Head markings run from 0 to 2, with 0 meaning no marking. The leg marking codes below follow
	/// the same pattern and also use 0 for none.
	/// </summary>
	public const int HORSE_HEAD_PATTERN_RYUSEI		= 1;	// 白流星
	public const int HORSE_HEAD_PATTERN_BIRYOHAKU	= 2;	// 微量白
	
	// 脚の白脛パターン
	public const int HORSE_LEG_PATTERN_NORMAL		= 0;	// 何もなし
	public const int HORSE_LEG_PATTERN_HAKU			= 1;	// 白脛
	public const int HORSE_LEG_PATTERN_TYOUHAKU		= 2;	// 長白脛

	// 調教で選択できる項目の上限値
	public const int HORSE_PEDIGREE_			= 0;		// 血統
	
	/// <summary>馬名最小文字数</summary>
	public const int HORSE_NAME_INPUT_MIN								= 2;
	/// <summary>馬名最大文字数</summary>
	public const int HORSE_NAME_INPUT_MAX								= 9;

	//再調教ポジション定数
	/// <summary>クラウンネームポジション指定なし</summary>
	public const int HORSE_CROWNNAME_POSITION_NONE	= 0;
	/// <summary>クラウンネームポジションフォワード</summary>
	public const int HORSE_CROWNNAME_POSITION_FOWARD= 1;
	/// <summary>クラウンネームポジションバック</summary>
	public const int HORSE_CROWNNAME_POSITION_BACK	= 2;
	/// <summary>クラウンネームポジションランダム</summary>
	public const int HORSE_CROWNNAME_POSITION_RANDOM= 3;

	// 交配可能な年齢
	public const int HORSE_COPULATION_BEGIN				= 3;		// 開始
	/// <summary>
	/// Begin and end are 3 and 4. HORSE_COPULATION_AGE_BORDER below is a separate value of 20 and
	/// is not derived from them.
	/// </summary>
	public const int HORSE_COPULATION_END				= 4;		// 終了
	
	public const int HORSE_COPULATION_AGE_BORDER		= 20;
	
	// 育成時の調教アイテム
	/// <summary>育成時の調教アイテム: 無し</summary>
	public const int TRAINING_ITEM_INVALID			= -1;
	/// <summary>育成時の調教アイテム: 芝コース</summary>
	public const int TRAINING_ITEM_TURF				= 0;
	/// <summary>育成時の調教アイテム: 芝コース(短)</summary>
	public const int TRAINING_ITEM_DART				= 1;
	/// <summary>育成時の調教アイテム: ウッドチップ</summary>
	public const int TRAINING_ITEM_WOOD				= 2;
	/// <summary>育成時の調教アイテム: 坂路</summary>
	public const int TRAINING_ITEM_SLOPE			= 3;
	/// <summary>育成時の調教アイテム: ゲート試験</summary>
	public const int TRAINING_ITEM_GATE				= 4;
	/// <summary>育成時の調教アイテム: プール</summary>
	public const int TRAINING_ITEM_POOL				= 5;
	/// <summary>育成時の調教アイテム: 所長におまかせ</summary>
	public const int TRAINING_ITEM_RANDOM			= 6;

	// 育成時の調教タイプ
	/// <summary>育成時の調教: 無し</summary>
	public const int TRAINING_RUN_INVALID		= -1;
	/// <summary>育成時の調教: 馬なり</summary>
	public const int TRAINING_RUN_SINGLE			= 0;
	/// <summary>育成時の調教: 遅れ</summary>
	public const int TRAINING_RUN_MULTI				= 1;
	
	// 育成時の馬指定
	/// <summary>育成時の馬指定: 無し</summary>
	public const int TRAINING_ORDER_INVALID			= -1;
	/// <summary>
	/// The valid training orders are 0 to 2 and TRAINING_ORDER_NUM is 3, so a loop that counts up
	/// from 0 while below that count visits each valid order and never reaches
	/// TRAINING_ORDER_INVALID at -1.
	/// </summary>
	public const int TRAINING_ORDER_HORSE			= 0;			// 指定あり
	public const int TRAINING_ORDER_STRONG			= 1;			// 骨折するかも
	public const int TRAINING_ORDER_FULL			= 2;			// やる気MAX
	/// <summary>育成時の調教、指定の種類の数</summary>
	public const int TRAINING_ORDER_NUM				= 3;

	// 育成時に調教できる回数
	public const int TRAINING_COUNT_MAX				= 2;
	
	/// <summary>
	/// Stable place IDs follow the same pattern: -1 is invalid, 0 and 1 are valid, and the count of
	/// 2 leaves out the invalid value.
	/// </summary>
	public const int STABLE_PLACE_ID_INVALID		= -1;
	/// <summary>馬房場所ID: BP</summary>
	public const int STABLE_PLACE_ID_MIHO			= 0;
	/// <summary>馬房場所ID: WTS</summary>
	public const int STABLE_PLACE_ID_RITTO			= 1;

	/// <summary>馬房場所ID: 数</summary>
	public const int STABLE_PLACE_ID_NUM			= 2;
	
	//日本の機種のレースの最高・低距離
	/// <summary>日本の機種のレースの最低距離</summary>
	public const int RACE_MIN_DISTANCE				= 1000;
	/// <summary>日本の機種のレースの最長距離</summary>
	public const int RACE_MAX_DISTANCE				= 3600;
	
	/// <summary>スペシャルケース(ロンシャンレース場3つのコースの内、馬場２用の距離)</summary>
	public const int RACETRACK_SPECIAL_CASE_LENGTH_LONGCHAMP = 2394;
	
	//競馬場ID
	/// <summary>競馬場ID：無効値</summary>
	public const int RACETRACK_ID_INVALID			= -1;
	/// <summary>競馬場ID：札幌競馬場</summary>
	public const int RACETRACK_ID_SAPPORO			= 0;
	/// <summary>競馬場ID：函館競馬場</summary>
	public const int RACETRACK_ID_HAKODATE			= 1;
	/// <summary>競馬場ID：福島競馬場</summary>
	public const int RACETRACK_ID_FUKUSHIMA			= 2;
	/// <summary>競馬場ID：新潟競馬場</summary>
	public const int RACETRACK_ID_NIIGATA			= 3;
	/// <summary>競馬場ID：東京競馬場</summary>
	public const int RACETRACK_ID_TOKYO				= 4;
	/// <summary>競馬場ID：中山競馬場</summary>
	public const int RACETRACK_ID_NAKAYAMA			= 5;
	/// <summary>競馬場ID：中京競馬場</summary>
	public const int RACETRACK_ID_CYUKYO			= 6;
	/// <summary>競馬場ID：京都競馬場</summary>
	public const int RACETRACK_ID_KYOTO				= 7;
	/// <summary>競馬場ID：阪神競馬場</summary>
	public const int RACETRACK_ID_HANSHIN			= 8;
	/// <summary>競馬場ID：小倉競馬場</summary>
	public const int RACETRACK_ID_KOKURA			= 9;
	//JAPANレース場はここまで
	/// <summary>国内レース場の数</summary>
	public const int RACETRACK_ID_NUM				= 10;
	/// <summary>競馬場ID：メイダン競馬場(ドバイレース場フラグ)</summary>
	public const int RACETRACK_ID_MEYDAN			= 11;		// WC
	/// <summary>競馬場ID：ロンシャン競馬場(コース長注意フラグ用)</summary>
	public const int RACETRACK_ID_LONGCHAMP			= 12;		// BCL , G1Spr
	/// <summary>競馬場ID：フナバシ競馬場(交流重賞対応用)</summary>
	public const int RACETRACK_ID_FUNABASHI			= 13;		// FEBS
	/// <summary>競馬場ID：大井競馬場(交流重賞対応用)</summary>
	public const int RACETRACK_ID_OI				= 14;		// TC,TDD
	/// <summary>競馬場ID：大井競馬場ナイター(交流重賞対応用)</summary>
	public const int RACETRACK_ID_OI_NIGHT			= 15;		// TDD
	/// <summary>競馬場ID：川崎競馬場(交流重賞対応用)</summary>
	public const int RACETRACK_ID_KAWASAKI			= 16;		// KKKN
	/// <summary>競馬場ID：川崎競馬場ナイター(交流重賞対応用)</summary>
	public const int RACETRACK_ID_KAWASAKI_NIGHT	= 17;		// KKKN
	/// <summary>競馬場ID：盛岡競馬場(交流重賞対応用)</summary>
	public const int RACETRACK_ID_MORIOKA			= 18;		// DBH
	/// <summary>競馬場ID：浦和競馬場(交流重賞対応用)</summary>
	public const int RACETRACK_ID_URAWA				= 19;		// JCT
	/////////////////////////////////////////////
	// ここより下はアジア競馬場
	/////////////////////////////////////////////
	/// <summary>競馬場ID：ソウル競馬場</summary>
	public const int RACETRACK_ID_SEOUL				= 20;
	/// <summary>競馬場ID：釜山競馬場</summary>
	public const int RACETRACK_ID_PUSAN				= 21;
	/// <summary>競馬場ID：済州競馬場</summary>
	public const int RACETRACK_ID_JEJU				= 22;
	/// <summary>競馬場ID：ソウル競馬場ナイター</summary>
	public const int RACETRACK_ID_SEOUL_NIGHT		= 23;
	/// <summary>競馬場ID：釜山競馬場ナイター</summary>
	public const int RACETRACK_ID_PUSAN_NIGHT		= 24;
	/// <summary>競馬場ID：済州競馬場ナイター</summary>
	public const int RACETRACK_ID_JEJU_NIGHT		= 25;
	/////////////////////////////////////////////
	// ここより下は特殊
	/////////////////////////////////////////////
	/// <summary>競馬場ID：サンタアニタ競馬場</summary>
	public const int RACETRACK_ID_SANTAANITA		= 26;		// BC(Classic)
	/// <summary>競馬場ID：シャティン競馬場</summary>
	public const int RACETRACK_ID_SHATIN			= 27;		// HK
	/// <summary>競馬場ID：アスコット競馬場</summary>
	public const int RACETRACK_ID_ASCOT				= 28;		// QE
	/// <summary>競馬場ID：門別競馬場</summary>
	public const int RACETRACK_ID_MONBETSU			= 29;		// JKC
	/// <summary>競馬場ID：門別競馬場ナイター</summary>
	public const int RACETRACK_ID_MONBETSU_NIGHT	= 30;		// JKC
	/// <summary>競馬場ID：エプソム競馬場</summary>
	public const int RACETRACK_ID_EPSOM				= 31;		// INDERBY
	/// <summary>競馬場ID：Gulfstream Park</summary>
	public const int RACETRACK_ID_GULFSTREAMPARK	= 32;		// PWC, PWCT
	/////////////////////////////////////////////
	// 海外はここまで
	/////////////////////////////////////////////

	/// <summary>競馬場の馬場タイプ: 芝</summary>
	public const int RACETRACK_TYPE_GRASS				= 0;
	/// <summary>競馬場の馬場タイプ: ダート</summary>
	public const int RACETRACK_TYPE_DIRT				= 1;
	/// <summary>競馬場の馬場タイプ: AW</summary>
	public const int RACETRACK_TYPE_AW					= 2;
	
	//内側外側、晴、悪、重、不良
	/// <summary>競馬場の内側外側： 内側</summary>
	public const int RACETRACK_INSIDE				= 0;
	/// <summary>競馬場の内側外側： 外側</summary>
	public const int RACETRACK_OUTSIDE				= 1;

	/// <summary>
	/// Race rank numbers rise from newcomer at 0 to G1 at 8 and on to 12. The HORSE_CLASS constants
	/// number the shared levels one higher: new horse is 1 there and 0 here, and open is 6 there
	/// and 5 here, so values from the two sets cannot be used in place of each other.
	/// </summary>
	public const int RACE_RANK_NEW_COMER			= 0;
	public const int RACE_RANK_NO_VICTORY			= 1;
	public const int RACE_RANK_UNDER_500			= 2;
	public const int RACE_RANK_UNDER_1000			= 3;
	public const int RACE_RANK_UNDER_1600			= 4;
	public const int RACE_RANK_OPEN					= 5;
	/// <summary>
	/// Graded ranks count upward as the grade number falls: G3 is 6, G2 is 7 and G1 is 8. The JPN
	/// grades repeat the pattern at 9 to 11, so a JPN3 rank compares higher than a G1 rank.
	/// </summary>
	public const int RACE_RANK_G3					= 6;
	public const int RACE_RANK_G2					= 7;
	public const int RACE_RANK_G1					= 8;
	public const int RACE_RANK_JPN3					= 9;
	public const int RACE_RANK_JPN2					= 10;
	public const int RACE_RANK_JPN1					= 11;
	public const int RACE_RANK_EV_GRANDPRIX			= 12;

	//ゼッケンナンバー定義
	/// <summary>ゼッケンナンバー 1</summary>
	public const int HORSE_ZEKKEN_NUMBER_1				= 0;
	/// <summary>ゼッケンナンバー 2</summary>
	public const int HORSE_ZEKKEN_NUMBER_2				= 1;
	/// <summary>ゼッケンナンバー 3</summary>
	public const int HORSE_ZEKKEN_NUMBER_3				= 2;
	/// <summary>ゼッケンナンバー 4</summary>
	public const int HORSE_ZEKKEN_NUMBER_4				= 3;
	/// <summary>ゼッケンナンバー 5</summary>
	public const int HORSE_ZEKKEN_NUMBER_5				= 4;
	/// <summary>ゼッケンナンバー 6</summary>
	public const int HORSE_ZEKKEN_NUMBER_6				= 5;
	/// <summary>ゼッケンナンバー 7</summary>
	public const int HORSE_ZEKKEN_NUMBER_7				= 6;
	/// <summary>ゼッケンナンバー 8</summary>
	public const int HORSE_ZEKKEN_NUMBER_8				= 7;
	/// <summary>ゼッケンナンバー 9</summary>
	public const int HORSE_ZEKKEN_NUMBER_9				= 8;
	/// <summary>ゼッケンナンバー 10</summary>
	public const int HORSE_ZEKKEN_NUMBER_10				= 9;
	/// <summary>ゼッケンナンバー 11</summary>
	public const int HORSE_ZEKKEN_NUMBER_11				= 10;
	/// <summary>ゼッケンナンバー 12</summary>
	public const int HORSE_ZEKKEN_NUMBER_12				= 11;

	/// <summary>馬フェーズ：ゲートイン</summary>
	public const int HORSE_PHASE_GATE_IN				= 0;
	/// <summary>馬フェーズ：ゲートイン後の説明</summary>
	public const int HORSE_PHASE_EXPLAIN_GATE_IN		= 1;
	/// <summary>馬フェーズ：レース中</summary>
	public const int HORSE_PHASE_RACE					= 2;
	/// <summary>馬フェーズ：ゴール後</summary>
	public const int HORSE_PHASE_GOAL_AFTER				= 3;

	/// <summary>馬状況：レース開始直後</summary>
	public const int HORSE_SITUATION_RACE_START			= 0;
	/// <summary>馬状況：レース中盤</summary>
	public const int HORSE_SITUATION_RACE_MIDDLE		= 1;
	/// <summary>馬状況：スパート直前</summary>
	public const int HORSE_SITUATION_RACE_PRE_SPURT		= 2;
	/// <summary>馬状況：スパート中</summary>
	public const int HORSE_SITUATION_RACE_SPURT			= 3;

	// 脚質インデックス
	public const int RUNNING_STYLE_FR					= 0;
	/// <summary>脚質インデックス : 先行</summary>
	public const int RUNNING_STYLE_STALKER				= 1;
	/// <summary>脚質インデックス : 差し</summary>
	public const int RUNNING_STYLE_SOTP					= 2;
	/// <summary>脚質インデックス : 追込</summary>
	public const int RUNNING_STYLE_OFFER				= 3;
	/// <summary>脚質インデックスの数</summary>
	public const int RUNNING_STYLE_NUM					= 4;

	/// <summary>全体的なレースの加速度増加量</summary>
	public const float MAGNIFICATION					= 1f;
	/// <summary>1秒間に30ループ</summary>
	public const float FPS						= 30f;
	/// <summary>1秒間に30ループのハーフ</summary>
	public const float FPS_HALF					= 15f;

	/// <summary>世間様のイベント判定用なし</summary>
	public const int WEEK_EVENT_NO							= 0;
	/// <summary>レース出走</summary>
	public const int WEEK_EVENT_RACE_JOIN					= 1;
	/// <summary>レース招待</summary>
	public const int WEEK_EVENT_RACE_INVITATION				= 2;
	/// <summary>新馬誕生</summary>
	public const int WEEK_EVENT_HORSE_BORN					= 3;
	/// <summary>子馬販売</summary>
	public const int WEEK_EVENT_HORSE_CHILD_SALE			= 4;
	/// <summary>トロフィー獲得</summary>
	public const int WEEK_EVENT_TROPHY						= 5;
	/// <summary>ログインボーナス</summary>
	public const int WEEK_EVENT_LOGIN_BONUS					= 6;
	/// <summary>馬房拡張</summary>
	public const int WEEK_EVENT_HOME_EXTENSION				= 7;
	/// <summary>ログインスタンプ</summary>
	public const int WEEK_EVENT_LOGIN_BONUS2				= 8;
	/// <summary>WEBビュー（通常）</summary>
	public const int WEEK_EVENT_SYSTEM_WEB_VIEW				= 9;
	/// <summary>タイトルへ</summary>
	public const int WEEK_EVENT_SYSTEM_TITLE				= 10;
	/// <summary>APエラー小太郎使用</summary>
	public const int WEEK_EVENT_AP_ERROR_USE_ITEM			= 11;
	/// <summary>APエラー小太郎課金</summary>
	public const int WEEK_EVENT_AP_ERROR_BUY_ITEM			= 12;
	/// <summary>母馬販売</summary>
	public const int WEEK_EVENT_HORSE_MOTHER_SALE			= 13;
	/// <summary>レース引退</summary>
	public const int WEEK_EVENT_HORSE_RACE_RETIRE			= 14;
	/// <summary>馬房のメッセージ</summary>
	public const int WEEK_EVENT_IN_STABLE_MESSAGE			= 15;
	/// <summary>馬回復リストア</summary>
	public const int WEEK_EVENT_HORSE_RECOVER				= 16;
	/// <summary>騎手リフレッシュ</summary>
	public const int WEEK_EVENT_HORSE_REFRESH				= 17;
	/// <summary>新規ユーザの最初のチュートリアル（オフラインのみ馬取得承認）</summary>
	public const int WEEK_EVENT_HORSE_TRAINING_REFRESH			= 18;
	/// <summary>新規ユーザのオンラインレースチュートリアル</summary>
	public const int WEEK_EVENT_ONLINE_RACE_TUTORIAL		= 19;
	/// <summary>レース獲得、配当発生</summary>
	public const int WEEK_EVENT_RACE_VICTORY				= 20;
	/// <summary>海外競馬イベント</summary>
	public const int WEEK_EVENT_OVERSEA_RACE				= 21;
	/// <summary>BCTransid入力誘導</summary>
	public const int WEEK_EVENT_ATEAMID_TRANSLATE_ENTRY		= 22;
	/// <summary>馬房拡張前</summary>
	public const int WEEK_EVENT_HOME_EXTENSION_BEFORE		= 23;
	/// <summary>WEBビュー（全画面）</summary>
	public const int WEEK_EVENT_SYSTEM_WEB_VIEW_FULLSCREEN	= 24;
	/// <summary>お知らせPOPUP表示</summary>
	public const int WEEK_EVENT_SHOW_NOTICE_DIALOG			= 25;
	/// <summary>お知らせ画面表示</summary>
	public const int WEEK_EVENT_INFORMATION					= 26;
	/// <summary>UTP専用ダイアログ表示</summary>
	public const int WEEK_EVENT_COMMON_UTP_DIALOG			= 27;
	/// <summary>アドベントレースチュートリアル</summary>
	public const int WEEK_EVENT_ADVENT_RACE_TUTORIAL		= 28;
	/// <summary>キャラトーク</summary>
	public const int WEEK_EVENT_CHARACTER_TALK				= 29;
	/// <summary>福引</summary>
	public const int WEEK_EVENT_ROULETTE					= 30;
	/// <summary>ゲーム中のチュートリアル</summary>
	public const int WEEK_EVENT_TOWN_TUTORIAL				= 31;
	/// <summary>栄誉達成ダイアログ</summary>
	public const int WEEK_EVENT_SHOW_HONOR_ACHIEVE_DIALOG	= 32;


	/// <summary>フローの機関系のチュートリアル</summary>
	public const int WEEK_EVENT_FINE_HOURSE_SOUL_TUTORIAL	= 33;

	/// <summary>クラブチュートリアル</summary>
	public const int WEEK_EVENT_CLUB_TUTORIAL				= 34;

	/// <summary>ミニマルダイアログ表示</summary>
	public const int WEEK_EVENT_SHOW_MINUSCULE_DIALOG			= 35;

	/// <summary>
	/// Hidden parameter indices run without gaps from 0 to 10, and HIDE_PARAM_TOTAL_COUNT, 11, is
	/// their count, so it works as an array length. Adding an index means raising the count to
	/// match.
	/// </summary>
	public const int HIDE_PARAM_TRACK_DIRT				= 0;
	public const int HIDE_PARAM_DISTANCE_UNDER			= 1;
	public const int HIDE_PARAM_DISTANCE_TOP			= 2;
	public const int HIDE_PARAM_BAD_TRACK				= 3;
	public const int HIDE_PARAM_SLOPE					= 4;
	public const int HIDE_PARAM_ANTI_CLOCKWISE			= 5;
	public const int HIDE_PARAM_CLOCKWISE				= 6;
	public const int HIDE_PARAM_TRACK_GRASS				= 7;
	public const int HIDE_PARAM_SMALL_TURNING			= 8;
	public const int HIDE_PARAM_GOOD_TRACK				= 9;
	public const int HIDE_PARAM_FIXED_FORM				= 10;
	public const int HIDE_PARAM_TOTAL_COUNT				= 11;
	
	/// <summary>アイテムの種類</summary>
	public const int ITEM_TYPE_FAT						= 0;	// 肥料
	/// <summary>
	/// Item type codes run without gaps from 0 to 7. They are a separate number space from item
	/// numbers such as ITEM_NO_AP_RECOVERY, 100010, so type 7 for AP recovery and that item number
	/// are not interchangeable.
	/// </summary>
	public const int ITEM_TYPE_RECOVERY					= 1;	// 回復アイテム
	public const int ITEM_TYPE_AMUZING					= 2;	// 遊び
	public const int ITEM_TYPE_GACHA_TICKET				= 3;	// ガチャチケット
	public const int ITEM_TYPE_GACHA_POINT				= 4;	// ガチャポイント
	public const int ITEM_TYPE_JOCKEY					= 5;	// 騎手
	public const int ITEM_TYPE_OTHER					= 6;	// その他
	public const int ITEM_TYPE_AP_RECOVERY				= 7;	//AP回復
	
	/// <summary>アイテム　AP回復アイテム</summary>
	public const int ITEM_NO_AP_RECOVERY				= 100010;
	/// <summary>繁殖馬カテゴリ SPA</summary>
	public const int ITEM_SPA							= 100009;

	/// <summary>交配回数アップアイテム</summary>
	public const int ITEM_BREEDING_COUNT_UP_1			= 100110;

	//JPNG1レース（DB用コードを乗せておいて、艦船向けのマスターや、コードでの表示のためのUnity定数として持っておく)
	/// <summary>国内レース G1: 共同通信杯(芝2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_FEBRUARY_STAKES				= 10164;
	/// <summary>国内レース G1: 高松宮記念(芝1200m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_TAKAMATSUNOMIYA_KINEN		= 10324;
	/// <summary>国内レース G1: 阪神ｼﾞｭﾍﾞﾅｲﾙﾌｨﾘｰｽﾞ(芝1600m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_OKA_SHO						= 10345;
	/// <summary>国内レース G1: 皐月賞(芝外2000m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_SATSUKI_SHO					= 10365;
	/// <summary>国内レース G1: 天皇賞[春](芝3200m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_TENNO_SHO_SPRING				= 10430;
	/// <summary>国内レース G1: ＮＨＫマイルＣ(芝外1600m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_NHK_MILE_CUP					= 10450;
	/// <summary>国内レース G1: ヴィクトリアマイル(芝1600m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_VICTORIA_MILE				= 10478;
	/// <summary>国内レース G1: オークス(芝外2400m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_JAPANESE_OAKS				= 10508;
	/// <summary>国内レース G1: ダービー(芝外2400m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_JAPANESE_DERBY				= 10538;
	/// <summary>国内レース G1: 安田記念(芝1600m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_YASUDA_KINEN					= 10558;
	/// <summary>国内レース G1: 宝塚記念(芝2200m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_TAKARAZUKA_KINEN				= 10639;
	/// <summary>国内レース G1: スプリンターズＳ(芝1200m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_SPRINTERS_STAKES				= 10968;
	/// <summary>国内レース G1: 秋華賞(芝内2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_SHUKA_SHO					= 11020;
	/// <summary>国内レース G1: 菊花賞(芝3000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_KIKKA_SHO					= 11051;
	/// <summary>国内レース G1: 天皇賞[秋](芝2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_TENNO_SHO_AUTUMN				= 11071;
	/// <summary>国内レース G1: ＱＥ２世Ｃ(芝1800m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_QUEEN_ELIZABETH_2_CUP		= 11137;
	/// <summary>国内レース G1: マイルCS(芝外1600m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_MILE_CHAMPIONSHIP			= 11165;
	/// <summary>国内レース G1: JC(芝2400m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_JAPAN_CUP					= 11186;
	/// <summary>国内レース G1: JC(ダート2100m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_JAPAN_CUP_DIRT				= 11214;
	/// <summary>国内レース G1: 阪神JF(芝外1600m) trackZone=1</summary>
	public const int JAPAN_G1_RACE_HANSHIN_JUVENILE_FILLIES		= 11241;
	/// <summary>国内レース G1: 朝日杯FS(芝1600m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_ASAHI_HAI_FUTURITY_STAKES	= 11260;
	/// <summary>国内レース G1: 有馬記念(芝2500m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_ARIMA_KINEN					= 11292;
	/// <summary>国内レース G1: 東京大賞典(ダート2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_TOKYO_DAISHOTEN				= 12025;
	/// <summary>国内レース G1: (中京所属)大阪杯(芝2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_OSAKA_HAI					= 12574;
	/// <summary>国内レース G1: ホープフルＳ(中山芝2000m) trackZone=0</summary>
	public const int JAPAN_G1_RACE_HOPEFUL_STAKES				= 12576;

	//JPN1レース（DB用コードを乗せておいて、艦船向けのマスターや、コードでの表示のためのUnity定数として持っておく)テスト用
	/// <summary>国内レース交流: 川崎記念(芝外1600m) trackZone=1</summary>
	public const int JPN1_RACE_KAWASAKI_KINEN					= 12001;
	/// <summary>国内レース交流: 柏林賞(芝外2000m) trackZone=1</summary>
	public const int JPN1_RACE_KASHIWA_KINEN					= 12006;
	/// <summary>国内レース交流: 帝王賞(ダート2000m) trackZone=0</summary>
	public const int JPN1_RACE_TEIO_SHO							= 12009;
	/// <summary>国内レース交流: ジャパンダートダービー(大井ダート2000m) trackZone=0</summary>
	public const int JPN1_RACE_JAPAN_DIRT_DERBY					= 12011;
	/// <summary>国内レース交流: ﾏｲﾙCS南部杯(盛岡芝外1600m) trackZone=1</summary>
	public const int JPN1_RACE_MILE_CS_NANBU_HAI				= 12018;
	/// <summary>国内レース交流: JBCレディスC(ダート内1800m) trackZone=3</summary>
	public const int JPN1_RACE_JBC_LADYS_CLASSIC				= 12019;
	/// <summary>国内レース交流: JBCスプリント(ダート外1200m) trackZone=1</summary>
	public const int JPN1_RACE_JBC_SPRINT						= 12020;
	/// <summary>国内レース交流: JBCクラシック(ダート外2000m) trackZone=1</summary>
	public const int JPN1_RACE_JBC_CLASSIC						= 12021;
	/// <summary>国内レース交流: 全日本2歳優駿(川崎ダート外1200m) trackZone=1</summary>
	public const int JPN1_RACE_ZENNIHON_2SAI_YUSHUN				= 12024;

	/////////////////////////////////////////////
	//海外競馬場レースコード
	/////////////////////////////////////////////
	
	/// <summary>海外レース: Racing Post Trophy（RPT, ))</summary>
	public const int OVERSEA_RACE_TRIOMPHE						= 30100;
	/// <summary>海外レース: ドバイ ワールドカップ（WC,メイダンレース場・ダート芝2000m))</summary>
	public const int OVERSEA_RACE_DUBAI_WC						= 30101;
	/// <summary>
	/// DUBAI_WC_2 is declared next to the first Dubai World Cup code, but its value, 30109, comes
	/// after the 30108 of KGVI_QES. Overseas race codes are therefore not in numeric order in the
	/// source and should be matched by value.
	/// </summary>
	public const int OVERSEA_RACE_DUBAI_WC_2					= 30109;
	/// <summary>海外レース: ブリーダーズカップ・ターフ（BCT，サンタアニタレース場・芝2400m)</summary>
	public const int OVERSEA_RACE_BREEDERS_CUP_TURF				= 30102;
	/// <summary>海外レース: ブリーダーズカップ・クラシック（BCL，サンタアニタレース場・ダート2000m)</summary>
	public const int OVERSEA_RACE_BREEDERS_CUP_CLASSIC			= 30103;
	/// <summary>海外レース: 香港スプリント（HKS，シャティン競馬場・芝1200m)</summary>
	public const int OVERSEA_RACE_HONGKONG_SPRINT				= 30104;
	/// <summary>海外レース: 香港マイル（HKM，シャティン競馬場・芝1600m)</summary>
	public const int OVERSEA_RACE_HONGKONG_MILE					= 30105;
	/// <summary>海外レース: 香港カップ（HKC，シャティン競馬場・芝2000m)</summary>
	public const int OVERSEA_RACE_HONGKONG_CUP					= 30106;
	/// <summary>海外レース: 香港ヴァ―ス（HKV，シャティン競馬場・ダート外区2000m)</summary>
	public const int OVERSEA_RACE_HONGKONG_VASE					= 30107;
	/// <summary>海外レース: キングジョージⅣ世＆クイーンエリザベスダイヤモンドＳ（KGQE ，アスコット競馬場・芝外2400m)</summary>
	public const int OVERSEA_RACE_KGVI_QES						= 30108;
	/// <summary>海外レース: ドバイ ターフ（DT,メイダンレース場・芝1800m))</summary>
	public const int OVERSEA_RACE_DUBAI_TURF					= 30110;
	/// <summary>海外レース: ドバイ シーマクラシック（DSC,メイダンレース場・芝2410m))</summary>
	public const int OVERSEA_RACE_DUBAI_SHEEMA_CLASSIC			= 30111;
	/// <summary>海外レース: クイーン＝エリザベス2世カップ（QE2C,シャティン競馬場・芝1800m))</summary>
	public const int OVERSEA_RACE_QUEEN_ELIZABETH_2_CUP			= 30112;
	/// <summary>海外レース: インヴェストックダービー（ID, エプソム競馬場・芝2400m))</summary>
	public const int OVERSEA_RACE_INVESTEC_DERBY				= 30113;
	/// <summary>海外レース: インヴェストックオークス（IO, エプソム競馬場・芝1600m))</summary>
	public const int OVERSEA_RACE_INVESTEC_OAKS					= 30114;
	/// <summary>海外レース: コロネーションカップ（CC, エプソム競馬場・芝2000m))</summary>
	public const int OVERSEA_RACE_CORONATION_CUP				= 30115;
	/// <summary>海外レース: Pegasus World Cup(Dirt, GulfstreamPark, 1800m))</summary>
	public const int OVERSEA_RACE_PEGASUS_WORLD_CUP				= 30116;
	/// <summary>海外レース: Pegasus World Cup Tarf(Dirt, GulfstreamPark, 2100m))</summary>
	public const int OVERSEA_RACE_PEGASUS_WORLD_CUP_TURF		= 30117;	
	
	/// <summary>
	/// Online overseas codes sit in a separate 25000 range from the offline 30100 range, so a race
	/// has different numbers in each. The KGVI_QES names, for example, hold 30108 offline and 25016
	/// online.
	/// </summary>
	public const int ONLINE_OVERSEA_RACE_TRIOMPHE				= 25004;
	public const int ONLINR_OVERSEA_RACE_KGVI_QES				= 25016;
	

	/// <summary>
	/// The LC codes form their own range, 55001 to 55003, apart from both the 30100 offline and
	/// 25000 online ranges, even where a name repeats a race from those sets.
	/// </summary>
	public const int LC_INVESTEC_DERBY							= 55001;
	public const int LC_PEGASUS_WORLD_CUP						= 55002;	
	public const int LC_PEGASUS_WORLD_CUP_TURF					= 55003;	
	
	/// <summary>オフラインレースのタイプ</summary>
	/// <summary>1レースの種類（オフライン）</summary>
	public const int RACE_TYPE_ID_OFFLINE						= 0;
	/// <summary>1レースの種類（オンライン）</summary>
	public const int RACE_TYPE_ID_ONLINE						= 1;

	/// <summary>1オンラインレースの種類（ノーマル）</summary>
	public const int ONLINE_RACE_TYPE_ID_NORMAL							= 0;
	/// <summary>1オンラインレースの種類（フレンド）</summary>
	public const int ONLINE_RACE_TYPE_ID_FRIEND							= 1;
	/// <summary>1オンラインレースの種類（イベント）</summary>
	public const int ONLINE_RACE_TYPE_ID_EVENT							= 2;
	/// <summary>1オンラインレースの種類（ノーマル２）</summary>
	public const int ONLINE_RACE_TYPE_ID_NORMAL2						= 3;

	/// <summary>1オンラインレースの種類（悪路）</summary>
	public const int ONLINE_RACE_TYPE_ID_ADVENT							= 4;
	/// <summary>1オンラインレースの種類（オールトップ）</summary>
	public const int ONLINE_RACE_TYPE_ID_ALLTOP							= 5;
	/// <summary>1オンラインレースの種類（クイック）</summary>
	public const int ONLINE_RACE_TYPE_ID_QUICK							= 6;
	
	/// <summary>1オンラインレースの種類（アドベントマップ）</summary>
	public const int ONLINE_RACE_TYPE_ID_ADVENT_MAP						= 7;
	/// <summary>1オンラインレースの種類（最強決定戦）</summary>
	public const int ONLINE_RACE_TYPE_ID_ADVENT_STRONGEST				= 8;
	
	/// <summary>1オンラインレースの種類（優勝劇シングル）</summary>
	public const int ONLINE_RACE_TYPE_ID_CHAMPION_SINGLE				= 9;
	/// <summary>1オンラインレースの種類（優勝劇クラブ）</summary>
	public const int ONLINE_RACE_TYPE_ID_CHAMPION_CLUB					= 10;
	/// <summary>1オンラインレースの種類（優勝劇オールトップ）</summary>
	public const int ONLINE_RACE_TYPE_ID_CHAMPION_ALLTOP				= 11;
	
	/// <summary>フレンドレースの種類（Freeについては不明）</summary>
	public const int FRIEND_RACE_TYPE_ID_FREE							= 0;
	/// <summary>フレンドレースの種類（フレンドから招待を受ける）</summary>
	public const int FRIEND_RACE_TYPE_ID_FRIEND 						= 1;
	/// <summary>フレンドレースの種類（ユーザーＩＤを指定して）</summary>
	public const int FRIEND_RACE_TYPE_ID_ID								= 2;
	/// <summary>フレンドレースの種類（クラブから参加）</summary>
	public const int FRIEND_RACE_TYPE_ID_CLUB							= 3;

	/// <summary>ローカルノーティフィケーションのタイプ（削除）</summary>
	public const int LOCAL_NOTIFICATION_TYPE_DELETE						= 0;
	/// <summary>ローカルノーティフィケーションのタイプ（設定）</summary>
	public const int LOCAL_NOTIFICATION_TYPE_SET						= 1;

	/// <summary>適正タイプ：芝</summary>
	public const int APTITUDE_TYPE_TURF					= 0;	// 芝
	/// <summary>適正タイプ：万能（芝とダート）</summary>
	public const int APTITUDE_TYPE_UNIVERSAL			= 1;	// 万　GM用少し特殊
	/// <summary>適正タイプ：ダート</summary>
	public const int APTITIDE_TYPE_DIRT					= 2;	// ダ

	/////////////////////////////////////////////
	// 引き継ぎポップアップLv20プレイ時カレンダー画面専用
	/////////////////////////////////////////////

	/// <summary>ＫＧⅥ＆クイーンエリザベスＳ</summary>
	/// <summary>海外レース:　キングジョージⅣ世＆クイーンエリザベスダイヤモンドＳ（KGQE ，アスコット競馬場・芝外2400m)</summary>
	public const int BREED_EFFECT_ID_KGVI_AND_QE_STAKES			= 98;
	/// <summary>BC クラシック制覇</summary>
	/// <summary>海外レース: ブリーダーズカップ・クラシック（BCL，サンタアニタレース場・ダート2000m)</summary>
	public const int BREED_EFFECT_ID_WIN_BC_CLASSIC	= 99;
	/// <summary>トリオンフ制覇</summary>
	/// <summary>海外レース: Racing Post Trophy（RPT, ))</summary>
	public const int BREED_EFFECT_ID_WIN_TRIOMPHE				= 100;
	/// <summary>三冠制覇</summary>
	public const int BREED_EFFECT_ID_TRIPLE_CROWN		= 101;
	/// <summary>殿堂入り</summary>
	public const int BREED_EFFECT_ID_HALL_OF_FAME				= 102;
	/// <summary>メジロマックイーン</summary>
	public const int BREED_EFFECT_ID_STAY_GOLD_MEJIRO_MCQUEEN	= 103;
	/// <summary>スピード</summary>
	public const int BREED_EFFECT_ID_SPEED						= 104;
	/// <summary>スタミナ</summary>
	public const int BREED_EFFECT_ID_STAMINA					= 105;
	/// <summary>加速力</summary>
	public const int BREED_EFFECT_ID_ACCELERATE					= 106;
	/// <summary>精神力</summary>
	public const int BREED_EFFECT_ID_SPIRIT						= 107;
	/// <summary>ダート</summary>
	public const int BREED_EFFECT_ID_DIRT						= 108;
	/// <summary>エリート</summary>
	public const int BREED_EFFECT_ID_ELITE						= 109;
	/// <summary>ビワハヤヒデ</summary>
	public const int BREED_EFFECT_ID_DIE_HARD_SPIRIT			= 110;
	/// <summary>草食</summary>
	public const int BREED_EFFECT_ID_HERBIVORE					= 111;
	/// <summary>健康</summary>
	public const int BREED_EFFECT_ID_HEALTH						= 112;
	/// <summary>テイエムオペラオー</summary>
	public const int BREED_EFFECT_ID_POWER						= 113;

	/// <summary>奇跡の血量</summary>
	public const int BREED_EFFECT_ID_INBREED_MIRACLE			= 116;
	/// <summary>インブリード</summary>
	public const int BREED_EFFECT_ID_INBREED					= 117;
	/// <summary>インブリード無し</summary>
	public const int BREED_EFFECT_ID_INBREED_NULL_EFFECT		= 118;
	
	/// <summary>ニックス (トリプル)</summary>
	public const int BREED_EFFECT_ID_NICKS_TRIPLE				= 114;
	/// <summary>ニックス (ダブル)</summary>
	public const int BREED_EFFECT_ID_NICKS_DOUBLE				= 115;
	/// <summary>ニックス (単ニックス)</summary>
	public const int BREED_EFFECT_ID_NICKS_SINGLE				= 119;

	/// <summary>アウトブリード</summary>
	public const int BREED_EFFECT_ID_OUTBREED					= 120;
	/// <summary>ラインブリード</summary>
	public const int BREED_EFFECT_ID_LINEBREED					= 121;

	/// <summary>ディープスタッド</summary>
	public const int BREED_EFFECT_ID_DEEP_STORM					= 122;

	/// <summary>スピード特技</summary>
	public const int BREED_EFFECT_ID_SPEED_SP					= 301;
	/// <summary>スタミナ特技</summary>
	public const int BREED_EFFECT_ID_STAMINA_SP					= 302;
	/// <summary>加速特技</summary>
	public const int BREED_EFFECT_ID_ACCELERATE_SP				= 303;
	/// <summary>精神特技</summary>
	public const int BREED_EFFECT_ID_SPIRIT_SP					= 304;
	/// <summary>気性特技</summary>
	public const int BREED_EFFECT_ID_TEMPERAMENT_GATE_SP	= 305;
	
	/// <summary>交配相性評価 (バッド)</summary>
	public const int BREED_EVALUATION_BAD						= 0;
	/// <summary>交配相性評価 (グッド)</summary>
	public const int BREED_EVALUATION_GOOD						= 1;
	/// <summary>交配相性評価 (グレート)</summary>
	public const int BREED_EVALUATION_GREAT						= 2;
	/// <summary>交配相性評価 (エクセレント)</summary>
	public const int BREED_EVALUATION_EXCELLENT					= 3;
	/// <summary>能力アイコン： 取得していない</summary>
	public const int ABILITY_ICON_NOT_EXIST						= 0;
	/// <summary>能力アイコン： 取得している</summary>
	public const int ABILITY_ICON_EXIST							= 1;
	/// <summary>能力アイコン： 解放されていない</summary>
	public const int ABILITY_ICON_NOT_OPEN						= 2;
	/// <summary>能力アイコン： 最大まで取得している</summary>
	public const int ABILITY_ICON_LEVEL_MAX						= 3;
	/// <summary>能力アイコン：発現設定で取得している</summary>
	public const int ABILITY_ICON_DECORATION					= 4;
	/// <summary>能力アイコン：発現設定で最大まで取得している</summary>
	public const int ABILITY_ICON_DECORATION_MAX				= 5;
}
