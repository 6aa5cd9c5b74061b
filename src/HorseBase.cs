using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * デザインで使う馬縫製用のスクリプト
 */
public class HorseBase : HorseAnimationBase
{
    /// <summary>
    /// Plain data record for one horse. The constructor gives every field a value, and getStatus
    /// fills a different subset depending on State. The total methods below all use the same
    /// weighting: speed counts three times and the other six abilities count once each.
    /// </summary>
    public class STATUS
    {
        // 撫でる時活力のを上げる値
        public const float STROKE_VALUE = 0.1f;

        // 名前
        public string Name;

        // ID
        public int Id;

        // 預かり場での位置
        public int placeIndex;

        // 色
        public int Color;

        // 年齢
        public int Age;

        // 性別
        public int Sex;

        // 状態
        public int State;

        // ランク
        public int lifeRank;

        // 経験系の能力アイコンタイプ
        public int abilityIconType;

        //毛色
        public int hairColor;
        //顔斑紋
        public int headWhitespot;
        //左前足足袋
        public int legWhitespotFL;
        //右前足足袋
        public int legWhitespotFR;
        //左後足足袋
        public int legWhitespotBL;
        //右後足足袋
        public int legWhitespotBR;

        // 血系統
        public string Phylesis;

        // 父馬名
        public string Father;

        // 母馬名
        public string Mother;

        // 成長曲線データ
        public int growthPeak;

        // 入厩なし日数
        public int stableDate;

        // 馬体重
        public int Weight;

        // 前走馬体重
        public int WeightOldRace;

        // 最高体重
        public int WeightBest;

        // 賞金
        public int ReceptionMoney;

        // 総賞金
        public int AllMoney;

        // 出走数
        public int RecordCount;

        // 1着数
        public int RecordWin;

        // 気性
        public int Mentality;

        // 気性値
        public int MentalityForce;

        // 成長率
        public float GrowthGauge;

        // 疲れ
        public float Tired;

        // G1勝利数
        public int G1Win;

        // レース参加フラグ
        public int RaceJoinFlag;

        // トレーニングフラグ
        public int TrainingFlag;

        // 撫でるフラグ
        public bool strokeFlag;

        // ピーク越えフラグ
        public int peakOverFlg;

        // 休んだ回数(追加された場合する場合があります)
        public int restCount;

        // レースモード
        public int raceMode;

        // 過去の戦績１
        public string History1;

        // 過去の戦績２
        public string History2;

        // 過去の戦績３
        public string History3;

        // 交配回数
        public int breedingCount;

        // クラス
        public int rankClass;

        // ランク：胴長ランク
        public int rankCapacity;

        // ランク：成長型ランク
        public string rankGrowth;

        // ランク：距離適正ダートランク
        public string rankDirt;

        // ランク：距離適性芝ランク
        public string rankDistance;

        // ランク：スピードランク
        public int rankSpeed;

        // ランク：体力ランク
        public int rankStamina;

        // ランク：瞬発力ランク
        public int rankAccelerate;

        // ランク：闘志ランク
        public int rankSpirit;

        // ランク：精神力ランク
        public int rankTemperament;

        // ランク：発馬出脚ランク
        public int rankGate;

        // ランク：脚質ランク
        public string rankRunningStyle;

        // ランク：馬力ランク
        public int rankPower;

        // ランク：血統ランク
        public string rankPhylesis;

        // ランク：毛色ランク
        public string rankHair;


        // ランク：小回りランク
        public int rankSmallTurning;

        // ランク：右回りランク
        public int rankTurnR;

        // ランク：左回りランク
        public int rankTurnL;

        // ランク：不良馬場ランク
        public int rankBadTrack;

        // ランク：坂コースランク
        public int rankSlope;

        // 能力成長合計値总属性成长(number)
        public int total_max_percent;

        // スピード
        public int speed;

        // スタミナ
        public int stamina;

        // 加速
        public int accelerate;

        // 闘志
        public int spirit;

        // 精神力
        public int temperament;

        // 発馬
        public int gate;

        // 距離
        public int distance;

        // 距離(参考値)
        public int good_distance;

        // 現在の最大値
        public int max_speed;
        /// <summary>
        /// The max_ group is summed by getParamTotalMax. getStatus reads it only for State 1.
        /// </summary>
        public int max_stamina;
        public int max_accelerate;
        public int max_spirit;
        public int max_temperament;
        public int max_gate;
        public int max_distance;

        // 現在の最小値
        public int min_speed;
        /// <summary>
        /// The min_ group is summed by getParamTotalMin. getTotalMaxPercent subtracts that sum as
        /// its floor.
        /// </summary>
        public int min_stamina;
        public int min_accelerate;
        public int min_spirit;
        public int min_temperament;
        public int min_gate;
        public int min_distance;

        // 未計算前の現在値
        public int calc_speed;
        /// <summary>
        /// The calc_ group is summed by getParamTotalNow, which getTotalMaxPercent treats as the
        /// current total.
        /// </summary>
        public int calc_stamina;
        public int calc_accelerate;
        public int calc_spirit;
        public int calc_temperament;
        public int calc_gate;
        public int calc_distance;

        // 未計算前の現在最大値
        public int calc_max_speed;
        /// <summary>
        /// The calc_max_ group is summed only by getParamTotalMaxNow. getTotalMaxPercent does not
        /// use it.
        /// </summary>
        public int calc_max_stamina;
        public int calc_max_accelerate;
        public int calc_max_spirit;
        public int calc_max_temperament;
        public int calc_max_gate;
        public int calc_max_distance;

        // 距離状態を示す補正値の最小値
        public int distance_min;

        // 距離状態を示す補正値の現在値
        public int distance_now;

        // 距離状態を示す補正値の現在のそのままの値
        public int distance_now_as_it_is;

        // 距離状態を示す補正値の現在の根本の値(端数切捨で整数化)
        public int distance_now_source;

        // 距離状態を示す補正値の最大値
        public int distance_max;

        // 距離状態を示す補正値の適正距離の長さ
        public int distance_max_length;

        // 距離状態を示す補正値の最大値の最小値と現在値
        public int max_distance_min;
        /// <summary>
        /// getStatus does not read these from the Hashtable, so a parsed status keeps their default
        /// of 0.
        /// </summary>
        public int max_distance_now;
        public int max_distance_now_as_it_is;

        // スタミナ,スピード,瞬発力,距離,発馬,精神力,力み
        public int max_now_diff_speed;
        /// <summary>
        /// getStatus fills all seven differences for State 1. No method shown here computes them
        /// locally.
        /// </summary>
        public int max_now_diff_stamina;
        public int max_now_diff_accelerate;
        public int max_now_diff_distance;
        public int max_now_diff_spirit;
        public int max_now_diff_temperament;
        public int max_now_diff_gate;

        /// <summary>
        /// Nothing in getStatus sets the after_ values, so after parsing they hold the
        /// constructor's 0.
        /// </summary>
        public int after_speed_percent;
        public int after_stamina_percent;
        public int after_accelerate_percent;
        public int after_gate_percent;
        public int after_temperament_percent;
        public int after_spirit_percent;
        public int after_distance_param;

        /// <summary>
        /// For State 1, getStatus fills the speed, stamina, accelerate, spirit, temperament and
        /// gate variants of before_ and one_. before_distance_param and one_distance_percent keep
        /// their constructor value.
        /// </summary>
        public int before_distance_param;
        public int before_speed_percent;
        public int before_stamina_percent;
        public int before_accelerate_percent;
        public int before_gate_percent;
        public int before_temperament_percent;
        public int before_spirit_percent;
        public int one_speed_percent;
        public int one_stamina_percent;
        public int one_accelerate_percent;
        public int one_distance_percent;
        public int one_gate_percent;
        public int one_temperament_percent;
        public int one_spirit_percent;

        /// <summary>
        /// These are not set by getStatus. afterDistanceRankId is a string while the other six are
        /// ints.
        /// </summary>
        public int afterSpeedRankId;
        public int afterStaminaRankId;
        public int afterAccelerateRankId;
        public string afterDistanceRankId;
        public int afterGateRankId;
        public int afterTemperamentRankId;
        public int afterSpiritRankId;

        // 能力値成長ピーク年齢
        public int fin_peak_age;

        // 能力値成長ピーク年齢（のちの計算に使用する変数）
        public int peak_age;
        /// <summary>
        /// peak_age, fin_peak_age and min_age are read together from the Hashtable for State 1
        /// only.
        /// </summary>
        public int min_age;

        /// <summary>
        /// Sets defaults so a status built without parsing is usable. Strings start empty rather
        /// than null. The non-zero defaults are placeIndex -1, hairColor 1, stableDate 144, Weight
        /// 350, WeightOldRace 370, WeightBest 350, Mentality 10 and breedingCount 1. getStatus can
        /// later replace a string with null, because "as string" yields null for a missing key.
        /// </summary>
        public STATUS()
        {
            Name = string.Empty;
            Id = 0;
            placeIndex = -1;
            Color = 0;
            Age = 0;
            Sex = 0;
            State = 0;
            lifeRank = 0;
            abilityIconType = 0;

            //毛色
            hairColor = 1;
            //顔斑紋
            headWhitespot = 0;
            //左前足足袋
            legWhitespotFL = 0;
            //右前足足袋
            legWhitespotFR = 0;
            //左後足足袋
            legWhitespotBL = 0;
            //右後足足袋
            legWhitespotBR = 0;

            Phylesis = string.Empty;
            Father = string.Empty;
            Mother = string.Empty;
            growthPeak = 0;
            stableDate = 144;
            Weight = 350;
            WeightOldRace = 370;
            WeightBest = 350;
            ReceptionMoney = 0;
            AllMoney = 0;
            RecordCount = 0;
            RecordWin = 0;
            Mentality = 10;
            MentalityForce = 0;
            GrowthGauge = 0f;
            Tired = 0f;
            G1Win = 0;
            RaceJoinFlag = 0;
            TrainingFlag = 0;
            peakOverFlg = 0;
            strokeFlag = false;
            restCount = 0;
            raceMode = 0;

            History1 = string.Empty;
            History2 = string.Empty;
            History3 = string.Empty;
            // A default of 1 already satisfies the breedingCount > 0 part of checkBreedingMonth. A
            // value of 0 makes that check false in every month.
            breedingCount = 1;
            rankClass = 0;
            rankCapacity = 0;
            rankGrowth = string.Empty;
            rankDirt = string.Empty;
            rankDistance = string.Empty;
            rankSpeed = 0;
            rankStamina = 0;
            rankAccelerate = 0;
            rankSpirit = 0;
            rankTemperament = 0;
            rankGate = 0;
            rankRunningStyle = string.Empty;
            rankPower = 0;
            rankPhylesis = string.Empty;
            rankHair = string.Empty;

            rankSmallTurning = 0;
            rankTurnR = 0;
            rankTurnL = 0;
            rankBadTrack = 0;
            rankSlope = 0;
            total_max_percent = 0;
            speed = 0;
            stamina = 0;
            accelerate = 0;
            spirit = 0;
            temperament = 0;
            gate = 0;
            distance = 0;
            good_distance = 0;
            max_speed = 0;
            max_stamina = 0;
            max_accelerate = 0;
            max_spirit = 0;
            max_temperament = 0;
            max_gate = 0;
            max_distance = 0;
            min_speed = 0;
            min_stamina = 0;
            min_accelerate = 0;
            min_spirit = 0;
            min_temperament = 0;
            min_gate = 0;
            min_distance = 0;
            calc_speed = 0;
            calc_stamina = 0;
            calc_accelerate = 0;
            calc_spirit = 0;
            calc_temperament = 0;
            calc_gate = 0;
            calc_distance = 0;
            calc_max_speed = 0;
            calc_max_stamina = 0;
            calc_max_accelerate = 0;
            calc_max_spirit = 0;
            calc_max_temperament = 0;
            calc_max_gate = 0;
            calc_max_distance = 0;
            max_distance_min = 0;
            max_distance_now = 0;
            distance_min = 0;
            distance_now = 0;
            distance_now_as_it_is = 0;
            distance_now_source = 0;
            distance_max = 0;
            distance_max_length = 0;
            max_now_diff_speed = 0;
            max_now_diff_stamina = 0;
            max_now_diff_accelerate = 0;
            max_now_diff_distance = 0;
            max_now_diff_spirit = 0;
            max_now_diff_temperament = 0;
            max_now_diff_gate = 0;
            after_speed_percent = 0;
            after_stamina_percent = 0;
            after_accelerate_percent = 0;
            after_distance_param = 0;
            after_gate_percent = 0;
            after_temperament_percent = 0;
            after_spirit_percent = 0;
            before_speed_percent = 0;
            before_stamina_percent = 0;
            before_accelerate_percent = 0;
            before_distance_param = 0;
            before_gate_percent = 0;
            before_temperament_percent = 0;
            before_spirit_percent = 0;
            one_speed_percent = 0;
            one_stamina_percent = 0;
            one_accelerate_percent = 0;
            one_distance_percent = 0;
            one_gate_percent = 0;
            one_temperament_percent = 0;
            one_spirit_percent = 0;
            afterSpeedRankId = 0;
            afterStaminaRankId = 0;
            afterAccelerateRankId = 0;
            afterDistanceRankId = string.Empty;
            afterGateRankId = 0;
            afterTemperamentRankId = 0;
            afterSpiritRankId = 0;
            fin_peak_age = 0;
            peak_age = 0;
            min_age = 0;
        }

        /**
         * 総属性伸び率を計算する
         * 
         * @param int
         *            addParam
         * @return
         */
        public int getTotalMaxPercent(int addParam = 0)
        {
            // 能力トータル値の最小値
            int diffParamTotal = getParamTotalMin();
            // 能力値のトータル値のピークの時
            int numParamTotal = getParamTotalPeak() + addParam;
            // 能力値のトータル値の現在値
            int numParamTotalNow = getParamTotalNow() + addParam;
            // G1を取ったときの能力のトータル最大値－最小値
            float diffParamTotalClear = getNumBetweenMaxAndMin();
            // 出したいパーセント
            float percent = 0.0f;
            // percent becomes the smaller of the peak total and the current total (each raised by
            // addParam), minus the minimum total. The growth measure therefore stops rising once
            // the current total passes the peak. diffParamTotalClear is a float, so the division
            // below is float division and keeps fractions instead of truncating.
            if (numParamTotal <= numParamTotalNow)
            {
                percent = numParamTotal - diffParamTotal;
            }
            else
            {
                percent = numParamTotalNow - diffParamTotal;
            }
            // Example: min total 100 and max total 300 give diffParamTotalClear 200. With peak 250
            // and current 200, percent is 200 - 100 = 100. Then 100 / 200 * 10000 = 5000, times
            // 0.1 is 500, and if getRankCapacityPercent returns 100 the factor is 1.0, giving
            // about 500 before float rounding. If the max and min totals are equal, the division
            // is by zero and produces infinity or NaN before the int cast.
            int resultTotalParam = (int)(Mathf.Floor(Mathf.Floor(percent / diffParamTotalClear * 10000) * STATUS.STROKE_VALUE
            * (HorseStatusDefine.getRankCapacityPercent(this.rankCapacity) * 0.01f)));
            return resultTotalParam;
        }

        /**
         * G1取った時のステータスの最大値と最小値の差
         * 
         * @return
         */
        public int getNumBetweenMaxAndMin()
        {
            // Uses the max_ and min_ fields, not the calc_max_ ones. The result is negative when
            // the min_ total exceeds the max_ total.
            int totalParamNowMax = getParamTotalMax();
            int totalParamNowMin = getParamTotalMin();
            return totalParamNowMax - totalParamNowMin;
        }

        /**
         * 現在値でのトータル1％分を
         * 計算する
         * @return
         */
        public int getTotalOnePercent()
        {
            // The 0.01 scales the whole difference, so this is (max - min)*0.01.
            // If that result is negative or large, the floor can give
            // zero or a negative number.
            int result = (int)(Mathf.Floor(1 / ((getParamTotalMax() - getParamTotalMin()) * 0.01f) * 1000));
            // Example: a max total of 300 and a min total of 100 give 200 * 0.01 = 2, and 1 / 2 *
            // 1000 = 500. Equal totals make the divisor 0 and the float result infinite.
            return result;
        }

        /**
         * サラブレットジェネレーター最大値
         * 
         * @return
         */
        public int getParamTotalMax()
        {
            // Example: all seven max_ values at 10 give 10 * 3 + 6 * 10 = 90. The other total
            // methods sum their own field group in the same way.
            int totalParamNowMax = this.max_speed * 3 + this.max_stamina + this.max_accelerate +
                this.max_distance + this.max_gate + this.max_temperament + this.max_spirit;
            return totalParamNowMax;
        }

        /**
         * 現在のステータスの最大値
         */
        public int getParamTotalMaxNow()
        {
            // Same weighting, applied to the calc_max_ fields.
            int totalParamNowMax = this.calc_max_speed * 3 + this.calc_max_stamina + this.calc_max_accelerate +
                this.calc_max_distance + this.calc_max_gate + this.calc_max_temperament + this.calc_max_spirit;
            return totalParamNowMax;
        }

        /**
         * サラブレットジェネレーターの現在値の最小値
         * 
         * @return
         */
        public int getParamTotalMin()
        {
            // Same weighting over the min_ fields. This is the baseline that getTotalMaxPercent
            // and getNumBetweenMaxAndMin subtract.
            int total = this.min_speed * 3 + this.min_stamina + this.min_accelerate +
                this.min_distance + this.min_gate + this.min_temperament + this.min_spirit;
            return total;
        }

        /**
         * サラブレットジェネレーターのピーク値
         * 
         * @return
         */
        public int getParamTotalPeak()
        {
            // Same weighting over the plain ability fields, which getStatus fills from keys such
            // as "speed" for State 1.
            int total = speed * 3 + stamina + accelerate +
                distance + gate + temperament + spirit;
            return total;
        }

        /**
         * サラブレットジェネレーターのトータル値
         * 
         * @return
         */
        public int getParamTotalNow()
        {
            // Same weighting over the calc_ fields. getTotalMaxPercent compares this against the
            // peak total.
            int total = calc_speed * 3 + calc_stamina + calc_accelerate +
                calc_distance + calc_gate + calc_temperament + calc_spirit;
            return total;
        }
	}
    /// <summary>
    /// Members take the values 0 to 5 in declaration order. State is stored as an int and compared
    /// to these values: RACEHORSE is 1 in checkSyonnbori, and getStatus and checkBreedingMonth use
    /// the literals 0, 1 and 2. CARD, RETIREMENT and BORN fall into getStatus's default branch.
    /// </summary>
    public enum STATE
    {
        BEFORE,
        RACEHORSE,
        BROODMARE,
        CARD,
        RETIREMENT,
        BORN
    }

    public const string OBJECT_NAME_HORSE_SHADOW = "horse_shadow";

    private const string TEXTURE_DIRECTORY = "textures/horseJockeyHorse/";
    private const string TEXTURE_DIRECTORY_JOCKEY = "textures/horseJockeyJockey/";
    private const string TEXTURE_DIRECTORY_MARK = "textures/horseAdult/mark/";
    private const string TEXTURE_DIRECTORY_NAKED = "textures/horseAdult/body/";
    /// <summary>
    /// The localPosition y that loadTexture moves the model to while textures load. The real y is
    /// kept in popPositionY.
    /// </summary>
    private const float ASSET_LODING_POS_Y = -2000f;

    /// <summary>
    /// Root model object. loadTexture and setHorseTexture move it, and changeLayer walks it. It is
    /// set by both createHorse and setHorse.
    /// </summary>
    public GameObject HorseObject;
    public HorseBase.STATUS Status;
    public AnimationBase Anime;
    /// <summary>
    /// Set by createHorse to the prefab name. createHorse searches for this name plus "(Clone)"
    /// when it looks for an existing instance. setHorse leaves it unset.
    /// </summary>
    public string modelName;
    public bool statusMode;

    // 幼馬かどうか
    protected bool babyFlag;
    // なでるフラグ
    protected bool strokeFlag;
    // アニメーションカウント用
    public int animationCount;
    /// <summary>
    /// Holds one of the ANIME_PHASE_ values. updateStatusAnime starts a stroke only in WAIT and
    /// returns to WAIT when the stroke animation ends. changeAnimeMode and setAnimationPhase also
    /// overwrite it.
    /// </summary>
    public int animationPhase;
    // テクスチャを更新するフラグ
    protected bool updateTextureFlag;
    // 鳴き声を出すまでの時間
    protected float neighSeTime = -1.0f;
    // なでるアニメーション前のアニメ
    protected int strokeOldAnime = -1;
    /// <summary>
    /// テクスチャロード中に馬を見えない位置へ移動させるかフラグ
    /// </summary>
    public volatile bool loadingHideFlag = true;
    /// <summary>
    /// テクスチャロード終了時に表示・非表示を切り替えるかフラグ
    /// </summary>
    private bool switchActivateAtLoadFinished;

    /// <summary>
    /// ロードしたテクスチャを表示・非表示に使うフラグ(switchActivateAtLoadFinishedのフラグがtrue場合のみ)
    /// </summary>
    private bool switchActivateAtLoadFinishedActivateFlag;

    /// <summary>
    /// Set false when a load is issued and true when any load completes. With overlapping loads it
    /// turns true at the first completion, not when loadingCount reaches zero.
    /// </summary>
    private bool isLoadFinised;

    /// <summary>
    /// 表示位置のY座標
    /// </summary>
    private float popPositionY;

    /// <summary>
    /// テクスチャロード発行数
    /// </summary>
    private int loadingCount;

    /// <summary>
    /// アニメ取得用のリストです。
    /// アニメの種類別で入れられており、Animatorの番号と同じです
    /// </summary>
    protected ArrayList animeList = new ArrayList();
    /// <summary>
    /// Indices into animeList. The base setUpAnime adds nothing, so animeList must be filled in
    /// this order before the animation code runs. Index 0 is always read, indices 4, 6 and 7 are
    /// read on a stroke, and index 8 is read only while checkSyonnbori is true. ArrayList throws
    /// ArgumentOutOfRangeException for a missing index.
    /// </summary>
    protected const int ANIME_WAIT = 0;
    protected const int ANIME_EAT = 1;
    protected const int ANIME_NECK_ROTATE = 2;
    protected const int ANIME_LEG_UP = 3;
    protected const int ANIME_NECK_SHAKE = 4;
    protected const int ANIME_TAIL_ANGRY = 5;
    protected const int ANIME_NECK_STRETCH = 6;
    protected const int ANIME_NECK_LITTLE = 7;
    // しょんぼりアニメーション (減量時とか　項目が増えました。)
    protected const int ANIME_SYONNBORI = 8;

    // アニメーションの段階
    protected const int ANIME_PHASE_WAIT = 0;
    protected const int ANIME_PHASE_DOING = 1;
    protected const int ANIME_PHASE_STROKE = 2;

    /// <summary>
    /// テクスチャロードの終了コールバック
    /// </summary>
    private event Action onTextureAssetLoadFinished;
    /// <summary>
    /// テクスチャロードの終了コールバック
    /// </summary>
    public event Action OnTextureAssetLoadFinished
    {
        // Forwards subscriptions to the private event. setHorseTexture raises it only when
        // loadingHideFlag is true and the outstanding count drops to zero, so with loadingHideFlag
        // false it is never raised.
        add
        {
            onTextureAssetLoadFinished += value;
        }
        remove
        {
            onTextureAssetLoadFinished -= value;
        }
    }
    /// <summary>
    /// テクスチャロード起動時に、NowLoadingを起動するか
    /// </summary>
    public bool UseNowLoadingOnLoadTexture { get; set; }

    /// <summary>
    /// Unity runs Awake inside AddComponent on an active object. createHorse and setHorse therefore
    /// overwrite this default Status immediately after adding the component. Anime is not yet
    /// assigned at this point.
    /// </summary>
    private void Awake()
    {
        Status = new HorseBase.STATUS();
        statusMode = false;
        babyFlag = false;
        // loadTexture and setHorseTexture each read this flag separately. Changing it while a load
        // is outstanding leaves nowLoadingStart and nowLoadingEnd unpaired.
        UseNowLoadingOnLoadTexture = true;
    }

    // Use this for initialization
    void Start()
    {
    }

    /**
     * ステータスの時のアニメーションの設定
     */
    protected void updateStatusAnime()
    {
        // アニメーション中じゃ無い時ランダムでアニメーションをする
        if (animationPhase == ANIME_PHASE_WAIT && !Anime.isAnimation())
        {
            // Restarts the idle loop whenever nothing is playing in the WAIT phase. This block
            // runs before the stroke block, so in a frame where both act, the stroke animation
            // started below replaces the idle one.
            string anime = getWaitAnime();
            Anime.playAnimationNow(anime, 0, WrapMode.Loop);
            if (checkSyonnbori())
            {
                Anime.speed = 0.5f;
            }
        }

        // なでるフラグが立っている時は(無い場合はなし)
        // ストロークアニメーション設定
        if (strokeFlag)
        {
            // 通常状態
            if (animationPhase == ANIME_PHASE_WAIT)
            {
                // Picks a stroke animation that differs from the previous one. maxCount is
                // decremented only on a differing pick, and the first such pick already passes the
                // test (100 >= 0), so the loop ends on the first id unequal to strokeOldAnime.
                // That is two of the three outcomes on each pass. Before any stroke,
                // strokeOldAnime is -1 and any pick ends the loop.
                int id = -1;
                int maxCount = 100;
                while (true)
                {
                    // The int overload of Random.Range excludes the upper bound, so the result is
                    // 0, 1 or 2, and 2 takes the default branch.
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            // 首を上げてのびのび
                            id = HorseBase.ANIME_NECK_STRETCH;
                            break;
                        case 1:
                            // 体を振る
                            id = HorseBase.ANIME_NECK_SHAKE;
                            break;
                        default:
                            // 首を下げる
                            id = HorseBase.ANIME_NECK_LITTLE;
                            break;
                    }
                    // 一つ前のやつと違う奴が出てくるまで回す
                    if (strokeOldAnime != id)
                    {
                        if (maxCount-- >= 0)
                        {
                            break;
                        }
                    }
                }
                // Remembers the choice so the next stroke avoids repeating it.
                strokeOldAnime = id;

                // アニメーションを再生
                Anime.changeAnimationNow((string)animeList[id], WrapMode.Once);
                // From here on the else branch waits for the one-shot animation to end instead of
                // starting another.
                animationPhase = ANIME_PHASE_STROKE;

                // 鳴き声の再生予約
                if (id == ANIME_NECK_SHAKE) neighSeTime = 0.5f;
            }
            else
            {
                // 再生が終了していたら
                if (!Anime.isAnimation())
                {
                    // Returns to animeList[0] directly rather than through getWaitAnime. Clearing
                    // strokeFlag means each stroke() call yields one animation, and calls made
                    // while one plays add nothing. crossFadeSpeed stays at 0.3 until
                    // changeAnimeMode sets it again.
                    Anime.crossFadeSpeed = 0.3f;
                    Anime.changeAnimationNow((string)animeList[ANIME_WAIT], WrapMode.Once);
                    animationPhase = ANIME_PHASE_WAIT;
                    strokeFlag = false;
                }
            }
        }


        // 鳴き声
        if (neighSeTime >= 0)
        {
            // A negative neighSeTime means no neigh is pending. The sound plays on the frame the
            // timer crosses below zero, and the timer then stays negative, so it plays once. At 60
            // fps, 0.5 lasts about 30 frames.
            neighSeTime -= Time.deltaTime;

            if (neighSeTime < 0.0f)
            {
                // 鳴き声を再生

                if (!babyFlag)
                {
                    // babyFlag is false after Awake, so the adult neigh is chosen unless babyFlag
                    // is set later.
                    SoundManager.playSe(SoundManager.SE.HORSE_NEIGH, 1.0f);
                }
                else
                {
                    SoundManager.playSe(SoundManager.SE.HORSE_CHILD_NEIGH, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Builds a STATUS from a Hashtable whose values are strings. A missing required key or a
    /// non-string value becomes null through "as string", and int.Parse then throws. int.Parse uses
    /// the current culture, while the floats below use the invariant culture, so "0.5" parses
    /// regardless of locale. The common fields are read first, and then the State switch decides
    /// which further keys are required.
    /// </summary>
    public static HorseBase.STATUS getStatus(Hashtable info)
	{
		HorseBase.STATUS status = new HorseBase.STATUS();
		status.Name = info["name"] as string;
		status.Id = int.Parse(info["horse_id"] as string);
		// hair_color is read twice, into Color here and into hairColor below, so the two always
		// hold the same value after parsing.
		status.Color = int.Parse(info["hair_color"] as string);
		status.Age = int.Parse(info["age"] as string);
		status.Sex = int.Parse(info["sex"] as string);
		status.State = int.Parse(info["state"] as string);
        status.lifeRank = int.Parse(info["life_rank"] as string);

        // The key is optional. When it is absent, abilityIconType keeps its default of 0. The
        // direct (string) cast throws InvalidCastException instead of yielding null if the value
        // is not a string.
        if (info.ContainsKey ("ability_icon_type")) {
            status.abilityIconType = int.Parse((string)info ["ability_icon_type"]);
        }

        status.hairColor = int.Parse(info["hair_color"] as string);
        status.headWhitespot = int.Parse(info["head_whitespot"] as string);
        status.legWhitespotFL = int.Parse(info["leg_whitespot_fl"] as string);
        status.legWhitespotFR = int.Parse(info["leg_whitespot_fr"] as string);
        status.legWhitespotBL = int.Parse(info["leg_whitespot_bl"] as string);
        status.legWhitespotBR = int.Parse(info["leg_whitespot_br"] as string);

        // State 0 reads pedigree and rank fields but no ability numbers. State 1 reads the full
        // ability data. State 2 reads breeding data. Any other state keeps the constructor
        // defaults beyond the common fields.
        switch (status.State)
		{
		case 0:
			status.rankCapacity = int.Parse(info["rank_capacity"] as string);
			status.Phylesis = info["phylesis"] as string;
			status.Father = info["father"] as string;
			status.Mother = info["mother"] as string;
			status.growthPeak = int.Parse(info["growth_peak"] as string);
			status.stableDate = int.Parse(info["stable_date"] as string);
			status.rankGrowth = info["rank_growth"] as string;
			status.rankDirt = info["rank_dirt"] as string;
			status.rankDistance = info["rank_distance"] as string;
			status.rankSpeed = int.Parse(info["rank_speed"] as string);
			status.rankStamina = int.Parse(info["rank_stamina"] as string);
			status.rankAccelerate = int.Parse(info["rank_accelerate"] as string);
			status.rankSpirit = int.Parse(info["rank_spirit"] as string);
			status.rankTemperament = int.Parse(info["rank_temperament"] as string);
			status.rankGate = int.Parse(info["rank_gate"] as string);
			status.rankRunningStyle = info["running_style"] as string;
			status.rankSmallTurning = int.Parse(info["rank_small_turning"] as string);
			status.rankTurnR = int.Parse(info["rank_turn_r"] as string);
			status.rankTurnL = int.Parse(info["rank_turn_l"] as string);
			status.rankBadTrack = int.Parse(info["rank_badtrack"] as string);
			status.rankSlope = int.Parse(info["rank_slope"] as string);
			break;
		case 1:
			status.rankCapacity = int.Parse(info["rank_capacity"] as string);
			status.Weight = int.Parse(info["weight"] as string);
			status.WeightOldRace = int.Parse(info["old_weight"] as string);
			status.WeightBest = int.Parse(info["best_weight"] as string);
			status.ReceptionMoney = int.Parse(info["reception_money"] as string);
			status.AllMoney = int.Parse(info["all_money"] as string);
			status.RecordCount = int.Parse(info["race_count"] as string);
			status.RecordWin = int.Parse(info["win_count"] as string);
			status.Mentality = int.Parse(info["mentality"] as string);
			status.MentalityForce = int.Parse(info["mentality_force"] as string);
			status.growthPeak = int.Parse(info["growth_peak"] as string);
			// GrowthGauge and Tired are the only float fields parsed here. checkSyonnbori compares
			// Tired against 100.
			status.GrowthGauge = float.Parse(info["growth_gauge"] as string, System.Globalization.CultureInfo.InvariantCulture);
			status.Tired = float.Parse(info["tired"] as string, System.Globalization.CultureInfo.InvariantCulture);
			status.G1Win = int.Parse(info["g1_win_count"] as string);

			status.RaceJoinFlag = int.Parse(info["race_join_flg"] as string);

			status.TrainingFlag = int.Parse(info["training_flg"] as string);
			status.peakOverFlg = int.Parse(info["peak_over_flg"] as string);
			status.restCount = int.Parse(info["rest_count"] as string);


			// race_mode is optional. Without it, raceMode stays 0.
			if (info.ContainsKey ("race_mode")) {
				status.raceMode = int.Parse(info["race_mode"] as string);
			}


			status.rankGrowth = info["rank_growth"] as string;
			status.rankDirt = info["rank_dirt"] as string;
			status.rankDistance = info["rank_distance"] as string;
			status.rankSpeed = int.Parse(info["rank_speed"] as string);
			status.rankStamina = int.Parse(info["rank_stamina"] as string);
			status.rankAccelerate = int.Parse(info["rank_accelerate"] as string);
			status.rankSpirit = int.Parse(info["rank_spirit"] as string);
			status.rankTemperament = int.Parse(info["rank_temperament"] as string);
			status.rankGate = int.Parse(info["rank_gate"] as string);
			status.rankRunningStyle = info["running_style"] as string;
			status.rankSmallTurning = int.Parse(info["rank_small_turning"] as string);
			status.rankTurnR = int.Parse(info["rank_turn_r"] as string);
			status.rankTurnL = int.Parse(info["rank_turn_l"] as string);
			status.rankBadTrack = int.Parse(info["rank_badtrack"] as string);
			status.rankSlope = int.Parse(info["rank_slope"] as string);
			status.speed = int.Parse(info["speed"] as string);
			status.stamina = int.Parse(info["stamina"] as string);
			status.accelerate = int.Parse(info["accelerate"] as string);
			status.spirit = int.Parse(info["spirit"] as string);
			status.temperament = int.Parse(info["temperament"] as string);
			status.gate = int.Parse(info["gate"] as string);
			status.distance = int.Parse(info["distance"] as string);
			status.good_distance = int.Parse(info["good_distance"] as string);
			status.min_speed = int.Parse(info["min_speed"] as string);
			status.min_stamina = int.Parse(info["min_stamina"] as string);
			status.min_accelerate = int.Parse(info["min_accelerate"] as string);
			status.min_spirit = int.Parse(info["min_spirit"] as string);
			status.min_temperament = int.Parse(info["min_temperament"] as string);
			status.min_gate = int.Parse(info["min_gate"] as string);
			status.min_distance = int.Parse(info["min_distance"] as string);
			status.max_speed = int.Parse(info["max_speed"] as string);
			status.max_stamina = int.Parse(info["max_stamina"] as string);
			status.max_accelerate = int.Parse(info["max_accelerate"] as string);
			status.max_spirit = int.Parse(info["max_spirit"] as string);
			status.max_temperament = int.Parse(info["max_temperament"] as string);
			status.max_gate = int.Parse(info["max_gate"] as string);
			status.max_distance = int.Parse(info["max_distance"] as string);
			status.calc_speed = int.Parse(info["calc_speed"] as string);
			status.calc_stamina = int.Parse(info["calc_stamina"] as string);
			status.calc_accelerate = int.Parse(info["calc_accelerate"] as string);
			status.calc_spirit = int.Parse(info["calc_spirit"] as string);
			status.calc_temperament = int.Parse(info["calc_temperament"] as string);
			status.calc_gate = int.Parse(info["calc_gate"] as string);
			status.calc_distance = int.Parse(info["calc_distance"] as string);
			status.calc_max_speed = int.Parse(info["calc_max_speed"] as string);
			status.calc_max_stamina = int.Parse(info["calc_max_stamina"] as string);
			status.calc_max_accelerate = int.Parse(info["calc_max_accelerate"] as string);
			status.calc_max_spirit = int.Parse(info["calc_max_spirit"] as string);
			status.calc_max_temperament = int.Parse(info["calc_max_temperament"] as string);
			status.calc_max_gate = int.Parse(info["calc_max_gate"] as string);
			status.calc_max_distance = int.Parse(info["calc_max_distance"] as string);
			status.distance_min = int.Parse(info["distance_min"] as string);
			status.distance_now = int.Parse(info["distance_now"] as string);
			status.distance_now_as_it_is = int.Parse(info["distance_now_as_it_is"] as string);
			status.distance_now_source = int.Parse(info["distance_now_source"] as string);
			status.distance_max = int.Parse(info["distance_max"] as string);
			status.distance_max_length = int.Parse(info["distance_max_length"] as string);
			status.before_speed_percent = int.Parse(info["before_speed_percent"] as string);
			status.before_stamina_percent = int.Parse(info["before_stamina_percent"] as string);
			status.before_accelerate_percent = int.Parse(info["before_accelerate_percent"] as string);
			status.before_spirit_percent = int.Parse(info["before_spirit_percent"] as string);
			status.before_temperament_percent = int.Parse(info["before_temperament_percent"] as string);
			status.before_gate_percent = int.Parse(info["before_gate_percent"] as string);
			status.one_speed_percent = int.Parse(info["one_speed_percent"] as string);
			status.one_stamina_percent = int.Parse(info["one_stamina_percent"] as string);
			status.one_accelerate_percent = int.Parse(info["one_accelerate_percent"] as string);
			status.one_spirit_percent = int.Parse(info["one_spirit_percent"] as string);
			status.one_temperament_percent = int.Parse(info["one_temperament_percent"] as string);
			status.one_gate_percent = int.Parse(info["one_gate_percent"] as string);
			status.max_now_diff_speed = int.Parse(info["max_now_diff_speed"] as string);
			status.max_now_diff_stamina = int.Parse(info["max_now_diff_stamina"] as string);
			status.max_now_diff_accelerate = int.Parse(info["max_now_diff_accelerate"] as string);
			status.max_now_diff_distance = int.Parse(info["max_now_diff_distance"] as string);
			status.max_now_diff_spirit = int.Parse(info["max_now_diff_spirit"] as string);
			status.max_now_diff_temperament = int.Parse(info["max_now_diff_temperament"] as string);
			status.max_now_diff_gate = int.Parse(info["max_now_diff_gate"] as string);
			status.fin_peak_age = int.Parse(info["fin_peak_age"] as string);
			status.peak_age = int.Parse(info["peak_age"] as string);
			status.min_age = int.Parse(info["min_age"] as string);
			// Must stay after every assignment above, because getTotalMaxPercent reads the min_,
			// max_, plain, calc_ and rankCapacity fields set in this case.
			status.total_max_percent = status.getTotalMaxPercent();
			break;

		// State 2 has no ability totals, so total_max_percent stays 0 for it.
		case 2:
			// 繁殖牝馬
			status.rankCapacity = int.Parse(info["rank_capacity"] as string);
			status.History1 = info["history1"] as string;
			status.History2 = info["history2"] as string;
			status.History3 = info["history3"] as string;
			status.breedingCount = int.Parse(info["breeding_count"] as string);
			status.rankSpeed = int.Parse(info["rank_speed"] as string);
			status.rankStamina = int.Parse(info["rank_stamina"] as string);
			status.rankAccelerate = int.Parse(info["rank_accelerate"] as string);
			status.rankSpirit = int.Parse(info["rank_spirit"] as string);
			status.rankTemperament = int.Parse(info["rank_temperament"] as string);
			status.rankPower = int.Parse(info["rank_power"] as string);
			status.rankDistance = info["rank_distance"] as string;
			status.rankPhylesis = info["rank_phylesis"] as string;
			status.rankHair = info["rank_hair"] as string;
			break;
		default:
			// The log names the Id and the unknown State. The partly filled status is still
			// returned rather than null.
			UtilityFunction.errorLog("horse state error id:" + status.Id + " state:" + status.State);
			break;
		}
		return status;
	}

    /**
    * 今月交配月かチェック ステータスに必要
    */
    public bool checkBreedingMonth()
    {
        bool m = false;
        int ConvAge = UtilityProject.getHorseAge(this.Status.Age, 0);

        int cuMonth = (int)SingletonMonoBehaviour<DataManager>.Instance.calender.month;
        // True only for State 2 with breedingCount above 0, in calendar month 4, when the
        // converted age is 3 to 11 (strictly between 2 and 12). Example: State 2, breedingCount 1,
        // month 4 and age 5 gives true. Age 12 or month 5 gives false.
        if ((this.Status.State == 2 && this.Status.breedingCount > 0) && (cuMonth == 4 && (2 < ConvAge && ConvAge < 12)))
        {
            m = true;
        }
        return m;
    }

    /// <summary>
    /// Parses first, so a parse exception propagates before any GameObject is created or destroyed.
    /// </summary>
    public static HorseBase createHorse<HorseBaseContext>(Hashtable info, Transform parent, string modelName)
        where HorseBaseContext : HorseBase
    {

        HorseBase.STATUS status = getStatus(info);
        return createHorse<HorseBaseContext>(status, parent, modelName);
    }

    /**
     * 馬の作成をする
     * @param status 馬のステータス
     * @param parent 親ペアレントゲームオブジェクト
     * @param modelName モデル名
     */
    public static HorseBase createHorse<HorseBaseContext>(HorseBase.STATUS status, Transform parent, string modelName)
        where HorseBaseContext : HorseBase
    {
        // 親が指定されている場合
        if (parent != null)
        {
            // 親ペアレント内に存在するか確認
            Transform finded = parent.Find(modelName + "(Clone)");
            // 存在した場合　さらにIDが一緒な場合は ステータスを変更して新しいものを作る
            if (finded != null)
            {
                // 同じIDならもう生成済みのやつを帰す
                HorseBase oldHorse = finded.gameObject.GetComponent<HorseBase>();
                // The found child must carry a HorseBase component, or oldHorse is null and this
                // line throws. With a matching Id, the existing horse is returned unchanged and
                // the passed status is not applied to it. With a different Id, Destroy removes the
                // old one at the end of the frame, so both objects exist until then.
                if (status.Id == oldHorse.Status.Id)
                {
                    return oldHorse;
                }
                else
                {
                    // IDが一緒じゃ無い場合は古いものを破棄して作り直し
                    GameObject.Destroy (finded.gameObject);
                }
            }
        }

        // モデルを作る
        GameObject model = UnityEngine.Object.Instantiate(Resources.Load("prefabs/horses/" + modelName)) as GameObject;
        // Resources.Load returns null for a missing prefab, and Instantiate then throws. The
        // shadow is parented to the model, so it moves, scales and changes layer with it.
        GameObject shadow = UnityEngine.Object.Instantiate(Resources.Load("prefabs/horses/horseShadow")) as GameObject;
        //シャドウはモデルの子に入れる
        shadow.transform.parent = model.transform;

        // 親を指定する
        model.transform.parent = parent;

        // 位置を調整する
        model.transform.localPosition = new Vector3(0, 0, 0);
        // eulerAngles sets the world rotation to zero even under a rotated parent. The 100 scale
        // is applied locally.
        model.transform.eulerAngles = new Vector3(0, 0, 0);
        model.transform.localScale = new Vector3(100, 100, 100);

        // AddComponent runs Awake, which creates a default Status. The next line replaces it with
        // the parsed one.
        HorseBase horseBaseObej = model.AddComponent<HorseBaseContext>() as HorseBase;
        horseBaseObej.Status = status;
        horseBaseObej.HorseObject = model;
        horseBaseObej.modelName = modelName;

        // アニメーション要素を追加
        model.AddComponent<AnimationBase>();
        // Anime must be assigned before setUpAnime, because overrides and the animation methods
        // call into it.
        horseBaseObej.Anime = model.GetComponent<AnimationBase>();
        // The base setUpAnime is empty. After it, changeLayer(10) sets layer 10 on the model,
        // shadow and active children.
        horseBaseObej.setUpAnime();

        // レイヤーを変更する
        horseBaseObej.changeLayer(10);

        return horseBaseObej;

    }

    /**
     * 馬のステータスをセットして帰す
     * 
     * @param status ステータス
     * @param horseObject
     * @return
     */
    public static HorseBase setHorse<HorseBaseContext>(HorseBase.STATUS status, GameObject horseObject)
        where HorseBaseContext : HorseBase
    {

        // Only adds the component and assigns Status and HorseObject. Anime stays null and
        // setUpAnime is not called, so the animation methods need Anime set by the caller first.
        HorseBase horseBaseObej = horseObject.AddComponent<HorseBaseContext>() as HorseBase;
        horseBaseObej.Status = status;
        horseBaseObej.HorseObject = horseObject;

        return horseBaseObej;
    }

    /**
     * アニメーションのループ回数を決める時に使う
     */
    public void setAnimationRunCount(int randomBegin, int randomEnd)
    {
        // The int overload excludes randomEnd. Example: (2, 5) yields 2, 3 or 4, and equal bounds
        // yield randomBegin.
        animationCount = UnityEngine.Random.Range(randomBegin, randomEnd);
    }


    /**
       * アニメーションのフェーズを変更
       * @param phase
       */
    public void setAnimationPhase(int phase)
    {
        // No range check is made, so any int is accepted even though updateStatusAnime compares
        // only against the ANIME_PHASE_ values.
        animationPhase = phase;
    }

    /**
     * レイヤー変更している関数
     * @param layer
     */
    public void changeLayer(int layer)
    {
        // The root is set explicitly. GetComponentsInChildren<Transform>() returns the root and
        // active descendants only, so inactive children keep their old layer.
        HorseObject.layer = layer;
        Transform[] childTrans = HorseObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childTrans)
        {
            // レイヤーセット
            child.transform.gameObject.layer = layer;
        }

    }

    /**
	 * ステータスの時の設定
	 * @param flag
	 */
    public void setStatusMode(bool flag)
    {
        // The base changeAnimeMode does not read flag. It re-evaluates getWaitAnime and switches
        // only if the animation differs.
        statusMode = flag;
        changeAnimeMode(flag);
    }

    /**
	 * テクスチャを更新する関数
	 */
    public void updateTexture()
    {
        // Only raises updateTextureFlag. This call loads no texture itself.
        updateTextureFlag = true;
    }

    // セットするアニメーション
    protected virtual void setUpAnime()
    {
    }

    /**
     * テクスチャをセットする関数
     * override推奨
     */
    public virtual void setTexture()
    {

    }

    /**
     * なでなで関数
     * @return 実際になでれるなら true 現在なでれないなら false
     */
    public virtual bool stroke()
    {
        // Refused while checkSyonnbori is true. Otherwise strokeFlag is set, and updateStatusAnime
        // turns it into one stroke animation and then clears it.
        bool r = false;

        // しょんぼり時以外は撫でてやる
        if (!checkSyonnbori())
        {
            strokeFlag = true;
            r = true;
        }

        return r;

    }

    /**
	 * アニメモードの変更
	 */
    public virtual void changeAnimeMode(bool flag)
    {
        // Skips the switch when the wanted loop is already playing. Otherwise it resets
        // animationPhase to WAIT, which cuts a running stroke short, and if strokeFlag is still
        // set the next updateStatusAnime starts a new stroke.
        string anime = getWaitAnime();
        if (anime != Anime.nowPlayAnimation)
        {
            Anime.crossFadeSpeed = 1.0f;
            Anime.changeAnimationNow(anime, WrapMode.Loop);
            animationPhase = ANIME_PHASE_WAIT;
            // しょんぼりアニメの時は、ゆっくり動かす。
            if (checkSyonnbori())
            {
                // Half speed is applied only when entering the dejected loop. This method does not
                // reset speed for the normal loop.
                Anime.speed = 0.5f;
            }
        }
    }

    /**
	 * 歩かせるアニメーションを取得する
	 * @return 
	 */
    protected virtual string getWaitAnime()
    {
        // Returns animeList[0], or animeList[8] while checkSyonnbori is true.
        string r = (string)animeList[0];

        // なつき度の調子悪い時　しょんぼりアニメーションに切り替える
        if (checkSyonnbori()) r = (string)animeList[ANIME_SYONNBORI];
        return r;
    }

    // しょんぼりアニメーションかチェック
    public virtual bool checkSyonnbori()
    {
        bool r = false;

        // Only racehorses (State 1) can be dejected. Either Tired of 100 or more, or any restCount
        // above 0, is enough. Example: Tired 99.5 with restCount 0 is false, and restCount 1 is
        // true.
        if (Status.State == (int)HorseBase.STATE.RACEHORSE)
        {
            // 疲れが100%以上の場合
            if (Status.Tired >= 100) r = true;
            // 休んだ回数がある場合
            if (Status.restCount > 0) r = true;
        }

        return r;
    }

     /**
    * ゼッケンセット
    */
    public void setMaterialZekken(int colorNo, int zekkenNo)
    {
        // loadTexture reads the list by position, so the order must be transform, asset name,
        // material index, shader property. D2 pads to two digits: colorNo 3 and zekkenNo 12 give
        // "horse_zekken_number_03_12", and 123 stays "123". If the child is absent, Find returns
        // null and setHorseTexture dereferences it when the load completes.
        ArrayList param = new ArrayList();
        param.Add(transform.Find("polySurface1"));					//対象のTransform
        param.Add(("horse_zekken_number_" + (string.Format("{0:D2}", colorNo) + ("_" + string.Format("{0:D2}", zekkenNo)))));	//格納するアセット名
        param.Add(0);												//格納するマテリアルの番号
        param.Add("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
        loadTexture(param);
    }

    /**
    * 面子
    */
    public void setMaterialMenkoWithShadowRoll(int menkoNo, int shadowRollNo) {
		// On polySurface1, this and the zekken both use material 0 but write _DecalTex and
		// _MainTex respectively, so neither replaces the other.
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("polySurface1"));				//対象のTransform
		param.Add (("horse_menko_shadowroll_"+(string.Format("{0:D2}", menkoNo) +("_"+string.Format("{0:D2}", shadowRollNo)))));		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_DecalTex");									//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
    * 馬のボディと包帯をセットする
    */
    public void setMaterialBodyWithBandage(int bodyNo, int bandageNo, int menkoNo) {
		// menkoNo only changes the asset name. Body 4, bandage 1 and menko 2 give
		// "Horse_body_bandage_n_04_01", and menko 0 gives "Horse_body_bandage_04_01".
		string name = "Horse_body_bandage_";
		// 面子を付けているか付けていないか
		if (menkoNo != 0)
			name = name + "n_";
		name = name + string.Format ("{0:D2}", bodyNo) + "_" + string.Format ("{0:D2}", bandageNo);

		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("polySurface1"));				//対象のTransform
		param.Add (name);		//格納するアセット名
		param.Add (1);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
    * マーク
    */
    public void setMaterialMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("polySurface1"));			//対象のTransform
		// The five numbers are joined without padding or separators. Head 1 and the rest 0 gives
		// "horse_mark_10000". A value above 9 adds more digits, so different inputs can produce
		// the same name.
		param.Add ("horse_mark_" + headNo + frontRightNo + frontLeftNo + backRightNo + backLeftNo); 
		//参照にする名称 
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
    * デザイン
    */
    public void setMaterialDressDesignWithDressPattern(int dressDesignNo, int dressPatternNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("polySurface1"));							//対象のTransform
		// Material 2 of polySurface1 takes this decal, and the helmet below writes its _MainTex.
		param.Add ("jockey_body_tosmark_" + string.Format ("{0:D2}", dressDesignNo) + "_" + string.Format ("{0:D2}", dressPatternNo));		//格納するアセット名
		param.Add (2);															//格納するマテリアルの番号
		param.Add ("_DecalTex");												//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
    * 帽子と服
    */
    public void setMaterialHelmetWithDressColor(int helmetNo, int dressColorNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("polySurface1"));						//対象のTransform
		param.Add ("jockey_helmet_tops_" + string.Format ("{0:D2}", helmetNo) + "_" + string.Format ("{0:D2}", dressColorNo));	//格納するアセット名
		param.Add (2);														//格納するマテリアルの番号
		param.Add ("_MainTex");												//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
     * レース用　馬の体のゼッケンをセットする
     */
    public void setMaterialRaceHiZekken(int colorNo, int zekkenNo) {
		// On horse_hi1, the zekken and the menko below both use material 2, with _MainTex and
		// _DecalTex respectively.
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("horse_hi1"));					//対象のTransform
		param.Add (("horse_zekken_number_"+(string.Format("{0:D2}", colorNo) +("_"+string.Format("{0:D2}", zekkenNo)))));	//格納するアセット名
		param.Add (2);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}
	/// <summary>
	/// Same asset name as setMaterialRaceHiZekken, but it targets horse_hi6 at material 0.
	/// </summary>
	public void setMaterialRaceHiZekken2(int colorNo,int zekkenNo){
		ArrayList param = new ArrayList();
		param.Add (transform.Find("horse_hi6"));					//対象のTransform
		param.Add (("horse_zekken_number_"+(string.Format("{0:D2}", colorNo) +("_"+string.Format("{0:D2}", zekkenNo)))));	//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}


    /**
   * レース用　シャドウローラと面子をセットする
   */
    public void setMaterialRaceHiMenkoWithShadowRoll(int menkoNo, int shadowRollNo){
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("horse_hi1"));				//対象のTransform
		param.Add (("horse_menko_shadowroll_"+(string.Format("{0:D2}", menkoNo) +("_"+string.Format("{0:D2}", shadowRollNo)))));		//格納するアセット名
		param.Add (2);												//格納するマテリアルの番号
		param.Add ("_DecalTex");									//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}
	/// <summary>
	/// The horse_hi6 counterpart of the menko setter, using material 0 there instead of material 2.
	/// </summary>
	public void setMaterialRaceHiMenkoWithShadowRoll2(int menkoNo, int shadowRollNo){
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("horse_hi6"));				//対象のTransform
		param.Add (("horse_menko_shadowroll_"+(string.Format("{0:D2}", menkoNo) +("_"+string.Format("{0:D2}", shadowRollNo)))));		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_DecalTex");									//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * レース用　馬のボディと包帯をセットする
    */
    public void setMaterialRaceHiBodyWithBandage(int bodyNo, int bandageNo, int menkoNo) {
		// Builds the name in the same way as setMaterialBodyWithBandage, with "n_" added when
		// menkoNo is non-zero. It writes material 1 of horse_hi1.
		string name = "Horse_body_bandage_";
		if (menkoNo != 0)
			name = name + "n_";
		name = name + string.Format("{0:D2}", bodyNo) + ("_"+string.Format("{0:D2}", bandageNo));

		ArrayList param = new ArrayList();
		param.Add (transform.Find ("horse_hi1"));				//対象のTransform
		param.Add (name);		//格納するアセット名
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_MainTex");
		//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}
	/// <summary>
	/// The horse_hi6 counterpart, writing that child's material 1 with the same name rule.
	/// </summary>
	public void setMaterialRaceHiBodyWithBandage2(int bodyNo, int bandageNo, int menkoNo) {
		string name = "Horse_body_bandage_";
		if (menkoNo != 0)
			name = name + "n_";
		name = name + string.Format("{0:D2}", bodyNo) + ("_"+string.Format("{0:D2}", bandageNo));

		ArrayList param = new ArrayList();
		param.Add (transform.Find ("horse_hi6"));				//対象のTransform
		param.Add (name);		//格納するアセット名
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_MainTex");
		//格納するマテリアルに設定するテクスチャの名称

		loadTexture(param);
	}

    /**
    * レース用　マーク
    */
    public void setMaterialRaceHiMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("horse_hi1"));			//対象のTransform
		// Same unpadded five-number mark name as setMaterialMark, written to _DecalTex on material
		// 1 of horse_hi1.
		param.Add ("horse_mark_" + headNo + frontRightNo + frontLeftNo + backRightNo + backLeftNo); 
		//参照にする名称 
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * レース用　マーク
    */
    public void setMaterialRaceHiMark2(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList();
		param.Add(transform.Find("horse_hi6"));			//対象のTransform
		// Same mark name, written to _DecalTex on material 1 of horse_hi6.
		param.Add("horse_mark_" + headNo + frontRightNo + frontLeftNo + backRightNo + backLeftNo); 
		//参照にする名称 
		param.Add(1);											//格納するマテリアルの番号
		param.Add("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * レース用　デザイン
    */
    public void setMaterialRaceHiDressDesignWithDressPattern(int dressDesignNo, int dressPatternNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("horse_hi1"));							//対象のTransform
		// On horse_hi1, the jockey design and helmet share material 0 through _DecalTex and
		// _MainTex.
		param.Add ("jockey_body_tosmark_" + string.Format ("{0:D2}", dressDesignNo) + "_" + string.Format ("{0:D2}", dressPatternNo));	//格納するアセット名
		param.Add (0);															//格納するマテリアルの番号
		param.Add ("_DecalTex");												//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * レース用　帽子と服
    */
    public void setMaterialRaceHiHelmetWithDressColor(int helmetNo, int dressColorNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("horse_hi1"));	//対象のTransform
		param.Add ("jockey_helmet_tops_" + string.Format ("{0:D2}", helmetNo) + "_" + string.Format ("{0:D2}", dressColorNo));	//格納するアセット名
		param.Add (0);										//格納するマテリアルの番号
		param.Add ("_MainTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}


    /**
    * ゼッケンセット
    */
    public void setMaterialAdultZekken(int colorNo, int zekkenNo) {
		ArrayList param = new ArrayList();
		// A path containing "/" makes Find walk the hierarchy, so Skeleton/Reference must exist
		// exactly at that path. Zekken and menko share material 0 here, and body and mark share
		// material 1.
		param.Add (transform.Find ("Skeleton/Reference"));			//対象のTransform
		param.Add (("horse_zekken_number_"+(string.Format("{0:D2}", colorNo) +("_"+string.Format("{0:D2}", zekkenNo)))));	//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}


    /**
    * 面子
    */
    public void setMaterialAdultMenkoWithShadowRoll(int menkoNo, int shadowRollNo){
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("Skeleton/Reference"));				//対象のTransform
		param.Add (("horse_menko_shadowroll_"+(string.Format("{0:D2}", menkoNo) +("_"+string.Format("{0:D2}", shadowRollNo)))));		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_DecalTex");									//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * 馬の体のバンテージをセットする
    */
    public void setMaterialAdultBodyWithBandage(int bodyNo, int bandageNo, int menkoNo) {
		string name = "Horse_body_bandage_";
		if (menkoNo != 0)
			name = name + "n_";
		// Same name rule as the other body-with-bandage setters, written to _MainTex on material 1
		// of Skeleton/Reference.
		name = name + string.Format("{0:D2}", bodyNo) + ("_"+string.Format("{0:D2}", bandageNo));

		ArrayList param = new ArrayList();
		param.Add (transform.Find ("Skeleton/Reference"));				//対象のTransform
		param.Add (name);		//格納するアセット名
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
    * マーク
    */
    public void setMaterialAdultMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("Skeleton/Reference"));			//対象のTransform
		param.Add ("horse_mark_" + headNo + frontRightNo + frontLeftNo + backRightNo + backLeftNo); 
		//参照にする名称 
		param.Add (1);											//格納するマテリアルの番号
		param.Add ("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
	* 裸の時の体
	*/
    public void setMaterialNakedBody(int bodyNo) {
		ArrayList param = new ArrayList();
		// Naked body and naked mark both use material 0 of HorseSkeleton2/Reference, with _MainTex
		// and _DecalTex respectively.
		param.Add (transform.Find ("HorseSkeleton2/Reference"));				//対象のTransform
		param.Add (("horse_body_"+string.Format("{0:D2}", bodyNo)));		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}
	/**
	* 裸の時のマーク(防具類もマーク扱い)
	*/
	public void setMaterialNakedMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList();
		param.Add(transform.Find("HorseSkeleton2/Reference"));			//対象のTransform
		param.Add("horse_mark_" + headNo + frontRightNo + frontLeftNo + backRightNo + backLeftNo); //格納するアセット名
		param.Add(0);											//格納するマテリアルの番号
		param.Add("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
	* 幼馬の体
	*/
    public void setMaterialBabyBody(int bodyNo) {
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("Reference"));				//対象のTransform
		// Example: bodyNo 7 gives "horsebaby_body_07" on material 0 of the Reference child.
		param.Add (("horsebaby_body_"+string.Format("{0:D2}", bodyNo)));		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

    /**
	* 幼馬のマーク
	*/
    public void setMaterialBabyMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("Reference"));			//対象のTransform
		// Uses the "horsebaby_mark_" prefix with the same unpadded five-number suffix as the adult
		// marks.
		param.Add ("horsebaby_mark_"+headNo+frontRightNo+frontLeftNo+backRightNo+backLeftNo); 
		//参照にする名称 
		param.Add (0);											//格納するマテリアルの番号
		param.Add ("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
	* 引退時の体
	*/
    public void setMaterialHiAdultBody(int bodyNo) {
		ArrayList param = new ArrayList();
		param.Add (transform.Find ("HorseSkeleton2/Reference"));					//対象のTransform
		// The bandage part of the name is fixed at "_00". Example: bodyNo 2 gives
		// "Horse_body_bandage_hi_02_00".
		param.Add ("Horse_body_bandage_hi_" + string.Format ("{0:D2}", bodyNo) + "_00");		//格納するアセット名
		param.Add (0);												//格納するマテリアルの番号
		param.Add ("_MainTex");										//格納するマテリアルに設定するテクスチャの名称
		loadTexture(param);
	}

	public void setMaterialHiAdultMark(int headNo, int frontRightNo, int frontLeftNo, int backRightNo, int backLeftNo) {
		ArrayList param = new ArrayList ();
		param.Add (transform.Find ("HorseSkeleton2/Reference"));		 //対象のTransform
		// Uses the same "horsebaby_mark_" prefix as setMaterialBabyMark, but targets
		// HorseSkeleton2/Reference.
		param.Add ("horsebaby_mark_"+headNo+frontRightNo+frontLeftNo+backRightNo+backLeftNo); 
		//参照にする名称 
		param.Add (0);											//格納するマテリアルの番号
		param.Add ("_DecalTex");								//格納するマテリアルに設定するテクスチャの名称
		loadTexture (param);
	}

    /**
    * テクスチャをロードする
    * @param parameter
    */
    private void loadTexture(ArrayList paraList)
    {

        // ロード開始
        if (UseNowLoadingOnLoadTexture)
        {
            // Called once per issued load. Each completion in setHorseTexture calls nowLoadingEnd
            // once, so the two stay paired while the flag is unchanged.
            SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
        }
        isLoadFinised = false;

        //モデルのロードの為、隠す
        if (this.loadingHideFlag)
        {
            //ロード中は馬を見えない場所に飛ばす。
            if (this.loadingCount == 0)
            {
                // Only the first outstanding load saves the real y and hides the model. A second
                // overlapping load would otherwise save -2000 as the position to return to.
                // Example: y 0.5 with two loads saves 0.5 and the count reaches 2. The first
                // completion leaves the count at 1 and the model hidden, and the second restores y
                // 0.5.
                Vector3 pos = this.HorseObject.transform.localPosition;
                this.popPositionY = pos.y;
                pos.y = HorseBase.ASSET_LODING_POS_Y;
                this.HorseObject.transform.localPosition = pos;

            }
            // Incremented only while loadingHideFlag is true, and setHorseTexture decrements only
            // under the same test. Toggling the flag during a load leaves the count and position
            // out of step.
            this.loadingCount++;
        }
        // Names setHorseTexture on this GameObject as the receiver. The four entries below match
        // the keys setHorseTexture reads, and it also reads an "Asset" entry that is not added
        // here.
        AssetBundleManager.LoadedCallback loadCallback = new AssetBundleManager.LoadedCallback(this.gameObject, "setHorseTexture");
        loadCallback.Parameter.Add("Transform", paraList[0]);
        loadCallback.Parameter.Add("TextureName", paraList[1]);
        loadCallback.Parameter.Add("MaterialIndex", paraList[2]);
        loadCallback.Parameter.Add("MaterialName", paraList[3]);
        // The texture name doubles as the asset key, and setHorseTexture loads the texture from
        // the returned bundle under that same name.
        SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad((string)paraList[1], loadCallback);
    }

    /**
     * テクスチャをセットする要素
     * @param parameter
     */
    protected void setHorseTexture(Dictionary<string, object> i_parameter)
    {
        // Marks loading finished on every completion, even when other loads are still outstanding.
        this.isLoadFinised = true;
        Transform t = (Transform)i_parameter["Transform"];
        string textureName = (string)i_parameter["TextureName"];
        int index = (int)i_parameter["MaterialIndex"];
        string materialName = (string)i_parameter["MaterialName"];
        AssetBundle loadAB = (AssetBundle)i_parameter["Asset"];
        //テクスチャ更新
        Texture texture = (Texture)loadAB.LoadAsset(textureName, typeof(Texture));
        // Renderer.materials gives this renderer its own material instances, so the change does
        // not alter the shared material. index must be within the renderer's material count.
        t.transform.gameObject.GetComponent<Renderer>().materials[index].SetTexture(materialName, texture);

        //ロード終わったのでモデル表示
        if (this.loadingHideFlag)
        {
            this.loadingCount--;
            // The <= test together with the reset to 0 keeps a surplus completion from driving the
            // count negative. The model reappears and the event fires only when the last hidden
            // load finishes.
            if (this.loadingCount <= 0)
            {
                Vector3 pos = this.HorseObject.transform.localPosition;
                pos.y = this.popPositionY;
                this.HorseObject.transform.localPosition = pos;
                this.loadingCount = 0;
                if (this.onTextureAssetLoadFinished != null)
                {
                    //終了通知
                    this.onTextureAssetLoadFinished();
                }
            }
        }
        // 読み込み完了時に、表示非表示の切り替えを行うフラグのモード
        if (switchActivateAtLoadFinished)
        {
            // One-shot: the flag is cleared after the first completion, so later loads do not
            // toggle the children again unless whetherSwitchActivateHorseObjectAtLoadFinished is
            // called once more.
            ActivateModel(switchActivateAtLoadFinishedActivateFlag);
            switchActivateAtLoadFinished = false;
        }

        // ロード終了
        if (UseNowLoadingOnLoadTexture)
        {
            SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
        }
    }

    public bool isLoading()
    {
        // Reflects only the latest flag change, not the outstanding count; see isLoadFinised.
        return !this.isLoadFinised;
    }

    /// <summary>
    /// テクスチャのロード終了時に自動で切り替えるかどうかを設定する
    /// </summary>
    /// <param name="i_flag"></param>
    public void whetherSwitchActivateHorseObjectAtLoadFinished(bool i_flag, bool i_activateFlag)
    {
        // Takes effect at the next completed texture load, not immediately.
        switchActivateAtLoadFinished = i_flag;
        switchActivateAtLoadFinishedActivateFlag = i_activateFlag;
    }


    public void ActivateModel(bool i_flag)
    {
        // foreach over a Transform visits only the direct children. The root object stays active,
        // so this component keeps running and can switch the model back on.
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(i_flag);
        }
    }
}
