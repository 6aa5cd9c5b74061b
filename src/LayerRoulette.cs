/*
 * Runs the roulette popup layer from loading to result. On Awake the layer enters a preparing
 * state that asks the server for the roulette data. The reply then starts loading the roulette
 * atlas asset bundle. Each of these two callbacks sets one bit in prepareFlag, and only when both
 * bits are set does the layer choose between banner and comment window and move to the show state.
 * The Spin button sends a spin request, and the reply picks the result state and starts the
 * Roulette. The button then becomes Stop, and the Roulette's stop-finished event moves the state
 * machine into the chosen result state, whose dialog closes the layer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ルーレットレイヤー.
/// </summary>
public class LayerRoulette : LayerBase
{
	// キャラクターコメントウインドウ.
	[SerializeField]
	private UILayoutFaceCommentWindow faceCommentWindow = null;
	// ルーレット.
	[SerializeField]
	private Roulette roulette = null;
	// Spinボタンメッセージ.
	[SerializeField]
	private UIButtonMessage spinButtonMessage = null;
	// Spinボタンスプライト.
	[SerializeField]
	private UISprite spinButtonSprite = null;
	// 有効期限ラベル.
	[SerializeField]
	private UILabel expireLabel = null;
	// バナー.
	[SerializeField]
	private UISprite bannerSprite = null;
	// 表示用トランスフォーマー.
	[SerializeField]
	private BezierTransformer transformer = null;
	// ジャックポットエフェクト.
	[SerializeField]
	private RouletteJackpotEffect jackpotEffect = null;

	/// <summary>
	/// 以下、非参照.
	/// </summary>
	// ステートマシン.
	private StateMachine stateMachine = new StateMachine();
	// 準備フラグ.
	private Flag prepareFlag = new Flag();
	// ルーレットアトラス.
	private UIAtlas rouletteAtlas = null;
	// Spin結果表示処理関数.
	private System.Action spinResultShow = null;
	// コメント.
	private string comment = string.Empty;
	// バナースプライト名.
	private string bannerSpriteName = string.Empty;
	// 破棄処理.
	private event System.Action onDestroyEvent = null;
	// 破棄処理.
	public event System.Action OnDestroyEvent { add{ this.onDestroyEvent += value; } remove{ this.onDestroyEvent -= value; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		// Wires the Spin button before any data arrives; the Get reply turns it off again until
		// the character comment has finished.
		this.SetupSpinButtonToStart();

		// Roulette.Reset sets both of these events to null, and the speed-limit event drops its
		// handlers after firing once, which is why Reset below subscribes again.
		this.roulette.OnReachedSpinSpeedLimit += this.OnReachedSpinSpeedLimit;
		this.roulette.OnFinishedSpinStop += this.OnFinishedSpinStop;

		// Entering the preparing state issues the Get request; nothing is shown until both
		// PrepareId bits are set.
		this.stateMachine.SetState(State_Prepare, true);
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start()
	{
		this.faceCommentWindow.SetComment(string.Empty);
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update()
	{
		this.stateMachine.Execute();
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	private void OnDestroy()
	{
		// Owners are notified before the object is gone, including when Close destroys it.
		if(this.onDestroyEvent != null){ this.onDestroyEvent(); }

		this.rouletteAtlas = null;
	}

	/// <summary>
	/// リセット処理.
	/// </summary>
	public void Reset()
	{
		this.stateMachine.SetState(State_Idle, true);
		// Roulette.Reset zeroes the board rotation and nulls both of its events, so the
		// subscriptions just below must come after this call.
		this.roulette.Reset();
		this.SetupSpinButtonToStart();

		this.roulette.OnReachedSpinSpeedLimit += this.OnReachedSpinSpeedLimit;
		this.roulette.OnFinishedSpinStop += this.OnFinishedSpinStop;
	}

	/// <summary>
	/// Spinボタン初期化.
	/// </summary>
	private void SetupSpinButtonToStart()
	{
		// The button calls its target by name, so renaming OnPushRouletteSpin breaks it;
		// OnReceiveRouletteSpinConnection later points the same button at
		// "OnPushRouletteSpinStop".
		UtilityNGUI.SetButtonMessageEvent(this.spinButtonMessage, this.gameObject, "OnPushRouletteSpin", UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, true, true);
		UtilityNGUI.ApplySprite(this.spinButtonSprite, "button_roulette_start");
	}

	/// <summary>
	/// ルーレットスピードリミット到達時の処理.
	/// </summary>
	private void OnReachedSpinSpeedLimit()
	{
		// Stop is offered only once the board turns at full speed, which is the speed the slowdown
		// in Roulette.SpinStop is timed from.
		UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, true, false);
	}

	/// <summary>
	/// ルーレットストップ終了時の処理.
	/// </summary>
	private void OnFinishedSpinStop()
	{
		// spinResultShow was set from the item grade in the spin reply, so the result shown
		// follows the server and not the board.
		this.stateMachine.SetState(this.spinResultShow, true);
	}

	/// <summary>
	/// ルーレットのSpin指示.
	/// </summary>
	private void OnPushRouletteSpin()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// The outcome is decided by the server; the board only animates toward the HitAngle in its
		// reply.
		HttpConnectionRouletteSpin connection = new HttpConnectionRouletteSpin();
		connection.initSendData();
		HttpConnection.CallBack callback = this.OnReceiveRouletteSpinConnection;
		LayerConnection.ConnectionStart(connection, callback);
	}

	/// <summary>
	/// ルーレットGet通信受信時コールバック.
	/// </summary>
	private void OnReceiveRouletteGetConnection(HttpConnectionScriptBase i_connection)
	{
		// With no reply the GetConnection bit is never set, so the layer stays in the preparing
		// state.
		if(i_connection == null){ return; }

		HttpConnectionRouletteGet connection = (HttpConnectionRouletteGet)i_connection;

		// The Spin button stays off while the character comment plays; the handler added below
		// turns it back on when the comment window reports it is finished.
		UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, false, true);

		this.faceCommentWindow.OnFinishedCommentEvent += () => {
			UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, true, true);
		};

		this.faceCommentWindow.SetComment(connection.CharacterComment);
		this.bannerSpriteName = connection.BannerSpriteName;
		this.expireLabel.text = connection.Expire;

		this.roulette.Initialize(connection.InitAngle);

		// Sets bit 0x01, one of the two bits the Update delegate of State_Prepare waits for.
		this.prepareFlag.Add((uint)PrepareId.GetConnection);

		// An empty or missing key falls back to "RouletteAtlas"; either way the key is lowercased,
		// so that name is requested as "rouletteatlas".
		var atlasAssetKey = !string.IsNullOrEmpty(connection.AtlasAssetKey) ? connection.AtlasAssetKey : "RouletteAtlas";
		// The loader calls back by method name on this game object, so the string must match
		// OnLoadedAssetBundleRouletteAtlas.
		var loadedCallback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnLoadedAssetBundleRouletteAtlas");
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(atlasAssetKey.ToLower(), loadedCallback);
	}

	/// <summary>
	/// ロード結果通知処理：ルーレットアトラス.
	/// </summary>
	private void OnLoadedAssetBundleRouletteAtlas(Dictionary<string, object> i_parameter)
	{
		AssetBundle bundle = (AssetBundle)i_parameter["Asset"];

		// The prefab found in the bundle carries the UIAtlas used for the board, the pin, the
		// jackpot effect and the banner lookup in State_Prepare.
		string prefabName = UtilityFunction.FindAssetName(bundle, "prefab");
		GameObject prefabAtlas = bundle.LoadAsset<GameObject>(prefabName);
		this.rouletteAtlas = prefabAtlas.GetComponent<UIAtlas>();
		UtilityNGUI.ReattachShaderInUIAtlas(this.rouletteAtlas);

		this.roulette.ApplyBoardSprite(this.rouletteAtlas, "board", "pin");

		this.jackpotEffect.Initialize(this.rouletteAtlas, "jackpot");

		// This load starts only from the Get reply, so this bit 0x02 is always set after
		// GetConnection.
		this.prepareFlag.Add((uint)PrepareId.RouletteAssetLoad);
	}

	/// <summary>
	/// ルーレットSpin通信受信時コールバック.
	/// </summary>
	private void OnReceiveRouletteSpinConnection(HttpConnectionScriptBase i_connection)
	{
		if(i_connection == null){ return; }

		HttpConnectionRouletteSpin connection = (HttpConnectionRouletteSpin)i_connection;

		this.comment = connection.Comment;

		HttpConnectionRouletteSpin.ItemGrade grade = connection.ResultItemGrade;

		// Invalid shows error E1 and returns before Spin, so the button keeps its Spin handler and
		// the board stays still; General and Jackpot pick the state that OnFinishedSpinStop will
		// enter.
		switch(grade)
		{
			case HttpConnectionRouletteSpin.ItemGrade.Invalid:
				{
					Dialog.start(this.gameObject, -100.0f, Dialog.STYLE.OK, "[ff0000]エラー(E1)[-]\nルーレットが開始出来ません。");
				} return;
			case HttpConnectionRouletteSpin.ItemGrade.General:	{ this.spinResultShow = this.State_ShowSpinResultGeneral; } break;
			case HttpConnectionRouletteSpin.ItemGrade.Jackpot:	{ this.spinResultShow = this.State_ShowSpinResultJackpot; } break;
		}

		// Spin refuses a hit angle outside 0 to under 360 degrees, for example 360 or -1; that
		// shows error E2 and leaves the button as Spin.
		bool result = this.roulette.Spin(connection.HitAngle);

		if(result == false)
		{
			Dialog.start(this.gameObject, -100.0f, Dialog.STYLE.OK, "[ff0000]エラー(E2)[-]\nルーレットが開始出来ません。");

			return;
		}

		// From here the same button sends OnPushRouletteSpinStop, and it stays off until the
		// Roulette raises its speed-limit event.
		UtilityNGUI.SetButtonMessageEvent(this.spinButtonMessage, this.gameObject, "OnPushRouletteSpinStop", UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, false, true);
		UtilityNGUI.ApplySprite(this.spinButtonSprite, "button_roulette_stop");
	}

	/// <summary>
	/// ルーレットのSpinStop指示.
	/// </summary>
	private void OnPushRouletteSpinStop()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// Turning the button off first keeps a second press from reaching SpinStop while the stop
		// tween runs.
		UtilityNGUI.EnableUIButton(this.spinButtonMessage.gameObject, false, true);
		this.roulette.SpinStop();
	}

	/// <summary>
	/// 一般結果ダイアログで選んだボタンメッセージに応じた処理.
	/// </summary>
	/// <param name="i_buttonMessage">I_button message.</param>
	private void OnCallbackDialogShowSpinResultGeneral(Dialog.BUTTON i_buttonMessage)
	{
		this.Close(false);
	}

	/// <summary>
	/// ジャックポット結果ダイアログで選んだボタンメッセージに応じた処理.
	/// </summary>
	/// <param name="i_buttonMessage">I_button message.</param>
	private void OnCallbackDialogShowSpinResultJeckpot(Dialog.BUTTON i_buttonMessage)
	{
		// NG closes with the animated transform; OK destroys the layer at once and moves to the
		// gacha top scene; any other button does nothing.
		if(i_buttonMessage == Dialog.BUTTON.NG)
		{
			this.Close(false);
		}
		else if(i_buttonMessage == Dialog.BUTTON.OK)
		{
			this.Close(true);

			SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaTop", true,true, true);
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	private void Close(bool i_immediate = false)
	{
		// An immediate close destroys the object within this call; otherwise the close sound plays
		// and destruction waits for the transformer to finish.
		if(i_immediate == true)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);

			this.transformer.StartTransform(() => {
				GameObject.Destroy(this.gameObject);
			});
		}
	}

	/// <summary>
	/// 待機状態.
	/// </summary>
	private void State_Idle(){}

	/// <summary>
	/// 表示準備状態.
	/// </summary>
	private void State_Prepare()
	{
		PrepareId[] prepareIds = new PrepareId[]{
			PrepareId.GetConnection,
			PrepareId.RouletteAssetLoad,
		};

		// The Get request is issued from Begin; its reply chains into the atlas load, and each
		// step sets one PrepareId bit.
		this.stateMachine.Begin = () =>
		{
			HttpConnectionRouletteGet connection = new HttpConnectionRouletteGet();
			connection.initSendData();
			HttpConnection.CallBack callback = this.OnReceiveRouletteGetConnection;
			LayerConnection.ConnectionStart(connection, callback);
		};

		this.stateMachine.Update = () => {

			// 準備が揃ったかチェック.
			for(int i = 0; i < prepareIds.Length; ++i)
			{
				// Leave this frame's check while any bit is off: with only GetConnection done the
				// flag holds 0x01 and the loop stops at RouletteAssetLoad.
				if(this.prepareFlag.IsOn((uint)prepareIds[i]) == false)
				{
					return;
				}
			}

			// スプライトに応じて表示.
			if(this.rouletteAtlas.GetSprite(this.bannerSpriteName) != null)
			{
				// A banner sprite of that name in the loaded atlas takes the place of the
				// character comment window; otherwise the comment window shows and the banner is
				// hidden.
				this.bannerSprite.gameObject.SetActivateSafety(true);
				this.faceCommentWindow.gameObject.SetActivateSafety(false);

				this.bannerSprite.atlas = this.rouletteAtlas;
				this.bannerSprite.spriteName = this.bannerSpriteName;

				this.bannerSprite.MakePixelPerfect();
			}
			else
			{
				this.bannerSprite.gameObject.SetActivateSafety(false);
				this.faceCommentWindow.gameObject.SetActivateSafety(true);
			}

			// 表示状態へ.
			this.stateMachine.SetState(State_Show, true);
		};
	}

	/// <summary>
	/// 表示状態.
	/// </summary>
	private void State_Show()
	{
		// The transformer runs here with no callback, while Close runs the same transformer with a
		// destroy callback.
		this.stateMachine.Begin = () => {

			SoundManager.playSe(SoundManager.SE.SKILL_FOUND, 1.0f);
			this.transformer.StartTransform(null);
		};
	}

	/// <summary>
	/// Spin結果表示状態：一般.
	/// </summary>
	private void State_ShowSpinResultGeneral()
	{
		// StartSign gets 1.0f and a callback that opens an OK dialog with the spin reply's
		// comment; the dialog answers by name to OnCallbackDialogShowSpinResultGeneral, which
		// closes the layer.
		this.stateMachine.Begin = () => {
			TouchScreenSign sign = TouchScreenSign.Create(this.gameObject);
			sign.transform.SetLocalPositionZ(-10.0f);
			sign.StartSign(1.0f,
				() =>
				{
					SoundManager.playSe(SoundManager.SE.PRESENT_OPEN, 1.0f);
					Dialog.start(this.gameObject, -100.0f, Dialog.STYLE.OK, this.comment, "OnCallbackDialogShowSpinResultGeneral", this.gameObject);
				}
			);
		};
	}

	/// <summary>
	/// Spin結果表示状態：ジャックポット.
	/// </summary>
	private void State_ShowSpinResultJackpot()
	{
		this.stateMachine.Begin = () => {
			// The effect clears its finished event after raising it, so this handler runs for this
			// play only. The sign here gets 3.0f instead of 1.0f, and the OK_NG dialog answers by
			// name to OnCallbackDialogShowSpinResultJeckpot.
			this.jackpotEffect.OnFinishedEffectEvent += () => {
				TouchScreenSign sign = TouchScreenSign.Create(this.gameObject);
				sign.transform.SetLocalPositionZ(-10.0f);
				sign.StartSign(3.0f,
					() =>
					{
						SoundManager.playSe(SoundManager.SE.PRESENT_OPEN, 1.0f);
						Dialog.start(this.gameObject, -100.0f, Dialog.STYLE.OK_NG, this.comment, "OnCallbackDialogShowSpinResultJeckpot", this.gameObject);
					}
				);
			};

			// The effect waits 1.0 second before it appears; the handler above runs after it
			// finishes.
			this.jackpotEffect.Play(1.0f);
		};
	}

	/// <summary>
	/// 準備ID.
	/// </summary>
	private enum PrepareId
	{
		/// <summary>
		/// Distinct bits let both steps share one Flag: 0x01 and 0x02, together 0x03.
		/// </summary>
		GetConnection = 0x01 << 0,
		RouletteAssetLoad =  0x01 << 1,
	}
}
