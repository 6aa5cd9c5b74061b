/*
 * Controls one horse in the race lottery. Apply loads color, ranking, name and per-segment X
 * positions and times from JSON. It also builds a ten-frame sprite animation and places the horse
 * at position 0. After MoveStart, Update moves it along the positions one segment at a time.
 * Finishing segment 1 fires EffectAction and finishing segment 3 fires FinishAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// レースくじ用の馬オブジェクト制御クラス
/// </summary>
public class RacingLotteryHorse : MonoBehaviour
{
    #region 定数

    /// <summary>
    /// Starts at 1, parsed from "horse_color".
    /// </summary>
    public enum LOTTERY_HORSE_COLOR
    {
        BLUE = 1,       // 青
        YELLOW,         // 黄
        ORANGE,         // オレンジ
        VIOLET,         // 紫
        RED,            // 赤
        RAINBOW_1,      // 虹色
        RAINBOW_100,    // パーフェクト虹
    }

    #endregion


    #region 実装

    /// <summary>
    /// Frame names get two-digit suffixes 01 to 10.
    /// </summary>
    private const int HORSE_SPRITE_MAX_NUM = 10;    // 馬画像アニメーションの最大枚数

    /// <summary>
    /// Both rainbow colors use the same frames.
    /// </summary>
    private readonly Dictionary<LOTTERY_HORSE_COLOR, string> lotteryHorseSpriteNameBase = new Dictionary<LOTTERY_HORSE_COLOR, string>()
    {
        { LOTTERY_HORSE_COLOR.BLUE, "horse_blue_" },
        { LOTTERY_HORSE_COLOR.YELLOW, "horse_yellow_" },
        { LOTTERY_HORSE_COLOR.ORANGE, "horse_orange_" },
        { LOTTERY_HORSE_COLOR.VIOLET, "horse_violet_" },
        { LOTTERY_HORSE_COLOR.RED, "horse_red_" },
        { LOTTERY_HORSE_COLOR.RAINBOW_1, "horse_rainbow_" },
        { LOTTERY_HORSE_COLOR.RAINBOW_100, "horse_rainbow_" },
    };

    [SerializeField]
    private NGUISpriteAnimator spriteAnimator;      // アニメーター

    [SerializeField]
    private BezierTransformer bezierTransformer;    // ベジエ曲線

    /// <summary>
    /// Index-aligned with moveTimeList; segment k runs from position k−1 to position k.
    /// </summary>
    private List<float> movePositionList;           // X座標
    /// <summary>
    /// Entry k is the duration of segment k, so entry 0 is never read by Move.
    /// </summary>
    private List<float> moveTimeList;               // 移動にかかる時間

    private int nowMovePositionKey = 0;     // 現在のX座標インデックス


    private const int MOVE_POSITION_KEY_EFFECT_START = 1;   // 演出:スパート 開始インデックス
    /// <summary>
    /// FinishAction can only fire if movePositionList has at least 4 entries.
    /// </summary>
    private const int MOVE_POSITION_KEY_FINISH = 3;         // 演出:ゴール 開始インデックス

    private float timeCounter = 0f;         // 移動時間をカウント,MoveStart呼び出し時にリセットする
    /// <summary>
    /// Set by MoveStart and cleared once the last position is reached.
    /// </summary>
    private bool moveFlag = false;          // TrueならUpdateで移動処理を実行する


    /// <summary>
    /// 馬の毛色
    /// </summary>
    public LOTTERY_HORSE_COLOR HorseColor
    {
        get;
        private set;
    }

    /// <summary>
    /// 馬の着順
    /// </summary>
    public int Ranking
    {
        get;
        private set;
    }

    /// <summary>
    /// 馬名
    /// </summary>
    public string HorseName
    {
        get;
        private set;
    }

    /// <summary>
    /// Backing delegate for EffectAction; Move invokes it once, on finishing segment 1.
    /// </summary>
    private Action effectAction;    // 1位のみエフェクト処理に入った際に実行される
    public event Action EffectAction
    {
        add
        {
            this.effectAction += value;
        }

        remove
        {
            this.effectAction -= value;
        }
    }

    /// <summary>
    /// Backing delegate for FinishAction; Move invokes it once, on finishing segment 3.
    /// </summary>
    private Action finishAction;    // 1位のみゴールに入った際に実行される
    public event Action FinishAction
    {
        add
        {
            this.finishAction += value;
        }

        remove
        {
            this.finishAction -= value;
        }
    }

    #endregion


    #region 実装
    /*--------------------------------------------------------------*/
    /* publicメソッド                                               */
    /*--------------------------------------------------------------*/

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="i_json">馬情報JSON</param>
    /// <param name="i_prodictionType">演出タイプ</param>
    public void Apply(JSONObject i_json, LayerRacingLottery.PRODUCTION_TYPE i_prodictionType)
    {
        this.HorseColor = (LOTTERY_HORSE_COLOR)JsonUtility.getByJsonToStringWithParseInteger(i_json, "horse_color", 0);
        this.Ranking = JsonUtility.getByJsonToStringWithParseInteger(i_json, "ranking", 0);
        this.movePositionList = JsonUtility.getByJsonToFloatList(i_json, "move_position");
        this.moveTimeList = JsonUtility.getByJsonToFloatList(i_json, "move_time");
        this.HorseName = JsonUtility.getByJsonToString(i_json, "horse_name", string.Empty);

        // アニメーション
        List<string> spriteNameList = new List<string>();

        // アニメーション作成
        for(int i = 1; i <= HORSE_SPRITE_MAX_NUM; ++i)
        {
            // For example, BLUE with i = 3 gives "horse_blue_03".
            string spriteName = this.lotteryHorseSpriteNameBase[this.HorseColor] + string.Format("{0:D2}", i);

            spriteNameList.Add(spriteName);
        }
        this.spriteAnimator.CurrentAnimationSet.spriteNameList = spriteNameList;

        // 移動設定
        this.nowMovePositionKey = 0;
        // Until MoveStart, the horse sits at position 0.
        this.transform.SetLocalPositionX(this.movePositionList[this.nowMovePositionKey]);
    }

    private void Update()
    {
        if(this.moveFlag)
        {
            this.Move();
        }
    }

    /// <summary>
    /// 移動スタート
    /// </summary>
    public void MoveStart()
    {
        // Starts at a random frame from 0 to 9, since the integer Range excludes its maximum.
        this.spriteAnimator.PlayAniation(0, UnityEngine.Random.Range(0, HORSE_SPRITE_MAX_NUM));

        // 移動処理スタート
        this.timeCounter = 0f;
        // Starting at 1 makes the first segment go from position 0 to position 1.
        this.nowMovePositionKey = MOVE_POSITION_KEY_EFFECT_START;
        this.moveFlag = true;
    }


    #endregion


    #region 実装
    /*--------------------------------------------------------------*/
    /* privateメソッド                                              */
    /*--------------------------------------------------------------*/

    /// <summary>
    /// 馬の移動
    /// </summary>
    private void Move()
    {
        this.timeCounter += Time.deltaTime;
        // The clamp keeps key−1 from going below 0 on the lerp below.
        this.nowMovePositionKey = Mathf.Clamp(this.nowMovePositionKey, MOVE_POSITION_KEY_EFFECT_START, this.movePositionList.Count - 1);

        // 現在の座標から、次の座標に移動するまでの所要時間は、
        // 次の座標のindexから判断して取れるようはてな

        float rate = Mathf.Clamp(this.timeCounter / this.moveTimeList[this.nowMovePositionKey], 0f, 1f);
        // Example: positions [0, 100], time for segment 1 is 2; after 1 s the rate is 0.5 and X is
        // 50.
        var currentPositionX = Mathf.Lerp(this.movePositionList[this.nowMovePositionKey - 1], this.movePositionList[this.nowMovePositionKey], rate);
        this.transform.SetLocalPositionX(currentPositionX);

        // Events and the index change happen only on the frame where the segment completes.
        if(rate < 1f)
        {
            // 補間中の場合は早期リターン
            return;
        }

        // ここから補間完了
        if(this.nowMovePositionKey == MOVE_POSITION_KEY_EFFECT_START)
        {
            // エフェクトスタート
            if(this.effectAction != null)
            {
                this.effectAction();
            }
        }

        if(this.nowMovePositionKey == MOVE_POSITION_KEY_FINISH)
        {
            // 終了
            if(this.finishAction != null)
            {
                this.finishAction();
            }
        }

        // 次のindexへ
        this.nowMovePositionKey += 1;
        // Each segment's time is counted from zero.
        this.timeCounter = 0f;

        // Past the last position, movement stops.
        if(this.movePositionList.Count <= this.nowMovePositionKey)
        {
            // 全座標に到達したら移動終了
            this.moveFlag = false;
        }
    }

    #endregion
}
