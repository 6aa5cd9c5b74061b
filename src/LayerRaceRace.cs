/*
 * Drives one race scene as a per-frame state machine: Update switches on now_phase, and
 * changePhase both sets the phase and clears phaseInitFlg, so phases that guard on that flag run
 * their setup only once. RaceAllManager builds and steps the race. Its precomputed results are
 * written into the shared OneRaceData from layerRaceMain and sent to the server. The server reply
 * moves the machine on to loading the player's placing texture. After the race, a result board
 * (skipped on overseas tracks) and, if the player's horse won, a winner's circle are shown before
 * END cleans up and hands control back to layerRaceMain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LayerRaceRace : LayerRaceBase
{
	public RaceAllManager raceAllManager;

	/// <summary>
	/// Set true just before createRaceObj; MAP_LODING polls it every frame and only continues once
	/// it reads false.
	/// </summary>
	public volatile bool mapLodingFlag;

	/// <summary>
	/// Set true when the result board bundle is requested and cleared by applyAssetResultBoard;
	/// BOARD_LOADING waits on it.
	/// </summary>
	public volatile bool boardLodingFlag;

	/// <summary>
	/// Frames RACE_INIT waits: it is decremented once per Update, so 3 becomes 2, 1, 0 and the
	/// third frame moves to RACE_LODING.
	/// </summary>
	private int count = 3;

	private LayerRaceRace.PHASE now_phase;

	/// <summary>
	/// Full-screen black cover instance; null while not shown, which createLayerBlack and
	/// deleteLayerBlack rely on to avoid duplicates or double destroys.
	/// </summary>
	private GameObject layerBlack;

	public GameObject boardObj;

	/// <summary>
	/// Computed from the race track in RACE_LODING; an overseas race skips the result board and the
	/// flag is also passed to winningRunStart.
	/// </summary>
	private bool isOversea;

	public enum PHASE
	{
		RACE_INIT,
		RACE_LODING,
		MAP_LODING,
		PRIOR_CALCULATION,
		PLACE_TEX_LODING,
		STARTEFFECT,
		MAIN,
		BOARD_LOADING,
		BOARD,
		BOARD_AVOID,
		WINNERSSCRCLE,
		END
	}

	/// <summary>
	/// Covers the screen and starts the loading indicator before entering the first phase;
	/// MAP_LODING removes both once the map has loaded.
	/// </summary>
	private void Start()
	{
		SoundManager.stopEnv(SoundManager.ENV.BUZZ, 1f);
		ResolutionSupport.Instance().changeTabletSupport(true, false);
		this.createLayerBlack();
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		this.changePhase(LayerRaceRace.PHASE.RACE_INIT);
		UtilityFunction.setSleepDefault();
	}

	/// <summary>
	/// Cleans up the race manager only if END has not already done so and nulled it, removes the
	/// opening camera component from the 3D camera, and switches sleep back to never after Start
	/// set the default.
	/// </summary>
	private void OnDestroy()
	{
		if (this.raceAllManager != null)
		{
			this.raceAllManager.cleanupMenuAnchor();
			this.raceAllManager.cleanup();
			UnityEngine.Object.Destroy(this.raceAllManager);
			this.raceAllManager = null;
		}
		GameObject gameObject = GameObject.Find("Camera(3D)");
		if (gameObject != null && gameObject.GetComponent<RaceOpeningCamera>())
		{
			UnityEngine.Object.Destroy(gameObject.GetComponent<RaceOpeningCamera>());
		}
		UtilityFunction.setSleepNever();
	}

	private void Update()
	{
		// Fetched every frame; every phase reads and updates this same race record held by
		// layerRaceMain.
		OneRaceData oneRaceData = this.layerRaceMain.getOneRaceData();
		switch (this.now_phase)
		{
		case LayerRaceRace.PHASE.RACE_INIT:
			this.count--;
			if (this.count <= 0)
			{
				this.changePhase(LayerRaceRace.PHASE.RACE_LODING);
			}
			break;
		case LayerRaceRace.PHASE.RACE_LODING:
			// Seeding before createRaceObj means the MyRand draws that follow are taken from the
			// race's stored seed.
			MyRand.getInstance().setSeed(oneRaceData.raceData.randSeed);
			this.raceAllManager = base.GetComponent<RaceAllManager>();
			this.isOversea = RaceUtility.isOverseaRaceByRacetrack(oneRaceData.raceData.racetrack_id);
			// These two child anchors become the parents passed to createRaceObj.
			GameObject parent = base.transform.Find("Anchor(Up)").gameObject;
			GameObject parent2 = base.transform.Find("Anchor(Bottom)").gameObject;
			this.mapLodingFlag = true;
			this.raceAllManager.createRaceObj(oneRaceData, parent, parent2, base.gameObject);
			this.raceAllManager.rainSeStart(oneRaceData.raceData.weather);
			this.changePhase(LayerRaceRace.PHASE.MAP_LODING);
			break;
		case LayerRaceRace.PHASE.MAP_LODING:
			// Once loading finishes, the cover and loading indicator are removed and the manager's
			// precomputed results, keyed by horse number, are copied into each horse before being
			// sent.
			if (!this.mapLodingFlag)
			{
				this.deleteLayerBlack();
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
				Hashtable priorCalculationArray = this.raceAllManager.getPriorCalculationArray();
				oneRaceData.addResultDataToOneRaceHorseData(priorCalculationArray);
				this.changePhase(LayerRaceRace.PHASE.PRIOR_CALCULATION);
			}
			break;
		case LayerRaceRace.PHASE.PRIOR_CALCULATION:
			// Sends the results once; the phase then idles until raceResultSendCallBack advances
			// it to PLACE_TEX_LODING.
			if (!this.phaseInitFlg)
			{
				HttpConnectionScriptRaceResultSend httpConnectionScriptRaceResultSend = new HttpConnectionScriptRaceResultSend();
				httpConnectionScriptRaceResultSend.initSendData(oneRaceData.raceData.open_id, oneRaceData.getResultData());
				HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.raceResultSendCallBack);
				LayerConnection.ConnectionStart(httpConnectionScriptRaceResultSend, callBack);
				this.phaseInitFlg = true;
			}
			break;
		case LayerRaceRace.PHASE.PLACE_TEX_LODING:
			if (!this.phaseInitFlg)
			{
				// Finds the player's 0-based ranking; -1 means no horse has mine_flg, and the
				// texture load is skipped.
				int num = -1;
				for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
				{
					OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
					if (oneRaceHorseData != null && oneRaceHorseData.mine_flg)
					{
						num = oneRaceHorseData.ranking;
						break;
					}
				}
				if (num != -1)
				{
					// Rankings are 0-based while bundle names are 1-based: first place (ranking 0)
					// loads racePlace1, and applyAssetRacePlace then advances to STARTEFFECT.
					int num2 = num + 1;
					AssetBundleManager.LoadedCallback loadedCallback = new AssetBundleManager.LoadedCallback(base.gameObject, "applyAssetRacePlace");
					loadedCallback.Parameter.Add("Place", num2);
					SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("racePlace" + num2, loadedCallback);
				}
				else
				{
					this.changePhase(LayerRaceRace.PHASE.STARTEFFECT);
				}
				this.phaseInitFlg = true;
			}
			break;
		case LayerRaceRace.PHASE.STARTEFFECT:
			this.changePhase(LayerRaceRace.PHASE.MAIN);
			break;
		case LayerRaceRace.PHASE.MAIN:
			// While the race runs the manager is stepped once per frame. When it reports the end,
			// overseas races go straight to BOARD_AVOID, and others request the result board
			// behind the black cover.
			if (this.raceAllManager.getRaceEndFlg())
			{
				if (this.isOversea)
				{
					this.raceAllManager.cleanupRaceGUI();
					this.changePhase(LayerRaceRace.PHASE.BOARD_AVOID);
				}
				else
				{
					this.boardLodingFlag = true;
					AssetBundleManager.LoadedCallback loadedCallback2 = new AssetBundleManager.LoadedCallback(base.gameObject, "applyAssetResultBoard");
					SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("raceResultBoard", loadedCallback2);
					this.createLayerBlack();
					this.changePhase(LayerRaceRace.PHASE.BOARD_LOADING);
				}
			}
			else
			{
				this.raceAllManager.raceUpdate();
			}
			break;
		case LayerRaceRace.PHASE.BOARD_LOADING:
			if (!this.boardLodingFlag)
			{
				this.raceAllManager.deleteButton();
				this.deleteLayerBlack();
				this.showBoard();
				this.changePhase(LayerRaceRace.PHASE.BOARD);
			}
			break;
		case LayerRaceRace.PHASE.BOARD:
		{
			// Runs every frame while the board is shown: the 3D camera is detached and reset, and
			// the phase waits for the board controller's destroyFlag.
			GameObject gameObject = GameObject.FindGameObjectWithTag("Camera(3D)");
			if (gameObject != null)
			{
				gameObject.transform.parent = null;
				gameObject.transform.position = new Vector3(0f, 0f, 0f);
				gameObject.transform.localRotation = new Quaternion(30f, 180f, 180f, 0f);
			}
			if (this.raceAllManager.rrbc != null && this.raceAllManager.rrbc.destroyFlag)
			{
				if (this.raceAllManager.rrbc.gameObject != null)
				{
					UnityEngine.Object.Destroy(this.raceAllManager.rrbc.gameObject);
				}
				if (this.raceAllManager.rrbc != null)
				{
					this.raceAllManager.rrbc = null;
				}
				// Only a winning player horse (ranking 0) gets the winning run and winner's
				// circle; any other placing ends the race scene.
				OneRaceHorseData oneRaceHorseData2 = oneRaceData.FindPlayerHorseData();
				if (oneRaceHorseData2.ranking == 0)
				{
					this.raceAllManager.initFrame(oneRaceData, oneRaceHorseData2);
					OneRaceRaceData raceData = oneRaceData.raceData;
					this.raceAllManager.winningRunStart(this.isOversea, raceData.IsRaceRankG1);
					this.changePhase(LayerRaceRace.PHASE.WINNERSSCRCLE);
					RaceAllManager.showMeshFlag(true, oneRaceData.raceData.racetrack_id);
				}
				else
				{
					this.changePhase(LayerRaceRace.PHASE.END);
				}
			}
			break;
		}
		case LayerRaceRace.PHASE.BOARD_AVOID:
		{
			// Replaces BOARD_LOADING and BOARD on overseas races and finishes in one frame. It
			// chooses between the winner's circle and END the same way, but without calling
			// showMeshFlag.
			this.raceAllManager.deleteButton();
			this.deleteLayerBlack();
			GameObject gameObject2 = GameObject.FindGameObjectWithTag("Camera(3D)");
			if (gameObject2 != null)
			{
				gameObject2.transform.parent = null;
				gameObject2.transform.position = new Vector3(0f, 0f, 0f);
				gameObject2.transform.localRotation = new Quaternion(30f, 180f, 180f, 0f);
			}
			OneRaceHorseData oneRaceHorseData3 = oneRaceData.FindPlayerHorseData();
			if (oneRaceHorseData3.ranking == 0)
			{
				this.raceAllManager.initFrame(oneRaceData, oneRaceHorseData3);
				OneRaceRaceData raceData2 = oneRaceData.raceData;
				this.raceAllManager.winningRunStart(this.isOversea, raceData2.IsRaceRankG1);
				this.changePhase(LayerRaceRace.PHASE.WINNERSSCRCLE);
			}
			else
			{
				this.changePhase(LayerRaceRace.PHASE.END);
			}
			break;
		}
		case LayerRaceRace.PHASE.WINNERSSCRCLE:
			// Waits until the winner's circle reports the next push, then destroys the circle's
			// parent object.
			if (this.raceAllManager.winnersCircle.pushNextFlag)
			{
				if (this.raceAllManager.winnersCircle.gameObject != null)
				{
					UnityEngine.Object.Destroy(this.raceAllManager.winnersCircle.transform.parent.gameObject);
				}
				if (this.raceAllManager.winnersCircle != null)
				{
					this.raceAllManager.winnersCircle = null;
				}
				this.changePhase(LayerRaceRace.PHASE.END);
			}
			break;
		case LayerRaceRace.PHASE.END:
			// Nulling raceAllManager after cleanup keeps OnDestroy from cleaning it up a second
			// time.
			this.raceAllManager.cleanupMenuAnchor();
			this.raceAllManager.cleanup();
			UnityEngine.Object.Destroy(this.raceAllManager);
			this.raceAllManager = null;
			this.layerRaceMain.changePhaseResultPhase(true);
			break;
		}
	}

	/// <summary>
	/// Every phase change resets phaseInitFlg, so a phase entered again runs its one-time setup
	/// again.
	/// </summary>
	private void changePhase(LayerRaceRace.PHASE phase)
	{
		this.phaseInitFlg = false;
		this.now_phase = phase;
	}

	/// <summary>
	/// Lets other code jump straight to END, bypassing any remaining phases.
	/// </summary>
	public void end()
	{
		this.changePhase(LayerRaceRace.PHASE.END);
	}

	/// <summary>
	/// Plays the victory jingle for the race's rank only when the horse ranked 0 is the player's.
	/// </summary>
	public void playerWinnersCircleJingle()
	{
		bool flag = false;
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			OneRaceData oneRaceData = this.layerRaceMain.getOneRaceData();
			OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
			if (oneRaceHorseData.ranking == 0 && oneRaceHorseData.mine_flg)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			SoundManager.playRaceRankVictoryJingle(this.layerRaceMain.getOneRaceData().raceData.rank, 1f);
		}
	}

	/// <summary>
	/// Handles the server reply to the result send: classUp and statusOpen are stored on
	/// layerRaceMain, where LayerRaceResult later reads them for the result board.
	/// </summary>
	public void raceResultSendCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptRaceResultSend httpConnectionScriptRaceResultSend = (HttpConnectionScriptRaceResultSend)script;
		this.layerRaceMain.classUp = httpConnectionScriptRaceResultSend.classUp;
		this.layerRaceMain.statusOpen = httpConnectionScriptRaceResultSend.statusOpen;
		this.changePhase(LayerRaceRace.PHASE.PLACE_TEX_LODING);
	}

	/// <summary>
	/// Moves on to STARTEFFECT even when the bundle is null, so a failed load only leaves the
	/// player horse without a place texture.
	/// </summary>
	private void applyAssetRacePlace(Dictionary<string, object> i_parameter)
	{
		AssetBundle bundle = (AssetBundle)i_parameter["Asset"];
		int num = (int)i_parameter["Place"];
		if (bundle != null)
		{
			RaceAllManager component = base.GetComponent<RaceAllManager>();
			if (component != null)
			{
				Texture texture = (Texture)bundle.LoadAsset("racePlace" + num + "Atlas", typeof(Texture));
				component.RegistPlaceTextureToPlayerHorse(texture);
			}
		}
		this.changePhase(LayerRaceRace.PHASE.STARTEFFECT);
	}

	/// <summary>
	/// Clears boardLodingFlag whether or not the bundle loaded; when it did not, boardObj keeps its
	/// previous value.
	/// </summary>
	private void applyAssetResultBoard(Dictionary<string, object> i_parameter)
	{
		AssetBundle bundle = (AssetBundle)i_parameter["Asset"];
		if (bundle != null)
		{
			this.boardObj = (UnityEngine.Object.Instantiate(bundle.LoadAsset("resultBoardAnchorCommon", typeof(GameObject))) as GameObject);
		}
		this.boardLodingFlag = false;
	}

	/// <summary>
	/// Hands the loaded board object to the manager for display, then removes the in-race GUI.
	/// </summary>
	private void showBoard()
	{
		this.raceAllManager.displayResultBoard(this.layerRaceMain.getOneRaceData(), this.boardObj);
		this.raceAllManager.cleanupRaceGUI();
	}

	private void hideBoard()
	{
		if (this.raceAllManager.rrbc != null && this.raceAllManager.rrbc.destroyFlag)
		{
			if (this.raceAllManager.rrbc.gameObject != null)
			{
				UnityEngine.Object.Destroy(this.raceAllManager.rrbc.gameObject);
			}
			if (this.raceAllManager.rrbc != null)
			{
				this.raceAllManager.rrbc = null;
			}
		}
	}

	/// <summary>
	/// Instantiates the cover only if none exists and moves its panel child to local z -890.
	/// </summary>
	private void createLayerBlack()
	{
		if (this.layerBlack == null)
		{
			string path = "prefabs/layers/layerBlack";
			this.layerBlack = (UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject);
			GameObject gameObject = UtilityFunction.findChildGameObject(this.layerBlack.transform, "panel");
			if (gameObject != null)
			{
				gameObject.transform.localPosition = new Vector3(0f, 0f, -890f);
			}
		}
	}

	private void deleteLayerBlack()
	{
		if (this.layerBlack != null)
		{
			UnityEngine.Object.DestroyObject(this.layerBlack);
			this.layerBlack = null;
		}
	}
}
