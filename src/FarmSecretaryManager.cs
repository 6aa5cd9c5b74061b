/*
 * Tracks staged-reward progress held in stepArray, which callers set with boxed ints indexed by
 * STEP: [0] is the wizard level and [2] is the level of the training reward already received. From
 * those two values it decides whether missions remain, which facility messages have not yet been
 * shown, and how many training menu entries exist. getStep and the first two checks return
 * defaults when stepArray is null, but getTrainingMenuCount reads it without a check.
 */
using System.Collections;

public class FarmSecretaryManager
{    
    /**
     * シークレタリーの初期化ステップ番号。
     */
    public enum STEP {
        MAIN        = 0,    /*!<メイン */
        REWARD      = 1,    /*!<報酬 */
        TRAINING    = 2,    /*!<調教施設報酬 */
    }

    // ウィザード段階MAX
    public static int MISSION_LV_MAX = 4;

    // 段階報酬ミッション未達成である
    private bool isNewMission = false;

    // 段階報酬変数
    public ArrayList stepArray;

    // 調教施設追加時のメッセージ
    private string[] trainingComment = new string[] {
        "ウッド調教コースが追加されました！ウッド調教では距離適正を伸ばすことができますよ。",
        "坂路調教コースが追加されました！坂路調教では瞬発力を伸ばすことができますよ。",
        "ゲート調教施設が追加されました！ゲート調教ではスタートの早さに影響するゲートを伸ばすことができますよ。",
        "プール調教施設が追加されました！プール調教では複数の能力がバランスよく鍛えられますよ。",
    };

    public bool IsNewMission
    {
        set { this.isNewMission = value; }
        get { return this.isNewMission; }
    }

    /**
     * 段階報酬ミッションがまだ存在しているか
     */
    public bool isSecretaryMissionIcon()
    {
        bool isActive = false;

        if (this.stepArray != null)
        {
            // Missions count as remaining while the wizard level is below MISSION_LV_MAX (4).
            if ((int)this.stepArray[0] < MISSION_LV_MAX)
                isActive = true;
        }

        return isActive;
    }

    /**
     * 未受領の調教施設追加メッセージを返す
     * @return メッセージ配列 (なければ null)
     */
    public string[] getTrainingRewardText()
    {
        string[] texts = null;

        if (this.stepArray != null)
        {
            if ((int)this.stepArray[0] > (int)this.stepArray[2])
            {
                ArrayList textAry = new ArrayList();

                // Collects the messages from index [2] up to [0]−1. For example, [0] = 3 and [2] =
                // 1 return the second and third messages.
                for (int i = (int)this.stepArray[2]; i < (int)this.stepArray[0]; i++)
                {
                    textAry.Add(this.trainingComment[i]);
                }
                texts = (string[])textAry.ToArray(typeof(string));
            }
        }

        return texts;
    }

    //=====================================================
    // 段階報酬解放対策
    // Lv3 = 1
    // Lv4 = 2
    // Lv5 = 3
    // Lv6 = 4
    // stepArray[0] ウィザードLv
    // stepArray[2] ミッション報酬Lv (この報酬Lvと比較しstepArray[0]が大きい場合は未受領)
    //=====================================================
    /// <summary>
    /// 調教のminigame.xmlテーブルに入っている項目数を返す。
    /// </summary>
    /// <returns>調教のminigame.xmlテーブルに入っている項目数</returns>
    public int getTrainingMenuCount()
    {
        // noneRewardCount ... 報酬項目でないもの数 / training = 2
        int itemCount = 2;

        itemCount += (int)this.stepArray[2];
        // The result is 2 plus the larger of the two levels. For example, [0] = 3 and [2] = 1 give
        // 5, and [0] = 1 and [2] = 1 give 3.
        if ((int)this.stepArray[0] > (int)this.stepArray[2])
        {
            itemCount = 2 + (int)this.stepArray[0];
        }

        return itemCount;
    }

    public int getStep(STEP step = STEP.MAIN)
    {
        int sp = 0;
        // A null stepArray returns 0 for every step.
        if (this.stepArray != null)
            sp = (int)this.stepArray[(int)step];

        return sp;
    }
}
