/*
 * Scroll-list frame holding auto-scrolling labels; SetText writes to one by index and ignores
 * indices outside the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrameText : UIScrollItem
{
    [SerializeField]
    List<NGUILabelAutoScroller> labelers = new List<NGUILabelAutoScroller>();

    public void SetText(int i_index, string i_text)
    {
        if (i_index >= this.labelers.Count || i_index < 0)
        {
            return;
        }

        this.labelers[i_index].SetText(i_text, true);
    }
}
