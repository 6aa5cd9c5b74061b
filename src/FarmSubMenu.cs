/*
 * Opens a footer sub menu by growing its panel from zero height, and closes it by shrinking the
 * panel, then raising OnCloseEvent and destroying itself. The badge and caption setters pass
 * values to their serialized widgets and do nothing when a widget is not assigned. Close uses
 * isClosing so that a second call during the shrink tween does nothing. Without a panel, closing
 * finishes at once.
 */
using System;
using UnityEngine;

/// <summary>
/// 牧場フッターから開くサブメニュー.
/// 閉じる時は縮む演出の後に自分を破棄し、OnCloseEvent を通知する.
/// </summary>
public class FarmSubMenu : MonoBehaviour
{
	private const float OPEN_TIME = 0.1f;		// 開く演出の時間
	private const float CLOSE_TIME = 0.15f;		// 閉じる演出の時間

	[SerializeField]
	private GameObject panel = null;						// 開閉するパネル
	[SerializeField]
	private UIBadge informationBadge = null;				// お知らせボタンのバッジ
	[SerializeField]
	private UIBadge ownerBadge = null;						// オーナーボタンのバッジ
	[SerializeField]
	private UIBadge friendBadge = null;						// フレンドボタンのバッジ
	[SerializeField]
	private UICaptionBadge jamCaptionBadge = null;			// 攻略ボタンのキャプション

	/// <summary>
	/// Set once by Close and never cleared, because the object is destroyed when closing ends.
	/// </summary>
	private bool isClosing = false;

	private event Action onCloseEvent;
	public event Action OnCloseEvent
	{
		add { this.onCloseEvent += value; }
		remove { this.onCloseEvent -= value; }
	}

	private void Start()
	{
		if (this.panel != null)
		{
			this.panel.transform.localScale = new Vector3(1f, 0f, 1f);
			TweenScale.Begin(this.panel, OPEN_TIME, Vector3.one);
		}
	}

	public void ApplyInformationBadge(int i_count)
	{
		this.ApplyBadge(this.informationBadge, i_count);
	}

	public void ApplyOwnerBadge(int i_count)
	{
		this.ApplyBadge(this.ownerBadge, i_count);
	}

	public void ApplyFrienBadge(int i_count)
	{
		this.ApplyBadge(this.friendBadge, i_count);
	}

	public void ApplyJamCaption(bool i_enable)
	{
		if (this.jamCaptionBadge == null)
		{
			return;
		}
		this.jamCaptionBadge.ActivateCaption = i_enable;
	}

	/// <summary>
	/// 閉じる. 閉じている途中なら何もしない.
	/// </summary>
	public void Close()
	{
		if (this.isClosing)
		{
			return;
		}
		this.isClosing = true;

		if (this.panel == null)
		{
			this.Finish();
			return;
		}
		TweenScale tween = TweenScale.Begin(this.panel, CLOSE_TIME, new Vector3(1f, 0f, 1f));
		// When the tween ends it calls OnCloseTweenFinished on this object by name, and that calls
		// Finish.
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "OnCloseTweenFinished";
	}

	private void OnCloseTweenFinished(TweenScale i_tween)
	{
		this.Finish();
	}

	private void Finish()
	{
		// Subscribers are notified before Destroy, while the object still exists.
		if (this.onCloseEvent != null)
		{
			this.onCloseEvent();
		}
		Destroy(this.gameObject);
	}

	private void ApplyBadge(UIBadge i_badge, int i_count)
	{
		if (i_badge == null)
		{
			return;
		}
		i_badge.Apply(i_count);
	}
}
