/*
 * Fills one scrolling layout for a video-ad gacha from the server's layout data. It writes the
 * term and remaining-count labels, points the caution button at a mini web view, shows or hides an
 * optional pop sprite and applies web view settings to the info buttons. It then loads the run
 * button's actor (a VideoAdGachaRun) with the gacha key, the cast flag, a confirm dialog and the
 * refresh and scene-branch callbacks, which the actor reads when the button is confirmed. Last, it
 * picks the button state from the data: cast with a confirm dialog, "watch video" with no dialog,
 * or disabled when no uses are left. The nested Button classes wrap an NGUI button object, its
 * label and its actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VideoAdGachaレイアウトの基本クラス.
/// </summary>
[ExecuteInEditMode]
public class UILayoutVideoAdGacha : UIScrollItem
{
	/// <summary>
	/// Protected so the step layout subclass can rewrite its text and confirm text after the base
	/// Apply.
	/// </summary>
	[SerializeField] // 実行ボタン
	protected GachaRunButton gachaRunButton;

	[SerializeField] // 注意事項
	private WebViewRunButton attentionRunButton;

	[SerializeField] // ガチャ/アイテム期間
	private UILabel termLabel;

	[SerializeField] // 実行回数
	private UILabel limitedCountLabel;

	/// <summary>
	/// インスペクター値である実行ボタンアサータのActionTypeを取得.
	/// </summary>
	/// <value>The type of the run button action.</value>
	public GachaRunButton.ActionType RunButtonActionType
	{
		get
		{
			// Returns the inspector-set action type stored on the nested GachaRunButton.
			return gachaRunButton.RunActionType;
		}
	}

	// 情報レイアウト
	[SerializeField]
	protected List<WebViewRunButton> webViewRunButtons = new List<WebViewRunButton>();

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Runs after base.Awake and reattaches shaders on every UISprite and UILabel under this
		// object.
		UtilityNGUI.ReattachShaderInUISprites(gameObject);
		UtilityNGUI.ReattachShaderInUILabels(gameObject);
	}

	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	protected virtual void OnEnable()
	{
	}

	/// <summary>
	/// 各レイアウトごとに情報を適応させる
	/// </summary>
	/// <param name="i_layoutData">I layout data.</param>
	public virtual void Apply(HttpConnectionVideoAdGachaGetInfo.LayoutData i_layoutData, Action i_requestRefreshAction, Action i_sceneRebranchAction)
	{
		// Re-enabled first so a reused layout whose count earlier hit zero becomes pressable
		// again; the zero-count branch at the end disables it once more if needed.
		gachaRunButton.IsEnabled = true;
		UtilityNGUI.SetTextToUILabel(termLabel, i_layoutData.Term);
		// Written only for limited gachas, so an unlimited one keeps the label's existing text.
		// For example, LimitedCount 3 gives "本日の残り回数3回".
		if(!i_layoutData.IsUnlimitedCount)
			UtilityNGUI.SetTextToUILabel(limitedCountLabel, string.Format("本日の残り回数{0}回", i_layoutData.LimitedCount));

		// The caution button is optional. Its mini web view URL is CautionUrl followed by
		// "?gacha_key=" and the key. Settings is built without a title, so the button label is set
		// to an empty string.
		if(attentionRunButton != null)
		{
			UIButtonActionLaunchWebView.WebViewSettings viewSettings = new UIButtonActionLaunchWebView.WebViewSettings(UIButtonActionLaunchWebView.WebViewSettings.Type.Mini, string.Format("{0}?gacha_key={1}",i_layoutData.CautionUrl, i_layoutData.GachaKey));
			attentionRunButton.Apply(new WebViewRunButton.Settings(viewSettings));
		}

		// ボタン上に特別に出したいスプライトがあれば使用
		if(gachaRunButton.PopSprite != null)
		{
			// Shown only when a name is given and the pop sprite's own atlas contains it.
			// Otherwise it is hidden, so a sprite from an earlier Apply does not linger.
			if (!string.IsNullOrEmpty(i_layoutData.ButtonPopSpriteName) && gachaRunButton.PopSprite.atlas.GetSprite(i_layoutData.ButtonPopSpriteName) != null) {
				gachaRunButton.PopSprite.gameObject.SetActive (true);
				UtilityNGUI.ApplySprite (gachaRunButton.PopSprite, i_layoutData.ButtonPopSpriteName);
			}
			else 
			{
				gachaRunButton.PopSprite.gameObject.SetActive (false);
			}
		} 

		// WebViewを開くボタンがあれば使用
		if(i_layoutData.WebViewRunSettings != null && i_layoutData.WebViewRunSettings.Count > 0)
		{
			// Buttons and settings pair up by index and stop at the shorter list. With 3 buttons
			// and 2 settings, only the first two are updated and the third keeps what it had.
			for(int index = 0; index < webViewRunButtons.Count; ++index)
			{
				if(index >= i_layoutData.WebViewRunSettings.Count)
					break;

				webViewRunButtons[index].Apply(i_layoutData.WebViewRunSettings[index]);
			}
		}

		// COMFIRMダイアログ設定の更新
		string comfirmText = string.Format("「{0}」を行います。\nよろしいですか？", i_layoutData.Title);
		// The result handlers of the item and broodmare actors read ComfirmDialogSetting.Parent to
		// place their result list, and they only run when CanCast stays true and this setting is
		// kept.
		UIButtonActionComfirmDialog.ComfirmDialogSettings dialogSettings = new UIButtonActionComfirmDialog.ComfirmDialogSettings(gameObject, -200f, comfirmText);
		// All five actor values are overwritten on every Apply, so the actor always reflects the
		// latest layout data.
		VideoAdGachaRun runActor = gachaRunButton.Actor;
		runActor.CanCast = i_layoutData.CanCast;
		runActor.ComfirmDialogSetting = dialogSettings;
		runActor.GachaKey = i_layoutData.GachaKey;
		runActor.OnRequestRefresh = i_requestRefreshAction;
		runActor.OnRebranchScene = i_sceneRebranchAction;

		// The two checks run in this order, so the zero-count case wins. CanCast false with
		// LimitedCount 0 ends with the "残り回数がありません" text and a disabled button.
		if(!runActor.CanCast)
		{
			// 動画広告みてガシャ/アイテム入手の場合は表示を切り替える
			gachaRunButton.Text = "動画を見る";
			runActor.ComfirmDialogSetting = null;
		}

		// 使い切っていた場合はボタンを無効化
		if(i_layoutData.LimitedCount == 0)
		{
			gachaRunButton.Text = "残り回数がありません";
			runActor.ComfirmDialogSetting = null;
			gachaRunButton.IsEnabled = false;
		}
	}

	/// <summary>
	/// Run button that adds the inspector action type, an optional pop sprite and the
	/// VideoAdGachaRun actor that performs the cast.
	/// </summary>
	[Serializable]
	public class GachaRunButton : Button
	{
		// 実行アクションタイプ.
		public enum ActionType
		{
			None = 0,
			Stallion,		// 種馬
			Broodmare,		// 繁殖牝馬
			Item,			// アイテム
		}

		// ボタンアクションインタラクターと実行アクションタイプの紐付け.
		private Dictionary<ActionType, Type> actionInteractionTable = new Dictionary<ActionType, Type>()
		{
			{ ActionType.Stallion, typeof(VideoAdGachaRunStallion) },
			{ ActionType.Broodmare, typeof(VideoAdGachaRunBroodmare) },
			{ ActionType.Item, typeof(VideoAdGachaRunItem) },
		};

		/// <summary>
		/// Chosen in the inspector and exposed through RunActionType.
		/// </summary>
		[SerializeField]
		private ActionType actionType;

		/// <summary>
		/// インスペクター値としてつけるButtonActionのActionType.
		/// 直接Buttonインタラクターに指定できないのでここで指定.
		/// </summary>
		/// <value>The type of the run action.</value>
		public ActionType RunActionType
		{
			get
			{
				return actionType;
			}
		}

		// ボタン上に特別表示したいスプライト(無ければNull)
		[SerializeField]
		private UISprite pop;

		/// <summary>
		/// May be null; Apply checks for that before touching it.
		/// </summary>
		public UISprite PopSprite {
			get { return pop; }
		}

		// 実行できるボタンアサータ
		[SerializeField, HideInInspector]
		private VideoAdGachaRun actor;

		/// <summary>
		/// アサータを取得する
		/// </summary>
		/// <value>The actor.</value>
		public VideoAdGachaRun Actor
		{
			get { return actor; }
		}
	}

	/// <summary>
	/// Button whose actor opens a web view. Apply swaps in both the web view settings and the label
	/// text.
	/// </summary>
	[Serializable]
	public class WebViewRunButton : Button
	{
		// 実行できるボタンアサータ
		[SerializeField, HideInInspector]
		private UIButtonActionLaunchWebView actor;

		/// <summary>
		/// アサータを取得する
		/// </summary>
		/// <value>The actor.</value>
		public UIButtonActionLaunchWebView Actor
		{
			get { return actor; }
		}

		/// <summary>
		/// 渡された設定を適応する.
		/// </summary>
		/// <param name="i_settings">Settings.</param>
		public void Apply(Settings i_settings)
		{
			// Both values come from the Settings object. A Settings built without a title blanks
			// the label.
			Actor.WebViewSetting = i_settings.WebViewSettings;
			Text = i_settings.ButtonTitle;
		}

		/// <summary>
		/// ボタン設定用クラス.
		/// </summary>
		public class Settings
		{
			/// <summary>
			/// The title defaults to an empty string, which Apply writes straight into the label.
			/// </summary>
			public Settings(UIButtonActionLaunchWebView.WebViewSettings i_webViewSettings, string i_buttonTitle = "")
			{
				WebViewSettings = i_webViewSettings;
				ButtonTitle = i_buttonTitle;
			}

			public UIButtonActionLaunchWebView.WebViewSettings WebViewSettings { get; private set; }
			public string ButtonTitle { get; private set; }
		}
	}

	/// <summary>
	/// Common button wrapper. IsEnabled goes straight to the UIButton, so interaction must be
	/// assigned before use.
	/// </summary>
	[Serializable]
	public class Button
	{
		// ボタン本体.
		[SerializeField]
		protected GameObject buttonObject;

		// テキスト表示用のラベル
		[SerializeField]
		protected UILabel label;

		// インタラクター(取得用)
		[SerializeField, HideInInspector]
		protected UIButton interaction;

		// ボタンメッセンジャー(取得用)
		[SerializeField, HideInInspector]
		protected UIButtonMessage messenger;

		/// <summary>
		/// ボタンの有効状態.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool IsEnabled
		{
			get
			{
				return interaction.isEnabled;
			}
			set
			{
				interaction.isEnabled = value;
			}
		}

		/// <summary>
		/// ボタンに表示するテキストを設定する.
		/// </summary>
		/// <value>The text.</value>
		public string Text
		{ 
			// Write-only. Does nothing when no label is assigned; otherwise it also refreshes an
			// NGUILabelShadow on the label so the shadow text matches.
			set
			{
				if(label == null)
					return;
				label.text = value;
				var shadow = label.gameObject.GetComponent<NGUILabelShadow>();
				if(shadow != null)
				{
					shadow.UpdateShadowText();
				}
			}
		}
	}
}
