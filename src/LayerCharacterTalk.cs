/*
 * Plays a scripted character conversation through a state machine: Update calls whatever delegate
 * executionFunction holds, and each state moves on by replacing it. Start takes talk_id, and
 * recvCallBack turns the server response into a dictionary of character objects and a queue of
 * event rows. The texture and atlas asset bundles are then loaded and polled until both finish.
 * State_TalkStart builds the characters, and State_TalkNextStart runs queued events until one
 * waits for a touch, a frame count or a scene change. When the queue empties or skip is pressed,
 * State_TalkAllFinish runs the stored close action or otherwise asks the scene manager to change
 * scene.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// キャラクタートーク レイヤー
/// </summary>
public class LayerCharacterTalk : LayerBase
{
	/// <summary>
	/// キャラクター位置Ｙ補正値
	/// </summary>
	private const float CHARACTER_POSITION_OFFSET_Y = -2.0f;
	/// <summary>
	/// アセットバンドルテクスチャ取得
	/// </summary>
	private GetTextureAssetBundleManager getTextureAssetBundleManager;
	/// <summary>
	/// アセットバンドルアトラス取得
	/// </summary>
	private GetAtlasAssetBundleManager getAtlasAssetBundleManager;
	/// <summary>
	/// 更新する関数
	/// </summary>
	private System.Action executionFunction;
	/// <summary>
	/// 上パネル
	/// </summary>
	private GameObject panelAnchorUp;
	/// <summary>
	/// 下パネル
	/// </summary>
	private GameObject panelAnchorBottom;
	/// <summary>
	/// トークフィールド
	/// </summary>
	[SerializeField]
	private Transform talkFieldRoot;
	/// <summary>
	/// タイトル
	/// </summary>
	[SerializeField]
	private UILabel titleLabel;
	/// <summary>
	/// キャラクター名
	/// </summary>
	[SerializeField]
	private UILabel characterNameLabel;
	/// <summary>
	/// 文章
	/// </summary>
	[SerializeField]
	private NGUILabelTypewriter textTypewriter;
	/// <summary>
	/// 次文章姿勢
	/// </summary>
	[SerializeField]
	private GameObject nextTextEffectObject;
	/// <summary>
	/// フェードオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject fadeObject;
	
	/// <summary>
	/// The backlog button opens backlogView, and every TALK row is appended to that view so earlier
	/// lines can be reread.
	/// </summary>
	[SerializeField]
	private UIButtonMessage backlogButtonMessage;

	[SerializeField]
	private UIBackLogView backlogView;
	
	/// <summary>
	/// キャラデータ辞書
	/// </summary>
	private Dictionary< string, CharacterTalkUtility.ObjectData > objectDataDictionary;
	/// <summary>
	/// イベントクエリ
	/// </summary>
	private Queue eventDataQueue;
	/// <summary>
	/// 経過時間
	/// </summary>
	private int dointTime;
	/// <summary>
	/// 現在表示している奥行き
	/// </summary>
	private int characterDepth = CharacterTalkUtility.CHARACTER_DEPTH_BASE;
	/// <summary>
	/// 終了時の実行関数
	/// </summary>
	private System.Action< ArrayList > close_exec_function;
	/// <summary>
	/// 終了時の実行関数に送信する情報
	/// </summary>
	private ArrayList close_exec_function_data;
	/// <summary>
	/// キャラクタートークのＩＤ
	/// </summary>
	private int talk_id;
	
	/// <summary>
	/// Init
	/// </summary>
	void Awake()
	{
		// 初期化
		titleLabel.text = string.Empty;
		characterNameLabel.text = string.Empty;
		
		// バックボタン
		UtilityNGUI.SetButtonMessageEvent( backlogButtonMessage.gameObject, base.gameObject, OnPushBackLogButton, UIButtonMessage.Trigger.OnClick );
		
		// バックログのクローズ時イベント
		backlogView.OnCloseEvent += () =>
		{
			// Closing the backlog only deactivates its object; the view itself is not destroyed.
			backlogView.gameObject.SetActive( false );
		};
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{
		// IDの設定
		talk_id = SingletonMonoBehaviour < DataManager >.Instance.characterTalkInfo.talk_id;
		// The ID is copied before the shared talk info is reset, so the talk still knows which
		// script to request after the reset.
		SingletonMonoBehaviour < DataManager >.Instance.characterTalkInfo.reset();
		
		// 実行関数を更新
		executionFunction = new System.Action( State_CharacterTalkConnectionStart );
		
		// UISafeAreaManagerから入れない
		panelAnchorUp = transform.Find( "AnchorUp" ).gameObject;
		panelAnchorBottom = transform.Find( "AnchorBottom" ).gameObject;
		
        // Both anchor panels are registered by hand here rather than through UISafeAreaManager,
        // and OnDestroy clears them again.
        ResolutionSupport.entryAnchorUp( panelAnchorUp, false );
        ResolutionSupport.entryAnchorBottom( panelAnchorBottom, false );
		
		// なくなるまでは表示
		fadeObject.SetActive( true );
	}
	
	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		base.OnDestroy();
		
		ResolutionSupport.clearAnchorUp( panelAnchorUp );
		ResolutionSupport.clearAnchorBottom( panelAnchorBottom );
		
		// Both managers are instantiated by this layer in AssetBundleConnectionStart, so their
		// GameObjects are destroyed here. Unity's bool check skips any manager never created or
		// already destroyed.
		if( getTextureAssetBundleManager )
		{
			Destroy( getTextureAssetBundleManager.gameObject );
		}
		if( getAtlasAssetBundleManager )
		{
			Destroy( getAtlasAssetBundleManager.gameObject );
		}
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		// 更新
		if( executionFunction != null )
		{
			// Each state runs once per frame and changes state by assigning a different delegate.
			// A null delegate stops all updates.
			executionFunction();
		}
	}
	
	/// <summary>
	/// アクティブにされた時
	/// </summary>
	void OnSceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport( false, false );
	}
	
	/// <summary>
	/// 状態：キャラクタートーク接続開始
	/// </summary>
	void State_CharacterTalkConnectionStart()
	{
		// 実行関数を更新
		executionFunction = new System.Action( State_CharacterTalkConnectionIdle );
		
		// 通信開始
		ConnectionStart();
	}
	
	/// <summary>
	/// 状態：キャラクタートーク接続待機中
	/// </summary>
	void State_CharacterTalkConnectionIdle()
	{
	}
	
	/// <summary>
	/// 状態：アセットバンドル接続開始
	/// </summary>
	void State_AssetBundleConnectionStart()
	{
		// 実行関数を更新
		executionFunction = new System.Action( State_AssetBundleConnectionIdle );
		
		// 通信開始
		AssetBundleConnectionStart();
	}
	
	/// <summary>
	/// 状態：アセットバンドル接続待機中
	/// </summary>
	void State_AssetBundleConnectionIdle()
	{
		// This polls every frame until both managers report finished; a manager that is still null
		// counts as finished.
		bool isFinish = true;
		if( getTextureAssetBundleManager != null && getTextureAssetBundleManager.getIsFinishFlg() == false )
		{
			isFinish = false;
			Debug.Log( "[neigh_debug]1+++++++++++++++++++++++++++++++++++" );
		}
		if( getAtlasAssetBundleManager != null && getAtlasAssetBundleManager.getIsFinishFlg() == false )
		{
			isFinish = false;
			Debug.Log( "[neigh_debug]2+++++++++++++++++++++++++++++++++++" );
		}
		
		if( isFinish == true )
		{
			Debug.Log( "[neigh_debug]finish+++++++++++++++++++++++++++++++++++" );
			
			// Character objects are built only after this point, so createObject runs once both
			// managers have finished loading.
			executionFunction = new System.Action( State_TalkStart );
		}
	}
	
	/// <summary>
	/// 状態：会話開始
	/// </summary>
	void State_TalkStart()
	{
		// 実行関数を更新
		executionFunction = new System.Action( State_TalkDuring );
		
		// オブジェクトを生成
		createObject( objectDataDictionary );
		
		// 会話を進める
		State_TalkNextStart();
	}
	
	/// <summary>
	/// 状態：会話中
	/// </summary>
	void State_TalkDuring()
	{
		// dointTime counts Update calls. For example, a FADE_OUT adds 20, so the next event runs
		// once 20 calls have counted it down. Any remainder below zero is discarded.
		dointTime -= 1;
		if( dointTime <= 0 )
		{
			dointTime = 0;
			
			// 実行関数を更新
			executionFunction = new System.Action( State_TalkNextStart );
		}
	}
	
	/// <summary>
	/// 状態：会話待機中
	/// </summary>
	void State_TalkIdle()
	{
		// テキスト送信カーソルが非表示 且つ ＆＆　文章タイプ演出が完了した時
		if( nextTextEffectObject.activeSelf == false && textTypewriter.IsCompleteDisplayText == true )
		{
			// テキスト送信カーソルを表示する
			nextTextEffectObject.SetActive( true );
		}
	}
	
	/// <summary>
	/// 状態：会話開始
	/// </summary>
	void State_TalkNextStart()
	{
		// テキスト送信カーソル非表示
		nextTextEffectObject.SetActive( false );

		// エラー修正
		bool exec_flag = false;
		// Events run back to back within one frame until one asks to wait by returning true,
		// having already set its own waiting state, or until the queue runs out. Example: a TALK
		// row followed by a STOP row shows the line and then waits in State_TalkIdle.
		while( true )
		{
			// QUEUEの数が０以下の場合
			if( eventDataQueue.Count <= 0 )
			{
				// 実行関数を更新
				executionFunction = new System.Action( State_TalkAllFinish );
				break;
			}
			
			// データの取得
			ArrayList array = ( ArrayList )eventDataQueue.Dequeue();

			// イベントの実行
			exec_flag = eventExec( array );
			
			// 待機なら 
			if( exec_flag == true )
			{
				break;
			}
		}
	}

	/// <summary>
	/// 状態：最終会話終了
	/// </summary>
	void State_TalkAllFinish()
	{
		// 実行関数を更新
		executionFunction = new System.Action( State_TalkAllFinishIdle );
		

		// エラー修正
		bool flag = true;
		
		// イベント終了時の処理だったら
		if( close_exec_function != null && close_exec_function_data != null )
		{
			// The close action is set only by an EVENT_TYPE_CLOSE_EVENT_OPEN_WEB_VIEW row, and
			// that stored row supplies the page, title and button flags to CloseAndOpenWebView.
			// The state has already moved to the idle state, so this runs once.
			close_exec_function( close_exec_function_data );
		}
		// 通常
		else
		{
		    SingletonMonoBehaviour< SceneManager >.Instance.changeScenePopWithEnable( true, true, true );
		}
	}

	/// <summary>
	/// 状態：最終会話終了待機中
	/// </summary>
	void State_TalkAllFinishIdle()
	{
	}
	
	/// <summary>
	/// タッチイベント処理
	/// </summary>
	public void touchEvent()
	{
		// Delegate equality compares target and method, so a newly created delegate matches the
		// stored one. A touch advances the talk only while it waits in State_TalkIdle, even if the
		// typewriter has not finished yet.
		if( executionFunction == new System.Action( State_TalkIdle ) )
		{
			// 実行関数を更新
			executionFunction = new System.Action( State_TalkNextStart );
			// 効果音
			SoundManager.playSe( SoundManager.SE.WHIP, 0.5f );
		}
	}
	
	/// <summary>
	/// イベントの実行
	/// </summary>
	bool eventExec( ArrayList array )
	{
		bool exec_flag = false;
		
		// EVENT_TYPE
		CharacterTalkUtility.EVENT_TYPE eventType = ( CharacterTalkUtility.EVENT_TYPE )int.Parse( ( string )array[ 0 ] );


		// Each row is a list of strings whose element [0] is the event number; the later elements
		// depend on the type. EVENT_TYPE_NO, the NO_MOVE values and the QUICK values have no case
		// here, so they reach default and do nothing.
		switch( eventType )
		{
			// 0～100の特殊コマンド
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_STOP:
				// STOP waits for a touch, and touchEvent moves on from State_TalkIdle.
				executionFunction = new System.Action( State_TalkIdle );
				exec_flag = true;
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_STOP_TIME:
				// 実行関数を更新
				executionFunction = new System.Action( State_TalkDuring );
				// The wait is added rather than assigned, so any time left from an earlier wait
				// carries over. Row [1] gives the wait as a number of Update calls.
				dointTime += int.Parse( ( string )array[ 1 ] );
				exec_flag = true;
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_CLOSE_EVENT_OPEN_WEB_VIEW:
				// Nothing opens yet: the row is stored and acted on by State_TalkAllFinish when
				// the queue ends or skip is pressed.
				close_exec_function = CloseAndOpenWebView;
				close_exec_function_data = array;
				break;
				
			// 100～200の特殊コマンド
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_TALK:
				// キャラトーク
				TalkEffect( objectDataDictionary, ( string )array[ 1 ] );
				// Row layout is [1] the speaker key for TalkEffect, [2] the display name and [3]
				// the text, which is also logged. TALK does not wait, so the loop goes on to the
				// next row.
				characterNameLabel.text = ( string )array[ 2 ];
				textTypewriter.SetText( ( string )array[ 3 ] );
				backlogView.AddLog( ( string )array[ 2 ], ( string )array[ 3 ] );
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_FADE_OUT:
				executionFunction = new System.Action( State_TalkDuring );
				dointTime += 20;
				FadeOut();
				exec_flag = true;
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_FADE_IN:
				executionFunction = new System.Action( State_TalkDuring );
				dointTime += 20;
				FadeIn();
				exec_flag = true;
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_SE:
				// Row [1] holds the SoundManager.SE value as a number.
				SoundManager.playSe( ( SoundManager.SE )int.Parse( ( string )array[ 1 ] ), 1.0f );
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_BGM_START:
				// Row [1] holds the SoundManager.BGM value as a number, and 0.5f is passed along
				// with it to nextBgm.
				SoundManager.nextBgm( ( SoundManager.BGM )int.Parse( ( string )array[ 1 ] ), 0.5f );
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_BGM_STOP:
				SoundManager.stopBgm( 0.0f );
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_SET_TITLE_TEXT:
				// タイトル
				titleLabel.text = ( string )array[ 1 ];
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_OPEN_WEB_VIEW:
				// すぐに開く
				CloseAndOpenWebView( array );
				// After the web view scene is pushed, the talk waits 500 Update calls before the
				// next event.
				executionFunction = new System.Action( State_TalkDuring );
				dointTime += 500;
				exec_flag = true;
				break;
			
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_OPEN_ONLINE_EVENT_RACE:
				// オンラインイベントレース
				SingletonMonoBehaviour< DataManager >.Instance.online_race_type = 2;
				SingletonMonoBehaviour< DataManager >.Instance.online_race_type_id = ( string )array[ 1 ];
				SingletonMonoBehaviour< DataManager >.Instance.online_race_common_id = ( string )array[ 2 ];
				// The race parameters go onto DataManager for the pushed race scene, and a [3] of
				// "1" sets online_race_result_skip_flg.
				SingletonMonoBehaviour< DataManager >.Instance.online_race_result_skip_flg = ( ( string )array[ 3 ] == "1" ) ? true : false;
				SingletonMonoBehaviour< SceneManager >.Instance.disable( );
				SingletonMonoBehaviour< SceneManager >.Instance.push( "sceneOnlineRaceMain" );
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_OPEN_GACHA:
				// ガチャ
				JSONObject jObj = new JSONObject( ( string )array[ 1 ] );
				// Row [1] is a JSON string whose "parameter" field is handed to the gacha top info
				// before that scene is pushed.
				SingletonMonoBehaviour< DataManager >.Instance.gachaTopInfo.SetGotoSceneParameter( JsonUtility.getByJsonToJSONObject( jObj, "parameter" ) );
				SingletonMonoBehaviour< SceneManager >.Instance.changeScenePopWithPush( "sceneGachaTop" );
				executionFunction = new System.Action( State_TalkDuring );
				dointTime += 500;
				exec_flag = true;
				break;
				
			// 201～の特殊コマンド
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_DEFAULT_ACTIVE:
				{
					// Indexing the dictionary throws KeyNotFoundException if this key was not
					// among the object rows.
					CharacterTalkUtility.ObjectData data = objectDataDictionary[ ( string )array[ 1 ] ];

					// アクティブ化	
					data.instanceObject.SetActive( true );

					// 動き
					Vector3 pos = Vector3.zero;

					// 引数取得
					string arrayPosX = ( string )array[ 2 ];
					string arrayPosY = ( string )array[ 3 ];
					pos.x = string.IsNullOrEmpty( arrayPosX ) == true ? 0.0f : float.Parse( arrayPosX, CultureInfo.InvariantCulture );
					// An empty Y gives the offset alone; otherwise the offset is added to the
					// parsed value. Example: X "1.5" and Y "0.5" give (1.5, -1.5,
					// -characterDepth), which puts the character at the current top depth.
					pos.y = ( string.IsNullOrEmpty( arrayPosY ) == true ) ? CHARACTER_POSITION_OFFSET_Y : float.Parse( arrayPosY, CultureInfo.InvariantCulture ) + CHARACTER_POSITION_OFFSET_Y;
					pos.z = -characterDepth;

					CommonAddMoveCompornent.addMoveComponent_CHARACTER_short( data.instanceObject, pos );
				}
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_DEFAULT_NO_ACTIVE:
				{
					CharacterTalkUtility.ObjectData data = objectDataDictionary[ ( string )array[ 1 ] ];
					
					// 削除
					CommonAddMoveCompornent.addMoveComponent_CHARACTER_short_delete( data.instanceObject );
				}
				break;
				
			case CharacterTalkUtility.EVENT_TYPE.EVENT_TYPE_DEFAULT_MOVE:
				{
					CharacterTalkUtility.ObjectData data = objectDataDictionary[ ( string )array[ 1 ] ];
					
					// アクティブ化	
					data.instanceObject.SetActive( true );
					
					// 動き
					Vector3 pos = Vector3.zero;
					
					// 引数取得
					string arrayPosX = ( string )array[ 2 ];
					string arrayPosY = ( string )array[ 3 ];
					string arrayPosZ = ( string )array[ 4 ];
					pos.x = string.IsNullOrEmpty( arrayPosX ) == true ? 0.0f : float.Parse( arrayPosX, CultureInfo.InvariantCulture );
					pos.y = ( string.IsNullOrEmpty( arrayPosY ) == true ) ? CHARACTER_POSITION_OFFSET_Y : float.Parse( arrayPosY, CultureInfo.InvariantCulture ) + CHARACTER_POSITION_OFFSET_Y;
					// Unlike X and Y, a given Z is used as written, without negation or offset;
					// only an empty Z falls back to -characterDepth.
					pos.z =  string.IsNullOrEmpty( arrayPosZ ) == true ? -characterDepth : float.Parse( arrayPosZ, CultureInfo.InvariantCulture );
					
					CommonAddMoveCompornent.addMoveComponent_CHARACTER_default_move( data.instanceObject, pos );
				}
				break;
				
			default:
				break;
		}
		
		return exec_flag;
	}
	
	/// web
	void CloseAndOpenWebView( ArrayList array )
	{
		// Row layout is [1] the page, [2] the title, and [3] and [4] set to "1" to show the close
		// and back buttons.
		SingletonMonoBehaviour< DataManager >.Instance.webView.apps = "web";
		SingletonMonoBehaviour< DataManager >.Instance.webView.page = ( string )array[ 1 ];
		SingletonMonoBehaviour< DataManager >.Instance.webView.titlName = ( string )array[ 2 ];
		SingletonMonoBehaviour< DataManager >.Instance.webView.buttonClose = ( ( string )array[ 3 ] == "1" ) ? true : false;
		SingletonMonoBehaviour< DataManager >.Instance.webView.buttonBack = ( ( string )array[ 4 ] == "1" ) ? true : false;
		SingletonMonoBehaviour< SceneManager >.Instance.disable( );
		SingletonMonoBehaviour< SceneManager >.Instance.changeScenePopWithPush( "sceneWebView" );
	}
	
	/// <summary>
	/// 人を存在より前にする
	/// </summary>
	void TalkEffect( Dictionary< string, CharacterTalkUtility.ObjectData > dataDictionary, string targetKey )
	{
		// 入れ替えフラグがあるものをリストに追加する
		List < CharacterTalkUtility.ObjectData > dataList = dataDictionary.Select( x => x.Value ).Where( x => x.use_tail_effect == true ).ToList();
		
		// キャラクター奥行きが限界点に到達したら
		if( characterDepth >= CharacterTalkUtility.CHARACTER_DEPTH_LIMIT )
		{
			// 全てのキャラクター奥行きを減らす
			dataList.ForEach( ( x ) =>
			{
				// 基準点までマイナスする
				int depth = x.instanceObject.GetComponent < UIWidget >().depth;
 				int decrement_value = CharacterTalkUtility.CHARACTER_DEPTH_BASE;
				// Rebase example at the limit: a widget at depth 200 becomes 100, and one at 150
				// also becomes 100 because of the clamp. characterDepth then restarts at 101, so
				// the speaker below takes 102.
				depth = Mathf.Clamp( depth - decrement_value, CharacterTalkUtility.CHARACTER_DEPTH_BASE, CharacterTalkUtility.CHARACTER_DEPTH_LIMIT );
				
				x.InstanceObjectDepth = depth;
			} );
			
			// 基準点＋１の値にキャラクターの奥行きを戻す
			characterDepth = CharacterTalkUtility.CHARACTER_DEPTH_BASE + 1;
		}
		
		// Only objects with use_tail_effect take part: the speaker gets the next depth and the
		// white tint, and every other object in the list turns gray. Objects without the flag keep
		// their depth and tint.
		foreach( CharacterTalkUtility.ObjectData data in dataList )
		{
			// アクティブなものは前に移動する
			if( data.key == targetKey )
			{
				// The counter is incremented before it is assigned, so each new speaker sits above
				// all earlier ones until the limit triggers a rebase.
				++ characterDepth;
				data.InstanceObjectDepth = characterDepth;
				
				CharacterTalkUtility.addMoveComponent_TalkEffect_Active( data.instanceObject );
			}
			else
			{
				CharacterTalkUtility.addMoveComponent_TalkEffect_NoActive( data.instanceObject );
			}
		}
	}
	
	/// フェードアウト
	void FadeOut()
	{
		// FadeOut raises the cover to full alpha, and FadeIn below lowers it to zero. Both tweens
		// last half a second, while the event itself waits 20 Update calls.
		CharacterTalkUtility.addMoveComponent_Active_Alpha( fadeObject, null );
	}
	
	/// フェードイン
	void FadeIn()
	{
		CharacterTalkUtility.addMoveComponent_No_Active_Alpha( fadeObject, null );
	}
	
	/// <summary>
	/// キャラクターのオブジェクトを生成する
	/// </summary>
	void createObject( Dictionary< string, CharacterTalkUtility.ObjectData > dataDictionary )
	{
		// Both asset managers must have loaded before this runs. The objects start inactive and
		// appear only through DEFAULT_ACTIVE or DEFAULT_MOVE.
		foreach( KeyValuePair < string, CharacterTalkUtility.ObjectData > keyValuePair in dataDictionary )
		{
			CharacterTalkUtility.ObjectData data = keyValuePair.Value;
			
			// オブジェクトの生成
			GameObject instanceObject = new GameObject( "CharacterObject_" + data.texture_name );
			instanceObject.transform.SetParentNormalize( talkFieldRoot );
			
			// キャラクターの生成
			UIWidget widget = null;
			switch( data.obj_type )
			{
				case CharacterTalkUtility.OBJ_TYPE.OBJ_TYPE_ASSETBUNDLE_TEXTURE:
				{
					UITexture texture = instanceObject.AddComponent < UITexture >();
					texture.mainTexture = getTextureAssetBundleManager.getData( data.assetbundle_name );
					texture.MakePixelPerfect();
					widget = texture;
				}
				break;
				case CharacterTalkUtility.OBJ_TYPE.OBJ_TYPE_ASSETBUNDLE_ATLAS:
				{
					UISprite sprite = instanceObject.AddComponent < UISprite >();
					UtilityNGUI.ApplySprite( sprite, data.texture_name, true, getAtlasAssetBundleManager.getData( data.assetbundle_name ) );
					widget = sprite;
				}
				break;
				
				default:
					break;
			}
			
			// The Bottom pivot makes the local position refer to the widget's bottom centre.
			widget.pivot = UIWidget.Pivot.Bottom;
						
			// 位置情報
			instanceObject.transform.SetLocalPositionX( data.pos.x );
			instanceObject.transform.SetLocalPositionY( data.pos.y );
			instanceObject.transform.SetLocalPositionZ( data.pos.z );
			
			// サイズ
			if( 0.0f < data.size.x )
			{
				// A size of zero or less keeps the default scale on that axis.
				instanceObject.transform.SetScaleX( data.size.x );
			}
			if( 0.0f < data.size.y )
			{
				instanceObject.transform.SetScaleY( data.size.y );
			}
			
			// The object is stored back into the shared ObjectData, which later events and
			// TalkEffect reach through the dictionary.
			data.instanceObject = instanceObject;
			instanceObject.SetActive( false );
		}
	}
	
	/// ファイルを落としてきて、
	/// ロード
	/// 表示
	
	/// <summary>
	/// 通信開始
	/// </summary>
	void ConnectionStart()
	{
		// The response arrives in recvCallBack through the callback passed to LayerConnection.
		HttpConnectionCharactarTalk script = new HttpConnectionCharactarTalk();		
		
		// 送信データを作成
		script.initSendData( talk_id );
		
		// コールバック作成
		HttpConnection.CallBack callBack = new HttpConnection.CallBack( recvCallBack );
		
		// 通信開始
		LayerConnection.ConnectionStart( script, callBack );
	}
	
	/// <summary>
	/// 通信が終了した
	/// </summary>
	void recvCallBack( HttpConnectionScriptBase script )
	{
		// The object dictionary and event queue are built only after the asset bundle list request
		// completes. The state then moves on to loading the asset bundles.
		SingletonMonoBehaviour < AssetBundleListUpdater >.Instance.Request(
			( ) =>
			{
				HttpConnectionCharactarTalk castScript = ( HttpConnectionCharactarTalk )script;
				// キャラクターオブジェクトデータの生成
				objectDataDictionary = createObjectData( castScript.objectDataArray );
				
				// イベントデータの生成
				eventDataQueue = createEventData( castScript.eventDataArray );
				
				// 実行関数を更新
				executionFunction = new System.Action( State_AssetBundleConnectionStart );
			}
		);
	}

	/// 連想配列で返す
	Dictionary< string, CharacterTalkUtility.ObjectData > createObjectData( ArrayList dataArray )
	{
		// 連想配列
		Dictionary< string, CharacterTalkUtility.ObjectData > dictionary = new Dictionary< string, CharacterTalkUtility.ObjectData >();
		
		// 個人情報
		CharacterTalkUtility.ObjectData data = null;
		
		foreach( ArrayList array in dataArray )
		{
			data = new CharacterTalkUtility.ObjectData();
			// Row layout is [0] the key, [1] the OBJ_TYPE number, [2] the bundle name, [3] the
			// texture or sprite name, [4] to [6] the position, [7] and [8] the scale, and [10] "1"
			// for use_tail_effect. A duplicate key makes Dictionary.Add throw.
			data.key = ( string )array[ 0 ];
			data.obj_type = ( CharacterTalkUtility.OBJ_TYPE )int.Parse( ( string )array[ 1 ] );
			data.assetbundle_name = ( string )array[ 2 ];
			data.texture_name = ( string )array[ 3 ];
			// Parsing with the invariant culture reads "1.5" with a dot whatever the device locale
			// is.
			data.pos = new Vector3( float.Parse( ( string )array[ 4 ], CultureInfo.InvariantCulture ), float.Parse( ( string )array[ 5 ], CultureInfo.InvariantCulture ), float.Parse( ( string )array[ 6 ], CultureInfo.InvariantCulture ) );
			data.size = new Vector3( float.Parse( ( string )array[ 7 ], CultureInfo.InvariantCulture ), float.Parse( ( string )array[ 8 ], CultureInfo.InvariantCulture ) );
			int depth = int.Parse( ( string )array[ 9 ] );
			data.use_tail_effect = ( ( string )array[ 10 ] == "1" ) ? true : false;
			
			// 要素を追加する
			dictionary.Add( data.key, data );
		}
		
		return dictionary;
	}
	
	/// QUEUEで返す
	Queue createEventData( ArrayList dataArray )
	{
		// キュー
		Queue queue = new Queue();
		
		foreach( ArrayList array in dataArray )
		{
			// Rows are queued in response order, and State_TalkNextStart dequeues them one at a
			// time.
			queue.Enqueue( array );
		}
		
		return queue;
	}

	/// <summary>
	/// アセットバンドルの通信開始
	/// </summary>
	void AssetBundleConnectionStart()
	{
		// アセットバンドルテクスチャマネージャー
		GameObject assetBundleTextureCoppy = ( GameObject )Instantiate( Resources.Load( "prefabs/Common/GetTextureAssetBundleManager" ) );
		getTextureAssetBundleManager = assetBundleTextureCoppy.GetComponent < GetTextureAssetBundleManager >();
		// コールバック作成
		GetTextureAssetBundleManager.CallBack callBackGetTextureAssetBundleManager = new GetTextureAssetBundleManager.CallBack( callBackFunc_GetTextureAssetBundleManager );


		// アセットバンドルアトラスマネージャー
		GameObject assetBundleAtlasCoppy = ( GameObject )Instantiate( Resources.Load( "prefabs/Common/GetAtlasAssetBundleManager" ) );
		getAtlasAssetBundleManager = assetBundleAtlasCoppy.GetComponent < GetAtlasAssetBundleManager >();
		// コールバック作成
		GetAtlasAssetBundleManager.CallBack callBackGetAtlasAssetBundleManager = new GetAtlasAssetBundleManager.CallBack( callBackFunc_GetAtlasAssetBundleManager );
		
		// 出現するキャラクターのアセットバンドルリストを作る
		asettBandleAnalysis(objectDataDictionary, getTextureAssetBundleManager, getAtlasAssetBundleManager);
				
		// アセットバンドル接続開始
		getTextureAssetBundleManager.ConnectionStart( callBackGetTextureAssetBundleManager );
		// asettBandleAnalysis registers the bundle names before both loads start. Completion is
		// then polled in State_AssetBundleConnectionIdle, because these callbacks do nothing.
		getAtlasAssetBundleManager.ConnectionStart( callBackGetAtlasAssetBundleManager );
	}
	
	/// ダウンロードが完了
	void callBackFunc_GetTextureAssetBundleManager()
	{
	}
	/// ダウンロードが完了
	void callBackFunc_GetAtlasAssetBundleManager()
	{
	}

	/// アセットバンドルリストを作る
	void asettBandleAnalysis(
		Dictionary< string, CharacterTalkUtility.ObjectData > dataDictionary,
		GetTextureAssetBundleManager getTextureAssetBundleManager, 
		GetAtlasAssetBundleManager getAtlasAssetBundleManager
	)
	{
		foreach( KeyValuePair < string, CharacterTalkUtility.ObjectData > keyValuePair in dataDictionary )
		{
			CharacterTalkUtility.ObjectData data = keyValuePair.Value;
			
			switch( data.obj_type )
			{
				case CharacterTalkUtility.OBJ_TYPE.OBJ_TYPE_ASSETBUNDLE_TEXTURE:
					
					// Texture rows go to the texture manager and atlas rows to the atlas manager;
					// rows of any other type need no bundle.
					getTextureAssetBundleManager.addAnalysisData( data.assetbundle_name );
					break;
				case CharacterTalkUtility.OBJ_TYPE.OBJ_TYPE_ASSETBUNDLE_ATLAS:
					
					getAtlasAssetBundleManager.addAnalysisData( data.assetbundle_name );
					break;

				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// スキップボタン
	/// </summary>
	public void OnPushSkipButton()
	{
		// 終了処理中または終了済みなら何もしない
		if( executionFunction == new System.Action( State_TalkAllFinish ) || executionFunction == new System.Action( State_TalkAllFinishIdle ) )
		{
			// Skipping from a finishing state would run State_TalkAllFinish, and with it the close
			// action, a second time.
			return;
		}
		// Any queued events that remain, including a later CLOSE_EVENT row, are never run. A close
		// action stored earlier still fires.
		SoundManager.playSe( SoundManager.SE.CLOSE, 1.0f );
		// 実行関数を更新
		executionFunction = new System.Action( State_TalkAllFinish );
	}
	
	void OnPushBackLogButton()
	{
		backlogView.ShowBackLog();
	}
}
