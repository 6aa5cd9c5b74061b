/*
 * Runs a field of RaceHorse objects through one race and collects their results. setCourse stores
 * the course arrays and slope calculators, setHorses copies them into every horse and resets it,
 * and setSpeeds builds each horse's speed parameters, odds and popularity rank, so the three are
 * called in that order. move is then called once per step: it ranks the horses, moves them,
 * records split times, arms the skip and replay triggers, records finishers and advances the
 * clock. One-shot flags keep each trigger and result row from firing twice in a race; resetRace
 * clears the skip, replay, 5F and finish-count flags, and the other flags keep their values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>The RaceHorses class.</summary>
public class RaceHorses : RaceCollisions {
    #region Constants
    /// <summary>
    /// Distance before lengthToRun at which measureDistances arms the skip when skipTime is not
    /// positive; for lengthToRun 1600 that is at 1500.
    /// </summary>
    public const int   SKIP_DIST   = 100;
    /// <summary>
    /// Distance before lengthToRun at which measureDistances arms the replay dispatch.
    /// </summary>
    public const int   REPLAY_DIST = 5;
    #endregion


    #region Events
    /// <summary>The event handler.</summary>
    public delegate void EventHandler();

    /// <summary>The end event.</summary>
    public event RaceHorses.EventHandler RACE_FINISHED_EVENT;

    /// <summary>The skip event.</summary>
    public event RaceHorses.EventHandler NEXT_FRAME_AFTER_SKIP_EVENT;
    #endregion


    #region Public Fields
    /// <summary>
    /// Set by checkShouldPlaySlowMotionReplay when the winner and another horse finish within 0.02
    /// of each other; once true, that check returns at once.
    /// </summary>
    public bool playSlowMotion;
    public bool playerInSlowMotion;
    public RaceHorse playerRaceHorse;
    /// <summary>
    /// Read and cleared by getLeadingHorse, which then raises NEXT_FRAME_AFTER_SKIP_EVENT.
    /// </summary>
    public bool checkSkipNextFrame;
    public bool didSkip;
    #endregion


    #region Private Fields
    private float[,] _course;
    private float[,] _courseExtension;
    private uint _courseEntryIndex;
    private uint _tailEntryIndex;
    /// <summary>
    /// Values of zero or less make measureDistances arm the skip by distance rather than by elapsed
    /// seconds.
    /// </summary>
    private int _skipTime = -1;
    private bool _detectCollisions = true;
    private bool _areRacing;
    /// <summary>
    /// Filled in finishing order by move: slot n holds the horseNumber of the (n+1)th horse
    /// recorded as finished.
    /// </summary>
    private int[] _resultRanking;
    private float[] _finishTime;
    private float[] _firstTime3F;
    private float[] _firstTime4F;
    private int[] _raceCommentNumber;
    private int[] _raceCommentGateTime;
    private string[] _racePhysicalState;
    private Vector3 _winningRunStartPosition;
    private Hashtable _timeAtFirst5F;
    private RaceHorse _winningHorse;

    /// <summary>
    /// Non-null only while setSpeeds runs; it is set to null once odds and ranks have been copied
    /// into the horses.
    /// </summary>
    public RaceSpeeds[] speeds;
    /// <summary>
    /// Becomes true once the winner is more than 1 past its lengthToRun, which closes the
    /// slow-motion comparison window.
    /// </summary>
    private bool passMeterAfterGoal;
    /// <summary>
    /// Keeps RACE_FINISHED_EVENT to one dispatch per race.
    /// </summary>
    private bool didDispatchEnd;
    private bool didFastDispatchEnd;
    /// <summary>
    /// Each pair works as trigger and latch: measureDistances sets the first flag, and move handles
    /// it once and sets the second.
    /// </summary>
    private bool didSetSkip;
    private bool didSetSkipCheck;
    private bool didSetReplay;
    private bool didSetReplayCheck;
    private bool didPass5f = false;
    private bool didSetWinningRunPos = false;
    /// <summary>
    /// Set by skip(); the next move call performs the skip reset and clears it.
    /// </summary>
    private bool skipFlag;
    /// <summary>
    /// Next free slot in the result arrays; move increments it after each finisher is recorded.
    /// </summary>
    private int didFinishCount;
    private bool skipeResetFinished;
    #endregion


    #region Public Properties
    public bool areRacing {
        get {
            return this._areRacing;
        }
        set {
            this._areRacing = value;
        }
    }

    public float[,] course {
        get {
            return this._course;
        }
        set {
            this._course = value;
        }
    }

    public float[,] courseExtension {
        get {
            return this._courseExtension;
        }
        set {
            this._courseExtension = value;
        }
    }

    public VectorCourse.SlopeCalculator mainCourseSlopeCalculator { get; set; }

    public VectorCourse.SlopeCalculator extensionCourseSlopeCalculator { get; set; }

    public uint courseEntryIndex {
        get {
            return this._courseEntryIndex;
        }
        set {
            this._courseEntryIndex = value;
        }
    }

    public uint tailEntryIndex {
        get {
            return this._tailEntryIndex;
        }
        set {
            this._tailEntryIndex = value;
        }
    }

    /// <summary>
    /// The getter reads horse 0 only, while the setter writes the first HORSE_AMOUNT horses.
    /// </summary>
    public bool useModels {
        get {
            return this.horses[0].useModel;
        }
        set {
            for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
                this.horses[i].useModel = value;
            }
        }
    }

    public int[] resultRanking {
        get {
            return this._resultRanking;
        }
        set {
            this._resultRanking = value;
        }
    }

    public float[] finishTime {
        get {
            return this._finishTime;
        }
        set {
            this._finishTime = value;
        }
    }

    public float[] firstTime3F {
        get {
            return this._firstTime3F;
        }
        set {
            this._firstTime3F = value;
        }
    }

    public float[] firstTime4F {
        get {
            return this._firstTime4F;
        }
        set {
            this._firstTime4F = value;
        }
    }

    public int[] raceCommentGateTime {
        get {
            return this._raceCommentGateTime;
        }
        set {
            this._raceCommentGateTime = value;
        }
    }

    public int[] raceCommentNumber {
        get {
            return this._raceCommentNumber;
        }
        set {
            this._raceCommentNumber = value;
        }
    }

    public string[] racePhysicalState {
        get {
            return this._racePhysicalState;
        }
        set {
            this._racePhysicalState = value;
        }
    }

    public Vector3 winningRunStartPosition {
        get {
            return this._winningRunStartPosition;
        }
        set {
            this._winningRunStartPosition = value;
        }
    }

    public Hashtable timeAtFirst5F {
        get {
            return this._timeAtFirst5F;
        }
        set {
            this._timeAtFirst5F = value;
        }
    }

    public int skipTime {
        get {
            return this._skipTime;
        }
        set {
            this._skipTime = value;
        }
    }

    /// <summary>
    /// Turned off by replay so that replay movement does not run collision detection.
    /// </summary>
    public bool detectCollisions {
        get {
            return this._detectCollisions;
        }
        set {
            this._detectCollisions = value;
        }
    }

    public RaceHorse winningHorse {
        get {
            return this._winningHorse;
        }
        set {
            this._winningHorse = value;
        }
    }
    #endregion

    #region Public Variables
    public RaceTime time = new RaceTime();
    /// <summary>
    /// A value of -1 means no camera state was captured, and move then skips applyOnlineJumpCamera
    /// during the skip reset.
    /// </summary>
    public int sensorIndex = -1;
    public float sensorZoom = 1f;
    /// <summary>
    /// Holds camera zoom and timer values keyed by string, written by assignOnlineJumpCamera and
    /// read back by applyOnlineJumpCamera.
    /// </summary>
    public Hashtable sensorAssist = new Hashtable();
    #endregion


    #region Constructors
    /// <summary>
    /// Collects the RaceHorse components under the container and sizes every result array to that
    /// horse count.
    /// </summary>
    public RaceHorses(Transform i_horseContainer) {
        this.horses = UtilityFunction.findInChildren<RaceHorse>(i_horseContainer.gameObject, false).ToArray();
        this.resultRanking = new int[this.horses.Length];
        this.finishTime = new float[this.horses.Length];
        this.firstTime3F = new float[this.horses.Length];
        this.firstTime4F = new float[this.horses.Length];
        this.raceCommentNumber = new int[this.horses.Length];
        this.raceCommentGateTime = new int[this.horses.Length];
        this.racePhysicalState = new string[this.horses.Length];
    }
    #endregion

    #region Public Methods
    public void setCourse(float[,] i_course, uint i_tailIndex, uint i_startIndex, float[,] i_extension,
        int i_spread, VectorCourse.SlopeCalculator i_mainCourseSlopeCalculator, VectorCourse.SlopeCalculator i_extensionCourseSlopeCalculator) {
        this.courseExtension = i_extension;
        this.course = i_course;
        this.courseEntryIndex = i_startIndex;
        this.tailEntryIndex = i_tailIndex;
        this.spreadDistance = i_spread;
        this.mainCourseSlopeCalculator = i_mainCourseSlopeCalculator;
        this.extensionCourseSlopeCalculator = i_extensionCourseSlopeCalculator;
    }

    /// <summary>
    /// Reads the fields stored by setCourse, so setCourse has to run first; each horse also gets
    /// its array index as horseNumber.
    /// </summary>
    public void setHorses(int courseLength, float initialRotation, bool inverse, int groundType) {
        for (int i = 0; i < this.horses.Length; i++) {
            RaceHorse horse = this.horses[i];

            horse.inverse = inverse;
            horse.initialRotation = initialRotation;
            horse.lengthToRun = courseLength;
            horse.courseExtension = this.courseExtension;
            horse.course = this.course;
            horse.courseEntryIndex = this.courseEntryIndex;
            horse.tailIndex = this.tailEntryIndex;
            horse.horseNumber = i;
            horse.mainCourseSlopeCalculator = this.mainCourseSlopeCalculator;
            horse.extensionCourseSlopeCalculator = this.extensionCourseSlopeCalculator;

            horse.reset();

            horse.modelHorse.GetComponent<RaceHorseAnimation>().initialize("horseJockeyGatein");

            // 馬場種別（芝ダート）によるアニメーション差分
            RaceHorseAnimation anim = horse.GetComponentInChildren<RaceHorseAnimation>();
            anim.trackGroundType = groundType;
        }

        // Leader and loser start as the first and last array entries until move ranks the horses.
        this.leadingHorse = horses[0];
        this.losingHorse = horses[this.horses.Length - 1];
    }

    public void setSpeeds(OneRaceData data) {
        LoadCalcRaceBase loadCalcRaceBase = new LoadCalcRaceBase();
        // The calculation base is loaded by version before any RaceSpeeds is initialised.
        loadCalcRaceBase.getCalcRaceBaseXml(data.raceData.calcRaceBaseTextVersion);

        // The array is sized to HORSE_AMOUNT while the loop below runs to horses.Length;
        // horseDataList is indexed in the same order as horses.
        this.speeds = new RaceSpeeds[RaceUtility.HORSE_AMOUNT];

        for (int i = 0; i < this.horses.Length; i++) {
            if (this.horses[i] != null) {
                this.speeds[i] = new RaceSpeeds();
                this.speeds[i].initialize(i, data.raceData, (OneRaceHorseData)data.horseDataList[i]);
                this.horses[i].speeds = this.speeds[i].speedArrayList;
                this.horses[i].middleSpeed = this.speeds[i].middleMaxSpeed;
                this.horses[i].kakariSpeed = this.speeds[i].kakariMaxSpeed;
                this.horses[i].spirit = this.speeds[i].seriaiSpeed;
                this.horses[i].startDashTotalDist = this.speeds[i].startDashAccelLength + this.speeds[i].startDashMaxSpeedLength + this.speeds[i].startDashMiddleLength;
                this.horses[i].lastSpurtDistRemainder = this.speeds[i].spurtLength + this.speeds[i].middleSpurtLength;
                this.horses[i].lastSpurtDist = this.speeds[i].startDashAccelLength + this.speeds[i].startDashMaxSpeedLength + this.speeds[i].startDashMiddleLength + this.speeds[i].remainingMiddleLength;
                this.horses[i].startWait = this.speeds[i].startWait;
                this.horses[i].excitement = this.speeds[i].excitement;
                this.horses[i].injuryLength = this.speeds[i].injuryLength;
                this.horses[i].runningStyle = this.speeds[i].runningStyle;
                this.horses[i].winCombo = this.speeds[i].raceWinCombo;
                this.horses[i].competitionStaminaBase = this.speeds[i].competitionStamina;
                this.horses[i].competitionSpiritBase = this.speeds[i].spirit;
                // Only race_type 1 takes a spirit reduction, looked up by the race pace; every
                // other type uses zero.
                if (data.raceData.race_type == 1) {
                    this.horses[i].reducationCompetitionSpirit = RaceUtility.paceCompetitionSpiritReducation[data.raceData.racePace];
                }
                else {
                    this.horses[i].reducationCompetitionSpirit = 0f;
                }
                this.horses[i].middleConsumptionStamina = this.speeds[i].middleConsumptionStamina;
                this.horses[i].spurtMaxSpeed = this.speeds[i].spurtMaxSpeed;
                this.horses[i].kakariCount = this.speeds[i].kakariCount;
                this.horses[i].calcStamina = this.speeds[i].calcStamina;
                this.horses[i].superSpurtSpeedRate = this.speeds[i].superSpurtSpeedRate;
                this.horses[i].horseName = this.speeds[i].horseName;
                this.horses[i].horseNumber = this.speeds[i].horseNumber;
                this.horses[i].debugGoodDistance = this.speeds[i].goodDistance;
                this.horses[i].debugNowStamina = this.speeds[i].nowStamina;
                this.horses[i].debugMiddleSpurtLength = this.speeds[i].middleSpurtLength;
                this.horses[i].debugStartDashMaxSpeed = this.speeds[i].startDashMaxSpeed;
                this.horses[i].debugSpurtMaxSpeed = this.speeds[i].spurtMaxSpeed;
                this.horses[i].debugMiddleMaxSpeed = this.speeds[i].middleMaxSpeed;
                this.horses[i].debugSpurtLength = this.speeds[i].spurtLength;
                this.horses[i].debugSpurtLengthBase = this.speeds[i].spurtLengthBase;
                this.horses[i].debugNoStaminaLength = this.speeds[i].debugNoStaminaLength;
                this.horses[i].debugSeriaiSecond = this.speeds[i].debugSeriaiSecond;
                this.horses[i].raceCommentNumber = this.speeds[i].raceCommonNumber;
                this.horses[i].raceCommentGateTime = this.speeds[i].raceCommonGateTime;
            }
        }

        float[] winOdds = new float[this.horses.Length];
        int[] popularityRank = new int[this.horses.Length];
        // winOdds is passed by ref and calcOddsRank replaces it with a new array, so the values
        // are read back from that array.
        RaceHorses.calcOddsRank(ref this.speeds, ref winOdds, ref popularityRank, this.horses.Length);
        for (int j = 0; j < this.horses.Length; j++) {
            this.horses[j].winOdds = winOdds[j];
            this.horses[j].popularityRank = popularityRank[j];
        }

        this.speeds = null;
    }


    /// <summary>
    /// Returns the table's values sorted ascending; the keys are enumerated as int, so a non-int
    /// key throws, and the values have to be mutually comparable for Sort.
    /// </summary>
    public ArrayList SortHashtable(Hashtable inpHash, int max) {
        ArrayList arrayList = new ArrayList();

        foreach (int num in inpHash.Keys) {
            arrayList.Add(inpHash[num]);
        }

        arrayList.Sort();
        return arrayList;
    }

    /// <summary>
    /// Each pass is ordered by the current ranking, so the leader moves and is measured first.
    /// Finish results are written in a second pass, after the skip and replay dispatches.
    /// </summary>
    public void move(float timeMultiplier = 1f) {
        bool allHorsesFinished = true;
        this.ranking = this.determineRank();
        RaceHorse horse = null;

        for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
            if (this.horses[this.ranking[i]] != null) {
                horse = this.horses[this.ranking[i]];

                // 3D馬のゴール時ディスパッチ
                if (horse.useModel && horse.didFinish && !this.didDispatchEnd) {
                    Debug.Log("Winning horse was " + winningHorse.horseName);
                    if (this.RACE_FINISHED_EVENT != null) {
                        this.RACE_FINISHED_EVENT();
                    }
                    this.didDispatchEnd = true;
                }

                // 3D馬との衝突検知
                if (this.detectCollisions) {
                    this.detectCollisionRange(horse);
                }
                // 馬の移動
                horse.move(timeMultiplier);
                // 移動距離と、タイムを測定
                this.measureDistances(horse, i);
                // Speed targets are refreshed only on steps where milliseconds is an exact
                // multiple of 30: at 60 the update runs, at 45 it does not.
                if (this.time.milliseconds % 30f == 0f) {
                    // 馬の速度を更新
                    horse.setNextSpeed(timeMultiplier);
                }
            }
        }

        // スキップディスパッチ処理
        if (this.didSetSkip && !this.didSetSkipCheck) {
            this.didSetSkipCheck = true;

            // Only horses without a model are moved to the skip state, and only while the race is
            // running.
            for (int j = 0; j < RaceUtility.HORSE_AMOUNT; j++) {
                // 3D馬ではない軽量空間馬のスキップ状態フラグを立てる
                if (!this.horses[j].useModel && this.areRacing) {
                    this.horses[j].skipAssign(11, this.time.milliseconds, this.time.seconds);
                }
            }
        }

        // スキップ状態ディスパッチ処理
        if (this.skipFlag) {
            this.time.milliseconds = 0;
            // Each horse is reset from its stored skip state and the clock is taken from it, so
            // the last horse's skip time is what remains. The camera restore runs inside this
            // loop, once per horse.
            for (int j = 0; j < RaceUtility.HORSE_AMOUNT; j++) {
                this.horses[j].skipReset();
                if (this.sensorIndex != -1) {
                    this.applyOnlineJumpCamera();
                }
                this.time.milliseconds = this.horses[j].skipMilliseconds;
                this.time.seconds = this.horses[j].skipSeconds;
            }
            this.skipFlag = false;
            // Rank, leader and loser are recomputed because the skip moved every horse.
            this.ranking = this.determineRank();
            this.leadingHorse = this.horses[this.ranking[0]];
            this.losingHorse = this.horses[this.ranking[RaceUtility.HORSE_AMOUNT - 1]];
            this.skipeResetFinished = true;
        }

        // リプレイ状態ディスパッチ処理
        if (this.didSetReplay && !this.didSetReplayCheck) {
            this.didSetReplayCheck = true;

            for (int j = 0; j < RaceUtility.HORSE_AMOUNT; j++) {
                this.horses[j].replayAssign();
            }
        }
        // Second pass over non-model horses; the highest-ranked horse seen finished becomes
        // winningHorse, once per race.
        for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
            horse = this.horses[this.ranking[i]];

            if (!horse.useModel) {
                if (horse.didFinish && !this.didFastDispatchEnd) {
                    winningHorse = horse;
                    this.didFastDispatchEnd = true;
                }

                // 軽量空間馬のゴールが全て完了した場合
                // レースシーンの馬移動フラグを折る
                if (!horse.didFinish) {
                    allHorsesFinished = false;
                }
                // A finished horse with finishTime still zero has no result row yet; rows are
                // filled at didFinishCount, so horses finishing in the same step are recorded in
                // rank order.
                if(horse.didFinish && horse.finishTime == 0f) {
                    time.setTimeFinish(horse);
                    this.resultRanking[didFinishCount] = horse.horseNumber;
                    this.finishTime[didFinishCount] = horse.finishTime;
                    this.firstTime4F[didFinishCount] = horse.timeAt4F;
                    this.firstTime3F[didFinishCount] = horse.timeAt3F;
                    this.raceCommentNumber[didFinishCount] = horse.raceCommentNumber;
                    this.raceCommentGateTime[didFinishCount] = horse.raceCommentGateTime;
                    // Physical states are stored as their integer codes joined by commas, for
                    // example two states 0 and 2 give "0,2".
                    this.racePhysicalState[didFinishCount] = string.Join(",", horse.GetPhysicalStateResult().ConvertAll<string>(new Converter<RaceHorse.PhysicalState, string>(x => ((int)x).ToString())).ToArray());
                    didFinishCount++;
                }

                checkShouldPlaySlowMotionReplay();
            }
        }

        // 完全にゴールしたとき、レースシーンの馬移動フラグを折る
        if (allHorsesFinished && !this.useModels) {
            this.areRacing = false;
        }

        // The clock advances after all movement and recording, so values recorded in this step use
        // the time from before the update.
        this.time.updateRaceTime();
    }

    /// <summary>
    /// The comparison runs only after a winner exists and until the winner passes 1 beyond
    /// lengthToRun. On the step that crosses the mark, the comparison still runs before later calls
    /// return early.
    /// </summary>
    void checkShouldPlaySlowMotionReplay() {

        if (this.playSlowMotion) {
            return;
        }

        if (this.winningHorse == null) {
            return;
        }

        if (this.winningHorse != null && this.passMeterAfterGoal) {
            return;
        }

        if (this.winningHorse != null && !this.passMeterAfterGoal && this.winningHorse.distanceTravelled > this.winningHorse.lengthToRun + 1f) {
            this.passMeterAfterGoal = true;
        }

        // 勝ち馬と、タイム取得完了で　誤差0.02秒以内だったらスロー再生流すフラグ
        for (int i = 0; i < this.horses.Length; i++) {
            // 自分との当たりは判定しない
            if (this.winningHorse != this.horses[i]) {
                // 自分のタイム取得が完了していて
                if (this.winningHorse.finishTime != 0 &&
                    this.horses[i].finishTime != 0 &&
                    Math.Abs(this.winningHorse.finishTime - this.horses[i].finishTime) <= 0.02f) {
                    Debug.LogWarning(Math.Abs(this.winningHorse.distanceTravelled - this.horses[i].distanceTravelled));
                    // Example: winner 120.50 and another horse 120.52 differ by 0.02, which
                    // triggers slow motion; unrecorded zero times are excluded.
                    this.playSlowMotion = true;

                    Debug.Log("Play slow mo!");

                    // Player slow motion is flagged when the player's horse is either the winner
                    // or the close rival.
                    if (this.winningHorse == this.playerRaceHorse ||
                        this.horses[i] == this.playerRaceHorse) {
                        this.playerInSlowMotion = true;
                        Debug.Log("Player in slow mo!");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only non-model horses are measured, and only while the race is running; the distance checks
    /// go against each horse's own lengthToRun.
    /// </summary>
    void measureDistances(RaceHorse h, int iNum) {
        if (h.useModel == false && this.areRacing == true) {
            // The first horse past 1000 stores a snapshot of the FPS, seconds and milliseconds
            // once per race.
            if (!this.didPass5f && h.distanceTravelled >= 1000f) {
                this.didPass5f = true;

                this.timeAtFirst5F = new Hashtable();
                this.timeAtFirst5F["fps"] = this.time.FPS;
                this.timeAtFirst5F["seconds"] = this.time.seconds;
                this.timeAtFirst5F["milliseconds"] = this.time.milliseconds;
            }

            // The first horse within 100 of its finish fixes the winning-run start position; this
            // flag is not cleared by resetRace.
            if (!this.didSetWinningRunPos && h.distanceTravelled >= h.lengthToRun - 100f) {
                this.didSetWinningRunPos = true;
                this.winningRunStartPosition = new Vector3(h.transformX, h.transformY, h.transformZ);
            }

            // Each horse records its 4F split 800 before its finish and its 3F split 600 before
            // it, once each.
            if (!h.didPassFinal4F && h.distanceTravelled >= h.lengthToRun - 800f) {
                this.time.setTime4F(h);
                h.didPassFinal4F = true;
            }

            if (!h.didPassFinal3F && h.distanceTravelled >= h.lengthToRun - 600f) {
                this.time.setTime3F(h);
                h.didPassFinal3F = true;
            }
            // debug time
            if (!h.debugDidPass5F && h.distanceTravelled >= 1000f) {
                this.time.debugSetTimePass5F(h);
                h.debugDidPass5F = true;
            }

            // With a positive skipTime, the skip arms when the race seconds reach it and the
            // camera state is captured. Otherwise the first horse within SKIP_DIST of its finish
            // arms it.
            if (!this.didSetSkip) {
                if (0 < this.skipTime) {
                    // 指定時間
                    if (this.skipTime <= this.time.seconds) {
                        this.didSetSkip = true;
                        this.assignOnlineJumpCamera();
                    }
                } else {
                    // 視点距離
                    if (h.distanceTravelled >= (float)h.lengthToRun - SKIP_DIST) {
                        this.didSetSkip = true;
                    }
                }
            }

            // Arms the replay dispatch that move performs on its next pass.
            if (!this.didSetReplay && h.distanceTravelled >= (float)h.lengthToRun - REPLAY_DIST) {
                this.didSetReplay = true;
            }
        }
    }

    /// <summary>
    /// Only sets a flag; the skip itself happens on the next move call.
    /// </summary>
    public void skip() {
        this.skipFlag = true;
    }

    /// <summary>
    /// When the first two results share a finish time, the winner's horseModel child is shifted
    /// 0.24 sideways. resultRanking entries are used directly as indexes into horses.
    /// </summary>
    public void replay() {
        this.detectCollisions = false;
        for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
            this.horses[i].replayReset();
        }

        if (this.horses[this.resultRanking[0]].finishTime == this.horses[this.resultRanking[1]].finishTime) {
            this.horses[this.resultRanking[0]].transform.Find("horseModel").localPosition = new Vector3(0.24f, 0f, 0f);
        }
    }

    /// <summary>
    /// The clock reset runs once for each non-null horse.
    /// </summary>
    public void resetRace() {
        this.areRacing = false;
        for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
            if (this.horses[i] != null) {
                this.horses[i].reset();
                this.time.resetTime();
            }
        }
        this.didFinishCount = 0;
        this.didSetSkip = false;
        this.didSetSkipCheck = false;
        this.didSetReplay = false;
        this.didSetReplayCheck = false;
        this.didPass5f = false;
    }

    /// <summary>
    /// Ranks the field, then picks the horse whose rank is 1 as leader and raises
    /// NEXT_FRAME_AFTER_SKIP_EVENT for it. The flag is cleared first, so this runs once per
    /// request.
    /// </summary>
    public void getLeadingHorse() {
        if (this.checkSkipNextFrame) {
            this.checkSkipNextFrame = false;
            for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
                this.determineRank();
                if (this.horses[i].rank == 1) {
                    Debug.Log("SET SKIP LEADING => " + this.horses[i].horseNumber);
                    this.leadingHorse = this.horses[i];
                    if (this.NEXT_FRAME_AFTER_SKIP_EVENT != null) {
                        this.NEXT_FRAME_AFTER_SKIP_EVENT();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 選択中のカメラ状態をスキップ中に引き継ぐ
    /// </summary>
    void assignOnlineJumpCamera() {
        // Stores the sensor index minus one and the zoom and timer values before breakOut.
        // GameObject.Find returns null when "horses" is absent, and GetComponent on null throws.
        RaceSensorFast comp = GameObject.Find("horses").GetComponent<RaceSensorFast>();
        if (comp != null) {
            this.sensorIndex = comp.xmlIndex - 1;
            this.sensorZoom = comp.zoom;

            comp.breakOut();

            // rotate info
            this.sensorAssist["assistStartZoom"] = comp.startZoom;
            this.sensorAssist["assistEndZoom"] = comp.endZoom;
            this.sensorAssist["assistZoomTime"] = comp.zoomTime;
            this.sensorAssist["assistTimeValue"] = comp.timeValue;
            this.sensorAssist["assistTimerValue"] = comp.timerValue;
            this.sensorAssist["assistZoomValue"] = comp.zoomValue;

            Debug.LogWarning("SkipTime" + this.skipTime + "(" + comp.timeValue + ") , Set sensorZoom => " + this.sensorZoom);
        }
    }

    /// <summary>
    /// スキップ前にカメラ状態を引き継ぐ
    /// </summary>
    void applyOnlineJumpCamera() {
        // The unboxing casts need sensorAssist to hold float values under each key, which
        // assignOnlineJumpCamera writes.
        GameObject.Find("sensor").GetComponent<RaceSensor>().switchIndexAndSettings(this.sensorIndex);
        RaceCameraAssist cam = GameObject.Find("Camera(3D)").GetComponent<RaceCameraAssist>();
        if (cam != null) {
            cam.zoomTime = (float)this.sensorAssist["assistZoomTime"];
            cam.timeValue = (float)this.sensorAssist["assistTimeValue"];
            cam.timerValue = (float)this.sensorAssist["assistTimerValue"];
            cam.zoomValue = (float)this.sensorAssist["assistZoomValue"];
        }
    }

    /// <summary>
    /// Odds come from each horse's share of the summed support rate, and the rank is the 1-based
    /// position in an ascending sorted copy. A matched sorted entry is set to -1, so equal odds get
    /// consecutive ranks: odds [3.5, 2.0, 3.5] sort to [2.0, 3.5, 3.5] and give ranks [2, 1, 3].
    /// </summary>
    public static void calcOddsRank(ref RaceSpeeds[] speeds, ref float[] oddsList, ref int[] oddsRankList, int maxCount) {
        float indexRate = 0f;
        for (int i = 0; i < maxCount; i++) {
            indexRate += speeds[i].indexSupportRateCalculation;
        }
        oddsList = new float[maxCount];
        for (int i = 0; i < maxCount; i++) {
            oddsList[i] = speeds[i].calcWinOdds(indexRate);
        }
        float[] array = new float[maxCount];
        oddsList.CopyTo(array, 0);
        for (int i = 0; i < array.Length; i++) {
            for (int j = i; j < array.Length; j++) {
                if (array[i] > array[j]) {
                    float temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
        for (int i = 0; i < maxCount; i++) {
            int j;
            for (j = 0; j < array.Length; j++) {
                if (oddsList[i] == array[j]) {
                    array[j] = -1f;
                    oddsRankList[i] = j + 1;
                    break;
                }
            }
            // j reaches maxCount only when no sorted entry matched this horse's odds.
            if (j == maxCount) {
                global::UtilityFunction.errorLog("setSpeeds odds sort error!!!!!!!!!!!!");
            }
        }
    }

    /// <summary>
    /// Gives each horse its 1-based finishing place, using resultRanking entries as indexes into
    /// horses.
    /// </summary>
    public void setHorseFastBurnRank() {
        for (int i = 0; i < this.resultRanking.Length; i++) {
            this.horses[this.resultRanking[i]].fastBurnRanking = i + 1;
        }
    }

    /// <summary>
    /// Becomes true after move has completed a skip reset.
    /// </summary>
    public bool isSkipResetFinished() {
        return this.skipeResetFinished;
    }

    public void disableAnimationEvents() {
        foreach (RaceHorse horse in this.horses) {
            horse.disableAnimationEvent(true);
        }
    }
    #endregion
}
