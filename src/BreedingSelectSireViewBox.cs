/*
 * Runs the pop-up box that lets the player pick one sire view type from a list of buttons.
 * StartBox either reuses a hidden instance under the parent or creates one from the prefab. It
 * then greys out the button for the current type and animates the box in. A pick or a close plays
 * a sound, and a pick also raises OnSelectEvent with the chosen type. Either way the box clears
 * its subscribers and hides, and once the hide animation ends it deactivates itself, which lets
 * the next StartBox call find it and reuse it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class BreedingSelectSireViewBox : UIDockWidget
{
	/// <summary>
	/// Pairs one button with the view type it selects; both values are set in the inspector.
	/// </summary>
	[Serializable]
	public class SelectButton
	{
		[SerializeField]
		private FrameSireParam.SireViewType viewType;

		[SerializeField]
		private UIButtonMessage buttonMessage;

		public FrameSireParam.SireViewType ViewType
		{
			get
			{
				return this.viewType;
			}
		}

		public UIButtonMessage ButtonMessage
		{
			get
			{
				return this.buttonMessage;
			}
		}
	}

	private Action<FrameSireParam.SireViewType> onSelectEvent;

	[SerializeField]
	private List<BreedingSelectSireViewBox.SelectButton> selectButtonList = new List<BreedingSelectSireViewBox.SelectButton>();

	[SerializeField]
	private UIButtonMessage closeButtonMessage;

	public event Action<FrameSireParam.SireViewType> OnSelectEvent
	{
		add
		{
			this.onSelectEvent += value;
		}
		remove
		{
			this.onSelectEvent -= value;
		}
	}

	// インスタンス生成
	public static BreedingSelectSireViewBox StartBox(GameObject parentObj, FrameSireParam.SireViewType i_currentViewType)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		GameObject gameObject = null;
		BreedingSelectSireViewBox breedingSelectSireViewBox = null;
		string text = "prefabs/Layout/Breeding/BreedingSelectSireViewBox";
		// Unity gives instantiated objects the prefab name plus "(Clone)", so this is the name an
		// earlier call's instance carries under the same parent.
		string text2 = Path.GetFileNameWithoutExtension(text) + "(Clone)";
		// Transform.Find also finds inactive children, so a box hidden by OnFinishedHideTransform
		// is found here and reactivated.
		Transform transform = parentObj.transform.Find(text2);
		if (transform != null)
		{
			transform.gameObject.SetActive(true);
			gameObject = transform.gameObject;
		}
		else
		{
			// Scale and the z offset of -200 are set only for a new instance; a reused box keeps
			// the values it already has.
			gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(text));
			gameObject.transform.parent = parentObj.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = new Vector3(0f, 0f, -200f);
		}
		breedingSelectSireViewBox = gameObject.GetComponent<BreedingSelectSireViewBox>();
		// The button for the current type is set to grey and every other button to white, so
		// colours left from the last opening are reset.
		breedingSelectSireViewBox.ApplySelectedButton(i_currentViewType);
		breedingSelectSireViewBox.Show(0.3f);
		return breedingSelectSireViewBox;
	}

	// 初期化処理
	protected override void Awake()
	{
		this.selectButtonList.ForEach(delegate(BreedingSelectSireViewBox.SelectButton x)
		{
			if (x.ButtonMessage == null)
			{
				return;
			}
			// Entries with no button are skipped. Each remaining button reports to the same
			// handler, which works out the view type from the button object it receives.
			UtilityNGUI.SetButtonMessageEvent(x.ButtonMessage, base.gameObject, new Action<GameObject>(this.OnPushButtonSelect).Method.Name, UIButtonMessage.Trigger.OnClick);
		});
		UtilityNGUI.SetButtonMessageEvent(this.closeButtonMessage, base.gameObject, new Action(this.OnPushClose).Method.Name, UIButtonMessage.Trigger.OnClick);
		// The base Awake runs after the handlers are wired.
		base.Awake();
	}

	// サブルーチン

	protected void ApplySelectedButton(FrameSireParam.SireViewType i_viewType)
	{
		this.selectButtonList.ForEach(delegate(BreedingSelectSireViewBox.SelectButton x)
		{
			if (x.ViewType == i_viewType)
			{
				NGUISupport.changeButtonColor(x.ButtonMessage.gameObject, Color.gray);
			}
			else
			{
				NGUISupport.changeButtonColor(x.ButtonMessage.gameObject, Color.white);
			}
		});
	}

	// クリック時の処理
	private void OnPushButtonSelect(GameObject i_target)
	{
		// The pressed object must be the button of one entry in the list, because its type is read
		// from the entry that Find returns.
		FrameSireParam.SireViewType viewType = this.selectButtonList.Find((BreedingSelectSireViewBox.SelectButton x) => x.ButtonMessage.gameObject == i_target).ViewType;
		if (this.onSelectEvent != null)
		{
			// Subscribers are notified before OnClose clears them; swapping these two steps would
			// drop the selection.
			this.onSelectEvent(viewType);
		}
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		this.OnClose();
	}

	private void OnPushClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1f);
		this.OnClose();
	}

	private void OnClose()
	{
		// The box is reused and each opening adds a new subscriber, so clearing here stops one
		// pick from reaching the handlers of earlier openings.
		this.onSelectEvent = null;
		base.Hide(0.1f);
	}

	protected override void OnFinishedHideTransform()
	{
		base.gameObject.SetActive(false);
	}
}
