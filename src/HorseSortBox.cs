/*
 * Runs a pop-up window where the player filters a horse list by rarity, aptitude, two one-of
 * buttons, checkboxes and a name, and orders it by a sort key ascending or descending. The choices
 * are stored in PreviewLabs.PlayerPrefs under keys made of a category key, an underscore and a
 * fixed suffix. The static start finds or instantiates the window under a parent, sets the
 * callback target, reloads a HorseSortBoxPrefsParams snapshot and calls Show, which copies the
 * stored values into the buttons' isSelected flags and colours. Button handlers change only those
 * in-memory flags and colours. OnPushButtonOK writes them back, flushes and then sends the
 * callback message with BUTTON.OK, while OnPushButtonNG and the Android back key send BUTTON.NG
 * without saving. ResetButtonOn lights the reset button white when the window differs from the
 * defaults: all rarities and aptitudes, rank sort, descending order, default checkboxes, no one-of
 * button and an empty name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class HorseSortBox : UIDockWidget {
  /// <summary>
  /// Values are persisted as their integers in the comma-separated rarity pref, so renumbering a
  /// member changes the meaning of saved selections.
  /// </summary>
  public enum RARITY_TYPE {
    RARITY_P = 0,
    RARITY_D = 10,
    RARITY_C = 20,
    RARITY_B = 30,
    RARITY_A = 40,
    RARITY_AA = 42,
    RARITY_S = 50,
    RARITY_SS = 52,
    RARITY_SSP = 53,
  }
  /// <summary>
  /// Persisted by integer value in the aptitude pref, in the same way as RARITY_TYPE.
  /// </summary>
  public enum APTITUDE_TYPE {
    APTITUDE_TYPE_TURF = 0,
    APTITUDE_TYPE_UNIVERSAL = 1,
    APTITUDE_TYPE_DIRT = 2,
  }
  /// <summary>
  /// HorseSortBoxPrefsParams falls back to 1 (DESC) when no pref exists, and Show counts DESC as
  /// the default state.
  /// </summary>
  public enum ORDER_TYPE {
    ORDER_TYPE_ASC = 0,
    ORDER_TYPE_DESC = 1
  }
  /// <summary>
  /// Saved as an int in the SortParameter pref; 0 (RANK) is the constructor's fallback and the
  /// value OnPushButtonDefault selects.
  /// </summary>
  public enum SORT_TYPE {
    SORT_TYPE_RANK = 0,
    SORT_TYPE_BREEDING_COUNT = 1,
    SORT_TYPE_OBTAIN = 2,
    SORT_TYPE_PHYLESIS = 3,
    SORT_TYPE_SYLLABARY = 4,
    SORT_TYPE_SPEED = 5,
    SORT_TYPE_STAMINA = 6,
    SORT_TYPE_ACCELERATE = 7,
    SORT_TYPE_SPIRIT = 8,
    SORT_TYPE_TEMPERAMENT = 9,
    SORT_TYPE_POWER = 10,
    SORT_TYPE_DEXTERITY = 11,
    SORT_TYPE_EXPLODE = 12,
    SORT_TYPE_DISTANCE = 13,
    SORT_TYPE_GROWTH = 14,
    SORT_TYPE_AWAKENING_LV = 15,
  }
  /// <summary>
  /// Sent as the SendMessage argument to the callback; APPLY has the same value 0 as OK, so a
  /// receiver cannot tell them apart.
  /// </summary>
  public enum BUTTON {
    OK = 0,
    NG = 1,
    APPLY = OK
  }
  /// <summary>
  /// Each member needs an entry in prefsKeyTable, because GetPrefsKey indexes that dictionary
  /// directly and a missing entry throws KeyNotFoundException.
  /// </summary>
  public enum PrefsKeyType
  {
    RefineRarity = 0,
    RefineAptitude,
    RefineMeasure,
    RefineCheckbox,
    RefineAbility,
    SortOrder,
    SortParameter,
    RefineName,
  }
  /// <summary>
  /// Checked kinds are saved by integer value in the checkbox pref; INVALID (-1) is the serialized
  /// default of an unconfigured CheckboxInformation.
  /// </summary>
  public enum CHECK_BOX_KIND
  {
    INVALID = -1,
    REFILE_AWAKENING_MAXLV_EXCLUDE,
    REFILE_LOCK_ONLY,
  }
  /// <summary>
  /// Identifies the buttons in OneanySelectButtons; Show and OnPushButtonOK handle only
  /// REFILE_MEASURE and REFINE_ABILITY, each stored as its own bool pref.
  /// </summary>
  public enum ONEANY_SELECT_KIND
  {
    INVALID = -1,
    REFILE_MEASURE,
    REFINE_ABILITY,
    // ※ 追加する場合は
    // [SerializeField] の附いているメンバを追加で初期化して下さい ※
  }
  /// <summary>
  /// Read-only snapshot of one category's saved prefs, taken once in the constructor; start builds
  /// a new one on every open, so Show reflects what OnPushButtonOK last flushed.
  /// </summary>
  public class HorseSortBoxPrefsParams
  {
    private string categoryKey;

    public HorseSortBoxPrefsParams(string i_categoryKey)
    {
      this.categoryKey = i_categoryKey;
      
      this.RarityStr = PreviewLabs.PlayerPrefs.GetString(GetPrefsKey(categoryKey, PrefsKeyType.RefineRarity), string.Empty);
      this.AptitudeStr = PreviewLabs.PlayerPrefs.GetString(GetPrefsKey(categoryKey, PrefsKeyType.RefineAptitude), string.Empty);
      // The fallbacks 1 (DESC) and 0 (RANK) match what Show treats as the default state, so a
      // first open with no prefs leaves the reset button off.
      this.OrderType = PreviewLabs.PlayerPrefs.GetInt(GetPrefsKey(categoryKey, PrefsKeyType.SortOrder), 1);
      this.SortType = PreviewLabs.PlayerPrefs.GetInt(GetPrefsKey(categoryKey, PrefsKeyType.SortParameter), 0);
      // Bools are reduced to 1 or 0 here; Show only tests them against zero.
      this.MeasureFlag = PreviewLabs.PlayerPrefs.GetBool(GetPrefsKey(categoryKey, PrefsKeyType.RefineMeasure), false) ? 1 : 0;
      this.AbilityFlag = PreviewLabs.PlayerPrefs.GetBool(GetPrefsKey(categoryKey, PrefsKeyType.RefineAbility), false) ? 1 : 0;
      this.CheckBoxStr = PreviewLabs.PlayerPrefs.GetString(GetPrefsKey(categoryKey, PrefsKeyType.RefineCheckbox), string.Empty);
      this.SearchName = PreviewLabs.PlayerPrefs.GetString(GetPrefsKey(categoryKey, PrefsKeyType.RefineName), string.Empty);
    }
    public string RarityStr { get; private set; }
    public string AptitudeStr { get; private set; }
    public int OrderType { get; private set; }
    public int SortType { get; private set; }
    public int MeasureFlag { get; private set; }
		public int AbilityFlag { get; private set; }
		public string CheckBoxStr { get; private set; }
    public string SearchName { get; private set; }
    /// <summary>
    /// Parses CheckBoxStr again on every call; an empty string gives false for every kind, and a
    /// non-numeric piece makes int.Parse throw.
    /// </summary>
    public bool IsCheckBoxChecked(CHECK_BOX_KIND i_kind)
    {
      var checkList = new List<int>();
      GetListFromAppliedString(out checkList, this.CheckBoxStr);
      return checkList.Contains((int)i_kind);
		}

  }
  
  /// <summary>
  /// Prefix for every pref key, e.g. a key "Stable" gives "Stable_SORT_ORDER"; windows with the
  /// same key share saved settings.
  /// </summary>
  [SerializeField]
  [Tooltip("プレフィックスキーに使用されるカテゴリキーを格納してください")]
  string playerPrefsCategoryKey = string.Empty; //カテゴリキー

  /// <summary>
  /// Replaced by start on each open and read only by Show.
  /// </summary>
  private HorseSortBoxPrefsParams sortPrefsParams;
  
  /// <summary>
  /// Receiver and method name for the SendMessage callback, set only when start creates the window,
  /// so a reused window keeps its first callback; a null or empty funcName suppresses the callback.
  /// </summary>
  GameObject target;
  string funcName;

  /// <summary>
  /// Located by path in Start and left null if the prefab has no such child.
  /// </summary>
  private GameObject refinePageObj;
  private GameObject sortPageObj;


  /// <summary>
  /// Sentinel passed, cast to an enum, to ChangeSelectButtonMultiple to mean select every button;
  /// it must not equal a real RARITY_TYPE or APTITUDE_TYPE value.
  /// </summary>
  private const int BUTTON_ID_SELECT_ALL = -1;

  [Serializable]
  public class ButtonInfofmationBase
  {
    public GameObject buttonObject;
    /// <summary>
    /// Runtime-only flag, not saved with the prefab; Show rebuilds it from prefs on every open.
    /// </summary>
    [NonSerialized]
    public bool isSelected;
  }
  [Serializable]
  public class ButtonInfofmationWithId<T> : ButtonInfofmationBase where T : struct
  {
    public T id = default(T);
  }
  [SerializeField]
  List<RarityButtonInfofmation> rarityButtonInformations = new List<RarityButtonInfofmation>();
  [Serializable]
  public class RarityButtonInfofmation : ButtonInfofmationWithId<RARITY_TYPE>{}

  [SerializeField]
  List<AptitudeButtonInfofmation> aptitudeButtonInformations = new List<AptitudeButtonInfofmation>();
  [Serializable]
  public class AptitudeButtonInfofmation : ButtonInfofmationWithId<APTITUDE_TYPE>{}

  [SerializeField]
  List<CheckboxInformation> checkBoxInformations = new List<CheckboxInformation>();

  [SerializeField]
  List<SortButtonInfofmation> sortButtonInformations = new List<SortButtonInfofmation>();
  [Serializable]
  public class SortButtonInfofmation : ButtonInfofmationWithId<SORT_TYPE>{}

  [SerializeField]
  List<OrderButtonInfofmation> orderButtonInformations = new List<OrderButtonInfofmation>();
  [Serializable]
  public class OrderButtonInfofmation : ButtonInfofmationWithId<ORDER_TYPE>{}
  /// <summary>
  /// Receives sortPageObj or refinePageObj from the tab handlers to switch the visible page.
  /// </summary>
  [SerializeField]
  ObjectActivateSwitcher categoryActivateSwitcher;
  /// <summary>
  /// Group in which at most one button is selected at a time; while any is selected, the rarity,
  /// aptitude, sort and order handlers ignore presses and their buttons are painted gray.
  /// </summary>
  [Serializable]
  public class OneanySelectButtons
  {
    [Serializable]
    public class OneanySelectButtonInfofmation : ButtonInfofmationBase
    {
      [SerializeField]
      private ONEANY_SELECT_KIND kind = ONEANY_SELECT_KIND.INVALID;
      public ONEANY_SELECT_KIND Kind { get { return kind; } }
    }
    [SerializeField]
    List<OneanySelectButtonInfofmation> buttonInformations;

    /// <summary>
    /// Indexes the list directly, so an out-of-range index throws.
    /// </summary>
    public void Select(int i_index)
    {
      if (buttonInformations == null)
      {
        return;
      }
      Select(buttonInformations[i_index].buttonObject);
    }

    /// <summary>
    /// Selects the button whose object is i_target and deselects all others; an unknown object
    /// leaves every button deselected and gray. It never toggles, so pressing a selected button
    /// keeps it selected.
    /// </summary>
    public void Select(GameObject i_target)
    {
      if (buttonInformations == null)
      {
        return;
      }
      foreach(var info in buttonInformations)
      {
        if (info.buttonObject == i_target)
        {
          info.isSelected = true;
          NGUISupport.changeButtonColor(info.buttonObject, Color.white);
        }
        else
        {
          info.isSelected = false;
          NGUISupport.changeButtonColor(info.buttonObject, Color.gray);
        }
      }
    }

    /// <summary>
    /// Besides ApplyState, this is the only way to clear a selection; OnPushButtonDefault uses it.
    /// </summary>
    public void NonSelect()
    {
      if (buttonInformations == null)
      {
        return;
      }
      buttonInformations.ForEach(x => {
        x.isSelected = false;
        NGUISupport.changeButtonColor(x.buttonObject, Color.gray);
      });
    }

    public bool IsAnySelect()
    {
      if (buttonInformations == null)
      {
        return false;
      }
      return buttonInformations.Find(x => x.isSelected == true) != null;
    }

    /// <summary>
    /// Uses the first button of that kind; a kind with no configured button reads as false, which
    /// OnPushButtonOK then saves.
    /// </summary>
    public bool GetSelectState(ONEANY_SELECT_KIND i_kind)
    {
      if (buttonInformations == null)
      {
        return false;
      }
      var buttonInformation = buttonInformations.Find(x => x.Kind == i_kind);
      if (buttonInformation == null )
      {
        return false;
      }
      return buttonInformation.isSelected;
    }

    /// <summary>
    /// Kinds missing from the dictionary keep both their flag and colour; Show passes both kinds,
    /// so buttons of those two kinds are rewritten on each open.
    /// </summary>
    public void ApplyState(Dictionary<ONEANY_SELECT_KIND, bool> i_dictionary)
    {
      if (buttonInformations == null)
      {
        return;
      }
      for (int i = 0; i < buttonInformations.Count; i++)
      {
        var info = buttonInformations[i];
        bool state = false;
        if (!i_dictionary.TryGetValue(info.Kind, out state))
        {
          continue;
        }
        info.isSelected = state;
        var color = info.isSelected ? Color.white : Color.gray;
        NGUISupport.changeButtonColor(info.buttonObject, color);
      }
    }
  }
  [SerializeField]
  OneanySelectButtons refineOnlyTypeSelectButtons;
  /// <summary>
  /// Links a tab button to the sprite name used as the window background while that tab is shown.
  /// </summary>
  [Serializable]
  public class BackgroundExtension
  {
    [SerializeField]
    UIButtonMessage dependencyButtonMessage;
    [SerializeField]
    string spriteName;

    public string SpriteName { get { return spriteName; } }

    /// <summary>
    /// Compares against the GameObject that owns the configured UIButtonMessage.
    /// </summary>
    public bool WhetherDependencyButton(GameObject buttonObject)
    {
      return dependencyButtonMessage.gameObject == buttonObject;
    }
  }
  [SerializeField]
  List<BackgroundExtension> backgroundExtensions;
  /// <summary>
  /// Optional: every access is behind a null check, and without it the name filter is neither shown
  /// nor saved.
  /// </summary>
  [SerializeField]
  UIInput searchNameInput;

  //高速化用にPrefsのキーを格納する辞書

  private static Dictionary<PrefsKeyType, string> prefsKeyTable = new Dictionary<PrefsKeyType, string>
  {
    { PrefsKeyType.RefineRarity, "REFINE_RARITY" },
    { PrefsKeyType.RefineAptitude, "REFINE_APTITUDE" },
    { PrefsKeyType.RefineMeasure, "REFINE_MEASURE" },
    { PrefsKeyType.RefineAbility, "REFINE_ABILITY" },
    { PrefsKeyType.RefineCheckbox, "REFINE_CHECKBOX" },
    { PrefsKeyType.SortOrder, "SORT_ORDER" },
    { PrefsKeyType.SortParameter, "SORT_SORT" },
    { PrefsKeyType.RefineName, "REFINE_NAME" },
  };

  /// <summary>
  /// Wraps one UICheckbox with its inspector default and kind; IsChangedFromDefault drives both the
  /// reset button and Show's default check.
  /// </summary>
  [Serializable]
  public class CheckboxInformation
  {
    [SerializeField]
    UICheckbox checkbox;
    [SerializeField]
    bool defaultState;
    [SerializeField]
    CHECK_BOX_KIND kind = CHECK_BOX_KIND.INVALID;

    Action<CheckboxInformation> onCheckboxStateChange;

    public UICheckbox Checkbox { get { return checkbox; } }
    public CHECK_BOX_KIND Kind { get { return kind; } }
    public bool IsChangedFromDefault { get { return checkbox.isChecked != defaultState; } }

    /// <summary>
    /// Called from Awake, before Show sets any state; with no checkbox assigned the entry stays
    /// inert and no callback is hooked. Sets both isChecked and startsChecked to the default.
    /// </summary>
    public void Initialize(Action<CheckboxInformation> i_onCheckboxStateChange)
    {
      if (checkbox == null)
      {
        return;
      }
      this.onCheckboxStateChange = i_onCheckboxStateChange;
      checkbox.onStateChange = new UICheckbox.OnStateChange(this.OnStateChange);
      checkbox.isChecked = checkbox.startsChecked = this.defaultState;
    }

    /// <summary>
    /// Reassigns isChecked, then snaps the check sprite's alpha to 1 or 0 with a zero-duration
    /// TweenColor so the mark matches the state at once, and finally notifies the owner.
    /// </summary>
    void OnStateChange(bool i_state)
    {
      //パパる発生防止
      checkbox.isChecked = i_state;
      UISprite checkSprite = checkbox.checkSprite;
      Color c = checkSprite.color;
      c.a = checkbox.isChecked ? 1f : 0f;
      TweenColor.Begin(checkbox.checkSprite.gameObject,0f, c);

      if(onCheckboxStateChange != null)
      {
        onCheckboxStateChange(this);
      }
    }

    /// <summary>
    /// Restores the inspector default and re-enables the checkbox, undoing a Disabled call.
    /// </summary>
    public void CheckboxStateReset()
    {
      if (checkbox == null)
      {
        return;
      }
      checkbox.isChecked = this.defaultState;
      Enabled();
    }

    /// <summary>
    /// Expects a UIButton on the checkbox object; resets its default colour to white before
    /// UpdateColor repaints it.
    /// </summary>
    public void Enabled()
    {
      if (checkbox == null)
      {
        return;
      }
      var uiButton = checkbox.GetComponent<UIButton>();
      uiButton.defaultColor = Color.white;
      uiButton.isEnabled = true; 
      uiButton.UpdateColor(true, true);
    }

    /// <summary>
    /// Grays out and blocks the checkbox while a one-of refine button is selected.
    /// </summary>
    public void Disabled(Color i_color)
    {
      if (checkbox == null)
      {
        return;
      }
      var uiButton = checkbox.GetComponent<UIButton>();
      uiButton.disabledColor = i_color;
      uiButton.isEnabled = false; 
      uiButton.UpdateColor(false, true);
    }
  }
  /// <summary>
  /// Returns the window object. Reuses an existing child named after the prefab plus "(Clone)", the
  /// suffix Unity gives instantiated copies; otherwise it loads and instantiates the prefab at
  /// local z with unit scale. For a prefabPath of "UI/Horse_Sort" it looks for "Horse_Sort(Clone)".
  /// The callback goes to callBackTarget if given, else to obj, and is set only on creation.
  /// </summary>
  public static GameObject start(GameObject obj, float z, string prefabPath, string func = "", GameObject callBackTarget = null)
  {
    SoundManager.playSe(SoundManager.SE.OK);

    GameObject self = null;
    HorseSortBox script = null;
    // Horse_32, Horse_Breedingなど
    string prefabName = Path.GetFileNameWithoutExtension(prefabPath) + "(Clone)";


    // オブジェクト作成済みかどうかのチェック。
    Transform t = obj.transform.Find(prefabName);
    if (t != null) // オブジェクト作成済み
    {
      t.gameObject.SetActive(true);
      self = t.gameObject;
      script = self.GetComponent<HorseSortBox>();
    }
    else // オブジェクトが存在しない
    {
      self = (GameObject)GameObject.Instantiate(
          Resources.Load(prefabPath));

      self.transform.parent = obj.transform;
      self.transform.localScale = new Vector3(1f, 1f, 1f);
      self.transform.localPosition = new Vector3(0, 0, z);
      script = self.GetComponent<HorseSortBox>();

      if (callBackTarget == null)
      {
        script.setCallBack(obj, func);
      }
      else
      {
        script.setCallBack(callBackTarget, func);
      }
		}
    // Hooked on every open so the input's message reaches OnInputSearchName on this window.
    if (script.searchNameInput != null)
    {
      script.searchNameInput.eventReceiver = self;
      script.searchNameInput.functionName = nameof(script.OnInputSearchName);
    }
    // Reloaded before Show so each open starts from the last saved settings, discarding edits from
    // a window closed with NG.
    script.sortPrefsParams = new HorseSortBoxPrefsParams(script.PlayerPrefsCategoryKey);
    script.Show();

    return self;
  }
  /// <summary>
  /// Strips line breaks before showing the text; the reset button follows whether the raw input is
  /// empty, so clearing the field switches it off. The name reaches prefs only when OK reads the
  /// label.
  /// </summary>
  void OnInputSearchName(string i_text)
  {
    string text = i_text.Replace("\n", string.Empty);
    searchNameInput.label.text = text;
    ResetButtonOn(!string.IsNullOrEmpty(i_text));
  }

  //引数のPrefsKeyの値を,で分解してindex番目を返す
  public static string GetSplitPrefsStringValue(string prefsKey, string defaultValue,int index)
  {
    // Returns empty for a negative index, a missing or empty pref, or an index past the end;
    // otherwise the index-th integer as text, e.g. "3,5,7" with index 1 gives "5".
    if (index < 0)
    {
      return string.Empty;
    }

    List<int> loadedList = null;
    GetListFromAppliedString(out loadedList, PreviewLabs.PlayerPrefs.GetString(prefsKey, defaultValue));
    if (loadedList == null || loadedList.Count <= 0 || index >= loadedList.Count)
    {
      return string.Empty;
    }
    else
    {
      return loadedList[index].ToString();
    }
  }

  /// <summary>
  /// Changing it after start does not reload sortPrefsParams, but later OK presses write under the
  /// new key.
  /// </summary>
  public string PlayerPrefsCategoryKey
  {
    get { return playerPrefsCategoryKey; }
    set { playerPrefsCategoryKey = value; }
  }

  /// <summary>
  /// Hooks the checkbox callbacks once per instance; Unity runs Awake during Instantiate for an
  /// active prefab, so this precedes the first Show.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();

    checkBoxInformations.ForEach( x =>
    {
      x.Initialize(this.OnPushCheckbox);
    });
  }

  /// <summary>
  /// Page lookups happen here, after start's first Show, which is fine because only the tab
  /// handlers use them.
  /// </summary>
  protected override void Start()
  {
    base.Start();

    //カテゴリ取得
    Transform target = gameObject.transform.Find("Panel/PageRefine");
    if (target != null)
      refinePageObj = target.gameObject;

    target = gameObject.transform.Find("Panel/PageSort");
    if (target != null)
      sortPageObj = target.gameObject;
  }

  // アプリケーション中常に呼ばれているので
  // 戻るボタンを押した時にする処理を書く
  void Update()
  {
    // The Android back key acts as NG, except while a scene layer is loading. Update stops once
    // OnFinishedHideTransform deactivates the object, so a closed window does not react.
    if (!UtilityFunction.WhetherPushedAndroidBackbutton())
    {
      return;
    }
    if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
    {
      return;
    }
    OnPushButtonNG();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
  }

  //ウィンドウを表示
  public void Show()
  {
    // Starts true and is cleared by any section that differs from its default; the final value
    // decides the reset button's colour.
    bool shouldBeDefaultButtonColor = true;
    //ここで下の項目の表示
    if (string.IsNullOrEmpty(sortPrefsParams.RarityStr))
    {
      // An empty rarity pref means every rarity button is selected, which counts as default.
      this.rarityButtonInformations.ForEach(x => x.isSelected = true);
    }
    else
    {
      // Otherwise a button is selected exactly when its integer id is listed; e.g. "0,10" selects
      // P and D and clears the rest.
      List<int> appliedRarityList = new List<int>();
      GetListFromAppliedString(out appliedRarityList, sortPrefsParams.RarityStr);

      for (int i = 0; i < rarityButtonInformations.Count; i++)
      {
        if (appliedRarityList.IndexOf((int)rarityButtonInformations[i].id) != -1)
        {
          rarityButtonInformations[i].isSelected = true;
        }
        else
        {
          rarityButtonInformations[i].isSelected = false;
        }
      }
      // Non-default only if some button ended up deselected; a list naming every id counts as
      // default.
      shouldBeDefaultButtonColor = (rarityButtonInformations.Find(x => !x.isSelected) != null) ? false : shouldBeDefaultButtonColor;
    }
    if (string.IsNullOrEmpty(sortPrefsParams.AptitudeStr))
    {
      this.aptitudeButtonInformations.ForEach(x => x.isSelected = true);
    }
    else
    {
      List<int> appliedAptitudeList = new List<int>();
      GetListFromAppliedString(out appliedAptitudeList, sortPrefsParams.AptitudeStr);

      for (int i = 0; i < aptitudeButtonInformations.Count; i++)
      {
        if (appliedAptitudeList.IndexOf((int)aptitudeButtonInformations[i].id) != -1)
        {
          aptitudeButtonInformations[i].isSelected = true;
        }
        else
        {
          aptitudeButtonInformations[i].isSelected = false;
        }
      }
      shouldBeDefaultButtonColor = (aptitudeButtonInformations.Find(x => !x.isSelected) != null) ? false : shouldBeDefaultButtonColor;
    }

    // The cast does not validate, so a stored int matching no ORDER_TYPE leaves every order button
    // deselected.
    ORDER_TYPE loadedOrderType = (ORDER_TYPE)sortPrefsParams.OrderType;
    for (int i = 0; i < this.orderButtonInformations.Count; i++)
    {
      if (loadedOrderType == orderButtonInformations[i].id)
      {
        orderButtonInformations[i].isSelected = true;
      }
      else
      {
        orderButtonInformations[i].isSelected = false;
      }
    }
    shouldBeDefaultButtonColor = (loadedOrderType != ORDER_TYPE.ORDER_TYPE_DESC) ? false : shouldBeDefaultButtonColor;

    SORT_TYPE loadedSortType = (SORT_TYPE)sortPrefsParams.SortType;
    for (int i = 0; i < this.sortButtonInformations.Count; i++)
    {
      if (loadedSortType == sortButtonInformations[i].id)
      {
        sortButtonInformations[i].isSelected = true;
      }
      else
      {
        sortButtonInformations[i].isSelected = false;
      }
    }
    shouldBeDefaultButtonColor = (loadedSortType != SORT_TYPE.SORT_TYPE_RANK) ? false : shouldBeDefaultButtonColor;
    //チェックボックス
    if (string.IsNullOrEmpty(sortPrefsParams.CheckBoxStr))
    {
      // With no saved checkbox list, each checkbox returns to its inspector default.
      checkBoxInformations.ForEach(x => x.CheckboxStateReset());
    }
    else
    {
      // Otherwise listed kinds are checked and every unlisted one is unchecked, then compared with
      // the inspector defaults.
      Dictionary<int, bool> refileCheckboxList = new Dictionary<int, bool>();
      GetDictFromAppliedString(out refileCheckboxList, sortPrefsParams.CheckBoxStr);
      checkBoxInformations.ForEach(x =>
      {
        if (refileCheckboxList.ContainsKey((int)x.Kind))
        {
          x.Checkbox.isChecked = refileCheckboxList[(int)x.Kind];
        }
        else
        {
          x.Checkbox.isChecked = false;
        }
      });
      shouldBeDefaultButtonColor = (checkBoxInformations.Find(x => x.IsChangedFromDefault == true) != null) ? false : shouldBeDefaultButtonColor;
    }

    //ボタン型
    Dictionary<ONEANY_SELECT_KIND, bool> oneanyRefineState = new Dictionary<ONEANY_SELECT_KIND, bool>();
    // Both one-of flags go through ApplyState; if either is set, ChangeAllButtonColorNowSelected
    // below grays the other sections.
    oneanyRefineState.Add(ONEANY_SELECT_KIND.REFILE_MEASURE, sortPrefsParams.MeasureFlag != 0);
    oneanyRefineState.Add(ONEANY_SELECT_KIND.REFINE_ABILITY, sortPrefsParams.AbilityFlag != 0);
    refineOnlyTypeSelectButtons.ApplyState(oneanyRefineState);
    shouldBeDefaultButtonColor = refineOnlyTypeSelectButtons.IsAnySelect() ? false : shouldBeDefaultButtonColor;

    if (searchNameInput != null)
    {
      searchNameInput.label.text = sortPrefsParams.SearchName;
    }
    shouldBeDefaultButtonColor = !string.IsNullOrEmpty(sortPrefsParams.SearchName) ? false : shouldBeDefaultButtonColor;


    //表示位置等を設定
    ChangeAllButtonColorNowSelected();
    ResetButtonOn(!shouldBeDefaultButtonColor);
    base.Show(0.3f);
  }

  /// <summary>
  /// Saves the window state under this instance's category key and flushes before sending
  /// BUTTON.OK, so the receiver can read the new values from prefs.
  /// </summary>
  public void OnPushButtonOK()
  {
    SoundManager.playSe(SoundManager.SE.OK);

    // Selected ids are written in list order as comma-joined integers.
    var rarityFromWindow = rarityButtonInformations.Where(x => x.isSelected == true).Select(x => (int)x.id).ToList();
    var aptitudeFromWindow = aptitudeButtonInformations.Where(x => x.isSelected == true).Select(x => (int)x.id).ToList();
    // Precondition: each list has a selected button, otherwise Find returns null here.
    var sortTypeFromWindow = (int)sortButtonInformations.Find(x => x.isSelected == true).id;
    var orderTypeFromWindow = (int)orderButtonInformations.Find(x => x.isSelected == true).id;


    PreviewLabs.PlayerPrefs.SetString(GetPrefsKey(PrefsKeyType.RefineRarity), GetAppliedStringFromList(rarityFromWindow));
    PreviewLabs.PlayerPrefs.SetString(GetPrefsKey(PrefsKeyType.RefineAptitude), GetAppliedStringFromList(aptitudeFromWindow));
    PreviewLabs.PlayerPrefs.SetBool(GetPrefsKey(PrefsKeyType.RefineMeasure), refineOnlyTypeSelectButtons.GetSelectState(ONEANY_SELECT_KIND.REFILE_MEASURE));
    PreviewLabs.PlayerPrefs.SetBool(GetPrefsKey(PrefsKeyType.RefineAbility), refineOnlyTypeSelectButtons.GetSelectState(ONEANY_SELECT_KIND.REFINE_ABILITY));
    PreviewLabs.PlayerPrefs.SetInt(GetPrefsKey(PrefsKeyType.SortOrder), orderTypeFromWindow);
    PreviewLabs.PlayerPrefs.SetInt(GetPrefsKey(PrefsKeyType.SortParameter), sortTypeFromWindow);

    // Only checked kinds are saved; Show unchecks any kind not in the list.
    var checkBoxList = checkBoxInformations.Where(x => x.Checkbox.isChecked).Select(x => (int)x.Kind).ToList();
    PreviewLabs.PlayerPrefs.SetString(GetPrefsKey(PrefsKeyType.RefineCheckbox), GetAppliedStringFromList(checkBoxList));

    if (searchNameInput != null)
    {
      PreviewLabs.PlayerPrefs.SetString(GetPrefsKey(PrefsKeyType.RefineName), searchNameInput.label.text);
    }

    PreviewLabs.PlayerPrefs.Flush();
    //コールバックをしてここでソートを行う
    if (funcName != null && funcName.CompareTo(string.Empty) != 0)
      target.SendMessage(funcName, BUTTON.OK);

    this.close();
  }
  /// <summary>
  /// Leaves prefs untouched; edits made in the window last only until the next start reloads prefs
  /// and Show reapplies them.
  /// </summary>
  public void OnPushButtonNG()
  {
    SoundManager.playSe(SoundManager.SE.CLOSE);

    //コールバックをしてここでソートを行う
    if (funcName != null && funcName.CompareTo(string.Empty) != 0)
      target.SendMessage(funcName, BUTTON.NG);

    this.close();
  }

  //デフォルトボタンが押された時に呼ばれる
  //ボタン見た目情報をデフォルトにする
  void OnPushButtonDefault()
  {
    // Puts the controls into the default state without writing prefs; the change is kept only if
    // OK follows.
    SoundManager.playSe(SoundManager.SE.OK);

    //ここでボタンのオブジェクトを回す
    refineOnlyTypeSelectButtons.NonSelect();
    // The select-all sentinel makes every rarity and aptitude button selected and white without
    // touching the reset button.
    ChangeSelectButtonMultiple(rarityButtonInformations, (RARITY_TYPE)BUTTON_ID_SELECT_ALL);
    ChangeSelectButtonMultiple(aptitudeButtonInformations, (APTITUDE_TYPE)BUTTON_ID_SELECT_ALL);
    // ChangeSelectButtonOnlyOne lights the reset button, so the ResetButtonOn(false) at the end
    // must stay last.
    ChangeSelectButtonOnlyOne(sortButtonInformations, SORT_TYPE.SORT_TYPE_RANK);
    ChangeSelectButtonOnlyOne(orderButtonInformations, ORDER_TYPE.ORDER_TYPE_DESC);
    checkBoxInformations.ForEach(x=>x.CheckboxStateReset());
    if (searchNameInput != null)
    {
      searchNameInput.label.text = string.Empty;
    }

    ResetButtonOn(false);
  }

  //ソートを押した時に呼ばれる
  void OnPushButtonSort(GameObject target)
  {
    // Shows the sort page and swaps the background to the sprite linked to the pressed tab,
    // keeping its current size.
    SoundManager.playSe(SoundManager.SE.OK);

    //カテゴリ切り替え
    categoryActivateSwitcher.Switch(sortPageObj);
    ApplyBackgroundSprite(target, isResize: false);
  }

  //リファインを押した時に呼ばれる
  void OnPushButtonRefine(GameObject target)
  {
    // Same as OnPushButtonSort, for the refine page.
    SoundManager.playSe(SoundManager.SE.OK);

    //カテゴリ切り替え
    categoryActivateSwitcher.Switch(refinePageObj);
    ApplyBackgroundSprite(target, isResize: false);
  }

  //コールバックの設定
  public void setCallBack(GameObject inTarget, string inFuncName)
  {
    target = inTarget;
    funcName = inFuncName;
  }

  public void close()
  {
    // Hides over 0.2; OnFinishedHideTransform then deactivates the object, and start later finds
    // it by name and reactivates it.
    this.Hide(0.2f);
  }
  protected override void OnFinishedHideTransform()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Ignored while a one-of button is selected. When every rarity is selected, a press narrows to
  /// just that rarity; otherwise it toggles the pressed one. E.g. with all nine selected, pressing
  /// C leaves only C, and pressing C again deselects it, leaving none.
  /// </summary>
  void OnPushButtonRankSelect(GameObject buttonObj)
  {
    if (refineOnlyTypeSelectButtons.IsAnySelect())
    {
      return;
    }

    SoundManager.playSe(SoundManager.SE.OK);

    RarityButtonInfofmation pushedButtonInfo = FindButtonInformationByObject(rarityButtonInformations, buttonObj);

    if (rarityButtonInformations.Exists(x => x.isSelected == false))
    {
      pushedButtonInfo.isSelected = !pushedButtonInfo.isSelected;
    }
    else
    {
      rarityButtonInformations.ForEach(x =>
      {
        x.isSelected = (x.id == pushedButtonInfo.id) ? true : false;
      });
    }

    // Repaints from the flags and lights the reset button; the pushed id here is never the
    // sentinel.
    ChangeSelectButtonMultiple(rarityButtonInformations, pushedButtonInfo.id);
  }

  /// <summary>
  /// Same narrow-then-toggle rule as OnPushButtonRankSelect, applied to aptitude.
  /// </summary>
  void OnPushButtonAptitudeSelect(GameObject buttonObj)
  {
    if (refineOnlyTypeSelectButtons.IsAnySelect())
    {
      return;
    }

    SoundManager.playSe(SoundManager.SE.OK);

    AptitudeButtonInfofmation pushedButtonInfo = FindButtonInformationByObject(aptitudeButtonInformations, buttonObj);

    if (aptitudeButtonInformations.Exists(x => x.isSelected == false))
    {
      pushedButtonInfo.isSelected = !pushedButtonInfo.isSelected;
    }
    else
    {
      aptitudeButtonInformations.ForEach(x =>
      {
        x.isSelected = (x.id == pushedButtonInfo.id) ? true : false;
      });
    }

    ChangeSelectButtonMultiple(aptitudeButtonInformations, pushedButtonInfo.id);
  }

  /// <summary>
  /// Single choice: the pressed order becomes the only selected one.
  /// </summary>
  void OnPushButtonOrderChange(GameObject buttonObj)
  {
    if (refineOnlyTypeSelectButtons.IsAnySelect())
    {
      return;
    }

    SoundManager.playSe(SoundManager.SE.OK);

    OrderButtonInfofmation pushedButtonInfo = FindButtonInformationByObject(orderButtonInformations, buttonObj);
    ChangeSelectButtonOnlyOne(orderButtonInformations, pushedButtonInfo.id);
  }

  /// <summary>
  /// Single choice: the pressed sort key becomes the only selected one.
  /// </summary>
  void OnPushButtonSortChange(GameObject buttonObj)
  {
    if (refineOnlyTypeSelectButtons.IsAnySelect())
    {
      return;
    }

    SoundManager.playSe(SoundManager.SE.OK);

    SortButtonInfofmation pushedButtonInfo = FindButtonInformationByObject(sortButtonInformations, buttonObj);
    ChangeSelectButtonOnlyOne(sortButtonInformations, pushedButtonInfo.id);
  }

  /// <summary>
  /// Selects only the entry whose id equals pushedButtonId, compared with EqualityComparer because
  /// U is a generic struct; entries without a button object keep their flag. Always lights the
  /// reset button, even when the choice is the default.
  /// </summary>
  void ChangeSelectButtonOnlyOne<T, U>(List<T> buttonInformations, U pushedButtonId) where T : ButtonInfofmationWithId<U> where U : struct
  {
    for (int i = 0; i < buttonInformations.Count; i++)
    {
      var info = buttonInformations[i];
      if (info.buttonObject == null)
      {
        continue;
      }
      if (EqualityComparer<U>.Default.Equals(info.id, pushedButtonId))
      {
        info.isSelected = true;
        NGUISupport.changeButtonColor(info.buttonObject, Color.white);
      }
      else
      {
        info.isSelected = false;
        NGUISupport.changeButtonColor(info.buttonObject, Color.gray);
      }
    }

    ResetButtonOn(true);
  }

  /// <summary>
  /// With the sentinel, selects and whitens every entry; otherwise repaints each entry from its
  /// existing flag, which callers set first, and lights the reset button.
  /// </summary>
  void ChangeSelectButtonMultiple<T, U>(List<T> buttonInfomations, U pushedButtonId) where T : ButtonInfofmationWithId<U> where U : struct
  {
    int countButtonSelected = 0;
    // The int sentinel is boxed and unboxed as U, which works when U is an enum backed by int,
    // such as RARITY_TYPE.
    bool isSelectedAll = EqualityComparer<U>.Default.Equals(pushedButtonId, (U)(object)BUTTON_ID_SELECT_ALL);

    for (int i = 0; i < buttonInfomations.Count; i++)
    {
      var info = buttonInfomations[i];
      if (info.buttonObject == null)
      {
        continue;
      }
      if (isSelectedAll)
      {
        info.isSelected = true;
        NGUISupport.changeButtonColor(info.buttonObject, Color.white);
        continue;
      }
      if (info.isSelected)
      {
        NGUISupport.changeButtonColor(info.buttonObject, Color.white);
        countButtonSelected++;
      }
      else
      {
        NGUISupport.changeButtonColor(info.buttonObject, Color.gray);
      }
    }

    if (!isSelectedAll)
    {
      ResetButtonOn(true);
    }
  }

  /// <summary>
  /// Makes the pressed button the sole one-of selection, grays every other section and disables the
  /// checkboxes; the reset button lights because a selection now exists.
  /// </summary>
  void OnPushButtonMeasureSelect(GameObject buttonObj)
  {
    refineOnlyTypeSelectButtons.Select(buttonObj);
    this.ChangeAllButtonColorNowSelected();
    this.ResetButtonOn(refineOnlyTypeSelectButtons.IsAnySelect());
  }

  void OnPushButtonAbilitySelect(GameObject buttonObj)
  {
    refineOnlyTypeSelectButtons.Select(buttonObj);
    this.ChangeAllButtonColorNowSelected();
    this.ResetButtonOn(refineOnlyTypeSelectButtons.IsAnySelect());
  }

  /// <summary>
  /// Lights the reset button when a checkbox leaves its default; returning to the default leaves
  /// the button as it is.
  /// </summary>
  void OnPushCheckbox(CheckboxInformation i_target)
  {
    if (i_target.IsChangedFromDefault)
    {
      this.ResetButtonOn(true);
    }
  }

  /// <summary>
  /// While a one-of button is selected, paints all four button lists gray regardless of flags and
  /// disables the checkboxes; otherwise paints selected entries white and others gray and
  /// re-enables the checkboxes. Flags are not changed, so clearing the one-of selection restores
  /// the previous look.
  /// </summary>
  void ChangeAllButtonColorNowSelected()
  {
    if (refineOnlyTypeSelectButtons.IsAnySelect())
    {
      ChangeButtonListColorInactive(rarityButtonInformations);
      ChangeButtonListColorInactive(aptitudeButtonInformations);
      ChangeButtonListColorInactive(sortButtonInformations);
      ChangeButtonListColorInactive(orderButtonInformations);
      checkBoxInformations.ForEach(x=>x.Disabled(Color.gray));
    }
    else
    {
      ChangeButtonListColorNowSelected(rarityButtonInformations);
      ChangeButtonListColorNowSelected(aptitudeButtonInformations);
      ChangeButtonListColorNowSelected(sortButtonInformations);
      ChangeButtonListColorNowSelected(orderButtonInformations);
      checkBoxInformations.ForEach(x => x.Enabled());
    }
  }

  /// <summary>
  /// Skips entries with no button object.
  /// </summary>
  void ChangeButtonListColorInactive<T>(List<T> buttonInformations) where T : ButtonInfofmationBase
  {
    for (int i = 0; i < buttonInformations.Count; i++)
    {
      var obj = buttonInformations[i].buttonObject;
      if (obj == null){
        continue;
      }
      NGUISupport.changeButtonColor(obj, Color.gray);
    }
  }

  /// <summary>
  /// Colour mirrors isSelected: white for selected, gray otherwise; entries with no button object
  /// are skipped.
  /// </summary>
  void ChangeButtonListColorNowSelected<T>(List<T> buttonInformations) where T : ButtonInfofmationBase
  {
    for (int i = 0; i < buttonInformations.Count; i++)
    {
      var button = buttonInformations[i].buttonObject;
      if (button != null)
      {
        if (buttonInformations[i].isSelected)
        {
          NGUISupport.changeButtonColor(button, Color.white);
        }
        else
        {
          NGUISupport.changeButtonColor(button, Color.gray);
        }
      }
    }
  }

  /// <summary>
  /// ListからPrefsのstringに変換する
  /// </summary>
  /// <param name="appliedList"></param>
  private string GetAppliedStringFromList(List<int> appliedList)
  {
    // Joins ids with commas, e.g. [3, 5] gives "3,5"; a null or empty list gives an empty string,
    // which the readers treat as nothing stored.
    if (appliedList == null)
    {
      return string.Empty;
    }
    var convertedList = appliedList.ConvertAll<string>(x => x.ToString());
    if (convertedList == null || convertedList.Count <= 0)
    {
      return string.Empty;
    }
    return string.Join(",", convertedList.ToArray());
  }
  /// <summary>
  /// PrefsのstringからListに変換する
  /// </summary>
  /// <param name="appliedList"></param>
  /// <param name="appliedStr"></param>
  public static void GetListFromAppliedString(out List<int> appliedlist, string appliedStr)
  {
    // Always assigns a fresh list, so callers get a non-null empty list for null or empty input.
    // Each comma piece goes through int.Parse, so a stray piece, such as the empty one after the
    // trailing comma in "3,", throws FormatException.
    appliedlist = new List<int>();
    if (string.IsNullOrEmpty(appliedStr))
    {
      return;
    }

    string[] resultStrList = appliedStr.Split(new char[] { ',' });
    for (int i = 0; i < resultStrList.Length; i++)
    {
      appliedlist.Add(int.Parse(resultStrList[i]));
    }
  }

  /// <summary>
  /// Same parsing, with every id mapped to true; a repeated id such as "1,1" makes Dictionary.Add
  /// throw ArgumentException.
  /// </summary>
  public static void GetDictFromAppliedString(out Dictionary<int, bool> appliedDict, string appliedStr)
  {
    appliedDict = new Dictionary<int, bool>();
    if (string.IsNullOrEmpty(appliedStr))
    {
      return;
    }

    string[] resultStrList = appliedStr.Split(new char[] { ',' });
    for (int i = 0; i < resultStrList.Length; i++)
    {
      appliedDict.Add(int.Parse(resultStrList[i]), true);
    }
  }

  /// <summary>
  /// Returns the first entry that owns that object, or null.
  /// </summary>
  private T FindButtonInformationByObject<T>(List<T> i_list, GameObject i_object) where T : ButtonInfofmationBase
  {
    return i_list.Find(x => x.buttonObject == i_object);
  }
  //クラス内で使うプロパティ
  public string GetPrefsKey(PrefsKeyType i_type)
  {
    // The instance form uses this window's category key and the static form an explicit one; both
    // give key + "_" + suffix, so OK writes where HorseSortBoxPrefsParams reads as long as the key
    // is unchanged.
    return playerPrefsCategoryKey + "_" + prefsKeyTable[i_type];
  }
  public static string GetPrefsKey(string i_categoryKey, PrefsKeyType i_type)
  {
    return i_categoryKey + "_" + prefsKeyTable[i_type];
  }
  void ApplyBackgroundSprite(GameObject buttonObject, bool isResize = true)
  {
    // With no matching extension the background stays as it is; MakePixelPerfect resizes it to the
    // sprite's native size only when isResize is true, which neither tab handler requests.
    BackgroundExtension backgroundExtension = backgroundExtensions.Find(x => x.WhetherDependencyButton(buttonObject));
    if (backgroundExtension == null)
    {
      return;
    }
    background.spriteName = backgroundExtension.SpriteName;
    if (isResize)
    {
      background.MakePixelPerfect();
    }
  }
  void ResetButtonOn(bool i_state)
  {
    // The reset button is found by path on each call; without it the method does nothing.
    Transform resetButton = this.transform.Find("Panel/ResetButton");
    if (resetButton == null)
    {
      return;
    }

    // A white Background sprite means the button is currently on; if that already matches i_state,
    // nothing is repainted. E.g. i_state true with a gray background repaints it white.
    bool isNowDefaultState = UtilityFunction.findChildComponent<UISprite>(resetButton, "Background").color == Color.white;
    if (isNowDefaultState == i_state)
    {
      return;
    }

    var color = i_state ? Color.white : Color.gray;
    NGUISupport.changeButtonColor(resetButton.gameObject, color);
  }
}
