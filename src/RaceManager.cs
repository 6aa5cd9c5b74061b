/*
 * Sets up a race from one OneRaceData: course, horses and start gate. It runs the whole race once
 * without models to fix the result, then plays it visibly through a chain of phases: opening
 * camera, race, skipped, after goal, replay and result board. settingOneRaceData, or its coroutine
 * form, must run before FastBurn. FastBurn sets didFastBurn, and Update waits for that flag before
 * it opens the gate. The phase field, the static RaceUtility.HORSE_AMOUNT and one-shot flags such
 * as callOnceAtStart, swappedSkipButton and replayDisplay are shared across Update, the touch
 * handlers and the begin* methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceManager : RaceCourses
{
	/// <summary>
	/// Built in Awake and exposed read-only through raceHorses; it holds every per-horse array this
	/// class reads.
	/// </summary>
	private RaceHorses _raceHorses;

	/// <summary>
	/// -1 means no player horse. storedPlayerRaceHorseAccesser sets it, and both cut-in methods
	/// skip the player branch while it is -1.
	/// </summary>
	private int _playerHorseNumber = -1;

	private RaceCamera _raceCamera;

	/// <summary>
	/// Holds one of the *_PHASE constants; skipButtonTouchHandler compares it with &gt;=, so the
	/// numeric order of those constants matters.
	/// </summary>
	public int phase;

	public GameObject debugResult;

	private string _raceName = "default";

	private int _raceID;

	private int _randDate;

	private int _raceRank;

	private int _raceGrassCondition;

	private int _raceDirtCondition;

	private bool _didFastBurn;

	/// <summary>
	/// Set by _raceBeginHandler; once true, Update stops calling raceBeginHandler each frame.
	/// </summary>
	private bool _callOnceAtStart;

	public int[] ranking;

	/// <summary>
	/// Passed to raceHorses.move every update; beginReplay lowers it to 0.75 so the replay runs at
	/// three quarters speed.
	/// </summary>
	private float timeMultiplier = 1f;

	public bool playSlowMotion;

	public bool playerInSlowMotion;

	private bool _raceEndFlg;

	private GameObject _raceCommentaryObj;

	private RaceCommentary _raceCommentary;

	/// <summary>
	/// Makes startBeforeComment run only once, on the first frame Update may start the race.
	/// </summary>
	private bool _raceCommentaryBeforeFlag;

	public OneRaceData raceData;

	/// <summary>
	/// One count a horse: settingOneRaceData sizes it again with the race's horse count.
	/// </summary>
	private int[] _abilityInvocation = new int[RaceUtility.HORSE_AMOUNT];

	private RaceAbilityInvokeCutInManager _abilityCutInManager;

	private GameObject raceGate;

	/// <summary>
	/// Makes raceEndHandler act only on the first RACE_FINISHED_EVENT.
	/// </summary>
	private bool raceDidFinish;

	private int horseAmount = RaceUtility.HORSE_AMOUNT;

	/// <summary>
	/// Ensures onSkipToFinishEvent is raised and phase moved to SKIPPED_PHASE only once.
	/// </summary>
	private bool swappedSkipButton;

	private bool fadedJingle;

	/// <summary>
	/// Lets the replay play only once; a later beginReplay call goes straight to the result board.
	/// </summary>
	private bool replayDisplay;

	private const int MINIMUM_GATE_FOCUS_REQUIREMENT = 6;

	/// <summary>
	/// Phase values run in the order a race moves through them, from OPENING_PHASE (0) to
	/// WINNING_RUN_PHASE (6).
	/// </summary>
	private const int OPENING_PHASE = 0;

	private const int RACE_PHASE = 1;

	private const int SKIPPED_PHASE = 2;

	public const int AFTER_GOAL_PHASE = 3;

	public const int REPLAY_PHASE = 4;

	private const int RESULT_BOARD_PHASE = 5;

	private const int WINNING_RUN_PHASE = 6;

	/// <summary>
	/// Awake sets this true, so a caller must set it false after Awake and before Start to keep
	/// Start from adding RaceOpeningCamera.
	/// </summary>
	public bool UseOpeningCamera
	{
		private get;
		set;
	}

	/// <summary>
	/// Dereferenced without a null check by jumpToResultPage, alterUIForReplay and
	/// destroyPersistentUIObjects, so it must be assigned before any of them runs.
	/// </summary>
	public GameObject DepencencyLayerObject
	{
		get;
		set;
	}

	private event Action onSkipToFinishEvent;

	public event Action OnSkipToFinishEvent
	{
		add
		{
			onSkipToFinishEvent += value;
		}
		remove
		{
			onSkipToFinishEvent -= value;
		}
	}

	private event Action onStartGateEvent;

	public event Action OnStartGateEvent
	{
		add
		{
			onStartGateEvent += value;
		}
		remove
		{
			onStartGateEvent -= value;
		}
	}

	private event Action onStartReplayEvent;

	public event Action OnStartReplayEvent
	{
		add
		{
			onStartReplayEvent += value;
		}
		remove
		{
			onStartReplayEvent -= value;
		}
	}

	/// <summary>
	/// Creates the horse set under this transform and caps the frame rate at 30. It subscribes
	/// raceEndHandler before any race is set up, so the first finish is caught.
	/// </summary>
	private void Awake()
	{
		_raceHorses = new RaceHorses(base.transform);
		Application.targetFrameRate = 30;
		_raceHorses.RACE_FINISHED_EVENT += raceEndHandler;
		UseOpeningCamera = true;
	}

	private void Start()
	{
		if (UseOpeningCamera)
		{
			GameObject.Find("Camera(3D)").AddComponent<RaceOpeningCamera>();
		}
		phase = OPENING_PHASE;
	}

	/// <summary>
	/// Each frame it mirrors slow-motion flags while racing. Once the fast burn is done, the race
	/// has not begun and no layer is loading, it moves to the race phase, fades the jingle, starts
	/// pre-race commentary and tries to begin. It then advances the running race and handles the
	/// skip button and taps.
	/// </summary>
	private void Update()
	{
		if (phase == RACE_PHASE)
		{
			playSlowMotion = raceHorses.playSlowMotion;
			playerInSlowMotion = raceHorses.playerInSlowMotion;
		}
		// With commentary, raceBeginHandler may hold back until the commentary is ready, so this
		// block repeats each frame until callOnceAtStart turns true.
		if (didFastBurn && !callOnceAtStart && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			if (phase == OPENING_PHASE)
			{
				TransitionPhaseToRace();
			}
			if (phase == RACE_PHASE && !fadedJingle)
			{
				SoundManager.stopJingle(3f);
				fadedJingle = true;
			}
			if (raceCommentary != null && !raceCommentaryBeforeFlag)
			{
				raceCommentaryBeforeFlag = true;
				raceCommentary.startBeforeComment();
			}
			raceBeginHandler();
		}
		if (raceHorses.areRacing)
		{
			raceUpdateHandler();
		}
		changeSkipButtonToFinish();
		checkAllowFullScreenSkip();
	}

	/// <summary>
	/// If "Camera(3D)" is missing, phase stays OPENING_PHASE and Update retries next frame.
	/// Otherwise the opening camera is swapped for RaceCamera, focus and the start-dash cut-in are
	/// set, and the race phase begins.
	/// </summary>
	private void TransitionPhaseToRace()
	{
		GameObject gameObject = GameObject.Find("Camera(3D)");
		if (!(gameObject == null))
		{
			UnityEngine.Object.Destroy(gameObject.GetComponent<RaceOpeningCamera>());
			raceCamera = gameObject.AddComponent<RaceCamera>();
			raceCamera.Initialize(this);
			setCameraFocus();
			abilityCutinStart();
			phase = RACE_PHASE;
		}
	}

	/// <summary>
	/// Uses the data's distance, except racetrack_id 12, which is forced to 2394; a distance of
	/// 2400 there becomes 2394.
	/// </summary>
	private void retrievCourseLength(ref int io_courseLength, OneRaceData i_data)
	{
		io_courseLength = i_data.raceData.distance;
		if (i_data.raceData.racetrack_id == 12)
		{
			io_courseLength = 2394;
			Debug.Log("Long Champ course length => " + i_data.raceData.distance + " set to " + io_courseLength);
		}
	}

	/// <summary>
	/// Course length must be fixed before retrieveCourse, which takes it as an argument. The course
	/// geometry from the base class is then handed to the horses.
	/// </summary>
	private void settingCourse(OneRaceData i_data)
	{
		int io_courseLength = 0;
		retrievCourseLength(ref io_courseLength, i_data);
		courseLength = io_courseLength;
		retrieveCourse(i_data.raceData.racetrack_id, i_data.raceData.ground, courseLength, i_data.raceData.inout);
		raceHorses.setCourse(course, tailEntryIndex, courseEntryIndex, courseExtension, spreadDistance, mainCourseSlopeCalculator, extensionCourseSlopeCalculator);
		// Only on racetrack 3 at exactly 1000 is horse collision detection turned off.
		if (i_data.raceData.racetrack_id == 3 && courseLength == 1000)
		{
			raceHorses.detectCollisions = false;
		}
	}

	private void settingRaceHorses(OneRaceData i_data)
	{
		raceHorses.setHorses(courseLength, initialDirection, inverse, i_data.raceData.ground);
	}

	private void settingRaceHorsesParameters(OneRaceData i_data)
	{
		raceHorses.setSpeeds(i_data);
		raceHorses.resetRace();
	}

	/// <summary>
	/// Loads the gate prefab and adds RaceGate if the prefab lacks it. setGate reads horses[0], so
	/// settingRaceHorses must run first.
	/// </summary>
	private void settingGate(OneRaceData i_data)
	{
		raceGate = this.InstantiateWithoutClone(Resources.Load("prefabs/race/raceSceneObjects/gate"));
		if (!(raceGate == null))
		{
			// This local shadows the field; this.raceGate is the GameObject, the local is its
			// component.
			RaceGate raceGate = this.raceGate.GetComponent<RaceGate>();
			if (raceGate == null)
			{
				raceGate = this.raceGate.AddComponent<RaceGate>();
			}
			raceGate.setGate(i_data.raceData.racetrack_id, initialDirection, raceHorses.horses[0]);
		}
	}

	/// <summary>
	/// An out-of-range index clears the player horse. With 10 horses, index 10 sets -1 and returns
	/// null, while index 3 returns horses[3].
	/// </summary>
	public RaceHorse storedPlayerRaceHorseAccesser(int i_index)
	{
		if (i_index < 0 || i_index >= raceHorses.horses.Length)
		{
			_playerHorseNumber = -1;
			raceHorses.playerRaceHorse = null;
		}
		else
		{
			_playerHorseNumber = i_index;
			raceHorses.playerRaceHorse = raceHorses.horses[_playerHorseNumber];
		}
		return raceHorses.playerRaceHorse;
	}

	/// <summary>
	/// Overwrites the static RaceUtility.HORSE_AMOUNT that every loop here uses as its bound, and
	/// resizes _abilityInvocation to match. Steps run course, then horses, then gate, since each
	/// step needs the one before.
	/// </summary>
	public void settingOneRaceData(OneRaceData data)
	{
		raceData = data;
		RaceUtility.HORSE_AMOUNT = data.horseDataList.Count;
		horseAmount = data.horseDataList.Count;
		_abilityInvocation = new int[horseAmount];
		settingCourse(data);
		settingRaceHorses(data);
		settingGate(data);
	}

	public IEnumerator settingOneRaceDataOnBackground(OneRaceData data)
	{
		yield return StartCoroutine(settingOneRaceDataOnBackgroundProcess(data));
	}

	/// <summary>
	/// Same steps as settingOneRaceData, with one frame yielded after the course and another after
	/// the horses to spread the load.
	/// </summary>
	private IEnumerator settingOneRaceDataOnBackgroundProcess(OneRaceData data)
	{
		raceData = data;
		RaceUtility.HORSE_AMOUNT = data.horseDataList.Count;
		horseAmount = data.horseDataList.Count;
		_abilityInvocation = new int[horseAmount];
		settingCourse(data);
		yield return null;
		settingRaceHorses(data);
		yield return null;
		settingGate(data);
	}

	/// <summary>
	/// For each index i it collects the values at i from the horses' result arrays, with "ranking"
	/// set to i, and stores them under key resultRanking[i]. If resultRanking[0] is 7, key 7 holds
	/// ranking 0. A repeated key makes Hashtable.Add throw.
	/// </summary>
	public Hashtable getPriorCalculationDataArray()
	{
		Hashtable hashtable = new Hashtable();
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			Hashtable hashtable2 = new Hashtable();
			hashtable2.Add("ranking", i);
			hashtable2.Add("time", raceHorses.finishTime[i]);
			hashtable2.Add("time3f", raceHorses.firstTime3F[i]);
			hashtable2.Add("time4f", raceHorses.firstTime4F[i]);
			hashtable2.Add("raceCommentNumber", raceHorses.raceCommentNumber[i]);
			hashtable2.Add("raceCommentGateTime", raceHorses.raceCommentGateTime[i]);
			hashtable2.Add("racePhysicalState", raceHorses.racePhysicalState[i]);
			hashtable.Add(raceHorses.resultRanking[i], hashtable2);
		}
		return hashtable;
	}

	/// <summary>
	/// Without commentary the race starts as soon as the fast burn is done. With commentary it also
	/// waits for isCommentaryStartWait and for loading to end, and only that path raises
	/// onStartGateEvent.
	/// </summary>
	public void raceBeginHandler()
	{
		if (raceCommentary == null)
		{
			if (didFastBurn)
			{
				_raceBeginHandler();
				if (raceGate != null)
				{
					raceGate.GetComponent<RaceGate>().openGate();
				}
			}
		}
		else if (didFastBurn && raceCommentary.isCommentaryStartWait() && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			_raceBeginHandler();
			if (raceGate != null)
			{
				raceGate.GetComponent<RaceGate>().openGate();
			}
			if (this.onStartGateEvent != null)
			{
				this.onStartGateEvent();
			}
		}
	}

	/// <summary>
	/// Resets horse positions from the fast-burn end state, switches to visible models, starts
	/// commentary and the camera, and sets callOnceAtStart.
	/// </summary>
	private void _raceBeginHandler()
	{
		raceHorses.resetRace();
		raceHorses.useModels = true;
		raceHorses.areRacing = true;
		if (raceCommentary != null)
		{
			raceCommentary.startRaceComment();
		}
		callOnceAtStart = true;
		if (raceCamera != null)
		{
			raceCamera.enableCamera();
		}
	}

	/// <summary>
	/// Adds a RaceWinningRun to the winning horse on each call, copies the horse and its slope
	/// calculator, starts the run, and returns the horse's GameObject.
	/// </summary>
	public GameObject raceWinningRunHandler(bool isOversea, bool raceRank = false)
	{
		RaceWinningRun orAddComponent = raceHorses.winningHorse.gameObject.AddComponent<RaceWinningRun>();
		orAddComponent.winningHorse = raceHorses.winningHorse;
		orAddComponent.mainCourseSlopeCalculator = raceHorses.winningHorse.mainCourseSlopeCalculator;
		orAddComponent.winningHorse.disableAnimationEvent(false);
		orAddComponent.startPosition = raceHorses.winningRunStartPosition;
		orAddComponent.isG1 = raceRank;
		orAddComponent.overseas = isOversea;
		orAddComponent.beginWinningRun();
		Debug.Log("WinningRun - the winning horse was " + raceHorses.winningHorse.horseName);
		return orAddComponent.gameObject;
	}

	/// <summary>
	/// Called every frame. When the leading horse passes its last-100 mark, it raises
	/// onSkipToFinishEvent once and moves to SKIPPED_PHASE, after which the skip button leads to
	/// the result page.
	/// </summary>
	public void changeSkipButtonToFinish()
	{
		if (!swappedSkipButton && raceHorses.leadingHorse.passedLast100)
		{
			if (this.onSkipToFinishEvent != null)
			{
				this.onSkipToFinishEvent();
			}
			swappedSkipButton = true;
			phase = SKIPPED_PHASE;
		}
	}

	/// <summary>
	/// Moves horses by timeMultiplier, refreshes ability cut-ins and runs the RaceSensorFast added
	/// by FastBurn. Ranking is published only after the fast burn, not during the hidden run.
	/// </summary>
	private void raceUpdateHandler()
	{
		if (raceHorses.areRacing)
		{
			raceHorses.move(timeMultiplier);
			abilityEffectChange();
			base.gameObject.GetComponent<RaceSensorFast>().update();
			if (didFastBurn)
			{
				ranking = raceHorses.ranking;
			}
		}
	}

	/// <summary>
	/// From SKIPPED_PHASE on, the tap leaves for the result page and removes the finish line;
	/// earlier, it skips the running race.
	/// </summary>
	public void skipButtonTouchHandler()
	{
		if (phase >= SKIPPED_PHASE)
		{
			jumpToResultPage();
			UnityEngine.Object.Destroy(GameObject.Find("finishLine"));
		}
		else
		{
			beginSkip();
		}
		SoundManager.playSe(SoundManager.SE.BUTTON_SCROLL);
	}

	/// <summary>
	/// At race start, each player ability whose effect range is ALL or START_DASH is marked as
	/// cut-in done. The highest-priority one plays unless the RACE_ABILITY_VIEW preference is
	/// nonzero.
	/// </summary>
	private void abilityCutinStart()
	{
		if (_playerHorseNumber != -1 && !(_abilityCutInManager == null))
		{
			List<RaceAbility.CutinInformation> list = new List<RaceAbility.CutinInformation>();
			List<RaceHorse.AbilityViewInfo> abilityViewList = raceHorses.horses[_playerHorseNumber].abilityViewList;
			for (int i = 0; i < abilityViewList.Count; i++)
			{
				if (abilityViewList[i].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_ALL || abilityViewList[i].effectRange == RaceUtility.ABILITY_EFFECT_RANGE_START_DASH)
				{
					abilityViewList[i].cutinFinishFlag = 1;
					list.Add(abilityViewList[i].cutinInformation);
				}
			}
			if (list.Count > 0 && PreviewLabs.PlayerPrefs.GetInt("RACE_ABILITY_VIEW", 0) == 0)
			{
				RaceAbility.CutinInformation cutinInformation = RaceAbility.CutinInformation.PickupCutinInformationShow1stPriority(list);
				_abilityCutInManager.PlayLWFSelfCutIn(cutinInformation);
			}
		}
	}

	/// <summary>
	/// Records each horse's ability invocation count, forced to 0 outside RACE_PHASE and
	/// SKIPPED_PHASE. It then shows or hides cut-ins for the player horse and for the horse with
	/// pointerType 2. abilityHashId 0 means no cut-in is shown.
	/// </summary>
	private void abilityEffectChange()
	{
		int num = -1;
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			int num2 = 0;
			if (phase == RACE_PHASE || phase == SKIPPED_PHASE)
			{
				num2 = raceHorses.horses[i].abilityInvocationCount;
			}
			_abilityInvocation[i] = num2;
			// If several horses have pointerType 2, the last index wins.
			if (raceHorses.horses[i].pointerType == 2)
			{
				num = i;
			}
		}
		if (_abilityCutInManager == null)
		{
			return;
		}
		if (_playerHorseNumber != -1)
		{
			List<RaceHorse.AbilityViewInfo> abilityViewList = raceHorses.horses[_playerHorseNumber].abilityViewList;
			List<RaceAbility.CutinInformation> list = new List<RaceAbility.CutinInformation>();
			for (int j = 0; j < abilityViewList.Count; j++)
			{
				// Shows a self cut-in only for an invoked ability not yet on screen. Its cut-in
				// animation is queued only the first time, tracked by cutinFinishFlag.
				if (0 < _abilityInvocation[_playerHorseNumber] && abilityViewList[j].isInvocation == 1 && abilityViewList[j].abilityHashId == 0)
				{
					abilityViewList[j].abilityHashId = _abilityCutInManager.SelfCutInShow(abilityViewList[j].abilityName, _playerHorseNumber);
					if (abilityViewList[j].cutinFinishFlag == 0)
					{
						abilityViewList[j].cutinFinishFlag = 1;
						list.Add(abilityViewList[j].cutinInformation);
					}
				}
				// When the horse's count drops to 0 or the ability stops, its shown cut-in is
				// hidden and its hash cleared, so a later invocation can show it again.
				if (_abilityInvocation[_playerHorseNumber] == 0 || abilityViewList[j].isInvocation == 0)
				{
					if (abilityViewList[j].abilityHashId != 0)
					{
						_abilityCutInManager.SelfCutInHide(abilityViewList[j].abilityHashId);
						abilityViewList[j].abilityHashId = 0;
					}
				}
			}
			if (list.Count > 0 && PreviewLabs.PlayerPrefs.GetInt("RACE_ABILITY_VIEW", 0) == 0)
			{
				RaceAbility.CutinInformation cutinInformation = RaceAbility.CutinInformation.PickupCutinInformationShow1stPriority(list);
				_abilityCutInManager.PlayLWFSelfCutIn(cutinInformation);
			}
		}
		if (num == -1)
		{
			return;
		}
		List<RaceHorse.AbilityViewInfo> abilityViewList2 = raceHorses.horses[num].abilityViewList;
		for (int k = 0; k < abilityViewList2.Count; k++)
		{
			// Same show and hide rules as the player loop, through the Other* calls; no cut-in
			// animation is queued for this horse.
			if (0 < _abilityInvocation[num] && abilityViewList2[k].isInvocation == 1 && abilityViewList2[k].abilityHashId == 0)
			{
				abilityViewList2[k].abilityHashId = _abilityCutInManager.OtherCutInShow(abilityViewList2[k].abilityName, num);
			}
			if (_abilityInvocation[num] == 0 || abilityViewList2[k].isInvocation == 0)
			{
				if (abilityViewList2[k].abilityHashId != 0)
				{
					_abilityCutInManager.OtherCutInHide(abilityViewList2[k].abilityHashId);
					abilityViewList2[k].abilityHashId = 0;
				}
			}
		}
	}

	/// <summary>
	/// Reached when a tap hits no collider. After the goal it starts the replay; during the replay
	/// it jumps to the result board; other phases ignore it.
	/// </summary>
	private void skipScreenTouchHandler()
	{
		switch (phase)
		{
		case AFTER_GOAL_PHASE:
			beginReplay();
			raceCamera.didSkipAfterGoal = true;
			break;
		case REPLAY_PHASE:
			beginResultBoard();
			break;
		}
	}

	/// <summary>
	/// Runs once per race and keeps areRacing true, so raceUpdateHandler keeps moving horses past
	/// the line. raceCamera must already exist here.
	/// </summary>
	private void raceEndHandler()
	{
		if (!raceDidFinish)
		{
			raceDidFinish = true;
			raceHorses.areRacing = true;
			raceCamera.raceEndedHandler();
		}
	}

	/// <summary>
	/// Removes the gate, begins the race and calls raceHorses.skip. When skipTime is 0 or less, the
	/// skip camera takes over.
	/// </summary>
	private void beginSkip()
	{
		SoundManager.stopJingle(0f);
		if (raceGate != null)
		{
			UnityEngine.Object.Destroy(raceGate);
		}
		_raceBeginHandler();
		changeSkipButtonToFinish();
		if (raceCommentary != null)
		{
			raceCommentary.skipRaceComment();
		}
		raceHorses.areRacing = raceHorses.useModels = true;
		raceHorses.skip();
		if (raceHorses.skipTime <= 0)
		{
			raceCamera.activateSkipCamera();
		}
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			// Each horse's looping run animation starts at MyRand rand(10) scaled by 0.1, so
			// horses start their loops at different offsets.
			raceHorses.horses[i].horseAnimation.playAnimationNow("horseJockeyRun", MyRand.getInstance().rand(10) * 0.1f, WrapMode.Loop);
		}
		phase = SKIPPED_PHASE;
	}

	/// <summary>
	/// The replay plays only if slow motion was used and no replay was shown yet: speed drops to
	/// 0.75, sounds stop and the replay UI appears. Otherwise it goes straight to the result board.
	/// onStartReplayEvent fires in both cases.
	/// </summary>
	public void beginReplay()
	{
		raceHorses.disableAnimationEvents();
		if (playSlowMotion && !replayDisplay)
		{
			replayDisplay = true;
			UnityEngine.Object.Destroy(GameObject.Find("raceFinishLineEffect(Clone)"));
			timeMultiplier = 0.75f;
			raceHorses.areRacing = raceHorses.useModels = true;
			raceCamera.activateReplayCamera();
			raceHorses.replay();
			phase = REPLAY_PHASE;
			alterUIForReplay();
			for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
			{
				raceHorses.horses[i].horseAnimation.allowSound = false;
			}
			SoundManager.stopEnv(SoundManager.ENV.CHEER);
			Debug.Log("STOP CHEER");
			SoundManager.stopEnv(SoundManager.ENV.RAIN);
			if (!playerInSlowMotion)
			{
				Debug.Log("Add endReplay Coroutine");
				// Started by name, so renaming endReplay breaks this without a compile error.
				StartCoroutine("endReplay");
			}
		}
		else
		{
			beginResultBoard();
		}
		if (this.onStartReplayEvent != null)
		{
			this.onStartReplayEvent();
		}
	}

	/// <summary>
	/// Hides all horse models and sounds, ends commentary and sets RESULT_BOARD_PHASE. It removes
	/// the replay icon that alterUIForReplay named "blinkingReplay".
	/// </summary>
	public void beginResultBoard()
	{
		raceHorses.disableAnimationEvents();
		raceCamera.lookAtTargetRelease();
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			raceHorses.horses[i].horseAnimation.allowSound = false;
			raceHorses.horses[i].useModel = false;
		}
		SoundManager.stopEnv(SoundManager.ENV.CHEER);
		Debug.Log("STOP CHEER");
		SoundManager.stopEnv(SoundManager.ENV.RAIN);
		raceEndFlg = true;
		if (raceCommentary != null)
		{
			raceCommentary.forceCommentaryEnd();
		}
		phase = RESULT_BOARD_PHASE;
		destroyPersistentUIObjects();
		UnityEngine.Object.Destroy(GameObject.Find("blinkingReplay"));
	}

	/// <summary>
	/// Tries LayerRaceRace first, then the online layer when race_type is 1, then the offline layer
	/// when race_type is 0. The first match handles the result page.
	/// </summary>
	public void jumpToResultPage()
	{
		SoundManager.stopEnv(SoundManager.ENV.RAIN);
		LayerRaceRace component = DepencencyLayerObject.GetComponent<LayerRaceRace>();
		if (component != null)
		{
			component.end();
			component.playerWinnersCircleJingle();
			Debug.Log("player from RaceManager");
			return;
		}
		if (raceData.raceData.race_type == 1)
		{
			LayerOnlineRaceSceneRace component2 = DepencencyLayerObject.GetComponent<LayerOnlineRaceSceneRace>();
			if (component2 != null)
			{
				component2.end();
				component2.playerWinnersCircleJingle();
				Debug.Log("player from RaceManager");
				return;
			}
		}
		if (raceData.raceData.race_type == 0)
		{
			LayerOfflineRaceRun component3 = DepencencyLayerObject.GetComponent<LayerOfflineRaceRun>();
			if (component3 != null)
			{
				component3.RaceRunFinishing();
			}
		}
	}

	/// <summary>
	/// On a click, it casts a ray from the GUI camera. Hitting "ButtonNext" counts as the skip
	/// button, hitting another collider does nothing, and hitting nothing counts as a screen tap.
	/// </summary>
	private void checkAllowFullScreenSkip()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		Camera camera = GameObject.Find("Camera(GUI)").GetComponent<Camera>();
		if (!(camera != null))
		{
			return;
		}
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(ray.origin, ray.direction * 10f, Color.yellow);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo))
		{
			if (hitInfo.collider.gameObject.name == "ButtonNext")
			{
				skipButtonTouchHandler();
			}
		}
		else
		{
			skipScreenTouchHandler();
		}
	}

	/// <summary>
	/// Ends a replay after 10 seconds when the player horse is not in slow motion.
	/// </summary>
	private IEnumerator endReplay()
	{
		yield return new WaitForSeconds(10f);
		Debug.Log("begin boards");
		beginResultBoard();
	}

	/// <summary>
	/// Restyles the commentary backdrop for the replay, removes its RaceCommentary component and
	/// the "clipping" object, and adds the replay icon under "Anchor(Bottom)".
	/// </summary>
	private void alterUIForReplay()
	{
		destroyPersistentUIObjects();
		GameObject gameObject = DepencencyLayerObject.FindChildObject("Anchor(Bottom)/raceCommentary(Clone)");
		if (!(gameObject != null))
		{
			return;
		}
		Transform transform = gameObject.transform.Find("Sprite (back)");
		if (transform != null)
		{
			transform.transform.localPosition = new Vector3(0f, -430f, 0f);
			transform.transform.localScale = new Vector3(640f, 290f, 0f);
		}
		UnityEngine.Object.Destroy(gameObject.GetComponent<RaceCommentary>());
		UnityEngine.Object.Destroy(GameObject.Find("clipping"));
		GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("prefabs/race/raceSceneObjects/goalReplayIcon")) as GameObject;
		GameObject gameObject3 = DepencencyLayerObject.FindChildObject("Anchor(Bottom)");
		gameObject2.transform.parent = gameObject3.transform;
		// beginResultBoard finds and destroys the icon by this name.
		gameObject2.name = "blinkingReplay";
		gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject2.transform.localPosition = new Vector3(0f, -248f, 0f);
	}

	private void destroyPersistentUIObjects()
	{
		UnityEngine.Object.Destroy(DepencencyLayerObject.FindChildObject("Anchor(Bottom)/cameraControls"));
	}

	/// <summary>
	/// Runs the whole race in one call without models, looping raceUpdateHandler until areRacing
	/// turns false. It then fixes the ranks, sets didFastBurn and resets the horses for the visible
	/// run. RaceSensorFast is added here because raceUpdateHandler needs it.
	/// </summary>
	public void FastBurn(OneRaceData i_oneRaceData)
	{
		settingRaceHorsesParameters(i_oneRaceData);
		base.gameObject.AddComponent<RaceSensorFast>();
		raceHorses.useModels = false;
		raceHorses.areRacing = true;
		raceHorses.skipTime = i_oneRaceData.raceData.skip_time;
		while (raceHorses.areRacing)
		{
			raceUpdateHandler();
		}
		raceHorses.setHorseFastBurnRank();
		didFastBurn = true;
		raceHorses.resetRace();
	}

	public IEnumerator FastBurnOnBackground(OneRaceData i_oneRaceData)
	{
		yield return StartCoroutine(FastBurnOnBackgroundProcess(i_oneRaceData));
	}

	/// <summary>
	/// Same hidden run as FastBurn, but it yields a frame each time 0.3 seconds of real time pass:
	/// it simulates for about 0.3 s, shows a frame, then continues.
	/// </summary>
	private IEnumerator FastBurnOnBackgroundProcess(OneRaceData i_oneRaceData)
	{
		settingRaceHorsesParameters(i_oneRaceData);
		yield return null;
		if (base.gameObject.GetComponent<RaceSensorFast>() == null)
		{
			base.gameObject.AddComponent<RaceSensorFast>();
		}
		raceHorses.useModels = false;
		raceHorses.areRacing = true;
		raceHorses.skipTime = i_oneRaceData.raceData.skip_time;
		float goNextFrameTime = Time.realtimeSinceStartup + 0.3f;
		while (raceHorses.areRacing)
		{
			if (Time.realtimeSinceStartup >= goNextFrameTime)
			{
				goNextFrameTime = Time.realtimeSinceStartup + 0.3f;
				yield return null;
			}
			raceUpdateHandler();
		}
		raceHorses.setHorseFastBurnRank();
		didFastBurn = true;
		raceHorses.resetRace();
	}

	private void setCameraFocus()
	{
		RaceHorse raceHorse = null;
		// More than 6 horses focuses on index 5 when index 6 exists; 6 or fewer focuses on the
		// last horse.
		switch (RaceUtility.HORSE_AMOUNT.CompareTo(6))
		{
		case 1:
			if (raceHorses.horses[6] != null)
			{
				raceHorse = raceHorses.horses[5];
			}
			break;
		case 0:
		case -1:
			raceHorse = raceHorses.horses[RaceUtility.HORSE_AMOUNT - 1];
			break;
		}
		if (raceCamera != null)
		{
			// The same horse becomes the leading horse for both the horses and the camera;
			// changeSkipButtonToFinish reads it every frame.
			raceHorses.leadingHorse = raceCamera.leadingHorse = raceHorse;
			raceCamera.lookAtLeadingHorse();
		}
	}

	public int playerHorseNumber
	{
		get
		{
			return _playerHorseNumber;
		}
	}

	public bool raceEndFlg
	{
		get
		{
			return _raceEndFlg;
		}
		set
		{
			_raceEndFlg = value;
		}
	}

	public RaceHorses raceHorses
	{
		get
		{
			return _raceHorses;
		}
	}

	public RaceCamera raceCamera
	{
		get
		{
			return _raceCamera;
		}
		set
		{
			_raceCamera = value;
		}
	}

	public int raceID
	{
		get
		{
			return _raceID;
		}
		set
		{
			_raceID = value;
		}
	}

	public string raceName
	{
		get
		{
			return _raceName;
		}
		set
		{
			_raceName = value;
		}
	}

	public int randDate
	{
		get
		{
			return _randDate;
		}
		set
		{
			_randDate = value;
		}
	}

	public int raceRank
	{
		get
		{
			return _raceRank;
		}
		set
		{
			_raceRank = value;
		}
	}

	public int raceGrassCondition
	{
		get
		{
			return _raceGrassCondition;
		}
		set
		{
			_raceGrassCondition = value;
		}
	}

	public int raceDirtCondition
	{
		get
		{
			return _raceDirtCondition;
		}
		set
		{
			_raceDirtCondition = value;
		}
	}

	public bool didFastBurn
	{
		get
		{
			return _didFastBurn;
		}
		set
		{
			_didFastBurn = value;
		}
	}

	public bool callOnceAtStart
	{
		get
		{
			return _callOnceAtStart;
		}
		set
		{
			_callOnceAtStart = value;
		}
	}

	public GameObject raceCommentaryObj
	{
		get
		{
			return _raceCommentaryObj;
		}
		set
		{
			_raceCommentaryObj = value;
		}
	}

	public RaceCommentary raceCommentary
	{
		get
		{
			return _raceCommentary;
		}
		set
		{
			_raceCommentary = value;
		}
	}

	public bool raceCommentaryBeforeFlag
	{
		get
		{
			return _raceCommentaryBeforeFlag;
		}
		set
		{
			_raceCommentaryBeforeFlag = value;
		}
	}

	/// <summary>
	/// Keeps the first manager assigned; later assignments are ignored while one is held.
	/// </summary>
	public RaceAbilityInvokeCutInManager AbilityCutInManager
	{
		set
		{
			if (!(_abilityCutInManager != null))
			{
				_abilityCutInManager = value;
			}
		}
	}

	/// <summary>
	/// Destroys the start gate object and clears the reference.
	/// </summary>
	public void cleanup()
	{
		UnityEngine.Object.Destroy(raceGate);
		raceGate = null;
	}

	/// <summary>
	/// Returns the live array abilityEffectChange refills each update, one count per horse.
	/// </summary>
	public int[] abilityInvocation
	{
		get
		{
			return _abilityInvocation;
		}
	}
}
