using UnityEngine;

/// <summary>
/// ガチャ：カットシーン（sceneGachaCutscene のレイヤー）.
/// Plays the draw that DataManager.gachaCutSceneInfo holds (the gacha_status of gacha/cast, of the video-ad stallion draw or of
/// a page's callGachaCutscene): the player pulls the lever (GachaStarter), the pack of horses runs out stage by stage
/// (GachaDeploymentHorseController) with the lead horse under the effect of the drawn horse's rank (GachaEffectManager), then
/// the drawn horses are shown, and a tap goes back to the scene before. With the skip box (GachaCutsceneSkip) checked, the drawn
/// horses are shown at once.
/// </summary>
public class LayerGachaCutscene : LayerBase
{
	// Seconds of each of the first two stages of the run.
	private const float stageTime = 2.0f;

	// Frames of the last stage: the effect of the highest rank bursts at its 279th.
	private const int lastStageFrames = 300;

	private StateMachine stateMachine = new StateMachine();

	private GachaEffectManager effectManager = new GachaEffectManager();

	private DataManager.GachaCutSceneInfo cutSceneInfo;

	private GachaStarter starter;

	private GachaDeploymentHorseController deployment;

	private GameObject resultObject;

	private float stageStartTime;

	private void Awake()
	{
		this.cutSceneInfo = SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo;
		this.starter = this.GetComponentInChildren<GachaStarter>();
		this.deployment = this.GetComponentInChildren<GachaDeploymentHorseController>();
		this.resultObject = this.transform.Find("Result").gameObject;
		this.resultObject.SetActive(false);
		UtilityNGUI.SetButtonMessageEvent(this.resultObject, this.gameObject, this.OnPushButtonResult);

		// The lever's collision passes NGUI's press on to the lever, as NGUIEventObserverInterface has it.
		UIEventListener.Get(this.starter.collisionObject).onPress = (i_object, i_isDown) => this.starter.SendMessage("RedirectedOnPress", i_isDown);

		bool skip = PreviewLabs.PlayerPrefs.GetInt("GACHA_CUTSCENE_SKIP", 0) == 1;
		this.stateMachine.SetState(skip ? (System.Action)this.State_Result : this.State_Lever);
	}

	private void Update()
	{
		this.stateMachine.Execute();
	}

	private void State_Lever()
	{
		this.stateMachine.Update = () =>
		{
			if (!this.starter.IsPullDownFinished())
			{
				return;
			}
			// The draw's first horse leads the pack.
			int rank = GachaJSON.getByJsonToInteger(this.cutSceneInfo.ConnectionRecievedJson[0], "horse_rank");
			this.effectManager.Init(this.deployment.FindLeadHorseInformation().horseObject, rank);
			this.deployment.PlayHorseAnimationAll(GachaDeploymentHorseController.E_HORSE_ANIMATION.RUN, 0.2f);
			this.deployment.TranslateDeploymentStage_1();
			this.effectManager.Phase1Start();
			this.stateMachine.SetState(this.State_Stage2);
		};
	}

	private void State_Stage2()
	{
		this.stateMachine.Begin = () => this.stageStartTime = Time.time;
		this.stateMachine.Update = () =>
		{
			this.effectManager.Update();
			if (Time.time - this.stageStartTime >= stageTime)
			{
				this.deployment.TranslateDeploymentStage_2();
				this.effectManager.Phase2Start();
				this.stateMachine.SetState(this.State_Stage3);
			}
		};
	}

	private void State_Stage3()
	{
		this.stateMachine.Begin = () => this.stageStartTime = Time.time;
		this.stateMachine.Update = () =>
		{
			this.effectManager.Update();
			if (Time.time - this.stageStartTime >= stageTime)
			{
				this.deployment.PlayHorseAnimationAll(GachaDeploymentHorseController.E_HORSE_ANIMATION.SPURT, 0.2f);
				this.deployment.TranslateDeploymentStage_3();
				this.effectManager.Phase3Start();
				this.stateMachine.SetState(this.State_LastStage);
			}
		};
	}

	private void State_LastStage()
	{
		this.stateMachine.Update = () =>
		{
			this.effectManager.Update();
			if (this.effectManager.GetFrameCount() >= lastStageFrames)
			{
				this.stateMachine.SetState(this.State_Result);
			}
		};
	}

	/// <summary>
	/// 結果：引いた馬の名前を並べる.
	/// </summary>
	private void State_Result()
	{
		this.stateMachine.Begin = () =>
		{
			string names = string.Empty;
			foreach (JSONObject horse in this.cutSceneInfo.ConnectionRecievedJson.list)
			{
				names += (names.Length > 0 ? "\n" : string.Empty) + GachaJSON.getByJsonToString(horse, "name");
			}
			this.resultObject.SetActive(true);
			this.resultObject.transform.Find("Label").GetComponent<UILabel>().text = names;
			Debug.Log("LayerGachaCutscene result : " + names.Replace("\n", ", "));
		};
	}

	/// <summary>
	/// CB：結果をタップ：前のシーンに戻る（ページから呼ばれた時はページを再表示する）.
	/// </summary>
	private void OnPushButtonResult()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true);
		if (this.cutSceneInfo.AssociateWebViewScene != null)
		{
			this.cutSceneInfo.AssociateWebViewScene.myWebview.EvaluateJS("toggleDisplay();");
		}
	}
}
