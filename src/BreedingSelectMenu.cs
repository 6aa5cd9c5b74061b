/*
 * Shows the sire list's menu bar and turns presses on its sort, view-select and view-switch
 * buttons into plain C# events for whoever subscribes, here the breeding select layer. It also
 * tracks which sire view type is current and keeps the switch button's label in step with it. The
 * switch button cycles the type in a fixed order, while ChangeSireViewType jumps straight to a
 * given type. Both paths update the label from the same dictionary, so a type can only become
 * current if it has an entry there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BreedingSelectMenu : MonoBehaviour
{
	[SerializeField]
	private UIButtonMessage sortButtonMessage;

	[SerializeField]
	private UIButtonMessage viewSelectButtonMessage;

	[SerializeField]
	private UIButtonMessage viewSwitchButtonMessage;

	[SerializeField]
	private UILabel viewButtonLabel;

	private Action onPushButtonSortEvent;

	private Action onPushButtonViewSelectEvent;

	private Action onPushButtonViewSwitchEvent;

	/// <summary>
	/// Button captions keyed by view type. ChangeSireViewType accepts only types that are keys
	/// here, and SwitchSireViewType must always land on one of them.
	/// </summary>
	private Dictionary<FrameSireParam.SireViewType, string> viewSwitchButtonTextDict = new Dictionary<FrameSireParam.SireViewType, string>
	{
		{
			FrameSireParam.SireViewType.STATUS,
			"種牡馬ステータス"
		},
		{
			FrameSireParam.SireViewType.SKILL,
			"因子・代重ね要素"
		},
		{
			FrameSireParam.SireViewType.INBREED,
			"インブリード・総血量"
		},
		{
			FrameSireParam.SireViewType.BREED_EFFECT,
			"発生する配合効果"
		},
		{
			FrameSireParam.SireViewType.ABILITY,
			"アビリティ"
		}
	};

	/// <summary>
	/// Starts at the enum's default value, and the label is not set until the first switch or
	/// change call.
	/// </summary>
	private FrameSireParam.SireViewType currentViewType;

	public event Action OnPushButtonSortEvent
	{
		add
		{
			this.onPushButtonSortEvent += value;
		}
		remove
		{
			this.onPushButtonSortEvent -= value;
		}
	}

	public event Action OnPushButtonViewSelectEvent
	{
		add
		{
			this.onPushButtonViewSelectEvent += value;
		}
		remove
		{
			this.onPushButtonViewSelectEvent -= value;
		}
	}

	public event Action OnPushButtonViewSwitchEvent
	{
		add
		{
			this.onPushButtonViewSwitchEvent += value;
		}
		remove
		{
			this.onPushButtonViewSwitchEvent -= value;
		}
	}

	public FrameSireParam.SireViewType CurrentViewType
	{
		get
		{
			return this.currentViewType;
		}
	}

	private void Awake()
	{
		// Each handler is passed by the name of a delegate's method rather than a literal string,
		// so the registered name follows the method if it is renamed.
		UtilityNGUI.SetButtonMessageEvent(this.sortButtonMessage, base.gameObject, new Action(this.OnPushButtonSort).Method.Name, UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(this.viewSelectButtonMessage, base.gameObject, new Action(this.OnPushButtonViewSelect).Method.Name, UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(this.viewSwitchButtonMessage, base.gameObject, new Action(this.OnPushButtonViewSwitch).Method.Name, UIButtonMessage.Trigger.OnClick);
	}

	// クリック時の処理
	private void OnPushButtonSort()
	{
		// Invoking a null delegate would throw, so a press with no subscriber does nothing.
		if (this.onPushButtonSortEvent == null)
		{
			return;
		}
		this.onPushButtonSortEvent();
	}

	private void OnPushButtonViewSelect()
	{
		if (this.onPushButtonViewSelectEvent == null)
		{
			return;
		}
		this.onPushButtonViewSelectEvent();
	}

	private void OnPushButtonViewSwitch()
	{
		if (this.onPushButtonViewSwitchEvent == null)
		{
			return;
		}
		this.onPushButtonViewSwitchEvent();
	}

	public FrameSireParam.SireViewType SwitchSireViewType()
	{
		// Steps to the next type by its integer value and wraps after five, so with values 0 to 4
		// the value 4 becomes (4 + 1) % 5 = 0. The enum's values and the dictionary's keys must
		// cover that same 0 to 4 range, or the lookup below finds no caption.
		this.currentViewType = (FrameSireParam.SireViewType)(((int)this.currentViewType + 1) % 5);
		this.viewButtonLabel.text = this.viewSwitchButtonTextDict[this.currentViewType];
		return this.currentViewType;
	}

	public void ChangeSireViewType(FrameSireParam.SireViewType i_viewType)
	{
		// A type with no caption is ignored, which leaves both the current type and the label
		// unchanged.
		if (this.viewSwitchButtonTextDict.ContainsKey(i_viewType))
		{
			this.currentViewType = i_viewType;
			this.viewButtonLabel.text = this.viewSwitchButtonTextDict[this.currentViewType];
		}
	}
}
