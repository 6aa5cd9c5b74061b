/*
 * Runs a text race commentary that picks commentary blocks by race state, fills their placeholder
 * tokens with live race values, and types the lines into four rotating on-screen labels that
 * scroll upward. Update drives a display state machine: START, then SET_COMMENT fetches a block,
 * MOVE_SENTENCE places or scrolls a label, STREAM_STRING reveals characters, and WAIT pauses
 * before the next fetch. What to say next comes from a two-slot phase stack in the nested Comment
 * object. Slot 0 holds the running sequence (before race, start, rank rotation, spurt, goal). Slot
 * 1 holds a one-shot interruption such as the 1000 m time or the last corner, which is consumed
 * when it is read. Callers start a pass with startBeforeComment or startRaceComment, can jump
 * ahead with skipRaceComment, and poll isCommentary, isCommentaryStartWait and
 * isCommentaryLastCorner to follow progress.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary> レース実況 </summary>
public class RaceCommentary : MonoBehaviour
{
	//=======================================
	//
	//public var
	//
	//=======================================

	public RaceHorses temporaryRaceHorses;		// 現在の着順
	/// <summary>
	/// Supplies the race settings (track id, distance, ground, rank, pace, race id) and the
	/// per-horse data list; Start and the replace-table builders read it, and horseDataList is
	/// indexed by the same horse index as horseList.
	/// </summary>
	public OneRaceData oneRaceData;				// レースデータ

	//=======================================
	//
	//private var
	//
	//=======================================

	private RaceHorse[] horseList = new RaceHorse[RaceUtility.HORSE_AMOUNT];

	/// <summary>
	/// Resolved lazily by updateCommentaryIndex on first use, not in Awake.
	/// </summary>
	private RaceCamera raceCamera;

	/// <summary>
	/// Holds all commentary progress: the phase stack, the one-time checkpoint flags, the spurt
	/// sub-step counter and snapshots taken during the race.
	/// </summary>
	private Comment comment = new Comment();
	/// <summary>
	/// Maps placeholder tokens in the commentary text to current strings; the setReplaceComment*
	/// methods fill it before getCommentary substitutes tokens in the fetched lines.
	/// </summary>
	private RaceCommentaryReplace commentaryReplaceTable = new RaceCommentaryReplace();
	/// <summary>
	/// Filled once in Awake and read by block number and sub-block number in getCommentary.
	/// </summary>
	private RaceCommentaryString commentaryStringData = new RaceCommentaryString();

	/// <summary>
	/// Label currently receiving characters in STREAM_STRING; set by setSentence.
	/// </summary>
	private UILabel currentLabel = null;
	/// <summary>
	/// Text of the single display line being typed, at most SENTENCE_CHAR_NUM visible characters.
	/// </summary>
	private String currentString = String.Empty;
	/// <summary>
	/// Holds the part of a queued line that did not fit on one label line; setSentence prints it
	/// before taking a new entry from the queue.
	/// </summary>
	private String commentReserve = String.Empty;
	
	/// <summary> 文字格納用クラス </summary>
	public class Sentence
	{
		public GameObject labelObject = null;
		public Typewriter typeWriter = null;
	}
	/// <summary>
	/// One slot per label named sysFont0 to sysFont3; a slot stays null when its label is not found
	/// in Start.
	/// </summary>
	private Sentence[] sentence = null;
	/// <summary>
	/// Queue of lines from the current commentary block; setSentence removes entries from the
	/// front, and an empty queue keeps the machine in SET_COMMENT.
	/// </summary>
	private ArrayList commentReserveList = null;
	/// <summary>
	/// Grows by one for each finished line and is not reset here; while it is below
	/// SENTENCE_LINE_BASE_NUM, new lines are placed on fixed rows instead of scrolling.
	/// </summary>
	private int currentLineNum = 0;
	/// <summary>
	/// Which of the four labels gets the next line; it wraps 0, 1, 2, 3, 0, so the label reused is
	/// the oldest one.
	/// </summary>
	private int currentLineIndex = 0;
	
	/// <summary>
	/// Local position of the top row; row n sits SENTENCE_DISTANCE times n lower, so row 2 is at y
	/// -420.
	/// </summary>
	private Vector3 sentenceBasePosition = new Vector3(-300,-320,-1);

	/// <summary>
	/// Current display state; the comment phases in Comment decide content, this value only decides
	/// what Update does this frame.
	/// </summary>
	private int phase = PHASE_STOP;
	private const int PHASE_STOP = 0;
	private const int PHASE_START = 1;
	private const int PHASE_SET_COMMENT = 2;
	private const int PHASE_MOVE_SENTENCE = 3;
	private const int PHASE_STREAM_STRING = 4;
	private const int PHASE_WAIT = 5;

	/// <summary> 文字の現在表現数 </summary>
	private int characterCount = 0;

	/// <summary>
	/// Turned on while waiting for the finish and off once the leader has finished; it doubles the
	/// scroll step and the characters revealed per frame.
	/// </summary>
	private bool tempoUpFlag = false;
	
	/// <summary>
	/// Frames spent in PHASE_WAIT.
	/// </summary>
	private int timeCount = 0;
	
	/// <summary>
	/// Scroll accumulated since the last line was placed; when it reaches SENTENCE_DISTANCE, a new
	/// line goes on the bottom row.
	/// </summary>
	private float moveDistance = 0f;

	/// <summary> １回の表示で複数行になるか </summary>
	private bool multiLine = false;

	/// <summary> 文字ストリーミング中か </summary>
	private bool isStreaming = false;

	/// <summary> 強制終了かどうか </summary>
	private bool isStop = false;

	// フェーズスタック
	private const int COMMENT_PHASE_NO_STACKED		= -1;
	/// <summary>
	/// The numeric order of these values is relied on: isCommentaryLastCorner, checkKakari and
	/// setReplaceCommentRace compare them with &lt; or &gt;=, so any new phase must keep its place
	/// in the sequence.
	/// </summary>
	private const int COMMENT_PHASE_BEFORE_RACE		= 0;
	private const int COMMENT_PHASE_BEFORE_START	= 10;
	private const int COMMENT_PHASE_START			= 20;
	private const int COMMENT_PHASE_AFTER_START		= 30;
	private const int COMMENT_PHASE_INITIATIVE		= 40;
	private const int COMMENT_PHASE_RANK_LEAD		= 50;
	private const int COMMENT_PHASE_RANK_MIDDLE		= 60;
	private const int COMMENT_PHASE_RANK_LAST		= 70;
	private const int COMMENT_PHASE_RANK_RETURN		= 80;
	/// <summary>
	/// checkCommentPhase writes TIME_1000M, FRONT_STAND and LAST_CORNER into stack slot 1, so each
	/// interrupts the rank rotation once while slot 0 keeps its place.
	/// </summary>
	private const int COMMENT_PHASE_TIME_1000M		= 100;
	private const int COMMENT_PHASE_INJURY			= 110;
	private const int COMMENT_PHASE_FRONT_STAND		= 120;
	private const int COMMENT_PHASE_LAST_CORNER		= 130;
	private const int COMMENT_PHASE_SPURT			= 200;
	private const int COMMENT_PHASE_BEFORE_GOALT	= 205;
	private const int COMMENT_PHASE_RANK_FIRST		= 210;
	private const int COMMENT_PHASE_RANK_SECOND		= 220;
	private const int COMMENT_PHASE_AFTER_GOAL		= 230;
	private const int COMMENT_PHASE_END				= 240;

	// 文字表示関連
	private const int SENTENCE_LINE_WAIT	= 10;
	/// <summary>
	/// PHASE_WAIT tests timeCount &gt; SENTENCE_LINE_WAIT, so a pause lasts 11 frames;
	/// SENTENCE_LINE_BASE_NUM rows are filled before scrolling starts, and SENTENCE_LINE_NUM labels
	/// rotate.
	/// </summary>
	private const int SENTENCE_LINE_BASE_NUM = 3;
	private const int SENTENCE_LINE_NUM		= 4;
	/// <summary>
	/// Line width in visible characters as counted by getStringLength, so bracketed color tags in
	/// horse names do not use up width.
	/// </summary>
	private const int SENTENCE_CHAR_NUM		= 18;
	/// <summary>
	/// At 10 units per frame a scroll of one row spacing (50) takes 5 frames; with tempoUpFlag the
	/// step is 20, so the 50 mark is passed on the third frame at 60.
	/// </summary>
	private const float SENTENCE_MOVE_UP_SPEED = 10f;
	private const float SENTENCE_DISTANCE = 50f;

	// 文字列テーブル
	private const int COMMENT_BLOCK_BEFORE_RACE = 0;
	/// <summary>
	/// First index for getCommentary; each setComment* method pairs one of these with a sub-block
	/// number chosen from the race state.
	/// </summary>
	private const int COMMENT_BLOCK_BEFORE_START = 1;
	private const int COMMENT_BLOCK_START = 2;
	private const int COMMENT_BLOCK_AFTER_START = 3;
	private const int COMMENT_BLOCK_INITIATIVE = 4;
	private const int COMMENT_BLOCK_RANK_LEAD = 5;
	private const int COMMENT_BLOCK_RANK_MIDDLE = 6;
	private const int COMMENT_BLOCK_RANK_LAST = 7;
	private const int COMMENT_BLOCK_TIME_1000M = 8;
	private const int COMMENT_BLOCK_FRONT_STAND = 9;
	private const int COMMENT_BLOCK_LAST_CORNER = 10;
	private const int COMMENT_BLOCK_INJURY = 11;
	private const int COMMENT_BLOCK_SPURT = 12;
	private const int COMMENT_BLOCK_RANK_FIRST = 13;
	private const int COMMENT_BLOCK_RANK_SECOND = 14;
	private const int COMMENT_BLOCK_AFTER_GOAL = 15;
	private const int COMMENT_BLOCK_END = 16;

	/// <summary>
	/// Controls only the print diagnostics throughout the class.
	/// </summary>
	private bool DEBUG_COMMENTARY = false;

	//=======================================
	//
	//for event
	//
	//=======================================
	private event Action onShowStartPaceCommentEvent;

	/// <summary>
	/// Subscribers run at most once per component: setCommentTime1000m invokes the backing delegate
	/// and then sets it to null, and only for races with race_type 1.
	/// </summary>
	public event Action OnShowStartPaceCommentEvent {
		add {
			onShowStartPaceCommentEvent += value;
		}
		remove {
			onShowStartPaceCommentEvent -= value;
		}
	}

	//=======================================
	//
	//setup
	//
	//=======================================
	void Awake()
	{
		//オブジェクトに登録された馬のゲームオブジェクトをリストに登録
		comment.raceManagerObject = GameObject.Find("horses");

		// When no object named horses exists, horseList stays empty and the counters stay at their
		// defaults.
		if (comment.raceManagerObject != null)
		{
			Transform horses = comment.raceManagerObject.transform;
			comment.raceHorsesObject = new GameObject[RaceUtility.HORSE_AMOUNT];
			comment.rachHorsesCount = 0;

			// The child order under horses defines the horse index used everywhere else: ranking
			// values, horseList and oneRaceData.horseDataList all use it.
			for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
			{
				Transform horse = horses.GetChild(i);
				if (horse != null)
				{
					comment.raceHorsesObject[i] = horse.gameObject;
					horseList[i] = comment.raceHorsesObject[i].GetComponent<RaceHorse>();
					comment.rachHorsesCount++;
				}
			}
		}
		// Display stays idle until startBeforeComment, startRaceComment or skipRaceComment sets
		// PHASE_START.
		phase = PHASE_STOP;

		// The stack has exactly two slots; Comment.peekPhase reads slot 1 first when it is not
		// NO_STACKED.
		comment.phaseStack = new Int32[2];			// スタック用配列の初期化
		comment.phaseStack[0] = COMMENT_PHASE_BEFORE_RACE;		// スタックバン０は実況のフェーズ推移用
		comment.phaseStack[1] = COMMENT_PHASE_NO_STACKED;		// スタックバン１は割り込みフェーズ

		// Loads the commentary text table once; getCommentary reads from it for every block.
		commentaryStringData.readFile("text/Commentary");
	}

	void Start()
	{

		// 表示文字オブジェクト取得
		sentence = new Sentence[SENTENCE_LINE_NUM];
		// Labels are looked up by name sysFont0..3; only the labels that are found get a Sentence
		// entry and are hidden until setSentence shows them.
		for (int i = 0; i < SENTENCE_LINE_NUM; i++)
		{
			GameObject labelObject = GameObject.Find("sysFont" + i.ToString());
			if (labelObject)
			{
				sentence[i] = new Sentence();
				sentence[i].labelObject = labelObject;
				sentence[i].labelObject.SetActive(false);
				sentence[i].typeWriter = labelObject.GetComponent<Typewriter>();
				// The typewriter's StopEvent ends streaming through eventListener, in addition to
				// Update ending it when every character has been shown.
				sentence[i].typeWriter.typingSpeed = 0.01f;
				sentence[i].typeWriter.StopEvent += eventListener;
			}
		}

		// 実況チェックの距離設定（直線に入ったと思われる距離より開始する）
		int racetrackId = oneRaceData.raceData.racetrack_id;
		int distance = oneRaceData.raceData.distance;
		// checkCommentPhase compares the leader's distance against this value with >, so with the
		// 99999 default only the listed track and distance pairs get a front-stand comment.
		comment.checkLastStandLenth = 99999;
		if (racetrackId == 4 && distance == 3400)		{ comment.checkLastStandLenth = 1100; }
		if (racetrackId == 5 && distance == 3600)		{ comment.checkLastStandLenth = 1900; }
		if (racetrackId == 7 && distance == 3000)		{ comment.checkLastStandLenth = 1100; }
		if (racetrackId == 7 && distance == 3200)		{ comment.checkLastStandLenth = 1200; }
		if (racetrackId == 8 && distance == 3000)		{ comment.checkLastStandLenth = 1100; }
		if (racetrackId == 26 && distance == 2414)		{ comment.checkLastStandLenth = 840; }
		if (comment.checkLastStandLenth > 99999) {
			comment.didCheckStand = true;	// 判定エリアがない競馬場は、最初からチェック済みとする
		}

		// 実況チェックの距離設定（ラストコーナーに入ったと思われる距離より開始する）
		int racetrackId2 = oneRaceData.raceData.racetrack_id;
		int distance2 = oneRaceData.raceData.distance;
		int inOut = oneRaceData.raceData.inout;
		// Ground values 0, 1 and 2 each have their own table; setReplaceCommentInit uses the same
		// split to choose grass, dirt or the remaining condition.
		if (oneRaceData.raceData.ground == 0) {
			if (racetrackId2 == 3 && inOut == 1 && distance2 != 1000)		{ comment.checkLastCornerLength = distance2 - 650; }
			if (racetrackId2 == 4)											{ comment.checkLastCornerLength = distance2 - 500; }
			if (racetrackId2 == 8 && inOut == 1)							{ comment.checkLastCornerLength = distance2 - 500; }
			if (racetrackId2 == 7 && inOut == 1)							{ comment.checkLastCornerLength = distance2 - 400; }
			if (racetrackId2 == 3 && inOut == 0 && distance2 != 1000)		{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 8 && inOut == 0)							{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 2)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 5)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 6)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 7 && inOut == 0)							{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 9)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 0)											{ comment.checkLastCornerLength = distance2 - 250; }
			if (racetrackId2 == 1)											{ comment.checkLastCornerLength = distance2 - 250; }
			if (racetrackId2 == 12)											{ comment.checkLastCornerLength = distance2 - 650; }
			if (racetrackId2 == 13)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 14)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 15)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 16)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 17)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 18)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 19)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 26)											{ comment.checkLastCornerLength = distance2 - 380; }
			if (racetrackId2 == 27)											{ comment.checkLastCornerLength = distance2 - 430; }
			if (racetrackId2 == 28)											{ comment.checkLastCornerLength = distance2 - 503; }
			if (racetrackId2 == 29)											{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 30)											{ comment.checkLastCornerLength = distance2 - 350; }
		} else if (oneRaceData.raceData.ground == 1) {
			if (racetrackId2 == 4)											{ comment.checkLastCornerLength = distance2 - 500; }
			if (racetrackId2 == 3)											{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 7)											{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 8)											{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 5)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 6)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 9)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 2)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 0)											{ comment.checkLastCornerLength = distance2 - 250; }
			if (racetrackId2 == 1)											{ comment.checkLastCornerLength = distance2 - 250; }
			if (racetrackId2 == 13)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 14)											{ comment.checkLastCornerLength = distance2 - 400; }
			if (racetrackId2 == 15)											{ comment.checkLastCornerLength = distance2 - 400; }
			if (racetrackId2 == 16)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 17)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 18)											{ comment.checkLastCornerLength = distance2 - 300; }
			if (racetrackId2 == 19)											{ comment.checkLastCornerLength = distance2 - 250; }
			if (racetrackId2 == 26)											{ comment.checkLastCornerLength = distance2 - 380; }
			if (racetrackId2 == 29)											{ comment.checkLastCornerLength = distance2 - 350; }
			if (racetrackId2 == 30)											{ comment.checkLastCornerLength = distance2 - 350; }
		} else if (oneRaceData.raceData.ground == 2) {
			if (racetrackId2 == 11)											{ comment.checkLastCornerLength = distance2 - 400; }
		}
	}

	//=======================================
	//
	//updateing
	//
	//=======================================
	void Update()
	{

		// 指定ゲートが存在しない場合は処理を行わない
		RaceCollisions rankingData = temporaryRaceHorses;
		// Nothing runs, including the display state machine, until temporaryRaceHorses is
		// assigned.
		if (rankingData == null) return;

		// ranking holds horse indexes in current order, so ranking[0] is the leader's index into
		// horseList.
		RaceHorse raceHorsePref = horseList[ rankingData.ranking[0] ];

		// 残り１０００ｍに来ているかどうか
		if (comment.didCheckLast1000m == false && (oneRaceData.raceData.distance - raceHorsePref.distanceTravelled <= 1000) ) {
			comment.didCheckLast1000m = true;
			// The list is built only once; setCommentRankFirst later checks whether the winner was
			// on it.
			if (comment.check1000mPassFromBackList == null) {
				float topDistance    = horseList[ rankingData.ranking[ 0 ] ].distanceTravelled;
				float lastDistance   = horseList[ rankingData.ranking[ rankingData.ranking.Length-1 ] ].distanceTravelled;
				float last1_3Distance = lastDistance + ((topDistance - lastDistance) / 3f);
				comment.check1000mPassFromBackList = new ArrayList();
				if (DEBUG_COMMENTARY) print("=== 後方1/3に居る馬");
				for (int i=0; i<rankingData.ranking.Length; i++) {
					RaceHorse raceHorse = horseList[ rankingData.ranking[ i ] ];
					if (raceHorse.distanceTravelled < last1_3Distance) {
						comment.check1000mPassFromBackList.Add( rankingData.ranking[i] );
						if (DEBUG_COMMENTARY) print("rank = " + i + " no= " + rankingData.ranking[i] + "  " + raceHorse.horseName);
					}
				}
			}
		}

		// Records the leader at the 1000 m-to-go moment, then clears check1000mTopNoRemoved the
		// first frame any other horse leads; nothing here sets it back to true, and
		// setCommentRankFirst reads it for the wire-to-wire comment.
		if (comment.didCheckLast1000m && comment.check1000mTopNoRemoved) {
			if (comment.check1000mTNR_TopIndex == -1) {
				if (DEBUG_COMMENTARY) print("=== 1000m時の1位 index = " + rankingData.ranking[ 0 ]);
				comment.check1000mTNR_TopIndex = rankingData.ranking[ 0 ];// 1000m時点の1位馬
			}
			if (rankingData.ranking[ 0 ] != comment.check1000mTNR_TopIndex) {
				comment.check1000mTopNoRemoved = false;		// 先添えの逃げてすらノーチャンス
			}
		}

		switch (phase)
		{
		case PHASE_STOP:
			break;
		// Clears isStop left over from an earlier block, so a restart can run past the point where
		// the previous pass stopped.
		case PHASE_START:
			isStop = false;
			phase = PHASE_SET_COMMENT;
			break;
		// checkCommentPhase runs only when the previous setComment* call asked for it through
		// doChecking, so checkpoints are tested between blocks rather than every frame.
		case PHASE_SET_COMMENT:
			if (comment.doChecking) {
				checkCommentPhase();
				comment.doChecking = false;
			}
			
			// Some phases leave the queue empty (END, the spurt sub-steps whose condition fails,
			// the second place wait), so the machine stays here and asks again next frame.
			setComment();
			if (commentReserveList.Count > 0) phase = PHASE_MOVE_SENTENCE;
			break;
		case PHASE_MOVE_SENTENCE:
			// The first three lines go onto rows 0, 1 and 2 without scrolling, because
			// currentLineIndex equals the row number until the labels wrap.
			if (currentLineNum < SENTENCE_LINE_BASE_NUM)
			{
				setSentence(currentLineIndex);
			}
			else
			{

				// After that, all four labels move up together; once one row spacing is covered,
				// the oldest label is reused at the bottom row, so for example label 3 takes row 2
				// while label 0 moves above row 0.
				float offset = SENTENCE_MOVE_UP_SPEED;

				if (tempoUpFlag)
				{
					offset += SENTENCE_MOVE_UP_SPEED;
				}

				// Moves all four labels, so each sentence slot must have been found in Start.
				for (int i = 0; i < SENTENCE_LINE_NUM; i++)
				{
					sentence[i].labelObject.transform.localPosition
						= new Vector3(sentence[i].labelObject.transform.localPosition.x,
						              sentence[i].labelObject.transform.localPosition.y + offset,
						              sentence[i].labelObject.transform.localPosition.z);
				}

				moveDistance += offset;
				if (moveDistance >= SENTENCE_DISTANCE)
				{
					moveDistance = 0;
					// The new line goes on the bottom visible row, SENTENCE_LINE_BASE_NUM - 1, not
					// on the fourth row.
					setSentence(SENTENCE_LINE_BASE_NUM-1);
				}
			}
			break;
		case PHASE_STREAM_STRING:

			// isStreaming is cleared either by the typewriter stop event or below, when the
			// counted visible length has been reached.
			if (isStreaming == false)
			{

				// multiLine means this block still has text queued, so the next line is placed at
				// once; otherwise the block ends with a pause.
				if (multiLine)
				{
					phase = PHASE_MOVE_SENTENCE;
				}
				else
				{
					//たまには途切れる微妙な間
					phase = PHASE_WAIT;
					timeCount = 0;
				}

				characterCount = 0;
				currentLineNum++;
				currentLineIndex++;
				// Wraps the label index 0 to 3 so the four labels are reused in turn.
				currentLineIndex %= SENTENCE_LINE_NUM; // 4行分を接尾して表示する
			}
			else
			{
				// characterCount counts visible characters; getString rebuilds the prefix with any
				// color tags in front of those characters, so a tag is never shown as plain text.
				if (characterCount < getStringLength(currentString)) {
					characterCount++;

					// bleepの音に合わせて文字表示速度ﾄﾝﾄﾝﾄﾝ
					if (tempoUpFlag) characterCount++;
				}
				// Because characterCount is raised before this call, at least one character is
				// shown; with tempoUpFlag it can go one past the length, and getString then
				// returns the whole string.
				currentLabel.text = getString(currentString, characterCount);
				
				if (characterCount >= getStringLength(currentString)) {
					isStreaming = false;
				}
			}
			
			break;
		case PHASE_WAIT:
			
			// Counts frames; after 11 frames the machine either stops or fetches the next block.
			timeCount++;
			if (timeCount > SENTENCE_LINE_WAIT)
			{
				timeCount = 0;

				// レース終了時の解説の最後は文を流し終わったら実行を止める
				if (isStop) {
					phase = PHASE_STOP;
				}
				else {
					phase = PHASE_SET_COMMENT;
				}
			}

			break;
		}
	}

	//=======================================
	//
	//command
	//
	//=======================================
	// レース前のコメントスタート
	public void startBeforeComment()
	{
		// Only slot 0 is set; a pending slot 1 interruption is still shown first.
		phase = PHASE_START;
		comment.setPhase(0, COMMENT_PHASE_BEFORE_RACE);
	}
	
	// レースの実況スタート
	public void startRaceComment()
	{
		// Starts at the break; the table entries checked by setCommentAfterStart were set by
		// setReplaceCommentInit, which runs in setCommentBeforeRace or skipRaceComment.
		phase = PHASE_START;
		comment.setPhase(0, COMMENT_PHASE_START);
	}

	// レースの実況スキップ
	public void skipRaceComment()
	{
		if (DEBUG_COMMENTARY) print("* comment skip " + horseList[temporaryRaceHorses.ranking[0]].distanceTravelled);

		// The pre-race phases may not have run, so the fixed tokens and start-wait flags are built
		// here.
		setReplaceCommentInit();

		// 最後のフェーズを入れる
		phase = PHASE_START;
		// With slot 0 at RANK_LEAD, checkCommentPhase(true) marks at most one checkpoint as passed
		// without queuing its interruption; the finish and spurt checks still move slot 0 because
		// they ignore flagOnly.
		comment.setPhase(0, COMMENT_PHASE_RANK_LEAD);
		checkCommentPhase(true);

		// すぐに通過してしまったかどうかの条件
		comment.didCheck1000m = true;
		comment.didCheckLastCorner = true;
		comment.didFirstRank = true;
		comment.didLastRank = true;
	}

	// 実況してるかどうか（レース終わりが判るのに必要）
	public bool isCommentary()
	{
		// peekPhase reads slot 1 first, so this stays true while an interruption is pending even
		// after slot 0 has reached END.
		if (comment.peekPhase(false) != COMMENT_PHASE_END) return true;
		
		return false;
	}

	// 実況がスタート前かどうか
	public bool isCommentaryStartWait()
	{
		// Returns false during the pre-race phases; otherwise returns true only when display is
		// stopped, which is the state after the gate block has finished and before
		// startRaceComment.
		int phase = comment.peekPhase(false);
		if ( (phase == COMMENT_PHASE_BEFORE_RACE) || (phase == COMMENT_PHASE_BEFORE_START) ) return false;
		if (this.phase == PHASE_STOP) return true;

		return false;
	}

	// 現在、最終コーナーコメント中かどうか
	public bool isCommentaryLastCorner()
	{
		int phase = comment.peekPhase(false);
		// True for LAST_CORNER and every numerically later phase, including spurt, goal and END.
		if (phase >= COMMENT_PHASE_LAST_CORNER) return true;

		return false;
	}

	//=======================================
	//
	//command function
	//
	//=======================================
	/// <summary> 文章置換テーブルの初期値を登録 </summary>
	private void setReplaceCommentInit()
	{
		// Fills the tokens that depend only on race settings and on the start, and computes
		// startWait03, startWait07, popularityRankIndex and pass1000mTime for later phases.
		RaceCollisions rankingData = temporaryRaceHorses;

		// この辺は出走前から確定済み
		String replaceString = String.Empty;
		replaceString = oneRaceData.raceData.name;
		commentaryReplaceTable.setKey("＜レース名＞", replaceString);
		replaceString = RaceUtility.getStringFromRankId(oneRaceData.raceData.rank);
		commentaryReplaceTable.setKey("＜クラス＞", replaceString);
		replaceString = RaceUtility.getStringFromTrackId(oneRaceData.raceData.racetrack_id) ;
		commentaryReplaceTable.setKey("＜競馬場＞", replaceString);
		replaceString = RaceUtility.getStringFromTrackType(oneRaceData.raceData.ground);
		commentaryReplaceTable.setKey("＜コース＞", replaceString);
		replaceString = String.Empty + oneRaceData.raceData.distance;
		commentaryReplaceTable.setKey("＜距離＞", replaceString);
		replaceString = RaceUtility.getStringFromWeather(oneRaceData.raceData.weather);
		commentaryReplaceTable.setKey("＜天候＞", replaceString);
		// Ground 0 uses grass_condition, ground 1 uses dirt_condition, and any other value uses
		// aw_condition.
		if (oneRaceData.raceData.ground == 0) {
			replaceString = RaceUtility.getStringFromCondition(oneRaceData.raceData.grass_condition);
		} else if (oneRaceData.raceData.ground == 1) {
			replaceString = RaceUtility.getStringFromCondition(oneRaceData.raceData.dirt_condition);
		} else {
			replaceString = RaceUtility.getStringFromCondition(oneRaceData.raceData.aw_condition);
		}
		commentaryReplaceTable.setKey("＜馬場＞", replaceString);
		// Field size comes from the ranking length, not from HORSE_AMOUNT.
		replaceString = String.Empty + rankingData.ranking.Length;
		commentaryReplaceTable.setKey("＜出走頭数＞", replaceString);

		// Loops over horse indexes, not ranking positions; the first horse with popularityRank 1
		// is named, and its index is kept for later position and winner checks.
		for (int i=0; i<rankingData.ranking.Length; i++) {
			if (horseList[i].popularityRank == 1) {
				replaceString = getHorseName(i);
				commentaryReplaceTable.setKey("＜1人気馬名＞", replaceString);
				comment.popularityRankIndex = i;
				break;
			}
		}

		// イレ込み気性を持ってる馬
		int excitementIndexHi = -1;
		int excitementIndexLow = -1;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			OneRaceHorseData horseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
			if (horseData.mine_flg == true)
			{
				RaceHorse raceHorse = horseList[i];
				
				if (raceHorse.excitement == RaceUtility.HI_EXCITEMENT) {
					excitementIndexHi = i;
				} else if (raceHorse.excitement == RaceUtility.EXCITEMENT) {
					excitementIndexLow = i;
				}
				break;
			}
		}

		// The fallback runs whenever the player's horse was not highly excited, and its second
		// loop can replace a low-excited player horse in excitementIndexLow with another horse.
		if (excitementIndexHi == -1) {
			// Picks the horse with the smallest temperament value; because the test is strict <,
			// ties keep the lowest index.
			int temperament = 99999;
			for (int i = 0; i < rankingData.ranking.Length; i++) {
				RaceHorse raceHorse = horseList[i];
				if (raceHorse.excitement == RaceUtility.HI_EXCITEMENT) {
					OneRaceHorseData horseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
					if (horseData.temperament < temperament) {
						excitementIndexHi = i;
						temperament = horseData.temperament;		// 一番若い馬にする
					}
				}
			}
			temperament = 99999;
			for (int i = 0; i < rankingData.ranking.Length; i++) {
				RaceHorse raceHorse = horseList[i];
				if (raceHorse.excitement == RaceUtility.EXCITEMENT) {
					OneRaceHorseData horseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
					if (horseData.temperament < temperament) {
						excitementIndexLow = i;
						temperament = horseData.temperament;		// 一番若い馬にする
					}
				}
			}
		}

		replaceString = String.Empty;
		// An empty string means no horse; setCommentBeforeStart tests these two tokens for
		// emptiness to choose its block.
		if (excitementIndexHi != -1) {
			replaceString = getHorseName(excitementIndexHi);
		}
		commentaryReplaceTable.setKey("＜激しくイレ込み馬名＞", replaceString);

		replaceString = String.Empty;
		if (excitementIndexLow != -1) {
			replaceString = getHorseName(excitementIndexLow);
		}
		commentaryReplaceTable.setKey("＜ややイレ込み馬名＞", replaceString);

		// Best start: smallest startWait among horses at 3 or less; with waits {5, 2, 2, 30} horse
		// 1 is named, since ties keep the first. If none qualifies, the key is not set here.
		int bestTime = 99999;
		int bestStartNo = -1;
		if (DEBUG_COMMENTARY) print ("-------------------");
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (DEBUG_COMMENTARY) print("start " + i + " -> " + horseList[i].startWait);
			if (horseList[i].startWait <= 3 && horseList[i].startWait < bestTime)
			{
				bestTime = horseList[i].startWait;
				bestStartNo = i;
			}
		}
		if (bestStartNo != -1) {
			if (DEBUG_COMMENTARY) print ("絶好スタート " + bestStartNo);
			replaceString = getHorseName(bestStartNo);
			commentaryReplaceTable.setKey("＜絶好スタート馬名＞", replaceString);
		}
		
		// Good start: smallest wait in the range above 3 up to 9.
		bestTime = 99999;
		bestStartNo = -1;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (horseList[i].startWait > 3 && horseList[i].startWait <= 9 && horseList[i].startWait < bestTime)
			{
				bestTime = horseList[i].startWait;
				bestStartNo = i;
			}
		}
		if (bestStartNo != -1) {
			if (DEBUG_COMMENTARY) print ("好スタート " + bestStartNo);
			replaceString = getHorseName(bestStartNo);
			commentaryReplaceTable.setKey("＜好スタート馬名＞", replaceString);
		}

		// Slightly late: largest wait from 20 to 24; waits from 10 to 19 fall into none of the
		// four named categories.
		bestTime = 0;
		bestStartNo = -1;
		for (int i = 0; i < rankingData.ranking.Length; i++) {
			if (horseList[i].startWait >= 20 && horseList[i].startWait <= 24 && bestTime < horseList[i].startWait) {
				bestTime = horseList[i].startWait;
				bestStartNo = i;
			}
		}
		if (bestStartNo != -1) {
			if (DEBUG_COMMENTARY) print ("やや出遅れ " + bestStartNo);
			replaceString = getHorseName(bestStartNo);
			commentaryReplaceTable.setKey("＜やや出遅れ馬名＞", replaceString);
		}
		
		// Late: largest wait above 24 up to 30; longer waits are not named.
		bestTime = 0;
		bestStartNo = -1;
		for (int i = 0; i < rankingData.ranking.Length; i++) {
			if (horseList[i].startWait > 24 && horseList[i].startWait <= 30 && bestTime < horseList[i].startWait) {
				bestTime = horseList[i].startWait;
				bestStartNo = i;
			}
		}
		if (bestStartNo != -1) {
			if (DEBUG_COMMENTARY) print ("出遅れ " + bestStartNo);
			replaceString = getHorseName(bestStartNo);
			commentaryReplaceTable.setKey("＜出遅れ馬名＞", replaceString);
		}
		
		// startWait03 holds only if no horse waited more than 9, and startWait07 only if none
		// waited more than 20; a maximum wait of 15 gives false and true.
		comment.startWait03 = true;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (horseList[i].startWait > 9) comment.startWait03 = false;
		}
		if ( (comment.startWait03==true) && DEBUG_COMMENTARY) print ("0.3 ");
		
		comment.startWait07 = true;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (horseList[i].startWait > 20) comment.startWait07 = false;
		}
		if ( (comment.startWait07==true) && DEBUG_COMMENTARY) print ("0.7 ");
		if (DEBUG_COMMENTARY) print ("-------------------");
		
		//　秒
		int sec  = (int)temporaryRaceHorses.timeAtFirst5F["seconds"];
		//　分
		int minutes = sec / 60;
		//　ミリ秒
		int millSec = (int)temporaryRaceHorses.timeAtFirst5F["milliseconds"];
		// timeAtFirst5F supplies seconds, a sub-second frame count under "milliseconds", and fps.
		// With seconds 61, milliseconds 15 and fps 30 the text becomes 1分1秒5, because (15 / 30 *
		// 1000) / 100 = 5, and pass1000mTime becomes 61.5.
		int fps = (byte)temporaryRaceHorses.timeAtFirst5F["fps"];
		
		replaceString = String.Empty;
		if (minutes > 0)
		{
			replaceString = replaceString + String.Empty + minutes + "分";
		}
		replaceString = replaceString + String.Empty + (sec % 60) + "秒";
		replaceString = replaceString + String.Empty + (int)((1f * millSec / fps * 1000) / 100);
		commentaryReplaceTable.setKey("＜1000m通過タイム＞", replaceString);
		
		comment.pass1000mTime = (float)sec + (1f * millSec / fps);
	}

	/// <summary> 文章置換テーブルの登録（途中経過） </summary>
	private void setReplaceCommentRace()
	{
		// Refreshed before every block so the position tokens follow the current order.
		RaceHorses rankingData = temporaryRaceHorses;
		String replaceString = String.Empty;

		// レース中のコメントなら現在の順位を使用する
		int phase = comment.peekPhase(false);
		// Before RANK_FIRST the live ranking is used; from the finish on, resultRanking is used,
		// so the names are the final placings.
		int[] sentenceRank = rankingData.resultRanking;
		if (phase < COMMENT_PHASE_RANK_FIRST) {
			sentenceRank = rankingData.ranking;
		} else {
			sentenceRank = rankingData.resultRanking;
		}

		// Position tokens are set only for positions that exist, up to 12; in smaller fields the
		// higher tokens keep whatever value they already had.
		if (0 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[0]);
			commentaryReplaceTable.setKey("＜1番手馬名＞", replaceString);
		}
		if (1 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[1]);
			commentaryReplaceTable.setKey("＜2番手馬名＞", replaceString);
		}
				
		if (2 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[2]);
			commentaryReplaceTable.setKey("＜3番手馬名＞", replaceString);
		}

		if (3 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[3]);
			commentaryReplaceTable.setKey("＜4番手馬名＞", replaceString);
		}

		if (4 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[4]);
			commentaryReplaceTable.setKey("＜5番手馬名＞", replaceString);
		}

		if (5 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[5]);
			commentaryReplaceTable.setKey("＜6番手馬名＞", replaceString);
		}

		if (6 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[6]);
			commentaryReplaceTable.setKey("＜7番手馬名＞", replaceString);
		}

		if (7 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[7]);
			commentaryReplaceTable.setKey("＜8番手馬名＞", replaceString);
		}

		if (8 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[8]);
			commentaryReplaceTable.setKey("＜9番手馬名＞", replaceString);
		}

		if (9 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[9]);
			commentaryReplaceTable.setKey("＜10番手馬名＞", replaceString);
		}

		if (10 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[10]);
			commentaryReplaceTable.setKey("＜11番手馬名＞", replaceString);
		}

		if (11 < sentenceRank.Length) {
			replaceString = getHorseName(sentenceRank[11]);
			commentaryReplaceTable.setKey("＜12番手馬名＞", replaceString);
		}

		// Gives the popular horse's current position as text, for example 現在3番手 for ranking
		// position 2; if popularityRankIndex is -1 nothing matches and the token keeps its old
		// value.
		for (int i=0; i<rankingData.ranking.Length; i++) {
			if (rankingData.ranking[i] == comment.popularityRankIndex) {
				replaceString = "現在" + (i+1) + "番手";
				commentaryReplaceTable.setKey("＜1人気馬位置＞", replaceString);
			}
		}
		
		// Field length from leader to last horse in HORSE_ALL_SIZE units, truncated toward zero.
		float subDistance = horseList[rankingData.ranking[0]].distanceTravelled - horseList[rankingData.ranking[rankingData.ranking.Length-1]].distanceTravelled;
		replaceString = String.Empty + (int)(subDistance / RaceUtility.HORSE_ALL_SIZE);
		commentaryReplaceTable.setKey("＜馬群の長さ＞", replaceString);
		
		// Fastest by current speed, looping over horse indexes; ties keep the lower index, and if
		// no speed is above 0, horse 0 is named.
		float bestSpeed = 0f;
		int bestSpeedIndex = 0;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (horseList[i].speed > bestSpeed)
			{
				bestSpeed = horseList[i].speed;
				bestSpeedIndex = i;
			}
		}
		replaceString = getHorseName(bestSpeedIndex);
		commentaryReplaceTable.setKey("＜最速馬名＞", replaceString);	
	}

	// スタミナ切れの馬を記録
	private void setReplaceCommentNoStamina()
	{
		// Names the first horse in ranking order that is at least 5 units behind the leader and
		// flagged by checkNoStamina; if there is none, the token is empty.
		RaceCollisions rankingData = temporaryRaceHorses;
		float topDistance = horseList[ rankingData.ranking[0] ].distanceTravelled;
		String replaceString = String.Empty;
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			RaceHorse raceHorse = horseList[rankingData.ranking[i]];

			if ((topDistance - raceHorse.distanceTravelled) >= 5f) {
				if (checkNoStamina(rankingData.ranking[i]) == true) {
					replaceString = getHorseName(rankingData.ranking[i]);
					break;
				}
			}
		}
		commentaryReplaceTable.setKey("＜スタミナ切れ馬＞", replaceString);		
	}
	
	/// <summary> 文章置換テーブルの登録（名指し） </summary>
	private void setReplaceCommentCommentary(int no)
	{
		// Sets the tokens about one named horse: name, current position, number, lane side, gaps
		// to the horses in front and behind, and cap color.
		RaceCollisions rankingData = temporaryRaceHorses;
		
		String replaceString = String.Empty;
		int rank = 0;
		
		// 名指し
		replaceString = getHorseName(no);
		commentaryReplaceTable.setKey("＜実況対象馬名＞", replaceString);
		
		// 現在順位
		replaceString = String.Empty;
		// If no is not in the ranking, the position text stays empty and rank stays 0.
		for (int i = 0; i < rankingData.ranking.Length; i++)
		{
			if (rankingData.ranking[i] == no)
			{
				rank = i;
				replaceString = String.Empty + (1 + i);
				break;
			}
		}
		commentaryReplaceTable.setKey("＜現順位＞", replaceString);
		
		// 指定する馬の番号
		replaceString = String.Empty + (no+1);
		// The horse number shown is the horse index plus one.
		commentaryReplaceTable.setKey("＜馬番＞", replaceString);

		// Reads as outside once currentSlot reaches three slot spacings; anything below that is
		// inside.
		replaceString = "内";
		if (horseList[no].currentSlot >= horseList[no].slotSpacing * 3) //Center
		{
			replaceString = "外";
		}
		commentaryReplaceTable.setKey("＜コース取り＞", replaceString);

		// 前の馬との差を登録
		if (0 < rank)
		{
			float subDistance = horseList[rankingData.ranking[rank-1]].distanceTravelled - horseList[rankingData.ranking[rank]].distanceTravelled;

			// Gaps are truncated and clamped at zero; 2.7 units becomes 2, and a small negative
			// gap from a position swap becomes 0.
			int subDistanceInt = (int)(subDistance / RaceUtility.HORSE_ALL_SIZE);
			if (subDistanceInt < 0) subDistanceInt = 0;

			replaceString = String.Empty + subDistanceInt;
			commentaryReplaceTable.setKey("＜前との差＞", replaceString);
		}
		
		if (rank < rankingData.ranking.Length - 1)
		{
			float subDistance = horseList[rankingData.ranking[rank]].distanceTravelled - horseList[rankingData.ranking[rank+1]].distanceTravelled;

			int subDistanceInt = (int)(subDistance / RaceUtility.HORSE_ALL_SIZE);
			if (subDistanceInt < 0) subDistanceInt = 0;

			replaceString = String.Empty + subDistanceInt;
			commentaryReplaceTable.setKey("＜後ろとの差＞", replaceString);
		}

		// 枠色
		String helmetColorName = UtilityFunction.getHelmetColor((no+1), rankingData.ranking.Length);
		replaceString = String.Empty;
		if (helmetColorName.CompareTo("white") == 0) {
			replaceString = "白";
		} else if (helmetColorName.CompareTo("black") == 0) {
			replaceString = "黒";
		} else if (helmetColorName.CompareTo("red") == 0) {
			replaceString = "赤";
		} else if (helmetColorName.CompareTo("blue") == 0) {
			replaceString = "青";
		} else if (helmetColorName.CompareTo("yellow") == 0) {
			replaceString = "黄";
		} else if (helmetColorName.CompareTo("green") == 0) {
			replaceString = "緑";
		} else if (helmetColorName.CompareTo("orange") == 0) {
			replaceString = "橙";
		} else if (helmetColorName.CompareTo("pink") == 0) {
			replaceString = "桃";
		}
		commentaryReplaceTable.setKey("＜枠色＞", replaceString);
	}

	/// <summary> 文章置換テーブルの登録（勝った後） </summary>
	private void setReplaceCommentGoal()
	{
		// Templates that use the win-streak token print nothing, because the value is an empty
		// string.
		String replaceString = String.Empty;

		// n連勝のパターンは未実装
		commentaryReplaceTable.setKey("＜ｎ連勝＞", replaceString);
	}

	//=======================================
	//
	//
	//
	//=======================================
	private ArrayList getCommentary(int state, int ifBlock)
	{
		// Picks one of the variants at random; UnityEngine.Random.Range with int arguments
		// excludes the upper bound, so the result is 0 to count - 1, and tokens are then replaced
		// in each line in place.
		int count = commentaryStringData.getRandBlockCount(state, ifBlock);
		ArrayList lines = commentaryStringData.getString(state, ifBlock, UnityEngine.Random.Range(0, count));
		
		for (int i = 0; i < lines.Count; i++)
		{
			String replaceString = (String)lines[i];
			replaceString = commentaryReplaceTable.replaceString(replaceString);
			lines[i] = replaceString;
			if (DEBUG_COMMENTARY) print(replaceString);
		}
		
		return lines;
	}

	/// <summary> 空実況 </summary>
	private ArrayList getEmptyCommentary(int lineCount)
	{
		// Blank lines stream no characters, so they give a pause of one line step, with a wait if
		// it is the last line.
		ArrayList lines = new ArrayList();
		for (int i = 0; i < lineCount; i++)
		{
			lines.Add(String.Empty);
		}
		return lines;
	}

	/// <summary> 文字表示の設定 </summary>
	private void setSentence(int position)
	{
		// The label is always the one at currentLineIndex; position only chooses the row it is
		// moved to.
		int index = currentLineIndex;
		sentence[index].labelObject.SetActive(true);
		sentence[index].labelObject.transform.localPosition = new Vector3(sentenceBasePosition.x, sentenceBasePosition.y - SENTENCE_DISTANCE*position, sentenceBasePosition.z);
		multiLine = false;

		// multiLine is worked out before any entry is taken: it is true when more than one entry
		// is queued, when an entry is queued while a remainder is left over, or when the remainder
		// is longer than one line.
		if (commentReserveList.Count > 1) multiLine = true;
		if (commentReserveList.Count > 0 && getStringLength(commentReserve) > 0) multiLine = true;
		if (getStringLength(commentReserve) > SENTENCE_CHAR_NUM) multiLine = true;

		// A new queue entry is taken only when no remainder is left from the previous line.
		if (getStringLength(commentReserve) == 0) {
			commentReserve = (String)commentReserveList[0];
			commentReserveList.RemoveAt(0);
		}

		String[] outputString = new String[1];

		// Splits by visible width: getString returns the first 18 visible characters with their
		// tags, and the rest by raw length becomes the new remainder; a 25-character untagged line
		// shows 18 and keeps 7.
		if (getStringLength(commentReserve) > SENTENCE_CHAR_NUM) {
			outputString[0] = getString(commentReserve, SENTENCE_CHAR_NUM);
			commentReserve = commentReserve.Substring(outputString[0].Length, commentReserve.Length - outputString[0].Length);
		} else {
			outputString[0] = commentReserve.Substring(0, commentReserve.Length);
			commentReserve = String.Empty;
		}

		// The label starts empty and STREAM_STRING reveals currentString from there.
		UILabel label = sentence[index].labelObject.GetComponent<UILabel>();
		label.text = String.Empty;
		currentLabel = label;
		currentString = outputString[0];
		characterCount = 0;
		phase = PHASE_STREAM_STRING;
		isStreaming = true;
	}

	/// <summary> 文章のストリーム終了イベントを受け取る </summary>
	private void eventListener(GameObject e)
	{
		// Called by a Typewriter when it stops; it ends the current line early in STREAM_STRING.
		isStreaming = false;
	}

	// =================

	/// <summary> 実況 </summary>
	private void setComment()
	{
		// レースの実況ならレースに出走した数を使用
		comment.rachHorsesCount = RaceUtility.HORSE_AMOUNT;

		setReplaceCommentRace();

		RaceCollisions rankingData = temporaryRaceHorses;
		String rankString = "rank ";
		for (int i=0; i<rankingData.ranking.Length; i++) {
			rankString = rankString + rankingData.ranking[i] + ", ";
		}
		if (DEBUG_COMMENTARY) print (rankString);

		// peekPhase(true) uses up a slot 1 interruption, so it is spoken once and the next fetch
		// returns to slot 0; the interruption handlers do not change slot 0.
		int phase = comment.peekPhase(true);
		switch (phase) {
		case COMMENT_PHASE_BEFORE_RACE:		setCommentBeforeRace();			break;
		case COMMENT_PHASE_BEFORE_START:	setCommentBeforeStart();		break;
		case COMMENT_PHASE_START:			setCommentStart();				break;
		case COMMENT_PHASE_AFTER_START:		setCommentAfterStart();			break;
		case COMMENT_PHASE_INITIATIVE:		setCommentInitiative();			break;
		case COMMENT_PHASE_RANK_LEAD:		setCommentRankLead();			break;
		case COMMENT_PHASE_RANK_MIDDLE:		setCommentRankMiddle();			break;
		case COMMENT_PHASE_RANK_LAST:		setCommentRankLast();			break;
		case COMMENT_PHASE_RANK_RETURN:		setCommentRankReturn();			break;
		case COMMENT_PHASE_TIME_1000M:		setCommentTime1000m();			break;
		case COMMENT_PHASE_FRONT_STAND:		setCommentFrontStand();			break;
		case COMMENT_PHASE_LAST_CORNER:		setCommentLastCorner();			break;
		case COMMENT_PHASE_SPURT:			setCommentSpurt();				break;
		case COMMENT_PHASE_BEFORE_GOALT:	setCommentBeforeGoal();			break;
		case COMMENT_PHASE_RANK_FIRST:		setCommentRankFirst();			break;
		case COMMENT_PHASE_RANK_SECOND:		setCommentRankSecond();			break;
		case COMMENT_PHASE_AFTER_GOAL:		setCommentAfterGoal();			break;
		case COMMENT_PHASE_END:												break;
		// An unknown phase value is logged and the rank rotation restarts from the leader.
		default:
			UtilityFunction.errorLog ("RaceCommentary setComment default case");
			comment.setPhase(0, COMMENT_PHASE_RANK_LEAD);
			break;
		}
	}
	
	// 途中のコメント実行場所を決めるチェック
	private void checkCommentPhase(bool flagOnly = false)
	{
		// Checks are in priority order and return after the first hit, so at most one checkpoint
		// changes per call; the leader finishing comes before everything else.
		RaceCollisions rankingData = temporaryRaceHorses;
		RaceHorse raceHorse = horseList[rankingData.ranking[0]];

		if (raceHorse.didFinish == true) {
			tempoUpFlag = false;
			comment.setPhase(0, COMMENT_PHASE_RANK_FIRST);
			return;
		}

		// １０００mフェーズ
		if (oneRaceData.raceData.distance >= 1800 && oneRaceData.raceData.ground != 1 && raceHorse.distanceTravelled >= 1000 && comment.didCheck1000m == false) {
			comment.didCheck1000m = true;
			if (flagOnly == false) comment.setPhase(1, COMMENT_PHASE_TIME_1000M);
			return;
		}

		// 正面スタンド前
		if (comment.didCheckStand == false && raceHorse.distanceTravelled > comment.checkLastStandLenth) {
			comment.didCheckStand = true;
			if (flagOnly == false) comment.setPhase(1, COMMENT_PHASE_FRONT_STAND);
			return;
		}

		// 最終コーナーを回る直前
		if (comment.didCheckLastCorner == false && raceHorse.distanceTravelled > comment.checkLastCornerLength) {
			comment.didCheckLastCorner = true;
			if (flagOnly == false) comment.setPhase(1, COMMENT_PHASE_LAST_CORNER);
			return;
		}

		// 最後のスパート入り始め（最終カーブを回ったあたり？）
		if (raceHorse.lengthToRun - raceHorse.distanceTravelled <= 300 && comment.didCheckLastSpurt == false) {
			comment.didCheckLastSpurt = true;
			comment.setPhase(0, COMMENT_PHASE_SPURT);
			return;
		}

	}

	// レース前
	private void setCommentBeforeRace()
	{
		if (DEBUG_COMMENTARY) print("================= レース前");
		updateCommentaryIndex(-1);

		// The pre-race pass builds the fixed token table here, so the gate block that follows can
		// test the excitement names.
		setReplaceCommentInit();

		// Graded races use a block chosen by race id, and unlisted ids fall back to the same block
		// as ordinary races.
		if (oneRaceData.raceData.rank >= 6)		// 重賞の場合の実況
		{
			if (DEBUG_COMMENTARY) print("######重賞レース raceId = " + oneRaceData.raceData.race_id);
			int textBlock = -1;
			switch (oneRaceData.raceData.race_id){	// レースIDでブロック選択
			case 12574:
				textBlock = 35; break;			// ジャパンカップ
			case 12575:
			case 25004:
			case 30100:
				textBlock = 23; break;
			case 12576:
				textBlock = 36; break;			// 牝馬

			case 30101:
			case 30109:
				textBlock = 24; break;
			case 30103:
				textBlock = 25; break;			// ジャパンCダート
			case 30102:
				textBlock = 26; break;			// かしわ記念
			case 30104:
				textBlock = 27; break;			// フェブラリーステークス
			case 30105:
				textBlock = 28; break;			// ドバイワールドカップ
			case 30106:
				textBlock = 29; break;			// チャンピオンズカップ
			case 30107:
				textBlock = 30; break;			// アフリカンゴール
			case 30108:
				textBlock = 31; break;			// イスタンブールダービー
			case 30110:
				textBlock = 32; break;			// ドバイシーマ
			case 30111:
				textBlock = 33; break;			// ドバイターフ
			case 30112:
				textBlock = 34; break;			// 香港ヴァース
			case 30113:
				textBlock = 37; break;			// クイーンエリザベス
			case 30114:
				textBlock = 38; break;			// クイーンアンステークス
			case 30115:
				textBlock = 39; break;			// 香港マイル
			case 30116:
				textBlock = 40; break;			// QEⅡJC-G1
			case 30117:
				textBlock = 41; break;			// 英国Ｊ優勝決定L-G1

			case 10164:
				textBlock = 0; break;			// 中山金杯
			case 10324:
				textBlock = 1; break;			// 京都金杯
			case 10345:
				textBlock = 2; break;			// AJCC
			case 10365:
				textBlock = 3; break;			// シルクロード
			case 10430:
				textBlock = 4; break;			// 日経新春杯
			case 10450:
				textBlock = 5; break;			// 中山記念
			case 10478:
				textBlock = 6; break;			// 阪神大賞典
			case 10508:
				textBlock = 7; break;			// 大阪杯
			case 10538:
				textBlock = 8; break;			// 高松宮記念
			case 10558:
				textBlock = 9; break;			// 天皇賞春
			case 10639:
				textBlock = 10; break;			// ヴィクトリアマイル
			case 10968:
				textBlock = 11; break;			// 福島記念
			case 11020:
				textBlock = 12; break;			// 札幌記念
			case 11051:
				textBlock = 13; break;			// 京都大賞典
			case 11071:
				textBlock = 14; break;			// 毎日王冠
			case 11137:
				textBlock = 15; break;			// 天皇賞秋
			case 11165:
				textBlock = 16; break;			// 京成杯ＡＨ
			case 11186:
				textBlock = 17; break;			// 毎日杯
			case 11214:
				textBlock = 18; break;			// 富士Ｓ
			case 11241:
				textBlock = 19; break;			// ＮＨＫマイルカップ
			case 11260:
				textBlock = 20; break;			// 阪神牝馬ステークス
			case 11292:
				textBlock = 21; break;			// 安田記念
			default:
				textBlock = 22; break;
			}
			commentReserveList = getCommentary(COMMENT_BLOCK_BEFORE_RACE, textBlock);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######通常レース");
			commentReserveList = getCommentary(COMMENT_BLOCK_BEFORE_RACE, 22);	// 通常レース
		}
		
		comment.setPhase(0, COMMENT_PHASE_BEFORE_START);
	}
	
	// スタート直前
	private void setCommentBeforeStart()
	{
		if (DEBUG_COMMENTARY) print("================= スタート直前");
		updateCommentaryIndex(-1);

		// イレ込み馬がいるか
		if (commentaryReplaceTable.getString("＜激しくイレ込み馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######激しくイレ込み");
			commentReserveList = getCommentary(COMMENT_BLOCK_BEFORE_START, 0);
			// 空っぽのStringを足しているのは読みの間を作る
			commentReserveList.Add(String.Empty);
			commentReserveList.Add(String.Empty);
		}
		else if (commentaryReplaceTable.getString("＜ややイレ込み馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######ややイレ込み");
			commentReserveList = getCommentary(COMMENT_BLOCK_BEFORE_START, 1);
			// 空っぽのStringを足しているのは読みの間を作る
			commentReserveList.Add(String.Empty);
			commentReserveList.Add(String.Empty);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######ゲートに収まりました");
			commentReserveList = getCommentary(COMMENT_BLOCK_BEFORE_START, 2);
			// 空っぽのStringを足しているのは読みの間を作る
			commentReserveList.Add(String.Empty);
			commentReserveList.Add(String.Empty);
		}
		comment.setPhase(0, COMMENT_PHASE_START);

		// Display halts after this block; slot 0 is already set to START for when startRaceComment
		// restarts it.
		isStop = true;	// 読みが終わって一息ついたら終わらせる
	}

	// スタート
	private void setCommentStart()
	{
		if (DEBUG_COMMENTARY) print("================= スタート");
		updateCommentaryIndex(-1);

		if (DEBUG_COMMENTARY) print("######スタート");
		commentReserveList = getCommentary(COMMENT_BLOCK_START, 0);
		comment.setPhase(0, COMMENT_PHASE_AFTER_START);
	}

	// スタート直後
	private void setCommentAfterStart()
	{
		if (DEBUG_COMMENTARY) print("================= スタート直後");
		updateCommentaryIndex(-1);

		// 出遅れた馬がいるか
		if (commentaryReplaceTable.getString("＜出遅れ馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######おっと！が大きく出遅れた");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 0);
		}
		else if (commentaryReplaceTable.getString("＜やや出遅れ馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######やや出遅れた格好となりました");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 1);
		}
		else if (commentaryReplaceTable.getString("＜絶好スタート馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######絶好のスタートを切りました");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 2);
		}
		else if (commentaryReplaceTable.getString("＜好スタート馬名＞", false).CompareTo(String.Empty) != 0)
		{
			if (DEBUG_COMMENTARY) print("######きれいなスタート");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 3);
		}
		else if (comment.startWait03)
		{
			if (DEBUG_COMMENTARY) print("######全馬ほぼ横一線のスタート");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 4);
		}
		else if (comment.startWait07)
		{
			if (DEBUG_COMMENTARY) print("######ややばらついたスタート");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 5);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######ここからどういう競馬を見せるのか");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_START, 6);
		}
		comment.setPhase(0, COMMENT_PHASE_INITIATIVE);
	}

	// 先手争い
	private void setCommentInitiative()
	{
		if (DEBUG_COMMENTARY) print("================= 先手争い");
		updateCommentaryIndex(-1);

		int distance = oneRaceData.raceData.distance;
		// 3000 m and over, 1200 m and under, and everything between each have their own block.
		if (distance >= 3000)
		{
			if (DEBUG_COMMENTARY) print("######3000m以上");
			commentReserveList = getCommentary(COMMENT_BLOCK_INITIATIVE, 0);
		}
		else if (distance <= 1200)
		{
			if (DEBUG_COMMENTARY) print("######1200m未満");
			commentReserveList = getCommentary(COMMENT_BLOCK_INITIATIVE, 1);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######距離それ以外");
			commentReserveList = getCommentary(COMMENT_BLOCK_INITIATIVE, 2);
		}

		// Asks Update to run checkCommentPhase before the first rank comment.
		comment.doChecking = true;
		comment.setPhase(0, COMMENT_PHASE_RANK_LEAD);
	}
	
	// 先頭（１位に表記）
	private void setCommentRankLead()
	{
		RaceCollisions rankingData = temporaryRaceHorses;
		setReplaceCommentCommentary(rankingData.ranking[0]);

		if (DEBUG_COMMENTARY) print("================= 順位情報（先頭）->" + rankingData.ranking[0]);
		updateCommentaryIndex(-1);

		// The first lead comment uses block 0; later ones compare the two horses whose rank field
		// is 1 and 2.
		if (comment.didFirstRank == false)
		{
			if (DEBUG_COMMENTARY) print("######初回の順位");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LEAD, 0);
			comment.didFirstRank = true;
		}
		else
		{
			float[] distance = new float[2];
			for (int i = 0; i < rankingData.ranking.Length; i++)
			{
				RaceHorse raceHorse = horseList[i];

				if (raceHorse.rank == 1) {
					distance[0] = raceHorse.distanceTravelled;
					comment.leadingHorsePrevIndex = comment.leadingHorseIndex;
					comment.leadingHorseIndex = i;
				}
				if (raceHorse.rank == 2) {
					distance[1] = raceHorse.distanceTravelled;
				}
			}

			// Gap in HORSE_ALL_SIZE units, not truncated; 3.2 units gives the pulling-away block,
			// otherwise the choice is between same leader, kakari leader or new leader.
			float subDistance = Mathf.Abs(distance[0] - distance[1]) / RaceUtility.HORSE_ALL_SIZE;
			if (subDistance >= 3f) {
				if (DEBUG_COMMENTARY) print("######後続との差を大きく広げています");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LEAD, 1);
			}
			else {
				// leadingHorsePrevIndex is updated only when a rank 1 horse is found, so
				// same-leader means the same horse as at the previous lead comment.
				if (comment.leadingHorseIndex == comment.leadingHorsePrevIndex) {
					if (DEBUG_COMMENTARY) print("######先頭をキープしています");
					commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LEAD, 2);
				}
				else {
					if (checkKakari(rankingData.ranking[0]) == true) {
						if (DEBUG_COMMENTARY) print("######かかり気味に先頭を行くのは");
						commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LEAD, 3);
					}
					else {
						if (DEBUG_COMMENTARY) print("######このあたりで先頭は");
						commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LEAD, 4);
					}
				}
			}
		}

		comment.doChecking = true;
		comment.setPhase(0, COMMENT_PHASE_RANK_MIDDLE);
	}

	// 中盤（２位からブロック数分表記）
	private void setCommentRankMiddle()
	{
		// Describes one position per call, starting at 1, with the gap to the horse ahead measured
		// in HORSE_BODY_SIZE units.
		RaceCollisions rankingData = temporaryRaceHorses;
		updateCommentaryIndex( rankingData.ranking[ comment.currentRank ]);
		setReplaceCommentCommentary( rankingData.ranking[ comment.currentRank ] );

		RaceHorse raceHorse;
		float[] distance = new float[2];
		raceHorse = horseList[ rankingData.ranking[ comment.currentRank ] ];
		distance[0] = raceHorse.distanceTravelled;
		raceHorse = horseList[ rankingData.ranking[ comment.currentRank-1 ] ];
		distance[1] = raceHorse.distanceTravelled;
		float rankDiff = ( distance[1] - distance[0] ) / RaceUtility.HORSE_BODY_SIZE;	// 前との差

		if (DEBUG_COMMENTARY) print("================= 順位情報（中団）" + comment.currentRank);
		if (DEBUG_COMMENTARY) print("rank " + comment.currentRank + " ->" + rankingData.ranking[ comment.currentRank ] + "    " + distance[0]);
		if (DEBUG_COMMENTARY) print("rank ->" + (comment.currentRank-1) + " ->" + rankingData.ranking[ comment.currentRank-1 ] + "    " + distance[1]);

		// Kakari and stall come before the gap; a gap of 2.5 bodies gives block 3, and a gap of
		// 0.6 bodies gives block 5.
		if (checkKakari(rankingData.ranking[ comment.currentRank ]) == true) {
			if (DEBUG_COMMENTARY) print("######かかり気味にあがっていくのは");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 0);
		} else if (checkStall(rankingData.ranking[ comment.currentRank ]) == true) {
			if (DEBUG_COMMENTARY) print("######レースに集中できないか");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 1);
		} else {
			if (rankDiff >= 4) {
				if (DEBUG_COMMENTARY) print("######前の馬から大きく離れまして");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 2);
			} else if (rankDiff >= 2) {
				if (DEBUG_COMMENTARY) print("######少し差が開いたか");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 3);
			} else if (rankDiff >= 1) {
				if (DEBUG_COMMENTARY) print("######やや間を置いて");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 4);
			} else {
				if (DEBUG_COMMENTARY) print("######中団 他");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_MIDDLE, 5);
			}
		}
		comment.currentRank++;

		// Stops before the last position, which setCommentRankLast covers; with 12 horses
		// positions 1 to 10 are described, and then currentRank goes back to 1.
		if (comment.currentRank >= rankingData.ranking.Length-1) {
			// 中盤終了
			comment.currentRank = 1;
			comment.doChecking = true;
			comment.setPhase(0, COMMENT_PHASE_RANK_LAST);
		} else {
			comment.doChecking = true;
			comment.setPhase(0, COMMENT_PHASE_RANK_MIDDLE);
		}
	}
	
	// 最後尾
	private void setCommentRankLast()
	{
		if (DEBUG_COMMENTARY) print("================= 順位情報（最後尾）");
		RaceHorse raceHorse;
		float[] distance = new float[3];
		updateCommentaryIndex(-2);

		RaceCollisions rankingData = temporaryRaceHorses;
		setReplaceCommentCommentary(rankingData.ranking[rankingData.ranking.Length-1]);
		raceHorse = horseList[ rankingData.ranking[ rankingData.ranking.Length-1 ] ];
		distance[0] = raceHorse.distanceTravelled;
		raceHorse = horseList[ rankingData.ranking[ rankingData.ranking.Length-2 ] ];
		distance[1] = raceHorse.distanceTravelled;
		raceHorse = horseList[ rankingData.ranking[ 0 ] ];
		distance[2] = raceHorse.distanceTravelled;
		
		// On the first pass the choice is whether the last horse is 3 or more bodies behind the
		// next one; on later passes it is the whole field length.
		if (comment.didLastRank == false)
		{
			if (distance[1] - distance[0] >= RaceUtility.HORSE_BODY_SIZE * 3) {
				if (DEBUG_COMMENTARY) print("######最後方は");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 0);
			} else {
				if (DEBUG_COMMENTARY) print("######一番後から");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 1);
			}
			comment.didLastRank = true;
		}
		else
		{
			// Field length from leader to last in HORSE_ALL_SIZE units, truncated: 15 or more
			// gives block 2, under 8 gives block 3, and 10.4 (10) gives block 4.
			int distanceInt = (int)((distance[2] - distance[0]) / RaceUtility.HORSE_ALL_SIZE);
			if (distanceInt >= 15) {
				if (DEBUG_COMMENTARY) print("######馬群の長さは  15");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 2);
			} else if (distanceInt < 8) {
				if (DEBUG_COMMENTARY) print("######馬群の長さは  8");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 3);
			} else {
				if (DEBUG_COMMENTARY) print("######馬群の長さは  0");
				commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 4);
			}
		}
		commentReserveList.Add(String.Empty);		// 状況説明が長くなり過ぎないように空実況を足す

		comment.doChecking = true;
		comment.setPhase(0, COMMENT_PHASE_RANK_RETURN);
	}

	// もう一度先頭から
	private void setCommentRankReturn()
	{
		if (DEBUG_COMMENTARY) print("================= 順位情報（戻り）");
		updateCommentaryIndex(-1);

		if (DEBUG_COMMENTARY) print("######もう一度先頭から  0");
		// The link back to the leader comes from the RANK_LAST block, sub-block 5.
		commentReserveList = getCommentary(COMMENT_BLOCK_RANK_LAST, 5);

		comment.doChecking = true;
		comment.setPhase(0, COMMENT_PHASE_RANK_LEAD);
	}

	// １０００ｍ通過タイム
	private void setCommentTime1000m()
	{
		if (DEBUG_COMMENTARY) print("================= 1000m通過タイム");
		updateCommentaryIndex(-1);

		// 短距離ではコメント終了
		if (oneRaceData.raceData.distance >= 1800)
		{
			if (oneRaceData.raceData.race_type == 1) {
				// ペース表示のイベントを通知
				if (onShowStartPaceCommentEvent != null)
				{
					onShowStartPaceCommentEvent();
					onShowStartPaceCommentEvent = null;
				}

				// ペースコメント
				if (oneRaceData.raceData.racePace == 4) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはスローペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 0);
				} else if (oneRaceData.raceData.racePace == 3) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはミドルスローペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 1);
				} else if (oneRaceData.raceData.racePace == 2) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはミドルペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 2);
				} else if (oneRaceData.raceData.racePace == 1) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはハイミドルペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 3);
				} else {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはハイペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 4);
				}
			}
			else if (oneRaceData.raceData.race_type == 0) {

				// ペースコメント
				if (comment.pass1000mTime >= 62) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはスローペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 5);
				} else if ((58.5f <= comment.pass1000mTime) && (comment.pass1000mTime < 62)) {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムは平均的なペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 6);
				} else {
					if (DEBUG_COMMENTARY) print("######1000mの通過タイムはハイペース");
					commentReserveList = getCommentary(COMMENT_BLOCK_TIME_1000M, 7);
				}
			}
			else {
				commentReserveList = getEmptyCommentary(1);
			}
		}
		else {
			commentReserveList = getEmptyCommentary(1);
		}
		
	}

	// 正面スタンド
	private void setCommentFrontStand()
	{
		if (DEBUG_COMMENTARY) print("================= 正面スタンド");
		updateCommentaryIndex(-1);

		if (DEBUG_COMMENTARY) print("######正面スタンド前にさしかかりました");
		commentReserveList = getCommentary(COMMENT_BLOCK_FRONT_STAND, 0);
	}

	// 最終コーナー
	private void setCommentLastCorner()
	{
		if (DEBUG_COMMENTARY) print("================= 最終コーナー");
		updateCommentaryIndex(-1);

		if (DEBUG_COMMENTARY) print("######最終コーナーを回って最後の直線");
		commentReserveList = getCommentary(COMMENT_BLOCK_LAST_CORNER, 0);
		// The next fetch re-runs checkCommentPhase, so the spurt checkpoint can follow right after
		// the corner.
		comment.doChecking = true;
	}

	// スパート
	private void setCommentSpurt()
	{
	    RaceCollisions rankingData = temporaryRaceHorses;

	    // Distance left for the leader against the race distance; under 50 sends the sequence to
	    // BEFORE_GOALT at the end.
	    float last = oneRaceData.raceData.distance - horseList[rankingData.ranking[0]].distanceTravelled;
		float topDistance = horseList[rankingData.ranking[0]].distanceTravelled;		// 先頭の距離
		if (DEBUG_COMMENTARY) print("================= スパート last " + last);
		float followNearFine = topDistance - RaceUtility.HORSE_ALL_SIZE;			// ちょうどいい感じの距離
		float followFar = topDistance - RaceUtility.HORSE_ALL_SIZE * 4;				// 少し後ろ

		// ２位以下の馬が上げてきている
		bool followExist = false;
		float followIndex = 99999.9f;
		int followRank = -1;
		// Among positions 2 and below, takes the horse with the lowest current speed, then sets
		// followExist only if it is between 1 and 4 HORSE_ALL_SIZE units behind the leader.
		for (int i = 1; i < rankingData.ranking.Length; i++)
		{
			RaceHorse raceHorse = horseList[rankingData.ranking[i]];

			if (raceHorse.speed < followIndex) {
				followIndex = raceHorse.speed;
				followRank = i;
			}
		}
		RaceHorse followHorse = horseList[rankingData.ranking[followRank]];
		if (followNearFine >= followHorse.distanceTravelled && followHorse.distanceTravelled >= followFar) followExist = true;
		
		// 3位以下で追いかける馬がいる（前の馬が全部見えててどれかを追いかけている）
		bool followSeveralHorse = true;
		int rankingChecker = rankingData.ranking.Length;
		if (rankingChecker > 4) rankingChecker = 4;
		for (int i = 1; i < rankingChecker; i++)
		{
			RaceHorse raceHorse = horseList[rankingData.ranking[i]];
			if (raceHorse.distanceTravelled < (followNearFine)) {
				followSeveralHorse = false;
			}
		}
		
		// スタミナ切れが始まった馬がいる
		bool noStaminaExist = false;
		int noStaminaIndex = -1;
		rankingChecker = rankingData.ranking.Length;
		if (rankingChecker > 3) rankingChecker = 3;
		// The first of the top three (or fewer) horses flagged by checkNoStamina.
		for (int i = 0; i < rankingChecker; i++)
		{
			if (checkNoStamina(rankingData.ranking[i]) == true) {
				noStaminaExist = true;
				noStaminaIndex = i;
				break;
			}
		}

		// phaseLastSpurt moves one step per call: 0, 10, 20, 100, 200, 210, 220, 230, 240, 250,
		// then stays at 300; steps 230 to 250 add no lines when their condition fails, so the next
		// frame goes on to the next step.
		if (comment.phaseLastSpurt == 0)
		{
			updateCommentaryIndex(-1);
			setReplaceCommentCommentary(rankingData.ranking[0]);
			// まだ投げてない場合
			comment.spurt1stNo = rankingData.ranking[0];
			if (DEBUG_COMMENTARY) print("######現在先頭は");
			commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 0);
			comment.phaseLastSpurt = 10;
		}
		else if (comment.phaseLastSpurt == 10)
		{
			updateCommentaryIndex(rankingData.ranking[1]);
			setReplaceCommentCommentary(rankingData.ranking[1]);
			if (DEBUG_COMMENTARY) print("######追走するのは");
			commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 1);
			comment.phaseLastSpurt = 20;
		}
		else if (comment.phaseLastSpurt == 20)
		{
			updateCommentaryIndex(rankingData.ranking[2]);
			setReplaceCommentCommentary(rankingData.ranking[2]);
			if (DEBUG_COMMENTARY) print("######３番手に");
			commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 2);
			comment.phaseLastSpurt = 100;
		}
		else if (comment.phaseLastSpurt == 100)		// １人気馬
		{
			// rank is the position plus one of the popular horse, or 0 if it is not in the
			// ranking, in which case it falls to the held-back block.
			int rank = 0;
			for (int i = 0; i < rankingData.ranking.Length; i++)
			{
				if (rankingData.ranking[i] == comment.popularityRankIndex)
				{
					rank = i + 1;
					break;
				}
			}
			updateCommentaryIndex(comment.popularityRankIndex);
			setReplaceCommentCommentary(comment.popularityRankIndex);
			
			if (rank == 1)
			{
				if (DEBUG_COMMENTARY) print("######＜1人気馬名＞が早くも先頭に");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 3);
			}
			else if (1 < rank && rank <= 4)
			{
				if (DEBUG_COMMENTARY) print("######＜1人気馬名＞は前方の絶好の位置");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 4);
			}
			else if (4 < rank && rank <= 8)
			{
				if (DEBUG_COMMENTARY) print("######＜1人気馬名＞は現在馬群の中団か");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 5);
			}
			else
			{
				if (DEBUG_COMMENTARY) print("######＜1人気馬名＞はまだ後方に待機している");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 6);
			}
			commentReserveList = getEmptyCommentary(1);
			comment.phaseLastSpurt = 200;
		}
		else if (comment.phaseLastSpurt == 200)		// 先頭が３バ身リード以上
		{
			updateCommentaryIndex(-1);
			setReplaceCommentCommentary(rankingData.ranking[0]);

			// Gap in whole units; 4 or more gives block 7; otherwise block 8 if the leader matches
			// spurt1stNo and block 9 if not.
			int distance  = (int)((horseList[rankingData.ranking[0]].distanceTravelled - horseList[rankingData.ranking[1]].distanceTravelled) / RaceUtility.HORSE_ALL_SIZE);
			if (distance >= 4)
			{
				if (DEBUG_COMMENTARY) print("######現在先頭は");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 7);
			}
			else if (comment.spurt1stNo == rankingData.ranking[0])
			{
				if (DEBUG_COMMENTARY) print("######依然として");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 8);
			}
			else
			{
				if (DEBUG_COMMENTARY) print("######ここで先頭が");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 9);
			}
			comment.spurt1stNo = rankingData.ranking[0];
			comment.phaseLastSpurt = 210;
		}
		else if (comment.phaseLastSpurt == 210)		// 先頭が３バ身リードていない
		{
			updateCommentaryIndex(rankingData.ranking[1]);
			setReplaceCommentCommentary(rankingData.ranking[1]);

			// Gap between first and second: 4 or more gives block 10, 1 to 3 gives block 11, and
			// under one unit gives block 12.
			int distance  = (int)((horseList[rankingData.ranking[0]].distanceTravelled - horseList[rankingData.ranking[1]].distanceTravelled) / RaceUtility.HORSE_ALL_SIZE);
			if (distance >= 4)
			{
				if (DEBUG_COMMENTARY) print("######２番手に");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 10);
			}
			else if (1 <= distance && distance < 4)
			{
				if (DEBUG_COMMENTARY) print("######追いかけるのは");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 11);
			}
			else
			{
				if (DEBUG_COMMENTARY) print("######先頭との差はわずか！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 12);
			}
			comment.phaseLastSpurt = 220;
		}
		else if (comment.phaseLastSpurt == 220)		// ２位が３バ身以上離れてない
		{
			updateCommentaryIndex(-1);
			setReplaceCommentCommentary(rankingData.ranking[0]);

			int distance  = (int)((horseList[rankingData.ranking[0]].distanceTravelled - horseList[rankingData.ranking[1]].distanceTravelled) / RaceUtility.HORSE_ALL_SIZE);
			int distance2 = -1;
			if (rankingData.ranking.Length >= 3) {
				// distance2 is the gap from leader to third and is only worked out with 3 or more
				// horses; gaps of 1 and 5 give the two-horse block 15.
				distance2 = (int)( (horseList[rankingData.ranking[0]].distanceTravelled - horseList[rankingData.ranking[2]].distanceTravelled) / RaceUtility.HORSE_ALL_SIZE);
			}
			if (distance >= 6)
			{
				if (DEBUG_COMMENTARY) print("######強い！これは一頭次元が違う");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 13);
			}
			else if (distance >= 3)
			{
				if (DEBUG_COMMENTARY) print("######リードを保っている");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 14);
			}
			else if ( (distance2 != -1) && (distance <= 1) && (distance2 >= 4) ) {
				if (DEBUG_COMMENTARY) print("######勝負は2頭に絞られた！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 15);
			}
			else {
				commentReserveList = getEmptyCommentary(1);
			}
			comment.phaseLastSpurt = 230;
		}
		else if (comment.phaseLastSpurt == 230)		// 猛烈に追い込んできた馬
		{
			if (followExist) {
				updateCommentaryIndex( rankingData.ranking[ followRank ] );
				if (DEBUG_COMMENTARY) print("######＜最速馬名＞がすごい脚！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 16);
			}
			comment.phaseLastSpurt = 240;
		}
		else if (comment.phaseLastSpurt == 240)		// 追走２頭以上
		{
			if (followSeveralHorse) {
				updateCommentaryIndex(-1);
				if (DEBUG_COMMENTARY) print("######さあ大混戦の中最後の叩きあい！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 17);
			}
			comment.phaseLastSpurt = 250;
		}
		else if (comment.phaseLastSpurt == 250)		// スタミナ切れ馬が発生
		{
			if (noStaminaExist) {
				updateCommentaryIndex( rankingData.ranking[noStaminaIndex] );
				setReplaceCommentNoStamina();
				if (DEBUG_COMMENTARY) print("######はここでいっぱいになったか！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 18);
			}
			comment.phaseLastSpurt = 300;
		}
		else if (comment.phaseLastSpurt == 300)		// まだスパート中のレース
		{
			updateCommentaryIndex(-1);
			setReplaceCommentCommentary(rankingData.ranking[0]);

			if (comment.spurt1stNo == rankingData.ranking[0])
			{
				if (DEBUG_COMMENTARY) print("######先頭は！がリード！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 19);
			}
			else
			{
				if (DEBUG_COMMENTARY) print("######先頭をとらえたか！");
				commentReserveList = getCommentary(COMMENT_BLOCK_SPURT, 20);
			}
			comment.spurt1stNo = rankingData.ranking[0];
		}

		if (last < 50f)
		{
			// goal直前処理
			comment.setPhase(0, COMMENT_PHASE_BEFORE_GOALT);
		}
		else
		{
			// スパートの状況確認をし続ける
			comment.doChecking = horseList[rankingData.ranking[0]].didFinish;
			if (comment.doChecking == true) if (DEBUG_COMMENTARY) print("====== goal !!!!");
			comment.setPhase(0, COMMENT_PHASE_SPURT);
		}
	}

	// goal直前のwait
	private void setCommentBeforeGoal()
	{
		if (DEBUG_COMMENTARY) print("================= ゴール直前の待ち last " + (oneRaceData.raceData.distance - horseList[temporaryRaceHorses.ranking[0]].distanceTravelled));
		// Each fetch shows one blank line and asks for a check; the phase repeats until the
		// leader's finish moves slot 0 to RANK_FIRST.
		commentReserveList = getEmptyCommentary(1);

		tempoUpFlag = true;
		comment.doChecking = true;
	}

	// １着コメント
	private void setCommentRankFirst()
	{
		if (DEBUG_COMMENTARY) print("================= １着コメント");
		RaceCollisions rankingData = temporaryRaceHorses;
		updateCommentaryIndex(-1);

		// 残り1000mの時に後方1/3に居た馬が勝ったかどうかをチェックする
		bool wasBestRunner = false;
		// wasBestRunner is true when the winner was in the back third at 1000 m to go.
		if (comment.check1000mPassFromBackList != null) {
			for (int i=0; i<comment.check1000mPassFromBackList.Count; i++) {
				if (rankingData.ranking[0] == (int)comment.check1000mPassFromBackList[i]) {
					wasBestRunner = true;
					break;
				}
			}
		}

		// Takes up to three finish times; in smaller fields the unused entries stay 0.
		int articulation = 3;
		float[] articulationFinishTime = new float[3];
		if (rankingData.ranking.Length < 3) articulation = rankingData.ranking.Length;
		for (int i = 0; i < articulation; i++)
		{
			RaceHorse raceHorse = horseList[rankingData.ranking[i]];
			articulationFinishTime[i] = raceHorse.finishTime;
		}

		// The winning margin in seconds is scaled three ways. A margin of 1.5 gives 6.8 on the
		// first scale and the runaway block. A margin of 0.05 gives 0.5 and 2.5 on the 0.1 and
		// 0.02 scales, and the narrow block 2. A margin of 0.1 gives 0.45 and 1.0, and block 1.
		float topJudgement  = Mathf.Abs(articulationFinishTime[1] - articulationFinishTime[0]) / 0.22f;
		float topJudgement3 = Mathf.Abs(articulationFinishTime[1] - articulationFinishTime[0]) / 0.1f;
		float topJudgement5 = Mathf.Abs(articulationFinishTime[1] - articulationFinishTime[0]) / 0.02f;
		float last3 = Mathf.Abs(articulationFinishTime[2] - articulationFinishTime[0]) / 0.02f;

		// A slow-motion finish comes before every margin test and ends the commentary at once.
		if (temporaryRaceHorses.playSlowMotion)
		{
			if (DEBUG_COMMENTARY) print("######２頭並んで今ゴールイン！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 3);
			comment.setPhase(0, COMMENT_PHASE_END);
		}
		else if (topJudgement >= 6)
		{
			if (DEBUG_COMMENTARY) print("######圧勝！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 0);
			comment.setPhase(0, COMMENT_PHASE_AFTER_GOAL);
		}
		else if (1 <= topJudgement3 && topJudgement <= 0.5)
		{
			if (DEBUG_COMMENTARY) print("######今ゴールイン！１着は");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 1);
			comment.setPhase(0, COMMENT_PHASE_RANK_SECOND);
		}
		else if (1 <= topJudgement5 && topJudgement3 < 1)
		{
			if (DEBUG_COMMENTARY) print("######今ゴールイン！わずかに");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 2);
			comment.setPhase(0, COMMENT_PHASE_AFTER_GOAL);
		}
		else if (articulation > 2 && last3 < 1)
		{
			if (DEBUG_COMMENTARY) print("######一団のまま今ゴールイン！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 4);
			comment.setPhase(0, COMMENT_PHASE_END);
		}
		else if (comment.check1000mTopNoRemoved) {
			if (DEBUG_COMMENTARY) print("######華麗な逃げ切り勝ちを収めました！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 5);
			comment.setPhase(0, COMMENT_PHASE_RANK_SECOND);
		}
		else if (wasBestRunner) {
			if (DEBUG_COMMENTARY) print("######豪快な差し切り勝ち！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 6);
			comment.setPhase(0, COMMENT_PHASE_RANK_SECOND);
		}
		else {
			if (DEBUG_COMMENTARY) print("######今１着でゴールイン！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_FIRST, 7);
			comment.setPhase(0, COMMENT_PHASE_RANK_SECOND);
		}

		// With fewer than three runners the phase becomes END whatever block was chosen.
		if (articulation <= 2) comment.setPhase(0, COMMENT_PHASE_END);
	}

	// ２着コメント
	private void setCommentRankSecond()
	{
		if (DEBUG_COMMENTARY) print("================= ２着コメント");
		RaceCollisions rankingData = temporaryRaceHorses;

		float[] articulationFinishTime = new float[3];
		// Waits for the second horse: it sets the same phase again and leaves the queue empty, so
		// this runs every frame until that horse finishes.
		updateCommentaryIndex(rankingData.ranking[1]);
		
		RaceHorse raceHorse = horseList[rankingData.ranking[1]];
		articulationFinishTime[0] = raceHorse.finishTime;
		if (raceHorse.didFinish == false) {
			comment.setPhase(0, COMMENT_PHASE_RANK_SECOND);
			return;
		}
		raceHorse = horseList[rankingData.ranking[2]];
		articulationFinishTime[1] = raceHorse.finishTime;

		// Margin between second and third: 0.1 s or more gives block 0, from 0.02 up to 0.1 gives
		// block 1, and less gives block 2; 0.04 gives block 1.
		float topJudgement2 = Mathf.Abs(articulationFinishTime[1] - articulationFinishTime[0]) / 0.1f;
		float topJudgement5 = Mathf.Abs(articulationFinishTime[1] - articulationFinishTime[0]) / 0.02f;
		
		if (1 <= topJudgement2)
		{
			if (DEBUG_COMMENTARY) print("######そして２着に");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_SECOND, 0);
		}
		else if (1 <= topJudgement5 && topJudgement2 <= 1)
		{
			if (DEBUG_COMMENTARY) print("######２着は？か！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_SECOND, 1);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######２着以下は混戦です！");
			commentReserveList = getCommentary(COMMENT_BLOCK_RANK_SECOND, 2);
		}
		comment.setPhase(0, COMMENT_PHASE_AFTER_GOAL);
	}
	
	// goal後のレース解説
	private void setCommentAfterGoal()
	{
		if (DEBUG_COMMENTARY) print("================= ゴール後");
		RaceCollisions rankingData = temporaryRaceHorses;
		updateCommentaryIndex(-1);

		setReplaceCommentGoal();

		// Graded races come first, then a win by the popular horse, then a winner with odds of 30
		// or more, then the generic line.
		if (oneRaceData.raceData.rank >= 6)
		{
			// 重賞の場合
			if (DEBUG_COMMENTARY) print("######＜1番手馬名＞が＜レース名＞を制しました！");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_GOAL, 3);
		}
		else if (rankingData.ranking[0] == comment.popularityRankIndex)
		{
			// 人気に応えたら
			if (DEBUG_COMMENTARY) print("######＜1番手馬名＞が人気に応えました！");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_GOAL, 5);
		}
		else if (horseList[rankingData.ranking[0]].winOdds >= 30)
		{
			// 大穴
			if (DEBUG_COMMENTARY) print("######場内がどよめきます！");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_GOAL, 6);
		}
		else
		{
			if (DEBUG_COMMENTARY) print("######勝ったのは");
			commentReserveList = getCommentary(COMMENT_BLOCK_AFTER_GOAL, 7);
		}
		
		// Display stops after this block, and slot 0 set to END makes isCommentary report false
		// once no interruption is pending.
		isStop = true;	// 読みが終わって一息ついたら終わらせる
		comment.setPhase(0, COMMENT_PHASE_END);
	}
	
	//=======================================
	//
	//utility function
	//
	//=======================================
	/// <summary> 馬の名前を返す（自分の馬は色付き） </summary>
	private String getHorseName(int index)
	{
		// Looks up by horse index in both lists; the player's horse is wrapped in bracketed color
		// tags, which getStringLength and getString skip when counting width.
		String replaceString = String.Empty;
		OneRaceHorseData horseData = (OneRaceHorseData)oneRaceData.horseDataList[ index ];
		if (horseData.mine_flg == true) {
			replaceString = replaceString + "[00FF00]";
		}

		replaceString = replaceString + horseList[index].horseName;
		
		if (horseData.mine_flg == true) {
			replaceString = replaceString + "[FFFFFF]";
		}
		
		return replaceString;
	}

	/// <summary> []の中の言葉は流れないので見かけの文字数を数える </summary>
	private int getStringLength(String str)
	{
		// Counts characters outside square brackets, so "[x]AB[y]C" counts 3; an unclosed "["
		// hides everything after it.
		int stringCount = 0;
		Boolean colorStart = false;
		
		for (int i = 0; i < str.Length; i++)
		{ 
			String checkChar = str.Substring(i, 1);
			
			if (colorStart == false)
			{
				if (checkChar.CompareTo("[") == 0)
				{
					colorStart = true;
				}
				else
				{
					stringCount++;
				}
			}
			else
			{
				if (checkChar.CompareTo("]") == 0)
				{
					colorStart = false;
				}
			}
		}
		return stringCount;
	}

	/// <summary> 見かけの文字数で切った文字列を返す </summary>
	private String getString(String str, int strCount)
	{
		// Returns the prefix that ends at the strCount-th visible character, tags included;
		// "[x]AB[y]C" with 2 gives "[x]AB". With 0 it still returns up to the first visible
		// character, because the count is raised before the test.
		int stringCount = 0;
		Boolean colorStart = false;
		String returnString = String.Empty;
		
		for (int i = 0; i < str.Length; i++)
		{ 
			String checkChar = str.Substring(i, 1);
			returnString += checkChar;
			
			if (colorStart == false)
			{
				if (checkChar.CompareTo("[") == 0)
				{
					colorStart = true;
				}
				else
				{
					stringCount++;
					if (strCount <= stringCount)
					{
						break;
					}
				}
			}
			else
			{
				if (checkChar.CompareTo("]") == 0)
				{
					colorStart = false;
				}
			}
		}
		return returnString;
	}

	// かかる瞬間かどうかチェック
	private Boolean checkKakari(int index)
	{
		// Applies only before the spurt phases, and matches a horse whose maxSpeed is within 0.01
		// of SPEED_EXCITEMENT_HI.
		if (comment.peekPhase(false) < COMMENT_PHASE_SPURT) {
			float speed = horseList[index].maxSpeed;
			if ((RaceUtility.SPEED_EXCITEMENT_HI - 0.01f <= speed) && (speed <= RaceUtility.SPEED_EXCITEMENT_HI + 0.01f)) {
				return true;
			}
		}
		return false;
	}

	// 行きたがりかどうかチェック
	private Boolean checkStall(int index)
	{
		// Same tolerance test against SPEED_EXCITEMENT_LOW, and it applies in any phase.
		float speed = horseList[index].maxSpeed;
		if ((RaceUtility.SPEED_EXCITEMENT_LOW - 0.01f <= speed) && (speed <= RaceUtility.SPEED_EXCITEMENT_LOW + 0.01f)) {
			return true;
		}
		return false;
	}

	// スタミナ切れ発生チェック
	private Boolean checkNoStamina(int index)
	{
		RaceHorse raceHorse = horseList[index];
		
		// A zero debugNoStaminaLength means the horse has no stamina drop point; otherwise the
		// flag holds from the moment it has run that far.
		if (raceHorse.debugNoStaminaLength != 0f && raceHorse.distanceTravelled >= raceHorse.debugNoStaminaLength) {
			return true;
		}
		
		return false;
	}

	/// <summary> レースの強制終了（コースアウトした時に呼ぶ） </summary>
	public void forceCommentaryEnd()
	{
		// Only slot 0 is set; a pending slot 1 interruption is still returned by peekPhase until
		// it is fetched.
		comment.setPhase(0, COMMENT_PHASE_END);
	}

	/// <summary> カメラに解説したい馬を指定する </summary>
	private void updateCommentaryIndex(int index)
	{
		// The camera is found by name on first use and cached.
		if (raceCamera == null) {
			GameObject camera = GameObject.Find("Camera(3D)");
			raceCamera = camera.GetComponent<RaceCamera>();
		}

		if (raceCamera != null) {
			// Passes either a horse index or a negative value set by the calling phase; the camera
			// interprets commentaryIndex.
			raceCamera.commentaryIndex = index;
		}
	}

	/// <summary> Commentクラス </summary>
	public class Comment
	{
		public GameObject raceManagerObject = null;
		public GameObject[] raceHorsesObject = null;

		/// <summary>
		/// Created with two slots in Awake and read and written only through peekPhase and
		/// setPhase.
		/// </summary>
		public int[] phaseStack = null;

		/// <summary>
		/// Starts at 1 because position 0 is covered by the lead comment.
		/// </summary>
		public int currentRank = 1;				// 中盤コメントの現在位置
		public bool doChecking = false;			// 途中経過処理をしてるかどうかのチェッカー
		public bool didCheck1000m = false;		// 1000m通過コメントを済んだ
		public bool didCheckStand = false;		// 正面スタンド前のコメントを済んだ
		public bool didCheckLastCorner = false;	// ラストコーナー通過
		public bool didCheckLastSpurt = false;	// ラストスパート通過
		public bool didCheckLast1000m = false;	// 残り1000m通過
		public bool didFirstRank = false;		// 順位発表最初のコメントを済んだ
		public bool didLastRank = false;		// 最後尾のコメントを済んだ
		
		public int leadingHorseIndex = 0;		// 順位変化していく馬Index値
		public int leadingHorsePrevIndex = 0;	// 1つ前の順位馬
		public int phaseLastSpurt = 0;			// 最後のスパートセリフフェーズカウンター
		public int rachHorsesCount = 0;			// 出走した馬の数

		public Boolean startWait03 = false;		// 馬のばらつきを記憶用
		public Boolean startWait07 = false;		// 馬のばらつきを記憶用

		public float pass1000mTime = 0f;		// 1000m通過した時間を保管

		public int spurt1stNo = -1;				// スパート開始時の先頭の馬Index値
		public int popularityRankIndex = -1;	// 一人気馬
		public int checkLastStandLenth = 99999;	// 正面スタンド前でセリフが来る位置
		public int checkLastCornerLength = 99999;// ラスト前最終コーナー判定位置初期値
		public ArrayList check1000mPassFromBackList; // 1000m通過時点の後方1/3に居たIndex値のarray
		public bool check1000mTopNoRemoved = true;	// 1000m通過時点で1位の馬が残り1000mを0まで１位を維持した
		public int check1000mTNR_TopIndex = -1;	// 残り1000m時の１位のインデックス値

		/// <summary> 今のフェーズを見る（内部値をいじる場合のみ別変数の宣言が必要） </summary>
		public int peekPhase(bool removeStack = false)
		{
			// Slot 1 wins when set. With slot 0 at 60 and slot 1 at 100, peekPhase(false) returns
			// 100 and keeps it; peekPhase(true) returns 100 and clears slot 1, so the next call
			// returns 60.
			if (phaseStack[1] != COMMENT_PHASE_NO_STACKED) {
				int intro = phaseStack[1];
				if (removeStack) phaseStack[1] = COMMENT_PHASE_NO_STACKED;
				return intro;
			}
			return phaseStack[0];
		}
		
		/// <summary> 次のフェーズ値をセットする </summary>
		public void setPhase(int index, int phase)
		{
			// index must be 0 or 1; 0 moves the main sequence and 1 queues an interruption,
			// replacing one that has not yet been read.
			phaseStack[index] = phase;
		}
	}
}
