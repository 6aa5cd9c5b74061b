using System;
using UnityEngine;

/// <summary>
/// クラブ掲示板とクラブチャットのどちらを開くか選ぶドック.
/// 選ばれたボタンのイベントを通知するだけで、自分の破棄は呼び出し側が行う.
/// 枠の外を押したときは何も選ばずに閉じる.
/// </summary>
public class ClubChatDock : MonoBehaviour
{
	[SerializeField]
	private GameObject bbsButtonObject = null;		// 掲示板ボタン
	[SerializeField]
	private GameObject chatButtonObject = null;		// チャットボタン
	[SerializeField]
	private GameObject closeButtonObject = null;	// 枠の外 (閉じる)

	private event Action onPushButtonBbsEvent;
	public event Action OnPushButtonBbsEvent
	{
		add { this.onPushButtonBbsEvent += value; }
		remove { this.onPushButtonBbsEvent -= value; }
	}

	private event Action onPushButtonChatEvent;
	public event Action OnPushButtonChatEvent
	{
		add { this.onPushButtonChatEvent += value; }
		remove { this.onPushButtonChatEvent -= value; }
	}

	private void Awake()
	{
		UtilityNGUI.SetButtonMessageEvent(this.bbsButtonObject, this.gameObject, this.OnPushButtonBbs);
		UtilityNGUI.SetButtonMessageEvent(this.chatButtonObject, this.gameObject, this.OnPushButtonChat);
		UtilityNGUI.SetButtonMessageEvent(this.closeButtonObject, this.gameObject, this.OnPushButtonClose);
	}

	private void OnPushButtonBbs()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		if (this.onPushButtonBbsEvent != null)
		{
			this.onPushButtonBbsEvent();
		}
	}

	private void OnPushButtonChat()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		if (this.onPushButtonChatEvent != null)
		{
			this.onPushButtonChatEvent();
		}
	}

	private void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1f);
		Destroy(this.gameObject);
	}
}
