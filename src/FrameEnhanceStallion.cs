/*
 * Drives one horse row: labels for the current and next enhancement level, a material manager,
 * background and separator sizing, and information, select and disallowed buttons. Start wires
 * each button that is present to a handler on this object by method name and finds the select
 * button's label. Pressing select or disallowed forwards the pressed object to subscribers added
 * through the two events. The information button opens a web view whose URL is built from
 * InfoButtonUrl and the horse id held by the required HorseStatusVisualizer.
 */
using UnityEngine;
using System;

/// <summary>
/// 競走馬単体のフレームの強化用親クラス.
/// </summary>
[RequireComponent(typeof(HorseStatusVisualizer))]
public class FrameEnhanceStallion : UIScrollItem 
{
	#region SerializeField variable

	/// <summary>
	/// 強化素材管理クラス.
	/// </summary>
	[SerializeField]
	private FrameEnhanceMaterialManager enhanceMaterialManager;

	/// <summary>
	/// 強化後のレベルのラベル.
	/// </summary>
	[SerializeField]
	private UILabel enhanceCurrentLevelLabel;

	/// <summary>
	/// 強化先のレベルのラベル.
	/// </summary>
	[SerializeField]
	private UILabel enhanceTransitionLabel;

	/// <summary>
	/// 情報ボタン.
	/// </summary>
	[SerializeField]
	private UIButton informationButton;

	/// <summary>
	/// 選択ボタン.
	/// </summary>
	[SerializeField]
	private UIButton selectButton;

	/// <summary>
	/// 選択不可ボタン.
	/// </summary>
	[SerializeField]
	private UIButton disAllowButton;

	/// <summary>
	/// 背景オブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject backgroundObj;

	/// <summary>
	/// Separator whose local y position SetSepareterLocalPositionY sets.
	/// </summary>
	[SerializeField]
	private GameObject separeterObj;

	#endregion SerializeField variable

	/// <summary>
	/// 情報ボタンのURL.
	/// </summary>
	private string infoButtonUrl = "horse/card";

	#region member variable

	/// <summary>
	/// 選択ボタンを押した時のイベントをハンドルするアクション.
	/// </summary>
	protected Action<GameObject> onPushSelectButtonEventHandler;

	/// <summary>
	/// 選択不可ボタンを押した時のイベントをハンドルするアクション.
	/// </summary>
	protected Action<GameObject> onPushDisAllowButtonEventHandler;

	/// <summary>
	/// 選択ボタンのラベル.
	/// 親子関係から探さないと取れないので上に存在するボタンから.
	/// </summary>
	protected UILabel selectButtonLabel;

	/// <summary>
	/// 現在最大まで強化されている馬かどうか.
	/// </summary>
	protected bool isMaxEnhanced = false;

	/// <summary>
	/// 選択ボタンを押せるかどうか.
	/// </summary>
	protected bool allowSelectButton = true;
	#endregion

	#region property

	/// <summary>
	/// 情報ボタンのURL.
	/// </summary>
	public string InfoButtonUrl
	{
		set { infoButtonUrl = value; }
		get { return infoButtonUrl; }
	}

	/// <summary>
	/// 強化素材管理クラス.
	/// </summary>
	public FrameEnhanceMaterialManager EnhanceMaterialManager {
		get {
			return enhanceMaterialManager;
		}
	}

	/// <summary>
	/// ビジュアライザを取得する.
	/// </summary>
	public HorseStatusVisualizer StatusVisualizer {
		get {
			// Looked up on each access; RequireComponent keeps this component on the object.
			return gameObject.GetComponent<HorseStatusVisualizer>();
		}
	}

	/// <summary>
	/// 選択ボタンを押した時のイベントをハンドルするアクションを設定する.
	/// </summary>
	public event Action<GameObject> OnPushSelectButtonEvent {
		// Handlers are combined into the protected delegate that OnPushSelectButton invokes.
		add {
			onPushSelectButtonEventHandler += value;
		}
		remove {
			onPushSelectButtonEventHandler -= value;
		}
	}

	/// <summary>
	/// 禁止された時のイベントをハンドルするアクションを設定する.
	/// </summary>
	public event Action<GameObject> OnPushDisAllowButtonEvent {
		add {
			onPushDisAllowButtonEventHandler += value;
		}
		remove {
			onPushDisAllowButtonEventHandler -= value;
		}
	}

	/// <summary>
	/// 選択ボタンの表示名.
	/// </summary>
	public string SelectLabelText {
		set {
			// The label is found in Start, so text set before Start has run is dropped.
			if(selectButtonLabel == null)
				return;

			selectButtonLabel.text = value;
		}
	}

	/// <summary>
	/// 現在最大まで強化されている馬かどうか.
	/// </summary>
	public bool IsMaxEnhanced {
		set
		{
			isMaxEnhanced = value;
			// Setting true overwrites the transition label with the max text. Setting false leaves
			// the label as it was.
			if (isMaxEnhanced)
				ChangeToEnhanceTransitionMaxText ();
		}
		get { return isMaxEnhanced; }
	}

	/// <summary>
	/// 選択ボタンかSELECT不可ボタンのどちらを表示させるかの選択.
	/// </summary>
	public bool AllowSelectButton
	{
		set
		{
			// Exactly one of the select and disallowed buttons is made active.
			if (value)
			{
				GameObjectExtension.SetActivateSafety(selectButton.gameObject, true);
				GameObjectExtension.SetActivateSafety(disAllowButton.gameObject, false);
			}
			else
			{
				GameObjectExtension.SetActivateSafety(selectButton.gameObject, false);
				GameObjectExtension.SetActivateSafety(disAllowButton.gameObject, true);
			}
		}
	}

	/// <summary>
	/// 選択ボタンの有効化と無効化.
	/// </summary>
	public bool EnableSelectButton
	{
		set
		{
			if (selectButton == null)
				return;

			// Changes whether the select button responds, separate from which button is visible.
			selectButton.isEnabled = value;
		}
	}

	#endregion

	#region MonoBehaiviour methods

	/// <summary>
	/// 開始時に動く.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		IgnoreScreenOut = false;

		// 情報.
		if (informationButton != null) {
			UtilityNGUI.SetButtonMessageEvent(
				informationButton.gameObject,
				base.gameObject,
				"OnPushInformationButton",
				UIButtonMessage.Trigger.OnClick
				);
		}
		
		// 選択.
		if (selectButton != null) {
			UtilityNGUI.SetButtonMessageEvent(
				selectButton.gameObject,
				base.gameObject,
				"OnPushSelectButton",
				UIButtonMessage.Trigger.OnClick
				);

			// The label is a child named "Label" under the select button. SelectLabelText has an
			// effect only after this runs.
			selectButtonLabel = UtilityFunction.findChildComponent<UILabel>(selectButton.transform, "Label");
		}

		// SELECT不可.
		if (disAllowButton != null) {
			UtilityNGUI.SetButtonMessageEvent(
				disAllowButton.gameObject,
				base.gameObject,
				"OnPushDisAllowButton",
				UIButtonMessage.Trigger.OnClick
				);
		}
	}
		
	#endregion

	#region UIEvent

	/// <summary>
	/// 情報ボタンのイベントハンドラ.
	/// </summary>
	/// <param name="i_target">ターゲット.</param>
	protected virtual void OnPushInformationButton(GameObject i_target) {
		// Example: horse id 12 with the default URL gives "horse/card?horse_id=12&info_flag=1".
		string url = this.infoButtonUrl + 
							"?horse_id=" + 
							StatusVisualizer.Status.horseId.ToString() +
							"&info_flag=1";
		GameObject instance = webView.Launch(
			"sceneMiniWebView" ,
			"情報" ,
			url ,
			true ,
			true ,
			false
		);
		// When the web view opens, it is placed at local z -200.
		if( instance != null )
			instance.transform.SetLocalPositionZ( -200 );
	}

	/// <summary>
	/// 選択ボタンのイベントハンドラ.
	/// </summary>
	/// <param name="i_target">ターゲット.</param>
	protected virtual void OnPushSelectButton(GameObject i_target) {
		if (onPushSelectButtonEventHandler != null) {
			// Nothing is raised when no handler is subscribed.
			onPushSelectButtonEventHandler(i_target);
		}
	}

	/// <summary>
	/// SELECT不可ボタンのイベントハンドラ.
	/// </summary>
	/// <param name="i_target">ターゲット.</param>
	protected virtual void OnPushDisAllowButton(GameObject i_target) {
		if (onPushDisAllowButtonEventHandler != null) {
			onPushDisAllowButtonEventHandler(i_target);
		}
	}

	#endregion

	#region UIFunction

	/// <summary>
	/// 強化後ラベルの値を設定する.
	/// </summary>
	/// <param name="i_enhanceAfter">数値の前後に-が付いている数値. (ex)-3-, -15-. 数値が無い場合は引数で空を</param>
	public void SetEnhanceTransition(string i_enhanceAfter)
	{
		if (enhanceTransitionLabel == null)
			return;

		// An empty string clears the label. Any other value gets an arrow prefix and is wrapped in
		// NGUI colour tags, so "-3-" shows as "⇒ [FF0000]-3-[-]".
		if (i_enhanceAfter == string.Empty)
		{
			enhanceTransitionLabel.text = i_enhanceAfter;
		}
		else 
		{
			enhanceTransitionLabel.text = "⇒ [FF0000]" + i_enhanceAfter + "[-]";
		}
	}

	/// <summary>
	/// エンハンス値を最大値に変更する.
	/// </summary>
	public void ChangeToEnhanceTransitionMaxText()
	{
		if (enhanceTransitionLabel == null)
			return;

		// Also called by IsMaxEnhanced and replaces any transition text set earlier.
		enhanceTransitionLabel.text = "([FF0000]最大[-])";
	}

	/// <summary>
	/// 強化後ラベルの値を設定する.
	/// </summary>
	/// <param name="i_enhanceCurrentLevel">1から強化値が入る</param>
	public void SetCurrentEnhanceLevel(string i_enhanceCurrentLevel)
	{
		if (enhanceCurrentLevelLabel == null)
			return;

		enhanceCurrentLevelLabel.text = i_enhanceCurrentLevel;
	}

	/// <summary>
	/// 背景オブジェクトの高さを設定する.
	/// </summary>
	/// <param name="i_height">設定する高さ</param>
	public void SetBackgroundHeight(float i_height)
	{
		if (backgroundObj == null)
			return;

		// The height is applied as the background's y scale.
		backgroundObj.transform.SetScaleY(i_height);
	}

	/// <summary>
	/// 仕切りオブジェクトの高さを決める.
	/// </summary>
	/// <param name="i_localPositionY">高さ</param>
	public void SetSepareterLocalPositionY(float i_localPositionY)
	{
		if (separeterObj == null)
			return;

		separeterObj.transform.SetLocalPositionY(i_localPositionY);
	}
	#endregion //UIFunction
}
