/*
 * Plays the gacha receipt animation: the first horse runs forward as a coloured glow until the
 * camera's sequence reveals its body. Awake builds ten horses from the scene argument's status
 * list, filling the remaining slots with dummies; it also sets the glow from the first horse's
 * rank and picks a rainy or sunny backdrop by price type. Start attaches the camera and its end
 * and skip events. Update runs horse 0 forward and, when the camera reaches phase 2, swaps the
 * glow for the real body with a white flash and thunder. The camera's end event starts a final
 * white fade, after which endScene restores the previous scene and music.
 */
using System;
using UnityEngine;

public class GachaReceipt : LayerBase
{
	private FadeEffect fade;
	private GachaParticleEffect particle;
	private GachaHorses horses;
	private GachaCamera _camera;
	private BloomEffect bloom;

	/// <summary>
	/// Set by playFadeOut so that horse 0 keeps running past the Z limit during the closing fade.
	/// </summary>
	private bool inFinalSpurt;
	
	JSONObject statusJson;

	/// <summary>
	/// Ensures the phase-2 reveal in Update runs only once.
	/// </summary>
	bool destroyedGlow;

	bool loadEnded;

	/// <summary>
	/// Price type from the scene argument, left at 1 outside the main scene; it picks the backdrop,
	/// camera placement and thunder sound.
	/// </summary>
	int gachaType = 1;

	SoundManager.BGM previousBGM;

	private const int TARGET_MOVE_LIMIT = 10;
	private const int TARGET_HORSE_INDEX = 0;

	void Awake()
	{
		fade = gameObject.AddComponent<FadeEffect>();
		horses = gameObject.AddComponent<GachaHorses>();

		int _m = TARGET_MOVE_LIMIT;

		if (Application.loadedLevelName == "SceneMain")
		{
			JSONObject j = new JSONObject(SingletonMonoBehaviour<DataManager>.Instance.gachaReceiptSceneInfo.sceneChangeArg);
			statusJson = GachaJSON.getByJsonToJSONObject(j, "status");
			gachaType = GachaJSON.getByJsonToInteger(j, "price_type");

			horses.horses = new GameObject[_m];

			for (int i = 0; i < _m; i++)
			{
				// For example, three status entries give three real horses and seven dummies.
				if (i >= statusJson.list.Count)
				{
					//ガチャ直後はこの分岐に入るはず
					horses.horses[i] = horses.createDummyHorse(i + 1);
				}
				else
				{
					int color = GachaJSON.getByJsonToInteger(statusJson[i], "hair_color");
					int heads = GachaJSON.getByJsonToInteger(statusJson[i], "head_whitespot");
					int legs_fl = GachaJSON.getByJsonToInteger(statusJson[i], "leg_whitespot_fl");
					int legs_fr = GachaJSON.getByJsonToInteger(statusJson[i], "leg_whitespot_fr");
					int legs_bl = GachaJSON.getByJsonToInteger(statusJson[i], "leg_whitespot_bl");
					int legs_br = GachaJSON.getByJsonToInteger(statusJson[i], "leg_whitespot_br");

					horses.horses[i] = horses.createHorse(i + 1, color, heads, legs_fr, legs_fl, legs_br, legs_bl);

					// Only the first horse's rank sets the glow.
					if (i == 0)
					{
						int rankValue = GachaJSON.getByJsonToInteger(statusJson[i], "horse_rank");
						updateGlowChild(rankValue);
					}
				}
			}
		}
		else
		{
			horses.horses = new GameObject[_m];

			for (int i = 0; i < horses.horses.Length; i++)
			{
				horses.horses[i] = horses.createHorse(i + 1, 0, 0, 0, 0, 0, 0);
			}

			// Rank 52 selects the flashing glow.
			updateGlowChild(52);
		}

		// The main horse's body stays hidden until the reveal in Update.
		horses.activateMainHorseBody(false);

		// Type 1 adds the particle effect, a rainy sky and the rain sound; other types get a sunny
		// sky and no particles.
		if (gachaType == 1)
		{
			particle = gameObject.AddComponent<GachaParticleEffect>();
			particle.type = 0;
			particle.position = new Vector3(6, 1, 1);

			Sky sky = Sky.CreateSky(transform, Sky.Wether.Rainy);
			sky.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
			SoundManager.playEnv(SoundManager.ENV.RAIN);
		}
		else
		{
			Sky sky = Sky.CreateSky(transform, Sky.Wether.Sunny);
			sky.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		}
		gameObject.AddComponent<ConveyorGrass>().convey = true;

		previousBGM = SoundManager.getNowBgm();
		SoundManager.stopBgm(0.0f);
	}

	void Start()
	{
		horses.positions = new float[,]
		  {
			  { 5.5f,	-1 },
			  {   3,	 4 },
			  {   2,	 2 },
			  {   6,	-1 },
			  {   1,	 2 },
			  {   7,	 0 },
			  {   8,	 2 },
			  { 8.5f,	 4 },
			  {   9,	 6 },
			  { 4.5f,	 4 },
			  { 5.5f,	-2 },
		  };

		GameObject c = GameObject.Find("Camera(3D)");

		if (c != null)
		{
			int quality_lv = int.Parse(PreviewLabs.PlayerPrefs.GetString("QUALITY_LV", "0"));

			if (quality_lv > 0)
			{

			}

			_camera = c.gameObject.AddComponent<GachaCamera>();
			_camera.target = horses.horses[0].transform;
			_camera.transform.localScale = new Vector3(1, 1, 1);
			_camera.END_SCENE_EVENT += playFadeOut;
			_camera.SKIP_TAP_EVENT += endScene;

			_camera.gachaType = gachaType;
			
			// Free and ticket types place the camera 25 along Z from horse 0, turned to face back
			// along Z; the paid type places it 10 to the side and 8 up; other types leave it where
			// it is.
			if (_camera.gachaType == GachaCamera.GACHA_FREE || _camera.gachaType == GachaCamera.GACHA_TICKET)
			{
				_camera.transform.position = new Vector3(_camera.target.transform.position.x, 1, _camera.target.transform.position.z + 25.0f);
				_camera.transform.eulerAngles = new Vector3(0, 180, 0);
			}
			else if (_camera.gachaType == GachaCamera.GACHA_PAID)
			{
				_camera.transform.position = new Vector3(_camera.target.transform.position.x - 10.0f, 8, _camera.target.transform.position.z);
			}
		}

		horses.glowChildIndex = 0;
	}

	private new void Update()
	{
		// ロード中の処理
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			return;
		}

		// ロード終了後の処理
		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !loadEnded)
		{
			loadEnded = true;
			fade.baseColour = FadeEffect.FadeType.FADE_BLACK;
			fade.duration = 2.0f;
			fade.direction = FadeEffect.FadeDirection.FADE_OUT;
			fade.currentFade = 1.0f;
			fade.play();

			Debug.LogWarning("Prefs " + PreviewLabs.PlayerPrefs.GetInt("GACHA_FLAG_DIRECT", 0));

			if(PreviewLabs.PlayerPrefs.GetInt("GACHA_FLAG_DIRECT", 0) == 1)
			{
				endScene();
			}
		}

		if( horses == null || horses.horses[0] == null )
		{
			return;
		}

		Vector3 _horsesX = horses.horses[0].transform.position;

		// Below Z 10, or at any Z once the final spurt has begun, horse 0 advances 0.2 per frame
		// with Y held at 0, so covering 10 units takes 50 frames.
		if (_horsesX.z < 10.0f || inFinalSpurt)
		{
			horses.horses[0].transform.position = new Vector3(horses.horses[0].transform.position.x, 0, horses.horses[0].transform.position.z + 0.2f);
		}

		// The reveal runs once the camera reaches phase 2: the real body replaces the glow behind
		// a 2-second white flash, with a thunder sound for paid and free types.
		if (_camera.phase == 2 && !destroyedGlow)
		{
			horses.activateMainHorseBody(true);
			horses.destroyGlowHorse();
			destroyedGlow = true;
			fade.baseColour = FadeEffect.FadeType.FADE_WHITE;
			fade.duration = 2.0f;
			fade.direction = FadeEffect.FadeDirection.FADE_OUT;
			fade.currentFade = 1.0f;
			fade.play();

			if (gachaType == GachaCamera.GACHA_PAID)
			{
				SoundManager.playSe(SoundManager.SE.THUNDER0);
			}
			else if (gachaType == GachaCamera.GACHA_FREE)
			{
				SoundManager.playSe(SoundManager.SE.THUNDER1);
			}
		}
	}

	/// <summary>
	/// Rain is stopped whatever the price type was.
	/// </summary>
	void OnDestroy()
	{
		Destroy(fade);
		Destroy(particle);
		Destroy(horses);
		Destroy(_camera);
		Destroy(bloom);
		SoundManager.stopEnv(SoundManager.ENV.RAIN);
	}

	/// <summary>
	/// Clearing the camera target stops it from following the horse while the horse runs on; after
	/// a 2-second fade to white, endScene runs.
	/// </summary>
	private void playFadeOut()
	{
		_camera.target = null;
		inFinalSpurt = true;
		fade.baseColour = FadeEffect.FadeType.FADE_WHITE;
		fade.duration = 2.0f;
		fade.direction = FadeEffect.FadeDirection.FADE_IN;
		fade.play();
		fade.FADE_END_EVENT += endScene;
	}

	/// <summary>
	/// Ranks up to 11 give (0.3, 0, 1), up to 21 blue, up to 31 green, up to 42 red, up to 51
	/// yellow, and 52 adds the flashing component; ranks above 52 leave the colour as it was.
	/// </summary>
	private void updateGlowChild(int rankValue)
	{
		Destroy(horses.horseGlow.GetComponent<FlashingHorse>());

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
	}

	/// <summary>
	/// Pops back to the previous scene, calls toggleDisplay() in the receipt scene's associated web
	/// view and resumes the saved music.
	/// </summary>
	private void endScene()
	{
		Debug.Log("End Scene");
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true);
		SingletonMonoBehaviour<DataManager>.Instance.gachaReceiptSceneInfo.AssociateWebViewScene.myWebview.EvaluateJS("toggleDisplay();");
		SoundManager.playBgm(previousBGM);
	}
}
