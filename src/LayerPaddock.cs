/*
 * Runs the paddock screen, where the player pages through the horses of one race and reads a
 * condition comment for each. Initialize copies the race's horse list and speed array, creates the
 * PaddockManager prefab on the first call, and shows the remembered horse or the player's horse.
 * Each switch locks the arrows until the manager raises its finished event. Arrows and swipes step
 * through the list with wrap-around, and swipes work only while the layer has focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LayerPaddock : LayerBase
{
	private const int INVALID_LOOKING_INDEX = -1;

	[SerializeField]
	private UILayoutFaceCommentWindow faceCommentWindow;
	[SerializeField]
	private PaddockLookingHorseFrame lookingHorseFrame;
	[SerializeField]
	private UIButtonMessage backButtonMessage;
	[SerializeField]
	private UIButtonMessage leftArrowButtonMessage;
	[SerializeField]
	private UIButtonMessage rightArrowButtonMessage;

	private GameObject anchorUpObject;
	private GameObject anchorBottomObject;

	private PaddockManager paddockManager;

	private UISwipe swipe;

	/// <summary>
	/// The value -1 means no horse has been chosen yet, so the first Initialize picks the player's
	/// horse and later calls keep the current one.
	/// </summary>
	private int lookingIndex = INVALID_LOOKING_INDEX;
	private List<OneRaceHorseData> horseDataList;
	private RaceSpeeds[] oddsCalculateSpeeds;

	private event Action onPushBackButtonEvent;

	public event Action OnPushBackButtonEvent
	{
		add { onPushBackButtonEvent += value; }
		remove { onPushBackButtonEvent -= value; }
	}

	#region	property
	
	/// <summary>
	/// Both properties index with lookingIndex, so horseDataList and oddsCalculateSpeeds must be
	/// parallel arrays of the same length.
	/// </summary>
	private OneRaceHorseData LookingHorseData { get { return horseDataList[lookingIndex]; } }

	private RaceSpeeds LookingHorseOddsSpeeds { get { return oddsCalculateSpeeds[lookingIndex]; } }

	#endregion

	void Awake()
	{
		anchorUpObject = gameObject.FindChildObject("Anchor(Up)");
		anchorBottomObject = gameObject.FindChildObject("Anchor(Bottom)");
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);
		ResolutionSupport.entryAnchorBottom(anchorBottomObject, false);

		UtilityNGUI.SetButtonMessageEvent(backButtonMessage, gameObject, "OnPushBackButton", UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(leftArrowButtonMessage, gameObject, "OnPushLeftArrowButton", UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(rightArrowButtonMessage, gameObject, "OnPushRightArrowButton", UIButtonMessage.Trigger.OnClick);

		swipe = base.GetComponent<UISwipe>();
		// A left swipe moves to the next horse and a right swipe to the previous one.
		swipe.OnSwipeLeftEvent += OnPushRightArrowButton;
		swipe.OnSwipeRightEvent += OnPushLeftArrowButton;

		swipe.enabled = false;
	}

	public void Initialize(OneRaceData i_oneRaceData, RaceSpeeds[] i_oddsCalculateSpeeds)
	{
		horseDataList = i_oneRaceData.horseDataList.Cast<OneRaceHorseData>().ToList();
		oddsCalculateSpeeds = i_oddsCalculateSpeeds;

		lookingIndex = lookingIndex != INVALID_LOOKING_INDEX ? lookingIndex : i_oneRaceData.FindPlayerHorseDataIndex();

		faceCommentWindow.SetFace(UILayoutFaceCommentWindow.FaceType.Type0);

		// The manager and its back-button subscription are made only once, so calling Initialize
		// again does not add duplicate handlers.
		if (paddockManager == null)
		{
			var obj = Instantiate(Resources.Load("prefabs/paddock/paddock")) as GameObject;

			paddockManager = obj.GetComponent<PaddockManager>();
			OnPushBackButtonEvent += paddockManager.OnPushBackButton;
		}

		paddockManager.gameObject.SetActivateSafety(true);

		paddockManager.Initialize(i_oneRaceData, i_oddsCalculateSpeeds);

		SwitchLookingHorse(lookingIndex, true);
	}

	void OnDestroy()
	{
		if (ApplicationDetector.IsApplicationQuitting == false)
		{
			ResolutionSupport.clearAnchorUp(anchorUpObject);
			ResolutionSupport.clearAnchorBottom(anchorBottomObject);
		}

		if (paddockManager != null)
		{
			Destroy(paddockManager.gameObject);
		}
	}

	public void SwitchLookingHorse(int i_index, bool i_isImmediately = false)
	{
		// An index out of range is ignored, and the buttons and current horse stay as they were.
		if (i_index < 0 || i_index >= horseDataList.Count)
		{
			return;
		}

		lookingIndex = i_index;

		UtilityNGUI.EnableUIButton(leftArrowButtonMessage.gameObject, false);
		UtilityNGUI.EnableUIButton(rightArrowButtonMessage.gameObject, false);

		// The variable is declared before it is assigned so the lambda can refer to itself and
		// unsubscribe. The handler then runs once per switch.
		Action onFinishedSwitchTarget = null;
		
		onFinishedSwitchTarget = () =>
		{
			paddockManager.OnFinishedSwitchTargetEvent -= onFinishedSwitchTarget;

			if (lookingHorseFrame != null)
			{
				lookingHorseFrame.ApplyData(LookingHorseData, horseDataList.Count);
			}

			SettingComment(LookingHorseData, LookingHorseOddsSpeeds);

			UtilityNGUI.EnableUIButton(leftArrowButtonMessage.gameObject, true);
			UtilityNGUI.EnableUIButton(rightArrowButtonMessage.gameObject, true);
		};

		paddockManager.OnFinishedSwitchTargetEvent += onFinishedSwitchTarget;

		paddockManager.SwitchTarget(i_index, i_isImmediately);
	}

	/// <summary>
	/// Wraps a step of one past either end: with Count 5, an index of -1 gives 4 and an index of 5
	/// gives 0. A negative index always maps to the last horse, so this only suits steps of one.
	/// </summary>
	private int AroundLookingIndex(int i_index)
	{
		if (i_index < 0)
		{
			return horseDataList.Count - 1;
		}

		return i_index % horseDataList.Count;
	}

	// コメントの設定
	private void SettingComment(OneRaceHorseData i_horseData, RaceSpeeds i_oddsSpeed)
	{
		string comment = string.Empty;

		// A positive difference means the horse is heavier than its best weight: weight 480 with
		// best_weight 468 gives 12, which selects the heavy comment.
		int weight = i_horseData.weight - i_horseData.best_weight;
		
		// イレ込んでいる
		if (i_oddsSpeed.excitement == RaceUtility.HI_EXCITEMENT)
		{
			comment = "かなりイレ込んでいるようです。こうなると本来の力を発揮するのは難しいですね。";
			SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
		}
		// やや、イレ込んでいる
		else if (i_oddsSpeed.excitement == RaceUtility.EXCITEMENT)
		{
			comment = "ややイレ込んでいるようです。この馬本来の能力を発揮できないかもしれませんね。";
			SoundManager.playSe(SoundManager.SE.HORSE_UNWILLING);
		}
		// +10
		else if (weight >= 10)
		{
			comment = "明らかに太いですね。足取りも重そうです。";
		}
		// -10
		else if (weight <= -10)
		{
			comment = "馬体が寂しく、ガレて見えますね。スタミナ面が心配されます。";
		}
		// 完璧
		else if (weight == 0 && i_horseData.mentality == 10)
		{
			comment = "しなやかな筋肉が躍動しています。状態はこれ以上無い完璧なデキと言っていいでしょう。";
		}
		// Good
		else if (9 <= i_horseData.mentality && i_horseData.mentality <= 10)
		{
			comment = "足の運びはしっかりしています。気合も乗って状態は万全ですね。";
		}
		// Normal
		else if (6 <= i_horseData.mentality && i_horseData.mentality <= 8)
		{
			comment = "毛ヅヤも良く、踏み込みもしっかりしています。調子は良さそうですね。";
		}
		// Normal
		else if (4 <= i_horseData.mentality && i_horseData.mentality <= 5)
		{
			comment = "状態はまずまずですね。好勝負を期待しましょう。";
		}
		// Bad
		else if (i_horseData.mentality <= 3)
		{
			comment = "動きに元気がありませんね。気合の乗りもイマイチと言ったところでしょうか。";
		}
		else
		{
			UtilityFunction.errorLog("paddock comment error!!!!!!!!!!!!");
		}

		faceCommentWindow.SetComment(comment);
	}

	#region	layer
	
	public override void onFocus()
	{
		base.onFocus();

		swipe.enabled = true;
	}

	public override void onUnfocus()
	{
		base.onUnfocus();

		swipe.enabled = false;
	}
	
	#endregion

	#region	ui event

	private void OnPushBackButton()
	{
		SoundManager.playSe(SoundManager.SE.BACK);

		if (onPushBackButtonEvent == null)
		{
			return;
		}

		onPushBackButtonEvent();
	}

	private void OnPushLeftArrowButton()
	{
		// Presses during a switch animation are dropped so lookingIndex cannot move ahead of the
		// horse being shown.
		if (paddockManager.IsSwitchingHorseTarget)
		{
			return;
		}

		SoundManager.playSe(SoundManager.SE.OK);

		lookingIndex = AroundLookingIndex(lookingIndex - 1);

		SwitchLookingHorse(lookingIndex);
	}

	private void OnPushRightArrowButton()
	{
		if (paddockManager.IsSwitchingHorseTarget)
		{
			return;
		}

		SoundManager.playSe(SoundManager.SE.OK);

		lookingIndex = AroundLookingIndex(lookingIndex + 1);

		SwitchLookingHorse(lookingIndex);
	}
	
	#endregion
}
