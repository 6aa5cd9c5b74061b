/*
 * Plays the horse merge animation: one real horse, built from the first entry of the scene
 * argument's status list, stays in place while each remaining placeholder horse is tweened into it
 * in turn. Awake builds the horses and the backdrop. Start sets the start positions, the per-step
 * camera presets and the camera event hooks. Update advances one step each time the X tween
 * finishes, and the shared phase counter selects the incoming horse, its start point in moves, its
 * camera preset and its glow. Once phase reaches the horse count, a white fade-in runs and
 * endScene returns to the previous scene and music.
 */
using System;
using UnityEngine;

/// <summary>
/// 合成シーンスクリプト
/// </summary>
public class GachaMerge : LayerBase
{
	private FadeEffect fade;
	private GachaParticleEffect particle;
	private GachaHorses horses;
	private GachaCamera _camera;
	private GachaTween tweenX;
	private GachaTween tweenZ;
	private BloomEffect bloom;

	/// <summary>
	/// Lets the first overlap flash fire even while the 2-second opening black fade is still
	/// playing; later flashes wait until the current fade has finished.
	/// </summary>
	private bool isFirstMerge = true;
	private bool loadEnded;
	/// <summary>
	/// Index of the horse currently being merged: 0 before the first step, then 1 upward until it
	/// equals horseAmount, which ends the scene.
	/// </summary>
	private int phase;
	private bool sceneEnded;
	private bool sceneBegan;
	/// <summary>
	/// Camera presets keyed "p{n}x", "p{n}y", "p{n}z" and "p{n}zoom" for steps 1 to 11; a step with
	/// no "p{n}x" entry keeps the current camera.
	/// </summary>
	private System.Collections.Hashtable camPosData = new System.Collections.Hashtable();

	/// <summary>
	/// Start X and Z of the horse merged at each phase, indexed by phase; row 0 is never read,
	/// because phase is at least 1 when playNormal runs.
	/// </summary>
	float[,] moves = { { 0.0f, 0.0f }, { -2.8f, 4.0f }, { 2.0f, 7.0f }, { 6.0f, -5.0f }, { 8.5f, 4.0f }, { -7.2f, -1.0f }, { -6.0f, -6.0f }, { -11.0f, -7.0f }, { -6.0f, -6.0f }, { -1.1f, -14.0f }, { 6.0f, -10.0f }, { 12.0f, -10.0f } };
	/// <summary>
	/// Replaced in Start by the horse count; a count above 2 selects playNormal, otherwise
	/// playExceptional.
	/// </summary>
	int horseAmount = 2;

	JSONObject statusJson;

	/// <summary>
	/// Music playing before this scene; Awake stops it and endScene resumes it.
	/// </summary>
	SoundManager.BGM previousBGM;

	private const int PLAN_B_CAMERA_LIMIT = 2;

	void Awake()
	{
		fade = gameObject.AddComponent<FadeEffect>();
		particle = gameObject.AddComponent<GachaParticleEffect>();
		horses = gameObject.AddComponent<GachaHorses>();
		tweenX = gameObject.AddComponent<GachaTween>();
		tweenZ = gameObject.AddComponent<GachaTween>();

		particle.type = 1;

		// In the main scene the horses come from the JSON passed with the scene change; otherwise
		// 11 default horses are built so the animation can run on its own.
		if (Application.loadedLevelName == "SceneMain")
		{
			JSONObject test = new JSONObject(SingletonMonoBehaviour<DataManager>.Instance.mergeSceneInfo.sceneChangeArg);
			statusJson = GachaJSON.getByJsonToJSONObject(test, "status");

			int num = statusJson.list.Count;

			horses.horses = new GameObject[num];

			int count = 0;
			// Only the first status entry supplies coat and white-spot values; every later entry
			// yields a dummy whose body is hidden, parked at (10, 10, 0) until its step moves it.
			foreach (JSONObject morseInfo in statusJson.list)
			{
				if (count == 0)
				{
					int color = GachaJSON.getByJsonToInteger(morseInfo, "hair_color");
					int heads = GachaJSON.getByJsonToInteger(morseInfo, "head_whitespot");
					int legs_fl = GachaJSON.getByJsonToInteger(morseInfo, "leg_whitespot_fl");
					int legs_fr = GachaJSON.getByJsonToInteger(morseInfo, "leg_whitespot_fr");
					int legs_bl = GachaJSON.getByJsonToInteger(morseInfo, "leg_whitespot_bl");
					int legs_br = GachaJSON.getByJsonToInteger(morseInfo, "leg_whitespot_br");

					horses.horses[count] = horses.createHorse(count + 2, color, heads, legs_fr, legs_fl, legs_br, legs_bl);
				}
				else
				{
					horses.horses[count] = horses.createDummyHorse(count + 2);
					horses.horses[count].transform.position = new Vector3(10.0f, 10.0f, 0);
					horses.activateHorseBody(horses.horses[count], false);
				}
				count++;
			}
		}
		else
		{
			horses.horses = new GameObject[11];
			for (int i = 0; i < horses.horses.Length; i++)
			{
				if (i == 0)
				{
					horses.horses[i] = horses.createHorse(i + 2, 0, 0, 0, 0, 0, 0);
				}
				else
				{
					horses.horses[i] = horses.createDummyHorse(i + 2);
					horses.horses[i].transform.position = new Vector3(10.0f, 10.0f, 0);
					horses.activateHorseBody(horses.horses[i], false);
				}
			}
		}

		//背景調整用の本オブジェクト
		Sky sky = Sky.CreateSky(transform, Sky.Wether.Sunny);
		sky.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		gameObject.AddComponent<ConveyorGrass>().convey = true;

		previousBGM = SoundManager.getNowBgm();
		SoundManager.stopBgm(0.0f);
	}

	void Start()
	{
		particle.position = new Vector3(0, 1, 1);

		// Row 0 belongs to the real horse; the others sit at (20, 20), out of view until their
		// step places them.
		horses.positions = new float[,]
		  {
			  { 0,		0.8f },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
			  { 20,	20 },
		  };

		//CameraPositionData
		camPosData["p1x"] = 4.0f;
		camPosData["p1y"] = 12.0f;
		camPosData["p1z"] = 9.0f;
		camPosData["p1zoom"] = 20.0f;

		camPosData["p2x"] = 4.0f;
		camPosData["p2y"] = 4.0f;
		camPosData["p2z"] = 9.0f;
		camPosData["p2zoom"] = 40.0f;

		camPosData["p3x"] = 14.0f;
		camPosData["p3y"] = 40.0f;
		camPosData["p3z"] = 50.0f;
		camPosData["p3zoom"] = 17.0f;

		camPosData["p4x"] = 43.0f;
		camPosData["p4y"] = 4.0f;
		camPosData["p4z"] = 3.0f;
		camPosData["p4zoom"] = 18.0f;

		camPosData["p5x"] = -32.0f;
		camPosData["p5y"] = 10.0f;
		camPosData["p5z"] = 5.0f;
		camPosData["p5zoom"] = 18.0f;

		camPosData["p6x"] = 18.0f;
		camPosData["p6y"] = 32.0f;
		camPosData["p6z"] = 3.0f;
		camPosData["p6zoom"] = 28.0f;

		camPosData["p7x"] = -14.0f;
		camPosData["p7y"] = 15.0f;
		camPosData["p7z"] = 29.0f;
		camPosData["p7zoom"] = 18.0f;

		camPosData["p8x"] = 24.0f;
		camPosData["p8y"] = 23.0f;
		camPosData["p8z"] = 22.0f;
		camPosData["p8zoom"] = 17.0f;

		camPosData["p9x"] = -32.0f;
		camPosData["p9y"] = 11.0f;
		camPosData["p9z"] = 5.0f;
		camPosData["p9zoom"] = 18.0f;

		camPosData["p10x"] = 18.0f;
		camPosData["p10y"] = 32.0f;
		camPosData["p10z"] = 3.0f;
		camPosData["p10zoom"] = 28.0f;

		camPosData["p11x"] = -5.9f;
		camPosData["p11y"] = 0.5f;
		camPosData["p11z"] = 8.3f;
		camPosData["p11zoom"] = 22.0f;

		// The GachaCamera is added to the shared 3D camera object, starts 10 to the side and 25
		// along Z from horse 0, turned to face back along Z, and its end and skip events drive
		// playFadeOut and endScene.
		GameObject c = GameObject.Find("Camera(3D)");
		if (c != null)
		{
			_camera = c.gameObject.AddComponent<GachaCamera>();
			_camera.target = horses.horses[0].transform;
			_camera.transform.position = new Vector3(_camera.target.transform.position.x + 10.0f, 1, _camera.target.transform.position.z + 25.0f);
			_camera.zoom = 10.0f;
			_camera.transform.eulerAngles = new Vector3(0, 180, 0);

			_camera.END_SCENE_EVENT += playFadeOut;
			_camera.SKIP_TAP_EVENT += endScene;
		}

		// Initial glow settings; updateGlowChild replaces the index and colour on every step.
		horses.glowChildIndex = 1;
		horses.glowChildColour = Color.red;

		// For example, a two-entry status list gives 2 and a single exceptional step, while the
		// default path gives 11 and ten normal steps.
		horseAmount = horses.horses.Length;
	}

	private new void Update()
	{
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			return;
		}

		// On the first frame after loading, the screen starts fully black and fades out over 2
		// seconds; the HORSE_MIX_FLAG_DIRECT preference set to 1 skips straight to endScene.
		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !loadEnded)
		{
			loadEnded = true;
			sceneBegan = true;
			fade.baseColour = FadeEffect.FadeType.FADE_BLACK;
			fade.duration = 2.0f;
			fade.direction = FadeEffect.FadeDirection.FADE_OUT;
			fade.currentFade = 1.0f;
			fade.play();

			Debug.LogWarning("Prefs " + PreviewLabs.PlayerPrefs.GetInt("HORSE_MIX_FLAG_DIRECT"));

			if(PreviewLabs.PlayerPrefs.GetInt("HORSE_MIX_FLAG_DIRECT") == 1)
			{
				endScene();
			}
		}

		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			if (!sceneBegan)
			{
				return;
			}
			if (sceneEnded)
			{
				return;
			}

			// A new step starts each time the X tween reports it has ended; checkForEndScene runs
			// first so that the step after the last horse ends the scene instead of starting a
			// tween.
			if ((phase <= horses.horses.Length) && tweenX.ended)
			{
				phase++;

				if (checkForEndScene()) return;

				updateGlowChild();

				if (horseAmount > 2)
				{
					playNormal();
				}
				else
				{
					playExceptional();
				}
			}
			// While both tweens run, the incoming horse follows the tween values and the camera
			// zooms in by 0.35 per frame on the normal path or 0.05 on the two-horse path.
			if (!tweenX.ended && !tweenZ.ended)
			{
				if (horses.horses[phase] != null)
				{
					horses.horses[phase].transform.position = new Vector3(tweenX.value, horses.horses[phase].transform.position.y, tweenZ.value);

					if (horseAmount > 2)
					{
						_camera.zoom -= 0.35f;
					}
					else
					{
						_camera.zoom -= 0.05f;
					}

					// Distance to horse 0 drives the effects: between 0.05 and 0.1 the white
					// flash, the overlap sound and the hiding of the glow horse fire; above 1.0,
					// with no fade running, the glow horse is shown again.
					float a = Vector3.Distance(horses.horses[0].transform.position, horses.horses[phase].transform.position);

					if (a > 0.05f && a < 0.1f && (!fade.isPlaying || isFirstMerge))
					{
						playFadeFlash();
						SoundManager.playSe(SoundManager.SE.HORSE_OVERLAP, 1.0f);
						horses.activateGlowHorse(false);
						if (isFirstMerge) isFirstMerge = false;
					}
					else
					{
						Debug.Log(a + ", " + fade.isPlaying);
					}

					if (a > 1.0f && !fade.isPlaying)
					{
						horses.activateGlowHorse(true);
					}
				}
				else
				{
					Debug.LogWarning("Horse @ " + phase + " was null");
				}
			}
		}
	}

	/// <summary>
	/// Also removes the GachaCamera, which was added to the 3D camera object rather than to this
	/// one.
	/// </summary>
	void OnDestroy()
	{
		Destroy(fade);
		Destroy(particle);
		Destroy(horses);
		Destroy(_camera);
		Destroy(tweenX);
		Destroy(tweenZ);
		Destroy(bloom);
	}

	/// <summary>
	/// For example, at phase 3 horse 3 is placed at (6.0, 0, -5.0) from moves[3] and tweened toward
	/// horse 0, horse 2 is destroyed, and preset p3 puts the camera at (14, 40, 50) with zoom 17.
	/// </summary>
	private void playNormal()
	{
		_camera.target = horses.horses[0].transform;
		horses.horses[phase].transform.position = new Vector3(moves[phase, 0], 0, moves[phase, 1]);
		tweenX.tween(30, horses.horses[phase].transform.position.x, horses.horses[0].transform.position.x, 1);
		tweenZ.tween(30, horses.horses[phase].transform.position.z, horses.horses[0].transform.position.z, 1);

		// Only entries from index 1 upward are destroyed, so horse 0 is never removed here.
		if (phase - 1 >= 1)
		{
			if (horses.horses[phase - 1] != null)
			{
				Destroy(horses.horses[phase - 1]);
			}
		}

		if (camPosData["p" + phase + "x"] != null)
		{
			_camera.transform.position = new Vector3((float)camPosData["p" + phase + "x"], (float)camPosData["p" + phase + "y"], (float)camPosData["p" + phase + "z"]);
			_camera.zoom = (float)camPosData["p" + phase + "zoom"];
		}
	}

	/// <summary>
	/// Two-horse path: horse 1 starts 8 units back on Z at 0.98 scale, the camera follows it
	/// instead of horse 0, and the tweens use 100 where playNormal uses 30.
	/// </summary>
	private void playExceptional()
	{
		_camera.target = horses.horses[phase].transform;
		horses.horses[phase].transform.position = new Vector3(0, 0, -8);
		horses.horses[phase].transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);

		tweenX.tween(100, horses.horses[phase].transform.position.x, horses.horses[0].transform.position.x);
		tweenZ.tween(100, horses.horses[phase].transform.position.z, horses.horses[0].transform.position.z);

		if (phase - 1 >= 1)
		{
			if (horses.horses[phase - 1] != null)
			{
				Destroy(horses.horses[phase - 1]);
			}
		}

		// Only the existence of the preset is checked; a fixed framing is used instead of its
		// values.
		if (camPosData["p" + phase + "x"] != null)
		{
			_camera.transform.position = new Vector3(4.8f, 5.3f, 8.9f);
			_camera.zoom = 35.0f;
		}
	}

	/// <summary>
	/// A 1-second fade out from full white, used for the overlap flash.
	/// </summary>
	private void playFadeFlash()
	{
		fade.currentFade = 1.0f;
		fade.baseColour = FadeEffect.FadeType.FADE_WHITE;
		fade.duration = 1.0f;
		fade.direction = FadeEffect.FadeDirection.FADE_OUT;
		fade.play();
	}

	/// <summary>
	/// A 3-second fade to white; endScene is subscribed to run when it finishes.
	/// </summary>
	private void playFadeOut()
	{
		fade.baseColour = FadeEffect.FadeType.FADE_WHITE;
		fade.duration = 3.0f;
		fade.direction = FadeEffect.FadeDirection.FADE_IN;
		fade.play();
		fade.FADE_END_EVENT += endScene;
	}

	/// <summary>
	/// Moves the glow to the incoming horse and picks its colour from the first status entry's
	/// rank. Ranks up to 11 give (0.3, 0, 1), up to 21 blue, up to 31 green, up to 42 red, up to 51
	/// yellow, and 52 or 53 add a flashing component instead. Higher ranks keep the previous
	/// colour; for example, rank 40 gives red.
	/// </summary>
	private void updateGlowChild()
	{
		// Removes any flashing component left from the previous step so that a plain colour can
		// show.
		Destroy(horses.horseGlow.GetComponent<FlashingHorse>());

		horses.glowChildIndex = phase;

		if (Application.loadedLevelName == "SceneMain")
		{
			int rankValue = GachaJSON.getByJsonToInteger(statusJson[0], "horse_rank");

			if (rankValue <= 11)
			{
				Debug.Log("White ora : " + rankValue);
				horses.glowChildColour = new Color(0.3f, 0, 1);
			}
			else if (rankValue <= 21)
			{
				Debug.Log("Blue ora : " + rankValue);
				horses.glowChildColour = Color.blue;
			}
			else if (rankValue <= 31)
			{
				Debug.Log("Green ora : " + rankValue);
				horses.glowChildColour = Color.green;
			}
			else if (rankValue <= 42)
			{
				Debug.Log("Red ora : " + rankValue);
				horses.glowChildColour = Color.red;
			}
			else if (rankValue <= 51)
			{
				Debug.Log("Gold ora : " + rankValue);
				horses.glowChildColour = Color.yellow;
			}
			else if (rankValue <= 52)
			{
				Debug.Log("Rainbow ora : " + rankValue);
				horses.horseGlow.AddComponent<FlashingHorse>();
			}
			else if (rankValue <= 53)
			{
				Debug.Log("Rainbow ora : " + rankValue);
				horses.horseGlow.AddComponent<FlashingHorse>();
			}
		}
		else
		{
			// Outside the main scene, one of six colours is picked at random on each step.
			Color[] possibleGlowColours = {
				Color.red,
				Color.green,
				Color.blue,
				new Color(0.3f, 0, 1),
				Color.yellow,
				Color.magenta
			};

			int rnd = (int)Mathf.Floor(UnityEngine.Random.value * possibleGlowColours.Length); //0-5
			Color clr = possibleGlowColours[rnd];
			horses.glowChildColour = clr;
		}
	}

	/// <summary>
	/// When phase reaches horseAmount, this marks the scene ended so that Update stops, starts the
	/// final fade, removes the last horse and sets the closing camera shot. Returning true makes
	/// Update skip the step.
	/// </summary>
	private bool checkForEndScene()
	{
		if (phase == horseAmount)
		{
			sceneEnded = true;

			playFadeOut();
			Destroy(horses.horses[horses.horses.Length-1]);

			_camera.transform.position = new Vector3(-4.3f, 0.8f, 5.2f);
			_camera.zoom = 20.0f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reached from a skip tap, from the direct flag or when the final fade ends: it pops back to
	/// the previous scene, calls toggleDisplay() in the merge scene's associated web view and
	/// resumes the saved music.
	/// </summary>
	private void endScene()
	{
		Debug.Log("End Scene");
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true);
		SingletonMonoBehaviour<DataManager>.Instance.mergeSceneInfo.AssociateWebViewScene.myWebview.EvaluateJS("toggleDisplay();");
		SoundManager.playBgm(previousBGM);
	}
}
