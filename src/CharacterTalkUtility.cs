/*
 * Holds the shared pieces of the character talk scene. Its tint and alpha tween helpers are called
 * by LayerCharacterTalk to highlight whoever is speaking and to fade the screen cover. It also
 * fixes the depth range that speaker ordering stays within, and declares the enums and data
 * holders that describe each character object and each event row read from the server response.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// キャラクタートークユーティリティ
/// </summary>
public class CharacterTalkUtility
{
	/// <summary>
	/// The talk layer starts its depth counter at CHARACTER_DEPTH_BASE and raises it by one per
	/// spoken line. Once the counter reaches CHARACTER_DEPTH_LIMIT, every flagged character is
	/// shifted down by the base and the counter restarts at base plus one.
	/// </summary>
	public const int CHARACTER_DEPTH_BASE = 100;
	public const int CHARACTER_DEPTH_LIMIT = 200;
	
	/// <summary>
	/// 発言した人のエフェクト
	/// </summary>
	public static void addMoveComponent_TalkEffect_Active( GameObject obj )
	{
		if( obj.activeSelf == false )
		{
			return;
		}
		
		// A sprite at alpha 0.5 or lower is treated as hidden or fading, so its tint is left
		// alone. An object without a UISprite is tinted whatever its alpha.
		UISprite sprite = obj.GetComponent < UISprite >();
		if( sprite && sprite.alpha <= 0.5f )
		{
			return;
		}
		
		// The tint reaches white in a tenth of a second, so the active speaker returns to full
		// colour.
		TweenColor.Begin( obj, 0.1f, Color.white );
	}
	
	/// <summary>
	/// 発言していない人のエフェクト
	/// </summary>
	public static void addMoveComponent_TalkEffect_NoActive( GameObject obj )
	{
		if( obj.activeSelf == false )
		{
			return;
		}
		
		UISprite sprite = obj.GetComponent < UISprite >();
		if( sprite && sprite.alpha <= 0.5f )
		{
			return;
		}
		
		// Non-speakers are tinted gray over the same tenth of a second, so only the speaker keeps
		// full colour.
		TweenColor.Begin( obj, 0.1f, Color.gray );
	}
	
	// Alpha
	public static void addMoveComponent_No_Active_Alpha( GameObject obj, UITweener.OnFinished onFinishedCallback = null )
	{
		if( obj == null )
		{
			return;
		}
		// activeじゃなかったらアクティブにする
		if( obj.activeSelf == false )
		{
			// The object is activated before the tween starts, so a cover that was hidden can
			// still be faded.
			obj.SetActive( true );
		}
		
		// This fades to fully transparent over half a second and replaces any earlier onFinished
		// callback; the talk layer's FadeIn uses it on the cover object.
		TweenAlpha script = TweenAlpha.Begin( obj, 0.5f, 0.0f );
		script.onFinished = onFinishedCallback;
	}

	// Alpha
	public static void addMoveComponent_Active_Alpha( GameObject obj, UITweener.OnFinished onFinishedCallback = null )
	{
		if( obj == null )
		{
			return;
		}
		// activeじゃなかったらアクティブにする
		if( obj.activeSelf == false )
		{
			obj.SetActive( true );
		}
		
		TweenAlpha script = TweenAlpha.Begin( obj, 0.5f, 1.0f );
		script.onFinished = onFinishedCallback;
	}
	
	public enum OBJ_TYPE
	{
		OBJ_TYPE_NO = 0,			// 何もない
		OBJ_TYPE_OBJECT,			// オブジェクト
		OBJ_TYPE_STRING,			// 文字列
		OBJ_TYPE_ASSETBUNDLE_TEXTURE,// アセットバンドル（テクスチャ）
		OBJ_TYPE_ASSETBUNDLE_ATLAS,	// アセットバンドル（アトラス）
	};
	
	// オブジェクトに関するデータ
	public class ObjectData
	{
		public GameObject instanceObject;
		public string key;
		public OBJ_TYPE obj_type;
		public string assetbundle_name;
		public string texture_name;
		public Vector3 pos;
		public Vector2 size;
		public bool use_tail_effect;
		
		/// <summary>
		/// Setting a depth writes it both to the NGUI widget draw order and, negated, to local Z,
		/// so depth 150 gives widget depth 150 and z = -150.
		/// </summary>
		public int InstanceObjectDepth
		{
			set
			{
				UIWidget widget = instanceObject.GetComponent < UIWidget >();
				if( widget != null )
				{
					widget.depth = value;
				}
				instanceObject.transform.SetLocalPositionZ( -value );
			}
		}
	};
	
	/// <summary>
	/// The event number is parsed from the first string of each event row. The explicit values 101
	/// and 201 start the later groups, so each group's members count up from there.
	/// </summary>
	public enum EVENT_TYPE
	{
		// 0～100の特殊コマンド
		EVENT_TYPE_NO = 0,						// 何もない
		EVENT_TYPE_STOP,						// クリックまで待つ
		EVENT_TYPE_STOP_TIME,					// 時間まで待つ
		EVENT_TYPE_CLOSE_EVENT_OPEN_WEB_VIEW,	// イベント終了でWebView表示
		
		// 100～200の特殊コマンド
		EVENT_TYPE_TALK = 101,		// 会話
		EVENT_TYPE_FADE_OUT,		// フェードアウト
		EVENT_TYPE_FADE_IN,			// フェードイン
		EVENT_TYPE_SE,				// SE再生
		EVENT_TYPE_BGM_START,		// BGM再生
		EVENT_TYPE_BGM_STOP,		// BGM停止
		EVENT_TYPE_SET_TITLE_TEXT,	// TITLE入力
		EVENT_TYPE_OPEN_WEB_VIEW,	// WebView表示
		EVENT_TYPE_OPEN_ONLINE_EVENT_RACE,	// イベントレース
		EVENT_TYPE_OPEN_GACHA,		// ガチャ

		// 200～の特殊コマンド
		EVENT_TYPE_DEFAULT_ACTIVE = 201,	// 前から表示
		EVENT_TYPE_DEFAULT_NO_ACTIVE,	// 前から削除
		EVENT_TYPE_DEFAULT_MOVE,		// 前から移動
		
		EVENT_TYPE_NO_MOVE_ACTIVE,		// すぐアクティブ
		EVENT_TYPE_NO_MOVE_NO_ACTIVE,	// すぐアクティブ解除
		
		EVENT_TYPE_QUICK_ACTIVE,		// すぐアクティブ
		EVENT_TYPE_QUICK_NO_ACTIVE,		// すぐアクティブ解除
	};
	
	// EVENTに関するデータ
	public class EventData
	{
		public ArrayList eventArray;
	};
}
