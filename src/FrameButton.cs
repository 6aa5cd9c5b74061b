/*
 * Scroll-list frame holding a list of buttons. It reports which button was clicked by its list
 * index and lets callers show, hide, enable or disable buttons by that index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrameButton : UIScrollItem
{
    [SerializeField]
    List<UIButton> buttonList = new List<UIButton>();

    event Action<GameObject, int> pushButtonHandler = null;

    public event Action<GameObject, int> OnPushButtonEvent
    {
        add { pushButtonHandler += value; }
        remove { pushButtonHandler -= value; }
    }

    protected override void Start()
    {
        base.Start();
        // Every listed button sends its clicks, by name, to OnPushButton on this object.
        foreach (var button in this.buttonList)
        {
            button.gameObject.SetButtonMessageEvent(this.gameObject, "OnPushButton", UIButtonMessage.Trigger.OnClick);
        }
    }

    void OnPushButton(GameObject i_target)
    {
        if (this.pushButtonHandler == null)
        {
            return;
        }
        
        // The index is the button's position in buttonList. Clicks from objects not in the list,
        // or with no subscribers, are dropped.
        int index = this.buttonList.IndexOf(i_target.GetComponent<UIButton>());
        if (index < 0)
        {
            return;
        }

        this.pushButtonHandler(i_target, index);
    }

    public void EnableButton(int i_index, bool i_enable)
    {
        // Out-of-range indices are ignored here and in ActivateButton, and the "All" and combined
        // helpers rely on that.
        if (i_index < 0 || i_index >= this.buttonList.Count)
        {
            return;
        }
        this.buttonList[i_index].isEnabled = i_enable;
    }

    public void EnableAllButton(bool i_enable)
    {
        for (int i = 0; i < this.buttonList.Count; i++)
        {
            this.EnableButton(i, i_enable);
        }
    }

    public void ActivateButton(int i_index, bool i_activate)
    {
        if (i_index < 0 || i_index >= this.buttonList.Count)
        {
            return;
        }
        this.buttonList[i_index].gameObject.SetActive(i_activate);
    }

    public void ActivateAllButton(bool i_activate)
    {
        for (int i = 0; i < this.buttonList.Count; i++)
        {
            this.ActivateButton(i, i_activate);
        }
    }

    /// <summary>
    /// Hides every button, then shows and enables only the given one; with an invalid index, all
    /// stay hidden.
    /// </summary>
    public void ActivateButtonOnly(int i_index)
    {
        this.ActivateAllButton(false);
        this.ActivateButton(i_index, true);
        this.EnableButton(i_index, true);
    }

    public void ActivateEnableButton(int i_index, bool i_activate, bool i_enable)
    {
        this.ActivateButton(i_index, i_activate);
        this.EnableButton(i_index, i_enable);
    }
}
