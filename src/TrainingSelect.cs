/*
 * Reads three picker slots into an effect-table row every frame, and the labels and total
 * calculations use that row. Start sends the chosen slots to the server. On success it stores the
 * reply and waits until destroyOkFlag is set, either by the status panel or at once when no
 * statusWindow is found. Update then writes the reply into the horse status and passes the chosen
 * course, run and strength to the training layer and scene. On an AP shortage it offers a recovery
 * item and resends if the item is used. The Omakase button picks the highest weighted ability gain
 * among rows that keep fatigue under the limit.
 */
using UnityEngine;

/// <summary>
/// 調教メニュー.
/// 3つのスロット (コース、単走・併せ、強さ) で調教を選び、開始で調教を送信する.
/// 受信したら状態パネルが今の表示を確定するのを待って (destroyReadyFlag → destroyOkFlag)、
/// 調教演出を始めて調教レイヤーに渡す. 調教レイヤーはこのメニューを破棄する.
/// </summary>
[RequireComponent(typeof(TrainingSelectData))]
public class TrainingSelect : MonoBehaviour
{
	/// <summary>
	/// Compared with the horse's current Tired plus the row's fatigue column, which is converted
	/// from 0.1 units.
	/// </summary>
	private const float TIRED_LIMIT = 95.0f;		// おまかせで超えないようにする疲労

	public UIPickerVertical slot1;		// コース (芝、ダート、ウッド、坂路、ゲート、プール)
	public UIPickerVertical slot2;		// 単走、併せ
	public UIPickerVertical slot3;		// 強さ (馬なり、強め、一杯)

	[SerializeField]
	private UILabel actionPointsLabel = null;	// 所持AP
	[SerializeField]
	private UILabel usePointsLabel = null;		// 消費AP

	public int myHorseId;
	public bool tutorialFlag = false;

	/// <summary>
	/// 今のスロットの組み合わせの効果表の行番号.
	/// </summary>
	public int index;

	/// <summary>
	/// 受信後に立て、状態パネルが destroyOkFlag に変える.
	/// </summary>
	public bool destroyReadyFlag = false;
	public bool destroyOkFlag = false;

	/// <summary>
	/// Must be set through horseStatus before the Omakase button is pressed or
	/// calcValueToBeAddedPercent is called, since both read it without a null check.
	/// </summary>
	private HorseBase.STATUS status;
	private GameObject anchorUp;
	private bool isSending = false;
	/// <summary>
	/// Non-null only between a successful reply and startTraining; Update polls it.
	/// </summary>
	private HttpConnectionScriptSendTrainingData trainingResult;

	public TrainingSelectData SelectData { get; private set; }

	/// <summary>
	/// 調教する馬. 効果表にも渡す.
	/// </summary>
	public HorseBase.STATUS horseStatus
	{
		get { return this.status; }
		set
		{
			this.status = value;
			this.SelectData.status = value;
			// A null status clears attenuation; peakOverFlg 1 makes the table halve ability gains.
			this.SelectData.attenuationFlag = (value != null && value.peakOverFlg == 1);
		}
	}

	private void Awake()
	{
		// The horseStatus setter writes to SelectData, so it must not run before this Awake.
		this.SelectData = this.GetComponent<TrainingSelectData>();

		// Both buttons are found by fixed child paths, so these names must stay in the prefab.
		Transform buttons = this.transform.Find("Container/UIButtons");
		UtilityNGUI.SetButtonMessageEvent(buttons.Find("ButtonStartRace").gameObject, this.gameObject, this.pushButtonStart);
		UtilityNGUI.SetButtonMessageEvent(buttons.Find("ButtonOmakase").gameObject, this.gameObject, this.pushButtonOmakase);
	}

	private void Start()
	{
		// 使えるコースの数
		TrainingSlotWatcher watcher = this.slot1.GetComponent<TrainingSlotWatcher>();
		if (watcher != null)
		{
			// This also caps how many courses the Omakase search tries.
			watcher.displayable = SingletonMonoBehaviour<DataManager>.Instance.training.menuCount;
		}
	}

	private void Update()
	{
		// Recomputed every frame so the calc methods always use the current slots.
		this.index = this.FindIndex(this.slot1.value, this.slot2.value, this.slot3.value);

		// 状態パネルが表示を確定したら調教を始める
		if (this.trainingResult != null && this.destroyOkFlag)
		{
			this.startTraining();
		}
	}

	public void setAnchorUp(GameObject i_anchorUp)
	{
		this.anchorUp = i_anchorUp;
	}

	public void ChangeActionPointsLabel(int i_actionPoints)
	{
		this.actionPointsLabel.text = i_actionPoints.ToString();
	}

	public void ChangeUsePointsLabel(int i_usePoints)
	{
		this.usePointsLabel.text = i_usePoints.ToString();
	}

	public void getSlot(out UIPickerVertical o_column1, out UIPickerVertical o_column2, out UIPickerVertical o_column3)
	{
		o_column1 = this.slot1;
		o_column2 = this.slot2;
		o_column3 = this.slot3;
	}

	/// <summary>
	/// 今の調教で上がる能力値の合計 (スピードは3倍) に i_rate を掛け、百分の一の単位で返す.
	/// </summary>
	public float calcValueToBeAddedTotal(int i_rate)
	{
		// Example: a weighted total of 49 with rate 1 gives 0.49.
		return this.CalcAbilityTotal(this.index) * i_rate / 100f;
	}

	/// <summary>
	/// 今の調教で成長ゲージ (total_max_percent と同じ単位) がいくつ伸びるか.
	/// </summary>
	public float calcValueToBeAddedPercent()
	{
		// Multiplying by 100 undoes the division inside calcValueToBeAddedTotal, so a total of 49
		// becomes addTotal 49; the result is the gauge with that gain minus the gauge without it.
		int addTotal = Mathf.FloorToInt(this.calcValueToBeAddedTotal(1) * 100);
		return this.status.getTotalMaxPercent(addTotal) - this.status.getTotalMaxPercent();
	}

	/// <summary>
	/// 開始ボタン. 選んだ調教を送信する.
	/// </summary>
	private void pushButtonStart()
	{
		if (this.isSending)
		{
			return;
		}
		// Stays true after a successful reply, so the menu cannot send again while it waits to be
		// torn down.
		this.isSending = true;
		SoundManager.playSe(SoundManager.SE.OK);

		HttpConnectionScriptSendTrainingData script = new HttpConnectionScriptSendTrainingData();
		script.initSendData(this.slot1.value, this.slot2.value, this.slot3.value, this.myHorseId);
		LayerConnection.ConnectionStart(script, this.recvSendTraining);
	}

	/// <summary>
	/// おまかせボタン. チュートリアル中は「ダート、単走、強め」、
	/// それ以外は疲労が限度を超えない中で能力値が一番上がる組み合わせにする.
	/// </summary>
	private void pushButtonOmakase()
	{
		SoundManager.playSe(SoundManager.SE.OK);

		if (this.tutorialFlag)
		{
			this.setSlots(1, 0, 1);
			return;
		}

		TrainingSlotWatcher watcher = this.slot1.GetComponent<TrainingSlotWatcher>();
		int courseNum = (watcher != null) ? watcher.displayable : TrainingSelectData.COURSE_NUM;
		int[] best = new int[] { 0, 0, 0 };
		// Starting at -1 lets the first row under the limit win even when its total is 0; if no
		// row passes, the slots are set to 0, 0, 0.
		float bestTotal = -1f;
		for (int course = 0; course < courseNum; course++)
		{
			for (int run = 0; run < TrainingSelectData.RUN_NUM; run++)
			{
				for (int strength = 0; strength < TrainingSelectData.STRENGTH_NUM; strength++)
				{
					int rowIndex = this.FindIndex(course, run, strength);
					// Column 9 is not halved by attenuation. Example: Tired 85 plus fatigue 120
					// gives 97, so the row is skipped.
					float tired = this.status.Tired + this.SelectData.getParamArray(rowIndex, 9, this.SelectData.attenuationFlag) / 10f;
					float total = this.CalcAbilityTotal(rowIndex);
					// Strict > keeps the earliest row in loop order when totals tie.
					if (tired < TIRED_LIMIT && total > bestTotal)
					{
						bestTotal = total;
						best = new int[] { course, run, strength };
					}
				}
			}
		}
		this.setSlots(best[0], best[1], best[2]);
	}

	private void recvSendTraining(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptSendTrainingData result = (HttpConnectionScriptSendTrainingData)script;

		// 1 means success and 2 means too few action points; any other value only clears
		// isSending.
		switch (result.trainingFlag)
		{
		case 1:
			// 状態パネルに表示の確定を頼む. 演出なし (状態パネルなし) ならすぐ始める
			this.trainingResult = result;
			this.destroyReadyFlag = true;
			// GameObject.Find finds only active objects, so a hidden status window counts as
			// absent.
			if (GameObject.Find("statusWindow") == null)
			{
				this.destroyOkFlag = true;
			}
			return;
		case 2:
			// APが足りない. 回復アイテムがあれば使うか聞く
			if (result.hasItem)
			{
				// The item dialog calls back by method name, so callBackUseItem must keep that
				// name.
				DialogItemUse.start(this.gameObject, -300f, result.itemInfo, -1, 0, null, "callBackUseItem");
			}
			else
			{
				Dialog.start(this.anchorUp, -300f, Dialog.STYLE.OK, "行動ポイントが足りません。");
			}
			break;
		}
		this.isSending = false;
	}

	/// <summary>
	/// AP回復アイテムを使ったらもう一度送信する.
	/// </summary>
	private void callBackUseItem(DialogItemUse.BUTTON type)
	{
		if (type == DialogItemUse.BUTTON.OK)
		{
			// isSending was cleared after the shortage reply, so this resend goes through.
			this.pushButtonStart();
		}
	}

	/// <summary>
	/// 受信した調教結果を馬に反映し、調教演出を始めて調教レイヤーに渡す.
	/// </summary>
	private void startTraining()
	{
		HttpConnectionScriptSendTrainingData result = this.trainingResult;
		// Cleared first so the next Update does not start the same training again.
		this.trainingResult = null;

		this.applyResult(result);

		int course = this.slot1.value;
		int run = this.slot2.value;
		int strength = this.slot3.value;

		// Assumes layerTraining exists in the scene; the Find result is not checked for null.
		LayerTraining layerTraining = GameObject.Find("layerTraining").GetComponent<LayerTraining>();
		layerTraining.setOpponentName(result.opponentFriendFlag, result.opponentOwnerName, result.opponentHorseName);

		GameObject trainingScene = GameObject.Find("trainingScene");
		TrainingRun trainingRun = (trainingScene != null) ? trainingScene.GetComponent<TrainingRun>() : null;
		if (trainingRun != null)
		{
			trainingRun.setPlayerHarnessInfo(
				result.playerUniformType, result.playerUniformColor, result.playerUniformPatternColor, result.playerUniformHelmetColor,
				result.playerHoodColor,
				result.playerShadowrollColor, result.playerBandageColor);
			trainingRun.setOpponentHarnessInfo(
				result.opponentUniformType, result.opponentUniformColor, result.opponentUniformPatternColor, result.opponentUniformHelmetColor,
				result.opponentHoodColor,
				result.opponentShadowrollColor, result.opponentBandageColor, result.opponentHairColor,
				result.opponentHeadWhitespot, result.opponentLegWhitespotFL, result.opponentLegWhitespotFR, result.opponentLegWhitespotBL, result.opponentLegWhitespotBR);
			trainingRun.readyTraining(course, strength, strength, run, this.SelectData);
			trainingRun.beginTraining(course, strength, strength, run, this.SelectData);
			trainingRun.createTrainingInformation(course, strength, run, this.SelectData.trainingDataArray, this.SelectData.arrowArray, 0, 0, 0, 0, 0, 0);
		}

		layerTraining.startTrainingAction(course, run, strength);
	}

	/// <summary>
	/// 調教前後の能力と調教後の調子・体重・疲労を馬のステータスに入れる.
	/// </summary>
	private void applyResult(HttpConnectionScriptSendTrainingData i_result)
	{
		HorseBase.STATUS s = this.status;

		s.before_speed_percent = i_result.beforeSpeedPercent;
		s.before_stamina_percent = i_result.beforeStaminaPercent;
		s.before_accelerate_percent = i_result.beforeAcceleratePercent;
		// The distance values arrive as strings, and int.Parse throws on anything that is not a
		// number.
		s.before_distance_param = int.Parse(i_result.beforeDistanceParam);
		s.before_gate_percent = i_result.beforeGatePercent;
		s.before_temperament_percent = i_result.beforeTemperamentPercent;
		s.before_spirit_percent = i_result.beforeSpiritPercent;

		s.afterSpeedRankId = i_result.afterSpeedRankId;
		s.afterStaminaRankId = i_result.afterStaminaRankId;
		s.afterAccelerateRankId = i_result.afterAccelerateRankId;
		s.afterGateRankId = i_result.afterGateRankId;
		s.afterTemperamentRankId = i_result.afterTemperamentRankId;
		s.afterSpiritRankId = i_result.afterSpiritRankId;

		s.after_speed_percent = i_result.afterSpeedPercent;
		s.after_stamina_percent = i_result.afterStaminaPercent;
		s.after_accelerate_percent = i_result.afterAcceleratePercent;
		s.after_distance_param = int.Parse(i_result.afterDistanceParam);
		s.after_gate_percent = i_result.afterGatePercent;
		s.after_temperament_percent = i_result.afterTemperamentPercent;
		s.after_spirit_percent = i_result.afterSpiritPercent;

		s.Tired = i_result.paraTired;
		s.Weight = i_result.paraWeight;
		s.WeightBest = i_result.paraBestWeight;
		s.Mentality = i_result.paraMentality;
		s.MentalityForce = i_result.paraNentalityForce;
	}

	private int FindIndex(int i_course, int i_run, int i_strength)
	{
		// The key format must match the "course_run_strength" keys built in TrainingSelectData; a
		// missing key returns null, and unboxing it throws.
		return (int)this.SelectData.trainingDataArray[i_course + "_" + i_run + "_" + i_strength];
	}

	/// <summary>
	/// 能力値の上がり幅の合計. スピードは3倍 (成長ゲージの計算と同じ重み).
	/// </summary>
	private float CalcAbilityTotal(int i_index)
	{
		float total = 0f;
		for (int param = 0; param < TrainingSelectData.ABILITY_PARAM_NUM; param++)
		{
			int value = this.SelectData.getParamArray(i_index, param, this.SelectData.attenuationFlag);
			// Speed counts three times. Example: row 12, 3, 6, 2, 0, 0, 2 gives 36 + 13 = 49.
			total += (param == 0) ? value * 3 : value;
		}
		return total;
	}

	private void setSlots(int i_course, int i_run, int i_strength)
	{
		this.slot1.changeSlot(i_course);
		this.slot2.changeSlot(i_run);
		this.slot3.changeSlot(i_strength);
	}
}
