/*
 * Shows the pre-race newspaper for an offline race. When race data arrives, it computes odds and
 * four stat-based mark rankings. It then fills a scroll view with the owner panel, the start
 * button, the header and one frame per horse, and colors the owner background by race mode. A
 * state machine, ticked each frame, moves from idle to the newspaper presentation on the first
 * focus, which poses the 3D camera and starts the buzz ambience and the fanfare. Pressing race
 * start stops that ambience and closes the layer, while paddock presses and running-style changes
 * from the owner panel are relayed to outside subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LayerOfflineRaceInformation : LayerOfflineRaceBase
{
	private const float TOP_MARGIN = 10f;

	/// <summary>
	/// Per-horse mark ranks in horseDataList order, where 0 is the highest weighted score; the four
	/// lists are filled by CalculateOdds and read when the horse frames are built.
	/// </summary>
	private List<int> oddsSpeedList = new List<int>();

	private List<int> oddsStaminaList = new List<int>();

	private List<int> oddsAccelateList = new List<int>();

	private List<int> oddsSpiritList = new List<int>();

	private StateMachine stateMachine = new StateMachine();

	[SerializeField]
	private RacingTitle racingTitle;

	[SerializeField]
	private NewsPaperOwnerIndication ownerIndication;

	[SerializeField]
	private UISprite ownerIndicationBg;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private UIButtonMessage raceStartButtonMessage;

	/// <summary>
	/// One RaceSpeeds per horse, built in CalculateOdds and exposed through OddsCalculateSpeeds so
	/// other code can reuse the same odds inputs.
	/// </summary>
	private RaceSpeeds[] oddsCalculateSpeeds;

	/// <summary>
	/// Backing delegate for OnPushPaddockButtonEvent; Awake relays the owner panel's paddock press
	/// into it.
	/// </summary>
	private event Action onPushPaddockButtonEvent;

	public event Action OnPushPaddockButtonEvent
	{
		add
		{
			this.onPushPaddockButtonEvent += value;
		}
		remove
		{
			this.onPushPaddockButtonEvent -= value;
		}
	}

	/// <summary>
	/// Subscribers attach directly to the owner panel's event, so ownerIndication must already be
	/// assigned before anyone subscribes.
	/// </summary>
	public event Action<int, int> OnRunningStyleChangedEvent
	{
		add
		{
			this.ownerIndication.OnRunningStyleChangedEvent += value;
		}
		remove
		{
			this.ownerIndication.OnRunningStyleChangedEvent -= value;
		}
	}

	public RaceSpeeds[] OddsCalculateSpeeds
	{
		get
		{
			return this.oddsCalculateSpeeds;
		}
	}

	public GameObject RaceStartButtonObject
	{
		get
		{
			if (this.raceStartButtonMessage == null)
			{
				return null;
			}
			return this.raceStartButtonMessage.gameObject;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The start button calls OnPushButtonRaceStart on this object by method name, so renaming
		// that method would leave the button with nothing to call.
		this.raceStartButtonMessage.target = base.gameObject;
		this.raceStartButtonMessage.functionName = "OnPushButtonRaceStart";
		// The null check lets a paddock press pass without error when nothing has subscribed.
		this.ownerIndication.OnPushPaddockButtonEvent += delegate()
		{
			if (this.onPushPaddockButtonEvent != null)
			{
				this.onPushPaddockButtonEvent();
			}
		};
		this.stateMachine.SetState(new Action(this.State_Idle), true);
	}

	private void Start()
	{
		this.scrollView.SetDragEffect(UIDraggablePanel.DragEffect.Momentum);
		float num = 470f;
		float num2 = 154f;
		float num3 = 36f;
		// Visible scroll height: 470 - 154 - 36 - 10 = 270.
		float maxY = num - num2 - num3 - 10f;
		this.scrollView.SetViewArea(maxY);
	}

	private void Update()
	{
		this.stateMachine.Execute();
	}

	public override void OnReceivedOneRaceData(OneRaceData i_oneRaceData)
	{
		base.OnReceivedOneRaceData(i_oneRaceData);

		// Odds are computed before the tutorial override below, so they reflect the player horse's
		// normal speed rather than tutorialSpeed.
		this.CalculateOdds(this.oneRaceData);

        if (SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.IsStepTutorial())
        {
            OneRaceHorseData oneRaceHorseData = this.oneRaceData.FindPlayerHorseData();
            oneRaceHorseData.speed = oneRaceHorseData.tutorialSpeed;
        }

		if (this.racingTitle != null)
		{
			this.racingTitle.Apply(i_oneRaceData.raceData);
		}
		foreach (string name in new string[]
		{
			"OwnerIndication",
			"RaceStartButton",
			"NewsPaperHeader"
		})
		{
			// Each named child must exist. Its own UIPanel is removed before it is added as a
			// scroll item, so it draws inside the scroll view's panel.
			GameObject gameObject = base.gameObject.FindChildObject(name);
			UnityEngine.Object.Destroy(gameObject.GetComponent<UIPanel>());
			this.scrollView.AddItem(gameObject, false);
		}
		if (this.ownerIndication != null)
		{
			this.ownerIndication.Apply(i_oneRaceData.FindPlayerHorseData(), i_oneRaceData.horseDataList.Count);
			// The running-style control is only switched off here when the race forbids changes;
			// nothing in this method turns it back on.
			if (i_oneRaceData.raceData.disableChangeRunningStyle)
			{
				this.ownerIndication.EnableCnageRunningStyle = false;
			}
		}
		UnityEngine.Object original = Resources.Load("prefabs/Layout/Race/NewsPaper/NewsPaperHorseFrame");
		int count = this.oneRaceData.horseDataList.Count;
		// Frame j reads index j of each rank list, which CalculateOdds built in the same
		// horseDataList order.
		for (int j = 0; j < count; j++)
		{
			GameObject horseFrameObject = (GameObject)UnityEngine.Object.Instantiate(original);
			UnityEngine.Object.Destroy(horseFrameObject.GetComponent<UIPanel>());
			this.scrollView.AddItem(horseFrameObject, false);
			NewsPaperHorseFrame horseFrame = horseFrameObject.GetComponent<NewsPaperHorseFrame>();
			OneRaceHorseData horseData = (OneRaceHorseData)this.oneRaceData.horseDataList[j];
			horseFrame.ApplyData(horseData, count);
			// The expect marks receive the stored oddsRanking reduced by one.
			horseFrame.ApplyExpectMarks(this.oddsSpeedList[j], this.oddsStaminaList[j], this.oddsAccelateList[j], this.oddsSpiritList[j], horseData.oddsRanking - 1);
		}
		// RaceMode 1 gets the yellow background and every other mode gets green.
		if (this.oneRaceData.raceData.RaceMode == 1)
		{
			this.ownerIndicationBg.spriteName = "indication_bg_yellow";
		}
		else
		{
			this.ownerIndicationBg.spriteName = "indication_bg_green";
		}
	}

	private void CalculateOdds(OneRaceData i_oneRaceData)
	{
		// Loads the calculation table for the race's calcRaceBaseTextVersion before any RaceSpeeds
		// is initialized.
		LoadCalcRaceBase loadCalcRaceBase = new LoadCalcRaceBase();
		loadCalcRaceBase.getCalcRaceBaseXml(i_oneRaceData.raceData.calcRaceBaseTextVersion);
		int count = i_oneRaceData.horseDataList.Count;
		float[] happyo_odds = new float[count];
		int[] ranking = new int[count];
		this.oddsCalculateSpeeds = new RaceSpeeds[count];
		for (int i = 0; i < count; i++)
		{
			this.oddsCalculateSpeeds[i] = new RaceSpeeds();
			this.oddsCalculateSpeeds[i].initializeOdds(i, i_oneRaceData.raceData, (OneRaceHorseData)i_oneRaceData.horseDataList[i]);
		}
		// Fills happyo_odds and ranking per horse index from the initialized speeds.
		RaceHorses.calcOddsRank(ref this.oddsCalculateSpeeds, ref happyo_odds, ref ranking, count);
		// The weights are given in the order speed, stamina, accelerate, spirit, gate,
		// temperament. The speed mark uses speed only. Stamina uses 3×speed + stamina. Accelerate
		// uses 3×speed + 2×accelerate. Spirit uses 3×speed + gate + temperament.
		this.oddsSpeedList = this.MarkParameterToRanking(ref this.oddsCalculateSpeeds, 1, 0, 0, 0, 0, 0);
		this.oddsStaminaList = this.MarkParameterToRanking(ref this.oddsCalculateSpeeds, 3, 1, 0, 0, 0, 0);
		this.oddsAccelateList = this.MarkParameterToRanking(ref this.oddsCalculateSpeeds, 3, 0, 2, 0, 0, 0);
		this.oddsSpiritList = this.MarkParameterToRanking(ref this.oddsCalculateSpeeds, 3, 0, 0, 0, 1, 1);
		for (int j = 0; j < count; j++)
		{
			OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)i_oneRaceData.horseDataList[j];
			// Truncates odds to one decimal place, for example 3.47 → floor(34.7) = 34 → 3.4.
			oneRaceHorseData.odds = Mathf.Floor(happyo_odds[j] * 10f) / 10f;
			oneRaceHorseData.oddsRanking = ranking[j];
		}
	}

	/// <summary>
	/// Returns each horse's position in descending score order. For example, scores [50, 80, 50]
	/// sort to [80, 50, 50] and give ranks [1, 0, 1], so tied horses share the first matching
	/// index. Speed and stamina are truncated to int before weighting, and an empty array yields an
	/// empty list.
	/// </summary>
	public List<int> MarkParameterToRanking(ref RaceSpeeds[] i_speeds, int speedMultiply, int staminaMultiply, int accelarateMultiply, int spiritMultiply, int gateMultiply, int temperamentMultiply)
	{
		List<int> scores = new List<int>();
		for (int i = 0; i < i_speeds.Length; i++)
		{
			scores.Add((int)i_speeds[i].nowSpeed * speedMultiply + (int)i_speeds[i].nowStamina * staminaMultiply + i_speeds[i].accelerate * accelarateMultiply + i_speeds[i].spirit * spiritMultiply + i_speeds[i].gate * gateMultiply + i_speeds[i].temperament * temperamentMultiply);
		}
		List<int> sortedScores = new List<int>(scores);
		sortedScores.Sort((int x, int y) => y - x);
		List<int> ranks = new List<int>();
		foreach (int dataOrigin in scores)
		{
			ranks.Add(sortedScores.FindIndex((int x) => x == dataOrigin));
		}
		return ranks;
	}

	public override void onFocus()
	{
		base.onFocus();
		this.gameObject.SetActivateSafety(true);
		// Only the first focus from Idle starts the newspaper state, so refocusing does not replay
		// the camera move or the fanfare.
		if (!this.stateMachine.IsSameState(new Action(this.State_Idle)))
		{
			return;
		}
		this.stateMachine.SetState(new Action(this.State_ShowingNewsPaper), true);
	}

	public override void onUnfocus()
	{
		base.onUnfocus();
		// Hides the whole layer while another layer has focus.
		this.gameObject.SetActivateSafety(false);
	}

	public void EnableRaceStartButton(bool i_enable)
	{
		UtilityNGUI.EnableUIButton(this.raceStartButtonMessage.gameObject, i_enable, false);
	}

	public void EnableAllButtons(bool i_enable)
	{
		this.EnableRaceStartButton(i_enable);
		this.ownerIndication.EnableAllButtons(i_enable);
	}

	private void OnPushButtonRaceStart()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		// Stops the buzz ambience that State_ShowingNewsPaper started.
		SoundManager.stopEnv(SoundManager.ENV.BUZZ, 0f);
		this.CloseLayer();
	}

	private void State_Idle()
	{
	}

	private void State_ShowingNewsPaper()
	{
		// Registers a Begin callback that places the camera at (0, 40, 0). Rotation is reset to
		// identity before Rotate, so the result is an absolute 20° pitch and 320° yaw. The buzz
		// starts with no fade, and the fanfare depends on the race rank.
		this.stateMachine.Begin = delegate()
		{
			base.camera3d.enabled = true;
			base.camera3d.transform.localPosition = new Vector3(0f, 40f, 0f);
			base.camera3d.transform.localRotation = Quaternion.identity;
			base.camera3d.transform.Rotate(new Vector3(20f, 320f, 0f));
			SoundManager.playEnv(SoundManager.ENV.BUZZ, 0f);
			SoundManager.playRaceRankFanfareJingle(this.oneRaceData.raceData.rank, 1f);
		};
	}
}
