using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The backlog of a talk: keeps every line said (speaker and text) and shows them all, oldest
/// first, when opened; the close button raises OnCloseEvent, and the owner hides the view.
/// </summary>
public class UIBackLogView : MonoBehaviour
{
	/// <summary>ログ表示ラベル</summary>
	[SerializeField]
	private UILabel logLabel = null;

	/// <summary>閉じるボタン</summary>
	[SerializeField]
	private UIButtonMessage closeButtonMessage = null;

	private List<string> logList = new List<string>();

	/// <summary>閉じるボタンが押された時</summary>
	public event Action OnCloseEvent;

	private void Awake()
	{
		if (this.closeButtonMessage != null)
		{
			UtilityNGUI.SetButtonMessageEvent(this.closeButtonMessage.gameObject, this.gameObject, this.OnPushCloseButton, UIButtonMessage.Trigger.OnClick);
		}
	}

	/// <summary>
	/// ログを追加する
	/// </summary>
	/// <param name="i_name">話者名</param>
	/// <param name="i_text">台詞</param>
	public void AddLog(string i_name, string i_text)
	{
		this.logList.Add(string.IsNullOrEmpty(i_name) ? i_text : i_name + "\n" + i_text);
	}

	/// <summary>
	/// バックログを表示する
	/// </summary>
	public void ShowBackLog()
	{
		this.gameObject.SetActive(true);
		UtilityNGUI.SetTextToUILabel(this.logLabel, string.Join("\n\n", this.logList.ToArray()));
	}

	private void OnPushCloseButton()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);
		if (this.OnCloseEvent != null)
		{
			this.OnCloseEvent();
		}
	}
}
