/*
 * Holds the race constants, the parameter tables that race calculations read, and lookups that
 * turn track, rank, condition, style and runner numbers into flags, display strings and sprite
 * names. The tables and tunables are static fields, so a value written once is seen by every
 * reader in the process. Several fields are the same array object under two names (the active
 * start-dash, spurt and competition tables, and the bear-weight keys), so writing an element
 * through either name changes both. Most string lookups return an empty string for an id outside
 * their range.
 */
using UnityEngine;

/// <summary>
/// レース計算の定数とパラメータテーブル.
/// Speeds in the tables are metres per second and are turned into metres per frame with UNIT_FRAME;
/// rates are percentages taken off (100 - rate). Every table read by LoadCalcRaceBase is filled from
/// raceDefineText/calcRaceBase_* in declaration order, by its length, so a length change here shifts
/// the whole file.
/// </summary>
public class RaceUtility
{
	//=======================================
	// 出走頭数・馬身
	//=======================================
	/// <summary>出走頭数（レース毎に出走馬の数で上書きされる）</summary>
	public static int HORSE_AMOUNT = 12;
	/// <summary>1馬身（ｍ）</summary>
	public const float HORSE_BODY_SIZE = 2.4f;
	/// <summary>馬と馬の間隔を含めた1馬身（ｍ）</summary>
	public const float HORSE_ALL_SIZE = 2.5f;
	/// <summary>1秒あたりの値を1フレームあたりに変換する（30FPS）</summary>
	public const float UNIT_FRAME = 1f / 30f;

	//=======================================
	// 脚質
	//=======================================
	public const int RUNNING_STYLE_FR		= 0;	// 逃げ
	public const int RUNNING_STYLE_STALKER	= 1;	// 先行
	public const int RUNNING_STYLE_SOTP		= 2;	// 差し
	public const int RUNNING_STYLE_OFFER	= 3;	// 追込
	/// <summary>
	/// The romanised names alias the four styles above, so either spelling compares equal. The
	/// per-style tables, such as maxSpeedOfOddsOnly, paceRateStyle and the pace-bias rows, have
	/// four entries or rows, one for each of the values 0 to 3.
	/// </summary>
	public const int RUNNING_STYLE_NIGE		= RUNNING_STYLE_FR;
	public const int RUNNING_STYLE_SENKO	= RUNNING_STYLE_STALKER;
	public const int RUNNING_STYLE_SASHI	= RUNNING_STYLE_SOTP;
	public const int RUNNING_STYLE_OIKOMI	= RUNNING_STYLE_OFFER;

	/// <summary>race_type: オンラインレース（展開の補正が掛かる）</summary>
	public const int MAIDEN = 1;

	/// <summary>地面: 芝</summary>
	public const int NODIRT = 0;
	/// <summary>地面: ダート</summary>
	public const int DIRT = 1;

	/// <summary>
	/// COURSE_TURF takes its value from NODIRT, so (int)COURSE_TURF is 0 and matches the turf
	/// ground value that getStringFromTrackType switches on.
	/// </summary>
	public enum COURSETYPE
	{
		COURSE_TURF = NODIRT,
	}

	public enum TrackType
	{
		/// <summary>
		/// AW continues the ground numbering after NODIRT (0) and DIRT (1), so one switch can
		/// handle all three grounds.
		/// </summary>
		AW = 2,	// オールウェザー
	}

	/// <summary>コース特性（坂・小回り）の有無</summary>
	public enum TrackCondition
	{
		OFF = 0,
		ON = 1,
	}

	/// <summary>展開（0:ハイペース ～ 4:スローペース）</summary>
	public enum RacePace
	{
		/// <summary>
		/// NORMAL is the middle of the five paces. paceBiasStartDash, paceBiasSpurt,
		/// paceOccurrenceProbability and paceCompetitionSpiritReducation each hold five pace
		/// entries, so NORMAL selects the third.
		/// </summary>
		NORMAL = 2,
	}

	public enum PHASE
	{
		/// <summary>
		/// Takes RaceManager's after-goal phase number, so (int)PHASE_AFTERGOAL can be compared
		/// directly with the manager's phase values.
		/// </summary>
		PHASE_AFTERGOAL = RaceManager.AFTER_GOAL_PHASE,
	}

	//=======================================
	// アビリティ
	//=======================================
	public const int ABILITY_EFFECT_RANGE_NONE			= 0;	// 効果なし
	/// <summary>
	/// The stage ranges 2 to 4 run one higher than START_DASH (1), MIDDLE (2) and SPURT (3) of
	/// RaceHorse.HorseStepInformation, so the two numberings do not match under a plain cast.
	/// </summary>
	public const int ABILITY_EFFECT_RANGE_ALL			= 1;	// 全域
	public const int ABILITY_EFFECT_RANGE_START_DASH	= 2;	// 序盤
	public const int ABILITY_EFFECT_RANGE_MIDDLE		= 3;	// 中盤
	public const int ABILITY_EFFECT_RANGE_SPURT			= 4;	// 終盤
	public const int RACE_ABILITY_TYPE_BUFF				= 1;

	//=======================================
	// テンション
	//=======================================
	public const int NO_EXCITEMENT = 0;
	// The two excited states are read from the file; they are also added to the gate value.
	public static int EXCITEMENT = 50;
	/// <summary>
	/// The initial 50 and 100 hold only until the values are assigned from the file.
	/// </summary>
	public static int HI_EXCITEMENT = 100;
	// 中盤で掛かる・折り合いを欠く確率（％）
	public static int EXCITEMENT_HI;
	/// <summary>
	/// Fields with no initializer hold 0 until something assigns them.
	/// </summary>
	public static int HI_EXCITEMENT_HI;
	public static int EXCITEMENT_LOW;
	public static int HI_EXCITEMENT_LOW;
	public static int RATE_END_EXCITEMENT_HI;
	public static int RATE_END_EXCITEMENT_LOW;
	/// <summary>テンションを判定し直す間隔（秒）</summary>
	public static int TIME_EXCITEMENT;
	/// <summary>馬のメンタル（0～10）毎の気性への補正</summary>
	public static int[] excitementBias = new int[11];
	/// <summary>気性100毎のスタート時のテンション判定（NO_EXCITEMENTになる％、EXCITEMENTまでの％）</summary>
	public static int[] calcStartExitementNO = new int[10];
	/// <summary>
	/// For the same temperament row, NO gives the percent that stays calm and EX the cumulative
	/// percent up to EXCITEMENT.
	/// </summary>
	public static int[] calcStartExitementEX = new int[10];
	/// <summary>気性100毎の中盤で掛かる確率、折り合いを欠く確率（0.1％単位）</summary>
	public static float[] changeExcitementHi = new float[10];
	/// <summary>
	/// In 0.1% units, so a stored 15 means a 1.5% chance.
	/// </summary>
	public static float[] changeExcitementLow = new float[10];

	//=======================================
	// ゲート
	//=======================================
	public const int GATE_TIME_PARAMETER_NUM = 10;	// ゲート能力100毎の行
	/// <summary>
	/// These two sizes also shape gateTime, so changing either reshapes that table. Because
	/// gateTime is cumulative, a row beginning 40, 70 puts 40% of starts in the first 0.1 s column
	/// and 30% in the second.
	/// </summary>
	public const int GATE_TIME_SPACE_NUM = 10;		// 出遅れ（0.1秒単位）の列
	/// <summary>出遅れ0.1秒毎の累積確率（％）</summary>
	public static int[,] gateTime = new int[GATE_TIME_PARAMETER_NUM, GATE_TIME_SPACE_NUM];

	//=======================================
	// 体重・距離・馬場・コースによる減少率（％）
	//=======================================
	/// <summary>ベスト体重との差（下回り）: 1～10kgは一致、その後は範囲 [10]～[11], [12]～[13], [13]未満</summary>
	public static readonly int[] calcStaminaReductionByDeviationFromBestWeightnWeight = { -1, -2, -3, -4, -5, -6, -7, -8, -9, -10, -11, -20, -21, -30 };
	/// <summary>ベスト体重との差（上回り）</summary>
	public static readonly int[] calcSpeedReductionByDeviationFromBestWeightnWeight = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 20, 21, 30 };
	public static int[] calcStaminaReductionByDeviationFromBestWeightReturn = new int[13];
	public static int[] calcMinusSpeedReductionByDeviationFromBestWeightReturn = new int[13];
	public static int[] calcSpeedReductionByDeviationFromBestWeightReturn = new int[13];

	/// <summary>距離適性分類番号（0～10）の得意距離（ｍ）</summary>
	public static int[] goodDistance = new int[11];
	// 得意距離との差100ｍ毎（Plus:短い, Minus:長い）
	public static float[] calcPlusStaminaReductionByDeviationFromGoodDistanceReturn = new float[9];
	public static float[] calcPlusSpeedReductionByDeviationFromGoodDistanceReturn = new float[9];
	public static float[] calcMinusStaminaReductionByDeviationFromGoodDistanceReturn = new float[9];
	public static float[] calcMinusSpeedReductionByDeviationFromGoodDistanceReturn = new float[9];

	// ダート適性（0～10）毎の最高速度の減少率
	public static float[] dirtRate = new float[11];
	/// <summary>
	/// The rate is taken off as (100 - rate) percent, so a rate of 5 leaves 95% and turns a top
	/// speed of 20 m/s into 19 m/s.
	/// </summary>
	public static float[] noDirtRate = new float[11];
	public static float[] allWeatherRate = new float[11];

	// 馬場状態（0:良 1:稍重 2:重 3:不良）×重馬場適性（0～10）
	public static float[,] minusTrack = new float[4, 11];
	/// <summary>
	/// The four rows follow the going numbers that getStringFromCondition names (0 to 3), and the
	/// eleven columns follow aptitude 0 to 10. The Dirt and AllWeather tables have the same shape.
	/// </summary>
	public static float[,] minusTrackDirt = new float[4, 11];
	public static float[,] minusTrackAllWeather = new float[4, 11];

	// コース適性（0～10）毎
	public static float[] smallTurningRate = new float[11];
	/// <summary>
	/// Each course-aptitude table has eleven entries, one for each aptitude from 0 to 10.
	/// </summary>
	public static float[] smallTurningSpeedRate = new float[11];
	public static float[] clockwiseRate = new float[11];
	public static float[] clockwiseSpeedRate = new float[11];
	public static float[] antiClockwiseRate = new float[11];
	public static float[] antiClockwiseSpeedRate = new float[11];
	public static float[] slopeRate = new float[11];

	// メンタル（0～10）毎
	public static float[] conditionSpeedRate = new float[11];
	public static float[] conditionStaminaRate = new float[11];

	// 疲労100毎
	public static float[] calcSpeedReductionByTiredParamterReturn = new float[10];
	/// <summary>
	/// There are ten fatigue steps of 100 each, one slot per step.
	/// </summary>
	public static float[] calcStaminaReductionByTiredParamterReturn = new float[10];

	// 斤量（kg）
	public static readonly int[] calcSpeedReductionByTBearWeightParamterWeight = { 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67 };
	/// <summary>
	/// This field holds the same array object as the speed keys, so both bear-weight tables look up
	/// the same 18 weights, and an element changed through one name shows through the other.
	/// </summary>
	public static readonly int[] calcStaminaReductionByTBearWeightParamterWeight = calcSpeedReductionByTBearWeightParamterWeight;
	/// <summary>
	/// The 18 return slots pair one for one with the 18 key weights, so the key 55 kg sits beside
	/// slot 5.
	/// </summary>
	public static float[] calcSpeedReductionByTBearWeightParamterReturn = new float[18];
	public static float[] calcStaminaReductionByTBearWeightParamterReturn = new float[18];

	// 洋芝 重馬場適性（0～10）毎
	public static float[] westernTurfSpeedRate = new float[11];
	public static float[] westernTurfStaminaRate = new float[11];

	/// <summary>オッズ計算用の脚質毎のスピード上限</summary>
	public static readonly float[] maxSpeedOfOddsOnly = { 850f, 800f, 760f, 720f };

	//=======================================
	// 序盤
	//=======================================
	/// <summary>序盤の追加スタミナ消費（STAMINA_LOSS_MIDDLE_METERあたり）</summary>
	public static float STAMINA_LOSS_START_NUM;
	// 加速にかかる秒数 = Base - 加速力 / Denominator
	public static float getStartDashAccelerateTimeFRBase;
	/// <summary>
	/// With Base 4 and Denominator 500, an acceleration of 1000 takes 4 - 1000 / 500 = 2 seconds. A
	/// larger acceleration gives a shorter time.
	/// </summary>
	public static float getStartDashAccelerateTimeSTALKERBase;
	public static float getStartDashAccelerateTimeSOTPBase;
	public static float getStartDashAccelerateTimeOFFERBase;
	public static float getStartDashAccelerateTimeFRDenominator;
	public static float getStartDashAccelerateTimeSTALKERDenominator;
	public static float getStartDashAccelerateTimeSOTPDenominator;
	public static float getStartDashAccelerateTimeOFFERDenominator;
	public static float getStartDashDecelerationTimeFRBase;
	public static float getStartDashDecelerationTimeSTALKERBase;
	public static float getStartDashDecelerationTimeSOTPBase;
	public static float getStartDashDecelerationTimeOFFERBase;
	public static float getStartDashDecelerationTimeFRDenominator;
	public static float getStartDashDecelerationTimeSTALKERDenominator;
	public static float getStartDashDecelerationTimeSOTPDenominator;
	public static float getStartDashDecelerationTimeOFFERDenominator;
	// 序盤の最高速度 = Base + スピード / Denominator
	public static int getStartDashMaxSpeedBase;
	/// <summary>
	/// With Base 15 and Denominator 100, a speed of 800 gives 15 + 8 = 23 m/s, about 0.77 m per
	/// frame after UNIT_FRAME.
	/// </summary>
	public static int getStartDashMaxSpeedDenominator;
	// 序盤の距離（ｍ）
	public static float START_DASH_BASE_DISTANCE_FR;
	public static float START_DASH_BASE_DISTANCE_STALKER;
	public static float START_DASH_BASE_DISTANCE_SOTP;
	public static float START_DASH_BASE_DISTANCE_OFFER;
	// 脚質適性の段階毎に、加算距離（列）の累積確率
	public static int[] addStartDashLengthNew = new int[5];
	public static int[] addStartDashLengthOld = new int[5];
	public static int[] startDashRunningStyleValNew = new int[6];
	/// <summary>
	/// The style thresholds and the rows of plusM have matching counts only within the same set:
	/// six and six for New, four and four for Old. The five columns of each row match the five
	/// entries of addStartDashLength.
	/// </summary>
	public static int[] startDashRunningStyleValOld = { 300, 600, 900, 1200 };
	public static int[,] plusMNew = new int[6, 5];
	public static int[,] plusMOld = new int[4, 5];
	/// <summary>
	/// The three active fields start as the New arrays themselves, not copies. Pointing all three
	/// at the Old arrays swaps the whole rule, while pointing only one leaves row counts that
	/// differ (6 against 4).
	/// </summary>
	public static int[] addStartDashLength = addStartDashLengthNew;
	public static int[] startDashRunningStyleVal = startDashRunningStyleValNew;
	public static int[,] plusM = plusMNew;
	/// <summary>ゲートと気性の平均10毎の序盤距離の倍率</summary>
	public static float[] startDashLengthBonusByGateAndTemperament = new float[100];

	//=======================================
	// 中盤
	//=======================================
	// スタミナが無い時の速度（ｍ/秒）
	public static float SPEED_NO_STAMINA_FR;
	public static float SPEED_NO_STAMINA_STALKER;
	public static float SPEED_NO_STAMINA_SOTP;
	public static float SPEED_NO_STAMINA_OFFER;
	public static float SPEED_NO_STAMINA_SPURT_FR;
	public static float SPEED_NO_STAMINA_SPURT_STALKER;
	public static float SPEED_NO_STAMINA_SPURT_SOTP;
	public static float SPEED_NO_STAMINA_SPURT_OFFER;
	/// <summary>中盤の速度のぶれ（ｍ/秒）</summary>
	public static float MIDDLE_SPEED_DEFICIT;
	/// <summary>レース距離の区切り（ｍ）</summary>
	public static float[] middleSpeedMeter = new float[6];
	// 距離区切り毎の中盤の速度（ｍ/秒）
	public static float[] middleSpeedFrMeter = new float[6];
	public static float[] middleSpeedStalkerMeter = new float[6];
	public static float[] middleSpeedSotpMeter = new float[6];
	public static float[] middleSpeedOfferMeter = new float[6];
	/// <summary>
	/// The dirt and all-weather sets use the same six breakpoints of middleSpeedMeter as the turf
	/// set, one speed per breakpoint and style.
	/// </summary>
	public static float[] middleSpeedDirtFrMeter = new float[6];
	public static float[] middleSpeedDirtStalkerMeter = new float[6];
	public static float[] middleSpeedDirtSotpMeter = new float[6];
	public static float[] middleSpeedDirtOfferMeter = new float[6];
	public static float[] middleSpeedAwFrMeter = new float[6];
	public static float[] middleSpeedAwStalkerMeter = new float[6];
	public static float[] middleSpeedAwSotpMeter = new float[6];
	public static float[] middleSpeedAwOfferMeter = new float[6];
	// 距離区切り毎のスタミナ消費（STAMINA_LOSS_MIDDLE_METERあたり）
	public static float[] staminaLossMiddleNumFr = new float[6];
	/// <summary>
	/// The loss is charged per STAMINA_LOSS_MIDDLE_METER, so a loss of 2 per 100 m over 2400 m of
	/// middle stage costs 48 stamina.
	/// </summary>
	public static float[] staminaLossMiddleNumStalker = new float[6];
	public static float[] staminaLossMiddleNumSotp = new float[6];
	public static float[] staminaLossMiddleNumOffer = new float[6];
	/// <summary>スタミナ消費の単位距離（ｍ）</summary>
	public static float STAMINA_LOSS_MIDDLE_METER;
	// 掛かった時・折り合いを欠いた時の速度（ｍ/秒）と追加スタミナ消費
	public static float SPEED_EXCITEMENT_HI;
	public static float STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_HI;
	public static float SPEED_EXCITEMENT_LOW;
	public static float STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_LOW;
	// 掛かった時のスパート速度の減少率
	public static float RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_ONCE;
	public static float RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_MORE_THAN_ONCE;

	//=======================================
	// 終盤
	//=======================================
	public static float STAMINA_LOSS_SPURT_NUM_FR;
	public static float STAMINA_LOSS_SPURT_NUM_STALKER;
	public static float STAMINA_LOSS_SPURT_NUM_SOTP;
	public static float STAMINA_LOSS_SPURT_NUM_OFFER;
	// スパートの距離（ｍ）
	public static float SPURT_LENGTH_BASE_FR;
	public static float SPURT_LENGTH_BASE_STALKER;
	public static float SPURT_LENGTH_BASE_SOTP;
	public static float SPURT_LENGTH_BASE_OFFER;
	public static int[] addSpurtLengthNew = new int[5];
	public static int[] addSpurtLengthOld = new int[5];
	public static int[] spurtRunningStyleValNew = new int[6];
	public static int[] spurtRunningStyleValOld = { 300, 600, 900, 1200 };
	public static int[,] spurtLengthNew = new int[6, 5];
	public static int[,] spurtLengthOld = new int[4, 5];
	/// <summary>
	/// As with the start dash, the active spurt fields are the New arrays themselves. The Old
	/// thresholds and rows come in fours, the New ones in sixes.
	/// </summary>
	public static int[] addSpurtLength = addSpurtLengthNew;
	public static int[] spurtRunningStyleVal = spurtRunningStyleValNew;
	public static int[,] spurtLength = spurtLengthNew;
	// スパートの加速にかかる秒数
	public static float getSpurtAccelerateTimeFRBase;
	public static float getSpurtAccelerateTimeSTALKERBase;
	public static float getSpurtAccelerateTimeSOTPBase;
	public static float getSpurtAccelerateTimeOFFERBase;
	public static float getSpurtAccelerateTimeFRDenominator;
	public static float getSpurtAccelerateTimeSTALKERDenominator;
	public static float getSpurtAccelerateTimeSOTPDenominator;
	public static float getSpurtAccelerateTimeOFFERDenominator;
	// スパートの最高速度 = Base + スピード^2 / Denominator
	public static float getSpurtMaxSpeedBase;
	/// <summary>
	/// With Base 15 and Denominator 100000, a speed of 1000 gives 15 + 1000000 / 100000 = 25 m/s,
	/// about 0.83 m per frame.
	/// </summary>
	public static float getSpurtMaxSpeedDenominator;
	// スタミナ切れの減速にかかる秒数（整数で計算）
	public static int getSpurtSubAccelTimeFRBase;
	public static int getSpurtSubAccelTimeSTALKERBase;
	public static int getSpurtSubAccelTimeSOTPBase;
	public static int getSpurtSubAccelTimeOFFERBase;
	public static int getSpurtSubAccelTimeFRDenominator;
	public static int getSpurtSubAccelTimeSTALKERDenominator;
	public static int getSpurtSubAccelTimeSOTPDenominator;
	public static int getSpurtSubAccelTimeOFFERDenominator;
	/// <summary>精神力100毎の競り合い時の加速（ｍ/秒）。Newは1000を超える精神力の3段階を持つ</summary>
	public static float[] spurtCompetitionElevatedLevelOld = new float[10];
	public static float[] spurtCompetitionElevatedLevelNew = new float[13];
	/// <summary>
	/// The active competition table is the New array itself. The Old array has only ten slots, so
	/// indexes 10 to 12 exist only while the New table is active.
	/// </summary>
	public static float[] spurtCompetitionElevatedLevel = spurtCompetitionElevatedLevelNew;
	public static float STAMINA_LOSS_COMPETITION_NUM;
	/// <summary>競り合いに負けた時の減速にかける秒数</summary>
	public static float SPURT_COMPETITION_DECELERATION_TIME;
	// 故障
	public static float SPEED_INJURY;
	public static float INJURYLENGTH_1;
	public static float INJURYLENGTH_2;
	public static float[] injuryRate = new float[10];

	//=======================================
	// 展開
	//=======================================
	/// <summary>脚質毎の（予測する値, 手加減する値, 得意なペースを目指す値）</summary>
	public static int[,] paceRateStyle = new int[4, 3];
	/// <summary>脚質×展開毎の序盤距離の加算（ｍ）</summary>
	public static int[,] paceBiasStartDash = new int[4, 5];
	/// <summary>脚質×展開毎のスパート距離の加算（ｍ）</summary>
	public static int[,] paceBiasSpurt = new int[4, 5];
	public static int[] smallTurningSpurtBiasOnlineOnly = new int[4];
	/// <summary>
	/// There are five entries, one for each pace from 0 to 4, in the same order as RacePace.
	/// </summary>
	public static int[] paceOccurrenceProbability = new int[5];
	/// <summary>展開毎に競り合い1フレームで減る気力</summary>
	public static int[] paceCompetitionSpiritReducation = new int[5];
	public static float SPEED_NO_COMPETITION_SPIRIT_SPURT;
	public static float SPEED_CORRECTION_NO_COMPTITION_SPIRIT;

	//=======================================
	// スーパースパート・最後の直線
	//=======================================
	public static int[] SUPER_SPURT_STAMINA_RANGE_SEPARATE_DISTANCE = new int[4];
	/// <summary>距離区切り毎のスタミナの（下限, 上限）</summary>
	public static float[,] SUPER_SPURT_STAMINA_RANGE = new float[4, 2];
	public static float SUPER_SPURT_SPEED_BONUS_MAX_RATE = 1f;
	// 最後の直線（0:標準 1:短い 2:長い）×脚質毎のスパート距離の倍率
	public static float[] middleStraightSpurtBias = { 1f, 1f, 1f, 1f };
	public static float[] shortStraightSpurtBias = { 1f, 1f, 1f, 1f };
	public static float[] longStraightSupurtBias = { 1f, 1f, 1f, 1f };
	/// <summary>
	/// This array holds the three arrays themselves, so changing an element of
	/// middleStraightSpurtBias also shows through lastStraightSpurtBias[0]. Assigning a new array
	/// to that field does not show there. Each inner array has one multiplier per running style.
	/// </summary>
	public static float[][] lastStraightSpurtBias = { middleStraightSpurtBias, shortStraightSpurtBias, longStraightSupurtBias };

	//=======================================
	// 競馬場
	//=======================================
	private static readonly int[] counterClockwiseTracks = { 3, 4, 6, 11, 13, 16, 17, 18, 19, 20, 21, 23, 24, 26, 31, 32 };
	private static readonly int[] slopeTracks = { 4, 5, 6, 8, 12, 28, 31 };
	private static readonly int[] smallTurningTracks = { 0, 1, 2, 5, 9, 13, 16, 17, 19 };
	/// <summary>
	/// Built from Define constants when the type is initialised, so the night ids follow whatever
	/// values Define gives them.
	/// </summary>
	private static readonly int[] nightTracks = { Define.RACETRACK_ID_OI_NIGHT, Define.RACETRACK_ID_KAWASAKI_NIGHT, Define.RACETRACK_ID_SEOUL_NIGHT, Define.RACETRACK_ID_PUSAN_NIGHT, Define.RACETRACK_ID_JEJU_NIGHT, Define.RACETRACK_ID_MONBETSU_NIGHT };
	private static readonly int[] overseaTracks = { 11, 12, 20, 21, 22, 23, 24, 25, 26, 27, 28, 31, 32 };
	// 海外レースのある月（1月:ペガサス, 3月:ドバイ, 4月:QE2世C, 6月:英ダービー, 7月:KGVI&QE, 10月:凱旋門賞, 11月:BC, 12月:香港）
	private static readonly int[] overseaRaceMonths = { 1, 3, 4, 6, 7, 10, 11, 12 };
	/// <summary>
	/// The 33 names cover track ids 0 to 32. Id 10 holds an empty string, and some names repeat at
	/// two ids.
	/// </summary>
	private static readonly string[] trackNames = {
		"札幌", "函館", "福島", "新潟", "東京", "中山", "中京", "京都", "阪神", "小倉",
		string.Empty, "メイダン", "ロンシャン", "船橋", "大井", "大井", "川崎", "川崎", "盛岡", "浦和",
		"ソウル", "釜山", "済州", "ソウル", "釜山", "済州", "サンタアニタ", "シャティン", "アスコット", "門別",
		"門別", "エプソム", "ガルフストリームパーク" };
	/// <summary>
	/// This array is index-aligned with rankTextureNames, thirteen entries each, so one rank number
	/// picks its name and its badge sprite.
	/// </summary>
	private static readonly string[] rankNames = {
		UtilityProject.STRING_RACE_TITLE_NEW, UtilityProject.STRING_RACE_TITLE_NO_WIN, "500万下", "1000万下", "1600万下", "オープン",
		"G3", "G2", "G1", "Jpn3", "Jpn2", "Jpn1", "G1" };
	private static readonly string[] rankTextureNames = {
		"FarmStatusClassNew", "FarmStatusClassNoWin", "FarmStatusClass500", "FarmStatusClass1000", "FarmStatusClass1600", "FarmStatusClassOpen",
		"FarmStatusClassG3", "FarmStatusClassG2", "FarmStatusClassG1", "FarmStatusClassJPN3", "FarmStatusClassJPN2", "FarmStatusClassJPN1", "FarmStatusClassG1" };
	private static readonly string[] helmetColorNames = { "White", "Black", "Red", "Blue", "Yellow", "Green", "Orange", "Pink" };

	public static bool IsCounterClockwiseTrack(int racetrackId)
	{
		// Array.IndexOf does a linear search and returns -1 when the id is absent. For example,
		// IsSlopeTrack(5) is true and IsSlopeTrack(7) is false.
		return System.Array.IndexOf(counterClockwiseTracks, racetrackId) >= 0;
	}

	public static bool IsSlopeTrack(int racetrackId)
	{
		return System.Array.IndexOf(slopeTracks, racetrackId) >= 0;
	}

	public static bool IsSmallTurningTrack(int racetrackId)
	{
		return System.Array.IndexOf(smallTurningTracks, racetrackId) >= 0;
	}

	public static bool isNightTrack(int racetrackId)
	{
		return System.Array.IndexOf(nightTracks, racetrackId) >= 0;
	}

	public static bool isOverseaRaceByRacetrack(int racetrackId)
	{
		return System.Array.IndexOf(overseaTracks, racetrackId) >= 0;
	}

	/// <summary>海外遠征レース（30100～30117）か</summary>
	public static bool isOverseaRace(int raceId)
	{
		return Define.OVERSEA_RACE_TRIOMPHE <= raceId && raceId <= Define.OVERSEA_RACE_PEGASUS_WORLD_CUP_TURF;
	}

	public static bool isOverseaRaceMonth(int month)
	{
		// The month is numbered from 1, so 2 gives false and 10 gives true.
		return System.Array.IndexOf(overseaRaceMonths, month) >= 0;
	}

	//=======================================
	// 表示文字列
	//=======================================
	public static string getStringFromCondition(int condition)
	{
		// The same going numbers 0 to 3 index the rows of minusTrack.
		switch (condition)
		{
		case 0: return "良";
		case 1: return "稍重";
		case 2: return "重";
		case 3: return "不良";
		default: return string.Empty;
		}
	}

	public static string getStringFromWeather(int weather)
	{
		switch (weather)
		{
		case 0: return "晴";
		case 1: return "曇";
		case RaceDef.RAIN: return "雨";
		default: return string.Empty;
		}
	}

	public static string getStringFromTrackType(int ground)
	{
		switch (ground)
		{
		case NODIRT: return "芝";
		case DIRT: return "ダート";
		case (int)TrackType.AW: return "AW";
		default: return string.Empty;
		}
	}

	/// <summary>競馬場名（「競馬場」は呼び出し側で付ける）</summary>
	public static string getStringFromTrackId(int racetrackId)
	{
		// Both an out-of-range id and id 10 give an empty string.
		return (0 <= racetrackId && racetrackId < trackNames.Length) ? trackNames[racetrackId] : string.Empty;
	}

	public static string getStringFromRankId(int rank)
	{
		return (0 <= rank && rank < rankNames.Length) ? rankNames[rank] : string.Empty;
	}

	public static string getRaceRankTextureName(int rank)
	{
		// Unlike getStringFromRankId, an unknown rank falls back to the first badge instead of an
		// empty name.
		return (0 <= rank && rank < rankTextureNames.Length) ? rankTextureNames[rank] : rankTextureNames[0];
	}

	/// <summary>レース名の背景: G1級は1、重賞は2、それ以外は3</summary>
	public static string getRaceTitleBackgroundTextureName(int rank, int racetrackId)
	{
		switch (rank)
		{
		case Define.RACE_RANK_G1:
		case Define.RACE_RANK_JPN1:
		case Define.RACE_RANK_EV_GRANDPRIX:
			return "race_name_jpn1";
		case Define.RACE_RANK_G3:
		case Define.RACE_RANK_G2:
		case Define.RACE_RANK_JPN3:
		case Define.RACE_RANK_JPN2:
			return "race_name_jpn2";
		default:
			return "race_name_jpn3";
		}
	}

	public static string[] getRunningStyleNames()
	{
		// A new array is built on each call, in the order of the RUNNING_STYLE constants, so index
		// 2 is the style whose value is RUNNING_STYLE_SOTP.
		return new string[] { "逃げ", "先行", "差し", "追込" };
	}

	public static string getRunningStyleJockeyComment(int runningStyle)
	{
		switch (runningStyle)
		{
		case RUNNING_STYLE_FR: return "スタートから先頭に立って、そのまま押し切ります。";
		case RUNNING_STYLE_STALKER: return "好位につけて、直線で抜け出します。";
		case RUNNING_STYLE_SOTP: return "中団で脚をためて、最後に差し切ります。";
		case RUNNING_STYLE_OFFER: return "後方で控えて、直線一気に追い込みます。";
		default: return string.Empty;
		}
	}

	/// <summary>
	/// 馬番（1から）の枠番（1～8）。8頭までは馬番のまま、それより多いと外の枠から2頭ずつ入る。
	/// For example with 12 runners, numbers 5 and 6 share bracket 5.
	/// </summary>
	public static int getHelmetColor(int number, int horseCount)
	{
		int singles = Mathf.Max(16 - horseCount, 0);
		// Integer division pairs the numbers after the singles. With 14 runners, singles is 2, and
		// numbers 3 and 4 both give 2 + 1 = 3. With 16 runners, number 16 gives 17 / 2 = 8. Above
		// 16 runners, singles stays 0, number 17 gives 9, and the clamp turns it into 8.
		int bracket = (horseCount <= 8 || number <= singles) ? number : singles + (number - singles + 1) / 2;
		return Mathf.Clamp(bracket, 1, 8);
	}

	/// <summary>アビリティ発動時の帽子のスプライト名（例: AbilityHelmetYellow5）</summary>
	public static string getAbilityHelmetNameString(int number, int horseCount)
	{
		// The clamp keeps the colour index in 0 to 7, matching the eight colour names. The runner
		// number is appended unpadded, so runner 12 of 12 becomes AbilityHelmetPink12.
		return "AbilityHelmet" + helmetColorNames[getHelmetColor(number, horseCount) - 1] + number;
	}
}
