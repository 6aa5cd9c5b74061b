/*
 * Shows the user's point progress for a video-ad gacha: a remaining-count label colored by a
 * threshold, a filled gauge with a moving mark, and up to two list buttons chosen by action type
 * and laid out horizontally. Awake wires the button events, hides both buttons and records the
 * gauge mark's start. Apply(Setting) fills everything and keeps the Setting, whose gacha key the
 * button handlers add to their web view URLs. A max point of zero or less shows an error dialog
 * that sends the user back to the title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VideoAdGachaUserInformation(ユーザー情報部分)
/// </summary>
public class VideoAdGachaUserInformation : MonoBehaviour
{
	// 残り回数部分のカラー切り替え閾値.
	private const int THRESHOLD_REMAINING_COUNT_BIT_MORE = 2;

	// 注目馬一覧ボタン
	[Serializable]
	public class Button
	{
		// アクション
		[SerializeField]
		private UIButtonAction action;

		// 画像
		[SerializeField]
		private UISprite imageSprite;

		/// <summary>
		/// アクターを取得(同じスタートイベントを参照することがあるので)
		/// </summary>
		/// <value>The actor.</value>
		public UIButtonAction Actor
		{
			get
			{
				return action;
			}
		}

		/// <summary>
		/// 画像を適応.
		/// </summary>
		/// <param name="i_spriteName">I sprite name.</param>
		public void ApplyImage(string i_spriteName)
		{
			// Sets the sprite, then sizes the action's BoxCollider to the sprite's local scale so
			// the tap area follows the image.
			UtilityNGUI.ApplySprite(imageSprite, i_spriteName);
			var box = action.GetComponent<BoxCollider>();
			box.size = imageSprite.transform.localScale;
		}

		/// <summary>
		/// オブジェクトの表示設定.
		/// </summary>
		/// <param name="i_activate">If set to <c>true</c> i_activate.</param>
		public void SetActive(bool i_activate)
		{
			action.gameObject.SetActive(i_activate);
		}
	}

	// 一覧ボタンに対応するゲームオブジェククトリスト.
	private Dictionary<UILayoutVideoAdGacha.GachaRunButton.ActionType, string> attentionListImageTable = new Dictionary<UILayoutVideoAdGacha.GachaRunButton.ActionType, string>()
	{
		{ UILayoutVideoAdGacha.GachaRunButton.ActionType.Stallion, "btn_attention_stallion" },
		{ UILayoutVideoAdGacha.GachaRunButton.ActionType.Broodmare,"btn_attention_broodmare" },
	};

	// 出現一覧ボタンに対応するゲームオブジェククトリスト.
	private Dictionary<UILayoutVideoAdGacha.GachaRunButton.ActionType, string> appearListImageTable = new Dictionary<UILayoutVideoAdGacha.GachaRunButton.ActionType, string>()
	{
		{ UILayoutVideoAdGacha.GachaRunButton.ActionType.Stallion, "btn_apper_horse" },
		{ UILayoutVideoAdGacha.GachaRunButton.ActionType.Broodmare, "btn_apper_horse" },
		{ UILayoutVideoAdGacha.GachaRunButton.ActionType.Item, "btn_apper_item" },
	};

	// 残り回数部分のラベル.
	[SerializeField]
	private UILabel remainingLabel;

	/// <summary>
	/// Gauge for has/max points; Initialize must run before Apply.
	/// </summary>
	[SerializeField]
	private Gage gage = new Gage();

	// インスペクター値として設定されたオブジェクト：注目馬一覧ボタン.
	[SerializeField]
	private Button attentionListButton;

	// インスペクター値として設定されたオブジェクト：出現一覧ボタン.
	[SerializeField]
	private Button appearListButton;

	// 配置情報設定.
	private Setting setting;

	#region LifecycleMethod

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// 一覧ボタンイベント登録
		attentionListButton.Actor.OnInteractionButtonEvent += OnPushButtonAttentionList;
		// Subscribed once in Awake, so the handlers use whichever Setting the latest Apply stored.
		appearListButton.Actor.OnInteractionButtonEvent += OnPushButtonAppearList;

		// 各ボタンの削除
		attentionListButton.SetActive(false);
		// Both start hidden; Apply shows only the ones that apply.
		appearListButton.SetActive(false);

		// Records the mark's resting x and empties the bar before any Apply.
		gage.Initialize();
	}

	#endregion

	#region PublicMethod

	/// <summary>
	/// ユーザー情報設定.
	/// </summary>
	/// <param name="i_setting">I setting.</param>
	public void Apply(Setting i_setting)
	{
		// インプットのセットアップ
		setting = i_setting;

		// ボタンオブジェクト.
		List<GameObject> actorObjectList = new List<GameObject>();

		// 残り回数ラベルのセットアップ.
		int hasPoint = Convert.ToInt32(setting.HasPoint);
		// The points arrive as strings. A null string converts to 0, and text that is not a number
		// throws.
		int maxPoint = Convert.ToInt32(setting.MaxPoint);
		// For example, max 10 and has 8 give 2, shown red as "あと[FF0000]2[-]回". Has 12 gives -2,
		// shown as 0, still red.
		int count = maxPoint - hasPoint;
		// The label is written before the max-point check, so it is set even on the error path.
		remainingLabel.text = string.Format("あと{0}{1}[-]回", GetRemainingCountColorCode(count), Mathf.Max(count, 0));

		// 最大ポイントが0以下の場合ゲームが成り立たないので強制返却
		if (0 >= maxPoint)
		{
			// The dialog callback is passed by name, taken from the delegate so it follows the
			// method.
			string callBackName = new Action<Dialog.BUTTON>(OnCallbackDialogMaxPointZero).Method.Name;
			Dialog.start(gameObject, -200f, Dialog.STYLE.OK, "エラーが発生しました。(E99)\nタイトルへ戻ります。", callBackName);
			return;
		}

		// ゲージ
		gage.Apply((float)hasPoint / (float)maxPoint);

		// 出現馬一覧情報設定.
		string appearListSpriteName;
		if (appearListImageTable.TryGetValue(setting.ActionType, out appearListSpriteName))
		{
			appearListButton.SetActive(true);
			// 設定されているガシャキーに応じてスプライトの適応を行う
			appearListButton.ApplyImage(appearListSpriteName);
			actorObjectList.Add(appearListButton.Actor.gameObject);
		}
		else
		{
			appearListButton.SetActive(false);
		}

		// 注目馬一覧の情報設定.
		string attentionListSpriteName;
		// Needs both a table entry and a non-empty pick-up URL.
		if (attentionListImageTable.TryGetValue(setting.ActionType, out attentionListSpriteName) && 
			!string.IsNullOrEmpty(setting.PickUpListUrl))
		{
			attentionListButton.SetActive(true);
			// 設定されているガシャキーに応じてスプライトの適応を行う
			attentionListButton.ApplyImage(attentionListSpriteName);
			actorObjectList.Add(attentionListButton.Actor.gameObject);
		}
		else
		{
			attentionListButton.SetActive(false);
		}

		// 画面に表示されているボタンを検索して、動的に配置を行う.
		UtilityNGUI.PlacementHorizontalReverse(actorObjectList, 10f);
	}

	#endregion

	#region PrivateMethod

	/// <summary>
	/// 残り回数によるカラーを取得.
	/// </summary>
	/// <returns>The remaining count color.</returns>
	/// <param name="i_remainingCount">I remaining count.</param>
	private string GetRemainingCountColorCode(int i_remainingCount)
	{
		// Zero and negative counts also fall under the threshold and turn red.
		string colorCode = (i_remainingCount <= THRESHOLD_REMAINING_COUNT_BIT_MORE) ?
			ColorUtility.ToHtmlStringRGB(Color.red) : ColorUtility.ToHtmlStringRGB(Color.white);
		return string.Format("[{0}]", colorCode);
	}

	/// <summary>
	/// 「注目馬一覧」ボタン選択時.
	/// </summary>
	/// <param name="i_target">I target.</param>
	private void OnPushButtonAttentionList(GameObject i_target)
	{
		// ボタン音
		SoundManager.playSe(SoundManager.SE.OK);

		// 注意事項ミニWebView起動
		LaucnMiniWebView(setting.PickUpListUrl);
	}

	/// <summary>
	/// 「出現馬一覧」ボタン選択時.
	/// </summary>
	/// <param name="i_target">I target.</param>
	private void OnPushButtonAppearList(GameObject i_target)
	{
		// ボタン音
		SoundManager.playSe(SoundManager.SE.OK);

		// 注意事項ミニWebView起動
		LaucnMiniWebView("videoadgacha/adventListEntry");
	}

	/// <summary>
	/// ミニWebViewを起動する
	/// </summary>
	/// <param name="i_url">I URL.</param>
	private void LaucnMiniWebView(string i_url)
	{
		// The key is appended as a query; the appear list passes a fixed relative path as the
		// base.
		string url = string.Format("{0}?gacha_key={1}", i_url, setting.GachaKey);
		var obj = webView.Launch("sceneMiniWebView", string.Empty, url, true, true);
		// Puts the web view at world y 0 and local z -200.
		obj.transform.SetPositionY(0);
		obj.transform.SetLocalPositionZ(-200);
	}

	/// <summary>
	/// コールバック
	/// </summary>
	private void OnCallbackDialogMaxPointZero(Dialog.BUTTON i_pushButtonType)
	{
		// Ends loading, drops all connections, pops every scene and pushes the title scene.
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEndForce();
		LayerConnection.connectionAllRemove();
		SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();
		SingletonMonoBehaviour<SceneManager>.Instance.popAll();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
	}

	#endregion

	#region GageClass

	/// <summary>
	/// ゲージクラス
	/// </summary>
	[Serializable]
	public class Gage
	{
		// マーク
		[SerializeField]
		private Transform mark;

		// バー
		[SerializeField]
		private UIFilledSprite barSprite;

		// マークのデフォルト座標
		private float defaultMarkPositionX;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// Storing the start once lets each Apply offset from it instead of accumulating.
			defaultMarkPositionX = mark.localPosition.x;
			barSprite.fillDirection = UIFilledSprite.FillDirection.Horizontal;
			barSprite.fillAmount = 0f;
		}

		/// <summary>
		/// 適応
		/// </summary>
		public void Apply(float i_rate)
		{
			// Without a bar, Apply leaves both the bar and the mark unchanged.
			if(barSprite == null)
			{
				return;
			}

			// Clamped to 0..1. With a bar scale x of 200 and a rate of 0.8, the mark moves 160 to
			// the right of its start.
			barSprite.fillAmount = Mathf.Clamp01(i_rate);
			var width = barSprite.transform.localScale.x * barSprite.fillAmount;
			mark.SetLocalPositionX(defaultMarkPositionX + width);
		}
	}

	#endregion

	#region SettingClass

	/// <summary>
	/// ユーザー情報を設定するインプットクラス.
	/// </summary>
	public class Setting
	{
		/// <summary>
		/// ガシャアクションタイプを取得、または設定する.
		/// </summary>
		/// <value>The type of the action.</value>
		public UILayoutVideoAdGacha.GachaRunButton.ActionType ActionType
		{
			get;
			set;
		}

		/// <summary>
		/// ガシャキーを取得、または設定する.
		/// </summary>
		/// <value>The gacha key.</value>
		public string GachaKey
		{
			get;
			set;
		}

		/// <summary>
		/// 取得済みポイントを取得、または設定する.
		/// </summary>
		/// <value>The has point.</value>
		public string HasPoint
		{
			// Kept as a string and converted to an int inside Apply.
			get;
			set;
		}

		/// <summary>
		/// 最大ポイントを取得、または設定する.
		/// </summary>
		/// <value>The max point.</value>
		public string MaxPoint
		{
			get;
			set;
		}

		/// <summary>
		/// ピックアップリストのサーバーから送られてきたURLを取得、または設定する.
		/// </summary>
		/// <value>The pickUp list URL.</value>
		public string PickUpListUrl
		{
			get;
			set;
		}
	}

	#endregion

}
