/*
 * Docked popup that shows the icon, name and explanation of one breeding effect, chosen by numeric
 * ID. Show activates the object. If the popup is already displayed it only swaps the content. If
 * it is hidden, it swaps the content, moves the popup forward to DEPTH_DISPLAY and starts the base
 * show transition with the given time. When the hide transition finishes, OnFinishedHideTransform
 * puts the z depth recorded in Awake back and deactivates the object. Content is rebuilt only when
 * the ID differs from the last one shown; the text comes from a fixed switch table.
 */
using UnityEngine;

/**
 * @brief 配合効果と発動条件現示
 */
public class BreedEffectDescriptor : UIDockWidget
{
    [SerializeField]
    private UISprite icon;      // 配合理論アイコン

    [SerializeField]
    private UILabel titleLabel; // 配合理論の名前

    [SerializeField]
    private UILabel descriptionLabel;   // 配合理論の説明

    /// <summary>
    /// -1 matches no ID in the table, so the first Show always fills in the content.
    /// </summary>
    private const int INVALID_VALUE = -1;
    /// <summary>
    /// The z position used while visible; it is swapped back to defaultDepth after hiding.
    /// </summary>
    private const float DEPTH_DISPLAY = -1000.0f;

    private float defaultDepth;

    /// <summary>
    /// The last ID whose content was written, compared in ChangeDescriptionInformation to skip
    /// redundant updates.
    /// </summary>
    private int discriptBreedEffectId = INVALID_VALUE;

    /// <summary>
    /// Records the resting z before any Show has moved it to DEPTH_DISPLAY.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
 
        // 既定の表示位置を記録
        this.defaultDepth = this.transform.localPosition.z;
    }

    /// <summary>
    /// If neither IsDisplay nor IsHide is true, for example mid-transition, the object is left
    /// active and its content is not changed.
    /// </summary>
    public void Show(int i_breedEffectId, float i_time)
    {
        // 表示開始
        this.gameObject.SetActive(true);

        // 表示中の場合;
        if(this.IsDisplay() == true)
        {
            // Already visible, so only the content changes and no new transition starts.
            this.ChangeDescriptionInformation(i_breedEffectId);

            return;
        }

        // 非表示中の場合;
        if(this.IsHide() == true)
        {
            // Content is set before the depth move and the timed show, so the popup appears with
            // the new text already in place.
            this.ChangeDescriptionInformation(i_breedEffectId);

            // 奥にあるものを手前に持ってくる
            this.transform.SetLocalPositionZ(DEPTH_DISPLAY);

            // 表示開始
            this.Show(i_time);
        }
    }

    private void ChangeDescriptionInformation(int i_breedEffectId)
    {
        // For example, calling Show with 101 twice rebuilds nothing on the second call.
        if(this.discriptBreedEffectId == i_breedEffectId)
        {
            return;
        }

        if(this.icon != null)
        {
            // The sprite name is built from the ID, so 101 gives "breed_effect_101".
            // MakePixelPerfect then resizes the widget to that sprite's native size.
            var iconName = "breed_effect_" + i_breedEffectId.ToString();
            this.icon.spriteName = iconName;
            this.icon.MakePixelPerfect();
        }

        // 表示項目がある場合;
        if(this.titleLabel != null)
        {
            // descriptionLabel is written under the titleLabel check, so it must be assigned
            // whenever titleLabel is.
            string name = string.Empty;
            string description = string.Empty;

            this.ConvertIdToInformation(i_breedEffectId, out name, out description);

            this.titleLabel.text = name;
            this.descriptionLabel.text = description;
        }

        // Recorded even when icon and labels are null, so a later call with the same ID is still
        // skipped.
        this.discriptBreedEffectId = i_breedEffectId;
    }

    private void ConvertIdToInformation(int i_id, out string o_name, out string o_description)
    {
        // Case order doesn't matter here. IDs 98 to 122 and 301 to 305 have text; 112 and any
        // unlisted ID give empty strings, which blanks both labels.
        switch(i_id)
        {
            case 98:
                // Embedded \n characters in these descriptions give the explicit line breaks shown
                // in the label.
                o_name = "KGVI&QES配合";
                o_description = "父・母ともにKGVI & QESを制していると\n成立する配合理論";
                break;

            case 99:
                o_name = "BCC配合";
                o_description = "父・母ともにBCクラシックを制していると\n成立する配合理論";
                break;

            case 100:
                o_name = "凱旋門賞配合";
                o_description = "父・母ともに凱旋門賞を制していると\n成立する配合理論";
                break;

            case 101:
                o_name = "三冠配合";
                o_description = "父・母ともに国内三歳三冠を制していると\n成立する配合理論";
                break;

            case 102:
                o_name = "殿堂配合";
                o_description = "父・母ともに殿堂馬の場合成立する配合理論";
                break;

            case 103:
                o_name = "黄金配合";
                o_description = "父ステイゴールド、母父メジロマックイーン\nの場合に成立";
                break;

            case 104:
                o_name = "スピード配合";
                o_description = "父・母父・母母父・母母母父の距離下限が\n1400m以下の配合";
                break;

            case 105:
                o_name = "スタミナ配合";
                o_description = "父・母父・母母父・母母母父の距離下限が\n2000m以上の配合";
                break;

            case 106:
                o_name = "切れ味配合";
                o_description = "父・母父・母母父・母母母父の瞬発力が\nすべてAA以上の配合";
                break;

            case 107:
                o_name = "ど根性配合";
                o_description = "父・母父・母母父・母母母父の根性が\nすべてAA以上の配合";
                break;

            case 108:
                o_name = "ダート配合";
                o_description = "父・母父・母母父・母母母父の適正が\nすべてダートの配合";
                break;

            case 109:
                o_name = "エリ－ト配合";
                o_description = "父・母父・母母父・母母母父のクラスが\n全てSランク以上の配合";
                break;

            case 110:
                o_name = "雑草魂配合";
                o_description = "父・母父・母母父・母母母父のクラスが\n全てD+ランク以下の配合";
                break;

            case 111:
                o_name = "草食配合";
                o_description = "父・母父・母母父・母母母父の気性が\nすべてAA以上の配合";
                break;

            case 112:
                o_name = string.Empty;
                o_description = string.Empty;
                break;

            case 113:
                o_name = "パワー配合";
                o_description = "父・母父・母母父・母母母父の道悪が\nすべて◎の配合";
                break;

            case 116:
                o_name = "奇跡の血量";
                o_description = "３代目と４代目に、\n同一の祖先(インブリード)を持つと発生する配合";
                break;

            case 117:
                o_name = "インブリード";
                o_description = "血統表内で同一の祖先を持つと発生する配合";
                break;

            case 118:
                o_name = "インブリード(効果なし)";
                o_description = "血統表内で同一の祖先を持つが、\nインブリードによるプラス効果は持たない配合";
                break;

            case 114:
                o_name = "トリプルニックス";
                o_description = "父の系統に対して、\n母父、母母父、母母母父の3つの系統すべてが\nニックス対象の場合に発生する配合";
                break;

            case 115:
                o_name = "ダブルニックス";
                o_description = "父の系統に対して、\n母父、母母父、母母母父の3つの系統のうち2つが\nニックス対象の場合に発生する配合";
                break;

            case 119:
                o_name = "シングルニックス";
                o_description = "父の系統に対して、\n母父、母母父、母母母父の3つの系統のうち1つが\nニックス対象の場合に発生する配合";
                break;

            case 120:
                o_name = "アウトブリード";
                o_description = "血統表を見たとき、\n全て違う馬(同じ馬が重ならない)場合に\n発生する配合";
                break;

            case 121:
                o_name = "ラインブリード";
                o_description = "3代前にあたる4頭の祖先について、\nそのうち3頭が\n「同じ親系統から派生した異なる子系統」\nという条件を満たすと発生する配合";
                break;

            case 122:
                o_name = "鬼脚配合";
                o_description = "父ディープインパクト、母父ストームキャット\nの場合に成立";
                break;

            // Cases 301 to 305 share one pattern, four concatenated lines that differ only in the
            // effect name and the stat named in parentheses.
            case 301:
                o_name = "疾風配合";
                o_description
                    = "父・母父・母母父・母母母父が\n"
                    + "「疾風配合」代重ね要素\n"
                    + "(スピードが現役時にSS+以上まで成長)\n"
                    + "を満たすと成立する配合";
                break;

            case 302:
                o_name = "無尽配合";
                o_description
                    = "父・母父・母母父・母母母父が\n"
                    + "「無尽配合」代重ね要素\n"
                    + "(スタミナが現役時にSS+以上まで成長)\n"
                    + "を満たすと成立する配合";
                break;

            case 303:
                o_name = "鋭敏配合";
                o_description
                    = "父・母父・母母父・母母母父が\n"
                    + "「鋭敏配合」代重ね要素\n"
                    + "(瞬発力が現役時にSS+以上まで成長)\n"
                    + "を満たすと成立する配合";
                break;

            case 304:
                o_name = "剛毅配合";
                o_description
                    = "父・母父・母母父・母母母父が\n"
                    + "「剛毅配合」代重ね要素\n"
                    + "(根性が現役時にSS+以上まで成長)\n"
                    + "を満たすと成立する配合";
                break;

            case 305:
                o_name = "聡明配合";
                o_description
                    = "父・母父・母母父・母母母父が\n"
                    + "「聡明配合」代重ね要素\n"
                    + "(気性が現役時にSS+以上まで成長)\n"
                    + "を満たすと成立する配合";
                break;

            // Both outputs must be assigned on every path because they are out parameters.
            default:
                o_name = string.Empty;
                o_description = string.Empty;
                break;
        }
    }

    // 非表示終了時
    protected override void OnFinishedHideTransform()
    {
        // The base handler runs first, then the depth is restored so the next Show from hidden
        // starts at the resting position.
        base.OnFinishedHideTransform();

        // 奥に
        this.transform.SetLocalPositionZ(this.defaultDepth);
        // 非表示
        this.gameObject.SetActive(false);
    }
}
