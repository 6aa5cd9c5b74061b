/*
 * Tracks a 1-based current page and a page count. The count comes from an item total and
 * pageInLimit. Both are shown as "current/max" in pageLabel, and the first/back and next/last
 * button pairs are enabled only when moving that way is possible. Refresh recomputes the count
 * from a new total and clamps the current page into range. The four push handlers move the page,
 * fix up the buttons and raise the matching event with the new page number. Awake starts both
 * values at 1, and OnDestroy drops every subscriber.
 */
#region

using System;
using System.Linq;
using UnityEngine;

#endregion

/// <summary>
/// ページャー
/// </summary>
public class UIPager : UIScrollItem
{
    [SerializeField]
    private UIButton buttonToFirst;

    [SerializeField]
    private UIButton buttonToLast;

    [SerializeField]
    private UIButton buttonToBack;

    [SerializeField]
    private UIButton buttonToNext;

    [SerializeField]
    private UILabel pageLabel;

    [SerializeField]
    protected int pageInLimit = 20;

    private int currentPageIndex;

    private int maxPageIndex;

    public int PageInLimit
    {
        get
        {
            return pageInLimit;
        }
    }

    public int CurrentPageIndex
    {
        get
        {
            // Reads as at least 1, even if currentPageIndex ever holds 0 or less.
            return Mathf.Max(currentPageIndex, 1);
        }
    }

    public int MaxPagerIndex
    {
        get
        {
            return maxPageIndex;
        }
    }

    /// <summary>
    /// Subscribers live in this private field and the public event below only forwards add and
    /// remove, which lets OnDestroy clear the list by setting it to null.
    /// </summary>
    private event Action<int> onPushButtonToFirstEventHandler;

    public event Action<int> OnPushButtonToFirstEvent
    {
        add
        {
            onPushButtonToFirstEventHandler += value;
        }
        remove
        {
            onPushButtonToFirstEventHandler -= value;
        }
    }

    private event Action<int> onPushButtonToLastEventHandler;

    public event Action<int> OnPushButtonToLastEvent
    {
        add
        {
            onPushButtonToLastEventHandler += value;
        }
        remove
        {
            onPushButtonToLastEventHandler -= value;
        }
    }

    private event Action<int> onPushButtonToBackEventHandler;

    public event Action<int> OnPushButtonToBackEvent
    {
        add
        {
            onPushButtonToBackEventHandler += value;
        }
        remove
        {
            onPushButtonToBackEventHandler -= value;
        }
    }

    private event Action<int> onPushButtonToNextEventHandler;

    public event Action<int> OnPushButtonToNextEvent
    {
        add
        {
            onPushButtonToNextEventHandler += value;
        }
        remove
        {
            onPushButtonToNextEventHandler -= value;
        }
    }

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();
        currentPageIndex = maxPageIndex = 1;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.onPushButtonToFirstEventHandler = null;
        this.onPushButtonToLastEventHandler = null;
        this.onPushButtonToBackEventHandler = null;
        this.onPushButtonToNextEventHandler = null;
    }

    #endregion

    public void Refresh(int i_itemTotal, bool i_resetToFirstPage = true)
    {
        if (i_resetToFirstPage)
        {
            currentPageIndex = 1;
        }

        // The page count is floor(total / limit) + 1, made one less when the total fills pages
        // exactly. For example, 45 items at 20 per page gives 2 + 1 = 3, 40 gives 3 - 1 = 2, and 0
        // gives 1 because zero is excluded from the decrement.
        maxPageIndex = (int)Mathf.Floor((float)i_itemTotal / pageInLimit) + 1;

        if (i_itemTotal != 0 && (i_itemTotal % pageInLimit) == 0)
        {
            maxPageIndex--;
        }

        // Clamping to the last page runs before the lower clamp, so with a single page both button
        // pairs end up disabled and the page is 1.
        if (maxPageIndex <= currentPageIndex)
        {
            this.ActivateButtonNextAndLast(false);
            currentPageIndex = maxPageIndex;
        }
        else
        {
            this.ActivateButtonNextAndLast(true);
        }

        if (currentPageIndex <= 1)
        {
            this.ActivateButtonBackAndFirst(false);
            currentPageIndex = 1;
        }
        else
        {
            this.ActivateButtonBackAndFirst(true);
        }

        this.UpdatePageLabel(currentPageIndex);
    }

    private void UpdatePageLabel(int i_currentIndex)
    {
        pageLabel.text = i_currentIndex + "/" + maxPageIndex;
    }

    #region Callback(From UI)

    private void OnPushButtonToFirst()
    {
        this.ActivateButtonBackAndFirst(false);
        this.ActivateButtonNextAndLast(true);
        // The assignment inside the argument sets the page and shows it in one step.
        this.UpdatePageLabel(currentPageIndex = 1);

        if (onPushButtonToFirstEventHandler != null)
        {
            this.onPushButtonToFirstEventHandler(currentPageIndex);
        }
    }

    private void OnPushButtonToLast()
    {
        this.ActivateButtonBackAndFirst(true);
        this.ActivateButtonNextAndLast(false);
        this.UpdatePageLabel(currentPageIndex = maxPageIndex);

        if (onPushButtonToLastEventHandler != null)
        {
            this.onPushButtonToLastEventHandler(currentPageIndex);
        }
    }

    private void OnPushButtonToBack()
    {
        // The decrement has no lower bound of its own. It relies on Back being disabled at page 1,
        // which Refresh and the other handlers maintain.
        this.UpdatePageLabel(--currentPageIndex);

        if (currentPageIndex <= 1)
        {
            this.ActivateButtonBackAndFirst(false);
        }

        if (currentPageIndex < maxPageIndex)
        {
            this.ActivateButtonNextAndLast(true);
        }

        if (onPushButtonToBackEventHandler != null)
        {
            this.onPushButtonToBackEventHandler(currentPageIndex);
        }
    }

    private void OnPushButtonToNext()
    {
        // Likewise, the increment relies on Next being disabled once the last page is reached.
        this.UpdatePageLabel(++currentPageIndex);

        if (currentPageIndex > 1)
        {
            this.ActivateButtonBackAndFirst(true);
        }

        if (currentPageIndex >= maxPageIndex)
        {
            this.ActivateButtonNextAndLast(false);
        }

        if (onPushButtonToNextEventHandler != null)
        {
            this.onPushButtonToNextEventHandler(currentPageIndex);
        }
    }

    #endregion

    #region UI Action

    private void ActivateButtonBackAndFirst(bool i_flag)
    {
        // The chained assignment gives both buttons of the pair the same enabled state.
        buttonToFirst.isEnabled = buttonToBack.isEnabled = i_flag;
    }

    private void ActivateButtonNextAndLast(bool i_flag)
    {
        buttonToLast.isEnabled = buttonToNext.isEnabled = i_flag;
    }

    #endregion
}
