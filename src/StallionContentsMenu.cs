/*
 * Stable content menu whose five buttons are wired in Awake. Each handler plays the OK sound, then
 * either opens a web page through webView.Launch or pushes a native scene with
 * changeSceneDisableWithPush. The list, recovery and soul-strengthening buttons open web pages;
 * awakening and decoration open scenes. The recovery button also carries a badge whose visibility
 * is copied from a DataManager flag.
 */
using UnityEngine;

/// <summary>
/// 厩舎コンテンツメニュー
/// </summary>
public class StallionContentsMenu : MonoBehaviour
{
	////////////////////////////////////////////////////////////////////////////////
	#region Serialize fields.

	/// <summary>
	/// 種牡馬一覧ボタン.
	/// </summary>
	[SerializeField]
	private UIButtonAction stallionListAction;

	/// <summary>
	/// 種付け回復ボタン.
	/// </summary>
	[SerializeField]
	private UIButtonAction stallionRecoverAction;

	/// <summary>
	/// 種牡馬覚醒ボタン.
	/// </summary>
	[SerializeField]
	private UIButtonAction stallionAwakeningAction;

	/// <summary>
	/// 種牡馬にんじんデコレーションボタン.
	/// </summary>
	[SerializeField]
	private UIButtonAction stallionDecorationAction;

	/// <summary>
	/// 優駿魂強化ボタン.
	/// </summary>
	[SerializeField]
	private UIButtonAction stallionSoulAction;

	/// <summary>
	/// 種付け回復ボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject recoverObject;

	#endregion	// Serialize fields.

	////////////////////////////////////////////////////////////////////////////////
	#region MonoBehaviour methods.

	/// <summary>
	/// インスタンス生成時処理.
	/// </summary>
	private void Awake()
	{
		// All five serialized button fields must be assigned in the prefab, since each is
		// dereferenced here without a check.
		this.stallionListAction.OnInteractionButtonEvent += this.OnPushEntranceStallionList;
		this.stallionRecoverAction.OnInteractionButtonEvent += this.OnPushEntranceStallionRecover;
		this.stallionAwakeningAction.OnInteractionButtonEvent += this.OnPushEntranceStallionAwakening;
		this.stallionDecorationAction.OnInteractionButtonEvent += this.OnPushEntranceStallionDecoration;
		// The badge flag below is copied once per instance, so this menu does not pick up a later
		// change to fusionNoticeIconFlg.
		this.stallionSoulAction.OnInteractionButtonEvent += this.OnPushEntranceStallionSoul;

		//フュージョン可能お知らせアイコンの表示判定をセットする
		this.recoverObject.GetComponent<UICaptionBadge>().ActivateCaption = SingletonMonoBehaviour<DataManager>.Instance.fusionNoticeIconFlg;
	}

	#endregion	// MonoBehaviour methods.

	////////////////////////////////////////////////////////////////////////////////
	#region Pushed methods.

	/// <summary>
	/// 種牡馬一覧ボタンを押したときの処理.
	/// </summary>
	/// <param name="i_target">ボタン.</param>
	private void OnPushEntranceStallionList(GameObject i_target)
	{
		// Handlers ignore i_target, because each button is bound to its own handler and the
		// argument isn't needed to tell them apart.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		webView.Launch("sceneWebView", "種牡馬", "horse/index", true, true, true);
	}

	/// <summary>
	/// 種付け回復ボタンを押したときの処理.
	/// </summary>
	/// <param name="i_target">ボタン.</param>
	private void OnPushEntranceStallionRecover(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		// The recovery button opens the fusion page, which matches the fusion notice badge set in
		// Awake.
		webView.Launch("sceneWebView", "種付回復", "fusion/index", true, true, true);
	}

	/// <summary>
	/// 種牡馬覚醒ボタンを押したときの処理.
	/// </summary>
	/// <param name="i_target">ボタン.</param>
	private void OnPushEntranceStallionAwakening(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		// Awakening and decoration are native scenes pushed while the current scene is disabled,
		// not web pages.
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneStallionAwakening", true, true, true);
	}

	/// <summary>
	/// 優駿魂強化ボタンを押したときの処理.
	/// </summary>
	/// <param name="i_target">ボタン.</param>
	private void OnPushEntranceStallionSoul(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		webView.Launch("sceneWebView", "優駿魂強化", "finehorsesoul/index", true, true, true);
	}

	/// <summary>
	/// 種牡馬のにんじんデコレーションボタンを押したときの処理.
	/// </summary>
	/// <param name="i_target">ボタン.</param>
	private void OnPushEntranceStallionDecoration(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneStallionDecoration", true, true, true);
	}

	#endregion	// Pushed methods.
}
