/*
 * Drives the farm tutorial as a numbered step machine that Update advances, at most one case per
 * frame, while the farm or training scene is shown and no scene is loading. Steps 100, 200, 300
 * and 400 open with a save to the server. Within a section, set-up steps disable buttons and show
 * a dialogue, cursor or pulsing effect, then bump step to a waiting value that moves on only when
 * another path increments it: callBackNext from Comment, callBackSaveStepFunc after a save,
 * inputCallBack, itemReceiveFunc or selectionChanged. Other waiting steps poll shared state such
 * as statusMode, modelChangeStep, web view flags or the calendar. The step, touchGuard,
 * trainingObj and the single cursor and comment objects are shared by all of these paths, and the
 * step is copied into DataManager at the end of every Update that reaches the switch.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 牧場チュートリアル処理
/// </summary>
public class Tutorial : MonoBehaviour {

	/// <summary>
	/// 未設定
	/// </summary>
	public static int STEP_NONE = 10000;
	/// <summary>
	/// 牧場チュートリアル開始
	/// </summary>
	public const int STEP_START = 0;

	public const int STEP_BANNER_VIEW = 499;

	/// <summary>
	/// チュートリアルレース
	/// </summary>
	public const int STEP_TRAINING_RACE = 100;

	public const int STEP_QUEST_VIEW = 126;
	/// <summary>
	/// チュートリアルレース後から日付進行前まで
	/// </summary>
	public const int STEP_RACE_AFTER = 200;

	/// <summary>
	/// 繁殖チュートリアル開始
	/// </summary>
	public const int STEP_BREEDING = 300;

	/// <summary>
	/// Equals STEP_BREEDING + 28, so the present steps continue the breeding numbering: step 327
	/// saves step + 1 = 328, and its save callback moves 328 to 329, where the first present dialog
	/// opens.
	/// </summary>
	public const int STEP_PRESENT = 328;

	/// <summary>
	/// bondle取得
	/// </summary>
	public const int STEP_ASSET_LOAD = 400;

	/// <summary>
	/// 最大ステップ
	/// </summary>
	public const int STEP_MAX = 500;

	/// <summary>
	/// 座標アンカー種別
	/// </summary>
	private enum ANCHOR_POS
	{
		/// <summary>
		/// Picks the parent transform for setCursor and startEffect: UP uses anchorUp, CENTER uses
		/// the Layer's own transform, and BOTTOM uses anchorBottom.
		/// </summary>
		UP,						// 上
		CENTER,					// 中央
		BOTTOM,					// 下

	}

	/// <summary>
	/// カーソル種別
	/// </summary>
	private enum CURSOR_TYPE
	{
		/// <summary>
		/// Selects the cursor animation file in setCursor; both types use the same 55, 15 offset.
		/// </summary>
		TOUCH,					// タッチ
		SCROLL,					// スクロール

	}

	public FarmEventIconManager questManager;
	/// <summary>
	/// 馬アイコンパネル
	/// </summary>
	public GameObject horseIconPanel;
	/// <summary>
	/// アンカー：上
	/// </summary>
	public GameObject anchorUp;
	/// <summary>
	/// アンカー：下
	/// </summary>
	public GameObject anchorBottom;
	/// <summary>
	/// シーン：牧場
	/// </summary>
	public bool statusMode;
	/// <summary>
	/// 描画モデル変更ステップ
	/// </summary>
	public int modelChangeStep;
	/// <summary>
	/// リセット
	/// </summary>
	public bool resetFlag;
	/// <summary>
	/// 年齢
	/// </summary>
	public int horseAge;
	/// <summary>
	/// 性別
	/// </summary>
	public int horseSex;
	/// <summary>
	/// Backing field of IsNewMission; Awake resets it to false.
	/// </summary>
	public bool isNewMission;

	/// <summary>
	/// The dialogue object created by setComment; clearComment destroys it and nulls both this
	/// field and comment.
	/// </summary>
	private GameObject commentObj;
	private Comment comment;
	/// <summary>
	/// Exposed through isTouchGuard. Most set-up steps raise it; the steps that expect free input
	/// on the training pickers, the end of the race-after section, and the skip path lower it.
	/// </summary>
	private bool touchGuard;
	/// <summary>
	/// Set when the training layer appears at step 108. While it is non-null (and not destroyed),
	/// EnableAllButton works on training-screen buttons instead of farm buttons.
	/// </summary>
	private GameObject trainingObj;
	/// <summary>
	/// Only one cursor exists at a time: setCursor creates it once and later calls just move it,
	/// until clearCursor destroys it.
	/// </summary>
	private GameObject cursorObj;
	/// <summary>
	/// Name-input prefab created at step 10 and destroyed in inputCallBack after the name is read.
	/// </summary>
	private GameObject inputObj;
	/// <summary>
	/// Set by the reset request's reply. The next Update then advances the week and destroys the
	/// tutorial instead of running a step.
	/// </summary>
	private bool farmUpdateFlag;
	/// <summary>
	/// Calendar date captured at step 208; step 209 waits until the live date differs from it.
	/// </summary>
	private int date;
	/// <summary>
	/// Filled by inputCallBack and embedded in the dialogues at steps 12 and 202.
	/// </summary>
	private string horseName;
	/// <summary>
	/// Destroyed at step 18 when present, and by tutorialSkip.
	/// </summary>
	private GameObject skipButtonObj;
	/// <summary>
	/// Looked up by name in Awake; OnDestroy turns its BoxCollider back on through
	/// bannerTouchEnable.
	/// </summary>
	private GameObject bannerGameObject;

	/// <summary>
	/// エフェクトタグ名称：矢印
	/// </summary>
	private const string EFFECT_TAG_TUTORIAL_NEXT_PONT = "TutorialNextPoint";

	/// <summary>
	/// ステップ
	/// </summary>
	public int step = STEP_NONE;

	/// <summary>
	/// Plain wrapper over isNewMission, with no extra logic in either accessor.
	/// </summary>
	public bool IsNewMission
	{
		get { return this.isNewMission; }
		set { this.isNewMission = value; }
	}

	/// <summary>
	/// Update, EnableAllButton and the cursor and effect helpers dereference Layer without null
	/// checks. The owner must therefore assign it before step leaves STEP_NONE.
	/// </summary>
	public LayerFarmStableStatus Layer { get; set; }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake () {
		// GameObject.Find returns null when no object has this name; bannerTouchEnable checks for
		// that.
		bannerGameObject = GameObject.Find ("Banner");

		// No case in Update matches STEP_NONE, so the machine stays idle, while still mirroring
		// the value into tutorialInfo, until some caller sets a real step.
		step = Tutorial.STEP_NONE;
		this.isNewMission = false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		// Registers the one WAVE effect under the tag that startEffect and clearEffect address.
		// The count 1 here matches the 1 passed to delete in OnDestroy.
		SingletonMonoBehaviour<EffectManager>.Instance.createEffect(
			EffectManager.TYPE.WAVE,
			Tutorial.EFFECT_TAG_TUTORIAL_NEXT_PONT,
			1);
	}

	/// <summary>
	/// Restores the banner collider and releases the tag effect. The EffectManager call is skipped
	/// while the application is quitting, when other objects may already be torn down.
	/// </summary>
	private void OnDestroy()
	{
		bannerTouchEnable(true);
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.delete(Tutorial.EFFECT_TAG_TUTORIAL_NEXT_PONT, 1);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Steps run only in the farm or training scene; other scenes, such as the web view pushed
		// at steps 205 and 323, pause the machine.
		if (
			(!SingletonMonoBehaviour<SceneManager>.Instance.isSameScene("sceneFarm")) &&
			(!SingletonMonoBehaviour<SceneManager>.Instance.isSameScene("sceneTraining"))) {
			return;
		}

		// Nothing advances during a scene load, so polling steps never see half-built objects.
		if (SingletonMonoBehaviour<SceneManager>.Instance.isLoadSomething()) {
			return;
		}

		// resetFlag is public and is raised from outside. The reset request's reply, callBackFunc,
		// only sets farmUpdateFlag, so the teardown happens on a later frame. Returning here keeps
		// any step from running in the meantime.
		if (resetFlag) {
			resetFlag = false;
			HttpConnectionResetTutorial script = new HttpConnectionResetTutorial();
			script.initSendData();
			HttpConnection.CallBack callback = new HttpConnection.CallBack(callBackFunc);
			LayerConnection.ConnectionStart(script, callback);
			return;
		}

		// Second half of the reset: advances the week and asks the layer to destroy this tutorial.
		if (farmUpdateFlag) {
			farmUpdateFlag = false;
			Layer.sendNextWeek(0);
			Layer.destroyTutorial();
			return;
		}

		// The switch runs against this snapshot, so a callback that changes step during a case
		// cannot pick a second case in the same frame.
		int currentStep = step;

		// Most set-up cases end with ++step into an empty case. That empty case waits until a
		// callback increments step again; for example, step 0 shows a dialogue and moves to 1, and
		// callBackNext moves 1 to 2 when the dialogue finishes.
		switch (currentStep) {
		// Start of the farm section: buttons are locked before the first dialogue, so only the
		// dialogue can move the tutorial on.
		case STEP_START:						// 0
			touchGuard = true;
			EnableAllButton(false);
			string comment = "牧場に到着しました！";
			string comment2 = "最強の馬をつくるにあたっては、何人もの専門家の協力が不可欠です！";
			string comment3 = "あ！[FFFF00]牧場長[FFFFFF]！オーナーがいらっしゃいましたよ！";
			string[] strList = new string[4] { comment, comment2, comment3, string.Empty };
			// setComment uses the z of this vector, -150, as the depth passed to Comment.start,
			// and the whole vector as the local position under anchorUp.
			setComment(strList, new Vector3(0f, 730f, -150f), "common_message_face_0_0");
			++step;
			break;
		case STEP_START + 1:						// 1
			break;
		case STEP_START + 2:						// 2
			clearComment();
			string msg3 = "お待ちしておりました、オーナー。";
			string msg4 = "私がオーナーの牧場の牧場長を務めさせていただきます。";
			string msg5 = "これからオーナーには牧場経営の基礎を学んでいただきますよ。";
			string msg6 = "現在うちの牧場ではデビュー前の競走馬を１頭所有しています。\nこの馬をレースに出走させましょう。";
			string msg7 = "まずは[FFFF00]馬アイコン[FFFFFF]をタッチしてこの馬を選択してください。";
			string[] strList2 = new string[5] { msg3, msg4, msg5, msg6, msg7 };
			setComment(strList2, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case STEP_START + 3:						// 3
			break;
		case STEP_START + 4:						// 4
			// After step 0 disabled every icon, only the first icon, named HORSE_ICON + "00", is
			// re-enabled, so it is the one horse the player can pick.
			GameObject obj = horseIconPanel.transform.Find(LayerFarmStableStatus.HORSE_ICON + "00").gameObject;
			FarmHorseIcon icon = obj.GetComponent<FarmHorseIcon>();
			icon.enableButton(true);
			// The effect sits under anchorBottom (the default anchor) and is scaled from
			// effectStart toward effectGoal over the default 0.2 s.
			Vector3 effectPos = new Vector3(0f, -100f, -5f);
			Vector3 effectStart = new Vector3(7.5f, 7.5f, 1f);
			Vector3 effectGoal = new Vector3(21.125f, 21.375f, 1f);
			startEffect(effectPos, effectStart, effectGoal);
			// The cursor sits 34 to the right of and 20 below the effect position (0, -100),
			// rotated 45 degrees, and uses the bottom anchor by default.
			setCursor(34f, -100f - 20f, 45f, CURSOR_TYPE.TOUCH);
			touchGuard = true;
			++step;
			break;
		case STEP_START + 5:						// 5
			// Polls statusMode, which this class never sets. The step advances only once that flag
			// turns true from outside.
			if (statusMode) {
			        EnableAllButton(false);
			        clearComment();
			        clearCursor();
			        clearEffect();
			    ++step;
			}
			break;
		case STEP_START + 6:						// 6
			EnableAllButton(false);
			touchGuard = true;

			// Saves step + 1 = 7 to the server. The reply's callBackSaveStepFunc then moves the
			// waiting step 7 to 8.
			HttpConnectionSaveTutorial script = new HttpConnectionSaveTutorial();
			script.initSendData(step + 1);
			HttpConnection.CallBack callback = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script, callback);
			++step;
			break;
		case STEP_START + 7:						// 7
			break;
		case STEP_START + 8:						// 8
			EnableAllButton(false);
			string msg9 = "うちの期待馬の詳細画面に移りましたね。";
			string msg10 = "この馬に名前をつけてやりましょう。\n馬名を決めるのもオーナーの大事な仕事のひとつですよ！";
			string[] strList3 = new string[2] { msg9, msg10 };
			setComment(strList3, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case STEP_START + 9:						// 9
			break;
		case STEP_START + 10:						// 10
			// The name-input prefab reports back by method name: BornInput gets this gameObject
			// and "inputCallBack", and that method moves step 11 to 12.
			inputObj = Instantiate(Resources.Load("prefabs/layers/layerBorn/parts/BornInput")) as GameObject;
			inputObj.transform.parent = anchorUp.transform;
			inputObj.transform.localPosition = new Vector3(-0f, -100f - 20, -50f);
			inputObj.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			inputObj.transform.localScale = new Vector3(1f, 1f, 1f);
			BornInput input = inputObj.GetComponent<BornInput>();
			input.sex = 0;
			// Passes date 0 here, whereas inputCallBack computes the age shown on the name bar
			// from the current calendar date.
			input.age = UtilityProject.getHorseAge(horseAge, 0);
			input.horseId = 1;
			input.parentObj = gameObject;
			input.callBackName = "inputCallBack";
			input.breedingCountFlag = false;
			// The input's Button(Change) is disabled, which leaves the name entry as the only
			// action on this screen.
			GameObject button = inputObj.transform.Find("Button(Change)").gameObject;
			UtilityNGUI.EnableUIButton(button, false, false);
			++step;
			break;
		case STEP_START + 11:						// 11
			break;
		case STEP_START + 12:						// 12
			clearComment();
			// horseName was set by inputCallBack before step reached 12.
			string msg13 = "[00FF00]" + horseName + "[FFFFFF]…、\nいい名前ですね！";
			string[] strList4 = new string[2] { msg13, string.Empty };
			setComment(strList4, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case STEP_START + 13:						// 13
			break;
		case STEP_START + 14:						// 14
			clearComment();
			string msg15 = "それではこの馬をトレーニング施設のある[FFFF00]厩舎[FFFFFF]に移動させましょう。";
			string msg16 = "[00FFFF]入厩[FFFFFF]ボタンをタッチしてください。";
			string[] strList5 = new string[2] { msg15, msg16 };
			setComment(strList5, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case STEP_START + 15:						// 15
			break;
		case STEP_START + 16:						// 16
			EnableAllButton(false);
			// The stable command button is the only control enabled after EnableAllButton(false),
			// so the player can only move the horse to the stable.
			Transform commandTransform = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusFarm/Panel(Command)");
			GameObject stableButton = commandTransform.Find("Button(Stable)").gameObject;
			UtilityNGUI.EnableUIButton(stableButton, true, false);
			Vector3 effectPos1 = new Vector3(0f, -182f, -5f);
			Vector3 effectStart1 = new Vector3(11.5625f, 5.4375f, 1f);
			Vector3 effectGoal1 = new Vector3(34.6875f, 16.3125f, 1f);
			startEffect(effectPos1, effectStart1, effectGoal1);
			setCursor(0f, -192f, 45f, CURSOR_TYPE.TOUCH);
			touchGuard = true;
			++step;
			break;
		case STEP_START + 17:						// 17
			// Step 17 polls every frame. A positive modelChangeStep, which is set from outside,
			// hides the cursor and effect. modelChangeStep 10 together with statusMode finishes
			// the step. An open CommonDialog hides the guide. When no cursor exists and no model
			// change is under way, the guide is rebuilt at the same spot as step 16.
			if (0 < modelChangeStep) {
				EnableAllButton(false);
				clearEffect();
				clearCursor();
			}

			if (statusMode &&
				(10 == modelChangeStep)) {
			 	EnableAllButton(false);
			 	clearComment();
				touchGuard = true;
				++step;
			}
			else
			{
				Transform dialogObj = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusFarm/CommonDialog(Clone)");
				if(dialogObj != null)
				{
					clearCursor();
					clearEffect();
				}
				else
				{
					// cursorObj is null after the dialog branch cleared it, so this rebuild is
					// what brings the guide back once the dialog closes.
					if (cursorObj == null)
					{
						if (0 < modelChangeStep) {
							EnableAllButton(false);
						} else {
							Vector3 retryEffectPos = new Vector3 (0f, -182f, -5f);
							Vector3 retryEffectStart = new Vector3 (11.5625f, 5.4375f, 1f);
							Vector3 retryEffectGoal = new Vector3 (34.6875f, 16.3125f, 1f);
							startEffect (retryEffectPos, retryEffectStart, retryEffectGoal);
							setCursor (0f, -192f, 45f, CURSOR_TYPE.TOUCH);
						}
					}
				}
			}
			break;
		case STEP_START + 18:						// 18
			// Step 18 ends the farm section and jumps straight to the training section.
			if (skipButtonObj != null) {
				Destroy(skipButtonObj);
			}
			step = Tutorial.STEP_TRAINING_RACE;
			break;
// 牧場チュートリアル終了

// チュートリアルレース開始
		case STEP_TRAINING_RACE:				// 100
			if (step != Tutorial.STEP_TRAINING_RACE) {
				UtilityFunction.errorLog("tutorial step error " + step);
			}

			touchGuard = true;
			EnableAllButton(false);
			
			HttpConnectionSaveTutorial script1 = new HttpConnectionSaveTutorial();
			// Saves 101; the step is already 101 when the reply arrives, so callBackSaveStepFunc
			// moves it to 102.
			script1.initSendData(step + 1);
			HttpConnection.CallBack callback1 = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script1, callback1);
			++step;
			break;
		case STEP_TRAINING_RACE + 1:			// 101
			break;
		case STEP_TRAINING_RACE + 2:			// 102
			// Calls changeStatusMode(true) on every frame until statusMode reports true, then
			// advances.
			if (statusMode) {
				++step;
			} else {
				Layer.changeStatusMode(true);
			}
			break;
		case STEP_TRAINING_RACE + 3:			// 103
			EnableAllButton(false);
			string trainerMsg1 = "[FFFF00]調教師[FFFFFF]さん！";
			string trainerMsg2 = "以前お話しした、オーナーになって下さる方ですよ！";
			string[] trainerList = new string[3] { trainerMsg1, trainerMsg2, string.Empty };
			setComment(trainerList, new Vector3(0f, 730f, -150f), "common_message_face_0_0");
			++step;
			break;
		case STEP_TRAINING_RACE + 4:			// 104
			break;
		case STEP_TRAINING_RACE + 5:			// 105
			EnableAllButton(false);
			clearComment();
			string msg17 = "オーナー、はじめまして！\n私がこの厩舎の責任者を務める調教師です。";
			string msg18 = "厩舎では馬の能力を強化する[FFFF00]調教[FFFFFF]や、\n[FFFF00]レースへの出走[FFFFFF]登録が行えます！";
			string msg19 = "おお、これは素晴らしい馬ですね！\nさっそくレースに向けて[FFFF00]調教[FFFFFF]を行いましょう。";
			string msg20 = "[00FFFF]調教[FFFFFF]ボタンをタッチしてください。";
			// Filled slot by slot, which gives the same four pages as an initializer list.
			string[] strList6 = new string[4];
			strList6[0] = msg17;
			strList6[1] = msg18;
			strList6[2] = msg19;
			strList6[3] = msg20;
			setComment(strList6, new Vector3(0f, 730f, -150f), "common_message_face_1_0");
			++step;
			break;
		case STEP_TRAINING_RACE + 6:			// 106
			break;
		case STEP_TRAINING_RACE + 7:			// 107
			Transform commandTransform2 = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusStable/Panel(Command)");
			GameObject trainingButton = commandTransform2.Find("Button(Training)").gameObject;
			UtilityNGUI.EnableUIButton(trainingButton, true, false);
			Vector3 effectPos2 = new Vector3(-120f, -90f, -5f);
			Vector3 effectStart2 = new Vector3(11.5625f, 5.4375f, 1f);
			Vector3 effectGoal2 = new Vector3(34.6875f, 16.3125f, 1f);
			startEffect(effectPos2, effectStart2, effectGoal2);
			setCursor(-120f + 46f, -90f - 13f, 45f, CURSOR_TYPE.TOUCH);
			touchGuard = true;
			++step;
			break;
		case STEP_TRAINING_RACE + 8:			// 108
			// GameObject.Find returns null until the training scene has been instantiated, so this
			// step waits. Once the layer exists, anchorUp is repointed to the training layer's
			// Anchor(Up), so later UP-anchored cursors, effects and default comments appear on the
			// training screen.
			trainingObj = GameObject.Find("sceneTraining(Clone)/layerTraining");
			if (trainingObj != null) {
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				touchGuard = true;
				anchorUp = trainingObj.transform.Find("Anchor(Up)").gameObject;
				++step;
			}
			break;
		case STEP_TRAINING_RACE + 9:			// 109
			EnableAllButton(false);
			string msg21 = "これが調教メニューです。\nスロットを組み合わせて様々なトレーニングを指示します。";
			string msg22 = "今回はレース前なので、\n[FFFF00]ダート[FFFFFF]、[FFFF00]単走[FFFFFF]、[FFFF00]強め[FFFFFF]で軽くコンディションを整えましょうか。";
			string msg23 = "[00FFFF]おすすめ[FFFFFF]をタッチすると馬の成長やコンディションに合わせて私がおすすめ調教メニューをセットしますよ。";
			string[] strList7 = new string[3] { msg21, msg22, msg23 };
			// The parent is given explicitly, and 730 - 114 = 616 places the dialogue lower on the
			// training anchor.
			setComment(strList7, new Vector3(0f, 730f - 114f, -150f), "common_message_face_1_0", trainingObj.transform.Find("Anchor(Up)"));
			++step;
			break;
		case STEP_TRAINING_RACE + 10:			// 110
			break;
		case STEP_TRAINING_RACE + 11:			// 111
			EnableAllButton(false);
			GameObject selectObject = trainingObj.transform.Find("Anchor(Up)/trainingSelect").gameObject;
			TrainingSelect select = selectObject.GetComponent<TrainingSelect>();
			UIPickerVertical column1, column2, column3;
			// getSlot returns the three picker columns through out parameters. They are enabled
			// and each fires selectionChanged when a scroll stops.
			select.getSlot(out column1, out column2, out column3);
			column1.isEnabled = true;
			column2.isEnabled = true;
			column3.isEnabled = true;
			column1.SCROLL_STOP_EVENT += selectionChanged;
			column2.SCROLL_STOP_EVENT += selectionChanged;
			column3.SCROLL_STOP_EVENT += selectionChanged;
			
			GameObject btObj = selectObject.transform.Find("Container/UIButtons/ButtonOmakase").gameObject;
			UtilityNGUI.EnableUIButton(btObj, true, false);
			GameObject currentScene = SingletonMonoBehaviour<SceneManager>.Instance.peek();
			SceneTraining sceneTraining = currentScene.GetComponent<SceneTraining>();
			// Marks the training scene as running in tutorial mode before the player can act on
			// it.
			sceneTraining.setTutorialFlag(true);
			Vector3 effectPos3 = new Vector3(-120f - 35.5f - 17.5f, -357f, -50f);
			Vector3 effectStart3 = new Vector3(12.125f, 6.0625f, 1f);
			Vector3 effectGoal3 = new Vector3(36.375f, 18.1875f, 1f);
			// x = -120 - 35.5 - 17.5 = -173 on the training Anchor(Up), because anchorUp was
			// repointed at step 108.
			startEffect(effectPos3, effectStart3, effectGoal3, 0.2f, ANCHOR_POS.UP);
			setCursor(-125f, -369f, 90f, CURSOR_TYPE.TOUCH, ANCHOR_POS.UP);
			// Checks the pickers once straight away. If they already read 1, 0, 1,
			// selectionChanged moves 111 to 112, and the ++step below then makes it 113, so the
			// wait at 112 is skipped.
			selectionChanged();
			// Lowered so the player can touch the pickers; step 112 then waits on
			// selectionChanged.
			touchGuard = false;
			++step;
			break;
		case STEP_TRAINING_RACE + 12:			// 112
			break;
		case STEP_TRAINING_RACE + 13:			// 113
			string msg24 = "調教メニューの設定が完了しました。\nそれでは[FFFF00]調教を行う[FFFFFF]ボタンをタッチしてください。";
			string[] strList8 = new string[1] { msg24 };
			setComment(strList8, new Vector3(0f, 730f - 114f, -150f), "common_message_face_1_0", trainingObj.transform.Find("Anchor(Up)"));
			++step;
			break;
		case STEP_TRAINING_RACE + 14:			// 114
			break;
		case STEP_TRAINING_RACE + 15:			// 115
			EnableAllButton(false);
			clearCursor();
			clearEffect();
			// The start button is enabled only after the picker values matched. clearCursor above
			// makes setCursor build a new cursor under the training anchor.
			GameObject startObj = trainingObj.transform.Find("Anchor(Up)/trainingSelect/Container/UIButtons/ButtonStartRace").gameObject;
			UtilityNGUI.EnableUIButton(startObj, true, false);
			Vector3 effectPos4 = new Vector3(120f, -357f, -10f);
			Vector3 effectStart4 = new Vector3(20.625f, 6.25f, 1f);
			Vector3 effectGoal4 = new Vector3(61.875f, 18.75f, 1f);
			startEffect(effectPos4, effectStart4, effectGoal4, 0.2f, ANCHOR_POS.UP);
			setCursor(204f, -365f, 90f, CURSOR_TYPE.TOUCH, ANCHOR_POS.UP);
			touchGuard = false;
			++step;
			break;
		case STEP_TRAINING_RACE + 16:			// 116
			// The title bar vanishing signals that the training screen is closing. anchorUp is
			// then restored to the farm layer's top anchor.
			Transform barObj = trainingObj.transform.Find("Anchor(Up)/TitleBar");
			if(barObj == null)
			{
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				touchGuard = true;
				anchorUp = Layer.PanelAnchorUp;
				++step;
			}
			break;
		case STEP_TRAINING_RACE + 17:			// 117
			// trainingObj is never nulled here. Unity's == reports a destroyed object as null, so
			// this waits for the training layer to be destroyed and for the farm model change to
			// reach 10 in status mode.
			if (trainingObj == null &&
				(10 == modelChangeStep) &&
				statusMode)
			{
				step++;
			}

			EnableAllButton(false);
			break;
		case STEP_TRAINING_RACE + 18:			// 118
			EnableAllButton(false);
			string msg25 = "調教の後は馬の食事の時間です。\n調教で減少した[FFFF00]馬体重[FFFFFF]を回復しましょうか。";
			string msg26 = "現在はベスト馬体重に2kg足りていませんね。[FFFF00]飼葉[FFFFFF]を与えましょう。";
			string[] strList9 = new string[2] { msg25, msg26 };
			setComment(strList9, new Vector3(0f, 730f, -200f), "common_message_face_1_0");
			++step;
			break;
		case STEP_TRAINING_RACE + 19:			// 119
			break;
		case STEP_TRAINING_RACE + 20:			// 120
			EnableAllButton(false);
			// Requires the recover dialog to be open already. Find returns null otherwise, and the
			// next line would throw.
			Transform recoverObj = Layer.transform.Find("CommonDialogRecover(Clone)/Anchor(Up)/Panel");
			GameObject recoverItem = recoverObj.Find("CommonDialogRecoverItem(Clone)1").gameObject;
			// EnableAllButton(false) just sent enableButton false to the whole recover dialog, so
			// only the item named CommonDialogRecoverItem(Clone)1 is switched back on.
			recoverItem.GetComponent<DialogRecoverItem>().Enable(true);
			touchGuard = true;
			Vector3 effectPos5 = new Vector3(-70f, 68f, -350f);
			Vector3 effectStart5 = new Vector3(8.0625f, 9.8125f, 1f);
			Vector3 effectGoal5 = new Vector3(24.1875f, 29.4375f, 1f);
			startEffect(effectPos5, effectStart5, effectGoal5, 0.2f, ANCHOR_POS.UP);
			setCursor(-36f, 24f, 45f, CURSOR_TYPE.TOUCH, ANCHOR_POS.UP);
			++step;
			break;
		case STEP_TRAINING_RACE + 21:			// 121
			Transform recoverTransform = Layer.transform.Find("CommonDialogRecover(Clone)");
			// Polls until the recover dialog has been closed, then clears the guide.
			if (recoverTransform == null)
			{
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				touchGuard = true;
				++step;
				break;
			}
			break;
		case STEP_TRAINING_RACE + 22:			// 122
			string msg27 = "軽すぎるとレースでスタミナが不足し、逆に重すぎるとスピードが落ちます。";
			string[] strList10 = new string[2] { msg27, string.Empty };
			setComment(strList10, new Vector3(0f, 730f, -150f), "common_message_face_1_0");
			++step;
			break;
		case STEP_TRAINING_RACE + 23:			// 123
			break;
		case STEP_TRAINING_RACE + 24:			// 124
			clearComment();
			string msg28 = "まずまずの状態に仕上がりましたね。\nそれでは今月の[FFFF00]レース[FFFFFF]に出走させましょう。";
			string raceButtonMsg = "[00FFFF]レース[FFFFFF]ボタンをタッチしてください。";
			string[] strList11 = new string[2] { msg28, raceButtonMsg };
			setComment(strList11, new Vector3(0f, 730f, -150f), "common_message_face_1_0");
			++step;
			break;
		case STEP_TRAINING_RACE + 25:			// 125
			break;
		case STEP_TRAINING_RACE + 26:			// 126
			EnableAllButton(false);
			Transform commandTransform3 = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusStable/Panel(Command)");
			GameObject runButton = commandTransform3.Find("Button(Run)").gameObject;
			UtilityNGUI.EnableUIButton(runButton, true, false);
			touchGuard = true;
			Vector3 effectPos6 = new Vector3(120f, -90f, -5f);
			Vector3 effectStart6 = new Vector3(11.5625f, 5.4375f, 1f);
			Vector3 effectGoal6 = new Vector3(34.6875f, 16.3125f, 1f);
			startEffect(effectPos6, effectStart6, effectGoal6, 0.2f, ANCHOR_POS.BOTTOM);
			setCursor(175f, -93f, 45f, CURSOR_TYPE.TOUCH);
			// Hands the web view the race page to open for this tutorial and clears its success
			// flag. Step 128 polls that flag.
			SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "race/recommendation?field=5&week=8&horse_id=1&tutorial=1";
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialSuccess = false;
			// Jumps over 127 to the polling step, because no callback is expected here.
			step = STEP_TRAINING_RACE + 28;
			break;
		case STEP_TRAINING_RACE + 27:			// 127
			break;
		case STEP_TRAINING_RACE + 28:			// 128
			if (SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialSuccess == true) {
				clearComment();
				clearCursor();
				clearEffect();
				step = Tutorial.STEP_RACE_AFTER;
			}
			break;
// チュートリアルレース終了

// チュートリアルレース後開始

		case Tutorial.STEP_RACE_AFTER:			// 200
			if (step != Tutorial.STEP_RACE_AFTER) {
				UtilityFunction.errorLog("tutorial step error " + step);
			}
			
			touchGuard = true;
			EnableAllButton(false);
			
			HttpConnectionSaveTutorial script2 = new HttpConnectionSaveTutorial();
			// Unlike the 100 section, this sends the step value itself (200). The reply still
			// moves 201 to 202.
			script2.initSendData(step);
			HttpConnection.CallBack callback2 = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script2, callback2);
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 1:		// 201
			break;
		case Tutorial.STEP_RACE_AFTER + 2:		// 202
			EnableAllButton(false);
			string msg29 = "見事な初勝利おめでとうございます！\n[00FF00]" + horseName + "[FFFFFF]が[FFFF00]500万下[FFFFFF]クラスに昇級しましたよ！";
			string msg30 = "クラスは勝利するごとに[FFFF00]新馬(未勝利)[FFFFFF]→[FFFF00]500万下[FFFFFF]→[FFFF00]1000万下[FFFFFF]→[FFFF00]1600万下[FFFFFF]→[FFFF00]オープン[FFFFFF]と昇級していきます。";
			string msg31 = "オープンクラスでは[FFFF00]日本ダービー[FFFFFF]や\n[FFFF00]有馬記念[FFFFFF]といった有名な[FFFF00]GⅠレース[FFFFFF]にも出走できますよ！";
			string msg32 = "おっと、少々気が早すぎましたね…。まずは次の500万下クラスでの勝利を目指しましょう！";
			string[] strList12 = new string[5];
			strList12[0] = msg29;
			strList12[1] = msg30;
			strList12[2] = msg31;
			strList12[3] = msg32;
			strList12[4] = string.Empty;
			setComment(strList12, new Vector3(0f, 730f, -150f), "common_message_face_1_0");
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 3:		// 203
			break;
		case Tutorial.STEP_RACE_AFTER + 4:		// 204
			clearComment();
			EnableAllButton(false);
			clearEffect();
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 5:		// 205
			clearComment();
			SoundManager.stopBgm(0.1f);
			// Configures the web view for a full-screen summary page and sets tutorialFlag. The
			// scene manager is disabled and the web view scene pushed; Update pauses while that
			// scene is active.
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "チュートリアル";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "tutorial_summary_01/index";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.fullscreenFlag = true;
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 6:		// 206
			// tutorialFlag is cleared from outside when the web view finishes, which resumes the
			// dialogue.
			if (SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag == false) {
				EnableAllButton(false);
				touchGuard = true;
				string msg33 = "[FFFF00]調教[FFFFFF]と[FFFF00]レース[FFFFFF]は1ヶ月に1回ずつ行うことができます。";
				string msg34 = "今月はどちらも実行済みですね。\n[00FFFF]月を進める[FFFFFF]ボタンをタッチして、\nカレンダーを1ヶ月進めましょう。";
				string[] strList13 = new string[2] { msg33, msg34 };
				setComment(strList13, new Vector3(0f, 730f - 200f, -150f), "common_message_face_1_0", anchorUp.transform);
				++step;
			}
			break;
		case Tutorial.STEP_RACE_AFTER + 7:		// 207
			break;
		case Tutorial.STEP_RACE_AFTER + 8:		// 208
			// Only the advance-date button is enabled. The date is recorded so step 209 can detect
			// that the month really moved.
			Layer.FarmMenu.Calendar.EnableButtonAdvanceDate = true;
			touchGuard = true;
			Vector3 effectPos7 = new Vector3(258f, 285f, -100f);
			Vector3 effectStart7 = new Vector3(6.9375f, 4.75f, 1f);
			Vector3 effectGoal7 = new Vector3(16.6500015f, 11.4000015f, 1f);
			startEffect(effectPos7, effectStart7, effectGoal7, 0.2f, ANCHOR_POS.UP);
			setCursor(258f - 38f, 285f, -90f, CURSOR_TYPE.TOUCH, ANCHOR_POS.UP);
			date = SingletonMonoBehaviour<DataManager>.Instance.calender.date;
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 9:		// 209
			// Any change of the calendar date counts as advancing, whatever the new value.
			if (date != SingletonMonoBehaviour<DataManager>.Instance.calender.date) {
				EnableAllButton(false);
				touchGuard = true;
				clearComment();
				clearCursor();
				clearEffect();
				string msg35 = "カレンダーを1ヶ月進めるとオーナーの体力を表す[FFFF00]行動Ｐ[FFFFFF]が1Ｐ消費されます。";
				string msg36 = "行動Ｐは調教でも1Ｐ消費、レースでは2Ｐ消費しますが5分で1Ｐずつ回復していきますよ。";
				string[] strList14 = new string[3] { msg35, msg36, string.Empty };
				setComment(strList14, new Vector3(0f, 730f - 200f, -150f), "common_message_face_1_0");
				Vector3 effectPos8 = new Vector3(198f, 462f, -100f);
				Vector3 effectStart8 = new Vector3(4f, 4f, 1f);
				Vector3 effectGoal8 = new Vector3(8f, 8f, 1f);
				startEffect(effectPos8, effectStart8, effectGoal8, 0.2f, ANCHOR_POS.UP);
				++step;
			}
			break;
		case Tutorial.STEP_RACE_AFTER + 10:		// 210
			break;
		case Tutorial.STEP_RACE_AFTER + 11:		// 211
			clearComment();
			clearEffect();
			string msg37 = "[FFFF00]調子[FFFFFF]や[FFFF00]疲労[FFFFFF]、馬体重といった[FFFF00]馬のコンディション[FFFFFF]も、カレンダーの進行によって少しずつ変化します。";
			string msg38 = "レースで勝利するには[FFFF00]調教[FFFFFF]による[FFFF00]コンディション調整[FFFFFF]が非常に大切です。\nオーナーの手腕が試されますよ！";
			string[] strList15 = new string[3] { msg37, msg38, string.Empty };
			setComment(strList15, new Vector3(0f, 730f - 200f, -150f), "common_message_face_1_0");
			++step;
			break;
		case Tutorial.STEP_RACE_AFTER + 12:		// 212
			break;
		case Tutorial.STEP_RACE_AFTER + 13:		// 213
			clearComment();
			EnableAllButton(true);
			touchGuard = false;
			clearEffect();
			// Buttons are re-enabled and step jumps to 300. The week advance sent here starts the
			// calendar moving toward the month-4 week-1 check at step 302.
			step = Tutorial.STEP_BREEDING;
			Layer.sendNextWeek(0);
			break;

// チュートリアルレース後終了

// 繁殖開始
		case Tutorial.STEP_BREEDING:			// 300
			if (step != Tutorial.STEP_BREEDING) {
				UtilityFunction.errorLog("tutorial step error " + step);
			}
			
			touchGuard = true;
			EnableAllButton(false);
			
			HttpConnectionSaveTutorial script3 = new HttpConnectionSaveTutorial();
			script3.initSendData(step);
			HttpConnection.CallBack callback3 = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script3, callback3);
			++step;
			break;
		case Tutorial.STEP_BREEDING + 1:		// 301
			break;
		case Tutorial.STEP_BREEDING + 2:		// 302
			// Waits for month 4, week 1. If the status screen is open at that point,
			// "pushButtonBack" is sent to the Layer on every frame until statusMode turns false;
			// only then is one more week sent and the step advanced.
			DataManager.Calender calender = SingletonMonoBehaviour<DataManager>.Instance.calender;
			if (calender.month == 4 && calender.week == 1)
			{
				if (!statusMode)
				{
					Layer.sendNextWeek(0);
					++step;
				}
				else
				{
					Layer.gameObject.SendMessage("pushButtonBack");
				}
			}
			break;
		case Tutorial.STEP_BREEDING + 3:		// 303
			// Reads the Layer's own modelChangeStep, not this class's public field. Zero advances
			// the step. At 10, the Layer is locked and its home model reset on every frame until
			// the value returns to zero.
			if (Layer.modelChangeStep == 0)
			{
				++step;
			}
			else if (Layer.modelChangeStep == 10)
			{
				Layer.modelChangeLock = true;
				Layer.changeHomeModelManager(0, true);
			}
			break;
		case Tutorial.STEP_BREEDING + 4:		// 304
			touchGuard = true;
			EnableAllButton(false);
			// Starts the farm music only when it is neither playing nor already queued, so it does
			// not restart.
			if(SoundManager.getNowBgm() != SoundManager.BGM.FARM && SoundManager.getNextBgm() != SoundManager.BGM.FARM)
			{
				SoundManager.playBgm(SoundManager.BGM.FARM, 1.0f, false);
			}
			string msg39 = "オーナー、４月は馬の[FFFF00]種付け[FFFFFF]シーズンですよ。この牧場でも馬の[FFFF00]生産[FFFFFF]を行いましょう。";
			string msg40 = "生産にはお母さん馬とお父さん馬が必要です。レースで稼いだ[FFFF00]所持金[FFFFFF]で購入してみましょう。";
			string[] strList16 = new string[2] { msg39, msg40 };
			setComment(strList16, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 5:		// 305
			break;
		case Tutorial.STEP_BREEDING + 6:		// 306
			EnableAllButton(false);
			touchGuard = true;
			// Enables only the shop button. The sale page is handed to the web view and
			// tutorialFlag set; step 307 waits for that flag to be cleared.
			Layer.FarmMenu.Footer.EnableButtonShop = true;
			Vector3 effectPos9 = new Vector3(159f, -360f - 76f, -150f);
			Vector3 effectStart9 = new Vector3(7.5f, 6f, 1f);
			Vector3 effectGoal9 = new Vector3(22.5f, 18f, 1f);
			startEffect(effectPos9, effectStart9, effectGoal9, 0.2f, ANCHOR_POS.BOTTOM);
			setCursor(159f + 7f, -438f, 90f, CURSOR_TYPE.TOUCH, ANCHOR_POS.BOTTOM);
			SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "sale/index?tutorial=1&sale_id=0";
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
			++step;
			break;
		case Tutorial.STEP_BREEDING + 7:		// 307
			if (SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag == false) {
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				++step;
			}
			break;
		case Tutorial.STEP_BREEDING + 8:		// 308
			// Releases the model-change lock taken at step 303.
			Layer.modelChangeLock = false;
			string msg41 = "良い[FFFF00]繁殖牝馬[FFFFFF]が入手できましたね！それでは次にお父さん馬となる[FFFF00]種牡馬[FFFFFF]を入手しましょう。";
			string msg42 = "種牡馬は[FFFF00]種抽選[FFFFFF]で入手することができますよ。";
			string[] strList17 = new string[2] { msg41, msg42 };
			setComment(strList17, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 9:		// 309
			break;
		case Tutorial.STEP_BREEDING + 10:		// 310
			EnableAllButton(false);
			touchGuard = true;
			// Same pattern as the shop at step 306, but with the gacha button and the gacha
			// tutorial page.
			Layer.FarmMenu.Footer.EnableButtonGacha = true;
			Vector3 effectPos10 = new Vector3(212f - 159f, -438f, -150f);
			Vector3 effectStart10 = new Vector3(7.5f, 6f, 1f);
			Vector3 effectGoal10 = new Vector3(22.5f, 18f, 1f);
			startEffect(effectPos10, effectStart10, effectGoal10, 0.2f, ANCHOR_POS.BOTTOM);
			setCursor(212f - 159f + 4f, -438f, 90f, CURSOR_TYPE.TOUCH, ANCHOR_POS.BOTTOM);
			SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "tutorial_gacha/index";
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
			++step;
			break;
		case Tutorial.STEP_BREEDING + 11:		// 311
			if (SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag == false) {
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				touchGuard = true;
				++step;
			}
			break;
		
		case Tutorial.STEP_BREEDING + 12:		// 312
			string msg43 = "先ほど購入した繁殖牝馬の[00FF00]エターナルブルー[FFFFFF]を選択しましょう。";
			string[] strList18 = new string[1] { msg43 };
			setComment(strList18, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 13:		// 313
			break;
		case Tutorial.STEP_BREEDING + 14:		// 314-1
			EnableAllButton(false);
			// Same single-icon guide as step 4, with the effect 20 lower and the cursor 9 further
			// right.
			GameObject obj2 = horseIconPanel.transform.Find(LayerFarmStableStatus.HORSE_ICON + "00").gameObject;
			FarmHorseIcon icon2 = obj2.GetComponent<FarmHorseIcon>();
			icon2.enableButton(true);
			Vector3 effectPos11 = new Vector3(0f, -100f - 20f, -5f);
			Vector3 effectStart11 = new Vector3(7f, 7f, 1f);
			Vector3 effectGoal11 = new Vector3(21f, 21f, 1f);
			startEffect(effectPos11, effectStart11, effectGoal11);
			setCursor(34f + 9f, -100f - 20f, 45f, CURSOR_TYPE.TOUCH);
			touchGuard = true;
			++step;
			break;
		case Tutorial.STEP_BREEDING + 15:		// 315-1
			if (statusMode) {
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				// Lowered after the horse is selected; step 316 raises it again on the next frame.
				touchGuard = false;
				++step;
			}
			break;
		case Tutorial.STEP_BREEDING + 16:		// 316
			touchGuard = true;
			EnableAllButton(false);
			++step;
			break;
		case Tutorial.STEP_BREEDING + 17:		// 317
			EnableAllButton(false);
			string msg44 = "次に[00FFFF]種付け[FFFFFF]ボタンをタッチしてください。";
			string[] strList20 = new string[1] { msg44 };
			setComment(strList20, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 18:		// 318
			break;
		case Tutorial.STEP_BREEDING + 19:		// 319
			EnableAllButton(false);
			Transform commandTransform4 = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusBreeding/Panel(Command)");
			GameObject connectionButton = commandTransform4.Find("Button(Copulation)").gameObject;
			UtilityNGUI.EnableUIButton(connectionButton, true, false);
			touchGuard = true;
			setCursor(34f + 26f, -180f - 14f, 45f, CURSOR_TYPE.TOUCH);
			Vector3 effectPos12 = new Vector3(0f, -180f + 1f, -5f);
			Vector3 effectStart12 = new Vector3(11.5625f, 5.4375f, 1f);
			Vector3 effectGoal12 = new Vector3(34.6875f, 16.3125f, 1f);
			startEffect(effectPos12, effectStart12, effectGoal12);
			SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "tutorial_breed/index";
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
			// Sets the web view flag and also the scene-tutorial lock. Step 320 finishes when
			// either one is released.
			SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.LockToFinishedSceneTutorial = true;
			++step;
			break;
		case Tutorial.STEP_BREEDING + 20:		// 320
			if ((SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag == false) ||
				(SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.IsLockSceneTutorial() == false)) {
				// Clears all three hand-off values together, so a later page open does not see
				// stale tutorial settings.
				SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "";
				SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = false;
				SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.LockToFinishedSceneTutorial = false;
				EnableAllButton(false);
				clearComment();
				clearCursor();
				clearEffect();
				++step;
			}
			break;
		case Tutorial.STEP_BREEDING + 21:		// 321
			EnableAllButton(false);
			string msg45 = "これで種付けは完了です。\n来年の３月には[FFFF00]仔馬[FFFFFF]が誕生しますよ。\nどんな子か今から楽しみですね！";
			string[] strList21 = new string[2] { msg45, string.Empty };
			setComment(strList21, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 22:		// 322
			break;
		case Tutorial.STEP_BREEDING + 23:		// 323
			EnableAllButton(false);
			clearComment();
			touchGuard = false;
			// Same full-screen summary hand-off as step 205, with the second summary page. Step
			// 324 waits for tutorialFlag to clear.
			SoundManager.stopBgm(0.1f);
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "チュートリアル";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "tutorial_summary_02/index";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
			SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.fullscreenFlag = true;
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
			++step;
			break;
		case Tutorial.STEP_BREEDING + 24:		// 324
			if (SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag == false) {
				++step;
			}
			break;
		case Tutorial.STEP_BREEDING + 25:		// 325
			EnableAllButton(false);
			string msg46 = "これで育成と生産のチュートリアルは終了です。この牧場からGⅠホースが誕生する日を楽しみにしていますよ！";
			string msg47 = "最後にオーナーの門出を祝して私からのプレゼントです。遠慮無く使って強い馬を育ててくださいね。";
			string[] strList22 = new string[2] { msg46, msg47 };
			setComment(strList22, new Vector3(0f, 730f, -150f), "common_message_face_2_0");
			++step;
			break;
		case Tutorial.STEP_BREEDING + 26:		// 326
			break;
		case Tutorial.STEP_BREEDING + 27:		// 327
			touchGuard = true;
			HttpConnectionSaveTutorial script4 = new HttpConnectionSaveTutorial();
			// Saves 328 (STEP_PRESENT); its reply moves the waiting step from 328 to 329.
			script4.initSendData(step + 1);
			HttpConnection.CallBack callback4 = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script4, callback4);
			++step;
			break;
		case Tutorial.STEP_PRESENT:				// 328
			break;
		case Tutorial.STEP_PRESENT+1:			// 329
		{
				// Each present opens a DialogQuest receive dialog that calls itemReceiveFunc on
				// this object by name. That callback moves the following empty step (330, 332,
				// 334, 336, 338) on to the next present.
				Hashtable questData1 = new Hashtable();
				questData1.Add("quest_state", "3");
				questData1.Add("quest_reward_name", "にんじん");
				questData1.Add("img_name", "item/icon_item_100001.png");
				questData1.Add("count", "10");
				questData1.Add("quest_reward_comment", string.Empty);
				questData1.Add("callBackFunc", "itemReceiveFunc");
				questData1.Add("callBackTarget", gameObject);
				DialogQuest.startReceive(Layer.gameObject, -300f, questData1);
			}
			++step;
			break;
		case Tutorial.STEP_PRESENT+2:			//330
			break;
		case Tutorial.STEP_PRESENT + 3:			// 331
		{
				Hashtable questData1 = new Hashtable();
				questData1.Add("quest_state", "3");
				questData1.Add("quest_reward_name", "ハチミツ");
				questData1.Add("img_name", "item/icon_item_100002.png");
				questData1.Add("count", "10");
				questData1.Add("quest_reward_comment", string.Empty);
				questData1.Add("callBackFunc", "itemReceiveFunc");
				questData1.Add("callBackTarget", gameObject);
				DialogQuest.startReceive(Layer.gameObject, -300f, questData1);
			}
			++step;
			break;
		case Tutorial.STEP_PRESENT + 4:			// 332
			break;
		case Tutorial.STEP_PRESENT + 5:			// 333
		{
				Hashtable questData1 = new Hashtable();
				questData1.Add("quest_state", "3");
				questData1.Add("quest_reward_name", "馬力ドリンク");
				questData1.Add("img_name", "item/icon_item_100010.png");
				questData1.Add("count", "3");
				questData1.Add("quest_reward_comment", string.Empty);
				questData1.Add("callBackFunc", "itemReceiveFunc");
				questData1.Add("callBackTarget", gameObject);
				DialogQuest.startReceive(Layer.gameObject, -300f, questData1);
			}
			++step;
			break;
		case Tutorial.STEP_PRESENT + 6:			// 334
			break;
		case Tutorial.STEP_PRESENT + 7:			// 335
		{
				Hashtable questData1 = new Hashtable();
				questData1.Add("quest_state", "3");
				questData1.Add("quest_reward_name", "フレンドポイント");
				questData1.Add("img_name", "item/icon_item_100040.png");
				questData1.Add("count", "200");
				questData1.Add("quest_reward_comment", string.Empty);
				questData1.Add("callBackFunc", "itemReceiveFunc");
				questData1.Add("callBackTarget", gameObject);
				DialogQuest.startReceive(Layer.gameObject, -300f, questData1);
			}
			++step;
			break;
		case Tutorial.STEP_PRESENT + 8:			// 336
			break;

		case Tutorial.STEP_PRESENT + 9:			// 337
			{
				Hashtable questData1 = new Hashtable();
				questData1.Add("quest_state", "3");
				questData1.Add("quest_reward_name", "Dメダル");
				questData1.Add("img_name", "item/icon_item_100050.png");
				questData1.Add("count", "30");
				questData1.Add("quest_reward_comment", string.Empty);
				questData1.Add("callBackFunc", "itemReceiveFunc");
				questData1.Add("callBackTarget", gameObject);
				DialogQuest.startReceive(Layer.gameObject, -300f, questData1);
			}
			++step;
			break;
		case Tutorial.STEP_PRESENT + 10:			// 338
			break;

		case Tutorial.STEP_PRESENT + 11:		// 339
			clearComment();
			EnableAllButton(false);
			// After the last present, the week is advanced once more before the present-icon hint.
			Layer.sendNextWeek(0);
			++step;
			break;
		case Tutorial.STEP_PRESENT + 12:		// 340
			string msg48 = "アイテムは[00FFFF]プレゼントアイコン[FFFFFF]から受け取ることができますよ。";
			string[] strList23 = new string[2] { msg48, string.Empty };
			setComment(strList23, new Vector3(0f, 735f, -150f), "common_message_face_2_0");
			
			// Colours the present icon, and the effect points at it on the top anchor.
			this.Layer.FarmMenu.LeftSide.IsEnableColorPresent = true;
			Vector3 effectPos13 = new Vector3(-275f, 0f, -100f);
			Vector3 effectStart13 = new Vector3(5.125f, 5.1875f, 1f);
			Vector3 effectGoal13 = new Vector3(15.375f, 15.5625f, 1f);
			startEffect(effectPos13, effectStart13, effectGoal13, 0.2f, ANCHOR_POS.UP);
			++step;
			break;
		case Tutorial.STEP_PRESENT + 13:		// 341
			break;
		case Tutorial.STEP_PRESENT + 14:		// 342
			clearComment();
			clearEffect();
			++step;
			break;
		case Tutorial.STEP_PRESENT + 15:		// 343
			// Shows the mission introduction only while the mission launcher reports it has not
			// been opened. Otherwise it jumps straight to 345, which is STEP_PRESENT + 17, past
			// the dialogue wait at 344.
			if (this.Layer.FarmMenu.LeftSide.StageMissionLauncher.IsBeforeOpen == true)
			{
				Vector3 effectPos14 = new Vector3(-275f, 188f, -100f);
				Vector3 effectStart14 = new Vector3(5.125f, 5.125f, 1f);
				Vector3 effectGoal14 = new Vector3(15.375f, 15.375f, 1f);
				startEffect(effectPos14, effectStart14, effectGoal14, 0.2f, ANCHOR_POS.UP);
				this.Layer.FarmMenu.LeftSide.IsEnableColorMission = true;
				string msg49 =
					"オーナー、まずは[FFFF00]オープン勝利[FFFFFF]を目指しましょう！";
				string msg50 =
					"そうすれば[FFFF00]GⅠへの挑戦権[FFFFFF]が与えられます♪";
				string msg51 =
					"私から[FFFF00]「秘書ミッション」[FFFFFF]を用意させていただきましたので";
				string msg52 =
					"まずはこのミッション制覇を目標にして頑張ってくださいね♪";
				string msg53 =
					"全部クリアすると、[FFFF00]SSレアリティの種牡馬[FFFFFF]を差し上げちゃいます♪";
				string[] strList24 = new string[6] { msg49, msg50, msg51, msg52, msg53, string.Empty };
				setComment(strList24, new Vector3(0f, 730f, -150f), "common_message_face_0_0");
				++step;
			}
			else
			{
				step = 345;
			}
			break;
		case Tutorial.STEP_PRESENT + 16:		// 344
		{
				break;
		}
		case Tutorial.STEP_PRESENT + 17:		// 345
			clearComment();
			clearEffect();
			EnableAllButton(false);
			// Reports the tutorial as finished here, before the 400 section's save and horse
			// selection run.
			ApplicationInsight.SendTutorialFinished();
			step = Tutorial.STEP_ASSET_LOAD;
			break;


		case Tutorial.STEP_ASSET_LOAD:			// 400
			if (step != Tutorial.STEP_ASSET_LOAD) {
				UtilityFunction.errorLog("tutorial step error " + step);
			}
			HttpConnectionSaveTutorial script10 = new HttpConnectionSaveTutorial();
			// Sends 400 itself; the reply moves 401 to 402.
			script10.initSendData(step);
			HttpConnection.CallBack callback10 = new HttpConnection.CallBack(callBackSaveStepFunc);
			LayerConnection.ConnectionStart(script10, callback10);
			++step;
			break;
		case Tutorial.STEP_ASSET_LOAD + 1:		// 401
			break;
		case Tutorial.STEP_ASSET_LOAD + 2:		// 402
			// Presses back on the Layer on every frame until the status screen is closed, then
			// frees touch input.
			if (!statusMode)
			{
				touchGuard = false;
				++step;
			}
			else
			{
				Layer.gameObject.SendMessage("pushButtonBack");
			}
			break;
		case Tutorial.STEP_ASSET_LOAD + 3:		// 403
			// Selects horse 1 once; step 404 then waits until the status screen is showing.
			Layer.goSelectHorse(1);
			++step;
			break;
		case Tutorial.STEP_ASSET_LOAD + 4:		// 404
			if(statusMode)
			{
				// Reaching STEP_MAX makes isTutorialFinished true. The tail below then records 500
				// in tutorialInfo before the layer destroys the tutorial.
				step = Tutorial.STEP_MAX;
				EnableAllButton(true);
				Layer.sendNextWeek(0);
				Layer.destroyTutorial();
			}
			break;
// 繁殖終了
		}

		// Runs on every frame that reaches the switch, including when no case matched. The early
		// returns above skip it.
		SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.step = step;
	}

	/// <summary>
	/// チュートリアル終了判定
	/// </summary>
	/// <returns><c>true</c>, if tutorial finished was ised, <c>false</c> otherwise.</returns>
	public bool isTutorialFinished() {
		// True only at exactly STEP_MAX; the STEP_NONE value 10000 is not counted as finished.
		return (step == Tutorial.STEP_MAX) ? true : false;
	}

	/// <summary>
	/// Registered on every dialogue in setComment. When a dialogue completes, it moves the waiting
	/// step that follows the dialogue's set-up step.
	/// </summary>
	private void callBackNext() {
		++step;
	}

	/// <summary>
	/// Ends the tutorial at once: it removes the skip button, dialogue, cursor and effect, unlocks
	/// input, and makes the same finishing calls as step 404.
	/// </summary>
	private void tutorialSkip() {
		Destroy(skipButtonObj);
		EnableAllButton(true);
		clearComment();
		clearCursor();
		clearEffect();
		touchGuard = false;
		step = Tutorial.STEP_MAX;
		Layer.sendNextWeek(0);
		Layer.destroyTutorial();
	}

	/// <summary>
	/// Subscribed to each picker's scroll-stop event at step 111, and called once directly there.
	/// It acts only while step is 111 or 112 and the columns read 1, 0, 1; at any other step it
	/// does nothing.
	/// </summary>
	private void selectionChanged()
	{
		GameObject selectObject = trainingObj.transform.Find("Anchor(Up)/trainingSelect").gameObject;
		TrainingSelect select = selectObject.GetComponent<TrainingSelect>();
		UIPickerVertical column1, column2, column3;
		select.getSlot(out column1, out column2, out column3);
		if((step == STEP_TRAINING_RACE + 11 || step == STEP_TRAINING_RACE + 12) &&
			column1.value == 1 && column2.value == 0 && column3.value == 1)
		{
			EnableAllButton(false);
			clearComment();
			clearCursor();
			touchGuard = true;
			++step;
		}
	}

	/// <summary>
	/// リセット検査
	/// </summary>
	/// <returns><c>true</c>, if tutorial reset was checked, <c>false</c> otherwise.</returns>
	/// <param name="step">Step.</param>
	static public bool checkTutorialReset(int step)
	{
		// Section start values and STEP_MAX return false. Any other value except STEP_NONE returns
		// true, e.g. 105 gives true, 100 gives false and 10000 gives false.
		switch(step)
		{
		case Tutorial.STEP_START:
		case Tutorial.STEP_TRAINING_RACE:
		case Tutorial.STEP_RACE_AFTER:
		case Tutorial.STEP_BREEDING:
		case Tutorial.STEP_ASSET_LOAD:
		case Tutorial.STEP_MAX:
			return false;
		}
		
		return step != Tutorial.STEP_NONE;
	}

	/// <summary>
	/// チュートリアル検査
	/// </summary>
	/// <returns><c>true</c>, if tutorial was ised, <c>false</c> otherwise.</returns>
	/// <param name="step">Step.</param>
	static public bool isTutorial(int step)
	{
		// Covers 0 through 499; STEP_MAX (500) and STEP_NONE (10000) are both outside the range.
		return ((step >= Tutorial.STEP_START) &&
				(step < Tutorial.STEP_MAX)) ? true : false;
	}

	public bool isTouchGuard() {
		return touchGuard;
	}

	public void EnableAllButton(bool flag) {
		// The branch is chosen by trainingObj. A destroyed training layer compares equal to null,
		// so once the training screen is gone the farm branch runs again.
		if (trainingObj == null) {
			Layer.FarmMenu.EnableMenuButtonsAll = flag;
			// Horse icons are toggled only on the farm overview. In status mode, the command
			// panels of whichever status view currently exists are toggled instead.
			if (!statusMode) {
				Transform[] transforms = horseIconPanel.transform.GetComponentsInChildren<Transform>();
				foreach (Transform tr in transforms) {
					if (tr.gameObject.name.StartsWith(LayerFarmStableStatus.HORSE_ICON)) {
						FarmHorseIcon icon = tr.gameObject.GetComponent<FarmHorseIcon>();
						icon.enableButton(flag);
					}
				}
			}

			if (statusMode) {
				Transform commandTransform = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusFarm/Panel(Command)");
				if (commandTransform != null) {
					GameObject infoButton = commandTransform.Find("Button(Info)").gameObject;
					UtilityNGUI.EnableUIButton(infoButton, flag, false);
					GameObject stableButton = commandTransform.Find("Button(Stable)").gameObject;
					UtilityNGUI.EnableUIButton(stableButton, flag, false);
				}

				Transform commandTransform2 = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusStable/Panel(Command)");
				if (commandTransform2 != null) {
					GameObject infoButton2 = commandTransform2.Find("Button(Info)").gameObject;
					UtilityNGUI.EnableUIButton(infoButton2, flag, false);
					GameObject runButton = commandTransform2.Find("Button(Run)").gameObject;
					UtilityNGUI.EnableUIButton(runButton, flag, false);
					GameObject trainingButton = commandTransform2.Find("Button(Training)").gameObject;
					UtilityNGUI.EnableUIButton(trainingButton, flag, false);
				}

				Transform commandTransform3 = Layer.transform.Find("Panel(Farm)/Anchor(Bottom)/FarmStatusBreeding/Panel(Command)");
				if (commandTransform3 != null) {
					GameObject connectionButton = commandTransform3.Find("Button(Copulation)").gameObject;
					UtilityNGUI.EnableUIButton(connectionButton, flag, false);
					GameObject infoButton3 = commandTransform3.Find("Button(Info)").gameObject;
					UtilityNGUI.EnableUIButton(infoButton3, flag, false);
				}
			} {
				// Runs whatever statusMode is. When the recover dialog is open it always receives
				// enableButton false, whatever flag is; step 120 re-enables its one item
				// afterwards.
				Transform recoverTransform = Layer.transform.Find("CommonDialogRecover(Clone)");
				if (recoverTransform != null) {
					recoverTransform.gameObject.SendMessage("enableButton", false);
				}
			}
		} else {
			Transform barObj = trainingObj.transform.Find("Anchor(Up)/TitleBar");
			if (barObj != null) {
				GameObject closeButton = barObj.Find("Button(Close)").gameObject;
				UtilityNGUI.EnableUIButton(closeButton, flag, false);
			}

			Transform barObj2 = trainingObj.transform.Find("Anchor(Up)/trainingSelect");
			if (barObj2 != null) {
				GameObject okobaiButton = barObj2.Find("Container/UIButtons/ButtonOmakase").gameObject;
				UtilityNGUI.EnableUIButton(okobaiButton, flag, false);
				GameObject startButton = barObj2.Find("Container/UIButtons/ButtonStartRace").gameObject;
				UtilityNGUI.EnableUIButton(startButton, flag, false);
			}

			if (barObj2 != null) {
				UIPickerVertical column1, column2, column3;
				TrainingSelect select = barObj2.gameObject.GetComponent<TrainingSelect>();
				select.getSlot(out column1, out column2, out column3);
				// Only column1 is null-checked, and that check guards all three columns.
				if (column1 != null) {
					column1.isEnabled = flag;
					column2.isEnabled = flag;
					column3.isEnabled = flag;
				}
			}
		}
	}

	/// <summary>
	/// The anchor and type only take effect when the cursor is created. Later calls reuse the
	/// existing object and just move and rotate it, so a different anchor needs clearCursor first.
	/// </summary>
	private void setCursor(float x, float y, float rot, CURSOR_TYPE type, ANCHOR_POS anchor = ANCHOR_POS.BOTTOM) {
		if (cursorObj == null) {
			cursorObj = (GameObject)Instantiate(Resources.Load("prefabs/Common/LWFAnimeObject"));
			switch (anchor) {
			case ANCHOR_POS.UP:
				cursorObj.transform.parent = anchorUp.transform;
				break;
			
			case ANCHOR_POS.CENTER:
				cursorObj.transform.parent = this.Layer.transform;
				break;
			
			case ANCHOR_POS.BOTTOM:
				cursorObj.transform.parent = anchorBottom.transform;
				break;
			}

			string file = string.Empty;
			string path = string.Empty;
			float offsetX = 0f;
			float offsetY = 0f;
			switch (type) {
			case CURSOR_TYPE.TOUCH:
				file = "LWFAnimations/cursor1.lwfdata/cursor1";
				path = "LWFAnimations/cursor1.lwfdata/";
				offsetX = 55f;
				offsetY = 15f;
				break;
			
			case CURSOR_TYPE.SCROLL:
				file = "LWFAnimations/cursor2.lwfdata/cursor2";
				path = "LWFAnimations/cursor2.lwfdata/";
				offsetX = 55f;
				offsetY = 15f;
				break;
			}

			LWFAnime anime = cursorObj.GetComponent<LWFAnime>();
			anime.startAnimation(file, path);
			anime.setOffset(offsetX, offsetY);
		}

		// The z value is fixed at -300 whatever the caller passes, which keeps the cursor at the
		// same depth.
		cursorObj.transform.localPosition = new Vector3(x, y, -300f);
		cursorObj.transform.localEulerAngles = new Vector3(0f, 0f, rot);
		cursorObj.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	private void clearCursor() {
		if (cursorObj != null) {
			Destroy(cursorObj);
			cursorObj = null;
		}
	}

	/// <summary>
	/// Without a parent the dialogue goes under anchorUp, which points at the training layer
	/// between steps 108 and 116. An earlier commentObj is not destroyed here; steps that replace a
	/// dialogue call clearComment first.
	/// </summary>
	private void setComment(string[] strList, Vector3 pos, string character, Transform parent = null) {
		if (parent == null) {
			parent = anchorUp.transform;
		}

		commentObj = Comment.start(parent.gameObject, pos.z, strList, character, true);
		commentObj.transform.localPosition = pos;

		comment = commentObj.GetComponent<Comment>();
		// Wires the dialogue's completion to callBackNext by method name. This is what releases
		// most waiting steps.
		comment.setCallBack(gameObject, "callBackNext");
		comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
		comment.clearBackGround();
	}

	private void clearComment() {
		if (commentObj != null) {
			Destroy(commentObj);
			commentObj = null;
			comment = null;
		}
	}

	/// <summary>
	/// Reply to the reset request; it only sets farmUpdateFlag, and Update performs the teardown on
	/// a later frame.
	/// </summary>
	private void callBackFunc(HttpConnectionScriptBase script) {
		farmUpdateFlag = true;
	}

	/// <summary>
	/// Reply to every save request; it moves the waiting step that follows each save on by one.
	/// </summary>
	private void callBackSaveStepFunc(HttpConnectionScriptBase script) {
		++step;
	}

	private void itemReceiveFunc() {
		++step;
	}

	/// <summary>
	/// Plays the single tagged effect in loop mode under the chosen anchor, scaling it from start
	/// toward goal over time seconds. clearEffect stops it by the same tag.
	/// </summary>
	private void startEffect(Vector3 pos, Vector3 start, Vector3 goal, float time = 0.2f, ANCHOR_POS anchor = ANCHOR_POS.BOTTOM) {
		Transform anchorTransform = null;
		switch (anchor) {
		case ANCHOR_POS.UP:
			anchorTransform = anchorUp.transform;
			break;
		
		case ANCHOR_POS.CENTER:
			anchorTransform = this.Layer.transform;
			break;
		
		case ANCHOR_POS.BOTTOM:
			anchorTransform = anchorBottom.transform;
			break;
		}

		SingletonMonoBehaviour<EffectManager>.Instance.playEffect(Tutorial.EFFECT_TAG_TUTORIAL_NEXT_PONT, EffectManager.MODE.LOOP, anchorTransform, pos, start, goal, time);
	}

	private void clearEffect() {
		SingletonMonoBehaviour<EffectManager>.Instance.stopEffect(Tutorial.EFFECT_TAG_TUTORIAL_NEXT_PONT);
	}

	/// <summary>
	/// Reads the entered name and writes the name bar as sex string, age, "歳 " and name. The age
	/// comes from horseAge and today's calendar date; horseSex must be a valid index into
	/// SexString. The input object is then destroyed, and step moves from 11 to 12.
	/// </summary>
	private void inputCallBack(int retCode) {
		BornInput input = inputObj.GetComponent<BornInput>();
		horseName = input.getInputName();

		GameObject obj = anchorBottom.transform.Find("FarmStatusFarm/CommonHorseNameBar(Clone)/Label(Name)").gameObject;
		UILabel label = obj.GetComponent<UILabel>();
		int age = UtilityProject.getHorseAge(horseAge, SingletonMonoBehaviour<DataManager>.Instance.calender.date);
		label.text = horseName;
		label.text = string.Empty + UtilityProject.SexString[horseSex] + age + "歳 " + horseName;

		Destroy(inputObj);
		inputObj = null;

		++step;
	}

	/// <summary>
	/// Both the banner object and its BoxCollider are optional; a missing one is simply skipped.
	/// </summary>
	private void bannerTouchEnable(bool i_flag)
	{
		if (bannerGameObject != null)
		{
			BoxCollider collider = bannerGameObject.GetComponent<BoxCollider>();
			if (collider != null)
			{
				collider.enabled = i_flag;
			}
		}
	}
}
