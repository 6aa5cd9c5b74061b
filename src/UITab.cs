/*
 * Manages a horizontal row of tab buttons, either assigned in the inspector or cloned from a
 * hidden template under a root object. Each button's width is clamped to an equal share of the
 * bar, and the row is laid out from left or centred. Only one tab is selected at a time. Pushes
 * from input or from code pass through the same guard, switch the button visuals and raise an
 * event carrying the index and object. TabButton wraps one button object, finds its label and
 * foreground/background widgets, and toggles their sprites and colours between on and off.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UITab : UIScrollItem
{
  public enum Align
  {
    Left,
    Center,
  }


  #region Serialized variables
  [SerializeField]
  private int tabAdditionalLimit = 4;

  [SerializeField]
  private GameObject tabButtonsRoot;

  /// <summary>
  /// Template button; kept inactive except while CreateTabButton clones it.
  /// </summary>
  [SerializeField]
  private GameObject tabButtonOrigin;

  [SerializeField]
  private UISprite tabButtonOriginSprite;

  /// <summary>
  /// Left or centred placement; AlignmentTabButtons overwrites it with Left when the buttons do not
  /// fit the bar.
  /// </summary>
  [SerializeField]
  private Align align;

  [SerializeField]
  protected List<TabButton> tabButtons;
  #endregion

  #region Events
  /// <summary>
  /// Raised with the new tab's index and object whenever the selection changes.
  /// </summary>
  protected event Action<int, GameObject> onPushTabButtonEvent;
  #endregion

  #region Public variables
  public List<TabButton> TabButtons { get { return tabButtons; } }
  public float Height { get { return ItemSize.y; } }
  /// <summary>
  /// While true, presses and Push calls are ignored and the selection stays as it is.
  /// </summary>
  public bool ButtonPushLock { get; set; }
  #endregion

  #region Protected variables
  /// <summary>
  /// Object of the selected tab, or null when none is selected; compared by reference to ignore
  /// repeat presses.
  /// </summary>
  protected GameObject currentTabButtonObject;
  /// <summary>
  /// Sum of button widths from the most recent AlignmentTabButtons call.
  /// </summary>
  protected float tabButtonsTolalWidth;
  #endregion

  #region Private variables
  /// <summary>
  /// Transform values of the template sprite captured in Awake; their local scale is the upper
  /// bound for formatted button widths.
  /// </summary>
  private TransformExtension.TransformValues defaultValuesTabButtonOriginSprite;
  #endregion

  public event Action<int, GameObject> OnPushTabButtonEvent
  {
    add {
      onPushTabButtonEvent += value;
    }
    remove {
      onPushTabButtonEvent -= value;
    }
  }

  protected override void Awake()
  {
    base.Awake();

    // Captured before any formatting, so later formatting always scales from the template's own
    // values.
    if (tabButtonOriginSprite != null)
      defaultValuesTabButtonOriginSprite = tabButtonOriginSprite.transform.ToCopyValues();

    // 元は不活性
    if (tabButtonOrigin != null)
      tabButtonOrigin.SetActive(false);
  }

  protected override void Start()
  {
    base.Start();

    if (HasTabButtons())
    {
      // Inspector-assigned buttons get the same width formatting and layout as cloned ones.
      tabButtons.ForEach( x => {
        FormatingTabButtonSprite(x.Object, x.BackgroundSprite);
      });
      AlignmentTabButtons();
    }
  }

  public void CreateTabButton()
  {
    CreateTabButton(tabAdditionalLimit, align);
  }

  public void CreateTabButton(int i_tabAdditionalLimit)
  {
    CreateTabButton(i_tabAdditionalLimit, align);
  }

  /// <summary>
  /// Rebuilds the row. Existing button objects are destroyed, then the template is formatted and
  /// briefly activated so each clone starts active with the new scale, and finally the template is
  /// hidden again. tabButtonOrigin and tabButtonsRoot must be assigned here. A limit of 0 leaves
  /// the list empty, and alignment then does nothing.
  /// </summary>
  public void CreateTabButton(int i_tabAdditionalLimit, Align i_align)
  {
    tabAdditionalLimit = i_tabAdditionalLimit;
    align = i_align;

    // GameObject.Destroy takes effect at the end of the frame, but the list is replaced at once,
    // so old buttons are never laid out again.
    if (tabButtons != null)
      tabButtons.ForEach( x=> x.Destroy() );

    tabButtons = new List<TabButton>(tabAdditionalLimit);
      
    FormatingTabButtonSprite(tabButtonOrigin, tabButtonOriginSprite);
    tabButtonOrigin.SetActive(true);

    for (int i = 0; i < tabAdditionalLimit; i++)
    {
      tabButtons.Add( new TabButton( tabButtonOrigin, tabButtonsRoot.transform ));
    }

    tabButtonOrigin.SetActive(false);

    AlignmentTabButtons();
  }

  /// <summary>
  /// Places button centres one after another starting from half the first button's width, then
  /// shifts the whole row. Four 100-wide buttons get centres 50, 150, 250 and 350 and a total width
  /// of 400. On a 600-wide bar, centring shifts them by -200, giving -150 to 150. On a 300-wide bar
  /// the row does not fit, so align becomes Left, the shift is -150 and the first button's left
  /// edge lands at -150.
  /// </summary>
  public void AlignmentTabButtons()
  {
    if (!HasTabButtons())
      return;

    float originX = tabButtons[0].Size.x / 2;
    float currentX = 0f;

    for (int i = 0; i < tabButtons.Count; i++)
    {
      var tabButton = tabButtons[i];

      // positionは中央座標なので、0 ~ 1 ~ 2 ~ 3 と処理している
      tabButton.Object.transform.SetLocalPositionX( originX + currentX );
      currentX += tabButton.Size.x;
    }

    tabButtonsTolalWidth = currentX;

    // タブバーサイズの方がタブボタンより小さかったら左寄せ
    if (ItemSize.x <= currentX)
      align = Align.Left;

    // alignmentを再度チェック
    float placementOffsetX = 0f;

    // A Left forced above stays in the field and applies to later calls too; Left starts the row
    // at minus half the bar width, Center at minus half the row width.
    switch (align)
    {
      case Align.Left: placementOffsetX = -ItemSize.x / 2; break;
      case Align.Center: placementOffsetX = -currentX / 2; break;
    }

    tabButtons.ForEach(x => {
      x.Object.transform.AddLocalPositionX( placementOffsetX );
    });
  }

  /// <summary>
  /// Narrows the button to an equal share of the bar when the template is wider. A 600-wide bar
  /// with a limit of 4 allows 150, so a template x scale of 200 becomes 150, while 120 stays 120.
  /// Height and depth scale are kept. The object's BoxCollider gets the same vector, so the touch
  /// area follows. Formatting is skipped when no template sprite was captured in Awake.
  /// </summary>
  protected virtual void FormatingTabButtonSprite(GameObject o_tabButtonObject, UISprite o_sprite)
  {
    if (defaultValuesTabButtonOriginSprite == null)
      return;

    var originScale = defaultValuesTabButtonOriginSprite.localScale;
    var calcedScaleValue = Mathf.Min( ItemSize.x / tabAdditionalLimit, originScale.x );
    var newScale = new Vector3( calcedScaleValue, originScale.y, originScale.z );

    o_sprite.transform.localScale = newScale;
    o_tabButtonObject.GetComponent<BoxCollider>().size = newScale;
  }

  /// <summary>
  /// Stops at whichever runs out first, names or buttons; extra names are ignored.
  /// </summary>
  public void SetTabNames(string[] i_names)
  {
    for (int i = 0; i < tabButtons.Count; i++)
    {
      if (i_names.Length <= i)
        break;

      SetTabName(i, i_names[i]);
    }
  }

  public void SetTabName(int i_index, string i_name)
  {
    // ElementAtOrDefault yields null for a negative or out-of-range index, so such indices are
    // ignored instead of throwing.
    if (tabButtons == null || tabButtons.ElementAtOrDefault(i_index) == null)
      return;

    tabButtons[i_index].LabelText = i_name;
  }

  /// <summary>
  /// Looks up each tab's flag by the name at the same index; "1" shows the badge as unread and any
  /// other value as read. The loop runs up to the smaller of the button count and the dictionary's
  /// entry count, so i_names must be at least that long and each of those names must be a key.
  /// </summary>
  public void SetTabBadges(string[] i_names, Dictionary<string, string> i_presenceBadges)
  {
    for (int i = 0; i < tabButtons.Count; i++)
    {
      if (i_presenceBadges.Count <= i)
        break;

      SetTabBadge(i, i_presenceBadges[ i_names[i] ] == "1" );
    }
  }

  public void SetTabBadge(int i_index, bool i_presence)
  {
    if (tabButtons == null || tabButtons.ElementAtOrDefault(i_index) == null)
      return;

    if (i_presence)
      tabButtons[i_index].BadgeController.Unread();
    else
      tabButtons[i_index].BadgeController.Readed();
  }

  /// <summary>
  /// The guard is repeated before the sound, so pressing the selected tab again or pressing while
  /// locked stays silent.
  /// </summary>
  private void OnPushTabButton(GameObject i_object)
  {
    // これ以外を押した場合のみイベントを発生させる
    if (currentTabButtonObject == i_object || ButtonPushLock)
      return;

    SoundManager.playSe(SoundManager.SE.OK, 1f);

    SwitchTabButton(i_object);
  }

  /// <summary>
  /// Selects a tab by index from code; unlike a press it plays no sound, but it raises the same
  /// event.
  /// </summary>
  public void Push(int i_index)
  {
    if (tabButtons == null || tabButtons.ElementAtOrDefault(i_index) == null)
      return;

    var tabButton = tabButtons[i_index].Object;

    // これ以外を押した場合のみイベントを発生させる
    if (currentTabButtonObject == tabButton || ButtonPushLock)
      return;

    SwitchTabButton(tabButton);
  }

  private void SwitchTabButton(GameObject i_object)
  {
    if (i_object == null)
      return;

    // これ以外を押した場合のみイベントを発生させる
    if (currentTabButtonObject == i_object || ButtonPushLock)
      return;

    // Objects that are not in tabButtons are ignored.
    var index = tabButtons.FindIndex( x=> x.Object == i_object );
    if (index == -1)
      return;

    // The pressed button is switched on and all others off, and the new selection is stored before
    // the event fires, so handlers already see it.
    tabButtons.ForEach(x => x.SwitchToOn( x.Object == i_object ));
    currentTabButtonObject = i_object;

    if (onPushTabButtonEvent != null)
      onPushTabButtonEvent(index, i_object);
  }

  /// <summary>
  /// Turns every button off and clears the selection without raising the event, so the next press
  /// on any tab, including the previous one, passes the guards.
  /// </summary>
  public void ResetToButtonRelease()
  {
    currentTabButtonObject = null;
    tabButtons.ForEach(x => x.SwitchToOn(false));
  }

  private bool HasTabButtons()
  {
    return (tabButtons != null && tabButtons.Count > 0);
  }

  #region TabButton Sub Class
  /// <summary>
  /// Wraps one button object and its optional child widgets. It is either filled by the inspector
  /// with serialized references or built by cloning a template, in which case Initialize finds the
  /// children by name.
  /// </summary>
  [Serializable]
  public class TabButton
  {
    #region Serialized variables
    [SerializeField]
    private GameObject buttonObject;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private UITexture foregroundTexture;

    [SerializeField]
    private UISprite foregroundSprite;

    [SerializeField]
    private UISprite backgroundSprite;
    #endregion

    #region Private variables
    private TabBadgeController badgeController;
    #endregion

    #region Public variables
    public TabButton() {}

    /// <summary>
    /// Clones the origin, parents the clone under i_parent with SetParentNormalize, then resolves
    /// its child widgets.
    /// </summary>
    public TabButton(GameObject i_origin, Transform i_parent)
    {
      Object = GameObject.Instantiate(i_origin);
      Object.transform.SetParentNormalize(i_parent);

      Initialize();
    }

    public GameObject Object
    {
      get {
        return buttonObject;
      }
      private set {
        buttonObject = value;
      }
    }

    public string LabelText
    {
      set {
        if (label == null)
          return;
        label.text = value;
      }
    }

    public TabBadgeController BadgeController { get { return badgeController; } }

    public UISprite BackgroundSprite { get { return backgroundSprite; } }

    /// <summary>
    /// Recomputed on each read from the bounds of all widgets under the object, relative to its
    /// transform, so it follows the current sprite scale.
    /// </summary>
    public Vector2 Size { get { return NGUIMath.CalculateRelativeWidgetBounds(Object.transform).size; } }
    #endregion

    #region Public methods
    /// <summary>
    /// Both foreground lookups use the child named Foreground; whichever widget type it carries is
    /// kept and the other stays null. Missing children leave their fields null, and the other
    /// methods skip null fields.
    /// </summary>
    public void Initialize()
    {
      label              = FindChildComponent<UILabel  >("Label");
      foregroundTexture  = FindChildComponent<UITexture>("Foreground");
      foregroundSprite   = FindChildComponent<UISprite >("Foreground");
      backgroundSprite    = FindChildComponent<UISprite >("Background");
      badgeController    = Object.GetComponent<TabBadgeController>();
    }

    #region Private methods
    private T FindChildComponent<T>(string i_objectName) where T : UIWidget
    {
      GameObject child = Object.FindChildObject(i_objectName);

      if (child == null)
        return null;

      return child.GetComponent<T>();
    }
    #endregion

    public void SwitchToOn(bool i_isOn)
    {
      if (backgroundSprite != null)
      {
        // Swaps the background between the tab_on and tab_off sprites.
        backgroundSprite.spriteName = (i_isOn ? "tab_on" : "tab_off");
      }
 
      // The selected tab draws its label and foreground white; the others draw them gray.
      var color = i_isOn ? Color.white : Color.gray;

      ColoredLabel(color);
      ColoredForegroundTexture(color);
      ColoredForegroundSprite(color);
    }

    /// <summary>
    /// With i_normalize, MakePixelPerfect resizes the widget to the texture's native size.
    /// </summary>
    public void ApplyToForegroundTexture(Texture i_teture, bool i_normalize = false)
    {
      if (foregroundTexture == null)
        return;

      foregroundTexture.mainTexture = i_teture;

      if (i_normalize)
        foregroundTexture.MakePixelPerfect();
    }

    public void ApplyToForegroundSprite(string i_spriteName, bool i_normalize = false)
    {
      if (foregroundSprite == null)
        return;

      foregroundSprite.spriteName = i_spriteName;

      if (i_normalize)
        foregroundSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Destroys the scene object only; the list holding this wrapper is replaced separately by
    /// CreateTabButton.
    /// </summary>
    public void Destroy()
    {
      GameObject.Destroy(Object);
    }
    #endregion

    #region Private methods
    private void ColoredLabel(Color i_color)
    {
      if (label == null)
        return;

      label.color = i_color;
    }

    private void ColoredForegroundTexture(Color i_color)
    {
      if (foregroundTexture == null)
        return;

      foregroundTexture.color = i_color;
    }

    private void ColoredForegroundSprite(Color i_color)
    {
      if (foregroundSprite == null)
        return;

      foregroundSprite.color = i_color;
    }
    #endregion
  }
  #endregion
}
