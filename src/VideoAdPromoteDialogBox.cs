using System;
using UnityEngine;

/// <summary>
/// VideoAdGacha用のTIPダイアログ.
/// </summary>
public class VideoAdPromoteDialogBox : NoticeDialogBox
{
	// 動画広告へ移行するシーンボタンアサータ.
	[SerializeField]
	private UIButtonAction switchVideoAdSceneButtonAction;

	// 動画広告へ移行するシーンボタンを押した時のイベント.
	private Action onSwitchVideoAdSceneEvent;

	#region NoticeDialogBoxMethod

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// 動画広告へ移行するシーンボタンのイベント登録
		switchVideoAdSceneButtonAction.OnInteractionButtonEvent += OnInteractionButtonSwitchVideoAdScene;
	}

	/// <summary>
	/// 動画広告へ移行するボタンを押した時のイベント
	/// </summary>
	/// <param name="i_target">I target.</param>
	private void OnInteractionButtonSwitchVideoAdScene(GameObject i_target)
	{
		// 引数はボタンを持たせているゲームオブジェクトで渡されます.
		// この実装では引数は参照しません.
		OnPushButtonClose(closeButtonAction.gameObject);

		// 閉じる時のイベントに入れる議題.
		onSwitchVideoAdSceneEvent = delegate 
		{
			// 画面移行
			VideoAdGachaBrancher.Branch();
		};
	}

	/// <summary>
	/// ダイアログを終了させる時のコールバック
	/// </summary>
	protected override void ExecuteFinishedCallbackMethod()
	{
		base.ExecuteFinishedCallbackMethod();
		// A plain close leaves this null, so no ad switch takes place.
		if(onSwitchVideoAdSceneEvent != null)
		{
			onSwitchVideoAdSceneEvent();
		}
	}

	#endregion
}
