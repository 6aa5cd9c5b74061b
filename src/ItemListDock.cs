/*
 * Callers fill the dock through Title and AddItem and subscribe to OnCloseEvent; the close button,
 * hooked up in Awake, is the only path that tears the dock down.
 */
using System;
using UnityEngine;

/// <summary>
/// アイテム出現リストのドック.
/// タイトルと、スクロールする項目一覧と、閉じるボタンを持つ. 閉じると OnCloseEvent を通知して自分を破棄する.
/// </summary>
public class ItemListDock : MonoBehaviour
{
	[SerializeField]
	private UILabel titleLabel = null;				// タイトル
	[SerializeField]
	private UIScrollView scrollView = null;			// 項目一覧
	[SerializeField]
	private GameObject closeButtonObject = null;	// 閉じるボタン

	private event Action onCloseEvent;
	public event Action OnCloseEvent
	{
		add { this.onCloseEvent += value; }
		remove { this.onCloseEvent -= value; }
	}

	public string Title
	{
		set
		{
			// With no label assigned, setting Title is ignored rather than failing.
			if (this.titleLabel == null)
			{
				return;
			}
			this.titleLabel.text = value;
		}
	}

	private void Awake()
	{
		UtilityNGUI.SetButtonMessageEvent(this.closeButtonObject, this.gameObject, this.OnPushButtonClose);
	}

	/// <summary>
	/// 項目を一覧の末尾に追加する.
	/// </summary>
	public void AddItem(GameObject i_itemObject)
	{
		this.scrollView.AddItem(i_itemObject, true);
	}

	private void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE);
		// Subscribers run before Destroy, so the dock's object still exists while they handle the
		// close.
		if (this.onCloseEvent != null)
		{
			this.onCloseEvent();
		}
		Destroy(this.gameObject);
	}
}
