/*
 * Runs the 3D offline race and its aftermath through a frame-ticked state machine. Incoming race
 * data triggers asset loading and wires up the RaceManager. The first focus starts racing, which
 * waits for the race camera before fading in. When the race ends, domestic races show the lit
 * result board and overseas races skip it. A player win then plays the winning-circle sequence,
 * and each path ends in RaceRunFinishing, which fades out, resets the 3D camera, destroys the race
 * objects and closes the layer.
 */
using System;
using System.Collections;
using UnityEngine;

public class LayerOfflineRaceRun : LayerOfflineRaceBase
{
	private RaceManager raceManager;

	/// <summary>
	/// Object returned by the winning-run handler, destroyed in RaceRunFinishing.
	/// </summary>
	private GameObject winningRunObject;

	private StateMachine raceState = new StateMachine();

	/// <summary>
	/// Set from the racetrack id; overseas races skip the result board.
	/// </summary>
	private bool IsOverSeaRace { get; set; }

	private bool IsRaceRunning
	{
		get
		{
			// States that count as already running; onFocus does not restart the race while in any
			// of these three.
			return this.raceState.IsSameState(new Action(this.State_Racing)) || this.raceState.IsSameState(new Action(this.State_LoadResultBoard)) || this.raceState.IsSameState(new Action(this.State_ResultBoardTurnOnLight));
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Covers the screen in black at once (duration 0), so asset loading stays hidden until the
		// race fades in.
		this.fadeStart(Color.black, 0f, LayerBase.E_FADE_TYPE.OUT, null);
		this.raceState.SetState(new Action(this.State_Idle), true);
	}

	public override void OnReceivedOneRaceData(OneRaceData i_oneRaceData)
	{
		base.OnReceivedOneRaceData(i_oneRaceData);
		SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
		RaceObjectManager component = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
		// DependentScene must be a SceneOfflineRaceMain carrying a RaceObjectManager; otherwise
		// the cast gives null and this line throws.
		component.LoadOfflineRaceAssets(this.oneRaceData, this.anchorUp, this.anchorBottom);
		this.raceManager = component.RaceManager;
		this.raceManager.DepencencyLayerObject = base.gameObject;
		this.IsOverSeaRace = RaceUtility.isOverseaRaceByRacetrack(this.oneRaceData.raceData.racetrack_id);
	}

	public override void onFocus()
	{
		base.onFocus();
		if (this.IsRaceRunning)
		{
			return;
		}
		this.raceState.SetState(new Action(this.State_Racing), true);
	}

	private void Update()
	{
		this.raceState.Execute();
	}

	private void PlayWeatherSounds(int i_weatherId)
	{
		// Only weather id 2 gets an ambience, with rain fading in over 2 seconds.
		if (i_weatherId != 2)
		{
			return;
		}
		SoundManager.playEnv(SoundManager.ENV.RAIN, 2f);
	}

	private bool IsTimingCheer()
	{
		// True at the last-corner commentary, except during the replay phase.
		return this.raceManager.raceCommentary.isCommentaryLastCorner() && this.raceManager.phase != RaceManager.REPLAY_PHASE;
	}

	private void PlayCheerEnv()
	{
		// Called every frame inside the cheer window, so the isEnv guard keeps the cheer from
		// restarting; it plays once without looping.
		if (SoundManager.isEnv(SoundManager.ENV.CHEER))
		{
			return;
		}
		SoundManager.playEnv(SoundManager.ENV.CHEER, 0f);
		SoundManager.setPlayLoopEnv(SoundManager.ENV.CHEER, false);
	}

	public void RaceRunFinishing()
	{
		SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
		RaceObjectManager manager = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
		// Teardown runs in the fade's callback, after the 0.2-second fade to black, so the
		// destroyed objects are never seen.
		this.fadeStart(Color.black, 0.2f, LayerBase.E_FADE_TYPE.OUT, delegate()
		{
			this.Camera3DReset();
			manager.DestroyObjects();
			UnityEngine.Object.Destroy(this.winningRunObject);
			this.CloseLayer();
		});
	}

	private void State_Idle()
	{
	}

	private void State_Racing()
	{
		this.raceState.Begin = delegate()
		{
			SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
			RaceObjectManager component = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
			base.StartCoroutine(this.PrepareRacingStartProcess(component));
		};
		this.raceState.Update = delegate()
		{
			// Until the race ends, the only per-frame work is the cheer check.
			if (!this.raceManager.raceEndFlg)
			{
				if (this.IsTimingCheer())
				{
					this.PlayCheerEnv();
				}
			}
			else if (!this.IsOverSeaRace)
			{
				this.raceState.SetState(new Action(this.State_LoadResultBoard), true);
			}
			else
			{
				this.raceState.SetState(new Action(this.State_DecideWinningCircleOrFinish), true);
			}
		};
		this.raceState.End = delegate()
		{
			// Hides every horse when racing ends; the winning circle turns the player's horse back
			// on.
			foreach (RaceHorse raceHorse in this.raceManager.raceHorses.horses)
			{
				raceHorse.gameObject.SetActivateSafety(false);
			}
		};
	}

	private IEnumerator PrepareRacingStartProcess(RaceObjectManager i_manager)
	{
		// The 3D camera stays off until the race camera exists and reports HasAutoSettings, which
		// is polled once per frame.
		base.camera3d.enabled = false;
		this.raceManager.enabled = true;
		while (this.raceManager.raceCamera == null)
		{
			yield return null;
		}
		while (!this.raceManager.raceCamera.HasAutoSettings)
		{
			yield return null;
		}
		i_manager.ActivateRacingGUI = true;
		base.camera3d.enabled = true;
		this.PlayWeatherSounds(this.oneRaceData.raceData.weather);
		this.fadeStart(Color.black, 0.2f, LayerBase.E_FADE_TYPE.IN, null);
		yield break;
	}

	private void State_LoadResultBoard()
	{
		// The manager is looked up when the state is entered and captured by both callbacks.
		SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
		RaceObjectManager manager = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
		this.raceState.Begin = delegate()
		{
			// The instant fade-out hides the racing GUI being switched off and the board loading.
			this.fadeStart(Color.black, 0f, LayerBase.E_FADE_TYPE.OUT, delegate()
			{
				manager.ActivateRacingGUI = false;
				manager.LoadResultBoardAsset(this.oneRaceData, base.gameObject);
			});
		};
		this.raceState.Update = delegate()
		{
			// Polls each frame until the board asset has finished loading.
			if (!manager.IsCompletedLoadResultBoardAsset)
			{
				return;
			}
			this.raceState.SetState(new Action(this.State_ResultBoardTurnOnLight), true);
		};
	}

	private void State_ResultBoardTurnOnLight()
	{
		SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
		RaceObjectManager manager = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
		this.raceState.Begin = delegate()
		{
			this.fadeStart(Color.black, 0.2f, LayerBase.E_FADE_TYPE.IN, null);
			manager.ActivateResultBoard = true;
		};
		this.raceState.Update = delegate()
		{
			if (!manager.IsFinishedTurnOnLightResultBoard)
			{
				return;
			}
            this.raceState.SetState(new Action(this.State_DecideWinningCircleOrFinish), true);
        };
	}

	private void State_DecideWinningCircleOrFinish()
	{
		this.raceState.Begin = delegate()
		{
			OneRaceHorseData data = this.oneRaceData.FindPlayerHorseData();
			bool flag = data.ranking == 0;
			if (flag)
			{
				this.raceState.SetState(new Action(this.State_WinningCircle), true);
			}
			else
			{
				// A loss passes RaceRunFinishing itself as the next state action.
				this.raceState.SetState(new Action(this.RaceRunFinishing), true);
			}
		};
	}

	private void State_WinningCircle()
	{
		SceneOfflineRaceMain sceneOfflineRaceMain = this.DependentScene as SceneOfflineRaceMain;
		RaceObjectManager manager = sceneOfflineRaceMain.GetComponent<RaceObjectManager>();
		this.raceState.Begin = delegate()
		{
			// A brief white fade covers the swap to the winners' scene: the player horse is turned
			// on, the board and GUI are turned off, the photo frame is loaded and the winning run
			// starts.
			this.fadeStart(Color.white, 0.1f, LayerBase.E_FADE_TYPE.OUT, delegate()
			{
				this.raceManager.raceHorses.playerRaceHorse.gameObject.SetActivateSafety(true);
				manager.ActivateResultBoard = false;
				manager.ActivateRacingGUI = false;
				manager.LoadWinnersPhotoFrame(this.oneRaceData, base.gameObject);
				this.winningRunObject = this.raceManager.raceWinningRunHandler(this.IsOverSeaRace, this.oneRaceData.raceData.IsRaceRankG1);
				this.fadeStart(Color.white, 0.2f, LayerBase.E_FADE_TYPE.IN, null);
			});
		};
		this.raceState.Update = delegate()
		{
			// Once the winning circle reports finished, the race run is finished.
			if (!manager.IsFinishedWiningCircle)
			{
				return;
			}
			this.RaceRunFinishing();
		};
	}

	/// <summary>
	/// Returns the 3D camera to a neutral setup after racing. It unparents the camera, sets the
	/// clip planes to 0.1 and 3000, clears and stills the SuperCamera, removes the race camera and
	/// destroys the rain effect. Each of these components may be absent.
	/// </summary>
	private void Camera3DReset()
	{
		if (this.camera3d == null)
		{
			return;
		}
		this.camera3d.transform.SetParentNormalize(null);
		this.camera3d.nearClipPlane = 0.1f;
		this.camera3d.farClipPlane = 3000f;
		SuperCamera component = this.camera3d.GetComponent<SuperCamera>();
		if (component != null)
		{
			component.targetObject = null;
			component.stillCamera();
		}
		RaceCamera component2 = this.camera3d.GetComponent<RaceCamera>();
		if (component2 != null)
		{
			component2.selfDestruct();
		}
		Rain component3 = this.camera3d.GetComponent<Rain>();
		if (component3 != null)
		{
			UnityEngine.Object.Destroy(component3);
		}
	}
}
