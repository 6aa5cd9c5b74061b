/*
 * Runs one offline race as a chain of states on sceneState, which Update executes every frame.
 * Start waits for the asset bundle list to update, then fetches race data. The information screen
 * leads either to the paddock and back, or to the simulated race, then the run screen, the result
 * screen and finally a scene pop. Each State_ method only installs Begin, Update and End
 * delegates, and where Begin adds layer event handlers, End removes them. oneRaceData is set once
 * the fetch succeeds and is shared by every later state.
 */
using System;
using UnityEngine;

public class SceneOfflineRaceMain : MultiSwitchingLayerSceneBase
{
	private StateMachine sceneState = new StateMachine();
	private GameObject anchorUpObject;
	private OneRaceData oneRaceData;

	public GameObject AnchorUp { get { return anchorUpObject; } }

	protected override void Awake()
	{
		base.Awake();

		var camera3d = GameObject.FindGameObjectWithTag("Camera(3D)");
		if(camera3d != null)
		{
			camera3d.GetComponent<Camera>().enabled = false;
		}

		ResolutionSupport.Instance().changeTabletSupport(true, false);

		// Maps the stored QUALITY_LV (0 to 2) to a quality setting: a stored 2 selects 5 and a
		// stored 0 selects 0. Any other stored value falls outside the array.
		int[] freeQuality = {0, 1, 5};
		UtilityFunction.changeQuality(freeQuality[PreviewLabs.PlayerPrefs.GetInt("QUALITY_LV", 0)]);

        OutsideFixedPositionX = 920.0f;

		// Registered here and cleared in OnDestroy, except while the application is quitting.
		anchorUpObject = GameObjectExtension.FindChildObject(gameObject, "Anchor(Up)");
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);

		// Layers are only added here; the states later show them by their "(Clone)" names through
		// SwitchLayer.
		AddLayer("layerOfflineRace/layerOfflineRaceInformation");
		AddLayer("layerOfflineRace/layerOfflineRaceRun");
		AddLayer("layerOfflineRace/layerOfflineRaceResult");
		AddLayer("layerPaddock");
	}

	protected override void Start ()
	{
		base.Start();
		// The first state is set only after the asset bundle list update calls back, so the race
		// flow cannot begin before that.
		AssetBundleListUpdater.Instance.Request (() => {
			sceneState.SetState(State_GetRaceData);
		});
	}

	void Update()
	{
		sceneState.Execute();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp (anchorUpObject);
		}
	}

	/// <summary>
	/// Subscribed to OnSwitchFinishedEvent by the information state during a step tutorial. After
	/// adding the controller it unsubscribes itself, and the component check stops a second
	/// controller from being added.
	/// </summary>
	private void PlayTutorial()
	{
		// すでにチュートリアルが開始されていたら何もしない
		var isAlreadyPlayedTutorial = (GetComponent<OfflineRaceTutorialController>() != null);
		if (isAlreadyPlayedTutorial)
			return;

		var oflineRaceTutorialController = gameObject.AddComponent<OfflineRaceTutorialController>();
		oflineRaceTutorialController.Play(this);

		// このイベントでは繰り返し呼ばれないようにスクリプト消しとく
		OnSwitchFinishedEvent -= PlayTutorial;
	}

	/// <summary>
	/// On entry, sends the race-data request. If the server reports no race, the scene is popped.
	/// Otherwise the data is stored, MyRand is seeded with its randSeed, and every
	/// LayerOfflineRaceBase layer receives the data before the information screen is shown.
	/// </summary>
	private void State_GetRaceData()
	{
		sceneState.Begin = () => {
			Action<HttpConnectionScriptBase> responseCallback = (i_connection)=>{
				HttpConnectionScriptRaceGetData connection = (HttpConnectionScriptRaceGetData)i_connection;
				if(!connection.existsRase())
				{
					SceneManager.Instance.changeScenePopWithEnable(true, true, true);
				}
				else
				{
					oneRaceData = connection.getOneRaceData();
					// 取得してきたシードを設定する
					MyRand.getInstance().setSeed( oneRaceData.raceData.randSeed );
					// オフライン用レイヤにオンラインレース情報を渡す
					FindLayerComponents<LayerOfflineRaceBase>().ForEach(x => 
						{ 
							// Find で探せる時だけ処理
							if( x != null )
								x.OnReceivedOneRaceData( oneRaceData ); 
						} );

					// 情報画面へ
					sceneState.SetState(State_RacingInformation);
				}
			};
			HttpConnectionScriptRaceGetData connection = new HttpConnectionScriptRaceGetData();
			connection.initSendData();
			LayerConnection.ConnectionStart( connection, new HttpConnection.CallBack(	responseCallback.Invoke ) );
		};
	}

	private void State_RacingInformation()
	{
		// The layer is looked up once when the state is set, so End removes its handlers from the
		// same instance Begin added them to.
		LayerOfflineRaceInformation layer = FindLayerComponent<LayerOfflineRaceInformation>();

		sceneState.Begin = () => {
			// True when returning from the paddock; the third SwitchLayer argument then becomes
			// false.
			bool pushBackButton = (sceneState.IsPrevState(State_Paddock));

			layer.OnCloseLayerEvent += TransitionStateToFastBurn;
			layer.OnPushPaddockButtonEvent += TransitionStateToPaddock;

			if(DataManager.Instance.tutorialInfo.IsStepTutorial())
			{
				OnSwitchFinishedEvent += PlayTutorial;
			}

			SwitchLayer("layerOfflineRaceInformation(Clone)", false, !pushBackButton);
		};
		sceneState.End = () => {
			layer.OnCloseLayerEvent -= TransitionStateToFastBurn;
			layer.OnPushPaddockButtonEvent -= TransitionStateToPaddock;
		};
	}

	private void State_FastBurn()
	{
		RaceObjectManager raceObjectManager = GetComponent<RaceObjectManager>();

		// Fresh for each entry into this state. Only the result-send callback sets it, and Update
		// waits on it.
		bool fastBurnConnectionSuccess = false;
		sceneState.Begin = () => {
			SceneManager.Instance.nowLoadingStart();

			// レースシミュレータを通す
			raceObjectManager.FastBurn( oneRaceData, (fastBurnResult)=>{
				// Runs when the simulation finishes. The results are added to oneRaceData, and the
				// placement asset for the player's ranking plus one is loaded, so a ranking of 2
				// loads asset 3. The results are then sent to the server.
				SceneManager.Instance.nowLoadingEnd();
				// レース結果の保存
				oneRaceData.addResultDataToOneRaceHorseData(fastBurnResult);

				// レース結果から、プレイヤーの馬の順位を所得
				OneRaceHorseData playerData = oneRaceData.FindPlayerHorseData();
				// 取得した順位に基づいたPrefabを,レース着順アトラスに入っている番号に基づいて呼び出す(３位なら3,17位なら17)
				raceObjectManager.LoadRacePlacementAsset( playerData.ranking + 1 );

				// サーバにレース結果送信
				Action<HttpConnectionScriptBase> responseCallback = (i_connection)=>{
					HttpConnectionScriptRaceResultSend connection = (HttpConnectionScriptRaceResultSend)i_connection;

					// クラスアップ情報保存
					LayerOfflineRaceResult layerResult = FindLayerComponent<LayerOfflineRaceResult>();
					// The class-up and status-open flags are stored on the result layer here,
					// while that layer is still hidden until the Racing and Result states follow.
					layerResult.ClassUpFlag = connection.classUp;

					// ステータスオープン情報保存
					layerResult.StatusOpenFlag = connection.statusOpen;

					// 通信成功
					fastBurnConnectionSuccess = true;
				};
				HttpConnectionScriptRaceResultSend responseConnect = new HttpConnectionScriptRaceResultSend();
				// Sends the results just added to oneRaceData, together with the race's open_id.
				responseConnect.initSendData( oneRaceData.raceData.open_id, oneRaceData.getResultData());
				LayerConnection.ConnectionStart( responseConnect, new HttpConnection.CallBack( responseCallback.Invoke ) );
			} );

		};
		// Both waits must pass, in either order, before moving to Racing, because the placement
		// asset and the server response arrive independently.
		sceneState.Update = () => {
			// アセット取得待ち
			if(!raceObjectManager.IsCompletedLoadPlacementAsset)
				return;

			// 通信結果待ち
			if(!fastBurnConnectionSuccess)
				return;
			
			// レース画面へ
			sceneState.SetState(State_Racing);
		};
	}

	private void State_Racing()
	{
		sceneState.Begin = () => {
			SwitchLayer("layerOfflineRaceRun(Clone)");
			GameObject complementDisplay = transform.Find("Anchor(Up)").gameObject; // 乗り替わりがあった場合に表示する画面
			complementDisplay.SetActivateSafety( false );

			// Closing the run layer moves to Result; End removes the handler so a later close does
			// not fire it again.
			FindLayerComponent<LayerOfflineRaceRun>().OnCloseLayerEvent += TransitionStateToResult;
		};
		sceneState.End = () => {
			FindLayerComponent<LayerOfflineRaceRun>().OnCloseLayerEvent -= TransitionStateToResult;
		};
	}

	private void State_Result()
	{
		sceneState.Begin = () => {
			SwitchLayer("layerOfflineRaceResult(Clone)");
			FindLayerComponent<LayerOfflineRaceResult>().OnCloseLayerEvent += TransitionStateToFinish;
		};
		sceneState.End = () => {
			FindLayerComponent<LayerOfflineRaceResult>().OnCloseLayerEvent -= TransitionStateToFinish;
		};
	}

	private void State_Finish()
	{
		sceneState.Begin = () => {
			SoundManager.stopEnvAll(1f);
			SoundManager.stopJingle(1f);
			SceneManager.Instance.changeScenePopWithEnable(true, true, true);
		};
	}

	/// <summary>
	/// Keeps the loading display up until the race object manager reports its asset load complete,
	/// then enters the paddock.
	/// </summary>
	private void State_SwitchToPaddock()
	{
		RaceObjectManager raceObjectManager = GetComponent<RaceObjectManager>();

		sceneState.Begin = () => {
			// ロード開始
			SceneManager.Instance.nowLoadingStart();
		};
		sceneState.Update = () => {
			// アセットロード中
			if(!raceObjectManager.IsCompletedLoadAssetProcess) return;

			// ロード終了
			SceneManager.Instance.nowLoadingEnd();
			// パドックへ移動
			sceneState.SetState( State_Paddock);
		};
	}

	private void State_Paddock()
	{
		RaceObjectManager raceObjectManager = GetComponent<RaceObjectManager>();
		// Holds the back-button handler so the handler can remove itself from the paddock layer.
		Action onPushBackButtonEvent = null;

		sceneState.Begin = () => {
			var paddockLayer = FindLayerComponent<LayerPaddock>();
			var informationLayer = FindLayerComponent<LayerOfflineRaceInformation>();

			// The paddock is reachable only from the information state, so the odds speeds come
			// from the information layer that was just shown for this race.
			paddockLayer.Initialize( oneRaceData, informationLayer.OddsCalculateSpeeds );
			// 情報画面に戻るボタンをバインド
			onPushBackButtonEvent += () => {
				paddockLayer.OnPushBackButtonEvent -= onPushBackButtonEvent;
				// Removing a delegate from itself leaves null, so after the first press the
				// handler has nothing left to run.
				onPushBackButtonEvent -= onPushBackButtonEvent;
				sceneState.SetState( State_RacingInformation);
			};
			paddockLayer.OnPushBackButtonEvent += onPushBackButtonEvent;
			// Race 3D objects stay hidden in the paddock, and End shows them again when the state
			// is left.
			raceObjectManager.ActivateRace3dObjects = false;

			SwitchLayer("layerPaddock(Clone)", true, false);
		};
		sceneState.End = () => {
			raceObjectManager.ActivateRace3dObjects = true;
		};
	}

	private void TransitionStateToFastBurn() { sceneState.SetState (State_FastBurn); }
	private void TransitionStateToResult() { sceneState.SetState(State_Result); }
	private void TransitionStateToFinish() { sceneState.SetState(State_Finish); }
	private void TransitionStateToPaddock() { sceneState.SetState(State_SwitchToPaddock); }
}
