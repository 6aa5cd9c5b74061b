/*
 * Builds a frame-by-frame speed and stamina profile for one horse in a simulated race, and
 * computes the subtotal and win odds used for betting. initialize runs setData, setParameter,
 * calcIndexSupportRateCalculation and getSpeedArray in that order, and each step reads fields the
 * previous one wrote. setData clamps the inputs, setParameter applies percentage cuts and derives
 * each phase's speeds, rates and lengths, and getSpeedArray walks those phases a frame at a time,
 * spending stamina and drawing random mid-race surges and stalls. Only one sample per 30 frames
 * survives, in speedArrayList. initializeOdds takes a shorter path that is enough for calcWinOdds.
 */
using System.Collections;
using UnityEngine;

public class RaceSpeeds {
	/// <summary>
	/// Mid-race modes: getSpeedArray keeps its waveMode in these values and calcMiddleSpeedArray
	/// compares its upOrDown argument against them. NORMAL holds the middle speed, KAKARI ramps
	/// toward kakariMaxSpeed and STALL ramps toward stallMaxSpeed.
	/// </summary>
	public const int	NORMAL		= 0;
	public const int	KAKARI		= 1;
	public const int	STALL		= 2;

	public const int	IMMUTABLE	= 0;
	public const int	VARIABLE	= 1;

	/// <summary>
	/// Values returned by getJockeyCommentNumber and stored in raceCommonNumber. They record
	/// whether the generated race ran out of stamina, went kakari at least once, did both, or did
	/// neither.
	/// </summary>
	public const int	JOCKEY_COMMENT_NO_COMMENT				= 0;
	public const int	JOCKEY_COMMENT_NO_STAMINA_KAKARI		= 1;
	public const int	JOCKEY_COMMENT_NO_STAMINA			=	2;
	public const int	JOCKEY_COMMENT_KAKARI		= 3;

	private int _spirit;
	private int _accelerate;
	private int _goodDistance;
	private int _stamina;
	private int _temperament;
	private int _gate;

	private float _nowSpeed;
	private float _nowStamina;
	private float _calcStamina;

	private string _horseName;
	private int _horseNumber;

	private float _startDashMaxSpeed;
	private float _kakariMaxSpeed;

	private float _startDashAccelLength;

	private float _startDashMaxSpeedLength;
	private float _remainingMiddleLength;

	private float _middleSpurtLength;

	private float _spurtMaxSpeed;
	private float _middleMaxSpeed;

	private float _startDashMiddleLength;

	private float _spurtLength;
	private float _spurtLengthBase;

	private float _seriaiSpeed;

	private int _excitement;

	private int _startWait;

	private int[] _blockArray;

	private float _injuryLength;

	private int _kakariCount;

	private int _runningStyle;

	/// <summary>
	/// Multiplier used inside getSpurtMaxSpeed. It stays 1 unless CalcSuperSpurtSpeedRate raises it
	/// for version 8 or later, so that call must come before spurtMaxSpeed is computed.
	/// </summary>
	private float _superSpurtSpeedRate = 1f;

	/// <summary>
	/// The one per-frame result that outlives initialize: one entry per 30 frames of the generated
	/// race, built at the end of getSpeedArray after which the full arrays are dropped.
	/// </summary>
	private ArrayList _speedArrayList;

	private float _competitionStamina;

	private float _indexSupportRateCalculation;

	private float _debugNoStaminaLength;
	private float _debugSeriaiSecond;

	private int _raceCommonNumber;

	private int _raceCommonGateTime;

	private int speed;
	private int distance;

	private int fr;
	private int stalker;
	private int sotp;
	private int offer;

	private int bestWeight;

	private int dirt;
	private int badTrack;

	private int smallTurningCircle;
	private int antiClockwise;
	private int clockwise;
	private int slope;

	private float startDashSpeedAbility;
	private float spurtSpeedAbility;
	private float middleSpeedAbility;

	private float[] startDashAccelAbility;
	private float[] spurtAccelAbility;

	private int startDashLengthAbility;
	private int spurtLengthAbility;

	private int nowWeight;

	private int condition;

	private int tired;

	private int bearWeight;

	private int raceTrackId;
	private float trackDistance;
	private int trackCondition;
	private int trackDirection;
	private int trackDirt;
	private int trackSlope;
	private int trackSmallTurning;
	private int trackLastStraight;
	private bool trackIsWesternTurf;

	public int raceWinCombo;

	private bool checkOnline;

	private bool jockeyExciteInvalidity;

	/// <summary>
	/// Odds-only copies of stamina and speed. oddsStamina starts from a fixed 1000, so the horse's
	/// own stamina ability does not enter the odds. oddsSpeed starts from the raw speed capped per
	/// style. Both receive the same percentage cuts as nowStamina and nowSpeed, oddsSpeed also gets
	/// the ground cut, and both feed only calcIndexSupportRateCalculation.
	/// </summary>
	private float oddsStamina;
	private float oddsSpeed;

	/// <summary>
	/// Set while getSpeedArray generates frames and read by getJockeyCommentNumber. The kakari flag
	/// is set by any frame made in KAKARI mode, and the stamina flag by any frame that leaves
	/// stamina at or below 0. setData clears both.
	/// </summary>
	private bool leastOneceKakariFlag;
	private bool noStaminaFlag;

	/// <summary>
	/// Per-frame distance carried from one phase loop of getSpeedArray to the next. Middle-phase
	/// frames written by calcMiddleSpeedArray do not update it, so the spurt and out-of-stamina
	/// stages pick up the last value the transition or spurt loops left.
	/// </summary>
	private	float move;

	private int runningStyleValue;

	private float startDashAcceleration;

	private float startDashAccelerationTime;

	private float startDashTotalLength;

	private float _startDashMiddleDeceleration;

	private float startDashMiddleDecelerationTime;

	private float middleLength;

	private float _middleConsumptionStamina;

	private float kakariAcceleration;
	private float kakariAccelerationTime;

	private float stallMaxSpeed;
	private float stallDeceleration;
	private float stallDecelerationTime;

	private float middleSpurtAcceleration;

	private float middleSpurtAccelerationTime;

	private float noStaminaDeceleration;

	private float spurtEndDeceleration;

	private float spurtEndSpeed;

	private float spurtEndDecelerationTime;

	private bool injuryFlag;

	private int injuryIndex;

	private int blockNum;

	private int blockCounter;

	/// <summary>
	/// Scratch buffers of 65535 frames. speedArray holds the distance covered in each frame,
	/// staminaArray holds the stamina left after it, and speedIndex is the next frame to write.
	/// getSpeedArray sets both arrays to null when it finishes, so the public staminaArray reads as
	/// null after initialize.
	/// </summary>
	private float[]	speedArray;
	private int speedIndex;

	public float[]	staminaArray;

	private SpeedArrayStruct speedArrayStruct;

	/// <summary>
	/// Running total of speedArray, that is, the distance covered so far. Every phase loop in
	/// getSpeedArray stops once it reaches that phase's cumulative boundary, so the last frame of a
	/// phase can overshoot its boundary by up to one frame's distance.
	/// </summary>
	private float speedArraySum;

	/// <summary>
	/// Parsed from the race's calcRaceBaseTextVersion in initialize. A value of 8 or more turns on
	/// the gate and temperament start-dash bonus, the last-straight spurt multiplier and the super
	/// spurt rate. initializeOdds never sets it, but nothing on that path reads it.
	/// </summary>
	private int calcRaceBaseVersion;

	public RaceSpeeds() {
	}
	
	/// <summary>
	/// フレーム単位のスピードに変換する
	/// </summary>
	/// <returns>フレーム単位のスピード</returns>
	public static float calcMoveDefault( float param ) {
		// Multiplying by UNIT_FRAME turns a speed value into distance per frame. Every top speed,
		// the ability bonuses and the no-stamina speeds pass through here, so they share the units
		// stored in speedArray.
		return param * RaceUtility.UNIT_FRAME;
	}
	
	/// <summary>
	/// The call order is fixed. setData must reset and clamp everything before setParameter derives
	/// the phase values, and the speed array can only be built once those exist. The stored results
	/// are raceCommonNumber, raceCommonGateTime, indexSupportRateCalculation and speedArrayList.
	/// </summary>
	public void initialize( int i, OneRaceRaceData oneRaceRaceData, OneRaceHorseData oneRaceHorseData ) {
		// int.Parse throws if the version text is null or not an integer. That happens before any
		// other field is set.
		calcRaceBaseVersion = int.Parse( oneRaceRaceData.calcRaceBaseTextVersion );
		// パラメ＾タセット
		setData( oneRaceHorseData, oneRaceRaceData );
		// そのあとで設定
		setParameter( oneRaceRaceData.race_type, oneRaceRaceData.racePace );
		// 指数支持率計算用の小計の計算式を計算
		calcIndexSupportRateCalculation();
		
		// スピードアレイを取得
		getSpeedArray();
		
		// Read only after getSpeedArray, because the stamina and kakari flags are set while frames
		// are generated. startWait was already fixed in setParameter.
		raceCommonNumber = getJockeyCommentNumber();
		raceCommonGateTime = startWait;
	}
	
	/// <summary>
	/// Odds-only setup: it clamps the inputs, applies the speed and stamina cuts and computes the
	/// subtotal. Phase lengths, setParameter's random draws and the speed array are skipped, so
	/// speedArrayList and raceCommonNumber keep their earlier values.
	/// </summary>
	public void initializeOdds( int i, OneRaceRaceData oneRaceRaceData, OneRaceHorseData oneRaceHorseData ) {
		// パラメ＾タセット
		setData( oneRaceHorseData, oneRaceRaceData );
		calcSpeedAndStamina();
		
		// 指数支持率計算用の小計の計算式を計算
		calcIndexSupportRateCalculation();
	}
	
	/* 指数支持率計算用の小計式を計算 */
	public void calcIndexSupportRateCalculation() {
		// Ⅰ．走破能力
		float speedLimitedOdds = oddsSpeed * (RaceUtility.maxSpeedOfOddsOnly[0] / RaceUtility.maxSpeedOfOddsOnly[runningStyle]);
		// speedLimitedOdds rescales oddsSpeed by the ratio of the style-0 odds cap to this style's
		// cap, putting every style on the style-0 scale. The speed term is quadratic: 500 gives
		// 500*500/50 + 500*3 = 6500. The terms below divide runningStyle by 5f as a float, so
		// style 2 weights acceleration by 1.9, stamina by 2.6 and gate by 1.3.
		float c_speed = speedLimitedOdds*speedLimitedOdds/50f + speedLimitedOdds*3f;
		// Ⅱ．（加速能力×（１．５＋脚質）
		float c_accelerate = accelerate*(1.5f+runningStyle/5f);
		// Ⅲ．（スタミナ×（３．０－（脚質／５））＋（メンタル能力＋精神力））
		float c_stamina = oddsStamina*(3.0f-runningStyle/5f)+temperament+spirit;
		// Ⅳ．（ゲート×（３．０－（脚質／５）／２）
		float c_gate = gate*(3.0f-runningStyle/5f)/2.0f;
		
		// The four terms are summed and scaled down by 100 before the seventh power below. The
		// power widens gaps: a horse whose c is 10% higher gets about 1.95 times the subtotal,
		// since 1.1^7 ≈ 1.95.
		float c = (c_speed+c_accelerate+c_stamina+c_gate)/100f;
		
		// 指数支持率算出用小計：確定変数
		indexSupportRateCalculation = Mathf.Pow(c, 7f);
	}
	
	/// <summary>
	/// Turns this horse's share of the field total into odds. The share as a percentage divides 80,
	/// and the result is cut to one decimal, floored at 1.1. A 20% share gives 80/20 = 4.0, and a
	/// 50% share gives 1.6. Any share of about 72.7% or more gives 1.1, and a share of 0.008% or
	/// less gives 9999.9. The argument is taken as the sum of every runner's
	/// indexSupportRateCalculation, so each runner's subtotal must be computed first.
	/// </summary>
	public float calcWinOdds( float totalIndexSupportRateCalculation ) {
		// （指数支持率算出用小計）／（全馬の指数支持率算出用小計の総計）
		float indexSupportRateAndOdds = (indexSupportRateCalculation/totalIndexSupportRateCalculation)*100;
		// 100／（算出した指数支持率）
		float winOdds = 0f;
		// 仮オッズの切捨て処理
		if(indexSupportRateAndOdds <= 0.008f) { // 0以下に限りなく近いときは、9999.9
			winOdds = 9999.9f;
		} else {
			// Floor(x*10)/10 truncates rather than rounds: a 30% share gives 80/30 = 2.666…, which
			// is stored as 2.6.
			winOdds = Mathf.Floor((80/indexSupportRateAndOdds)*10)/10;
		}
		// 補正
		if( winOdds < 1.1f ) {
			winOdds = 1.1f;
		}
		return winOdds;
	}
	
	/// <summary>
	/// Picks the starting excitement state. Temperament plus a bias looked up by condition selects
	/// one of ten 100-wide bands, and totals above 1000 share the last band. calcExcitementPercent
	/// then rolls against that band's two thresholds. Temperament 250 with a bias of 100 gives 350,
	/// which is band 3. A condition outside the bias table returns 0 without rolling.
	/// </summary>
	public int calcStartExitement( int nStTemperament, int nCoCondition ) {
		int no_excitement_percent = 0;

		if( nCoCondition < 0 || nCoCondition >= RaceUtility.excitementBias.Length ) {
			return 0;
		}

		int start_excitement = nStTemperament + RaceUtility.excitementBias[nCoCondition];
		if( start_excitement <= 100 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[0], RaceUtility.calcStartExitementEX[0] );
		} else if( start_excitement <= 200 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[1], RaceUtility.calcStartExitementEX[1] );
		} else if( start_excitement <= 300 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[2], RaceUtility.calcStartExitementEX[2] );
		} else if( start_excitement <= 400 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[3], RaceUtility.calcStartExitementEX[3] );
		} else if( start_excitement <= 500 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[4], RaceUtility.calcStartExitementEX[4] );
		} else if( start_excitement <= 600 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[5], RaceUtility.calcStartExitementEX[5] );
		} else if( start_excitement <= 700 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[6], RaceUtility.calcStartExitementEX[6] );
		} else if( start_excitement <= 800 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[7], RaceUtility.calcStartExitementEX[7] );
		} else if( start_excitement <= 900 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[8], RaceUtility.calcStartExitementEX[8] );
		} else if( start_excitement <= 1000 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[9], RaceUtility.calcStartExitementEX[9] );
		} else if( start_excitement > 1000 ) {
			no_excitement_percent = calcExcitementPercent( RaceUtility.calcStartExitementNO[9], RaceUtility.calcStartExitementEX[9] );
		}
		
		return no_excitement_percent;
	}
	
	/* 諸々の値にオッズ用の能力判定を含めてパラメータセット */
	private void setData( OneRaceHorseData horseData, OneRaceRaceData raceData ) {
		//馬データの取得
		//競走馬名
		horseName = horseData.name;
		//馬番
		horseNumber = horseData.number;
		//スピード
		speed = horseData.speed;
		//加速
		accelerate = horseData.accelerate;
		//スタミナ
		stamina = horseData.stamina;
		//距離適性
		distance = horseData.distance;
		//気性難
		temperament = horseData.temperament;
		//精神力
		spirit = horseData.spirit;
		//ゲート
		gate = horseData.gate;
		//先行能力
		fr = horseData.fr;
		//好位追走（先行力）
		stalker = horseData.stalker;
		//差し
		sotp = horseData.sotp;
		//追込
		offer = horseData.offer;
		
		// 最大値チェック
		if( speed > 850 ) {
			speed = 850;
		}
		// Each ability is clamped into a fixed range: speed 1..850, distance 1..1000, the four
		// running-style aptitudes 1..1200 and the others 1..1300. The upper checks run before the
		// lower ones, so 0 or a negative value becomes 1.
		if( accelerate > 1300 ) {
			accelerate = 1300;
		}
		if( stamina > 1300 ) {
			stamina = 1300;
		}
		if( distance > 1000 ) {
			distance = 1000;
		}
		if( temperament > 1300 ) {
			temperament = 1300;
		}
		if( spirit > 1300 ) {
			spirit = 1300;
		}
		if( gate > 1300 ) {
			gate = 1300;
		}
		
		// The running-style aptitudes have the lower cap of 1200. setRunningStyleValue later picks
		// the one matching runningStyle to drive the random start-dash and spurt length bumps.
		if( fr > 1200 ) {
			fr = 1200;
		}
		if( stalker > 1200 ) {
			stalker = 1200;
		}
		if( sotp > 1200 ) {
			sotp = 1200;
		}
		if( offer > 1200 ) {
			offer = 1200;
		}
		
		// 最小値チェック
		if( speed < 1 ) {
			speed = 1;
		}
		if( accelerate < 1 ) {
			accelerate = 1;
		}
		if( stamina < 1 ) {
			stamina = 1;
		}
		if( distance < 1 ) {
			distance = 1;
		}
		if( temperament < 1 ) {
			temperament = 1;
		}
		if( spirit < 1 ) {
			spirit = 1;
		}
		if( gate < 1 ) {
			gate = 1;
		}
		
		if( fr < 1 ) {
			fr = 1;
		}
		if( stalker < 1 ) {
			stalker = 1;
		}
		if( sotp < 1 ) {
			sotp = 1;
		}
		if( offer < 1 ) {
			offer = 1;
		}
		
		//ベスト体重
		bestWeight = horseData.best_weight;
		//距離適性分類番号
		goodDistance = horseData.good_distance;
		//ダート適性
		dirt = horseData.dirt;
		//重馬場適性
		badTrack = horseData.bad_track;
		
		//小回り
		smallTurningCircle = horseData.small_turning_circle;
		//右回り
		antiClockwise = horseData.anti_clockwise;
		//左回り
		clockwise = horseData.clockwise;
		//坂
		slope = horseData.slope;
		
		// 最大値チェック
		if( bestWeight > 600 ) {
			bestWeight = 600;
		}
		// Category parameters (good distance, dirt, heavy track, small turning, both directions,
		// slope) are limited to 0..10. Best weight is limited to 350..600, the same range applied
		// to nowWeight below, so the weight difference in calcSpeedAndStamina stays within
		// -250..250.
		if( goodDistance > 10 ) {
			goodDistance = 10;
		}
		if( dirt > 10 ) {
			dirt = 10;
		}
		if( badTrack > 10 ) {
			badTrack = 10;
		}
		
		if( smallTurningCircle > 10 ) {
			smallTurningCircle = 10;
		}
		if( antiClockwise > 10 ) {
			antiClockwise = 10;
		}
		if( clockwise > 10 ) {
			clockwise = 10;
		}
		if( slope > 10 ) {
			slope = 10;
		}
		
		// 最小値チェック
		if( bestWeight < 350 ) {
			bestWeight = 350;
		}
		if( goodDistance < 0 ) {
			goodDistance = 0;
		}
		if( dirt < 0 ) {
			dirt = 0;
		}
		if( badTrack < 0 ) {
			badTrack = 0;
		}
		
		if( smallTurningCircle < 0 ) {
			smallTurningCircle = 0;
		}
		if( antiClockwise < 0 ) {
			antiClockwise = 0;
		}
		if( clockwise < 0 ) {
			clockwise = 0;
		}
		if( slope < 0 ) {
			slope = 0;
		}
		
		// 騎手補正パラメメータ
		//スタートダッシュ時のスピード
		startDashSpeedAbility = horseData.startDashSpeedAbility;
		//スパート時のスピード
		spurtSpeedAbility = horseData.spurtSpeedAbility;
		//ミドル時のスピード
		middleSpeedAbility = horseData.middleSpeedAbility;
		
		//スタートダッシュ時の加速力
		startDashAccelAbility = horseData.startDashAccelAbility;
		//スパート時の加速力
		spurtAccelAbility = horseData.spurtAccelAbility;

		//スタートダッシュの距離を伸ばす能力
		startDashLengthAbility = horseData.startDashLengthAbility;
		//スパートの距離を伸ばす能力
		spurtLengthAbility = horseData.spurtLengthAbility;
		
		//現在の体重
		nowWeight = horseData.weight;
		//現在の速さ
		nowSpeed = horseData.speed;
		//現在のスタミナ
		nowStamina = horseData.stamina;
		// オッズ最大値
		oddsStamina = 1000f;// スタミナ最大値
		// オッズ用の自在性の確認をして再設定
		oddsSpeed = calcOddsMaxSpeed( horseData.speed, horseData.running_style );
		
		//現在のメンタル
		condition = horseData.mentality;
		
		//現在の疲れ具合
		tired = horseData.tired;
		
		//馬場適性格差 50～80
		bearWeight = 50;
		
		// 最大値チェック
		if( nowWeight > 600 ) {
			// nowSpeed and nowStamina were taken above from the raw, unclamped horse values, but
			// calcSpeedAndStamina overwrites them from the clamped speed and stamina before they
			// are used. oddsSpeed is different: it is set only here, from the raw speed capped per
			// style, and later code only scales it.
			nowWeight = 600;
		}
		if( condition > 10 ) {
			condition = 10;
		}
		if( tired > 1000 ) {
			tired = 1000;
		}
		if( bearWeight > 80 ) {
			bearWeight = 80;
		}
		
		// 最小値チェック
		if( nowWeight < 350 ) {
			nowWeight = 350;
		}
		if( condition < 0 ) {
			condition = 0;
		}
		if( tired < 1 ) {
			tired = 1;
		}
		if( bearWeight < 50 ) {
			bearWeight = 50;
		}
		
		raceTrackId = raceData.racetrack_id; //競馬場 ID
		trackDistance = (float)raceData.distance; //距離
		// The ground code decides which condition is kept: 1 is dirt, 0 is turf and anything else
		// is all-weather. The same code is stored in trackDirt and selects the cut tables in
		// calcSpeedAndStamina, setParameter and calcOddsSpeedMinusDirt.
		if( raceData.ground == 1 ) {
			trackCondition = raceData.dirt_condition; // ダート馬場状態
		} else if( raceData.ground == 0 ) {
			trackCondition = raceData.grass_condition; // 芝馬場状態
		} else {
			trackCondition = raceData.aw_condition; // ウッドの時の馬場状態
		}
		// trackDirection is 0 for tracks RaceUtility does not report as counter-clockwise and 1
		// otherwise. calcSpeedAndStamina applies the clockwise rates for 0 and the anti-clockwise
		// rates for 1.
		trackDirection = (RaceUtility.IsCounterClockwiseTrack(raceData.racetrack_id) == false) ? 0 : 1; //右回り・左回り
		trackDirt = raceData.ground; // ダート芝
		// The slope and small-turning flags hold the integer value of TrackCondition.ON or OFF.
		// calcSpeedAndStamina and setSpurtLength test them against 1.
		trackSlope = (RaceUtility.IsSlopeTrack(raceData.racetrack_id) == false) ? (int)RaceUtility.TrackCondition.OFF : (int)RaceUtility.TrackCondition.ON; //坂
		trackSmallTurning = (RaceUtility.IsSmallTurningTrack(raceData.racetrack_id) == false) ? (int)RaceUtility.TrackCondition.OFF : (int)RaceUtility.TrackCondition.ON; //小回り
		trackIsWesternTurf = raceData.western_turf;
		// Used in setSpurtLength as the first index into lastStraightSpurtBias for version 8 and
		// later, so there it must be a valid index.
		trackLastStraight = raceData.last_straight; // 0:無 1:芝 2:dirt
		
		checkOnline = false;
		
		raceWinCombo = horseData.race_win_combo;
		
		jockeyExciteInvalidity = horseData.jockey_excite_invalidity;
		
		// オッズ関連とセットし直すもの
		leastOneceKakariFlag = false;
		// From here on every per-race result is reset, so a reused instance starts each initialize
		// or initializeOdds from the same zeroed state.
		noStaminaFlag = false;
		
		// レース途中で毎回セットされるor計算結果をセットするやつ（初期化）
		move = 0.0f;
		
		// runningStyle is not range-checked here. Later code uses it as an index into
		// startDashAccelAbility, spurtAccelAbility, the pace-bias tables, lastStraightSpurtBias
		// and maxSpeedOfOddsOnly, so it must be a valid style index.
		runningStyle = horseData.running_style;
		
		runningStyleValue = 0;
		
		excitement = 0;
		
		startWait = 0;
		
		startDashMaxSpeed = 0;
		
		startDashAcceleration = 0f;
		
		startDashAccelerationTime = 0;
		
		startDashAccelLength = 0f;
		
		startDashMaxSpeedLength = 0f;
		
		startDashTotalLength = 0f;
		
		startDashMiddleDeceleration = 0f;
		
		startDashMiddleDecelerationTime = 0f;
		
		startDashMiddleLength = 0f;
		
		middleMaxSpeed = 0f;
		
		middleLength = 0f;
		
		remainingMiddleLength = 0f;
		
		middleConsumptionStamina = 0f;
		
		kakariMaxSpeed = 0f;
		kakariAcceleration = 0f;
		kakariAccelerationTime = 0f;
		
		stallMaxSpeed = 0f;
		stallDeceleration = 0f;
		stallDecelerationTime = 0f;
		
		middleSpurtAcceleration = 0f;
		
		middleSpurtAccelerationTime = 0f;
		
		middleSpurtLength = 0f;
		
		spurtMaxSpeed = 0f;
		
		spurtLengthBase = 0f;
		
		spurtLength = 0f;
		
		// ゴールまで走り切るスタミナ切れのやつ
		noStaminaDeceleration = 0f;
		spurtEndDeceleration = 0f;
		spurtEndSpeed = 0f;
		spurtEndDecelerationTime = 0f;
		injuryLength = 0f;
		
		injuryFlag = false;
		
		injuryIndex = 0;
		
		kakariCount = 0;
		
		// getSpeedArray compares this against 0 so that it records only the first distance at
		// which stamina runs out, so it must start at 0.
		debugNoStaminaLength = 0f;
	}
	
	//--------------------------------------------------------
	// 各種条件からスピードとスタミナを計算する
	private void calcSpeedAndStamina() {
		// 基本値をセット
		nowSpeed = speed;
		// Each cut below takes a percentage off the current value, so the cuts compound: speed 800
		// with a 5 and then a 10 cut ends at 800*0.95*0.90 = 684. oddsStamina restarts at 1000 on
		// every call but oddsSpeed is not reset here, so each call expects a fresh setData first.
		nowStamina = stamina;
		oddsStamina = 1000f;// スタミナ最大値
		
		// ベスト体重からの乖離によるマイナス（乖離：nowWeight - 基本の体重）
		int weightFactor = nowWeight - bestWeight;
		// Under best weight, both stamina and speed are cut through tables keyed by the negative
		// difference. Over best weight, only speed is cut, through its own table. At exactly best
		// weight nothing changes. With nowWeight 470 and bestWeight 480 the key is -10.
		if( weightFactor < 0 ) {
			nowStamina *= (100-calcStaminaReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
			oddsStamina *= (100-calcStaminaReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
			nowSpeed *= (100-calcMinusWeightSpeedReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
			oddsSpeed *= (100-calcMinusWeightSpeedReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
		} else if( weightFactor > 0 ) {
			nowSpeed *= (100-calcSpeedReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
			oddsSpeed *= (100-calcSpeedReductionByDeviationFromBestWeight( weightFactor ))*0.01f;
		}
		
		// 距離格差によるマイナス
		nowStamina -= nowStamina*(calcStaminaReductionByDeviationFromGoodDistance( goodDistance, trackDistance, distance )*0.01f);
		// Subtracting value*rate*0.01 is the same as multiplying by (100 - rate)/100. Both
		// distance helpers return 0 when the race falls inside the horse's distance window or
		// within 100 of its edges.
		oddsStamina -= oddsStamina*(calcStaminaReductionByDeviationFromGoodDistance( goodDistance, trackDistance, distance )*0.01f);
		nowSpeed -= nowSpeed*(calcSpeedReductionByDeviationFromGoodDistance( goodDistance, trackDistance, distance )*0.01f);
		oddsSpeed -= oddsSpeed*(calcSpeedReductionByDeviationFromGoodDistance( goodDistance, trackDistance, distance )*0.01f);
		
		// 重馬場パラメメータによるマイナス
		if( trackCondition >= 0 && trackCondition <= 3 && badTrack >= 0 && badTrack <= 10 ) {
			// Applies only for track conditions 0..3 and badTrack 0..10, which keeps both indexes
			// into the condition tables in range. trackDirt selects the dirt, turf or all-weather
			// table.
			float minusTrackCondition = 0f;
			if( trackDirt == 1 ) {
				minusTrackCondition = (100-RaceUtility.minusTrackDirt[trackCondition, badTrack])*0.01f;
			} else if( trackDirt == 0 ) {
				minusTrackCondition = (100-RaceUtility.minusTrack[trackCondition, badTrack])*0.01f;
			} else if( trackDirt == (int)RaceUtility.TrackType.AW ) {
				minusTrackCondition = (100-RaceUtility.minusTrackAllWeather[trackCondition, badTrack])*0.01f;
			}
			nowSpeed *= minusTrackCondition;
			oddsSpeed *= minusTrackCondition;
		}
		
		// 坂パラメータによるマイナス
		if( trackSlope == 1 && slope >= 0 && slope < RaceUtility.slopeRate.Length ) {
			// Applies only when the track has a slope and the slope parameter indexes within
			// slopeRate. The small-turning block below also needs the feature, and it cuts stamina
			// and speed from two separate tables.
			nowSpeed *= (100-RaceUtility.slopeRate[slope])*0.01f;
			oddsSpeed *= (100-RaceUtility.slopeRate[slope])*0.01f;
		}
		// 小回りパラメータによるマイナス
		if( trackSmallTurning == 1 && smallTurningCircle >= 0 && smallTurningCircle < RaceUtility.smallTurningRate.Length ) {
			nowStamina = nowStamina*(100-RaceUtility.smallTurningRate[smallTurningCircle])*0.01f;
			oddsStamina = oddsStamina*(100-RaceUtility.smallTurningRate[smallTurningCircle])*0.01f;
			nowSpeed = nowSpeed*(100-RaceUtility.smallTurningSpeedRate[smallTurningCircle])*0.01f;
			oddsSpeed = oddsSpeed*(100-RaceUtility.smallTurningSpeedRate[smallTurningCircle])*0.01f;
		}
		// 右回りパラメータによるマイナス
		if( trackDirection == 0 && clockwise >= 0 && clockwise < RaceUtility.clockwiseRate.Length ) {
			// The direction cuts are exclusive: clockwise rates for trackDirection 0 and
			// anti-clockwise rates for 1, each guarded by its table length.
			nowStamina = nowStamina*(100-RaceUtility.clockwiseRate[clockwise])*0.01f;
			oddsStamina = oddsStamina*(100-RaceUtility.clockwiseRate[clockwise])*0.01f;
			nowSpeed = nowSpeed*(100-RaceUtility.clockwiseSpeedRate[clockwise])*0.01f;
			oddsSpeed = oddsSpeed*(100-RaceUtility.clockwiseSpeedRate[clockwise])*0.01f;
		}
		// 左回りパラメータによるマイナス
		else if( trackDirection == 1 && antiClockwise >= 0 && antiClockwise < RaceUtility.antiClockwiseRate.Length ) {
			// Racetrack id 3 at exactly 1000 on turf (trackDirt 0) is exempt from the
			// anti-clockwise cut. Every other combination gets it.
			if( raceTrackId != 3 || trackDistance != 1000f || trackDirt != 0 ) {
				nowStamina = nowStamina*(100-RaceUtility.antiClockwiseRate[antiClockwise])*0.01f;
				oddsStamina = oddsStamina*(100-RaceUtility.antiClockwiseRate[antiClockwise])*0.01f;
				nowSpeed = nowSpeed*(100-RaceUtility.antiClockwiseSpeedRate[antiClockwise])*0.01f;
				oddsSpeed = oddsSpeed*(100-RaceUtility.antiClockwiseSpeedRate[antiClockwise])*0.01f;
			}
		}
		
		// メンタル状態によるマイナス
		if( condition >= 0 && condition < RaceUtility.conditionStaminaRate.Length && condition < RaceUtility.conditionSpeedRate.Length ) {
			// The condition value must index within both the stamina table and the speed table, or
			// no mood cut is applied.
			nowStamina = nowStamina*(100-RaceUtility.conditionStaminaRate[condition])*0.01f;
			oddsStamina = oddsStamina*(100-RaceUtility.conditionStaminaRate[condition])*0.01f;
			nowSpeed = nowSpeed*(100-RaceUtility.conditionSpeedRate[condition])*0.01f;
			oddsSpeed = oddsSpeed*(100-RaceUtility.conditionSpeedRate[condition])*0.01f;
		}
		
		// 洋芝によるマイナス
		if( trackIsWesternTurf ) {
			// The western turf cut reuses badTrack as its index, clamped into each table, so it
			// stacks on top of the heavy-track cut above.
			nowSpeed = nowSpeed * (100f - getSpeedReduceRateByWesternTurf( badTrack ))*0.01f;
			oddsSpeed = oddsSpeed * (100f - getSpeedReduceRateByWesternTurf( badTrack ))*0.01f;
			nowStamina = nowStamina * (100f - getStaminaReduceRateByWesternTurf( badTrack ))*0.01f;
			oddsStamina = oddsStamina * (100f - getStaminaReduceRateByWesternTurf( badTrack ))*0.01f;
		}
		// オッズ用の系の再設定
		calcOddsSpeedMinusDirt();
	}
	
	// レースのパラメータをセットする
	private void setParameter( int raceType, int racePace ) {
		// 基本値をセット
		calcSpeedAndStamina();
		
		// テンションを得る
		excitement = calcStartExitement( temperament, condition );
		
		// 騎手補正パラメメータによるテンションの影響が無いとき
		if( jockeyExciteInvalidity ) {
			// calcStartExitement has already made its roll, so the random draw happens even when
			// this override applies.
			excitement = RaceUtility.NO_EXCITEMENT;
		}
		
		// タイミングを得る（30FPS調整済みのフレーム単位）
		startWait = calcStartTime();
		
		// The order here matters. calcStartTime above reads excitement, setRunningStyleValue feeds
		// the random length bumps in the next two calls, and setMiddleLength subtracts both of
		// their results from trackDistance. CalcSuperSpurtSpeedRate must run before
		// getSpurtMaxSpeed reads its rate, and it sees nowStamina after every cut but before any
		// is spent.
		setRunningStyleValue();
		setstartDashTotalLength( raceType, racePace );
		setSpurtLength( raceType, racePace );
		setMiddleLength();
		CalcSuperSpurtSpeedRate( trackDistance, nowStamina );
		
		// A null startDashAccelAbility array means no jockey bonus. Otherwise the entry for this
		// running style shortens the acceleration time, in seconds, before it is converted to
		// frames.
		float _startDashAccelAbility = ( startDashAccelAbility == null )? 0 : startDashAccelAbility[runningStyle];
		startDashAccelerationTime = getBaseAccelerateTime( runningStyle, accelerate, _startDashAccelAbility );
		
		// The start-dash top speed then takes the ground-aptitude cut for dirt (1), turf (0) or
		// all-weather (2), indexed by the dirt parameter. The same block is repeated for
		// spurtMaxSpeed below. middleMaxSpeed comes from per-distance tables and gets no such cut.
		startDashMaxSpeed = getStartDashMaxSpeed( nowSpeed );
		
		// ダートのときダートパラメータでスピード減算
		if( trackDirt == 1 && dirt >= 0 && dirt < RaceUtility.dirtRate.Length ) {
			startDashMaxSpeed*=(100-RaceUtility.dirtRate[dirt])*0.01f;
		} else if( trackDirt == 0 && dirt >= 0 && dirt < RaceUtility.noDirtRate.Length ) {
			startDashMaxSpeed*=(100-RaceUtility.noDirtRate[dirt])*0.01f;
		} else if( trackDirt == 2 && dirt >= 0 && dirt < RaceUtility.allWeatherRate.Length ) {
			startDashMaxSpeed*=(100-RaceUtility.allWeatherRate[dirt])*0.01f;
		}
		
		// スタートダッシュの加速度を求める
		startDashAcceleration = calcAccelerate( startDashMaxSpeed, 0, startDashAccelerationTime );
		startDashAccelLength = calcAccelerateDistance( 0, startDashAccelerationTime, startDashAcceleration );
		startDashMaxSpeedLength = startDashTotalLength - startDashAccelLength;
		
		
		// middleMaxSpeed and middleConsumptionStamina must be set here, because the transition,
		// kakari, stall and spurt rates below all measure their change from the middle speed.
		setMiddleMaxSpeedAndConsumptionStamina();
		
		// The change from start-dash speed to middle speed uses the same rate formula, and the
		// rate is negative when middleMaxSpeed is lower. The distance it covers is taken from
		// middleLength, leaving remainingMiddleLength for the steady middle, so the two add back
		// up to middleLength.
		startDashMiddleDecelerationTime = getBaseDecelerationTime( runningStyle, accelerate );
		startDashMiddleDeceleration = calcAccelerate( middleMaxSpeed, startDashMaxSpeed, startDashMiddleDecelerationTime );
		startDashMiddleLength = calcAccelerateDistance( startDashMaxSpeed, startDashMiddleDecelerationTime, startDashMiddleDeceleration );
		remainingMiddleLength = middleLength - startDashMiddleLength;
		
		
		// Kakari and stall speeds are fixed constants converted to per-frame units. Their rates
		// are measured from middleMaxSpeed over the plain acceleration time with no jockey bonus,
		// so the stall rate is negative whenever the stall speed is below the middle speed.
		kakariMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.SPEED_EXCITEMENT_HI );
		kakariAccelerationTime = getBaseAccelerateTime( runningStyle, accelerate, 0f );
		kakariAcceleration = calcAccelerate( kakariMaxSpeed, middleMaxSpeed, kakariAccelerationTime );
		
		stallMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.SPEED_EXCITEMENT_LOW );
		stallDecelerationTime = getBaseAccelerateTime( runningStyle, accelerate, 0f );
		stallDeceleration = calcAccelerate( stallMaxSpeed, middleMaxSpeed, stallDecelerationTime );
		
		
		
		// Same null handling as the start-dash bonus. This bonus shortens the spurt acceleration
		// time, which has its own 3-second floor.
		float _spurtAccelAbility = ( spurtAccelAbility == null )? 0 : spurtAccelAbility[runningStyle];
		middleSpurtAccelerationTime = getSpurtAccelerateTime( runningStyle, accelerate, _spurtAccelAbility );
		
		
		// The spurt top speed grows with the square of nowSpeed and includes the super spurt rate.
		// It then takes the same ground-aptitude cut as the start dash.
		spurtMaxSpeed = getSpurtMaxSpeed( nowSpeed );
		
		
		// ダートのときダートパラメータでスピード減算
		if( trackDirt == 1 && dirt >= 0 && dirt < RaceUtility.dirtRate.Length ) {
			spurtMaxSpeed*=(100-RaceUtility.dirtRate[dirt])*0.01f;
		} else if( trackDirt == 0 && dirt >= 0 && dirt < RaceUtility.noDirtRate.Length ) {
			spurtMaxSpeed*=(100-RaceUtility.noDirtRate[dirt])*0.01f;
		} else if( trackDirt == 2 && dirt >= 0 && dirt < RaceUtility.allWeatherRate.Length ) {
			spurtMaxSpeed*=(100-RaceUtility.allWeatherRate[dirt])*0.01f;
		}
		
		
		// The ramp from middle speed to spurt speed, and the distance it covers, are fixed here,
		// but getSpeedArray recomputes both when a kakari lowers spurtMaxSpeed. spurtLength is
		// what remains of spurtLengthBase after the ramp, floored at 0: a 400 base with a 120 ramp
		// leaves 280 at full spurt speed.
		middleSpurtAcceleration = calcAccelerate( spurtMaxSpeed, middleMaxSpeed, middleSpurtAccelerationTime );
		middleSpurtLength = calcAccelerateDistance( middleMaxSpeed, middleSpurtAccelerationTime, middleSpurtAcceleration );
		
		
		spurtLength = spurtLengthBase - middleSpurtLength;
		if( spurtLength < 0 ) {
			spurtLength = 0;
		}
		
		// Only the time is stored here. The matching rates are computed in getSpeedArray's
		// out-of-stamina stage from the speed of the last frame written before that stage.
		spurtEndDecelerationTime = getSpurtDecelerationTime( runningStyle, accelerate );
		
		// The spirit band's level is converted to per-frame units like the other speeds.
		seriaiSpeed = RaceUtility.UNIT_FRAME*calcPlusSeriaiSpeedReductionBySpirit( spirit );
		
		// calcStamina keeps the stamina left after every cut, before getSpeedArray starts spending
		// nowStamina.
		calcStamina = nowStamina;
	}
	
	//--------------------------------------------------------
	// スタートダッシュからラストスパートまでのスピードアレイを作る
	private void getSpeedArray() {
		//----スタートの待ち時間---//
		speedIndex = 0;
		
		// Each slot is one frame. Slots never written keep the default 0 for both speed and
		// stamina, which is what the sampling loop at the end reads beyond the finish.
		speedArray = new float[65535];
		speedArraySum = 0f;
		// スタミナ
		staminaArray = new float[65535];
		
		float a;
		
		// Frames spent waiting in the gate cover no distance and keep full stamina. startWait
		// comes from calcStartTime.
		while( speedIndex < startWait ) {
			speedArray[speedIndex] = 0f;
			staminaArray[speedIndex] = nowStamina;
			speedIndex++;
		}
		
		//---スタートダッシュ---//前半は1.5倍、後半は0.5倍の加速
		move = startDashAcceleration;
		// Start dash: speed starts at one step of acceleration. It grows by 1.5 steps per frame
		// until half of the acceleration distance is covered, then by 0.5 steps, and is pinned to
		// startDashMaxSpeed once it reaches it. This loop never checks stamina, so it always runs
		// to its distance. If stamina hits 0 here, every later loop stops at its first check.
		while( speedArraySum < startDashAccelLength ) {
			if( move < startDashMaxSpeed ) {
				if( speedArraySum <= startDashAccelLength*0.5f ) {
					move += startDashAcceleration*1.5f;
				} else {
					move += startDashAcceleration*0.5f;
				}
			}
			else {
				move = startDashMaxSpeed;
			}
			
			speedArray[speedIndex] = move;
			speedArraySum += speedArray[speedIndex];
			
			// Stamina cost is proportional to distance: calcConsumptionStamina charges speed ×
			// rate / STAMINA_LOSS_MIDDLE_METER per frame, so covering STAMINA_LOSS_MIDDLE_METER of
			// distance costs the whole rate. The start dash charges the middle rate plus
			// STAMINA_LOSS_START_NUM.
			nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_START_NUM );
			staminaArray[speedIndex] = nowStamina;
			// Only the first frame at or below 0 stamina records its distance. The flag below
			// stays set for the rest of the run and later decides the jockey comment.
			if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
				debugNoStaminaLength = speedArraySum;
			}
			
			if( nowStamina <= 0 ) {
				noStaminaFlag = true;
			}
			speedIndex++;
		}
		
		// The hold phase ends at the full start-dash distance, accelLength plus maxSpeedLength,
		// and it stops early if stamina has run out.
		a = startDashAccelLength + startDashMaxSpeedLength;
		//---DashMaxAccel決定---//
		while( speedArraySum < a ) {
			if( nowStamina <= 0 ) {
				break;
			}
			
			speedArray[speedIndex] = startDashMaxSpeed;
			speedArraySum += speedArray[speedIndex];
			
			nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_START_NUM );
			staminaArray[speedIndex] = nowStamina;
			if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
				debugNoStaminaLength = speedArraySum;
			}
			
			if( nowStamina <= 0 ) {
				noStaminaFlag = true;
			}
			speedIndex++;
		}
		
		// The transition adds startDashMiddleDeceleration each frame and clamps at middleMaxSpeed
		// from whichever side it starts, so it never passes the middle speed. Stamina is charged
		// at the middle rate with no start-dash surcharge.
		move = startDashMiddleDeceleration + startDashMaxSpeed;
		a = startDashAccelLength + startDashMaxSpeedLength + startDashMiddleLength;
		//---ミドルへの移行決定---//
		while( speedArraySum < a ) {
			if( nowStamina <= 0 ) {
				break;
			}
			
			if( startDashMaxSpeed >= middleMaxSpeed ) {
				move = Mathf.Max( (move + startDashMiddleDeceleration), middleMaxSpeed );
			} else {
				move = Mathf.Min( (move + startDashMiddleDeceleration), middleMaxSpeed );
			}
			
			speedArray[speedIndex] = move;
			speedArraySum += speedArray[speedIndex];
			
			if( runningStyle == 0 ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == 1 ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == 2) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == 3) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			}
			staminaArray[speedIndex] = nowStamina;
			if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
				debugNoStaminaLength = speedArraySum;
			}
			
			if( nowStamina <= 0 ) {
				noStaminaFlag = true;
			}
			speedIndex++;
		}
		// This boundary equals the previous one plus remainingMiddleLength, since
		// startDashMiddleLength plus remainingMiddleLength is middleLength. When the start dash
		// covered exactly startDashTotalLength, the boundary falls at trackDistance minus
		// spurtLengthBase.
		a = startDashAccelLength + startDashMaxSpeedLength + middleLength;

		// frameCount counts frames since the last mood decision, waveMode is the current NORMAL,
		// KAKARI or STALL mode, and randomSpeed is the offset added to the middle speed in NORMAL
		// mode.
		int frameCount = 0;
		int waveMode = 0;
		int waveStartRandom = 0;
		float randomSpeed = 0f;
		float randomStamina = 0f;
		
		//---ミドル＆テンションの変化---//
		while( speedArraySum < a ) {
			if( nowStamina <= 0 ) {
				break;
			}
			
			// 波を作る
			if( waveMode == 0 ) {
				// One frame per iteration. NORMAL jumps straight to middleMaxSpeed plus the
				// current offset. KAKARI and STALL ramp toward their own speeds and charge an
				// extra stamina amount on top of the middle rate.
				calcMiddleSpeedArray( waveStartRandom, middleMaxSpeed + randomSpeed, RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina, waveMode );
			} else if( waveMode == 1 ) {
				calcMiddleSpeedArray( waveStartRandom, kakariMaxSpeed, RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_HI, waveMode, kakariAcceleration );
			} else {
				calcMiddleSpeedArray( waveStartRandom, stallMaxSpeed, RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_LOW, waveMode, stallDeceleration );
			}
			frameCount++;
			
			// 残り600mまでテンションを変化させる
			if( trackDistance - 600 > speedArraySum && nowStamina > 0 ) {//600ｍ前
				// A new mood is decided every TIME_EXCITEMENT*30 frames, and only while more than
				// 600 distance remains to the finish and stamina is left. After that the mode is
				// forced back to NORMAL for the rest of the middle phase.
				if( frameCount >= RaceUtility.TIME_EXCITEMENT * 30 ) {
					// From NORMAL, a roll picks the next mode. With NO_EXCITEMENT, the kakari and
					// cumulative kakari-plus-stall thresholds come from the 100-wide temperament
					// band. The other two starting states use fixed constants. Temperament above
					// 1000 matches no band, so with NO_EXCITEMENT such a horse stays NORMAL here.
					if( waveMode == NORMAL ) {
						if( excitement == RaceUtility.NO_EXCITEMENT ) {//デフォルがNOだと
							if( temperament <= 100 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[0], RaceUtility.changeExcitementHi[0] + RaceUtility.changeExcitementLow[0] );
							} else if( temperament <= 200 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[1], RaceUtility.changeExcitementHi[1] + RaceUtility.changeExcitementLow[1] );
							} else if( temperament <= 300 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[2], RaceUtility.changeExcitementHi[2] + RaceUtility.changeExcitementLow[2] );
							} else if( temperament <= 400 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[3], RaceUtility.changeExcitementHi[3] + RaceUtility.changeExcitementLow[3] );
							} else if( temperament <= 500 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[4], RaceUtility.changeExcitementHi[4] + RaceUtility.changeExcitementLow[4] );
							} else if( temperament <= 600 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[5], RaceUtility.changeExcitementHi[5] + RaceUtility.changeExcitementLow[5] );
							} else if( temperament <= 700 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[6], RaceUtility.changeExcitementHi[6] + RaceUtility.changeExcitementLow[6] );
							} else if( temperament <= 800 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[7], RaceUtility.changeExcitementHi[7] + RaceUtility.changeExcitementLow[7] );
							} else if( temperament <= 900 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[8], RaceUtility.changeExcitementHi[8] + RaceUtility.changeExcitementLow[8] );
							} else if( temperament <= 1000 ) {
								waveMode = setMiddleExcitementIn( RaceUtility.changeExcitementHi[9], RaceUtility.changeExcitementHi[9] + RaceUtility.changeExcitementLow[9] );
							}
						} else if( excitement == RaceUtility.EXCITEMENT ) {//デフォがEXだと
							waveMode = setMiddleExcitementIn( RaceUtility.EXCITEMENT_HI, RaceUtility.EXCITEMENT_HI + RaceUtility.EXCITEMENT_LOW );
						} else if( excitement == RaceUtility.HI_EXCITEMENT ) {//デフォがHI_EXだと
							waveMode = setMiddleExcitementIn( RaceUtility.HI_EXCITEMENT_HI, RaceUtility.HI_EXCITEMENT_HI + RaceUtility.HI_EXCITEMENT_LOW );
						}
						if( waveMode == 0 ) {//waveModeが普通モード示す数値
							waveStartRandom = 0;
						} else {
							waveStartRandom = 1;
						}
						// Only the first two kakari stretches cut spurtMaxSpeed, and each uses its
						// own ratio. The result is floored at the style's no-stamina spurt speed,
						// and the spurt ramp and spurtLength are recomputed so the later phase
						// boundaries still add up. A third or later kakari leaves the spurt alone.
						if( waveMode == 1 ) {
							kakariCount++;
							
							if( kakariCount == 1) {
								spurtMaxSpeed *= (100 - RaceUtility.RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_ONCE)*0.01f;
							} else if ( kakariCount == 2 ) {
								spurtMaxSpeed *= (100 - RaceUtility.RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_MORE_THAN_ONCE)*0.01f;
							}
							if( kakariCount == 1 || kakariCount == 2 ) {
								// 息切れ時のスパートスピードを下回らないようにする
								if( calcMoveDefault( setNoStaminaSpeed( true ) ) > spurtMaxSpeed ) {
									spurtMaxSpeed = calcMoveDefault( setNoStaminaSpeed( true ) );
								}
								middleSpurtAcceleration = calcAccelerate( spurtMaxSpeed, middleMaxSpeed, middleSpurtAccelerationTime );
								middleSpurtLength = calcAccelerateDistance( middleMaxSpeed, middleSpurtAccelerationTime, middleSpurtAcceleration );
								
								spurtLength = spurtLengthBase - middleSpurtLength;
								if( spurtLength < 0 ) {
									spurtLength = 0;
								}
							}
						}
					}
					else {
						// Outside NORMAL, each decision moves along a fixed cycle: KAKARI becomes
						// STALL and STALL becomes NORMAL. A kakari therefore lasts one interval
						// and is followed by one interval of stall.
						if( waveMode == 1 ) {
							waveMode = 2;
						} else if( waveMode == 2 ) {
							waveMode = 0;
						}
						if( waveMode == 0 ) {
							waveStartRandom = 1;
						} else {
							waveStartRandom = 0;
						}
					}
					
					// Whenever the mode is NORMAL after a decision, rand(3) picks an offset of 0,
					// minus MIDDLE_SPEED_DEFICIT or plus MIDDLE_SPEED_DEFICIT, converted to
					// per-frame units. The offset holds until the next decision.
					if( waveMode == 0 ) {
						int bozn_m = Mathf.Abs( MyRand.getInstance().rand( 3 ) );
						switch( bozn_m ) {
							case 0:
								randomSpeed = 0f;
								
								break;
							case 1:
								randomSpeed = RaceUtility.MIDDLE_SPEED_DEFICIT * -1;
								
								break;
							case 2:
								randomSpeed = RaceUtility.MIDDLE_SPEED_DEFICIT;
								
								break;
						}
						randomSpeed *= RaceUtility.UNIT_FRAME;
					}
					
					frameCount = 0;
				}
			} else {
				// Past the cutoff the mode drops to NORMAL, and the last random offset stays in
				// use for the remaining middle frames.
				waveMode = 0;
			}
		}
		
		// Stamina left at the end of the middle phase, before any spurt is run.
		competitionStamina = nowStamina;
		
		// The spurt ramp starts one step above middleMaxSpeed, not from the last middle frame, and
		// clamps at spurtMaxSpeed from whichever side. It runs for middleSpurtLength of distance
		// at the middle stamina rate and uses the spurt speed and rate as lowered by any kakari.
		move = middleMaxSpeed + middleSpurtAcceleration;
		a = startDashAccelLength + startDashMaxSpeedLength + startDashMiddleLength + remainingMiddleLength + middleSpurtLength;
		//---スパート---//
		while( speedArraySum < a ) {
			if( nowStamina <= 0 ) {
				break;
			}
			// スパートの最大値の計算
			if( spurtMaxSpeed >= middleMaxSpeed ) {
				move = Mathf.Min( (move + middleSpurtAcceleration), spurtMaxSpeed );
			} else {
				move = Mathf.Max( (move + middleSpurtAcceleration), spurtMaxSpeed );
			}
			
			speedArray[speedIndex] = move;
			speedArraySum += speedArray[speedIndex];
			
			// 消費するスタミナ計算
			if( runningStyle == RaceUtility.RUNNING_STYLE_FR ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_STALKER ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_SOTP) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_OFFER) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina );
			}
			staminaArray[speedIndex] = nowStamina;
			if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
				debugNoStaminaLength = speedArraySum;
			}
			
			if( nowStamina <= 0 ) {
				noStaminaFlag = true;
			}
			speedIndex++;
		}

		// Full-speed spurt to the end. When spurtLength was not floored at 0, this boundary is
		// trackDistance − spurtLengthBase + middleSpurtLength + spurtLength, which is
		// trackDistance. Each style adds its own spurt surcharge to the middle stamina rate.
		a = startDashAccelLength + startDashMaxSpeedLength + startDashMiddleLength + remainingMiddleLength + middleSpurtLength + spurtLength;
		//---スパート2---//
		while( speedArraySum < a ) {
			if( nowStamina <= 0 ) {
				break;
			}
			// そのままMAXスピード
			speedArray[speedIndex] = spurtMaxSpeed;
			speedArraySum += speedArray[speedIndex];
			
			// 消費するスタミナ計算
			if( runningStyle == RaceUtility.RUNNING_STYLE_FR ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_FR );
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_STALKER ) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_STALKER);
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_SOTP) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_SOTP );
			} else if( runningStyle == RaceUtility.RUNNING_STYLE_OFFER) {
				nowStamina -= calcConsumptionStamina( speedArray[speedIndex], RaceUtility.STAMINA_LOSS_MIDDLE_METER, middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_OFFER );
			}
			staminaArray[speedIndex] = nowStamina;
			if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
				debugNoStaminaLength = speedArraySum;
			}
			
			if( nowStamina <= 0 ) {
				noStaminaFlag = true;
			}
			speedIndex++;
		}

		// The stage below runs only when a phase stopped on exhausted stamina. It fills frames up
		// to the same final boundary, moving toward the style's no-stamina speed before the spurt
		// point and toward its no-stamina spurt speed after it. Both rates are the gap from the
		// last written frame's speed divided by spurtEndDecelerationTime. No further stamina is
		// charged, and every frame repeats the exhausted level.
		float noStaminaMaxSpeed;
		float endSpeed;
		float noStaminaMaxAccel;
		float endAccel;
		float perDistance;
		float perMaxSpeed;
		//---息切れ開始＆ゴールに向けて---//
		if( nowStamina <= 0 ) {
			noStaminaMaxSpeed = 0f;
			endSpeed = 0f;
			noStaminaMaxAccel = 0f;
			endAccel = 0f;
			
			noStaminaMaxSpeed = setNoStaminaSpeed();
			endSpeed = setNoStaminaSpeed(true);
			noStaminaMaxAccel = RaceSpeeds.calcMoveDefault( noStaminaMaxSpeed );
			endAccel = RaceSpeeds.calcMoveDefault( endSpeed );
			// With no frame written yet, the no-stamina speed itself stands in for the speed at
			// exhaustion, which makes the first rate 0.
			if( speedIndex != 0 ) {
				spurtEndSpeed = speedArray[speedIndex-1];
			} else {
				spurtEndSpeed = noStaminaMaxAccel;
			}
			
			// perDistance is the end of the middle phase, where the spurt ramp would have begun.
			perDistance = startDashAccelLength + startDashMaxSpeedLength + startDashMiddleLength + remainingMiddleLength;
			a = startDashAccelLength + startDashMaxSpeedLength + startDashMiddleLength + remainingMiddleLength + middleSpurtLength + spurtLength;
			
			noStaminaDeceleration = calcAccelerate( noStaminaMaxAccel, spurtEndSpeed, spurtEndDecelerationTime );
			spurtEndDeceleration = calcAccelerate( endAccel, spurtEndSpeed, spurtEndDecelerationTime );
			
			perMaxSpeed = 0;
			endSpeed = 0;
			while( speedArraySum < a ) {
				perMaxSpeed = noStaminaMaxAccel;
				endSpeed = endAccel;
				
				// Each frame both targets are nudged up or down by one UNIT_FRAME, or left alone,
				// so the speed wobbles around the no-stamina speeds instead of settling flat. move
				// steps toward the nudged target and stops at it.
				switch( Mathf.Abs( MyRand.getInstance().rand( 3 ) ) ) {
					case 0:
						// 何もなし
						break;
					case 1:
						perMaxSpeed += RaceUtility.UNIT_FRAME;
						endSpeed += RaceUtility.UNIT_FRAME;
						
						break;
					case 2:
						perMaxSpeed -= RaceUtility.UNIT_FRAME;
						endSpeed -= RaceUtility.UNIT_FRAME;
						
						break;
				}
				
				// The direction comes from comparing the nudged pre-spurt target with the speed at
				// exhaustion. If the target is at or above it, speed rises toward the target;
				// otherwise it falls. The same test picks the direction after the spurt point.
				if( perMaxSpeed >= spurtEndSpeed ) { // 息切れ時のスピードまで加速
					if( speedArraySum < perDistance ) {// スパート開始前
						move = Mathf.Min( (move + noStaminaDeceleration), perMaxSpeed );
					} else {// スパート開始後
						move = Mathf.Min( (move + spurtEndDeceleration), endSpeed );
					}
				} else {// 息切れ時のスピードまで減速
					if( speedArraySum < perDistance ) {
						move = Mathf.Max( (move + noStaminaDeceleration), perMaxSpeed );
					} else {
						move = Mathf.Max( (move + spurtEndDeceleration), endSpeed );
					}
				}
				
				speedArray[speedIndex] = move;
				speedArraySum += speedArray[speedIndex];
				staminaArray[speedIndex] = nowStamina;
				
				speedIndex++;
			}
		}
		
		// Every 30th frame is kept, from frame 30 up to 65520, giving 2184 entries whatever the
		// race length. Frames past the finish contribute zero speed and zero stamina. The first
		// sample is tagged index 0 and each later one j/30.
		speedArrayStruct = new SpeedArrayStruct();
		
		speedArrayList = new ArrayList();
		for( int j = 30; j < speedArray.Length; j += 30) {
			if( j == 30 ) {
				speedArrayStruct.index = 0;
				speedArrayStruct.speed = speedArray[j];
				speedArrayStruct.stamina = staminaArray[j];
				
				speedArrayList.Add( speedArrayStruct );
			} else if( j % 30 == 0 ) {
				speedArrayStruct.index = j / 30;
				speedArrayStruct.speed = speedArray[j];
				speedArrayStruct.stamina = staminaArray[j];
				
				speedArrayList.Add( speedArrayStruct );
			}
		}
		speedArrayList.TrimToSize();
		// Releasing the full arrays leaves speedArrayList as the only record of the generated run.
		speedArray = null;
		staminaArray = null;
	}
	
	//スタートタイム
	private int calcStartTime() {
		// The gate value is shifted by excitement and capped at 1000 before the lookup.
		// calcGateTime returns a column index, and abs*30/10 is integer math, so column 4 becomes
		// 12 frames.
		int gate = UnityEngine.Mathf.Min( this.gate + excitement, 1000 );
		
		int abs = calcGateTime( gate );
		
		return abs * 30 / 10;
	}
	
    /// <summary>
    /// Rows are 100-wide gate bands. The first row whose upper bound, (i+1)*100, is at or above
    /// start_value is searched for the first column whose threshold exceeds the roll. If that row
    /// has none, the loop moves on to higher rows, which also pass the bound test. If no row
    /// matches, the result is 0. For start_value 250 the search starts at row 2.
    /// </summary>
    private int calcGateTime(int start_value)
	{
		int i = 0;
		int j = 0;
		int num = UnityEngine.Mathf.Abs( MyRand.getInstance().rand( 100 ) );
        
		for (i = 0; i < RaceUtility.GATE_TIME_PARAMETER_NUM; i++)
		{
			if (start_value <= i * 100 + 100)
			{
				for (j = 0; j < RaceUtility.GATE_TIME_SPACE_NUM; j++)
				{
					if (RaceUtility.gateTime[i, j] > num)
					{
						return j;
					}
				}
			}
		}
		
		return 0;
	}
	
	// 脚質の適性値をセット
	private void setRunningStyleValue() {
		// Picks the aptitude for the horse's own running style. An unknown style gives 0.
		switch( runningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				runningStyleValue = fr;
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				runningStyleValue = stalker;
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				runningStyleValue = sotp;
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				runningStyleValue = offer;
				break;
			default:
				runningStyleValue = 0;
				break;
		}
	}
	
	// スタミナがマキシマムからゼロになったときのスピードを各種から返す
	private float setNoStaminaSpeed( bool spurt = false ) {
		// Returns a speed before per-frame conversion, so callers pass it through calcMoveDefault.
		// With spurt set it returns the style's spurt value, which is the floor for spurtMaxSpeed
		// after a kakari and the late target of the out-of-stamina stage. Unknown styles use the
		// FR values.
		if( spurt == false ) {
			switch( runningStyle ) {
				case RaceUtility.RUNNING_STYLE_FR:
					return RaceUtility.SPEED_NO_STAMINA_FR;
				case RaceUtility.RUNNING_STYLE_STALKER:
					return RaceUtility.SPEED_NO_STAMINA_STALKER;
				case RaceUtility.RUNNING_STYLE_SOTP:
					return RaceUtility.SPEED_NO_STAMINA_SOTP;
				case RaceUtility.RUNNING_STYLE_OFFER:
					return RaceUtility.SPEED_NO_STAMINA_OFFER;
				default:
					return RaceUtility.SPEED_NO_STAMINA_FR;
			}
		} else {
			switch( runningStyle ) {
				case RaceUtility.RUNNING_STYLE_FR:
					return RaceUtility.SPEED_NO_STAMINA_SPURT_FR;
				case RaceUtility.RUNNING_STYLE_STALKER:
					return RaceUtility.SPEED_NO_STAMINA_SPURT_STALKER;
				case RaceUtility.RUNNING_STYLE_SOTP:
					return RaceUtility.SPEED_NO_STAMINA_SPURT_SOTP;
				case RaceUtility.RUNNING_STYLE_OFFER:
					return RaceUtility.SPEED_NO_STAMINA_SPURT_OFFER;
				default:
					return RaceUtility.SPEED_NO_STAMINA_SPURT_FR;
			}
		}
	}
	
	// スタートダッシュの距離を決める
	private void setstartDashTotalLength( int raceType, int racePace ) {
		// Builds the start-dash distance in stages: a per-style base, then a pace bias for maiden
		// races floored at 0, the version-8 gate and temperament multiplier, one random bump, and
		// last the jockey ability, which is floored at 0 only when it is non-zero.
		switch( runningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				startDashTotalLength = 1 * RaceUtility.START_DASH_BASE_DISTANCE_FR;
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				startDashTotalLength = 1 * RaceUtility.START_DASH_BASE_DISTANCE_STALKER;
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				startDashTotalLength = 1 * RaceUtility.START_DASH_BASE_DISTANCE_SOTP;
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				startDashTotalLength = 1 * RaceUtility.START_DASH_BASE_DISTANCE_OFFER;
				break;
			default:
				startDashTotalLength = 1 * RaceUtility.START_DASH_BASE_DISTANCE_FR;
				break;
		}
		// 新馬・未勝利戦だったら
		if( raceType == RaceUtility.MAIDEN ) {
			// ペース補正
			if( racePace < 0 || racePace > 4 ) {
				racePace = (int)RaceUtility.RacePace.NORMAL;
			}
			// A pace outside 0..4 has been replaced by NORMAL above, so the pace-bias table is
			// read at a valid column for any pace value.
			startDashTotalLength += RaceUtility.paceBiasStartDash[runningStyle, racePace];
			
			if( startDashTotalLength < 0 ) {
				startDashTotalLength = 0f;
			}
		}
		
		startDashTotalLength *= 
			getStartDashLengthBonusRateByGateAndTemperament( gate, temperament );
		
		// The random bump takes the first row whose threshold runningStyleValue fits under, then
		// the first column whose plusM value exceeds the roll, and adds that column's length. If
		// the row has no such column the next rows are tried, and if nothing matches no bump is
		// added.
		int bozn_m = Mathf.Abs( MyRand.getInstance().rand( 100 ) );
		bool flag = false;
		
		//繰り上げ計算
		for( int i = 0; i < RaceUtility.startDashRunningStyleVal.Length; i++ ) {
			if( flag ) {
				break;
			}
			if( runningStyleValue <= RaceUtility.startDashRunningStyleVal[i] ) {
				for( int j = 0; j < RaceUtility.addStartDashLength.Length; j++ ) {
					if( RaceUtility.plusM[i, j] > bozn_m ) {
						startDashTotalLength += RaceUtility.addStartDashLength[j] * 1;
						flag = true;
						break;
					}
				}
			}
		}
		
		// 距離伸ばす能力
		if( startDashLengthAbility != 0 ) {
			// The ability is added after the multiplier, so it is not scaled by gate or
			// temperament.
			startDashTotalLength += startDashLengthAbility;
			
			if( startDashTotalLength <= 0 ) {
				startDashTotalLength = 0;
			}
		}
	}
	
	// スパートの距離を決める
	private void setSpurtLength( int raceType, int racePace ) {
		// Same staged build as the start dash: a per-style base, maiden pace and small-turning
		// biases floored at 0, one random bump from its own tables, then the version-8
		// last-straight multiplier and the jockey ability.
		switch( runningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				spurtLengthBase = RaceUtility.SPURT_LENGTH_BASE_FR * 1;
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				spurtLengthBase = RaceUtility.SPURT_LENGTH_BASE_STALKER * 1;
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				spurtLengthBase = RaceUtility.SPURT_LENGTH_BASE_SOTP * 1;
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				spurtLengthBase = RaceUtility.SPURT_LENGTH_BASE_OFFER * 1;
				break;
			default:
				spurtLengthBase = RaceUtility.SPURT_LENGTH_BASE_FR * 1;
				break;
		}
		// 新馬・未勝利戦だったら
		if( raceType == RaceUtility.MAIDEN ) {
			// ペース補正
			if( racePace < 0 || racePace > 4 ) {
				racePace = (int)RaceUtility.RacePace.NORMAL;
			}
			spurtLengthBase += RaceUtility.paceBiasSpurt[runningStyle, racePace];
			// Added only for maiden races on small-turning tracks, before the floor at 0.
			if( trackSmallTurning == 1 ) {
				spurtLengthBase += RaceUtility.smallTurningSpurtBiasOnlineOnly[runningStyle];
			}
			if( spurtLengthBase < 0 ) {
				spurtLengthBase = 0f;
			}
		}
		
		int bozn_m = Mathf.Abs( MyRand.getInstance().rand( 100 ) );
		bool flag = false;
		
		//繰り上げ計算
		for( int i = 0; i < RaceUtility.spurtRunningStyleVal.Length; i++ ) {
			if( flag ) {
				break;
			}
			if( runningStyleValue <= RaceUtility.spurtRunningStyleVal[i] ) {
				for( int j = 0; j < RaceUtility.addSpurtLength.Length; j++ ) {
					if( RaceUtility.spurtLength[i, j] > bozn_m ) {
						spurtLengthBase += RaceUtility.addSpurtLength[j] * 1;
						
						flag = true;
						break;
					}
				}
			}
		}
		
		// For version 8 and later, the base including the bump is scaled by the last-straight bias
		// for this track's straight type and running style. The jockey ability is added after this
		// scaling.
		if( 8 <= calcRaceBaseVersion ) {
			spurtLengthBase *= RaceUtility.lastStraightSpurtBias[trackLastStraight][runningStyle];
		}
		
		// 距離伸ばす能力
		if( spurtLengthAbility != 0 ) {
			spurtLengthBase += spurtLengthAbility;
			
			if( spurtLengthBase <= 0 ) {
				spurtLengthBase = 0f;
			}
		}
	}
	
	// ミドルの距離を決める
	private void setMiddleLength() {
		// Whatever the start dash and spurt do not cover is middle: a 1600 race with a 200 start
		// dash and a 400 spurt base leaves 1000.
		middleLength = trackDistance - startDashTotalLength - spurtLengthBase;
	}
	
	// スタートダッシュの最大スピードを求める
	private float getStartDashMaxSpeed( float fCoNowSpeed ) {
		// The top speed rises linearly with nowSpeed. The jockey ability is added in the same
		// pre-conversion units before the per-frame conversion.
		return RaceSpeeds.calcMoveDefault( RaceUtility.getStartDashMaxSpeedBase + ( fCoNowSpeed / RaceUtility.getStartDashMaxSpeedDenominator ) + startDashSpeedAbility );
	}
	
	// ミドルの最大スピードを求めて代入
	// ミドルの消費するスタミナ数
	private void setMiddleMaxSpeedAndConsumptionStamina() {
		// First finds the distance band. Band 0 holds races up to middleSpeedMeter[0], and a later
		// band i holds distances from middleSpeedMeter[i-1]+1 to middleSpeedMeter[i]. The band
		// then indexes both the style's middle speed table for the ground type and the style's
		// middle stamina rate.
		int mixMiddleSpeed = 0;
		for( int i = 0; i < RaceUtility.middleSpeedMeter.Length; i++ ) {
			if( i == 0 ) {
				if( trackDistance >= 0 && trackDistance <= RaceUtility.middleSpeedMeter[0] ) {
					mixMiddleSpeed = 0;
					break;
				}
			} else if( i == RaceUtility.middleSpeedMeter.Length - 1) {
				if( trackDistance >= RaceUtility.middleSpeedMeter.Length - 1 ) {
					mixMiddleSpeed = i;
					break;
				}
			} else if( trackDistance >= RaceUtility.middleSpeedMeter[i - 1] + 1 && trackDistance <= RaceUtility.middleSpeedMeter[i] ) {
				mixMiddleSpeed = i;
				break;
			}
		}
		
		switch( runningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				if( trackDirt == RaceUtility.DIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedDirtFrMeter[mixMiddleSpeed] );
				} else if( trackDirt == RaceUtility.NODIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedFrMeter[mixMiddleSpeed] );
				} else {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedAwFrMeter[mixMiddleSpeed] );
				}
				middleConsumptionStamina = RaceUtility.staminaLossMiddleNumFr[mixMiddleSpeed];
				
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				if( trackDirt == RaceUtility.DIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedDirtStalkerMeter[mixMiddleSpeed] );
				} else if( trackDirt == RaceUtility.NODIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedStalkerMeter[mixMiddleSpeed] );
				} else {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedAwStalkerMeter[mixMiddleSpeed] );
				}
				middleConsumptionStamina = RaceUtility.staminaLossMiddleNumStalker[mixMiddleSpeed];
				
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				if( trackDirt == RaceUtility.DIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedDirtSotpMeter[mixMiddleSpeed] );
				} else if( trackDirt == RaceUtility.NODIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedSotpMeter[mixMiddleSpeed] );
				} else {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedAwSotpMeter[mixMiddleSpeed] );
				}
				middleConsumptionStamina = RaceUtility.staminaLossMiddleNumSotp[mixMiddleSpeed];
				
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				if( trackDirt == RaceUtility.DIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedDirtOfferMeter[mixMiddleSpeed] );
				} else if( trackDirt == RaceUtility.NODIRT ) {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedOfferMeter[mixMiddleSpeed] );
				} else {
					middleMaxSpeed = RaceSpeeds.calcMoveDefault( RaceUtility.middleSpeedAwOfferMeter[mixMiddleSpeed] );
				}
				middleConsumptionStamina = RaceUtility.staminaLossMiddleNumOffer[mixMiddleSpeed];
				
				break;
		}
		
		// 騎手補正のミドルスピード能力
		if( middleSpeedAbility != 0 ) {
			middleMaxSpeed += RaceSpeeds.calcMoveDefault( middleSpeedAbility );
		}
	}
	
	// ラストスパートの最大スピードを求める
	private float getSpurtMaxSpeed( float fCoNowSpeed ) {
		// base + speed²/denominator + ability, all multiplied by the super spurt rate before
		// per-frame conversion. Because of the square, differences in nowSpeed count more here
		// than in the start dash.
		float calc = (RaceUtility.getSpurtMaxSpeedBase + (fCoNowSpeed*fCoNowSpeed) / RaceUtility.getSpurtMaxSpeedDenominator + spurtSpeedAbility) * _superSpurtSpeedRate;
		return RaceSpeeds.calcMoveDefault( calc );
	}
	
	// 走行速度の加速にかかるフレーム数を求める
	private float getBaseAccelerateTime( int nRunningStyle, int nStAccelerate, float accelerateAbility ) {
		// Acceleration time in seconds falls linearly with the accelerate ability (the style's
		// base minus accelerate/denominator) and is shortened by any jockey bonus. It is floored
		// at 0.1 second and returned as frames at 30 per second, so the shortest result is 3
		// frames.
		float calc = 0f;
		
		switch( nRunningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				calc = (float)(RaceUtility.getStartDashAccelerateTimeFRBase - (float)(nStAccelerate / RaceUtility.getStartDashAccelerateTimeFRDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				calc = (float)(RaceUtility.getStartDashAccelerateTimeSTALKERBase - (float)(nStAccelerate / RaceUtility.getStartDashAccelerateTimeSTALKERDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				calc = (float)(RaceUtility.getStartDashAccelerateTimeSOTPBase - (float)(nStAccelerate / RaceUtility.getStartDashAccelerateTimeSOTPDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				calc = (float)(RaceUtility.getStartDashAccelerateTimeOFFERBase - (float)(nStAccelerate / RaceUtility.getStartDashAccelerateTimeOFFERDenominator));
				break;
			default:
				calc = (float)(RaceUtility.getStartDashAccelerateTimeFRBase - (float)(nStAccelerate / RaceUtility.getStartDashAccelerateTimeFRDenominator));
				break;
		}
		// 加速時間の減少
		if( accelerateAbility != 0f ) {
			calc -= accelerateAbility;
		}
		
		if( calc < 0.1f ) {
			calc = 0.1f;
		}
		
		return 30*calc;
	}
	
	// 走行速度の減速にかかるフレーム数を求める
	private float getBaseDecelerationTime( int nRunningStyle, int nStAccelerate ) {
		// Same shape as the acceleration time, with its own constants but with no jockey bonus and
		// no floor. A result of 0 frames makes calcAccelerate return the target speed instead of a
		// rate.
		float calc = 0f;
		
		switch( nRunningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				calc = (float)(RaceUtility.getStartDashDecelerationTimeFRBase - (float)(nStAccelerate / RaceUtility.getStartDashDecelerationTimeFRDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				calc = (float)(RaceUtility.getStartDashDecelerationTimeSTALKERBase - (float)(nStAccelerate / RaceUtility.getStartDashDecelerationTimeSTALKERDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				calc = (float)(RaceUtility.getStartDashDecelerationTimeSOTPBase - (float)(nStAccelerate / RaceUtility.getStartDashDecelerationTimeSOTPDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				calc = (float)(RaceUtility.getStartDashDecelerationTimeOFFERBase - (float)(nStAccelerate / RaceUtility.getStartDashDecelerationTimeOFFERDenominator));
				break;
			default:
				calc = (float)(RaceUtility.getStartDashDecelerationTimeFRBase - (float)(nStAccelerate / RaceUtility.getStartDashDecelerationTimeFRDenominator));
				break;
		}
		
		return 30*calc;
	}
	
	// 走行速度のラストスパート側の加速にかかるフレーム数を求める
	private float getSpurtAccelerateTime( int nRunningStyle, int nStAccelerate, float accelerateAbility ) {
		// Like the start-dash time but with spurt constants and a 3-second floor, so the ramp to
		// spurt speed takes at least 90 frames.
		float calc = 0f;
		
		switch( nRunningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				calc = (float)(RaceUtility.getSpurtAccelerateTimeFRBase - (float)(nStAccelerate / RaceUtility.getSpurtAccelerateTimeFRDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				calc = (float)(RaceUtility.getSpurtAccelerateTimeSTALKERBase - (float)(nStAccelerate / RaceUtility.getSpurtAccelerateTimeSTALKERDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				calc = (float)(RaceUtility.getSpurtAccelerateTimeSOTPBase - (float)(nStAccelerate / RaceUtility.getSpurtAccelerateTimeSOTPDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				calc = (float)(RaceUtility.getSpurtAccelerateTimeOFFERBase - (float)(nStAccelerate / RaceUtility.getSpurtAccelerateTimeOFFERDenominator));
				break;
			default:
				calc = (float)(RaceUtility.getSpurtAccelerateTimeFRBase - (float)(nStAccelerate / RaceUtility.getSpurtAccelerateTimeFRDenominator));
				break;
		}
		// 加速時間の減少
		if( accelerateAbility != 0f ) {
			calc -= accelerateAbility;
		}
		
		if( calc < 3f ) {
			calc = 3f;
		}
		
		return 30*calc;
	}
	
	// 走行速度のラストスパート側の減速にかかるフレーム数を求める
	private float getSpurtDecelerationTime( int nRunningStyle, int nStAccelerate ) {
		// No bonus and no floor. The out-of-stamina stage spreads its speed change over this many
		// frames.
		float calc = 0f;
		
		switch( nRunningStyle ) {
			case RaceUtility.RUNNING_STYLE_FR:
				calc = (float)(RaceUtility.getSpurtSubAccelTimeFRBase - (float)(nStAccelerate / RaceUtility.getSpurtSubAccelTimeFRDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_STALKER:
				calc = (float)(RaceUtility.getSpurtSubAccelTimeSTALKERBase - (float)(nStAccelerate / RaceUtility.getSpurtSubAccelTimeSTALKERDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_SOTP:
				calc = (float)(RaceUtility.getSpurtSubAccelTimeSOTPBase - (float)(nStAccelerate / RaceUtility.getSpurtSubAccelTimeSOTPDenominator));
				break;
			case RaceUtility.RUNNING_STYLE_OFFER:
				calc = (float)(RaceUtility.getSpurtSubAccelTimeOFFERBase - (float)(nStAccelerate / RaceUtility.getSpurtSubAccelTimeOFFERDenominator));
				break;
			default:
				calc = (float)(RaceUtility.getSpurtSubAccelTimeFRBase - (float)(nStAccelerate / RaceUtility.getSpurtSubAccelTimeFRDenominator));
				break;
		}
		
		return 30*calc;
	}
	
	// ミドルのテンションの変化を決める
	private int setMiddleExcitementIn( float hi, float low ) {
		// The roll is rand(1000) scaled by 0.1. low is a cumulative bound, so with hi 5 and low
		// 5+10 = 15, a roll of 3.2 gives KAKARI, 12.0 gives STALL and 40 gives NORMAL.
		float bozn = Mathf.Abs( MyRand.getInstance().rand( 1000 ) * 0.1f );
		
		if( bozn < hi ) {
			return 1;
		} else if( bozn < low ) {
			return 2;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// ベスト体重を下回るとスタミナに影響が出る
	/// </summary>
	/// <param name="nWeight">ベスト体重との差</param>
	/// <returns>スタミナが減る割合</returns>
	public int calcStaminaReductionByDeviationFromBestWeight( int nWeight ) {
		// Looks up the stamina cut for a weight under best weight. Ten exact keys come first, then
		// two inclusive ranges where key 10 and key 12 are the upper ends, then anything below key
		// 13. A difference matching none of these gives 0.
		if(nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[0]) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[0];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[1] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[1];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[2] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[2];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[3] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[3];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[4] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[4];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[5] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[5];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[6] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[6];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[7] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[7];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[8] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[8];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[9] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[9];
		} else if( nWeight <= RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[10] && RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[11] <= nWeight ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[10];
		} else if( nWeight <= RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[12] && RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[13] <= nWeight ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[11];
		} else if( nWeight < RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[13] ) {
			return RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[12];
		}
		
		return 0;
	}
	
	/// <summary>
	/// ベスト体重を下回るとスピードに影響が出る
	/// </summary>
	/// <returns>スピードが減る割合</returns>
	/// <param name="nWeight">ベスト体重との差</param>
	public int calcMinusWeightSpeedReductionByDeviationFromBestWeight( int nWeight ) {
		// Uses the same keys as the under-weight stamina table but returns from the under-weight
		// speed table, so both cuts always come from the same band.
		if(nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[0]) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[0];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[1] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[1];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[2] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[2];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[3] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[3];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[4] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[4];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[5] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[5];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[6] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[6];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[7] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[7];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[8] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[8];
		} else if( nWeight == RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[9] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[9];
		} else if( nWeight <= RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[10] && RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[11] <= nWeight ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[10];
		} else if( nWeight <= RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[12] && RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[13] <= nWeight ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[11];
		} else if( nWeight < RaceUtility.calcStaminaReductionByDeviationFromBestWeightnWeight[13] ) {
			return RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[12];
		}
		
		return 0;
	}
	
	/// <summary>
	/// ベスト体重を超えるとスピードに影響が出る
	/// </summary>
	/// <returns>スピードが減る割合</returns>
	/// <param name="nWeight">ベスト体重との差</param>
	private int calcSpeedReductionByDeviationFromBestWeight( int nWeight ) {
		// Over-weight counterpart with its own keys: ten exact keys, then two inclusive ranges
		// where key 10 and key 12 are the lower ends, then anything above key 13. A difference
		// matching none of these gives 0.
		if(nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[0]) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[0];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[1] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[1];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[2] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[2];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[3] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[3];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[4] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[4];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[5] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[5];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[6] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[6];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[7] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[7];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[8] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[8];
		} else if( nWeight == RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[9] ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[9];
		} else if( RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[10] <= nWeight && nWeight <= RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[11]) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[10];
		} else if( RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[12] <= nWeight && nWeight <= RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[13]) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[11];
		} else if( RaceUtility.calcSpeedReductionByDeviationFromBestWeightnWeight[13] < nWeight ) {
			return RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[12];
		}
		
		return 0;
	}
	
	// 疲れのパラメータでスピードが下がる係数を求める（一応取ってある）
	private float calcSpeedReductionByTiredParamter( int nCoTired ) {
		if( 0 <= nCoTired && nCoTired <= 100 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[0];
		} else if( 100 < nCoTired && nCoTired <= 200 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[1];
		} else if( 200 < nCoTired && nCoTired <= 300 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[2];
		} else if( 300 < nCoTired && nCoTired <= 400 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[3];
		} else if( 400 < nCoTired && nCoTired <= 500 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[4];
		} else if( 500 < nCoTired && nCoTired <= 600 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[5];
		} else if( 600 < nCoTired && nCoTired <= 700 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[6];
		} else if( 700 < nCoTired && nCoTired <= 800 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[7];
		} else if( 800 < nCoTired && nCoTired <= 900 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[8];
		} else if( 900 < nCoTired && nCoTired <= 1000 ) {
			return RaceUtility.calcSpeedReductionByTiredParamterReturn[9];
		}
		
		return 0;
	}
	
	// 疲れのパラメータでスタミナが下がる係数を求める（一応取ってある）
	private float calcStaminaReductionByTiredParamter( int nCoTired ) {
		if( 0 <= nCoTired && nCoTired <= 100 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[0];
		} else if( 100 < nCoTired && nCoTired <= 200 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[1];
		} else if( 200 < nCoTired && nCoTired <= 300 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[2];
		} else if( 300 < nCoTired && nCoTired <= 400 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[3];
		} else if( 400 < nCoTired && nCoTired <= 500 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[4];
		} else if( 500 < nCoTired && nCoTired <= 600 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[5];
		} else if( 600 < nCoTired && nCoTired <= 700 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[6];
		} else if( 700 < nCoTired && nCoTired <= 800 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[7];
		} else if( 800 < nCoTired && nCoTired <= 900 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[8];
		} else if( 900 < nCoTired && nCoTired <= 1000 ) {
			return RaceUtility.calcStaminaReductionByTiredParamterReturn[9];
		}
		
		return 0;
	}
	
	// 距離適性分類番号を距離に変える
	private int calcGoodDistanceFromParameter( int nChGoodDistance ) {
		// Turns the 0..10 category into a distance through RaceUtility.goodDistance. An index
		// outside the table gives 0.
		if( nChGoodDistance >= 0 && nChGoodDistance < RaceUtility.goodDistance.Length ) {
			return RaceUtility.goodDistance[nChGoodDistance];
		}
		
		return 0;
	}
	
	// 距離適正の最大値
	private int getGoodDistanceMax(int goodDistance, int distance) {
		// Upper edge of the distance window: the preferred distance plus twice the distance
		// ability plus 200. 1600 with ability 500 gives 2800. With the ability clamped to 1..1000,
		// the window is 202 to 2200 wide.
		return goodDistance + (distance * 2) + 200;
	}
	
	// スタミナの乖離により減る
	private float calcStaminaReductionByDeviationFromGoodDistance( int nChGoodDistance, float fTrackDistance, int nStDistance ) {
		// Measures how far the race falls outside the window from the preferred distance to
		// getGoodDistanceMax, in 100-wide steps capped at the ninth. Races too long read the Minus
		// table and races too short read the Plus table. Within 100 of either edge the result is
		// 0. With a window of 1600..2800, a 3100 race is 300 over and reads entry 2, and a 1200
		// race is 400 under and reads entry 3.
		int nCoTrackDistance = (int)fTrackDistance;
		
		// 得意距離
		int calcone = calcGoodDistanceFromParameter( nChGoodDistance );
		
		// 乖離
		int calctwo = 0;
		
		// 適正距離の最大値
		int calcthree = getGoodDistanceMax( calcone, nStDistance );
		// 適正距離の最小値
		int calcfour = calcone;
		
		// 最大値超過したら
		if( nCoTrackDistance >= calcthree ) {
			calctwo = nCoTrackDistance - calcthree;
			
			if( calctwo >= 900 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[8];
			} else if( calctwo >= 800 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[7];
			} else if( calctwo >= 700 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[6];
			} else if( calctwo >= 600 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[5];
			} else if( calctwo >= 500 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[4];
			} else if( calctwo >= 400 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[3];
			} else if( calctwo >= 300 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[2];
			} else if( calctwo >= 200 ) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[1];
			} else if( calctwo >= 100) {
				return RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[0];
			}
		// 最小値未満だったら
		} else if( calcfour >= nCoTrackDistance ) {
			calctwo = calcfour - nCoTrackDistance;
			
			if( calctwo >= 900 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[8];
			} else if( calctwo >= 800 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[7];
			} else if( calctwo >= 700 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[6];
			} else if( calctwo >= 600 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[5];
			} else if( calctwo >= 500 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[4];
			} else if( calctwo >= 400 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[3];
			} else if( calctwo >= 300 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[2];
			} else if( calctwo >= 200 ) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[1];
			} else if( calctwo >= 100) {
				return RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[0];
			}
		}
		
		return 0;
	}
	
	// スピードの乖離により減る
	private float calcSpeedReductionByDeviationFromGoodDistance( int nChGoodDistance, float fTrackDistance, int nStDistance ) {
		// Speed twin of the stamina deviation: the same window and bands, read from the speed
		// tables.
		int nCoTrackDistance = (int)fTrackDistance;
		
		// 得意距離
		int calcone = calcGoodDistanceFromParameter( nChGoodDistance );
		
		// 乖離
		int calctwo = 0;
		// 適正距離の最大値
		int calcthree = getGoodDistanceMax( calcone, nStDistance );
		// 適正距離の最小値
		int calcfour = calcone;
		
		// 最大値超過したら
		if( nCoTrackDistance >= calcthree ) {
			calctwo = nCoTrackDistance - calcthree;
			
			if( calctwo >= 900 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[8];
			} else if( calctwo >= 800 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[7];
			} else if( calctwo >= 700 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[6];
			} else if( calctwo >= 600 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[5];
			} else if( calctwo >= 500 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[4];
			} else if( calctwo >= 400 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[3];
			} else if( calctwo >= 300 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[2];
			} else if( calctwo >= 200 ) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[1];
			} else if( calctwo >= 100) {
				return RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[0];
			}
		// 最小値未満だったら
		} else if( calcfour >= nCoTrackDistance ) {
			calctwo = calcfour - nCoTrackDistance;
			
			if( calctwo >= 900 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[8];
			} else if( calctwo >= 800 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[7];
			} else if( calctwo >= 700 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[6];
			} else if( calctwo >= 600 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[5];
			} else if( calctwo >= 500 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[4];
			} else if( calctwo >= 400 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[3];
			} else if( calctwo >= 300 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[2];
			} else if( calctwo >= 200 ) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[1];
			} else if( calctwo >= 100) {
				return RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[0];
			}
		}
		
		return 0;
	}
	
	// 馬体重パラメータでスピードが下がる係数を求める（一応取ってある）
	private float calcSpeedReductionByTBearWeightParamter( int nCoBearWeight ) {
		if( nCoBearWeight <= RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[0] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[0];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[1] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[1];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[2] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[2];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[3] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[3];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[4] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[4];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[5] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[5];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[6] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[6];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[7] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[7];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[8] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[8];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[9] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[9];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[10] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[10];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[11] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[11];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[12] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[12];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[13] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[13];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[14] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[14];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[15] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[15];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[16] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[16];
		} else if( nCoBearWeight == RaceUtility.calcSpeedReductionByTBearWeightParamterWeight[17] ) {
			return RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[17];
		}
		
		return 0;
	}
	
	// 馬体重パラメータでスタミナが下がる係数を求める（一応取ってある）
	private float calcStaminaReductionByTBearWeightParamter( int nCoBearWeight ) {
		if( nCoBearWeight <= RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[0] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[0];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[1] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[1];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[2] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[2];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[3] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[3];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[4] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[4];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[5] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[5];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[6] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[6];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[7] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[7];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[8] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[8];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[9] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[9];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[10] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[10];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[11] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[11];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[12] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[12];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[13] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[13];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[14] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[14];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[15] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[15];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[16] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[16];
		} else if( nCoBearWeight == RaceUtility.calcStaminaReductionByTBearWeightParamterWeight[17] ) {
			return RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[17];
		}
		
		return 0;
	}
	
	// 精神力パラメータでラストスパートのスピードが上がる係数を求める（一応取ってある）
	private float calcPlusSeriaiSpeedReductionBySpirit( int nCoSpirit ) {
		// Spirit selects the spurt level in 100-wide bands, 0..100 being the first. Above 1000,
		// the indices 10, 11 and 12 are clamped to the last table entry, so a shorter table still
		// gives a valid level.
		int calcone = RaceUtility.spurtCompetitionElevatedLevel.Length - 1;
		// 普通の精神力ルール
		if( 0 <= nCoSpirit && nCoSpirit <= 100 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[0];
		} else if( 100 < nCoSpirit && nCoSpirit <= 200 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[1];
		} else if( 200 < nCoSpirit && nCoSpirit <= 300 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[2];
		} else if( 300 < nCoSpirit && nCoSpirit <= 400 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[3];
		} else if( 400 < nCoSpirit && nCoSpirit <= 500 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[4];
		} else if( 500 < nCoSpirit && nCoSpirit <= 600 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[5];
		} else if( 600 < nCoSpirit && nCoSpirit <= 700 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[6];
		} else if( 700 < nCoSpirit && nCoSpirit <= 800 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[7];
		} else if( 800 < nCoSpirit && nCoSpirit <= 900 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[8];
		} else if( 900 < nCoSpirit && nCoSpirit <= 1000 ) {
			return RaceUtility.spurtCompetitionElevatedLevel[9];
		// 1000を超える精神力ルール
		} else if (1000 < nCoSpirit && nCoSpirit <= 1100) {
			return RaceUtility.spurtCompetitionElevatedLevel[UnityEngine.Mathf.Min(10, calcone)];
		} else if (1100 < nCoSpirit && nCoSpirit <= 1200) {
			return RaceUtility.spurtCompetitionElevatedLevel[UnityEngine.Mathf.Min(11, calcone)];
		} else if (1200 < nCoSpirit) {
			return RaceUtility.spurtCompetitionElevatedLevel[UnityEngine.Mathf.Min(12, calcone)];
		}
		
		return 0f;
	}
	
	// テンションの状態を決める
	public int calcExcitementPercent( int o_excitement_percent, int excitement_percent ) {
		// The two arguments are cumulative thresholds on one roll: with 60 and 90, a roll up to 60
		// gives NO_EXCITEMENT, up to 90 gives EXCITEMENT, and anything higher gives HI_EXCITEMENT.
		int bozn_m = Mathf.Abs( MyRand.getInstance().rand( 100 ) );
		
		if( bozn_m <= o_excitement_percent ) {
			return RaceUtility.NO_EXCITEMENT;
		} else if( bozn_m <= excitement_percent ) {
			return RaceUtility.EXCITEMENT;
		} else {
			return RaceUtility.HI_EXCITEMENT;
		}
	}
	
	// 加速度を求める
	private float calcAccelerate( float maxSpeed, float firstSpeed, float time ) {
		// Rate per frame to go from firstSpeed to maxSpeed in the given frames, negative when
		// slowing down. A time of 0 returns maxSpeed itself instead of dividing by zero.
		if( time == 0f ) {
			return maxSpeed;
		}
		
		return (maxSpeed - firstSpeed) / time;
	}
	
	// 加速中に進む距離を求める
	private float calcAccelerateDistance( float firstSpeed, float time, float accelerate ) {
		// Constant-rate kinematics, s = v0·t + ½·a·t². With a from calcAccelerate this is the
		// average of the two speeds times t: going from 0.4 to 0.6 over 60 frames covers 24 + 6 =
		// 30.
		return firstSpeed*time + 0.5f*accelerate*time*time;
	}
	
	// 1フレームで消費するスタミナを求める
	public static float calcConsumptionStamina( float moveSpeed, float length, float consumptionStamina ) {
		// Charges stamina in proportion to the distance covered in the frame: speed ×
		// consumptionStamina / length. A length of 0 charges nothing.
		if( length == 0f ) {
			return 0f;
		}
		
		return moveSpeed * (consumptionStamina / length);
	}
	
	// ミドルのスピードアレイを1フレーム分作る
	private void calcMiddleSpeedArray( int mode, float maxSpeed, float length, float ConsumptionStamina, int upOrDown = 0, float acceleration = 0f ) {
		// Writes one middle-phase frame. The previous speed comes from the last frame, or the
		// target when none exists. KAKARI adds the rate while at or below the target and snaps to
		// kakariMaxSpeed once above it. STALL adds its usually negative rate while at or above the
		// target and snaps to stallMaxSpeed once below it. NORMAL jumps straight to the target. An
		// unknown mode writes nothing.
		float prevSpeed = ( speedIndex != 0 )? speedArray[speedIndex-1] : maxSpeed;
		float nextSpeed;
		
		if( upOrDown == KAKARI ) {
			leastOneceKakariFlag = true;
			nextSpeed = ( prevSpeed <= maxSpeed )? prevSpeed + acceleration : kakariMaxSpeed;
		} else if( upOrDown == STALL ) {
			nextSpeed = ( prevSpeed >= maxSpeed )? prevSpeed + acceleration : stallMaxSpeed;
		} else if( upOrDown == NORMAL ) {
			nextSpeed = maxSpeed;
		} else {
			return;
		}
		
		speedArray[speedIndex] = nextSpeed;
		speedArraySum += speedArray[speedIndex];
		
		nowStamina -= calcConsumptionStamina( speedArray[speedIndex], length, ConsumptionStamina );
		staminaArray[speedIndex] = nowStamina;
		if( debugNoStaminaLength == 0 && nowStamina <= 0 ) {
			debugNoStaminaLength = speedArraySum;
		}
		
		if( nowStamina <= 0 ) {
			noStaminaFlag = true;
		}
		speedIndex++;
	}
	
	private void setInjury() {
	}
	
	// 故障するフレームを記録する
	private void setInjuryIndex() {
		if( speedArraySum >= trackDistance - injuryLength ) {
			injuryIndex = speedIndex;
		}
	}
	
	// 騎手コメントの番号を返す
	private int getJockeyCommentNumber() {
		// Stamina exhaustion and kakari together take priority, then exhaustion alone, then kakari
		// alone.
		if( noStaminaFlag && leastOneceKakariFlag ) {
			return JOCKEY_COMMENT_NO_STAMINA_KAKARI;
		} else if( noStaminaFlag ) {
			return JOCKEY_COMMENT_NO_STAMINA;
		} else if( leastOneceKakariFlag ) {
			return JOCKEY_COMMENT_KAKARI;
		}
		
		return JOCKEY_COMMENT_NO_COMMENT;
	}
	
	// オッズ用のスピードを脚質ごとの最大値で抑える
	private float calcOddsMaxSpeed( float speed, int runningStyle ) {
		// Caps the odds speed at the per-style maximum. A style outside 0..3 leaves it uncapped.
		if( runningStyle >= 0 && runningStyle <= 3 ) {
			float maxSpeed = RaceUtility.maxSpeedOfOddsOnly[runningStyle];
			if( speed > maxSpeed ) {
				speed = maxSpeed;
			}
		}
		
		return speed;
	}
	
	// オッズ用のスピードをダートパラメータで減算
	private void calcOddsSpeedMinusDirt() {
		// Odds counterpart of the ground-aptitude cut that setParameter applies to
		// startDashMaxSpeed and spurtMaxSpeed. On the odds path this is the only place the dirt
		// parameter acts.
		if( trackDirt == 1 && dirt >= 0 && dirt < RaceUtility.dirtRate.Length ) {
			oddsSpeed*=(100-RaceUtility.dirtRate[dirt])*0.01f;
		} else if( trackDirt == 0 && dirt >= 0 && dirt < RaceUtility.noDirtRate.Length ) {
			oddsSpeed*=(100-RaceUtility.noDirtRate[dirt])*0.01f;
		} else if( trackDirt == 2 && dirt >= 0 && dirt < RaceUtility.allWeatherRate.Length ) {
			oddsSpeed*=(100-RaceUtility.allWeatherRate[dirt])*0.01f;
		}
	}
	
	// ゲートと気性からスタートダッシュの距離の倍率を求める
	private float getStartDashLengthBonusRateByGateAndTemperament( int gateParameter, int temperamentParameter ) {
		// Before version 8 the start dash is not scaled. Otherwise the average of gate and
		// temperament, in integer math, picks a 10-wide level clamped into the bonus table: gate
		// 45 and temperament 56 average 50, which is level 4.
		if( calcRaceBaseVersion < 8 ) {
			return 1f;
		}
		
		int average = (gateParameter + temperamentParameter) / 2;
		int level = calcParameterLevelRange( average, 10 );
		level = Mathf.Clamp( level, 0, RaceUtility.startDashLengthBonusByGateAndTemperament.Length - 1 );
		
		return RaceUtility.startDashLengthBonusByGateAndTemperament[level];
	}
	
	// 距離と残りスタミナからスパートのスピードの倍率を求める
	private void CalcSuperSpurtSpeedRate( float raceDistance, float startStamina ) {
		// From version 8, the first band whose separating distance is at or above the race
		// distance maps stamina linearly onto 1 through SUPER_SPURT_SPEED_BONUS_MAX_RATE. Stamina
		// is capped at the band's maximum, and the rate is floored at 1. With a range of 400..800,
		// stamina 600 and a bonus maximum of 1.1, the rate is 1.05. If no band matches, the rate
		// is 1.
		float rate = 1f;
		
		if( calcRaceBaseVersion >= 8 ) {
			for( int i = 0; i < RaceUtility.SUPER_SPURT_STAMINA_RANGE_SEPARATE_DISTANCE.Length; i++ ) {
				if( raceDistance <= RaceUtility.SUPER_SPURT_STAMINA_RANGE_SEPARATE_DISTANCE[i] ) {
					float minStamina = RaceUtility.SUPER_SPURT_STAMINA_RANGE[i, 0];
					float maxStamina = RaceUtility.SUPER_SPURT_STAMINA_RANGE[i, 1];
					float staminaRate = (Mathf.Min( startStamina, maxStamina ) - minStamina) / (maxStamina - minStamina);
					
					rate = 1f + (RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE - 1f)*staminaRate;
					rate = Mathf.Max( rate, 1f );
					break;
				}
			}
		}
		
		_superSpurtSpeedRate = rate;
	}
	
	// パラメータの段階を求める
	private static int calcParameterLevelRange( int parameter, int divideValue ) {
		// Levels of divideValue width starting at 1: with 10, values 1..10 give 0, 11..20 give 1,
		// and 0 or less gives 0.
		return Mathf.Max( (parameter - 1) / divideValue, 0 );
	}
	
	// 洋芝でスピードが下がる割合
	private static float getSpeedReduceRateByWesternTurf( int badTrackParameter ) {
		// badTrack is clamped into the western turf speed table, so any value reads a valid entry.
		// The stamina version below does the same with its own table.
		int index = Mathf.Clamp( badTrackParameter, 0, RaceUtility.westernTurfSpeedRate.Length - 1 );
		return RaceUtility.westernTurfSpeedRate[index];
	}
	
	// 洋芝でスタミナが下がる割合
	private static float getStaminaReduceRateByWesternTurf( int badTrackParameter ) {
		int index = Mathf.Clamp( badTrackParameter, 0, RaceUtility.westernTurfStaminaRate.Length - 1 );
		return RaceUtility.westernTurfStaminaRate[index];
	}

	public int spirit {
		get {
			return _spirit;
		}
		set {
			_spirit = value;
		}
	}

	public int goodDistance {
		get {
			return _goodDistance;
		}
		set {
			_goodDistance = value;
		}
	}

	public int accelerate
	{
		get
		{
			return _accelerate;
		}
		set
		{
			_accelerate = value;
		}
	}

	public int stamina
	{
		get
		{
			return _stamina;
		}
		set
		{
			_stamina = value;
		}
	}

	public int temperament
	{
		get
		{
			return _temperament;
		}
		set
		{
			_temperament = value;
		}
	}

	public int gate
	{
		get
		{
			return _gate;
		}
		set
		{
			_gate = value;
		}
	}
	
	public float nowSpeed
	{
		get
		{
			return _nowSpeed;
		}
		set
		{
			_nowSpeed = value;
		}
	}

	public float nowStamina {
		get {
			return _nowStamina;
		}
		set {
			_nowStamina = value;
		}
	}

	public float calcStamina {
		get {
			return _calcStamina;
		}
		set {
			_calcStamina = value;
		}
	}

	public string horseName
	{
		get
		{
			return _horseName;
		}
		set
		{
			_horseName = value;
		}
	}
	
	public int horseNumber {
		get {
			return _horseNumber;
		}
		set {
			_horseNumber = value;
		}
	}

	public float startDashMaxSpeed {
		get {
			return _startDashMaxSpeed;
		}
		set {
			_startDashMaxSpeed = value;
		}
	}

	/// <summary>
	/// Spurt top speed in per-frame units. After initialize it includes any kakari cuts applied
	/// while the frames were generated.
	/// </summary>
	public float spurtMaxSpeed {
		get {
			return _spurtMaxSpeed;
		}
		set {
			_spurtMaxSpeed = value;
		}
	}

	public float middleMaxSpeed {
		get {
			return _middleMaxSpeed;
		}
		set {
			_middleMaxSpeed = value;
		}
	}

	public float startDashMiddleLength {
		get {
			return _startDashMiddleLength;
		}
		set {
			_startDashMiddleLength = value;
		}
	}

	public float kakariMaxSpeed {
		get {
			return _kakariMaxSpeed;
		}
		set {
			_kakariMaxSpeed = value;
		}
	}

	public float startDashAccelLength {
		get {
			return _startDashAccelLength;
		}
		set {
			_startDashAccelLength = value;
		}
	}

	public float startDashMaxSpeedLength {
		get {
			return _startDashMaxSpeedLength;
		}
		set {
			_startDashMaxSpeedLength = value;
		}
	}

	public float remainingMiddleLength {
		get {
			return _remainingMiddleLength;
		}
		set {
			_remainingMiddleLength = value;
		}
	}

	public float seriaiSpeed {
		get {
			return _seriaiSpeed;
		}
		set {
			_seriaiSpeed = value;
		}
	}

	public float spurtLengthBase {
		get {
			return _spurtLengthBase;
		}
		set {
			_spurtLengthBase = value;
		}
	}

	public float spurtLength {
		get {
			return _spurtLength;
		}
		set {
			_spurtLength = value;
		}
	}

	public float middleSpurtLength {
		get {
			return _middleSpurtLength;
		}
		set {
			_middleSpurtLength = value;
		}
	}

	/// <summary>
	/// The starting excitement state from calcStartExitement, or NO_EXCITEMENT when the jockey
	/// override applies. It selects the mid-race mood thresholds and shifts the gate time.
	/// </summary>
	public int excitement {
		get {
			return _excitement;
		}
		set {
			_excitement = value;
		}
	}
	
	/// <summary>
	/// Frames spent in the gate before the start dash, from calcStartTime. The first startWait
	/// frames of the run cover no distance.
	/// </summary>
	public int startWait {
		get {
			return _startWait;
		}
		set {
			_startWait = value;
		}
	}
	
	public int[] blockArray {
		get {
			return _blockArray;
		}
		set {
			_blockArray = value;
		}
	}
	
	public float injuryLength {
		get {
			return _injuryLength;
		}
		set {
			_injuryLength = value;
		}
	}
	
	public float debugNoStaminaLength {
		get {
			return _debugNoStaminaLength;
		}
		set {
			_debugNoStaminaLength = value;
		}
	}
	
	public float debugSeriaiSecond {
		get {
			return _debugSeriaiSecond;
		}
		set {
			_debugSeriaiSecond = value;
		}
	}
	
	/// <summary>
	/// Kakari stretches started in the middle phase. Only the first two change the spurt.
	/// </summary>
	public int kakariCount
	{
		get
		{
			return _kakariCount;
		}
		set
		{
			_kakariCount = value;
		}
	}
	
	/// <summary>
	/// Read-only. It is written only by CalcSuperSpurtSpeedRate and is 1 until then.
	/// </summary>
	public float superSpurtSpeedRate {
		get {
			return _superSpurtSpeedRate;
		}
	}
	
	/// <summary>
	/// Jockey comment code chosen after the speed array is built.
	/// </summary>
	public int raceCommonNumber
	{
		get
		{
			return _raceCommonNumber;
		}
		set
		{
			_raceCommonNumber = value;
		}
	}
	
	/// <summary>
	/// Copy of startWait taken at the end of initialize.
	/// </summary>
	public int raceCommonGateTime
	{
		get
		{
			return _raceCommonGateTime;
		}
		set
		{
			_raceCommonGateTime = value;
		}
	}

	public float startDashMiddleDeceleration {
		get {
			return _startDashMiddleDeceleration;
		}
		set {
			_startDashMiddleDeceleration = value;
		}
	}

	public float middleConsumptionStamina {
		get {
			return _middleConsumptionStamina;
		}
		set {
			_middleConsumptionStamina = value;
		}
	}

	public int runningStyle {
		get {
			return _runningStyle;
		}
		set {
			_runningStyle = value;
		}
	}

	/// <summary>
	/// Stamina left when the middle phase ends, before the spurt.
	/// </summary>
	public float competitionStamina {
		get {
			return _competitionStamina;
		}
		set {
			_competitionStamina = value;
		}
	}
	
	/// <summary>
	/// The seventh-power subtotal. calcWinOdds divides it by the field total.
	/// </summary>
	public float indexSupportRateCalculation {
		get {
			return _indexSupportRateCalculation;
		}
		set {
			_indexSupportRateCalculation = value;
		}
	}
	
	/// <summary>
	/// One sample per 30 frames. It is replaced with a new list on each initialize and left
	/// untouched by initializeOdds.
	/// </summary>
	public ArrayList speedArrayList {
		get {
			return _speedArrayList;
		}
		set {
			_speedArrayList = value;
		}
	}
}
