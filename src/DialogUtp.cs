/*
 * Shows a scripted dialog: it requests a timeline from the server, downloads the textures and
 * atlases that timeline names, then builds sprites, labels and effects under its panel and plays
 * them frame by frame. start() instantiates the prefab and calls Init, whose HTTP callback fills
 * mainDataArray and starts three download managers. Update waits until all three report finished,
 * calls createObject once, and from then on advances timeCount on every frame that is not stopped.
 * Shake, sound and break-point lists are matched against timeCount by exact equality, and a break
 * point halts time until utpTouchEvent resumes, skips ahead or closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;


// UnityTechPaper風ダイアログ
public class DialogUtp : MonoBehaviour {
	
	/// <summary>
	/// Name of the method close() sends to target with SendMessage; while empty, close() sends
	/// nothing.
	/// </summary>
	private string			funcName = string.Empty;

	/// <summary>
	/// These codes are compared with element [0] of each row of mainDataArray, both in
	/// asettBandleAnalysis and in createObject; a row with any other code is passed over silently.
	/// </summary>
	public const int OBJ_TYPE_NO							= 0;	//何も表示しない
	public const int OBJ_TYPE_OBJECT					= 1;	//オブジェクト
	public const int OBJ_TYPE_STRING					= 2;	//文字列
	public const int OBJ_TYPE_ASSETBUNDLE_TEXTURE		= 3;	//アセットバンドル（テクスチャ）
	public const int OBJ_TYPE_ASSETBUNDLE_ATLAS			= 4;	//アセットバンドル（アトラス）
	
	public const int OBJ_TYPE_EFFECT					= 1000;	//エフェクト
	public const int OBJ_TYPE_SHAKE						= 1001;	//シェイキング
	public const int OBJ_TYPE_THUNDER_EFFECT			= 1002;	//雷エフェクト
	public const int OBJ_TYPE_SOUND						= 1003;	//サウンド
	
	public const int OBJ_TYPE_BREAK_POINT				= 9000;	//ボタン入力待ち
	
    private GameObject		target		= null;
	/// <summary>
	/// Starts true so Update plays no timeline until createObject clears it; each break point sets
	/// it again and a touch clears it.
	/// </summary>
	private bool			isTimeStop	= true;
	
	/// <summary>
	/// One ArrayList per row from the server response; element [0] is the type code, and the
	/// meaning of the later indices depends on that code, as read in createObject.
	/// </summary>
	public System.Collections.ArrayList				mainDataArray					= null;
	public GetTextureAssetBundleManager				getTextureAssetBundleManager	= null;
	public GetAtlasAssetBundleManager				getAtlasAssetBundleManager		= null;
	
	private OneTimeTextureManager					oneTimeTextureManager			= null;

	public GameObject		panelObj			= null;
	/// <summary>
	/// Frame counter the timeline runs on; it rises by one on each Update that is not stopped and
	/// can be jumped forward by utpTouchEvent.
	/// </summary>
	private int				timeCount			= 0;
	
	private GameObject		pushButton			= null;
	private GameObject		pushButtonBg		= null;

	private ObjectShake		objectShake			= null;
	
	/// <summary>
	/// Set once createObject has run, so objects are built only once, and utpTouchEvent ignores
	/// every touch until then.
	/// </summary>
	private bool			initFinishFlg		= false;
	
	/// <summary>
	/// Places the prefab under obj at depth z with unit scale, wires the panel and push-button
	/// references, hides the button and starts the data request; the returned object lets the
	/// caller reach its DialogUtp, for example to call setCallBack.
	/// </summary>
	public static GameObject start( GameObject obj, float z, int dialogId, string jsonString ) {
		GameObject dialog		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/CommonDialogUtp" ) ) );
		dialog.transform.parent	= obj.transform;
		dialog.transform.localScale	= new UnityEngine.Vector3(1f, 1f, 1f);
		dialog.transform.localPosition	= new UnityEngine.Vector3(0f, 0f, z);
		
		GameObject	panel		= dialog.transform.Find( "Panel" ).gameObject;
		DialogUtp	scrpt_dialog		= dialog.GetComponent<DialogUtp>();
		scrpt_dialog.panelObj	= panel;
		scrpt_dialog.pushButton	= panel.transform.Find( "Button(Push)" ).gameObject;
		scrpt_dialog.pushButtonBg	= scrpt_dialog.pushButton.transform.Find( "Background" ).gameObject;
		// The button stays hidden until Update has built the content; after that, break points
		// decide whether its background shows.
		scrpt_dialog.pushButtonBg.SetActive( false );
		scrpt_dialog.pushButton.SetActive( false );
		
		scrpt_dialog.Init( dialogId, jsonString );
		
		return dialog;
	}

	/// <summary>
	/// Only sends the request; nothing is loaded or built until callBackFunc runs with the
	/// response.
	/// </summary>
	public void Init( int dialogId, string jsonString ) {
		HttpConnectionUtp	httpConnection		= new HttpConnectionUtp();
		httpConnection.initSendData( dialogId, jsonString );
		
		HttpConnection.CallBack				callBack	= new HttpConnection.CallBack( callBackFunc );
		LayerConnection.ConnectionStart( httpConnection, callBack );
	}
    
	/// <summary>
	/// Response handler: keeps the timeline rows and creates the three loaders whose finished flags
	/// Update polls.
	/// </summary>
	private void callBackFunc( HttpConnectionScriptBase script ) {
		HttpConnectionUtp httpConnection = (HttpConnectionUtp)script;

		mainDataArray		= httpConnection.mainDataArray;
		
		
		//テクスチャのダウンロード・削除用クラスの生成
		oneTimeTextureManager = null;
		// The loader objects are instantiated without a parent, so destroying the dialog does not
		// remove them; close() destroys them explicitly.
		GameObject	oneTimeTextureManagerObject		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/OneTimeTextureManager" ) ) );
		oneTimeTextureManager	= oneTimeTextureManagerObject.GetComponent<OneTimeTextureManager>();
		OneTimeTextureManager.CallBack callBack_SubData		= new OneTimeTextureManager.CallBack( callBackFunc_OneTimeTextureManager );
		oneTimeTextureManager.GetDataConnectionStart( httpConnection.graphicPass, callBack_SubData );
		
		//Textureのダウンロード用アセットバンドルクラスの生成
		GameObject	getTextureAssetBundleManagerObject		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/GetTextureAssetBundleManager" ) ) );
		getTextureAssetBundleManager	= getTextureAssetBundleManagerObject.GetComponent<GetTextureAssetBundleManager>();
		GetTextureAssetBundleManager.CallBack	callBack_Texture	= new GetTextureAssetBundleManager.CallBack( callBackFunc_GetTextureAssetBundleManager );
		
		//Atlasのダウンロード用アセットバンドルクラスの生成
		GameObject	getAtlasAssetBundleManagerObject		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/GetAtlasAssetBundleManager" ) ) );
		getAtlasAssetBundleManager	= getAtlasAssetBundleManagerObject.GetComponent<GetAtlasAssetBundleManager>();
		GetAtlasAssetBundleManager.CallBack		callBack_Atlas		= new GetAtlasAssetBundleManager.CallBack( callBackFunc_GetAtlasAssetBundleManager );
		
		//mainDataから、アセットバンドルを解析する。
		asettBandleAnalysis( mainDataArray, getTextureAssetBundleManager, getAtlasAssetBundleManager );
		
		//アセットバンドル解析終了時はStart
		getTextureAssetBundleManager.ConnectionStart( callBack_Texture );
		getAtlasAssetBundleManager.ConnectionStart( callBack_Atlas );
	}
	
	private void callBackFunc_OneTimeTextureManager( OneTimeTextureManager _oneTimeTextureManager ) {
	}
	private void callBackFunc_GetTextureAssetBundleManager() {
	}
	private void callBackFunc_GetAtlasAssetBundleManager() {
	}
	

	/// <summary>
	/// close() calls SendMessage(funcName) on target only when funcName is non-empty, so target has
	/// to be set whenever a name is given.
	/// </summary>
	public void setCallBack( GameObject inTarget, string inFuncName )
	{
		target = inTarget;
		funcName = inFuncName;
	}
	
	/// <summary>
	/// Collects the CountStateManager of every built object; Update hands each of them timeCount on
	/// every running frame.
	/// </summary>
	private System.Collections.ArrayList		countStateManagerArray				= null;
	private System.Collections.ArrayList		assetBundleInitFinishCheckArray		= null;
	private System.Collections.ArrayList		assetBundleAtlasInitFinishCheckArray	= null;
	public System.Collections.ArrayList			breakPointArray						= null;
	/// <summary>
	/// Highest break-point time, computed in createObject; with no break points it stays 0, so the
	/// first accepted touch closes the dialog.
	/// </summary>
	private int									finish_time							= 0;
	public System.Collections.ArrayList			shakePointArray						= null;
	public System.Collections.ArrayList			soundPointArray						= null;

	/// <summary>
	/// The lists are created here so createObject and Update can add to and iterate them without
	/// null checks; touches start out ignored for 30 frames.
	/// </summary>
	void Awake () {
		countStateManagerArray			= new System.Collections.ArrayList();
		assetBundleInitFinishCheckArray	= new System.Collections.ArrayList();
		assetBundleAtlasInitFinishCheckArray	= new System.Collections.ArrayList();
		breakPointArray					= new System.Collections.ArrayList();
		shakePointArray					= new System.Collections.ArrayList();
		soundPointArray					= new System.Collections.ArrayList();

		objectShake						= GetComponent<ObjectShake>();
		
		touchIgnoreTime = TOUCH_IGNORE_TIME_CONST;
	}

	/// <summary>
	/// Paired with OnDestroy: each dialog raises touchGuardCount by one while it exists and lowers
	/// it by one when destroyed.
	/// </summary>
	void Start () {
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;
	}
	
	void OnDestroy() {
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
	}

	/// <summary>
	/// Frames during which touches are ignored: 30 after creation and again after every skip-ahead.
	/// </summary>
	private const int						TOUCH_IGNORE_TIME_CONST				= 30;
	private int								touchIgnoreTime;
	
	void Update () {
		//テクスチャの読み込みが終了していたら、セットして、与えられたデータどおりに動作させる。
		if( !initFinishFlg && getTextureAssetBundleManager != null && getTextureAssetBundleManager.getIsFinishFlg() && getAtlasAssetBundleManager != null && getAtlasAssetBundleManager.getIsFinishFlg() && oneTimeTextureManager != null && oneTimeTextureManager.getIsFinishFlg() ) {
			createObject();
			
			pushButton.SetActive( true );
			initFinishFlg	= true;
		}
		
		// The countdown runs even while time is stopped, so a dialog halted at a break point
		// accepts a touch once it reaches 0.
		if( 0 < touchIgnoreTime ) {
			touchIgnoreTime--;
		}
		
		if( isTimeStop ) {
			return;
		}
		
		// Per frame order: counters, shakes, sounds, then break points, so effects timed on a
		// break point's frame still fire before time stops.
		foreach( CountStateManager countManager in countStateManagerArray ) {
			countManager.UpdateCount( timeCount );
		}
		
		foreach( ShakePointData shakePoint in shakePointArray ) {
			// Equality only: a shake or sound whose frame is jumped over by utpTouchEvent never
			// fires.
			if( shakePoint.time == timeCount ) {
				objectShake.ShakeStart( shakePoint.addPos, shakePoint.inUseTime );
			}
		}
		
		foreach( SoundPointData soundPoint in soundPointArray ) {
			if( soundPoint.time == timeCount ) {
				SoundManager.playSe((SoundManager.SE)soundPoint.sound_id);
			}
		}
		
		// When a break point fires at timeCount 120, the increment below still runs, so time
		// resumes at 121 and the same break point does not fire again.
		foreach( BreakPointData breakPoint in breakPointArray ) {
			if( breakPoint.time == timeCount ) {
				pushButton.transform.SetLocalPositionX( breakPoint.pos.x );
				pushButton.transform.SetLocalPositionY( breakPoint.pos.y );
				pushButton.transform.SetLocalPositionZ( breakPoint.pos.z );
				pushButtonBg.SetActive( breakPoint.drawFlg );
				isTimeStop		= true;
			}
		}
		
		timeCount++;
	}
	
	/// <summary>
	/// Three outcomes: close when past the last break point, resume when stopped, otherwise jump to
	/// the next break point.
	/// </summary>
	public void utpTouchEvent() {
		if( initFinishFlg == false ) {
			return;
		}
		if( 0 < touchIgnoreTime ) {
			return;
		}
		
		//タッチポイントを押した後にタッチされた場合は問答無用で閉じる
		if(finish_time <= timeCount)
		{
			SoundManager.playSe(SoundManager.SE.OK);
			close();
		}
		
		if( isTimeStop ) {
		    SoundManager.playSe(SoundManager.SE.OK);
		    
			isTimeStop			= false;
			pushButtonBg.SetActive( false );
		} else {
			// Finds the smallest break-point time not earlier than timeCount; 0 means none found
			// yet, so a break point at time 0 can be replaced by a later one. Example: break
			// points 120 and 300 with timeCount 50 give 120, and the next Update fires that break
			// point.
			int forwardTime	= 0;
			foreach( BreakPointData breakPoint in breakPointArray ) {
				if( breakPoint.time < timeCount ) {
					continue;
				}
				if( forwardTime == 0 || breakPoint.time < forwardTime ) {
					forwardTime	= breakPoint.time;
				}
			}
			
			timeCount			= forwardTime;
			// Reopens the 30-frame ignore window so a repeated touch does not skip again straight
			// away.
			touchIgnoreTime		= TOUCH_IGNORE_TIME_CONST;
		}
	}
	
	/// <summary>
	/// Notifies the target first, then deletes the downloaded textures before destroying their
	/// manager, then destroys the loaders and the dialog itself.
	/// </summary>
	public void close() {
		if ((funcName != null) && funcName.CompareTo(string.Empty) != 0 )
        {
            target.SendMessage( funcName );
        }
		
		// Unity's object test is false for null or destroyed objects, so close() also works if the
		// response never arrived.
		if(oneTimeTextureManager) {
			oneTimeTextureManager.allTextureDelete();
			Destroy(oneTimeTextureManager.gameObject);
		}
		if(getTextureAssetBundleManager) {
			Destroy(getTextureAssetBundleManager.gameObject);
		}
		if(getAtlasAssetBundleManager) {
			Destroy(getAtlasAssetBundleManager.gameObject);
		}
		
		Destroy(this.gameObject);
	}
	
	
	
	//-------------------------------------------
	//企業ごとにカスタマイズする部位
	
	//アセットバンドルのデータを解析して、アトラス名を取得する。
	//Init時に行う。
	void asettBandleAnalysis( System.Collections.ArrayList mainDataArray, GetTextureAssetBundleManager getTextureAssetBundleManager, GetAtlasAssetBundleManager getAtlasAssetBundleManager ) {
		
		//Textureのアトラスを解析する。
		foreach( System.Collections.ArrayList dArray in mainDataArray ) {
			System.Collections.ArrayList tmpData	= dArray;
			// Element [0] is the type code as text; text that is not an integer makes int.Parse
			// throw and ends the analysis.
			int			type					= int.Parse( tmpData[0].ToString() );
			switch(type) {
			case OBJ_TYPE_ASSETBUNDLE_TEXTURE:
				// Names registered here must match the [1] names createObject later passes to
				// getData.
				getTextureAssetBundleManager.addAnalysisData( tmpData[1].ToString() );
				break;
			case OBJ_TYPE_ASSETBUNDLE_ATLAS:
				getAtlasAssetBundleManager.addAnalysisData( tmpData[1].ToString() );
				break;
			case OBJ_TYPE_THUNDER_EFFECT:
				//基本エフェクトアトラスは使うので、起動時には自主的に入れておく
				getAtlasAssetBundleManager.addAnalysisData( "VsEffectAtlas" );
				break;
			}
		}
	}
	
	//初期設定
	private void createObject() {
		// Runs once from Update after all loads finish: builds each visual row under panelObj,
		// fills the shake, sound and break-point lists, and starts the timeline.
		foreach( System.Collections.ArrayList dArray in mainDataArray ) {
			System.Collections.ArrayList tmpData	= dArray;
			
			int	type	= int.Parse( tmpData[0].ToString() );
			switch( type ) {
				case OBJ_TYPE_NO:
					//何も表示しない
					break;
				case OBJ_TYPE_OBJECT:
				{
					//オブジェクト
					GameObject	obj		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/WebTextureSprite" ) ) );
					obj.transform.parent	= panelObj.transform;
					
					Shader		shader	= UnityEngine.Shader.Find( "Unlit/Transparent Colored" );
					UITexture		ui_tex	= obj.GetComponent<UITexture>();
					ui_tex.shader		= shader;
					Texture		tex		= oneTimeTextureManager.getTexture( int.Parse( tmpData[1].ToString() ) );
					ui_tex.mainTexture	= tex;
					
					// Floats use InvariantCulture so a decimal point reads the same on any device
					// locale; the int fields are parsed with the current culture.
					obj.transform.SetLocalPositionX( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[4].ToString(), CultureInfo.InvariantCulture ) );
					// Scale fields must be integer text; "1.5" makes int.Parse throw
					// FormatException and stops createObject part way through.
					obj.transform.SetScaleX( int.Parse( tmpData[5].ToString() ) );
					obj.transform.SetScaleY( int.Parse( tmpData[6].ToString() ) );
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init(int.Parse( tmpData[7].ToString() ), int.Parse( tmpData[8].ToString() ), true);
					countStateManagerArray.Add(countManager);

					// Active only around addMoveComponent; each object then starts inactive, and
					// its CountStateManager receives timeCount every running frame.
					obj.SetActive( true );
					int drawPriority = int.Parse( tmpData[9].ToString() );
					UtpAddMoveCompornent.addMoveComponent(obj, drawPriority);
					obj.SetActive( false );
				}
					break;
				case OBJ_TYPE_STRING:
				{
					//文字列
					GameObject		obj			= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/CommonLabel" ) ) );
					obj.transform.parent		= panelObj.transform;
					
					obj.transform.SetLocalPositionX( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetScaleX( int.Parse( tmpData[4].ToString() ) );
					obj.transform.SetScaleY( int.Parse( tmpData[5].ToString() ) );
					
					UILabel		label		= obj.GetComponent<UILabel>();
					label.text				= tmpData[6].ToString();
					
					// Each channel is 0 to 255 divided by 255; for example 255,128,0,255 gives (1,
					// 0.502, 0, 1).
					Color		color		= new Color( float.Parse( tmpData[7].ToString(), CultureInfo.InvariantCulture )/255,float.Parse( tmpData[8].ToString(), CultureInfo.InvariantCulture )/255,float.Parse( tmpData[9].ToString(), CultureInfo.InvariantCulture )/255,float.Parse( tmpData[10].ToString(), CultureInfo.InvariantCulture )/255 );
					label.color				= color;
					
					obj.SetActive( true );
					
					// The row holds the numeric value of the UIWidget.Pivot enum.
					label.pivot = (UIWidget.Pivot) int.Parse( tmpData[11].ToString() );
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init(int.Parse( tmpData[12].ToString() ), int.Parse( tmpData[13].ToString() ), true);
					countStateManagerArray.Add(countManager);
					int drawPriority	= int.Parse( tmpData[14].ToString() );
					UtpAddMoveCompornent.addMoveComponent(obj, drawPriority);
					obj.SetActive( false );
				}
				break;

				case OBJ_TYPE_ASSETBUNDLE_TEXTURE:
				{
					//オブジェクト
					GameObject	obj		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/WebTextureSprite" ) ) );
					obj.transform.parent	= panelObj.transform;
					
					obj.SetActive( true );
					
					Shader		shader	= UnityEngine.Shader.Find( "Unlit/Transparent Colored" );
					UITexture		ui_tex	= obj.GetComponent<UITexture>();
					ui_tex.shader		= shader;
					ui_tex.mainTexture		= getTextureAssetBundleManager.getData( tmpData[1].ToString() );
					
					obj.transform.SetLocalPositionX( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[4].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetScaleX( int.Parse( tmpData[5].ToString() ) );
					obj.transform.SetScaleY( int.Parse( tmpData[6].ToString() ) );
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init(int.Parse( tmpData[7].ToString() ), int.Parse( tmpData[8].ToString() ), true);
					countStateManagerArray.Add(countManager);

					int drawPriority = int.Parse( tmpData[9].ToString() );
					UtpAddMoveCompornent.addMoveComponent(obj, drawPriority);
					obj.SetActive( false );
				}
				break;
				case OBJ_TYPE_ASSETBUNDLE_ATLAS:
				{
					//オブジェクト
					GameObject	obj		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/WebTextureSpriteUseAbAtlas" ) ) );
					obj.transform.parent	= panelObj.transform;
					
					obj.SetActive( true );
					
					NGUISupport.changeSpriteImage( obj, tmpData[2].ToString(), getAtlasAssetBundleManager.getData( tmpData[1].ToString() ) );
					
					obj.transform.SetLocalPositionX( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[4].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[5].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetScaleX( int.Parse( tmpData[6].ToString() ) );
					obj.transform.SetScaleY( int.Parse( tmpData[7].ToString() ) );
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init(int.Parse( tmpData[8].ToString() ), int.Parse( tmpData[9].ToString() ), true);
					countStateManagerArray.Add(countManager);

					int drawPriority = int.Parse( tmpData[10].ToString() );
					UtpAddMoveCompornent.addMoveComponent(obj, drawPriority);
					obj.SetActive( false );
				}
				break;

				case OBJ_TYPE_EFFECT:
				{
					//エフェクト
					GameObject	obj		= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/StandardBurstEffect" ) ) );
					obj.transform.parent	= panelObj.transform;
					
					obj.transform.SetLocalPositionX( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetScaleX( 1 );
					obj.transform.SetScaleY( 1 );
					obj.transform.SetScaleZ( 1 );
					
					obj.SetActive( true );
					
					ParticleSystem particle	= obj.GetComponent<ParticleSystem>();
					particle.Play();
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init( int.Parse( tmpData[4].ToString() ), int.Parse( tmpData[5].ToString() ), false );
					countStateManagerArray.Add(countManager);
					obj.SetActive( false );
				}
					break;
					
				case OBJ_TYPE_SHAKE:
				{ 
					
					// Builds no object: [1..3] offset, [4] frame and [5] duration for ShakeStart.
					ShakePointData	shakePoint		= new ShakePointData();
					shakePoint.addPos				= new Vector3( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ), float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ), float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					shakePoint.time					= int.Parse( tmpData[4].ToString() );
					shakePoint.inUseTime			= int.Parse( tmpData[5].ToString() );
					shakePointArray.Add( shakePoint );
					
					// Runs for every shake row and passes the dialog's local position each time.
					objectShake.Init( transform.localPosition );
				}
					break;

				case OBJ_TYPE_THUNDER_EFFECT:
				{
					// Builds two overlaid animations, three thunder frames and four lightning
					// frames from VsEffectAtlas, both placed from [1..3], scaled from [4..5], with
					// [6] and 0 as counter arguments.
					GameObject	obj	= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/AnimationEffect2D" ) ) );
					obj.transform.parent	= panelObj.transform;
					obj.SetActive( true );
					
					NGUISupport.changeSpriteImage( obj, "thunder_01", getAtlasAssetBundleManager.getData("VsEffectAtlas") );
					
					obj.transform.SetLocalPositionX( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionY( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetLocalPositionZ( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					obj.transform.SetScaleX( int.Parse( tmpData[4].ToString() ) );
					obj.transform.SetScaleY( int.Parse( tmpData[5].ToString() ) );
					
					CountStateManager countManager = obj.GetComponent<CountStateManager>();
					countManager.Init( int.Parse( tmpData[6].ToString() ), 0, false );
					countStateManagerArray.Add(countManager);

					AnimationEffect2D script_animation2d				= obj.GetComponent<AnimationEffect2D>();
					System.Collections.ArrayList effect_list				= new System.Collections.ArrayList();
					effect_list.Add( "thunder_01" );
					effect_list.Add( "thunder_02" );
					effect_list.Add( "thunder_03" );
					script_animation2d.Init( effect_list );

					obj.SetActive( false );
					
					GameObject	lightningEffect	= (GameObject)( GameObject.Instantiate( Resources.Load( "prefabs/Common/UtpPerth/AnimationEffect2D" ) ) );
					lightningEffect.transform.parent	= panelObj.transform;
					lightningEffect.SetActive( true );
					
					NGUISupport.changeSpriteImage( lightningEffect, "lightning_01", getAtlasAssetBundleManager.getData("VsEffectAtlas") );
					
					lightningEffect.transform.SetLocalPositionX( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ) );
					lightningEffect.transform.SetLocalPositionY( float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ) );
					lightningEffect.transform.SetLocalPositionZ( float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					lightningEffect.transform.SetScaleX( int.Parse( tmpData[4].ToString() ) );
					lightningEffect.transform.SetScaleY( int.Parse( tmpData[5].ToString() ) );
					
					CountStateManager countManager2 = lightningEffect.GetComponent<CountStateManager>();
					countManager2.Init( int.Parse( tmpData[6].ToString() ), 0, false );
					countStateManagerArray.Add(countManager2);

					AnimationEffect2D script_animation2d2				= lightningEffect.GetComponent<AnimationEffect2D>();
					System.Collections.ArrayList effect_list2	= new System.Collections.ArrayList();
					effect_list2.Add( "lightning_01" );
					effect_list2.Add( "lightning_02" );
					effect_list2.Add( "lightning_03" );
					effect_list2.Add( "lightning_04" );
					script_animation2d2.Init( effect_list2 );

					lightningEffect.SetActive( false );
				}
					break;
					
				case OBJ_TYPE_SOUND:
				{
					// [1] is cast to SoundManager.SE, [2] is the frame; the sound plays once when
					// timeCount equals it.
					SoundPointData	soundPoint		= new SoundPointData();
					soundPoint.sound_id				= int.Parse( tmpData[1].ToString() );
					soundPoint.time					= int.Parse( tmpData[2].ToString() );
					soundPointArray.Add( soundPoint );
				}
				break;

				case OBJ_TYPE_BREAK_POINT:
				{
					// [1..3] button position, [4] 0 hides the button background and any other
					// value shows it, [5] frame at which time stops.
					BreakPointData	breakPoint		= new BreakPointData();
					breakPoint.pos					= new Vector3( float.Parse( tmpData[1].ToString(), CultureInfo.InvariantCulture ), float.Parse( tmpData[2].ToString(), CultureInfo.InvariantCulture ), float.Parse( tmpData[3].ToString(), CultureInfo.InvariantCulture ) );
					if( int.Parse( tmpData[4].ToString() ) == 0 ) {
						breakPoint.drawFlg			= false;
					} else {
						breakPoint.drawFlg			= true;
					}
					breakPoint.time					= int.Parse( tmpData[5].ToString() );
					breakPointArray.Add( breakPoint );
				}
					break;

			}
			
			//パネルの最後の再生時間を検出
			finish_time	= 0;
			foreach( BreakPointData tmp in breakPointArray ) {
				if( finish_time < tmp.time ) {
					finish_time	= tmp.time;
				}
			}
			
			isTimeStop		= false;
		}
	}
	
	
	/// <summary>
	/// pos is where pushButton moves, drawFlg whether its background shows, time the frame at which
	/// the timeline stops.
	/// </summary>
	public class BreakPointData {
		public Vector3			pos;
		public bool				drawFlg;
		public int				time;
	}
	
	/// <summary>
	/// addPos and inUseTime are passed to ShakeStart when timeCount equals time.
	/// </summary>
	public class ShakePointData {
		public Vector3			addPos;
		public int				time;
		public int				inUseTime;
	}
	
	public class SoundPointData {
		public int				sound_id;
		public int				time;
	}
}
