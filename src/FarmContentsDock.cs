using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牧場のメインコンテンツ (町・VS・イベント・クラブ) のドック.
/// 馬のステータス表示中は引っ込み、牧場表示に戻ると出てくる.
/// </summary>
public class FarmContentsDock : ContentsDock
{
	/// <summary>
	/// クラブの開放状態. 値はサーバの club_open_type.
	/// </summary>
	public enum CLUB_OPEN_TYPE
	{
		CLOSE = 0,		// 機能公開前
		DISABLE = 1,	// 開放条件を満たしていない
		OPEN = 2,		// 利用可能
	}

	private const string EFFECT_TAG_PICKUP_TOWN = "FarmContentsPickupTown";

	[SerializeField]
	private GameObject townButtonObject = null;			// 町ボタン
	[SerializeField]
	private GameObject vsButtonObject = null;			// VSボタン
	[SerializeField]
	private GameObject eventListButtonObject = null;	// イベント一覧ボタン
	[SerializeField]
	private GameObject clubButtonObject = null;			// クラブボタン
	[SerializeField]
	private UILabel vsLockLabel = null;					// VSボタンのロック表示
	[SerializeField]
	private UISprite vsEventSprite = null;				// VSボタンのイベント告知
	[SerializeField]
	private UILabel nextRaceLabel = null;				// 次の出走予定レース

	private bool unlockVS = true;
	private CLUB_OPEN_TYPE clubOpenType = CLUB_OPEN_TYPE.CLOSE;

	private event Action onPushButtonVSEnableEvent;
	private event Action onPushButtonVSDisableEvent;
	private event Action onPushButtonClubCloseEvent;
	private event Action onPushButtonClubDisableEvent;

	public event Action OnPushButtonVSEnableEvent
	{
		add { this.onPushButtonVSEnableEvent += value; }
		remove { this.onPushButtonVSEnableEvent -= value; }
	}
	public event Action OnPushButtonVSDisableEvent
	{
		add { this.onPushButtonVSDisableEvent += value; }
		remove { this.onPushButtonVSDisableEvent -= value; }
	}
	public event Action OnPushButtonClubCloseEvent
	{
		add { this.onPushButtonClubCloseEvent += value; }
		remove { this.onPushButtonClubCloseEvent -= value; }
	}
	public event Action OnPushButtonClubDisableEvent
	{
		add { this.onPushButtonClubDisableEvent += value; }
		remove { this.onPushButtonClubDisableEvent -= value; }
	}

	public int VSNotificationCount
	{
		set { this.ApplyBadge(this.vsButtonObject, value); }
	}

	public int EventlistNotificationCount
	{
		set { this.ApplyBadge(this.eventListButtonObject, value); }
	}

	public int TownNotificationCount
	{
		set { this.ApplyBadge(this.townButtonObject, value); }
	}

	/// <summary>
	/// 0 はキャンペーン無し. それ以外はロック解除済みのときだけ告知を出す.
	/// </summary>
	public int CaptionTypeVS
	{
		set
		{
			if (this.vsEventSprite == null)
			{
				return;
			}
			this.vsEventSprite.gameObject.SetActivateSafety(value != 0 && this.unlockVS);
		}
	}

	public bool UnlockVS
	{
		set
		{
			this.unlockVS = value;
			if (this.vsLockLabel != null)
			{
				this.vsLockLabel.gameObject.SetActivateSafety(!value);
			}
			this.ChangeButtonColor(this.vsButtonObject, value);
		}
	}

	public CLUB_OPEN_TYPE ClubOpenType
	{
		set
		{
			this.clubOpenType = value;
			this.ChangeButtonColor(this.clubButtonObject, value == CLUB_OPEN_TYPE.OPEN);
		}
	}

	/// <summary>
	/// ドック内のボタンのあたり判定をまとめて切り替える.
	/// </summary>
	public bool EnableCollisions
	{
		set
		{
			List<BoxCollider> colliders = UtilityFunction.findInChildren<BoxCollider>(this.gameObject, true);
			if (colliders == null)
			{
				return;
			}
			colliders.ForEach(x => { x.enabled = value; });
		}
	}

	protected override void Awake()
	{
		base.Awake();

		SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.WAVE, EFFECT_TAG_PICKUP_TOWN);

		UtilityNGUI.SetButtonMessageEvent(this.townButtonObject, this.gameObject, this.OnPushButtonTown);
		UtilityNGUI.SetButtonMessageEvent(this.vsButtonObject, this.gameObject, this.OnPushButtonVS);
		UtilityNGUI.SetButtonMessageEvent(this.eventListButtonObject, this.gameObject, this.OnPushButtonEventList);
		UtilityNGUI.SetButtonMessageEvent(this.clubButtonObject, this.gameObject, this.OnPushButtonClub);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.delete(EFFECT_TAG_PICKUP_TOWN);
		}
	}

	/// <summary>
	/// 牧場表示に戻った時. ドックを出す.
	/// </summary>
	public void SwitchContentsHouseStatusToMain()
	{
		this.Show();
	}

	/// <summary>
	/// 馬のステータス表示になった時. ドックを引っ込める.
	/// </summary>
	public void SwitchContentsMainToHouseStatus()
	{
		this.Hide();
	}

	public void UpdateNextRace(LayerFarmStableStatus.VSRaceEntryState i_state, string i_timeText, string i_nameText)
	{
		if (this.nextRaceLabel == null)
		{
			return;
		}
		this.nextRaceLabel.text = i_timeText + "  " + i_nameText;
	}

	/// <summary>
	/// 町ボタンを目立たせる.
	/// </summary>
	public void PlayPickupEffectTown()
	{
		var effectLocalPosition = new Vector3(0f, 0f, -20f);
		var startLocalScale = new Vector3(4f, 4f, 1f);
		var goalLocalScale = new Vector3(8f, 8f, 1f);
		SingletonMonoBehaviour<EffectManager>.Instance.playEffect(EFFECT_TAG_PICKUP_TOWN, EffectManager.MODE.LOOP, this.townButtonObject.transform, effectLocalPosition, startLocalScale, goalLocalScale, 0.2f);
	}

	private void OnPushButtonTown()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		SingletonMonoBehaviour<EffectManager>.Instance.stopEffect(EFFECT_TAG_PICKUP_TOWN);
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneTown", true, true);
	}

	private void OnPushButtonVS()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		Action handler = this.unlockVS ? this.onPushButtonVSEnableEvent : this.onPushButtonVSDisableEvent;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnPushButtonEventList()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		webView.Launch("sceneWebView", "イベント", "event/index", true, true, false);
	}

	private void OnPushButtonClub()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		switch (this.clubOpenType)
		{
		case CLUB_OPEN_TYPE.OPEN:
			SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneClub", true, true);
			break;
		case CLUB_OPEN_TYPE.DISABLE:
			if (this.onPushButtonClubDisableEvent != null)
			{
				this.onPushButtonClubDisableEvent();
			}
			break;
		default:
			if (this.onPushButtonClubCloseEvent != null)
			{
				this.onPushButtonClubCloseEvent();
			}
			break;
		}
	}

	private void ApplyBadge(GameObject i_buttonObject, int i_count)
	{
		if (i_buttonObject == null)
		{
			return;
		}
		UIBadge badge = i_buttonObject.GetComponent<UIBadge>();
		if (badge != null)
		{
			badge.Apply(i_count);
		}
	}

	/// <summary>
	/// 使えないボタンは灰色. ロック中も押せるが、押すと案内が出る.
	/// </summary>
	private void ChangeButtonColor(GameObject i_buttonObject, bool i_enable)
	{
		if (i_buttonObject == null)
		{
			return;
		}
		UIButton button = i_buttonObject.GetComponent<UIButton>();
		if (button == null)
		{
			return;
		}
		button.defaultColor = button.hover = i_enable ? new Color(1f, 1f, 1f) : new Color(0.5f, 0.5f, 0.5f);
		button.UpdateColor(true, false);
	}
}
