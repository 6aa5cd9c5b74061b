/*
 * Displays one ability on a plate widget. AbilityInformation holds the fields read from one JSON
 * entry, and CreateAbilityInformationListByJson builds a list of them from the "ability_array"
 * member. Apply writes the name, activation rate, icon and a shortened explanation into whichever
 * widgets are assigned. It then swaps the plate sprite to the ability's colour and tints the
 * widgets grey for black plates and white otherwise. The plate keeps its size class because the
 * sprite name table is chosen by matching the sprite name already shown against the large, middle
 * and small tables.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// アビリティビジュアライザー管理クラス.
/// </summary>
public class AbilityVisualizer : MonoBehaviour
{
    /// <summary>
    /// Data for one ability; the string fields start empty so display code can test them with
    /// IsNullOrEmpty.
    /// </summary>
    public class AbilityInformation
    {
        /// <summary>
        /// Position of the entry in the source JSON array.
        /// </summary>
        public int index = 0;
        public string name = string.Empty;
        public string iconName = string.Empty;
        public string explain = string.Empty;
        /// <summary>
        /// Kept as the strings received; Apply parses them to integers only when both are present
        /// and not "0".
        /// </summary>
        public string invokedRate = string.Empty;
        public string addRate = string.Empty;
        /// <summary>
        /// Stays at Color_Black, the enum value 0, when the JSON has no plate_color, since None is
        /// -1 and is not the default.
        /// </summary>
        public PlateColorType plateColorType;

        public AbilityInformation()
        {
        }

        public void Apply(int i_index, JSONObject i_json)
        {
            index = i_index;
            iconName = JsonUtility.getByJsonToString(i_json, "icon_name", string.Empty);
            name = JsonUtility.getByJsonToString(i_json, "name", string.Empty);
            explain = JsonUtility.getByJsonToString(i_json, "detail", string.Empty);
            invokedRate = JsonUtility.getByJsonToString(i_json, "invoked_rate", string.Empty);
            addRate = JsonUtility.getByJsonToString(i_json, "add_rate", string.Empty);

            string plateColor = JsonUtility.getByJsonToString(i_json, "plate_color", string.Empty);
            // Enum.Parse ignores case here, so "color_blue" maps to Color_Blue; a string matching
            // no member name or number throws ArgumentException.
            if (!string.IsNullOrEmpty(plateColor))
            {
                plateColorType = (PlateColorType)System.Enum.Parse(typeof(PlateColorType), JsonUtility.getByJsonToString(i_json, "plate_color", string.Empty), true);
            }
        }

        /// <summary>
        /// Copies the display fields into a new instance; index keeps its default value.
        /// </summary>
        public AbilityInformation Clone()
        {
            var cloned = new AbilityInformation();

            cloned.name = name;
            cloned.iconName = iconName;
            cloned.explain = explain;
            cloned.invokedRate = invokedRate;
            cloned.addRate = addRate;
            cloned.plateColorType = plateColorType;

            return cloned;
        }

        /// <summary>
        /// Blue and yellow plates count as inherited abilities; every other colour, None included,
        /// does not.
        /// </summary>
        public bool IsInheritAbility()
        {
            if (plateColorType == PlateColorType.Color_Blue ||
                plateColorType == PlateColorType.Color_Yellow)
            {
                return true;
            }

            return false;
        }
    }

    public enum PlateColorType
    {
        None = -1,
        Color_Black = 0,
        Color_Blue,
        Color_Red,
        Color_Yellow,
        Color_Green,
    }

    [SerializeField]
    private UILabel                         nameLabel;
    [SerializeField]
    private NGUILabelAutoScroller           explainLabeler;
    [SerializeField]
    private UILabel                         invokedRateLabel;
    [SerializeField]
    private UISprite                        iconSprite;
    [SerializeField]
    private UISprite                        plateSprite;

    /// <summary>
    /// When the joined explanation grows past this many characters, it is cut to this length and
    /// "..." is appended.
    /// </summary>
    private int                             maxExplainLength = 25;
    /// <summary>
    /// The large, middle and small tables map each colour to a sprite name;
    /// FindPlateSpriteNameTable picks one of them by the sprite currently shown.
    /// </summary>
    private Dictionary<PlateColorType, string> plateLargeSpriteNameTable = new Dictionary<PlateColorType, string>()
    {
        { PlateColorType.Color_Black, "img_plate_ability_L_black" },
        { PlateColorType.Color_Blue, "img_plate_ability_L_blue" },
        { PlateColorType.Color_Red, "img_plate_ability_L_red" },
        { PlateColorType.Color_Yellow, "img_plate_ability_L_yellow"  },
        { PlateColorType.Color_Green, "img_plate_ability_L_green"  }
    };
    private Dictionary<PlateColorType, string> plateMiddleSpriteNameTable = new Dictionary<PlateColorType, string>()
    {
        { PlateColorType.Color_Black, "img_plate_ability_M_black" },
        { PlateColorType.Color_Blue, "img_plate_ability_M_blue" },
        { PlateColorType.Color_Red, "img_plate_ability_M_red" },
        { PlateColorType.Color_Yellow, "img_plate_ability_M_yellow"  },
        { PlateColorType.Color_Green, "img_plate_ability_M_green"  }
    };

    private Dictionary<PlateColorType, string> plateSmallSpriteNameTable = new Dictionary<PlateColorType, string>()
    {
        { PlateColorType.Color_Black, "img_plate_ability_S_black" },
        { PlateColorType.Color_Blue, "img_plate_ability_S_blue" },
        { PlateColorType.Color_Red, "img_plate_ability_S_red" },
        { PlateColorType.Color_Yellow, "img_plate_ability_S_yellow"  },
        { PlateColorType.Color_Green, "img_plate_ability_S_green"  }
    };

    /// <summary>
    /// The information passed to the last Apply call.
    /// </summary>
    public AbilityInformation AbilityInformaiton { get; private set; }

    /// <summary>
    /// Write-only: true tints the widgets grey, false sets them back to white.
    /// </summary>
    public bool LockColor {
        set {
            if (value)
            {
                SwitchWidgetsColor(Color.gray);
            }
            else
            {
                SwitchWidgetsColor(Color.white);
            }
        }
    }

    /// <summary>
    /// Json情報が正しいか判定し、正しい場合はアビリティ情報生成処理
    /// 不正なJsonの場合はnullを返す.
    /// </summary>
    /// <returns>生成したAbilityInformationもしくはnull</returns>
    public static List<AbilityInformation> CreateAbilityInformationListByJson(JSONObject i_json)
    {
        JSONObject jsonAbilityArray = JsonUtility.getByJsonToJSONObject(i_json, "ability_array");
        var abilityInformations = new List<AbilityInformation>();
        // A null element discards the entries built so far and null is returned; each entry gets
        // its array position i as index.
        for (int i = 0; i < jsonAbilityArray.list.Count; i++)
        {
            JSONObject jsonAbility = jsonAbilityArray[i];
            if (jsonAbility == null)
            {
                return null;
            }

            var abilityInformation = new AbilityInformation();

            abilityInformation.Apply(i, jsonAbility);
            abilityInformations.Add(abilityInformation);
        }

        return abilityInformations;
    }

    public void Apply(AbilityInformation i_information)
    {
        AbilityInformaiton = i_information;

        if (nameLabel != null)
        {
            nameLabel.text = AbilityInformaiton.name;
        }

        if (invokedRateLabel != null)
        {
            // An empty or "0" rate clears the label; otherwise the base rate is shown and the
            // added rate, when present and not "0", is appended as a result.
            if (!string.IsNullOrEmpty(AbilityInformaiton.invokedRate) && AbilityInformaiton.invokedRate != "0")
            {
                invokedRateLabel.text = "発動率：" + AbilityInformaiton.invokedRate + "%";

                if (!string.IsNullOrEmpty(AbilityInformaiton.addRate) && AbilityInformaiton.addRate != "0")
                {
                    var invokedRate = int.Parse(AbilityInformaiton.invokedRate);
                    var add = int.Parse(AbilityInformaiton.addRate);

                    string color = "[FF0000]";
                    if (add < 0)
                    {
                        color = "[0000FF]";
                    }

                    // For example, invokedRate "30" and addRate "5" give "発動率：30% ⇒
                    // [FF0000]35[-]%", and addRate "-5" gives [0000FF] with 25; the bracketed
                    // codes are colour markup for the label.
                    invokedRateLabel.text += " ⇒ " + color + (invokedRate + add).ToString() + "[-]%";
                }
            }
            else
            {
                invokedRateLabel.text = string.Empty;
            }
        }

        if (iconSprite != null)
        {
            if (!string.IsNullOrEmpty(AbilityInformaiton.iconName))
            {
                iconSprite.gameObject.SetActive(true);
                iconSprite.spriteName = AbilityInformaiton.iconName;
                // Resizes the sprite to its source pixel size after the name changes.
                iconSprite.MakePixelPerfect();
            }
            else
            {
                iconSprite.gameObject.SetActive(false);
            }
        }

        if (explainLabeler != null)
        {
            // 改行文字で区切る
            string[] explainSplitedByT = AbilityInformaiton.explain.Split('\n');
            string comboExplain = string.Empty;
            // Lines are joined without a separator and cut once they pass maxExplainLength. For
            // example, two 15-character lines make 30, which is cut to 25 plus "..."; any later
            // line is appended and then cut away again, so the text stays the same.
            for (int i = 0; i < explainSplitedByT.Length; i++)
            {
                comboExplain += explainSplitedByT[i];

                // 文字数をオーバーしていた場合は切り捨て
                if (maxExplainLength < comboExplain.Length) { comboExplain = comboExplain.Substring(0, maxExplainLength) + "..."; }
            }
            explainLabeler.SetText(comboExplain);
        }

        // The colour is applied before LockColor, which greys out black plates.
        ChangePlateColor(AbilityInformaiton.plateColorType);

        LockColor = (AbilityInformaiton.plateColorType == PlateColorType.Color_Black);
    }

    public void ChangePlateColor(PlateColorType i_color_type)
    {
		if (plateSprite == null) { return; }

        // The size class is read from the sprite currently set, so "img_plate_ability_M_black"
        // selects the middle table and the new sprite is also middle-sized.
        Dictionary<PlateColorType, string> table = FindPlateSpriteNameTable(plateSprite.spriteName);

		string plateSpriteName = string.Empty;
		// A colour missing from the table, such as None, leaves the sprite unchanged and logs a
		// message.
		if (!table.TryGetValue(i_color_type, out plateSpriteName)) {
			Debug.Log("FrameAbility ChangePlateSprite : not contains color type.");
			return;
		}

		plateSprite.spriteName = plateSpriteName;
        plateSprite.MakePixelPerfect();
    }

    private void SwitchWidgetsColor(Color i_color)
    {
        UtilityNGUI.SetUIWidgetColor(nameLabel, i_color);
        UtilityNGUI.SetUIWidgetColor(iconSprite, i_color);
        UtilityNGUI.SetUIWidgetColor(plateSprite, i_color);

        if (explainLabeler != null)
        {
            UtilityNGUI.SetUIWidgetColor(explainLabeler.ScrollLabel, i_color);
        }
    }

    /// <summary>
    /// Checks the large, then the middle, then the small table and returns the first that has
    /// i_spriteName as a value. Null is returned when none matches, because an unmatched
    /// FirstOrDefault yields a default pair whose Value is null.
    /// </summary>
    private Dictionary<PlateColorType, string> FindPlateSpriteNameTable(string i_spriteName)
    {
        KeyValuePair<PlateColorType, string> data = default(KeyValuePair<PlateColorType, string>);

        data = plateLargeSpriteNameTable.FirstOrDefault(x => x.Value == i_spriteName);
        if (!string.IsNullOrEmpty(data.Value))
        {
            return plateLargeSpriteNameTable;
        }

        data = plateMiddleSpriteNameTable.FirstOrDefault(x => x.Value == i_spriteName);
        if (!string.IsNullOrEmpty(data.Value))
        {
            return plateMiddleSpriteNameTable;
        }

        data = plateSmallSpriteNameTable.FirstOrDefault(x => x.Value == i_spriteName);
        if (!string.IsNullOrEmpty(data.Value))
        {
            return plateSmallSpriteNameTable;
        }

        return null;
    }
}
