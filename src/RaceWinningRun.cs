/*
 * Plays the post-race winning-run scene. beginWinningRun clears the race objects, frames the
 * winner with the SuperCamera on "Camera(3D)", starts the cheering audio and the victory
 * animation, and enables Update. Update then moves the camera according to flags: a slow endless
 * orbit, an eased fast orbit and zoom read from precomputed tables, a fixed look at the jockey, or
 * values copied from GachaTween components in overseas mode. The horse's end-pose event, or a
 * mouse click, calls tweenToWinningPose to start the closing move. That move ends in white flashes
 * that show the winners-circle UI.
 */
using System;
using System.Collections;
using UnityEngine;
using static VectorCourse;

public class RaceWinningRun : MonoBehaviour
{
	public RaceWinningRun()
	{
	}

	private void Update()
	{
		// A left click skips straight to the final pose. Once sceneEnded is set, further clicks
		// are ignored, so the skip runs once.
		if (Input.GetMouseButtonDown(0) && !this.sceneEnded)
		{
			this.skipWinningRun();
		}
		// During the slow spin the orbit moves by orbitIncr every frame and the zoom shrinks by
		// zoomIncr. With the non-inverse values (orbit -30, step 0.5, limit -360), the orbit
		// reaches exactly -360 after 660 frames and is reset to +360. The equality test works
		// because 0.5 steps are exact in float. A step or start orbit that never lands on maxOrbit
		// would stop the wrap.
		if (this.enterFrameSlowSpin && !this.overseas)
		{
			this.winTran = this.winningHorse.modelHorse.transform.position;
			if (this.superCamera.stickyOrbit == this.maxOrbit)
			{
				this.superCamera.stickyOrbit = this.maxOrbit * -1f;
			}
			this.superCamera.stickyOrbit -= this.orbitIncr;
			this.superCamera.zoom -= this.zoomIncr;
			this.superCamera.transform.LookAt(new Vector3(this.winTran.x, this.winTran.y + 0.5f, this.winTran.z));
		}
		// During the fast spin each frame consumes one entry from the orbit and zoom tables built
		// by calculateValues. A table with n steps holds n+1 values, so valueIndex reaching n+1
		// marks it done.
		if (this.enterFrameFastSpin && !this.overseas)
		{
			this.winTran = this.winningHorse.modelHorse.transform.position;
			if (this.tweenOrbitData != null && !(bool)this.tweenOrbitData["isItDone"])
			{
				if ((int)this.tweenOrbitData["valueIndex"] == (int)this.tweenOrbitData["steps"] + 1)
				{
					this.tweenOrbitData["isItDone"] = true;
				}
				else
				{
					float[] orbitValues = (float[])this.tweenOrbitData["values"];
					// The end orbit is ±330 and the last table value equals the end exactly, so
					// passing ±325 always happens by the last value. That moment triggers the
					// closing flash, and destroyFlashCamera is hooked to FADE_END_EVENT first. In
					// the skip path sceneEnded is already true by the next frame, so this adds no
					// second flash.
					if (orbitValues[(int)this.tweenOrbitData["valueIndex"]] >= 325f || orbitValues[(int)this.tweenOrbitData["valueIndex"]] <= -325f)
					{
						this.tweenOrbitData["isItDone"] = true;
						if (!this.sceneEnded)
						{
							this.fadeFlash.FADE_END_EVENT += new FadeEffect.EventHandler(this.destroyFlashCamera);
							this.flashCamera();
							this.sceneEnded = true;
						}
					}
					this.superCamera.stickyOrbit = orbitValues[(int)this.tweenOrbitData["valueIndex"]];
					this.tweenOrbitData["valueIndex"] = (int)this.tweenOrbitData["valueIndex"] + 1;
				}
			}
			if (this.tweenZoomData != null && !this.overseas && !(bool)this.tweenZoomData["isItDone"])
			{
				if ((int)this.tweenZoomData["valueIndex"] == (int)this.tweenZoomData["steps"] + 1)
				{
					this.tweenZoomData["isItDone"] = true;
				}
				else
				{
					float[] zoomValues = (float[])this.tweenZoomData["values"];
					this.superCamera.zoom = zoomValues[(int)this.tweenZoomData["valueIndex"]];
					this.tweenZoomData["valueIndex"] = (int)this.tweenZoomData["valueIndex"] + 1;
				}
			}
			// The fast spin is cleared only when both tables exist and are done. The skip path
			// builds no zoom table, so there the flag stays set and the camera keeps re-aiming at
			// the horse every frame.
			if (this.tweenOrbitData != null && this.tweenZoomData != null && !this.overseas && (bool)this.tweenOrbitData["isItDone"] && (bool)this.tweenZoomData["isItDone"])
			{
				this.enterFrameFastSpin = false;
			}
			if (!this.overseas)
			{
				this.superCamera.transform.LookAt(new Vector3(this.winTran.x, this.winTran.y + 1f, this.winTran.z));
			}
		}
		if (!this.overseas)
		{
			// When isG1 is false, the camera aims at the "horseJockey" object. It is searched for
			// each frame until found, then its position, raised by 1, is cached. Every later frame
			// re-aims there and calls haltRain.
			if (!this.isG1)
			{
				this.superCamera.lookOffset.y = 1f;
				if (!this.didSetHJPosition)
				{
					GameObject horseJockey = GameObject.Find("horseJockey");
					if (horseJockey != null)
					{
						this.horseJockeyPos = new Vector3(horseJockey.transform.position.x, horseJockey.transform.position.y + 1f, horseJockey.transform.position.z);
						this.didSetHJPosition = true;
					}
				}
				else
				{
					this.superCamera.transform.LookAt(this.horseJockeyPos);
					this.haltRain();
				}
			}
			else if (this.isG1 && !this.enterFrameFastSpin && !this.enterFrameSlowSpin)
			{
				this.superCamera.transform.LookAt(new Vector3(this.winTran.x, this.winTran.y + 1f, this.winTran.z));
			}
		}
		// Overseas mode copies the four GachaTween values into the camera while the orbit tween
		// has not ended; that tween's ended flag gates all four. The skip path sets
		// overseasTweeners to null, which stops the copying.
		if (this.overseas && this.overseasTweeners != null)
		{
			if (this.overseasTweeners["orbit"] != null && !((GachaTween)this.overseasTweeners["orbit"]).ended)
			{
				this.superCamera.stickyHeight = ((GachaTween)this.overseasTweeners["height"]).value;
				this.superCamera.zoom = ((GachaTween)this.overseasTweeners["zoom"]).value;
				this.superCamera.stickyDistance = ((GachaTween)this.overseasTweeners["distance"]).value;
				this.superCamera.stickyOrbit = ((GachaTween)this.overseasTweeners["orbit"]).value;
			}
		}
		// While the victory run animates, the horse moves 0.4 along z each frame, in the direction
		// set by inverse. tweenToWinningPose clears animate to stop it.
		if (this.animate)
		{
			this.rha.playVictory();
			if (this.winningHorse != null)
			{
				if (this.winningHorse.inverse)
				{
					this.winningHorse.z += 0.4f;
				}
				else
				{
					this.winningHorse.z -= 0.4f;
				}
			}
		}
		// The slope calculator gives a height for the horse's local position. That height is
		// applied to the horse and to this object, and the camera height is set 3 above it. This
		// runs after the overseas block, so when both apply this height replaces the tweened one.
		if (this.mainCourseSlopeCalculator != null)
		{
			float newHeight = 0f;
			float slope = 0f;
			this.mainCourseSlopeCalculator.CalculateSlopeValue(out newHeight, out slope, this.winningHorse.transform.localPosition);
			this.winningHorse.transformY = newHeight;
			this.transform.SetLocalPositionY(this.winningHorse.transformY);
			this.superCamera.stickyHeight = 3f + this.winningHorse.transformY;
		}
	}

	/// <summary>
	/// Stops the rain sound unless the application is quitting. Then, if the race layer object
	/// still exists, it calls end and the winners-circle jingle on it.
	/// </summary>
	private void OnDestroy()
	{
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			SoundManager.stopEnv(SoundManager.ENV.RAIN, 0f);
		}
		GameObject layerRaceRaceObject = GameObject.Find("layerRaceRace(Clone)");
		if (layerRaceRaceObject != null)
		{
			LayerRaceRace layerRaceRace = layerRaceRaceObject.GetComponent<LayerRaceRace>();
			if (layerRaceRace != null)
			{
				layerRaceRace.end();
				layerRaceRace.playerWinnersCircleJingle();
			}
		}
	}

	/// <summary>
	/// winningHorse, startPosition and overseas must be set before this runs. "Camera(3D)" must
	/// exist with RaceCamera and SuperCamera components, because they are used without null checks.
	/// The race camera is removed before the SuperCamera defaults are restored and the winner is
	/// framed. base.enabled near the end turns on Update. The winners-circle UI is hidden here and
	/// shown again by flashCamera.
	/// </summary>
	public void beginWinningRun()
	{
		this.camera3D = GameObject.Find("Camera(3D)");
		this.raceCamera = this.camera3D.GetComponent<RaceCamera>();
		this.superCamera = this.camera3D.GetComponent<SuperCamera>();
		this.rain = this.camera3D.GetComponent<Rain>();
		this.destroyUnnecessaryObjects();
		this.superCamera.restoreDefaults();
		this.setWinningCamera();
		this.setAudio();
		this.superCamera.lookSpeed = 2f;
		this.isG1 = true;
		if (this.isG1)
		{
			this.spinCamera();
			this.superCamera.transform.LookAt(this.winningHorse.transform);
		}
		else
		{
			this.superCamera.zoom = 22f;
			this.superCamera.lookOffset.y = 1f;
			this.superCamera.stickToObject = true;
			this.superCamera.strictMode = false;
			if (this.winningHorse.inverse)
			{
				this.superCamera.stickyOrbit = 325f;
			}
			else
			{
				this.superCamera.stickyOrbit = -325f;
			}
			this.enterFrameSlowSpin = (enterFrameFastSpin = false);
		}
		this.setWinningAnimation();
		base.enabled = true;
		this.fadeFlash = base.gameObject.AddComponent<FadeEffect>();
		this.fadeFlash.currentFade = 0f;
		this.winnerCircleFrameUI = GameObject.Find("resultWinnersCircleAnchorCommon(Clone)");
		if (this.winnerCircleFrameUI != null)
		{
			this.winnerCircleFrameUI.SetActive(false);
		}
	}

	/// <summary>
	/// Moves the winner to WINNING_HORSE_SLOT at startPosition and detaches it. It then removes the
	/// finish-line tracker and effect and points the SuperCamera at the model with the initial
	/// zoom, height, distance and orbit. For an inverse horse the facing and orbit are mirrored,
	/// and orbitIncr and maxOrbit are negated in place. Running this twice on one instance would
	/// flip the slow-spin direction back. It does nothing when winningHorse is null.
	/// </summary>
	private void setWinningCamera()
	{
		if (this.winningHorse != null)
		{
			this.winningHorse.jumpToSlot(WINNING_HORSE_SLOT);
			this.winningHorse.gameObject.transform.position = this.startPosition;
			this.winningHorse.gameObject.transform.parent = null;
			this.winningHorse.name = "winningHorse";
			UnityEngine.Object.Destroy(this.winningHorse.GetComponent<RaceFinishLineTracker>());
			UnityEngine.Object.Destroy(GameObject.Find("raceFinishLineEffect(Clone)"));
			this.superCamera.transform.position = this.winningHorse.modelHorse.transform.position;
			this.superCamera.targetObject = this.winningHorse.modelHorse.transform;
			this.superCamera.snapToView = true;
			this.superCamera.stickToObject = true;
			this.superCamera.strictMode = true;
			this.superCamera.zoom = CAMERA_INITIAL_ZOOM;
			this.superCamera.lookOffset.y = CAMERA_INITIAL_OFFY;
			this.superCamera.stickyHeight = CAMERA_INITIAL_HEIGHT;
			this.superCamera.stickyDistance = CAMERA_INITIAL_DISTANCE;
			this.superCamera.stickyOrbit = CAMERA_INITIAL_ORBIT;
			this.superCamera.ncp = CAMERA_INITIAL_NCP;
			if (this.winningHorse.inverse)
			{
				this.winningHorse.rotationY = CAMERA_INITIAL_ROT_INVERSED;
				this.superCamera.stickyOrbit = CAMERA_INITIAL_ORBIT_INVERSED;
				this.orbitIncr *= -1f;
				this.maxOrbit *= -1f;
			}
			else
			{
				this.winningHorse.rotationY = CAMERA_INITIAL_ROT;
			}
		}
	}

	/// <summary>
	/// Removes the race camera, the whole "horses" object and the winner's RaceHorseDiamond
	/// component.
	/// </summary>
	private void destroyUnnecessaryObjects()
	{
		this.raceCamera.selfDestruct();
		this.horses = GameObject.Find("horses");
		if (this.horses != null)
		{
			UnityEngine.Object.Destroy(this.horses);
		}
		if (this.winningHorse != null)
		{
			RaceHorseDiamond diamond = this.winningHorse.GetComponent<RaceHorseDiamond>();
			if (diamond != null)
			{
				UnityEngine.Object.Destroy(diamond);
			}
		}
	}

	/// <summary>
	/// stillCamera runs first. Overseas mode then starts the GachaTween moves; otherwise the
	/// slow-spin flag is set for Update.
	/// </summary>
	private void spinCamera()
	{
		this.superCamera.stillCamera();
		if (this.overseas)
		{
			this.playOverseasTweens();
		}
		else
		{
			this.enterFrameSlowSpin = true;
		}
	}

	/// <summary>
	/// Adds four GachaTween components to the winner; Update reads their values each frame. The
	/// third argument of each tween call equals the value that the skip path in tweenToWinningPose
	/// sets directly (2, 60, 3, ±27.6), so keep them in step.
	/// </summary>
	private void playOverseasTweens()
	{
		this.superCamera.stickToObject = true;
		this.superCamera.strictMode = true;
		this.overseasTweeners = new Hashtable();
		this.overseasTweeners["height"] = this.winningHorse.gameObject.AddComponent<GachaTween>();
		this.overseasTweeners["zoom"] = this.winningHorse.gameObject.AddComponent<GachaTween>();
		this.overseasTweeners["distance"] = this.winningHorse.gameObject.AddComponent<GachaTween>();
		this.overseasTweeners["orbit"] = this.winningHorse.gameObject.AddComponent<GachaTween>();
		((GachaTween)this.overseasTweeners["height"]).tween(140, 10f, 2f, 1);
		((GachaTween)this.overseasTweeners["zoom"]).tween(140, 70f, 60f, 0);
		((GachaTween)this.overseasTweeners["distance"]).tween(130, 30f, 3f, 0);
		this.superCamera.lookOffset = new Vector3(-0.2f, 1.8f, 0f);
		if (this.winningHorse.inverse)
		{
			((GachaTween)this.overseasTweeners["orbit"]).tween(140, -130f, 27.6f, 0);
		}
		else
		{
			((GachaTween)this.overseasTweeners["orbit"]).tween(140, 130f, -27.6f, 0);
		}
		this.superCamera.transform.LookAt(this.winningHorse.transform);
	}

	/// <summary>
	/// Marks the scene ended, then flashes three times, about 0.1, 0.3 and 0.7 seconds after
	/// starting.
	/// </summary>
	private IEnumerator overseasEndScene()
	{
		this.sceneEnded = true;
		yield return new WaitForSeconds(0.1f);
		this.flashCamera();
		yield return new WaitForSeconds(0.2f);
		this.flashCamera();
		yield return new WaitForSeconds(0.4f);
		this.flashCamera();
		yield break;
	}

	/// <summary>
	/// Fetches the horse animation, enables its sound and winning-run mode, and picks the left or
	/// right pose clips by inverse. For G1, the end-pose event is wired to tweenToWinningPose and
	/// animate is set so Update plays the victory run. Otherwise the still pose plays at once.
	/// </summary>
	private void setWinningAnimation()
	{
		this.rha = this.winningHorse.GetComponent<RaceHorse>().horseAnimation;
		this.rha.allowSound = true;
		this.rha.isWinningRun = true;
		this.winningHorse.useModel = true;
		if (this.rha != null)
		{
			if (this.winningHorse.inverse)
			{
				this.winAnim1 = "horseJockeyRunVpose2Left";
				this.winAnim2 = "horseJockeyRunVposeLeft";
			}
			else
			{
				this.winAnim1 = "horseJockeyRunVpose2Right";
				this.winAnim2 = "horseJockeyRunVposeRight";
			}
			this.rha.addAnimationEvent(this.winAnim1, "animations/horse/horseJockey/");
			this.rha.addAnimationEvent(this.winAnim2, "animations/horse/horseJockey/");
			if (this.isG1)
			{
				this.rha.WINNING_RUN_END_POSE += new RaceHorseAnimation.EventHandler(this.tweenToWinningPose);
				this.rha.setVictory(this.winAnim1, this.winAnim2);
				this.animate = true;
			}
			else
			{
				this.rha.playStillVictory(this.winAnim2);
			}
		}
		else
		{
			Debug.LogError("Winning run animation  (RaceHorseAnimation) was null ! (RaceWinningRun.cs : 168) ");
		}
	}

	/// <summary>
	/// This is reached from the end-pose event, or from skipWinningRun with skipToPose set.
	/// Overseas skipping snaps the camera to the tweens' end values and drops the tweeners;
	/// otherwise overseasEndScene runs. Elsewhere it switches from the slow spin to the fast spin,
	/// easing from the current orbit to ±330. A normal run uses 56 orbit steps plus a 60-step zoom
	/// from 40 to 22. Skipping uses a zero-step orbit table whose single value is the end, plus an
	/// immediate zoom to 22.
	/// </summary>
	private void tweenToWinningPose()
	{
		this.animate = false;
		if (this.overseas)
		{
			if (this.skipToPose)
			{
				this.sceneEnded = true;
				this.overseasTweeners = null;
				this.superCamera.stickyHeight = 2f;
				this.superCamera.zoom = 60f;
				this.superCamera.stickyDistance = 3f;
				this.superCamera.lookOffset = new Vector3(-0.2f, 1.8f, 0f);
				if (this.winningHorse.inverse)
				{
					this.superCamera.stickyOrbit = 27.6f;
				}
				else
				{
					this.superCamera.stickyOrbit = -27.6f;
				}
				this.flashCamera();
			}
			else
			{
				base.StartCoroutine("overseasEndScene");
			}
		}
		else
		{
			this.enterFrameFastSpin = true;
			this.enterFrameSlowSpin = false;
			this.superCamera.stickyHeight = FAST_SPIN_HEIGHT;
			Hashtable properties = new Hashtable();
			// The cast keeps the boxed value a float, because tweenOrbit unboxes "start" with
			// (float), which throws InvalidCastException for any other boxed type. The int "steps"
			// values below follow the same rule.
			properties["start"] = (float)this.superCamera.stickyOrbit;
			if (this.winningHorse.inverse)
			{
				properties["end"] = FAST_SPIN_END_ROT_INVERSED;
			}
			else
			{
				properties["end"] = FAST_SPIN_END_ROT;
			}
			if (this.skipToPose)
			{
				properties["steps"] = 0;
				this.superCamera.zoom = FAST_SPIN_END_ZOOM;
				this.tweenOrbit(properties);
			}
			else
			{
				properties["steps"] = 56;
				this.tweenOrbit(properties);
				Hashtable zoomProperties = new Hashtable();
				zoomProperties["start"] = FAST_SPIN_START_ZOOM;
				zoomProperties["end"] = FAST_SPIN_END_ZOOM;
				zoomProperties["steps"] = 60;
				this.tweenZoom(zoomProperties);
			}
		}
	}

	/// <summary>
	/// Copies start, end and steps into a fresh table, resets valueIndex and isItDone, precomputes
	/// the eased values and turns on the fast spin. Replacing the table restarts the tween.
	/// </summary>
	private void tweenOrbit(Hashtable properties)
	{
		this.tweenOrbitData = new Hashtable();
		this.tweenOrbitData["start"] = (float)properties["start"];
		this.tweenOrbitData["end"] = (float)properties["end"];
		this.tweenOrbitData["steps"] = (int)properties["steps"];
		this.tweenOrbitData["valueIndex"] = 0;
		this.tweenOrbitData["isItDone"] = false;
		this.tweenOrbitData["values"] = this.calculateValues((float)this.tweenOrbitData["start"], (float)this.tweenOrbitData["end"], (int)this.tweenOrbitData["steps"]);
		this.enterFrameFastSpin = true;
	}

	/// <summary>
	/// Works like tweenOrbit, but for zoom. The two tables advance on their own, one value per
	/// frame each.
	/// </summary>
	private void tweenZoom(Hashtable properties)
	{
		this.tweenZoomData = new Hashtable();
		this.tweenZoomData["start"] = (float)properties["start"];
		this.tweenZoomData["end"] = (float)properties["end"];
		this.tweenZoomData["steps"] = (int)properties["steps"];
		this.tweenZoomData["valueIndex"] = 0;
		this.tweenZoomData["isItDone"] = false;
		this.tweenZoomData["values"] = this.calculateValues((float)this.tweenZoomData["start"], (float)this.tweenZoomData["end"], (int)this.tweenZoomData["steps"]);
		this.enterFrameFastSpin = true;
	}

	/// <summary>
	/// Returns d+1 eased values from b to c. Example with b=0, c=100, d=2: i=0 gives 0, i=1 gives
	/// 100*(1-2^-5)=96.875, and i=2 gives exactly 100. With d=0 the single entry is c, because t
	/// equals d.
	/// </summary>
	private float[] calculateValues(float b, float c, int d)
	{
		float[] values = new float[d + 1];
		for (int i = 0; i <= d; i++)
		{
			values[i] = (float)this.outExpo((float)i, (float)b, c - b, (float)d);
		}
		return values;
	}

	private float outExpo(float t, float b, float c, float d)
	{
		// This is an exponential ease-out: values move fast at first and slow near the end. t==d
		// returns b+c exactly, because the formula alone would stop 2^-10 of c short.
		return (t != d) ? (c * (-Mathf.Pow(2f, -10f * t / d) + 1f) + b) : (b + c);
	}

	/// <summary>
	/// Plays a 0.1-second white fade with playAndReturn, shows the winners-circle UI and sends its
	/// "resultWinnersCircle" child startReadJockeyImage. It then plays the shutter sound and stops
	/// rain. fadeFlash is created in beginWinningRun, so this depends on that call having run.
	/// </summary>
	private void flashCamera()
	{
		this.fadeFlash.duration = 0.1f;
		this.fadeFlash.baseColour = FadeEffect.BASECOLOUR.WHITE;
		this.fadeFlash.currentFade = 0f;
		this.fadeFlash.direction = 1;
		this.fadeFlash.maxLimit = 1f;
		this.fadeFlash.playAndReturn();
		if (this.winnerCircleFrameUI != null)
		{
			this.winnerCircleFrameUI.SetActive(true);
			GameObject winnersCircleObject = this.winnerCircleFrameUI.transform.Find("resultWinnersCircle").gameObject;
			winnersCircleObject.SendMessage("startReadJockeyImage");
		}
		SoundManager.playSe(SoundManager.SE.CAMERA_SHUTTER, 1f);
		Debug.Log("Play SE CAMERA SHUTTER");
		this.haltRain();
	}

	private void destroyFlashCamera()
	{
		UnityEngine.Object.Destroy(this.fadeFlash);
	}

	/// <summary>
	/// skipToPose must be set before tweenToWinningPose so that method takes its snap paths. The
	/// still pose then replaces the victory run, and sceneEnded blocks further clicks and the flash
	/// in Update.
	/// </summary>
	private void skipWinningRun()
	{
		this.skipToPose = true;
		this.tweenToWinningPose();
		this.flashCamera();
		this.rha.playStillVictory(this.winAnim2);
		if (this.winnerCircleFrameUI != null)
		{
			this.winnerCircleFrameUI.SetActive(true);
		}
		this.haltRain();
		this.sceneEnded = true;
	}

	/// <summary>
	/// Does nothing when the camera has no Rain component. Otherwise it sets the fall speed to 0,
	/// disables the rain and stops its sound.
	/// </summary>
	private void haltRain()
	{
		if (this.rain != null)
		{
			this.rain.fallSpeed = default(int);
			this.rain.isEnabled = false;
			SoundManager.stopEnv(SoundManager.ENV.RAIN, 0f);
		}
	}

	/// <summary>
	/// Swaps the race cheer for the winning cheer. The rain sound starts only when a Rain component
	/// was found, matching haltRain's check.
	/// </summary>
	private void setAudio()
	{
		SoundManager.stopEnv(SoundManager.ENV.CHEER, 0f);
		SoundManager.playEnv(SoundManager.ENV.WINNING_CHEER, 0f);
		if (this.rain != null)
		{
			SoundManager.playEnv(SoundManager.ENV.RAIN, 0f);
		}
	}

	/// <summary>
	/// Set this before beginWinningRun; most methods here use it without a null check.
	/// </summary>
	public RaceHorse winningHorse
	{
		get
		{
			return this._winningHorse;
		}
		set
		{
			this._winningHorse = value;
		}
	}

	public Vector3 startPosition
	{
		get
		{
			return this._startPosition;
		}
		set
		{
			this._startPosition = value;
		}
	}

	public RaceWinnersCircleCommon raceWinnersCircle
	{
		get
		{
			return this.winnersCircle;
		}
		set
		{
			this.winnersCircle = value;
		}
	}

	public bool isG1
	{
		get
		{
			return this._isG1;
		}
		set
		{
			this._isG1 = value;
		}
	}

	/// <summary>
	/// spinCamera and Update read this. Set it before beginWinningRun so that spinCamera picks the
	/// right path.
	/// </summary>
	public bool overseas
	{
		get
		{
			return this._overseas;
		}
		set
		{
			this._overseas = value;
		}
	}

	/// <summary>
	/// Optional; when null, Update leaves the horse and camera heights alone.
	/// </summary>
	public SlopeCalculator mainCourseSlopeCalculator { get; set; }

	private GameObject horses;

	private RaceHorse _winningHorse;

	private Vector3 _startPosition;

	private bool _isG1;

	private bool _overseas;

	private RaceWinnersCircleCommon winnersCircle;

	private GameObject camera3D;

	private RaceCamera raceCamera;

	private SuperCamera superCamera;

	private Rain rain;

	/// <summary>
	/// Holds the winner's model position, refreshed each frame only while a spin flag is on. The G1
	/// look-at reuses the last value.
	/// </summary>
	private Vector3 winTran;

	private bool skipToPose;

	/// <summary>
	/// Set once the closing flash has been triggered or the run skipped. It blocks click skips and
	/// a second flash from Update.
	/// </summary>
	private bool sceneEnded;

	private RaceHorseAnimation rha;

	private Hashtable tweenOrbitData;

	private Hashtable tweenZoomData;

	/// <summary>
	/// Set by spinCamera outside overseas mode and cleared when the fast spin begins.
	/// </summary>
	private bool enterFrameSlowSpin;

	private bool enterFrameFastSpin;

	private bool animate;

	/// <summary>
	/// Orbit change per frame in the slow spin. setWinningCamera negates it, together with
	/// maxOrbit, for inverse horses.
	/// </summary>
	private float orbitIncr = 0.5f;

	private float zoomIncr = 0.05f;

	private float maxOrbit = -360f;

	private bool didSetHJPosition;

	/// <summary>
	/// Aim point above "horseJockey"; it is valid once didSetHJPosition is true.
	/// </summary>
	private Vector3 horseJockeyPos = Vector3.one;

	private FadeEffect fadeFlash;

	private GameObject winnerCircleFrameUI;

	/// <summary>
	/// The keys "height", "zoom", "distance" and "orbit" map to GachaTween components on the
	/// winner.
	/// </summary>
	private Hashtable overseasTweeners;

	private const float FAST_SPIN_START_ZOOM = 40f;

	private const float FAST_SPIN_END_ZOOM = 22f;

	private const float FAST_SPIN_END_ROT = -330f;

	private const float FAST_SPIN_END_ROT_INVERSED = 330f;

	private const float FAST_SPIN_HEIGHT = 3f;

	private const float CAMERA_INITIAL_ZOOM = 40f;

	private const float CAMERA_INITIAL_OFFY = 1f;

	private const float CAMERA_INITIAL_HEIGHT = 3f;

	private const float CAMERA_INITIAL_DISTANCE = 18f;

	private const float CAMERA_INITIAL_ORBIT = -30f;

	private const float CAMERA_INITIAL_ROT = 90f;

	private const float CAMERA_INITIAL_ROT_INVERSED = -90f;

	private const float CAMERA_INITIAL_ORBIT_INVERSED = 30f;

	private const float CAMERA_INITIAL_NCP = 0.1f;

	private const int WINNING_HORSE_SLOT = 10;

	private const int TWEEN_TOLERANCE = 5;

	private string winAnim1 = "horseJockeyRunVpose2Right";

	private string winAnim2 = "horseJockeyRunVposeRight";
}
