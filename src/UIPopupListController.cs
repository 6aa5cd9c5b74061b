/*
 * Puts an NGUI UIPopupList behind a button and reworks its drop-down while it is open. A click on
 * the button opens the list and enters a show state whose Begin lays out the drop-down: alignment,
 * a scaled highlight, top-pivoted labels, resized colliders and optional label backgrounds. Begin
 * also covers the surroundings with a large collider, locks a parent scroll view and may move
 * widgets into a temporary panel, and End undoes these once the drop-down object is gone. Hovering
 * or clicking an item moves the highlight and recolours labels, and a selection change closes the
 * list and reports the item's index. In idle, the button's collider follows its sprite's
 * visibility.
 */
#region

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

public class UIPopupListController : MonoBehaviour
{
    /// <summary>
    /// These are the local z values given to item labels, the highlight and label backgrounds
    /// inside the drop-down.
    /// </summary>
    private const float PopupItemDepthLabel = 0.0f;
    private const float PopupItemDepthHighlight = 1.0f;
    private const float PopupItemDepthBackground = 2.0f;

    [SerializeField]
    private UIPopupList popupList;

    [SerializeField]
    private UIButtonMessage buttonMessage;

    [SerializeField]
    private string nonSelectItem = string.Empty;

    [SerializeField]
    private string labelBackgroundSpriteName = string.Empty;

    /// <summary>
    /// Right and Center shift the drop-down left by its full or half background width when it
    /// opens; Left leaves it where the popup list put it.
    /// </summary>
    [SerializeField]
    private DropDownListAlign dropDownListAlign;

    public enum DropDownListAlign
    {
        Right,
        Left,
        Center,
    }

    [SerializeField]
    private Vector3 highLightScaleRate = Vector3.one;

    /// <summary>
    /// This is the local z this object takes while the list is open; the original z is restored on
    /// close.
    /// </summary>
    [SerializeField]
    private float showPopupListDepth;

    private System.Action<int> onSelectionChangedEvent;

    public event System.Action<int> OnSelectionChangedEvent
    {
        add
        {
            onSelectionChangedEvent += value;
        }
        remove
        {
            onSelectionChangedEvent -= value;
        }
    }

    private bool shouldIntegrateDependentPanel;

    private GameObject dropDownListRootObject;

    private UISprite buttonSprite;

    private BoxCollider buttonCollider;

    private StateMachine stateMachine = new StateMachine();

    public bool Enable
    {
        set
        {
            // Only a setter exists, and nothing happens without a button.
            if (buttonMessage == null)
            {
                return;
            }

            UtilityNGUI.EnableUIButton(buttonMessage.gameObject, value, false);
        }
    }

    public int DefaultItemIndex
    {
        set
        {
            // An empty list, or an index at or past the item count, is ignored.
            if (popupList == null || popupList.items.Count <= 0 || popupList.items.Count <= value)
            {
                return;
            }

            popupList.selection = popupList.items[value];
        }
    }

    #region MonoBehaviour

    private void Awake()
    {
        if (buttonMessage != null)
        {
            buttonSprite = buttonMessage.GetComponent<UISprite>();
            buttonCollider = buttonMessage.GetComponent<BoxCollider>();
            buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
            // Routes the button's click to this object's OnClick.
            UtilityNGUI.SetButtonMessageEvent(buttonMessage.gameObject, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick);
        }

        if (popupList != null)
        {
            popupList.selection = nonSelectItem;
            // The popup list reports changes by calling OnSelectionChange on this object by name,
            // so that method must keep its name.
            popupList.eventReceiver = gameObject;
            popupList.functionName = "OnSelectionChange";
        }

        // When this object has no UIPanel of its own, it gets a temporary one while the list is
        // open.
        this.shouldIntegrateDependentPanel = GetComponent<UIPanel>() == null;

        stateMachine.SetState(State_Idle);
    }

    private void Update()
    {
        stateMachine.Execute();
    }

    #endregion

    public void AddItem(string i_itemName)
    {
        if (popupList == null)
        {
            return;
        }

        popupList.items.Add(i_itemName);
    }

    public void ResetItems()
    {
        if (popupList == null)
        {
            return;
        }

        // Replaces the list object rather than clearing it.
        popupList.items = new List<string>();
    }

    private void OnSelectionChange(string i_item)
    {
        if (popupList == null)
        {
            return;
        }

        this.ClosePopupList();

        if (onSelectionChangedEvent != null && 0 < popupList.items.Count)
        {
            // The index is looked up by item text, so an item not in the list reports -1 and
            // duplicate texts report the first match.
            onSelectionChangedEvent(popupList.items.FindIndex(x => x == i_item));
        }
    }

    private void OnItemHover(GameObject i_object, bool i_state)
    {
        if (!i_state)
        {
            return;
        }

        this.MoveHighlightToSelectItem(i_object);
    }

    private void OnItemClick(GameObject i_object)
    {
        var eventListener = i_object.GetComponent<UIEventListener>();
        var selectItem = eventListener.parameter as string;

        this.MoveHighlightToSelectItem(i_object);

        // Clicking a different item changes the selection; clicking the current one leaves it
        // unchanged and closes the list directly.
        if (popupList.selection != selectItem)
        {
            popupList.selection = selectItem;
        }
        else
        {
            this.ClosePopupList();
        }
    }

    private void OnClick()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // 開いていたら閉じる
        if (stateMachine.IsSameState(State_ShowPopupList))
        {
            this.ClosePopupList();
            return;
        }

        // Opening comes first so the drop-down child object exists when the show state looks for
        // it.
        popupList.gameObject.SendMessage("OnClick");
        stateMachine.SetState(State_ShowPopupList);
    }

    private void ClosePopupList()
    {
        // Closing goes through the popup list's OnSelect(false), and the show state returns to
        // idle once it sees the drop-down object is gone.
        popupList.gameObject.SendMessage("OnSelect", false);
    }

    /// <summary>
    /// ドロップダウンのハイライトスプライトを選択中のアイテム位置へ移動する
    /// </summary>
    private void MoveHighlightToSelectItem(GameObject i_itemObject)
    {
        var highLight = this.FindSpriteInDropDownList(popupList.highlightSprite);
        highLight.transform.localPosition = i_itemObject.transform.localPosition;
        highLight.transform.SetLocalPositionZ(PopupItemDepthHighlight);

        var label = i_itemObject.GetComponent<UILabel>();
        if (label != null)
        {
            this.ChangeItemLabelColorToHighLight(label.text);
        }
    }

    #region  State Methods

    /// <summary>
    /// アイドル
    /// </summary>
    private void State_Idle()
    {
        stateMachine.Update = () =>
        {
            if (buttonSprite == null || buttonCollider == null)
            {
                return;
            }

            var buttonPanel = buttonSprite.panel;
            if (buttonPanel == null)
            {
                return;
            }

            // The collider is on only while the sprite is visible within its panel, so a clipped
            // button does not take taps.
            var isVisible = buttonPanel.IsVisible(buttonSprite);
            if (isVisible != buttonCollider.enabled)
            {
                buttonCollider.enabled = isVisible;
            }
        };
    }

    /// <summary>
    /// ドロップダウンリストを出現させて操作できる状態
    /// </summary>
    private void State_ShowPopupList()
    {
        // These locals are captured by Begin, Update and End, so End can undo what Begin set up;
        // originDepth is taken before Begin changes z.
        var depencencyScrollView = UtilityFunction.findInParents<UIScrollView>(transform);
        GameObject separator = null;
        UIPanel panel = null;
        UIPanel popupListDependentOriginPanel = null;
        var integrateTargets = popupList.transform.parent.GetComponentsInChildren<UIWidget>();
        var originDepth = transform.localPosition.z;

        stateMachine.Begin = () =>
        {
            if (depencencyScrollView != null)
            {
                depencencyScrollView.ScrollEnabled = false;
            }

            // ドロップダウン周辺タップ時の処理用に回りを覆う
            separator = new GameObject("Separator");
            separator.transform.SetParentNormalize(transform);
            separator.transform.position = Vector3.zero;
            separator.transform.SetLocalPositionZ(PopupItemDepthHighlight);
            var boxCollier = separator.AddComponent<BoxCollider>();
            // A 640 by 1400 collider under this object catches taps around the drop-down.
            boxCollier.size = new Vector3(640, 1400, 0);

            if (this.shouldIntegrateDependentPanel)
            {
                // Widgets under the popup list's parent are handed from the nearest parent panel
                // to a panel added here, and handed back in End.
                popupListDependentOriginPanel = UtilityFunction.findInParents<UIPanel>(popupList.transform);
                panel = gameObject.AddComponent<UIPanel>();
                UtilityNGUI.IntegrateDependentPanel(panel, popupListDependentOriginPanel, integrateTargets);
            }

            dropDownListRootObject = popupList.transform.parent.gameObject.FindChildObject("Drop-down List");
            var background = this.FindSpriteInDropDownList(popupList.backgroundSprite);
            // The background's x scale serves as the list width for alignment. For example, a
            // width of 200 puts a Right list at -200 and a Center list at -100.
            var backgroundWidth = background.transform.localScale.x;

            if (dropDownListAlign == DropDownListAlign.Right)
            {
                // 右に伸びるリスト
                dropDownListRootObject.transform.SetLocalPositionX(-backgroundWidth);
            }
            else if (dropDownListAlign == DropDownListAlign.Center)
            {
                var posX = -1 * (backgroundWidth / 2);
                dropDownListRootObject.transform.SetLocalPositionX(posX);
            }

            // ドロップ選択肢の上でマウスカーソルを移動させた時に大きくなるハイライト
            var highLight = this.FindSpriteInDropDownList(popupList.highlightSprite);
            highLight.pivot = UIWidget.Pivot.Top;
            var highLightScale = highLight.transform.localScale;
            // The highlight scale is multiplied per axis; with a rate of (1.2, 1.5), 100 by 30
            // becomes 120 by 45.
            highLightScale.x *= highLightScaleRate.x;
            highLightScale.y *= highLightScaleRate.y;
            highLight.transform.localScale = highLightScale;

            this.TweenPositionCentering(highLight.GetComponent<TweenPosition>(), PopupItemDepthHighlight);

            var labels = this.FindWidgetsInDropDownList<UILabel>();

            foreach (var label in labels)
            {
                label.pivot = UIWidget.Pivot.Top;
                this.TweenPositionCentering(label.GetComponent<TweenPosition>(), PopupItemDepthLabel);

                // ItemBoxが動作しないので、自ら設定を補正する
                var itemBox = label.GetComponent<BoxCollider>();
                itemBox.center = new Vector3(0, itemBox.center.y * highLightScaleRate.y, itemBox.center.z);
                // The collider size is the highlight size divided by the label's scale, so in the
                // label's local space it covers the highlight. For example, 120 by 45 over a label
                // scale of 20 gives 6 by 2.25. Center y is scaled by the same y rate.
                itemBox.size = new Vector3(highLightScale.x / label.transform.localScale.x, highLightScale.y / label.transform.localScale.y, itemBox.size.z);

                var eventListener = label.GetComponent<UIEventListener>();
                // The popup list's own handlers are replaced: hover and click go to this class,
                // and press is removed.
                eventListener.onHover = this.OnItemHover;
                eventListener.onPress = null;
                eventListener.onClick = this.OnItemClick;

                if (labelBackgroundSpriteName != string.Empty)
                {
                    StartCoroutine(this.CreateLabelBackground(label, highLight));
                }
            }

            // Colours the current selection before any hover happens.
            this.ChangeItemLabelColorToHighLight(popupList.selection);

            transform.SetLocalPositionZ(this.showPopupListDepth); // NGUIの Panel.IsVisible にて 視野内の判定に hitbox に入ってしまうため便宜的にZを変動させる
        };

        stateMachine.Update = () =>
        {
            // The controller stays in this state for as long as the drop-down object exists.
            if (dropDownListRootObject != null)
            {
                return;
            }

            stateMachine.SetState(State_Idle);
        };

        stateMachine.End = () =>
        {
            if (depencencyScrollView != null)
            {
                depencencyScrollView.ScrollEnabled = true;
            }

            if (this.shouldIntegrateDependentPanel)
            {
                // Widgets go back to their original panel before the temporary panel is destroyed.
                UtilityNGUI.IntegrateDependentPanel(popupListDependentOriginPanel, panel, integrateTargets);
                Destroy(panel);
            }

            Destroy(separator);

            transform.SetLocalPositionZ(originDepth);
        };
    }

    private void TweenPositionCentering(TweenPosition i_tweenPosition, float i_depth)
    {
        var background = this.FindSpriteInDropDownList(popupList.backgroundSprite);
        float halfBackgroundWidth = background.transform.localScale.x / 2.0f;
        i_tweenPosition.cachedTransform.SetLocalPositionX(halfBackgroundWidth);

        // From and to share x and z, so the tween moves only along y; a background 200 wide puts
        // items at x = 100.
        i_tweenPosition.to.x = i_tweenPosition.from.x = halfBackgroundWidth;

        i_tweenPosition.to.z = i_tweenPosition.from.z = i_depth;
    }

    // リストの文字の背景を作成するためのコルーチン
    private IEnumerator CreateLabelBackground(UILabel i_label, UISprite i_highLight)
    {
        var labelBackground = NGUITools.AddSprite(dropDownListRootObject, popupList.atlas, labelBackgroundSpriteName);
        labelBackground.pivot = UIWidget.Pivot.Top;
        // The background sits one depth below the highlight and takes its scale.
        labelBackground.depth = i_highLight.depth - 1;
        labelBackground.transform.localScale = new Vector3(i_highLight.transform.localScale.x, i_highLight.transform.localScale.y, 1);

        // ラベルの移動が終わるまで常にtrue
        var tweenPosition = i_label.GetComponent<TweenPosition>();
        // Follows the label each frame while its position tween runs, then sets the final position
        // once more after the tween stops.
        while (tweenPosition.enabled)
        {
            labelBackground.transform.localPosition = i_label.transform.localPosition;
            labelBackground.transform.SetLocalPositionZ(PopupItemDepthBackground);
            yield return null;
        }

        labelBackground.transform.localPosition = i_label.transform.localPosition;
        labelBackground.transform.SetLocalPositionZ(PopupItemDepthBackground);
    }

    private void ChangeItemLabelColorToHighLight(string i_highlightItem)
    {
        var max = this.FindWidgetsInDropDownList<UILabel>();
        if (max == null)
        {
            return;
        }

        foreach (var label in max)
        {
            // Labels are matched by text, so every label equal to the item gets the highlight
            // colour and the rest get the normal text colour.
            bool changeColor = label.text == i_highlightItem;

            if (changeColor)
            {
                this.SetColorDropDownListItem(label, popupList.highlightColor);
            }
            else
            {
                this.SetColorDropDownListItem(label, popupList.textColor);
            }
        }
    }

    private void SetColorDropDownListItem(UILabel i_label, Color i_color)
    {
        if (i_label == null)
        {
            return;
        }

        var tween = i_label.GetComponent<TweenColor>();
        // While a colour tween runs, its target is changed instead, so the tween ends on the new
        // colour rather than overwriting it.
        if (tween.enabled)
        {
            tween.to = i_color;
        }
        else
        {
            i_label.color = i_color;
        }
    }

    private List<T> FindWidgetsInDropDownList<T>() where T : UIWidget
    {
        // Returns null when no drop-down root has been found.
        if (dropDownListRootObject == null)
        {
            return null;
        }

        var labels = UtilityFunction.findInChildren<T>(dropDownListRootObject, true);

        if (labels == null)
        {
            return null;
        }

        return labels;
    }

    private UISprite FindSpriteInDropDownList(string i_spriteName)
    {
        var sprites = this.FindWidgetsInDropDownList<UISprite>();
        if (sprites == null)
        {
            return null;
        }

        // Returns the first sprite with the given name, or null if there is none.
        return sprites.Find(x => x.spriteName == i_spriteName);
    }
    #endregion
}
