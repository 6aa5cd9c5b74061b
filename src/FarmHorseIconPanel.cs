/*
 * Manages the row of horse tiles on the farm screen and the two count windows beside it. addIcon
 * creates a tile from the prefab, places it at x = 160 × index and names it with a two-digit
 * index. delIcon and setStatus find a tile again by that same name. iconCount counts the live
 * tiles and decides where the farm and stable count windows sit, and setCount fills those windows'
 * labels, including the remaining time for upgraded levels.
 */
using UnityEngine;

public class FarmHorseIconPanel : MonoBehaviour {

	/// <summary>
	/// The prefix for tile names; with the "D2" format, index 3 becomes "FarmHorseIcon03". addIcon,
	/// delIcon and setStatus all build the name the same way.
	/// </summary>
	public static string HORSE_ICON = "FarmHorseIcon";

    // @UI
	private GameObject horseCountFarmObj;
	private GameObject horseCountStableObj;

    /// <summary>
    /// Goes up in addIcon and down in delIcon, but only when the tile was found. It alone decides
    /// where the count windows are placed.
    /// </summary>
    private int iconCount;

    /**
     * Awake is called when an enabled script instance is being loaded.
     */
    private void Awake() {
        // Cached in Awake because setHorseCountWindowPosition, which addIcon and delIcon call, and
        // setCount both use these objects directly.
        horseCountFarmObj = this.transform.Find("FarmHorseCountFarm").gameObject;
        horseCountStableObj = this.transform.Find("FarmHorseCountStable").gameObject;
    }

    // Use this for initialization
	void Start () {
        
	}

    // Update is called once per frame
	void Update () {

    }

    /**
     * アイコンを削除
     * @param index
     */
    public void delIcon(int index) {
        string iconName = HORSE_ICON + index.ToString("D2");
        Transform tr = this.transform.Find(iconName);
        if (tr != null) {
            // Object.Destroy takes effect only at the end of the frame, so a Find with the same
            // name in this frame can still return the tile even though iconCount has already
            // dropped.
            UnityEngine.Object.Destroy(tr.gameObject);
            iconCount--;

            setHorseCountWindowPosition();
        }
    }

    /**
     * アイコンを追加する
     * @param index
     * @return
     */
    public GameObject addIcon(int index) {
        GameObject horseIconObj = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmHorseIcon"));
        horseIconObj.transform.parent = this.transform;
        horseIconObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Tiles are spaced 160 units apart on a fixed row at y = -120; for example, index 2 sits
        // at x = 320.
        horseIconObj.transform.localPosition = new Vector3(160*index, -120, -1);
        horseIconObj.name = HORSE_ICON + index.ToString("D2");
        iconCount++;

        setHorseCountWindowPosition();

        return horseIconObj;
    }

    public void setHorseCountWindowPosition() {
        int horseCount = iconCount;
        // 馬数ウィンドウの移動
        if (horseCount > 0) {
            horseCountFarmObj.transform.localPosition = new Vector3(-200f, -120f, -1f);
            // If the tiles fill indexes 0 to horseCount−1, the stable window lands 40 units past
            // the last tile's x. For example, 3 tiles puts the last tile at 320 and the window at
            // 160×3+40 = 520.
            horseCountStableObj.transform.localPosition = new Vector3(160 * horseCount + 40, -120f, -1f);
        } else {
            // With no tiles the two windows move together, the farm window to -120 and the stable
            // window to 80.
            horseCountFarmObj.transform.localPosition = new Vector3(-120f, -120f, -1f);
            horseCountStableObj.transform.localPosition = new Vector3(80f, -120f, -1f);
        }
    }

    /**
     * 状態による表示変更
     * @param index
     * @param horsebase
     */
	public void setStatus(int index, HorseBase horsebase) {
        HorseBase.STATUS status = horsebase.Status;

        // FarmHorseIconを探す。
        string childName = HORSE_ICON + index.ToString("D2");
        // Throws if no tile with this index was added first, because the Find result is
        // dereferenced without a check.
        GameObject iconPanel = this.transform.Find(childName).gameObject;
        FarmHorseIcon iconObj = iconPanel.GetComponent<FarmHorseIcon>();
		iconObj.setStatus(horsebase);
	}

    /// <summary>
    /// 馬数ウィンドウのテキスト変更
    /// </summary>
    /// <param name="farmLv">牧場Lv</param>
    /// <param name="stableLv">厩舎Lv</param>
    /// <param name="breedinfCount">繁殖牝馬数</param>
    /// <param name="breedingLimt">繁殖牝馬数制限</param>
    /// <param name="farmCount">牧場中の馬数</param>
    /// <param name="farmLimit">牧場中の馬数制限</param>
    /// <param name="stableCount">厩舎中の馬数</param>
    /// <param name="stableLimit">厩舎中の馬数制限</param>
    /// <param name="farmDateLimit">牧場Lvの効果時限</param>
    /// <param name="stableDateLimit">厩舎Lvの効果時限</param>
    public void setCount(int farmLv, int stableLv, int breedinfCount, int breedingLimt, int farmCount, int farmLimit, int stableCount, int stableLimit, int farmDateLimit, int stableDateLimit) {
        UILabel label = horseCountFarmObj.transform.Find("Label(Breeding)").GetComponent<UILabel>();
        label.text = "繁殖牝馬：" + breedinfCount + "/" + breedingLimt;

        label = horseCountFarmObj.transform.Find("Label(Farm)").GetComponent<UILabel>();
        label.text = "幼駒："+ farmCount +"/" + farmLimit;

        label = horseCountStableObj.transform.Find("Label(Stable)").GetComponent<UILabel>();
        label.text = "競走馬：" + stableCount + "/" + stableLimit;

        label = horseCountFarmObj.transform.Find("Label(Title)").GetComponent<UILabel>();
        label.text = getFarmName(farmLv);
        // Only levels 2 and up show a remaining time: the limit minus the calendar's current date,
        // in the same units that getDateString expects.
        if (farmLv >= 2) {
            int farmDate = farmDateLimit - SingletonMonoBehaviour<DataManager>.Instance.calender.date;
            label.text += "(残" + getDateString(farmDate) + ")"; 
        }

        label = horseCountStableObj.transform.Find("Label(Title)").GetComponent<UILabel>();
        label.text = getStableName(stableLv);
        if (stableLv >= 2) {
            int stableDate = stableDateLimit - SingletonMonoBehaviour<DataManager>.Instance.calender.date;
            label.text += "(残" + getDateString(stableDate) + ")"; 
        }
    }


    /// <summary>
    /// 日付から年、月にして返す。
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    private string getDateString(int date) {
        string dateString = string.Empty;
        // Counts 4 date units as one month and 48 as one year. For example, 100 → 25 months → year
        // 2, month 1 → "2年1ヶ月".
        int year = date / 4 / 12;
        int month = date / 4 % 12;
        if (year > 0) {
            dateString += string.Empty + year + "年";
        }
        // The month part is shown when it is nonzero or when there is no year part, so 2 gives
        // "0ヶ月" and 96 gives just "2年".
        if (month > 0 || year == 0) {
            dateString += string.Empty + month + "ヶ月";
        }
        return dateString;
    }

    /// <summary>
    /// Lvから牧場名を返す。
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private string getFarmName(int level) {
        string name = string.Empty;
        // Levels outside 1 to 4 return an empty name, and getStableName follows the same rule.
        switch (level) {
            case 1:
                name = "小牧場";
                break;
            case 2:
                name = "中牧場";
                break;
            case 3:
                name = "大牧場";
                break;
            case 4:
                name = "巨大牧場";
                break;
        }
        return name;
    }
    /// <summary>
    /// Lvから厩舎名を返す。
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private string getStableName(int level) {
        string name = string.Empty;
        switch (level) {
        case 1:
            name = "小厩舎";
            break;
        case 2:
            name = "中厩舎";
            break;
        case 3:
            name = "大厩舎";
            break;
        case 4:
            name = "巨大厩舎";
            break;
        }
        return name;
    }
}
