/*
 * Simulates and draws one horse in a race, advancing it frame by frame along a course given as a
 * two-column point array, with an optional lead-in extension course run first. move() is the
 * per-frame step: it steers toward the current target point, caps speed from maxSpeed plus spurt
 * and competition adjustments, advances position and distance, walks the point index, slides the
 * horse between lanes, then turns the model, plays animation, checks abilities and applies slope
 * height. setNextSpeed() feeds maxSpeed and stamina from a precomputed speed table, and reset()
 * returns everything to the start line. Two independent snapshot pairs, replayAssign/replayReset
 * and skipAssign/skipReset, copy the mutable race state out and back so a race can be rewound or
 * jumped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class RaceHorse : SuperGameObject
{
	/// <summary>
	/// Latches true once distanceTravelled passes lengthToRun minus 100; only checkDistanceToGoal
	/// sets it, and only when the model is in use.
	/// </summary>
	public bool passedLast100;

	public float _transformX = 0;
	public float _transformY = 0;
	public float _transformZ = 0;

	public int _pointerType;

	private bool _useModel = true;

	private GameObject abilityHorseEffectsObject;

	//race related variables
	public float _tempSlowDownSpeed = -1;
	/// <summary>
	/// Precomputed speed table read by setNextSpeed; each element is cast to SpeedArrayStruct, so
	/// every entry must be one.
	/// </summary>
	private ArrayList _speeds;
	private float[,] _course;
	private float[,] _courseExtension;
	public VectorCourse.SlopeCalculator mainCourseSlopeCalculator { get; set; }
	public VectorCourse.SlopeCalculator extensionCourseSlopeCalculator { get; set; }
	private uint _courseEntryIndex;

	private int _slot = 0;

	public float _speed = 0;
	public float _maxSpeed = 0;

	private uint _pointIndex = 0;
	private uint _tailIndex = 0;

	private int _rank;


	/// <summary>
	/// Lane offsets along the model's local Z axis, indexed by slot; the inverse setter fills them
	/// and jumpToSlot and the lane-change code in move() read them.
	/// </summary>
	private float[] slots = new float[RaceUtility.HORSE_AMOUNT];

	public int _horseNumber;
	private string _horseName = "サンプルホース";
	private int _horseFavorite;
	private bool _didFinish = false;
	private float _predictedTime = 0;
	private int _currentSlot = 0;
	/// <summary>
	/// Degrees the heading may turn per frame; 20 at the start, dropped to 2 in move() once
	/// distanceTravelled exceeds 100, and restored to 20 by reset().
	/// </summary>
	private int handling = 20;
	private float acceleration = .01f;

	//for finalization
	private float _lengthToRun;
	/// <summary>
	/// Read back by gerSaveTypeFinishTime; nothing in this class assigns it beyond its default.
	/// </summary>
	private float _finishTime = 0.0f;
	private int _finishRank;
	private int _currentRank;

	private float _distanceTravelled;
	private bool _inverse = false;

	private bool _isVC = false;
	private bool _isTraining = false;
	private float _slotSpacing = 1;
	private bool _autoRotateToPoint = true;
	private int _popularityRank;

	//betting-information
	private float _winOdds;
	private int _winCombo;

	private bool _isPlayer = false;

	private int _fastBurnRanking;

	/// <summary>
	/// Each Base value is the starting amount; the setters of the Base properties also overwrite
	/// the current amount, and reset() copies Base back into the current one.
	/// </summary>
	private float _competitionStaminaBase = 0;
	private float _competitionStamina = 0;
	private float _competitionSpiritBase = 0;
	private float _competitionSpirit = 0;
	private float _reducationCompetitionSpirit = 0;
	private float _middleConsumptionStamina = 0;
	private float _superSpurtSpeedRate = 1;
	private float _spurtMaxSpeed = 0;
	private float _nowStamina = 0;
	private float _calcStamina = 0;

	/// <summary>
	/// Lane-change locks: while the horse slides one way the opposite flag is cleared, and both
	/// reopen when movableTimer counts down to 0.
	/// </summary>
	private bool canMoveUp = true;
	private bool canMoveDown = true;

	private GameObject _self;
	private Transform _modelHorse;
	private Transform _model;
	private RaceHorseAnimation _horseAnimation;
	// 現在の馬の状況
	private int nowHorseSituation = (int)RaceHorse.HorseStepInformation.EMPTY;

	/// <summary>
	/// Sectional timing values and their passed flags, exposed through properties only; reset()
	/// clears didPassFinal4F but not the others.
	/// </summary>
	private float _timeAt4F = 0;
	private float _timeAt3F = 0;
	private bool _didPassFinal4F = false;
	private bool _didPassFinal3F = false;

	public List<AbilityViewInfo> abilityViewList = new List<AbilityViewInfo>();

	//Debug
	private int _raceCommentNumber;
	private int _raceCommentGateTime;

	private float _middleSpeed = 0.0f;
	private float _kakariSpeed = 0.0f;
	private float _spirit = 0;
	private float _startDashTotalDist = 0;
	private float _lastSpurtDist;
	private float _lastSpurtDistRemainder = 0;
	private bool _isSpurting;
	private bool _hasExtraEffort;
	private bool _hasExtraEffortUI;
	private int _startWait;
	private int _excitement;
	private float _injuryLength;
	private int _runningStyle;
	private int _kakariCount;
	private int _skipNumber;
	private int _skipMilliseconds;
	private int _skipSeconds;

	private int _debugGoodDistance=0;
	private float _debugNowStamina=0;
	private float _debugStartDashMaxSpeed=0;
	private float _debugMiddleSpurtLength=0;
	private float _debugSpurtMaxSpeed=0;
	private float _debugMiddleMaxSpeed=0;
	private float _debugSpurtLength=0;
	private float _debugSpurtLengthBase=0;
	private float _debugSeriaiSecond=0;
	private bool _debugDidPass5F = false;
	private float _debugTimePass5F = 0;
	private float _debugNoStaminaLength = 0;
	public bool displayDebugMoji = true;
	public TextMesh debugMoji;

	private Transform modelJockey;

	private float localTransformZ;
	private float angleDelta;
	private float rotationOffset;
	private float angleSign;
	private float targetAngle;
	/// <summary>
	/// speedIndex counts setNextSpeed calls; speedArrayListIndex is the next unread entry in the
	/// speeds table.
	/// </summary>
	private int speedIndex = 0;
	private int speedArrayListIndex = 0;
	/// <summary>
	/// Lane-change cooldown: set to 100 on every frame a slide is in progress, counted down
	/// afterwards, and parked at -1 once the locks have been released.
	/// </summary>
	private int movableTimer = 0;
	/// <summary>
	/// False while the horse is still on courseExtension; set when the extension's last point is
	/// reached and the index jumps onto the main course.
	/// </summary>
	private bool tailDidRun = false;
	/// <summary>
	/// Guards the one-time choice of the starting point in move(), so pointIndex wrapping back to 0
	/// later does not send the horse to the start again.
	/// </summary>
	private bool didSetStart = false;
	private float actualSpeed = 0;
	private float startRot = 0;

	private int extraEffortCounter;
	private int finishSpiritCounter;

	/// <summary>
	/// Snapshot written by skipAssign and read by skipReset; each field mirrors one live field of
	/// the same name.
	/// </summary>
	private float skipTransformX;
	private float skipTransformZ;
	private float skipLocalTransformZ;
	private float skipMaxSpeed;
	private float skipDistanceTravelled;
	private uint skipPointIndex;
	private int skipSpeedIndex;
	private int skipSpeedArrayListIndex;
	private float skipTempSlowDownSpeed;
	private int skipSlot;
	private int skipCurrentSlot;
	private int skipRank;
	private bool skipDidFinish;
	private float skipFinishTime;
	private int skipFinishRank;
	private int skipCurrentRank;
	private bool skipHasExtraEffort;
	private bool skipHasExtraEffortUI;
	private bool skipIsSpurting;
	private float skipSpirit;
	private float skipLastSpurtDist;
	private float skiplastSpurtDistRemainder;
	private float skipSpeed;
	private float skipAngleDelta;
	private float skipRotationOffset;
	private float skipAngleSign;
	private float skipTargetAngle;
	private int skipHandling;
	private int skipMovableTimer;
	private bool skipCanMoveUp;
	private bool skipCanMoveDown;
	private bool skipTailDidRun;
	private bool skipDidSetStart;
	private float skipCompetitionStamina;
	private float skipCompetitionSpirit;
	private int skipExtraEffortCounter;
	private int skipFinishSpiritCounter;
	private float skipMiddleConsumptionStamina;
	private float skipNowStamina;

	/// <summary>
	/// Snapshot written by replayAssign and read by replayReset, kept apart from the skip snapshot
	/// so both can be held at once.
	/// </summary>
	private float replayTransformX;
	private float replayTransformZ;
	private float replayLocalTransformZ;
	private float replayMaxSpeed;
	private float replayDistanceTravelled;
	private uint replayPointIndex;
	private int replaySpeedIndex;
	private int replaySpeedArrayListIndex;
	private float replayTempSlowDownSpeed;
	private int replaySlot;
	private int replayCurrentSlot;
	private int replayRank;
	private bool replayDidFinish;
	private float replayFinishTime;
	private int replayFinishRank;
	private int replayCurrentRank;
	private bool replayHasExtraEffort;
	private bool replayHasExtraEffortUI;
	private bool replayIsSpurting;
	private float replaySpirit;
	private float replayLastSpurtDist;
	private float replaylastSpurtDistRemainder;
	private float replaySpeed;
	private float replayAngleDelta;
	private float replayRotationOffset;
	private float replayAngleSign;
	private float replayTargetAngle;
	private int replayHandling;
	private int replayMovableTimer;
	private bool replayCanMoveUp;
	private bool replayCanMoveDown;
	private bool replayTailDidRun;
	private bool replayDidSetStart;
	private float replayCompetitionStamina;
	private float replayCompetitionSpirit;
	private int replayExtraEffortCounter;
	private int replayFinishSpiritCounter;
	private float replayMiddleConsumptionStamina;
	private float replayNowStamina;

	public Texture PlaceTexture { get; set; }


	private int _abilityInvocationCount = 0;

	/// <summary>
	/// Caches the child transforms and the animation component that the rest of the class uses, so
	/// it must run before setHorseData or move().
	/// </summary>
	void Awake()
	{

		// Stored through the self property; move(), reset() and both restore methods position this
		// object through it.
		self = this.gameObject;

		// Twelve entries, matching the twelve lanes the inverse setter writes.
		slots = new float[12];

		// Transform.Find returns null when no child has that name, so the next line throws unless
		// the prefab has horseModel with a horseJockey child.
		model = self.transform.Find("horseModel");
		modelHorse = model.Find("horseJockey");
		
		horseAnimation = modelHorse.GetComponent<RaceHorseAnimation>();

		// 馬のモデルの着せ替え処理（仮に暑い引数にしている）
		HorseBase.setHorse<HorseBase>(new HorseBase.STATUS(), modelHorse.gameObject);
	}
	
	// 馬データをセットする
	public void setHorseData(OneRaceData oneRaceData, int index, int maxCount)
	{
		// index selects this horse's entry in the race data; the cast requires that list to hold
		// OneRaceHorseData items.
		OneRaceHorseData horseData = (OneRaceHorseData)oneRaceData.horseDataList[index];
		
		isPlayer = horseData.mine_flg;
		// Setting isPlayer first and then pointerType lets either property add the
		// RaceHorseDiamond component; player horses always get the Player pointer type.
		pointerType = isPlayer ? (int)GameGlobalParameter.PointerType.Player : horseData.pointerType;
		
		// Helmet colour depends on the gate number (index + 1) and the field size rather than on
		// the horse's own data.
		int colorHelmet = RaceUtility.getHelmetColor(index + 1, maxCount);

		// The deceleration time is turned into a frame count by multiplying by 30; a time of 2.0
		// would give 60 frames, and both counters then count down from there while the spurt
		// slows.
		extraEffortCounter = (int)(RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30);
		finishSpiritCounter = (int)(RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30);

		// 着せ替えを各パーツに適用する
		HorseBase horse = modelHorse.gameObject.GetComponent<HorseBase>();
		
		// ゼッケンを着せる
		horse.setMaterialZekken(oneRaceData.raceData.number_color, index + 1);

		// 面子を着せる
		horse.setMaterialMenkoWithShadowRoll(horseData.hood_color, horseData.shadowroll_color);

		// 馬の体を変更する
		horse.setMaterialBodyWithBandage(horseData.hair_color, horseData.bandage_color, horseData.hood_color);

		// 衣装の模様を着せる
		horse.setMaterialDressDesignWithDressPattern(horseData.uniform_type, horseData.uniform_pattern_color);

		// 衣装の色を着せる
		horse.setMaterialHelmetWithDressColor(colorHelmet, horseData.uniform_color);

		// 馬の模様を着せる
		horse.setMaterialMark(horseData.head_whitespot, horseData.leg_whitespot_fr, horseData.leg_whitespot_fl, horseData.leg_whitespot_br, horseData.leg_whitespot_bl);


		// 発動するアビリティ＆キーページケース／オシャレカード
		if(horseData.abilityViewJson != null)
		{
			// Each JSON entry becomes one AbilityViewInfo appended to abilityViewList; the list is
			// never cleared here, so a second call adds a second set.
			for(int idx = 0; idx < horseData.abilityViewJson.list.Count; idx ++)
			{
				AbilityViewInfo ability = new AbilityViewInfo();
				// effect_range must parse as an integer, otherwise int.Parse throws and the
				// remaining abilities are not added.
				ability.effectRange = int.Parse(JsonUtility.getByJsonToString(horseData.abilityViewJson[idx], "effect_range", string.Empty));
				ability.abilityName = JsonUtility.getByJsonToString(horseData.abilityViewJson[idx], "ability_name", string.Empty);

				string _abilityId = JsonUtility.getByJsonToString(horseData.abilityViewJson[idx], "ability_id", string.Empty);
				// A missing cutin_type falls back to CutinType.NONE.
				RaceAbility.CutinType _cutinType = (RaceAbility.CutinType)JsonUtility.getByJsonToStringWithParseInteger(horseData.abilityViewJson[idx], "cutin_type", (int)RaceAbility.CutinType.NONE);
				ability.cutinInformation = new RaceAbility.CutinInformation(_abilityId, _cutinType);

				// Every parsed entry is kept regardless of range; checkAbilityPerformance decides
				// each frame which ones are active.
				abilityViewList.Add(ability);
			}
		}
	}

	/// <summary>
	/// Shows the current speed above the horse and colours it by state; it does nothing unless
	/// debugMoji is assigned and displayDebugMoji is true.
	/// </summary>
	public void drawDebugMoji(float multiplier = 1.0f)
	{
		if(debugMoji && displayDebugMoji)
		{
			// speed is per frame; multiplying by 30 frames, then 3600 and dividing by 1000 gives a
			// per-hour figure, so 0.5 per frame shows as 54.0.
			debugMoji.text = (speed*30*60*60/1000).ToString("F1");
			
			// The colour checks run in sequence and each later match overwrites an earlier one, so
			// green for extra effort wins over everything else.
			if(modelHorse.GetComponent<Animation>().IsPlaying("horseJockeyRun"))
				debugMoji.GetComponent<Renderer>().material.color = Color.white;
			
			if(modelHorse.GetComponent<Animation>().IsPlaying("horseJockeyKakari"))
				debugMoji.GetComponent<Renderer>().material.color = Color.yellow;
			
			if(this.isSpurting)
				debugMoji.GetComponent<Renderer>().material.color = Color.red;
			
			// Both sides are rounded at four decimals before comparing, so values such as 0.50001
			// and 0.50003 count as equal; blue marks running below the middle speed minus its
			// deficit before the last-spurt zone, black marks running below middle speed inside
			// it.
			if(Mathf.Round(this.maxSpeed * 10000) < Mathf.Round((middleSpeed - RaceUtility.MIDDLE_SPEED_DEFICIT * RaceUtility.UNIT_FRAME * multiplier) * 10000) && this.distanceTravelled < this.lengthToRun - this.lastSpurtDist)
			{
				debugMoji.GetComponent<Renderer>().material.color = Color.blue;
			}
			else if(Mathf.Round(this.maxSpeed * 10000) < Mathf.Round(middleSpeed * multiplier * 10000) && this.distanceTravelled >= this.lengthToRun - this.lastSpurtDist)
			{
				debugMoji.GetComponent<Renderer>().material.color = Color.black;
			}
			
			// Red again when maxSpeed equals the start-dash maximum at four decimals.
			if(Mathf.Round(this.maxSpeed * 10000) == Mathf.Round(debugStartDashMaxSpeed * multiplier * 10000))
			{
				debugMoji.GetComponent<Renderer>().material.color = Color.red;
			}
			
			// Green for extra effort is checked last, so it overrides every colour set above.
			if(this.hasExtraEffort)
			{
				debugMoji.GetComponent<Renderer>().material.color = Color.green;
			}
		}
	}

	/// <summary>
	/// One simulation frame; multiplier scales speed, acceleration, lane slide rate and turn
	/// smoothing. It returns early while course is null or empty, and also on the frame a lane
	/// change completes, which skips the model turn, animation, ability and slope steps for that
	/// frame.
	/// </summary>
	public void move(float multiplier = 1.0f)
	{
		//init point indexes
		if (this.courseExtension == null && this.pointIndex == 0 && !didSetStart)
		{
			// First frame only: start at courseEntryIndex on the main course, or at tailIndex on
			// the extension when one exists.
			this.pointIndex = this.courseEntryIndex;
			didSetStart = true;
		}
		else if (this.courseExtension != null && this.pointIndex == 0 && !didSetStart)
		{
			this.pointIndex = this.tailIndex;
			didSetStart = true;
		}

		// The start-point block above runs even when there is no course, so didSetStart can
		// already be true before this bail-out.
		if(this.course == null) return;
		if(this.course.Length == 0) return;
	
		float yDist, xDist;

		VectorCourse.SlopeCalculator slopeCalculator = null;
		// While on the extension the target point and slope calculator come from the extension;
		// after tailDidRun they come from the main course.
		if (this.courseExtension != null && !this.tailDidRun)
		{
			xDist = (float)this.courseExtension[this.pointIndex, 0] - this.transformX;
			yDist = (float)this.courseExtension[this.pointIndex, 1] - this.transformZ;
			slopeCalculator = this.extensionCourseSlopeCalculator;

		}
		else
		{
			xDist = (float)this.course[this.pointIndex, 0] - this.transformX;
			yDist = (float)this.course[this.pointIndex, 1] - this.transformZ;
			slopeCalculator = this.mainCourseSlopeCalculator;
		}
			

		// Atan2 takes Z as its first argument, so the angle is measured in the X-Z ground plane.
		float angle = Mathf.Atan2(yDist, xDist);
		
		// Radians to degrees: pi radians is 180 degrees.
		this.targetAngle = angle / 3.1415926535897932384626433832795f * 180;
		
		// Distance between where the horse should face and where it faces, in degrees; it can lie
		// outside -180..180 before the wrap below.
		this.angleDelta = this.targetAngle - this.rotationOffset;
		// Gives +1 or -1 for the turn direction; when angleDelta is 0 this is NaN, but the snap to
		// targetAngle below replaces the NaN rotation that results.
		this.angleSign = angleDelta / Mathf.Abs(angleDelta);
		
		// When the gap is 180 or more the short way round is the other direction, so the sign is
		// flipped. Example: target 170, offset -170 gives delta 340, so the offset moves by -20 to
		// -190 and the wrap later turns it into 170. The line after snaps straight to the target
		// once the gap is smaller than one handling step.
		this.rotationOffset += handling * (Mathf.Abs(angleDelta) < 180 ? angleSign : -angleSign);
		
		//lock into pace

		if(Mathf.Abs(this.angleDelta) < this.handling) this.rotationOffset = targetAngle;
		
		

		//spurt
		float spurtSpeed = 0;

		// Spurt adjustments only run while isSpurting; otherwise spurtSpeed stays 0 and the cap
		// below is maxSpeed alone.
		if(this.isSpurting)
		{
			// ゴール直線競り合い中
			if(isCompetition)
			{
				float useSpeed = maxSpeed;
				// During a competition the horse gets spirit on top of maxSpeed, scaled by the
				// frame multiplier.
				spurtSpeed = this.spirit * multiplier ;

				// 競り合い消費スタミナ計算
				if(hasCompetitionStamina)
				{
					// Each frame of competition costs stamina computed from maxSpeed with the
					// competition loss number added to middleConsumptionStamina; every running
					// style uses the same arguments here.
					switch(this.runningStyle)
					{
						// 逃げ
					case RaceUtility.RUNNING_STYLE_NIGE:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							useSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_COMPETITION_NUM
						);
						break;
						// 先行
					case RaceUtility.RUNNING_STYLE_SENKO:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							useSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_COMPETITION_NUM
						);
						break;
						// 差し
					case RaceUtility.RUNNING_STYLE_SASHI:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							useSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_COMPETITION_NUM
						);
						break;
						// 追込
					case RaceUtility.RUNNING_STYLE_OIKOMI:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							useSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_COMPETITION_NUM
						);
						break;
					}
					// Competition also drains spirit by a fixed amount per frame; once it goes
					// below 0, isCompetition turns false.
					this.competitionSpirit -= this.reducationCompetitionSpirit;
					// Counts frames spent in competition, for debugging.
					this.debugSeriaiSecond++;
				}

			}
			// 競り合い以外
			else
			{
				// 競り合い消費スタミナ計算
				if(hasCompetitionStamina)
				{
					// Outside a competition each running style drains stamina with its own spurt
					// loss number.
					switch(this.runningStyle)
					{
						// 逃げ
					case RaceUtility.RUNNING_STYLE_NIGE:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							maxSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_FR
						);
						break;
						// 先行
					case RaceUtility.RUNNING_STYLE_SENKO:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							maxSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_STALKER
						);
						break;
						// 差し
					case RaceUtility.RUNNING_STYLE_SASHI:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							maxSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_SOTP
						);
						break;
						// 追込
					case RaceUtility.RUNNING_STYLE_OIKOMI:
						this.competitionStamina -= RaceSpeeds.calcConsumptionStamina(
							maxSpeed, 
							RaceUtility.STAMINA_LOSS_MIDDLE_METER, 
							this.middleConsumptionStamina + RaceUtility.STAMINA_LOSS_SPURT_NUM_OFFER
						);
						break;
					}
				}
				
			}


			// 余力処理
			// スピードの減速
			if(!hasCompetitionStamina)
			{
				// Deceleration ramp: extraEffortCounter starts at the full frame count and falls
				// toward 0, so rate rises from 0 to 1 and the slowdown eases in.
				float rate = 1;
				// Guards the division when the deceleration time converts to 0 frames; rate then
				// stays 1 and the full slowdown applies at once.
				if((int)(RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30) != 0)
				{
					// Example: 60-frame ramp with the counter at 45 gives rate 0.25.
					rate = 1 - ((float)this.extraEffortCounter / (RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30));
				}

				// spurtSpeed becomes a negative offset that blends the cap from maxSpeed toward
				// the style's no-stamina speed. With maxSpeed 0.6, a no-stamina speed of 0.4 and
				// rate 0.25, spurtSpeed is -0.2 × 0.25 = -0.05, so the cap is 0.55.
				switch(this.runningStyle)
				{
					// 逃げ
				case RaceUtility.RUNNING_STYLE_NIGE:
					spurtSpeed = (this.maxSpeed - (RaceUtility.SPEED_NO_STAMINA_SPURT_FR * RaceUtility.UNIT_FRAME)) * -1 * rate;
					break;
					// 先行
				case RaceUtility.RUNNING_STYLE_SENKO:
					spurtSpeed = (this.maxSpeed - (RaceUtility.SPEED_NO_STAMINA_SPURT_STALKER * RaceUtility.UNIT_FRAME)) * -1 * rate;
					break;
					// 差し
				case RaceUtility.RUNNING_STYLE_SASHI:
					spurtSpeed = (this.maxSpeed - (RaceUtility.SPEED_NO_STAMINA_SPURT_SOTP * RaceUtility.UNIT_FRAME)) * -1 * rate;
					break;
					// 追込
				case RaceUtility.RUNNING_STYLE_OIKOMI:
					spurtSpeed = (this.maxSpeed - (RaceUtility.SPEED_NO_STAMINA_SPURT_OFFER * RaceUtility.UNIT_FRAME)) * -1 * rate;
					break;
				}


				// Decremented after use, so the first out-of-stamina frame has rate 0 and no
				// slowdown yet.
				if(this.extraEffortCounter > 0) this.extraEffortCounter--;
			}

			// 気力切れ判定（スピードの強制ダウン）
			if(!hasCompetitionSpirit && RaceUtility.SPEED_NO_COMPETITION_SPIRIT_SPURT > 0.0f)
			{
				// The forced speed when spirit runs out drops by
				// SPEED_CORRECTION_NO_COMPTITION_SPIRIT for each place behind first, so
				// lower-ranked horses are pushed slower.
				float offset1 = (maxSpeed - ((RaceUtility.SPEED_NO_COMPETITION_SPIRIT_SPURT - ((rank - 1) * RaceUtility.SPEED_CORRECTION_NO_COMPTITION_SPIRIT)) * RaceUtility.UNIT_FRAME)) * -1;
				// Eased in the same way as the stamina ramp, using finishSpiritCounter.
				float offset2 = offset1 * (1 - ((float)this.finishSpiritCounter / (RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30)));
				// Applied only when it slows the horse more than the stamina penalty already did.
				if(offset2 < 0.0f && offset2 < spurtSpeed) spurtSpeed = offset2;
				// The counter stops at 0, which leaves the full offset in force from then on.
				if(this.finishSpiritCounter > 0) this.finishSpiritCounter--;
			}
		}

		// This frame moves by the speed set in the previous frame; the new speed is computed
		// further down.
		actualSpeed = this.speed * multiplier;

		// Degrees to radians, then the distance moved is split into X and Z steps along the
		// current heading.
		float adjustedHorsePositionX = (float)Mathf.Cos(this.rotationOffset*Mathf.PI/180)*actualSpeed;
		float adjustedHorsePositionZ = (float)Mathf.Sin(this.rotationOffset*Mathf.PI/180)*actualSpeed;
		
		// transformX/Z track the simulated position even when there is no model, and the
		// next-point test uses them.
		this.transformX += adjustedHorsePositionX;
		this.transformZ += adjustedHorsePositionZ;

		// Without a model only the numbers advance, so the horse can be simulated without drawing
		// it.
		if (this.useModel)
		{
			this.self.transform.localPosition += new Vector3(adjustedHorsePositionX, 0, adjustedHorsePositionZ);
		}

		//speed handler, if you are 'on pace' then you stay as fast as you can, depending on your stamina
		//else, if they're above your speed, then you catch up
		//if you're above your speed, then you slow down
		//if they are below your speed then you tire out

		if(this.tempSlowDownSpeed != -1)
		{
			// A tempSlowDownSpeed other than -1 replaces the maxSpeed + spurtSpeed cap; -1 means
			// no override.
			float tempMax = (float)this.tempSlowDownSpeed;
			float tempActualSpeed = (float)actualSpeed + this.acceleration * multiplier;
			
			this.speed = Mathf.Min(tempMax, tempActualSpeed);
		}
		else
		{
			// Speed rises by acceleration each frame until it hits the cap. Example: speed 0.5,
			// acceleration 0.01, cap 0.5 + 0 gives min(0.5, 0.51) = 0.5.
			float tempMax = (float)this.maxSpeed + spurtSpeed;
			float tempActualSpeed = (float)actualSpeed + this.acceleration * multiplier;
			
			// Min also brings speed straight down when the cap drops, so slowing is immediate
			// while speeding up is gradual.
			this.speed = Mathf.Min(tempMax, tempActualSpeed);
		}

		
		// Keeps rotationOffset in -180..180: the remainder leaves it within ±360, and the shifts
		// move anything beyond ±180 back in.
		this.rotationOffset %= 360;
		
		if(this.rotationOffset > 180) 
			this.rotationOffset -= 360;
		else if(this.rotationOffset < -180)
			this.rotationOffset += 360;
		
		// Distance grows by the newly capped speed without the multiplier. Once it passes 100 the
		// next lines drop handling to 2, and reaching lengthToRun latches didFinish.
		this.distanceTravelled += this.speed;

		// 一定距離を走った時点で操作感度アップ
		if(this.distanceTravelled > 100)
			this.handling = 2;


		// ゴールしたことを検知
		if(this.distanceTravelled >= this.lengthToRun && !this.didFinish)
		{
			// Set only once; later frames keep running but do not set it again.
			didFinish = true;
		}
		
		// Measured to the target point as it was before this frame's step.
		float pointDistance = Mathf.Sqrt(xDist * xDist + yDist * yDist);
		
		//SETTING NEXT POINT
		if (pointDistance <= 15)
		{
			// The next target is picked once the horse is within 15 units of the current one.
			this.pointIndex++;

			if (this.courseExtension != null && !tailDidRun)
			{
				// At the end of the extension the horse joins the main course at courseEntryIndex.
				if ((int)this.pointIndex == VectorCourse.CalculateCoursePointCount(this.courseExtension))
				{
					tailDidRun = true;
					// From here the main course is used, looping until the race ends.
					this.pointIndex = this.courseEntryIndex;
				}
			}
			else
			{
				//this is called once a point on the course is passed. adds one iteration to the course thus setting it up to find the next point
				if(this.pointIndex == this.courseEntryIndex - 1)
				{
					// Reaching the point just before the entry index jumps to the entry index.
					// With courseEntryIndex 0 the uint subtraction wraps to uint.MaxValue, so this
					// never fires.
					this.pointIndex = this.courseEntryIndex;
				}
			}
			
			// Past the last main-course point the index wraps to 0, so the course behaves as a
			// closed loop.
			if ((int)this.pointIndex == VectorCourse.CalculateCoursePointCount(this.course))
				this.pointIndex = 0;
		}

		//this moves the horse over the direction of the target
		if (this.movableTimer != 0 && this.movableTimer != -1)
		{
			// Counts the cooldown down while it is positive; at 0 the next branch reopens both
			// directions and parks the timer at -1.
			this.movableTimer--;
		}
		else if (this.movableTimer == 0)
		{
			this.movableTimer = -1;
			this.canMoveUp = this.canMoveDown = true;
		}
		
		// Lane slide rate; with slotSpacing 1 one lane takes 40 frames at multiplier 1.
		float horseMovementSpeed = .025f * multiplier;
		// A higher slot than currentSlot means moving outward; in non-inverse mode the slot
		// offsets grow more negative, so localTransformZ decreases.
		if (this.slot > this.currentSlot)
		{
			if (canMoveUp)
			{
				this.canMoveDown = false;
				this.canMoveUp = true;
				// Re-armed every frame of the slide, so the 100-frame cooldown starts counting
				// only after the slide ends.
				this.movableTimer = 100;

				if (!inverse)
				{
					// Arrival is detected before stepping, so currentSlot is updated and the frame
					// ends one frame after the offset is crossed.
					if (this.localTransformZ <= slots[this.slot])
					{
						this.currentSlot = this.slot;
						// Returning here skips the model turn, animation, ability checks and slope
						// height for this frame.
						return;
					}
					
					// Sliding stops in the frame in which the next comparison succeeds.
					this.localTransformZ -= horseMovementSpeed;
				}
				else
				{
					if (this.localTransformZ >= slots[this.slot])
					{
						this.currentSlot = this.slot;
						return;
					}
					
					this.localTransformZ += horseMovementSpeed;
				}
				
			}
		}
		else if (this.slot < this.currentSlot)
		{
			
			// Moving inward mirrors the outward branch with the comparison and step directions
			// reversed.
			if (canMoveDown)
			{
				this.canMoveUp = false;
				this.canMoveDown = true;

				// The same cooldown as outward moves, so a horse cannot switch directions until it
				// has run out.
				this.movableTimer = 100;
				
				if (!inverse)
				{
					if (this.localTransformZ > slots[this.slot])
					{
						this.currentSlot = this.slot;
						return;
					}
					
					this.localTransformZ += horseMovementSpeed;
				}
				else
				{
					if (this.localTransformZ < slots[this.slot])
					{
						this.currentSlot = this.slot;
						return;
					}
					
					this.localTransformZ -= horseMovementSpeed;
				}
			}
		}

		// 向きを変える処理
		if(this.useModel)
		{
			// Shifts targetAngle by 360 in either direction to keep the angle difference in
			// -180..180, so the turn below takes the short way round.
			if(targetAngle - self.transform.rotation.x > 180)
				targetAngle -= 360;
			else if(targetAngle - self.transform.rotation.x < -180)
				targetAngle += 360;
		

			// The ground-plane angle is negated before being compared with the model's yaw.
			float desiredRotation = -(targetAngle - self.transform.rotation.x);
			if(desiredRotation - self.transform.eulerAngles.y > 180)
			{
				desiredRotation -= 360;
			}
			if(desiredRotation - self.transform.eulerAngles.y < -180)
			{
				desiredRotation += 360;
			}


			// 毎フレームの全体フレーム数20フレームで希望回転量に持っていく
			float diff = (desiredRotation - self.transform.eulerAngles.y) / (20f / multiplier);

			// Each frame the yaw closes 1/(20/multiplier) of the remaining gap, one twentieth at
			// multiplier 1; a 40 degree gap turns 2 degrees this frame.
			if(this.autoRotateToPoint)
				self.transform.eulerAngles = new Vector3(0, base.transform.eulerAngles.y + diff, 0);

			// Applies the lane offset to the child model only, so the parent follows the course
			// line while the model sits in its lane.
			model.localPosition = new Vector3(model.localPosition.x, model.localPosition.y, this.localTransformZ);

			// Debug text and run animation are skipped for the isVC and isTraining modes.
			if(!isVC && !isTraining)
			{
				drawDebugMoji(multiplier);
				
				horseAnimation.playMove(multiplier);
			}

			// Ability checks and the 100-to-go check run only when the model is used.
			if(0 < abilityViewList.Count)
			{
				checkAbilityPerformance();
			}

			checkDistanceToGoal();
		}

		// From the goal onward every frame asks for the ability effect to be removed.
		if(isGoal())
		{
			deleteAbilityEffect();
		}

		// スロープ傾斜
		if(slopeCalculator != null)
		{
			float pY = 0.0f;
			float dY = 0.0f;
			// Only the height pY is written back; the horizontal position is left as it is.
			slopeCalculator.CalculateSlopeValue(out pY, out dY, this.transform.localPosition);
			this.transformY = pY;
			this.transform.SetLocalPositionY(this.transformY);
		}
	}

	/// <summary>
	/// アビリティ発動パフォーマンスの各条件をチェックする
	/// </summary>
	private void checkAbilityPerformance()
	{
		// このフレームでアビリティ演出を開始するか
		bool _isStartPerformance = false;

		// 馬の状態情報を取得
		int _horseNowSituation = (int)RaceHorse.HorseStepInformation.EMPTY;
		// Before the horse moves and after didFinish, the situation stays EMPTY, so no ranged
		// ability matches.
		if(0.0f < this.distanceTravelled && !this.didFinish)
		{
			// Start dash takes priority over spurting, and spurting over the middle phase.
			if(this.distanceTravelled < this.startDashTotalDist)
			{
				// スタートダッシュ
				_horseNowSituation = (int)RaceHorse.HorseStepInformation.START_DASH;
			}
			else if (this.isSpurting)
			{
				// スパート中
				_horseNowSituation = (int)RaceHorse.HorseStepInformation.SPURT;
			}
			else
			{
				// 通常走行中（中盤）
				_horseNowSituation = (int)RaceHorse.HorseStepInformation.MIDDLE;
			}
		}

		// 演出が発動する可能性があるアビリティをチェック
		_abilityInvocationCount = 0;
		// Every flag is cleared and recomputed each call, so abilityInvocationCount counts only
		// this frame's active abilities.
		for(int idx = 0; idx < abilityViewList.Count; idx ++)
		{
			// 発動フラグを落としておく
			abilityViewList[idx].isInvocation = (int)RaceHorse.AbilityStateInformation.NO_INVOCATION;

			// 効果範囲が「全域」のもの
			if(abilityViewList[idx].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_ALL)
			{
				// 発動する
				abilityViewList[idx].isInvocation = (int)RaceHorse.AbilityStateInformation.INVOCATION;
				// Abilities active over the whole race always count, but they never start the
				// visual effect.
				_abilityInvocationCount ++;
			}
			else if(abilityViewList[idx].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_START_DASH)
			{
				// 発動条件を満たしているか
				if(_horseNowSituation == (int)RaceHorse.HorseStepInformation.START_DASH)
				{
					// Range-limited abilities activate only during their own phase and mark the
					// frame as one that may start the effect.
					abilityViewList[idx].isInvocation = (int)RaceHorse.AbilityStateInformation.INVOCATION;
					_abilityInvocationCount ++;

					// 発動条件を満たしていたらアビリティ演出を開始するフラグを立てておく
					_isStartPerformance = true;
				}
			}
			else if(abilityViewList[idx].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_MIDDLE)
			{
				// 発動条件を満たしているか
				if(_horseNowSituation == (int)RaceHorse.HorseStepInformation.MIDDLE )
				{
					abilityViewList[idx].isInvocation = (int)RaceHorse.AbilityStateInformation.INVOCATION;
					_abilityInvocationCount ++;

					// 発動条件を満たしていたらアビリティ演出を開始するフラグを立てておく
					_isStartPerformance = true;
				}
			}
			else if(abilityViewList[idx].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_SPURT)
			{
				// 発動条件を満たしているか
				if(_horseNowSituation == (int)RaceHorse.HorseStepInformation.SPURT)
				{
					abilityViewList[idx].isInvocation = (int)RaceHorse.AbilityStateInformation.INVOCATION;
					_abilityInvocationCount ++;

					// 発動条件を満たしていたらアビリティ演出を開始するフラグを立てておく
					_isStartPerformance = true;
				}
			}
		}

		// アビリティの状況が変化したか
		if(_horseNowSituation != this.nowHorseSituation)
		{
			// Tracked for every horse; the effect starts only on the frame the situation changes,
			// never again while it stays the same.
			this.nowHorseSituation = _horseNowSituation;

			// プレイヤー馬か？
			if(this.isPlayer)
			{
				// Only the player's horse shows the effect, and only if a range-limited ability
				// matched in the new phase.
				if(_isStartPerformance)
				{
					// Example: a player horse entering the spurt with a spurt-range ability gets
					// the effect once, at that transition.
					startAbilityEffect();
				}
			}
		}
	}

	/// <summary>
	/// アビリティ発動時の演出を配置する（パーティクルの後処理を行わないので注意）
	/// </summary>
	private void startAbilityEffect()
	{
		// 既に存在していたら削除しておく
		if(this.abilityHorseEffectsObject)
		{
			// Clears any previous effect first so that only one effect object hangs under the
			// model.
			deleteAbilityEffect();
		}

		// パーティクルを馬の子どもにしてパーティクルを配置する
		this.abilityHorseEffectsObject = Instantiate(Resources.Load("prefabs/effects/ability/AbilityHorseEffects")) as GameObject;
		// Parented to the model so it follows lane slides and turns, and given the model's
		// position, rotation and scale.
		this.abilityHorseEffectsObject.transform.parent = this.model;
		this.abilityHorseEffectsObject.transform.position = this.model.position;
		this.abilityHorseEffectsObject.transform.rotation = this.model.rotation;
		this.abilityHorseEffectsObject.transform.localScale = this.model.localScale;
	}

	/// <summary>
	/// アビリティ発動時の演出の後処理を行う
	/// </summary>
	private void deleteAbilityEffect()
	{
		// 存在している場合は後処理を行う
		if(this.abilityHorseEffectsObject)
		{
			// Removal is done through the AutoObjectDestroy component on the effect prefab, so the
			// prefab must carry one.
			AutoObjectDestroy aod = this.abilityHorseEffectsObject.GetComponent("AutoObjectDestroy") as AutoObjectDestroy;
			aod.DeleteNow();
		}
	}

	/// <summary>
	/// ゴールまで残り約100mのラインを超えているか
	/// </summary>
	private void checkDistanceToGoal()
	{
		// A one-way latch that reset() does not clear.
		if(!this.passedLast100 && this.distanceTravelled > this.lengthToRun - 100f)
		{
			this.passedLast100 = true;
		}
	}

	/// <summary>
	/// Puts the horse back on the start line with start-of-race values; course or courseExtension
	/// and the slot offsets must already be set, since it reads them.
	/// </summary>
	public void reset()
	{
		this.maxSpeed = 0;
		this.distanceTravelled = 0;
		this.pointIndex = 0;
		this.speedIndex = 0;
		this.speedArrayListIndex = 0;
		this.tempSlowDownSpeed = -1;
		this.slot = this.horseNumber;
		this.currentSlot = this.horseNumber;
		this.rank = 0;
		this.didFinish = false;
		this.predictedTime = 0;
		this.currentRank = 0;
		this.hasExtraEffort = false;
		this.hasExtraEffortUI = false;
		this.isSpurting = false;
		this.speed = 0;

		this.angleDelta = 0;
		this.rotationOffset = 0;
		this.angleSign = 0;
		this.targetAngle = 0;

		this.handling = 20;
		this.movableTimer = 0;
		this.canMoveUp = true;
		this.canMoveDown = true;
		this.tailDidRun = false;
		this.didSetStart = false;
		this.didPassFinal4F = false;

		// The current stamina and spirit go back to their Base values, and both deceleration
		// counters go back to the full frame count.
		this.competitionStamina = this.competitionStaminaBase;
		this.competitionSpirit = this.competitionSpiritBase;
		this.extraEffortCounter = (int)(RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30);
		this.finishSpiritCounter = (int)(RaceUtility.SPURT_COMPETITION_DECELERATION_TIME * 30);
		// nowStamina starts from calcStamina; setNextSpeed then replaces it from the speed table.
		this.nowStamina = this.calcStamina;


		// 出走前位置にリセット
		// ロングコースの時は、リアルコースの最後の点に初期位置を置かないといけないので補正する。

		if(this.courseExtension != null)
		{
			// With an extension the start is its tailIndex point, which matches where move()
			// begins on its first frame.
			this.transformX = courseExtension[this.tailIndex, 0];
			this.transformZ = courseExtension[this.tailIndex, 1];
		}
		else
		{
			// Without an extension the start is the main course's entry point.
			this.transformX = this.course[this.courseEntryIndex, 0];
			this.transformZ = this.course[this.courseEntryIndex, 1];
		}

		if(this.useModel)
		{
			// Reapplies the yaw that was last set through initialRotation.
			initialRotation = startRot;
			this.self.transform.localPosition = new Vector3(this.transformX, 0, this.transformZ);
		}

		// Snaps straight into the horse's own lane, so slot, currentSlot and the lane offset all
		// match the horse number.
		this.jumpToSlot(this.horseNumber);
	}

	/// <summary>
	/// Copies the live race state into the replay snapshot; replayReset restores the same fields.
	/// </summary>
	public void replayAssign()
	{
		//transforms
		this.replayTransformX = this.transformX;
		this.replayTransformZ = this.transformZ;
		this.replayLocalTransformZ = this.localTransformZ;
		this.replayMaxSpeed = this.maxSpeed;
		this.replayDistanceTravelled = this.distanceTravelled;
		this.replayPointIndex = this.pointIndex;
		this.replaySpeedIndex = this.speedIndex;
		this.replayTempSlowDownSpeed = this.tempSlowDownSpeed;
		this.replaySlot = this.slot;
		this.replayCurrentSlot = this.currentSlot;
		this.replayRank = this.rank;
		this.replayDidFinish = this.didFinish;
		this.replayFinishRank = this.finishRank;
		this.replayCurrentRank = this.currentRank;
		this.replayHasExtraEffort = this.hasExtraEffort;
		this.replayHasExtraEffortUI = this.hasExtraEffortUI;
		this.replayIsSpurting = this.isSpurting;
		this.replaySpirit = this.spirit;
		this.replayLastSpurtDist = this.lastSpurtDist;
		this.replaylastSpurtDistRemainder = this.lastSpurtDistRemainder;
		this.replaySpeed = this.speed;

		this.replayAngleDelta = this.angleDelta;
		this.replayRotationOffset = this.rotationOffset;
		this.replayAngleSign = this.angleSign;
		this.replayTargetAngle = this.targetAngle;

		this.replayHandling = this.handling;
		this.replaySpeedArrayListIndex = this.speedArrayListIndex;
		this.replayMovableTimer = this.movableTimer;
		this.replayCanMoveUp = this.canMoveUp;
		this.replayCanMoveDown = this.canMoveDown;
		this.replayTailDidRun = this.tailDidRun;
		this.replayDidSetStart = this.didSetStart;
		this.replayCompetitionStamina = this.competitionStamina;
		this.replayCompetitionSpirit = this.competitionSpirit;
		this.replayExtraEffortCounter = this.extraEffortCounter;
		this.replayFinishSpiritCounter = this.finishSpiritCounter;
		this.replayMiddleConsumptionStamina = this.middleConsumptionStamina;
		this.replayNowStamina = this.nowStamina;
	}

	/// <summary>
	/// Restores the state saved by replayAssign and, with a model, puts it back in position and
	/// faces it along the current course segment.
	/// </summary>
	public void replayReset()
	{
		//transforms
		this.transformX = this.replayTransformX;
		this.transformZ = this.replayTransformZ;
		this.localTransformZ = this.replayLocalTransformZ;
		this.maxSpeed = this.replayMaxSpeed;
		this.distanceTravelled = this.replayDistanceTravelled;
		this.pointIndex = this.replayPointIndex;
		this.speedIndex = this.replaySpeedIndex;
		this.tempSlowDownSpeed = this.replayTempSlowDownSpeed;
		this.slot = this.replaySlot;
		this.currentSlot = this.replayCurrentSlot;
		this.rank = this.replayRank;
		this.didFinish = this.replayDidFinish;
		this.finishRank = this.replayFinishRank;
		this.currentRank = this.replayCurrentRank;
		this.hasExtraEffort = this.replayHasExtraEffort;
		this.hasExtraEffortUI = this.replayHasExtraEffortUI;
		this.isSpurting = this.replayIsSpurting;
		this.spirit = this.replaySpirit;
		this.lastSpurtDist = this.replayLastSpurtDist;
		this.lastSpurtDistRemainder = this.replaylastSpurtDistRemainder;
		this.speed = this.replaySpeed;

		this.angleDelta = this.replayAngleDelta;
		this.rotationOffset = this.replayRotationOffset;
		this.angleSign = this.replayAngleSign;
		this.targetAngle = this.replayTargetAngle;


		this.handling = this.replayHandling;
		this.speedArrayListIndex = this.replaySpeedArrayListIndex;
		this.movableTimer = this.replayMovableTimer;
		this.canMoveUp = this.replayCanMoveUp;
		this.canMoveDown = this.replayCanMoveDown;
		this.tailDidRun = this.replayTailDidRun;
		this.didSetStart = this.replayDidSetStart;
		this.competitionStamina = this.replayCompetitionStamina;
		this.competitionSpirit = this.replayCompetitionSpirit;
		this.extraEffortCounter = this.replayExtraEffortCounter;
		this.finishSpiritCounter = this.replayFinishSpiritCounter;
		this.middleConsumptionStamina = this.replayMiddleConsumptionStamina;
		this.nowStamina = this.replayNowStamina;

		
		// Without a model only the numbers change; getNextRotation is also skipped.
		if(this.useModel)
		{
			if(this.model != null)
				this.model.transform.localPosition = new Vector3(0, 0, this.localTransformZ);
			self.transform.localPosition = new Vector3(this.transformX, 0, this.transformZ);
			
			// Faces the horse along the segment from pointIndex to the next point.
			this.getNextRotation();
		}
		
	}

	/// <summary>
	/// Same as replayAssign but into the skip snapshot, and also records the number and the
	/// seconds/milliseconds passed in, exposed through the skip properties.
	/// </summary>
	public void skipAssign(int number, int milliseconds, int seconds)
	{
		this.skipTransformX = this.transformX;
		this.skipTransformZ = this.transformZ;
		this.skipLocalTransformZ = this.localTransformZ;
		this.skipMaxSpeed = this.maxSpeed;
		this.skipDistanceTravelled = this.distanceTravelled;
		this.skipPointIndex = this.pointIndex;
		this.skipSpeedIndex = this.speedIndex;
		this.skipTempSlowDownSpeed = this.tempSlowDownSpeed;
		this.skipSlot = this.slot;
		this.skipCurrentSlot = this.currentSlot;
		this.skipRank = this.rank;
		this.skipDidFinish = this.didFinish;
		this.skipFinishRank = this.finishRank;
		this.skipCurrentRank = this.currentRank;
		this.skipHasExtraEffort = this.hasExtraEffort;
		this.skipHasExtraEffortUI = this.hasExtraEffortUI;
		this.skipIsSpurting = this.isSpurting;
		this.skipSpirit = this.spirit;
		this.skipLastSpurtDist = this.lastSpurtDist;
		this.skiplastSpurtDistRemainder = this.lastSpurtDistRemainder;
		this.skipSpeed = this.speed;
		
		this.skipAngleDelta = this.angleDelta;
		this.skipRotationOffset = this.rotationOffset;
		this.skipAngleSign = this.angleSign;
		this.skipTargetAngle = this.targetAngle;
		
		this.skipHandling = this.handling;
		this.skipSpeedArrayListIndex = this.speedArrayListIndex;
		this.skipMovableTimer = this.movableTimer;
		this.skipCanMoveUp = this.canMoveUp;
		this.skipCanMoveDown = this.canMoveDown;
		this.skipTailDidRun = this.tailDidRun;
		this.skipDidSetStart = this.didSetStart;
		this.skipCompetitionStamina = this.competitionStamina;
		this.skipCompetitionSpirit = this.competitionSpirit;
		this.skipExtraEffortCounter = this.extraEffortCounter;
		this.skipFinishSpiritCounter = this.finishSpiritCounter;
		
		// These three values are only stored here; skipReset leaves them unchanged.
		this.skipNumber = number;
		this.skipMilliseconds = milliseconds;
		this.skipSeconds = seconds;
		this.skipMiddleConsumptionStamina = this.middleConsumptionStamina;
		this.skipNowStamina = this.nowStamina;

	}

	/// <summary>
	/// Restores the state saved by skipAssign; it touches the same fields as replayReset.
	/// </summary>
	public void skipReset()
	{
		//transforms
		this.transformX = this.skipTransformX;
		this.transformZ = this.skipTransformZ;
		this.localTransformZ = this.skipLocalTransformZ;
		this.maxSpeed = this.skipMaxSpeed;
		this.distanceTravelled = this.skipDistanceTravelled;
		this.pointIndex = this.skipPointIndex;
		this.speedIndex = this.skipSpeedIndex;
		this.tempSlowDownSpeed = this.skipTempSlowDownSpeed;
		this.slot = this.skipSlot;
		this.currentSlot = this.skipCurrentSlot;
		this.rank = this.skipRank;
		this.didFinish = this.skipDidFinish;
		this.finishRank = this.skipFinishRank;
		this.currentRank = this.skipCurrentRank;
		this.hasExtraEffort = this.skipHasExtraEffort;
		this.hasExtraEffortUI = this.skipHasExtraEffortUI;
		this.isSpurting = this.skipIsSpurting;
		this.spirit = this.skipSpirit;
		this.lastSpurtDist = this.skipLastSpurtDist;
		this.lastSpurtDistRemainder = this.skiplastSpurtDistRemainder;
		this.speed = this.skipSpeed;
		
		this.angleDelta = this.skipAngleDelta;
		this.rotationOffset = this.skipRotationOffset;
		this.angleSign = this.skipAngleSign;
		this.targetAngle = this.skipTargetAngle;


		this.handling = this.skipHandling;
		this.speedArrayListIndex = this.skipSpeedArrayListIndex;
		this.movableTimer = this.skipMovableTimer;
		this.canMoveUp = this.skipCanMoveUp;
		this.canMoveDown = this.skipCanMoveDown;
		this.tailDidRun = this.skipTailDidRun;
		this.didSetStart = this.skipDidSetStart;
		this.competitionStamina = this.skipCompetitionStamina;
		this.competitionSpirit = this.skipCompetitionSpirit;
		this.extraEffortCounter = this.skipExtraEffortCounter;
		this.finishSpiritCounter = this.skipFinishSpiritCounter;
		this.middleConsumptionStamina = this.skipMiddleConsumptionStamina;
		this.nowStamina = this.skipNowStamina;


		if(this.useModel)
		{
			if(this.model != null)
				this.model.transform.localPosition = new Vector3(0, 0, this.localTransformZ);
			self.transform.localPosition = new Vector3(this.transformX, 0, this.transformZ);



			// The restored heading comes from the course points rather than from a saved yaw.
			this.getNextRotation();

				
		}
		
	}

	/// <summary>
	/// Called once per step; an entry takes effect when its index equals the number of earlier
	/// calls. Entries at indices 0, 30 and 90 take effect on calls 1, 31 and 91.
	/// </summary>
	public void setNextSpeed(float speedSetting)
	{
		// No entries, or all entries used, leaves maxSpeed as it is and also stops speedIndex
		// advancing.
		if(speeds.Count <= 0) return;
		if(speeds.Count <= speedArrayListIndex)
		{
			return;
		}


		SpeedArrayStruct saT = (SpeedArrayStruct)speeds[speedArrayListIndex];

		// An entry with a zero speed and a nonzero index freezes both indices here, so later
		// entries are never reached.
		if(saT.index != 0 && saT.speed == 0) return;

		if(saT.index == this.speedIndex)
		{
			// speedSetting scales the table speed; stamina is taken from the entry as is.
			this.maxSpeed = saT.speed * speedSetting;
			this.nowStamina = saT.stamina;
			speedArrayListIndex++;

			// Spurting starts when the new maxSpeed beats middle speed at four-decimal precision
			// and the horse is past lastSpurtDist; nothing here turns it off.
			if(Mathf.Round(this.maxSpeed * 10000) > Mathf.Round(this.middleSpeed * speedSetting * 10000)
			   && this.distanceTravelled >= this.lastSpurtDist)
			{
				this.isSpurting = true;
			}

		}

		// Advances on every call, whether or not an entry was consumed.
		this.speedIndex++;
	}

	/// <summary>
	/// Moves instantly to a lane without sliding and sets slot but not currentSlot; index must be
	/// 0..11 for the slots array.
	/// </summary>
	public void jumpToSlot(int index)
	{
		this.slot = index;
		if(this.model != null)
			this.model.transform.localPosition = new Vector3(0, 0, slots[index]);
		this.localTransformZ = slots[index];
	}

	public void disableAnimationEvent(bool i_flag)
	{
		// This local variable hides the horseAnimation property, so the component is found afresh
		// among the children.
		RaceHorseAnimation horseAnimation = base.transform.GetComponentInChildren<RaceHorseAnimation>();
		
		if(horseAnimation != null)
		{
			horseAnimation.disableAnimationEvent = i_flag;
		}
		
	}
	/// <summary>
	/// Sets the yaw from the course direction at pointIndex, using the main course and wrapping to
	/// its first point after the last one.
	/// </summary>
	private void getNextRotation()
	{
		float xDist = 0;
		float yDist = 0;
		
		// The vector is built from the next point back to the current one, which is why 180 is
		// added below.
		if(this.pointIndex + 1 < VectorCourse.CalculateCoursePointCount(this.course))
		{
			xDist = (float)this.course[this.pointIndex, 0] - this.course[this.pointIndex + 1, 0];
			yDist = (float)this.course[this.pointIndex, 1] - this.course[this.pointIndex + 1, 1];
		}
		else
		{
			xDist = (float)this.course[this.pointIndex, 0] - this.course[0, 0];
			yDist = (float)this.course[this.pointIndex, 1] - this.course[0, 1];
		}
		
		float angle = Mathf.Atan2(yDist, xDist);
		
		// Example: a direction of 90 degrees becomes 270, loses 360 to -90, and the yaw is set to
		// 90. Euler yaw repeats every 360, so these shifts change only the number, not the facing.
		float nextTargetAngle = angle / 3.1415926535897932384626433832795f * 180 + 180;

		if(nextTargetAngle > 180)
			nextTargetAngle -= 360;
		else if(nextTargetAngle < 180)
			nextTargetAngle += 360;
		
		base.gameObject.transform.eulerAngles = new Vector3(0, -nextTargetAngle, 0);
	}

	/// <summary>
	/// 保存用のゴールタイムを取得する
	/// </summary>
	public float gerSaveTypeFinishTime()
	{
		// Returns finishTime unchanged.
		return this.finishTime;
	}

	/// <summary>
	/// スパート状態の結果一覧を取得する
	/// </summary>
	public List<PhysicalState> GetPhysicalStateResult()
	{
		// Stamina and spirit states can both appear, followed by at most one spurt tier while
		// spurting.
		List<PhysicalState> result = new List<PhysicalState>();

		if(this.isStaminaEmpty)
			result.Add(PhysicalState.StaminaEmpty);

		if(!this.hasCompetitionSpirit)
			result.Add(PhysicalState.SpiritEmpty);

		// The tier is chosen from superSpurtSpeedRate: at or above the bonus maximum it is
		// SuperSpurtMax, above 1 it is SuperSpurt, and otherwise Spurt, so a rate of exactly 1
		// gives plain Spurt.
		if(this.isSpurting)
		{
			if(this.isSuperSpurtMaxRange)
				result.Add(PhysicalState.SuperSpurtMax);
			else if(this.isSuperSpurtRange)
				result.Add(PhysicalState.SuperSpurt);
			else
				result.Add(PhysicalState.Spurt);
		}

		return result;
	}

	#region property

	//getters and setters
	public float transformX
	{
		get{ return this._transformX; }
		set{ this._transformX = value; }
	}

	/// <summary>
	/// Written by move() from the slope calculator; move() also sets the model's Y from it.
	/// </summary>
	public float transformY 
	{
		get { return this._transformY; }
		set { this._transformY = value; } // no use model yet
	}

	public float transformZ
	{
		get{ return this._transformZ; }
		set{ this._transformZ = value; }
	}
	
	/// <summary>
	/// Must be assigned before setNextSpeed runs.
	/// </summary>
	public ArrayList speeds
	{
		get{ return this._speeds; }
		set{ this._speeds = value; }
	}
	
	/// <summary>
	/// Points are rows of [x, z]; move() and reset() use columns 0 and 1.
	/// </summary>
	public float[,] course
	{
		get{ return this._course; }
		set{ this._course = value; }
	}
	
	/// <summary>
	/// Null means there is no lead-in; move(), reset() and the starting point all branch on it.
	/// </summary>
	public float[,] courseExtension
	{
		get{ return this._courseExtension; }
		set{ this._courseExtension = value; }
	}
	
	/// <summary>
	/// Row of course where the horse joins the main course.
	/// </summary>
	public uint courseEntryIndex
	{
		get{ return this._courseEntryIndex; }
		set{ this._courseEntryIndex = value; }
	}
	
	public int slot
	{
		get{ return this._slot; }
		set{ this._slot = value; }
	}
	
	public float speed
	{
		get{ return this._speed; }
		set{ this._speed = value; }
	}
	
	public float maxSpeed
	{
		get{ return this._maxSpeed; }
		set{ this._maxSpeed = value; }
	}
	
	public uint pointIndex
	{
		get{ return this._pointIndex; }
		set{ this._pointIndex = value; }
	}
	
	public uint tailIndex
	{
		get{ return this._tailIndex; }
		set{ this._tailIndex = value; }
	}

	/// <summary>
	/// -1 disables the override cap in move(); reset() restores -1.
	/// </summary>
	public float tempSlowDownSpeed
	{
		get { return this._tempSlowDownSpeed; }
		set { this._tempSlowDownSpeed = value; }
	}

	public int rank
	{
		get{ return this._rank; }
		set{ this._rank = value; }
	}
	public int horseNumber
	{
		get{ return this._horseNumber; }
		set{ this._horseNumber = value; }
	}

	public string horseName
	{
		get{ return this._horseName; }
		set{ this._horseName = value; }
	}

	public int horseFavorite
	{
		get{ return this._horseFavorite; }
		set{ this._horseFavorite = value; }
	}
	
	public bool didFinish
	{
		get{ return this._didFinish; }
		set{ this._didFinish = value; }
	}
	
	public float predictedTime
	{
		get{ return this._predictedTime; }
		set{ this._predictedTime = value; }
	}

	/// <summary>
	/// Setting this rebuilds all twelve lane offsets from slotSpacing, so slotSpacing must be set
	/// first for the spacing to apply.
	/// </summary>
	public bool inverse
	{
		get{ return this._inverse; }
		set
		{
			this._inverse = value;
			
			if(!value)
			{
				// Non-inverse lanes go 0, -s, -2s and so on; with spacing 1.5, lane 3 sits at
				// -4.5, while inverse mode uses the positive values.
				for (int i = 0; i < 12; i++)
					this.slots[i] = -i * slotSpacing;
			}
			else
			{
				for (int i = 0; i < 12; i++)
					this.slots[i] = i * slotSpacing;
			}
		}
	}
	
	public int currentSlot
	{
		get{ return this._currentSlot; }
		set{ this._currentSlot = value; }
	}

	public float lengthToRun
	{
		get{ return this._lengthToRun; }
		set{ this._lengthToRun = value; }
	}
	
	public float finishTime
	{
		get{ return this._finishTime; }
		set{ this._finishTime = value; }
	}
	
	public int finishRank
	{
		get{ return this._finishRank; }
		set{ this._finishRank = value; }
	}
	
	public int currentRank
	{
		get{ return this._currentRank;}
		set{ this._currentRank = value; }
	}

	public float distanceTravelled
	{
		get { return this._distanceTravelled; }
		set { this._distanceTravelled = value; }
	}

	/// <summary>
	/// Write-only; reset() reapplies the stored value.
	/// </summary>
	public float initialRotation
	{
		set 
		{ 
			self.transform.eulerAngles = new Vector3(0, value, 0);
			this.startRot = value;
		}
	}
    public bool isVC
    {
        get{return this._isVC;}
        set{this._isVC = value;}
    }

	public bool isTraining
	{
		get{return this._isTraining;}
		set{this._isTraining = value;}
	}

	/// <summary>
	/// Read only when inverse is assigned; changing it later does not move the existing lanes.
	/// </summary>
	public float slotSpacing
	{
		get{return this._slotSpacing;}
		set{this._slotSpacing = value;}
	}
	public bool autoRotateToPoint
	{
		get{return this._autoRotateToPoint;}
		set{this._autoRotateToPoint = value;}
	}


	public int popularityRank
	{
		set{this._popularityRank = value;}
		get{return this._popularityRank;}
	}


	public float winOdds
	{
		set{this._winOdds = value;}
		get{return this._winOdds;}
	}

	public int winCombo
	{
		set{this._winCombo = value;}
		get{return this._winCombo;}
	}

	/// <summary>
	/// False lets the race run purely in numbers, skipping all transform, animation and effect
	/// work.
	/// </summary>
	public bool useModel
	{
		get{return this._useModel;}
		set{this._useModel = value;}
	}


	public float timeAt3F
	{
		set{ this._timeAt3F = value; }
		get{ return this._timeAt3F; }
	}
	public float timeAt4F
	{
		set{ this._timeAt4F = value; }
		get{ return this._timeAt4F; }
	}
	public float debugTimePass5F
	{
		set{ this._debugTimePass5F = value; }
		get{ return this._debugTimePass5F; }
	}
	public bool didPassFinal4F
	{
		set{ this._didPassFinal4F = value; }
		get{ return this._didPassFinal4F; }
	}
	public bool didPassFinal3F
	{
		set{ this._didPassFinal3F = value; }
		get{ return this._didPassFinal3F; }
	}

	public int raceCommentGateTime
	{
		get{return this._raceCommentGateTime;}
		set{this._raceCommentGateTime = value;}
	}

	public int raceCommentNumber
	{
		get{return this._raceCommentNumber;}
		set{this._raceCommentNumber = value;}
	}

	public bool debugDidPass5F
	{
		get{return this._debugDidPass5F;}
		set{this._debugDidPass5F = value;}
	}

	public float kakariSpeed
	{
		set{ this._kakariSpeed = value; }
		get{ return this._kakariSpeed; }
	}
	public float middleSpeed
	{
		set{ this._middleSpeed = value; }
		get{ return this._middleSpeed; }
	}
	public float spirit
	{
		set{ this._spirit = value; }
		get{ return this._spirit; }
	}
	public int startWait
	{
		set{ this._startWait = value; }
		get{ return this._startWait; }
	}
	public bool hasExtraEffort
	{
		set{ this._hasExtraEffort = value; }
		get{ return this._hasExtraEffort; }
	}
	
	public bool hasExtraEffortUI
	{
		set{ this._hasExtraEffortUI = value; }
		get{ return this._hasExtraEffortUI; }
	}
	  
	public bool isSpurting
	{
		set{ this._isSpurting = value; }
		get{ return this._isSpurting; }
	}

	public float superSpurtSpeedRate
	{
		set{ this._superSpurtSpeedRate = value; }
		get{ return this._superSpurtSpeedRate; }
	}

	public float startDashTotalDist
	{
		set{ this._startDashTotalDist = value; }
		get{ return this._startDashTotalDist; }
	}

	public float lastSpurtDist
	{
		set{ this._lastSpurtDist = value; }
		get{ return this._lastSpurtDist; }
	}

	public float lastSpurtDistRemainder
	{
		set{ this._lastSpurtDistRemainder = value; }
		get{ return this._lastSpurtDistRemainder; }
	}
	
	public int excitement
	{
		set{ this._excitement = value; }
		get{ return this._excitement; }
	}

	public float injuryLength
	{
		set{ this._injuryLength = value; }
		get{ return this._injuryLength; }
	}

	public int kakariCount
	{
		set{ this._kakariCount = value; }
		get{ return this._kakariCount; }
	}
	public int debugGoodDistance
	{
		set{ this._debugGoodDistance = value; }
		get{ return this._debugGoodDistance; }
	}
	
	public float debugNowStamina
	{
		set{ this._debugNowStamina = value; }
		get{ return this._debugNowStamina; }
	}
	
	public float debugMiddleSpurtLength
	{
		set{ this._debugMiddleSpurtLength = value; }
		get{ return this._debugMiddleSpurtLength; }
	}
	
	public float debugStartDashMaxSpeed
	{
		set{ this._debugStartDashMaxSpeed = value; }
		get{ return this._debugStartDashMaxSpeed; }
	}

	public float debugSpurtMaxSpeed
	{
		set{ this._debugSpurtMaxSpeed = value; }
		get{ return this._debugSpurtMaxSpeed; }
	}

	public float debugMiddleMaxSpeed
	{
		set{ this._debugMiddleMaxSpeed = value; }
		get{ return this._debugMiddleMaxSpeed; }
	}

	public float debugSpurtLengthBase
	{
		set{ this._debugSpurtLengthBase = value; }
		get{ return this._debugSpurtLengthBase; }
	}

	public float debugSpurtLength
	{
		set{ this._debugSpurtLength = value; }
		get{ return this._debugSpurtLength; }
	}
	
	public float debugSeriaiSecond
	{
		set{ this._debugSeriaiSecond = value; }
		get{ return this._debugSeriaiSecond; }
	}

	public float debugNoStaminaLength
	{
		set{ this._debugNoStaminaLength = value; }
		get{ return this._debugNoStaminaLength; }
	}
	
	public GameObject self
	{
		set{ this._self = value; }
		get{ return this._self; }
	}
	public Transform model
	{
		set{ this._model = value; }
		get{ return this._model; }
	}

	public Transform modelHorse
	{
		set{ this._modelHorse = value; }
		get{ return this._modelHorse; }
	}


	public int runningStyle
	{
		set{ this._runningStyle = value; }
		get{ return this._runningStyle; }
	}
	
	#region skip
	public int skipNumber
	{
		set{ this._skipNumber = value; }
		get{ return this._skipNumber; }
	}
	public int skipMilliseconds
	{
		set{ this._skipMilliseconds = value; }
		get{ return this._skipMilliseconds; }
	}
	public int skipSeconds
	{
		set{ this._skipSeconds = value; }
		get{ return this._skipSeconds; }
	}
	#endregion

	public RaceHorseAnimation horseAnimation
	{
		set{ this._horseAnimation = value; }
		get{ return this._horseAnimation; }
	}
	/// <summary>
	/// Setting true adds RaceHorseDiamond if it is missing; setting false does not remove it.
	/// </summary>
	public bool isPlayer
	{
		set
		{ 
			this._isPlayer = value; 
			if(value)
			{
				if(base.gameObject.GetComponent<RaceHorseDiamond>() == null)
				{
					base.gameObject.AddComponent<RaceHorseDiamond>();
				}
			}
		}
		get{ return this._isPlayer; }
	}

	public int fastBurnRanking
	{
		set{ this._fastBurnRanking = value; }
		get{ return this._fastBurnRanking; }
	}

	/// <summary>
	/// Assigning the base also resets the current competition stamina to it.
	/// </summary>
	public float competitionStaminaBase
	{
		set
		{ 
			this._competitionStaminaBase = value; 
			this._competitionStamina = value; 
		}
		get{ return this._competitionStaminaBase; }
	}

	public float competitionStamina
	{
		set{ this._competitionStamina = value; }
		get{ return this._competitionStamina; }
	}

	/// <summary>
	/// Assigning the base also resets the current competition spirit to it.
	/// </summary>
	public float competitionSpiritBase
	{
		set
		{ 
			this._competitionSpiritBase = value; 
			this._competitionSpirit = value; 
		}
		get{ return this._competitionSpiritBase; }
	}

	public float competitionSpirit
	{
		set{ this._competitionSpirit = value; }
		get{ return this._competitionSpirit; }
	}

	public float reducationCompetitionSpirit
	{
		set{ this._reducationCompetitionSpirit = value; }
		get{ return this._reducationCompetitionSpirit; }
	}

	public float middleConsumptionStamina
	{
		set{ this._middleConsumptionStamina = value; }
		get{ return this._middleConsumptionStamina; }
	}

	public float spurtMaxSpeed
	{
		set{ this._spurtMaxSpeed = value; }
		get{ return this._spurtMaxSpeed; }
	}

	public float nowStamina
	{
		set{ this._nowStamina = value; }
		get{ return this._nowStamina; }
	}

	public float calcStamina
	{
		set{ this._calcStamina = value; }
		get{ return this._calcStamina; }
	}

	/// <summary>
	/// Any value other than None adds RaceHorseDiamond if it is missing; it is never removed here.
	/// </summary>
	public int pointerType
	{
		set
		{
			this._pointerType = value;

			if(this._pointerType != (int)GameGlobalParameter.PointerType.None)
			{
				if(base.gameObject.GetComponent<RaceHorseDiamond>() == null)
				{
					base.gameObject.AddComponent<RaceHorseDiamond>();
				}
			}
		}
		get{ return this._pointerType; }
	}

	public int abilityInvocationCount
	{
		set{this._abilityInvocationCount = value;}
		get{return this._abilityInvocationCount;}
	}

	/// <summary>
	/// このフレームでのゴール判定を行ったかを取得する
	/// </summary>
	public bool isGoal()
	{
		// ゴールから目標距離を走っていたらtrue
		return this.distanceTravelled >= this.lengthToRun;
	}

	/// <summary>
	/// 競り合い状態（キーコマンド判定を行っているか）
	/// </summary>
	public bool isCompetition
	{
		// True only while extra effort is set and spirit is not yet negative; move() uses it to
		// add spirit to the spurt speed.
		get{ return _hasExtraEffort && _competitionSpirit >= 0; }
	}
	
	/// <summary>
	/// （UI向け）競り合い状態（キーコマンド判定を行っているか）
	/// </summary>
	public bool isCompetitionUI
	{
		// The same test driven by the UI flag, so the display can differ from the simulation.
		get{ return _hasExtraEffortUI && _competitionSpirit >= 0; }
	}
	
	/// <summary>
	/// スタミナが残っているかを取得する
	/// </summary>
	public bool hasNowStamina
	{
		get{ return _nowStamina > 0; }
	}
	
	/// <summary>
	/// 追い上げスタミナ（差し判定とか、競り合い実行権みたいなイメージ）が残っているかを取得する
	/// </summary>
	public bool hasCompetitionStamina
	{
		// Exactly 0 still counts as remaining; only a negative value ends it.
		get{ return _competitionStamina >= 0; }
	}

	/// <summary>
	/// スパートの気力が残っているかを取得する
	/// </summary>
	public bool hasCompetitionSpirit
	{
		get{ return _competitionSpirit >= 0; }
	}

	/// <summary>
	/// 息が切れている状態（これに伴い後方から 選手 の順位が変化することがある）
	/// </summary>
	public bool isStaminaEmpty
	{
		// Empty when nowStamina is 0 or below, or when a spurting horse's competition stamina has
		// gone negative.
		get { return !this.hasNowStamina || (this.isSpurting && !this.hasCompetitionStamina); }
	}
	
	/// <summary>
	/// スーパースパートの速度級かを取得する
	/// </summary>
	public bool isSuperSpurtRange
	{
		// Strictly between 1 and the maximum bonus rate; both ends are excluded.
		get{ return 1.0f < this.superSpurtSpeedRate && this.superSpurtSpeedRate < RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE; }
	}
	
	/// <summary>
	/// スーパースパートの速度級（ハイドローム）で最大値かを取得する
	/// </summary>
	public bool isSuperSpurtMaxRange
	{
		// Inclusive at the maximum, so the two ranges never overlap.
		get{ return RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE <= this.superSpurtSpeedRate; }
	}
	#endregion

	/// <summary>
	/// スパート状態の状態
	/// </summary>
	public enum PhysicalState : int
	{
		/// <summary>
		/// スタミナ切れ
		/// </summary>
		StaminaEmpty = 1,
		
		/// <summary>
		/// 気力切れ
		/// </summary>
		SpiritEmpty,

		/// <summary>
		/// スーパースパート最大値
		/// </summary>
		SuperSpurtMax,

		/// <summary>
		/// スーパースパート
		/// </summary>
		SuperSpurt,

		/// <summary>
		/// スパート
		/// </summary>
		Spurt,
	}


	/// <summary>
	/// アビリティ発動見せ部の情報
	/// </summary>
	public class AbilityViewInfo
	{
		/// <summary>
		/// 発動フラグ（実はint型の理由はジャストサイズの現場発注で使いまわしてるから）
		/// </summary>
		public int isInvocation = (int)RaceHorse.AbilityStateInformation.NO_INVOCATION;
		
		/// <summary>
		/// 完全星駆けないページとキラキラカードの紐づけに使うハッシュ
		/// </summary>
		public int abilityHashId = 0;
		
		/// <summary>
		/// 効果範囲
		/// </summary>
		public int effectRange = RaceUtility.ABILITY_EFFECT_RANGE_NONE;
		
		/// <summary>
		/// 効果名
		/// </summary>
		public string abilityName = string.Empty;
		
		/// <summary>
		/// カットイン演出終了フラグ
		/// </summary>
		public int cutinFinishFlag = 0;
		
		/// <summary>
		/// カットイン演出情報
		/// </summary>
		public RaceAbility.CutinInformation cutinInformation = null;
	}
}
