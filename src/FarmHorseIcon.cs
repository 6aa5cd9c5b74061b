/*
 * Shows one horse's tile in the farm row and keeps it in step with that horse's state. setStatus
 * reads the horse's STATUS once and passes the pieces to the change methods, which swap the
 * background, name, type, rank, frame and horse sprites and set up the action balloon. Each method
 * finds its child by a fixed name under this transform, so those names must match the prefab; a
 * Find that returns null makes the following .gameObject throw. enableButton tints the same
 * sprites grey and toggles the button, and pushButtonIcon passes clicks up the hierarchy.
 */
using UnityEngine;

public class FarmHorseIcon : MonoBehaviour {

    // 調教アイコン画像
    private const string TRAINING_ICON_IMG = "img_baloon_training";

    // 出走アイコン画像
    private const string RACE_ICON_IMG = "img_baloon_race";

    // 交配アイコン画像
    private const string BREED_ICON_IMG = "img_baloon_breed";

    /**
     * Use this for initialization
     */
    void Start() {

    }

    /**
     * Update is called once per frame
     */
    void Update() {
    }

    /**
    * アイコンボタンを押したことをレイヤーに通知する
    * @param obj FarmHorseIconPanel オブジェクト
    */
    void pushButtonIcon(GameObject obj) {
        // Climbs exactly four parents, so the object that handles pushButtonIcon must sit four
        // levels above this icon in the hierarchy; SendMessage then calls that handler by name.
        Transform transform = this.transform.parent.parent.parent.parent;
        transform.gameObject.SendMessage("pushButtonIcon", obj);
    }

    /**
     * ボタンのアクティブ設定
     * @param flag アクティブ
     */
    public void enableButton(bool flag) {
        // Enabled tiles are drawn at full white and disabled ones at half grey; the same colour
        // goes to the horse, type and capacity sprites, so the whole tile dims together.
        Color bgColor1 = new Color(1.0f, 1.0f, 1.0f);
        if (!flag) {
            bgColor1 = new Color(0.5f, 0.5f, 0.5f);
        }

        GameObject buttonObj = this.transform.Find("Button").gameObject;
        UtilityNGUI.EnableUIButton(buttonObj, flag, false);

        GameObject iconObj = this.transform.Find("Sprite (iconHorse)").gameObject;
        NGUISupport.changeSpriteColor(iconObj, bgColor1);

        GameObject colorObj = this.transform.Find("Sprite (HorseType)").gameObject;
        NGUISupport.changeSpriteColor(colorObj, bgColor1);

        GameObject capacitySprObj = this.transform.Find("Sprite (Capacity)").gameObject;
        NGUISupport.changeSpriteColor(capacitySprObj, bgColor1);
    }

    /**
     * 背景差し替え
     * @param sprName スプライト名
     */
    public void changeSpriteBg(string sprName) {
        GameObject bgSprObj1 = this.transform.Find("Button/Background").gameObject;
        NGUISupport.changeSpriteImage(bgSprObj1, sprName);
    }

    /**
     * 名前の差し替え
     * @param name 名前
     */
    public void changeHorseName(string name) {
        GameObject nameLabelObj1 = this.transform.Find("Label(HorseName)").gameObject;
        UILabel nameLabel = nameLabelObj1.GetComponent<UILabel>();
        nameLabel.text = name;
    }

    /**
     * 馬タイプの差し替え
     * @param spriteName 名前
     */
    public void changeHorseType(string sprName) {
        GameObject sprObj = this.transform.Find("Sprite (HorseType)").gameObject;
        NGUISupport.changeSpriteImage(sprObj, sprName);
        // After the sprite is swapped the type sprite is set to a fixed 62x30 scale, so it is
        // drawn at that size whatever the new sprite's own dimensions are.
        sprObj.transform.localScale = new Vector3(62, 30, 1);
    }

    /**
     * @brief        馬のクラス画像を変更する。
     * @param capacity   馬クラス
     */
    public void changeSpriteCapacity(int capacity) {
        string spriteName = UtilityProject.getRankSpriteName(capacity);

        // The rank sprite name from UtilityProject gets the suffix "Icon", so the atlas must
        // contain a sprite with that suffixed name for every rank.
        spriteName = spriteName + "Icon";

        GameObject sprObj = this.transform.Find("Sprite (Capacity)").gameObject;
        NGUISupport.changeSpriteImage(sprObj, spriteName);
    }

    /**
     * 馬アイコン画像の差し替え
     * @param hairColor
     */
    public void changeHorseIcon(int hairColor, string modelName) {
        GameObject iconSprObj1 = this.transform.Find("Sprite (iconHorse)").gameObject;
        // The name is built from the hair colour and an age suffix: for example, hairColor 3 with
        // model "horseBaby" or "horseBabyHi" gives "FarmIconHorse3_b", and any other model name
        // gives "FarmIconHorse3_a".
        string spriteName = "FarmIconHorse" + hairColor;
        if (modelName == "horseBabyHi" || modelName == "horseBaby")
        {
            spriteName += "_b"; // 幼駒
        }
        else
        {
            spriteName += "_a"; // 成長
        }
        NGUISupport.changeSpriteImage(iconSprObj1, spriteName);
    }

    /**
     * 動作可能アイコンの差し替え
     * @param horsebase
     */
    public void changeActiveIcon(HorseBase horsebase) {
        GameObject actionIconObj = this.transform.Find("Sprite (CanAction)").gameObject;
        HorseBase.STATUS status = horsebase.Status;
        // The stable branch applies only to horses in state 1 whose restCount is 0. Inside it the
        // training balloon takes priority: the race check runs only once TrainingFlag is nonzero.
        if (status.State == 1 && status.restCount == 0) { // 走り終わっている厩舎中の馬
            if (status.TrainingFlag == 0) { // 調教を一度も行っていない
                NGUISupport.changeSpriteImage(actionIconObj, TRAINING_ICON_IMG);
                actionIconObj.SetActive(true);
            }
            else if (status.RaceJoinFlag == 0) { // 初出走可能な年齢でまだ初出走してていない場合
                // 現在の歳馬より出走可能かを判定
                
                bool isOver = isOverAgeToJoinNewComersRace(status.Age);

                // The race balloon appears only when the horse's age is already past the newcomer
                // window, as decided by isOverAgeToJoinNewComersRace below.
                if (isOver) { // 新馬の出走可能期間より現歳馬が1歳上 > 1歳立馬時初出走対策
                    NGUISupport.changeSpriteImage(actionIconObj, RACE_ICON_IMG);
                    actionIconObj.SetActive(true);
                }
                else { // 新馬の出走可能期間より現歳馬が1歳上より以外
                    actionIconObj.SetActive(false);
                }
            }
        }
        else if (horsebase.checkBreedingMonth()) { // 牧場の馬 (進歩繁殖可能月チェック
            NGUISupport.changeSpriteImage(actionIconObj, BREED_ICON_IMG);
            actionIconObj.SetActive(true);
        }
        else {
            actionIconObj.SetActive(false);
        }
    }

    /**
     * 牧場の馬枠アイコンの差し替え
     * @param abilityIconType
     */
    public void changeFrameType(int abilityIconType) {
        GameObject iconSprObj = this.transform.Find("Sprite (iconFrame)").gameObject;
        string spriteName = "FarmIconFrame_" + abilityIconType;
        NGUISupport.changeSpriteImage(iconSprObj, spriteName);
    }

    /**
     * 状態による表示変更
     * @param horsebase
     */
    public void setStatus(HorseBase horsebase) {
        HorseBase.STATUS status = horsebase.Status;

		string spriteName = string.Empty;
		// States 0 and 2 both use the farm background and state 1 uses the stable background; any
		// other state passes an empty sprite name to changeSpriteBg.
		switch(status.State) {
		case 0://牧場
			spriteName = "FarmIconFarm";
			break;
		case 1://厩舎
			spriteName = "FarmIconStable";
			break;
		case 2://移動
			spriteName = "FarmIconFarm";
			break;
		default:
			break;
		}

		changeSpriteBg(spriteName);
		changeHorseName(status.Name);

		string HorseTypeSrpName = UtilityProject.getClassSpriteName(status);

		changeHorseType(HorseTypeSrpName);
		changeFrameType(status.abilityIconType);
		changeSpriteCapacity(status.rankCapacity);

        // 年齢によるモデル差し替え
        string modelName = UtilityProject.getHorseModelName(status.State, status.Age);
		changeHorseIcon(status.hairColor, modelName);
		// Receives the whole HorseBase rather than STATUS because the breeding branch calls
		// checkBreedingMonth on the horse itself.
		changeActiveIcon(horsebase);
    }

    /// <summary>
    /// 新馬の出走可能期間より現歳馬が1歳上？
    /// </summary>
    /// <param name="age">現年齢</param>
    /// <returns>true:新馬の出走可能期間より現歳馬が1歳上 / :false:それ以外</returns>
    private bool isOverAgeToJoinNewComersRace(int age)
    {
        // 3歳馬日付更新前まで
        if (UtilityProject.getHorseAge(age) == 2)
        {
            // For age category 2 the answer depends on the in-game calendar: it is true from month
            // 6 onward and false before it. Category 3 and above is always true, and any lower
            // category is false.
            return SingletonMonoBehaviour<DataManager>.Instance.calender.month >= 6;
        }

        // 4歳馬日付更新前まで
        if (UtilityProject.getHorseAge(age) >= 3)
        {
            return true;
        }

        return false;
    }
}
