/*
 * Runs the second setup step, which has two phases: menko colour, then racing-dress design. Each
 * phase loads a selector prefab under the bottom anchor, shows a secretary message and tweens the
 * 3D camera to a preset view. Next and Return move between the phases. Next past the dress phase
 * pushes the confirmation layer, and Return from the menko phase pops back to the previous layer.
 * Every frame, Update enables the selector buttons only while the comment is not waiting for a
 * touch, and fades out a black overlay over the first 15 frames.
 */
using System;
using UnityEngine;

public class LayerSettingHarness : LayerSettingBase
{
	private GameObject fadePlane;

	/// <summary>
	/// Last state applied by enableButton: 1 for enabled, 2 for disabled. The initial 0 matches
	/// neither, so the first call always applies.
	/// </summary>
	private int btnEnableState;

	/// <summary>
	/// Frames left in the fade-in. The overlay alpha is fadeTime / 15.
	/// </summary>
	private int fadeTime = 15;

	private void Awake()
	{
		// An opaque black plane at z = 30 covers the layer until Update's fade removes it.
		fadePlane = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonFadePlane"));
		fadePlane.transform.parent = base.gameObject.transform;
		fadePlane.transform.localPosition = new Vector3(0f, 0f, 30f);
		fadePlane.transform.localScale = new Vector3(1f, 1f, 1f);
		GameObject gameObject = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
		NGUISupport.changeSpriteColor(gameObject, new Color(0f, 0f, 0f, 1f));
	}

	private void Start()
	{
		init();
		phase = PHASE.MENKO;
		// The camera is placed at the menko view directly, so the tween started by setupPhase
		// toward the same values causes no visible move.
		scene.camera3D.transform.localPosition = new Vector3(237.7f, 2.3f, 148.7f);
		scene.camera3D.transform.localEulerAngles = new Vector3(14.5f, 41.5f, 0f);
		SuperCamera component = scene.camera3D.GetComponent<SuperCamera>();
		component.zoom = 55f;
		component.startZoom = 55f;
		component.endZoom = 55f;
		component.stillCamera();
		setupPhase();
		changeHorseColor();
		// Buttons start disabled. Update then applies the real state from the comment's touch
		// state.
		enableButton(false);
	}

	private void OnDestroy()
	{
		end();
	}

	private void Update()
	{
		if (!comment.isTouchState())
		{
			enableButton(true);
		}
		else
		{
			enableButton(false);
		}
		if (fadeTime > 0)
		{
			fadeTime--;
			// Example: after 5 frames fadeTime is 10 and the alpha is 10 / 15 ≈ 0.67. At 0 the
			// plane is destroyed instead, and later frames skip this block.
			if (fadeTime == 0)
			{
				UnityEngine.Object.Destroy(fadePlane);
				fadePlane = null;
			}
			else
			{
				GameObject gameObject = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
				NGUISupport.changeSpriteColor(gameObject, new Color(0f, 0f, 0f, (float)fadeTime / 15f));
			}
		}
		if (Application.platform == RuntimePlatform.Android && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && Input.GetKeyUp(KeyCode.Escape))
		{
			pushButtonReturn();
		}
	}

	private void setupPhase()
	{
		// Any selector from the previous phase is destroyed by its clone name before the new phase
		// loads its own.
		Transform oldColorSelect = panelAnchorBottom.transform.Find("SettingColorSelect(Clone)");
		if ((bool)oldColorSelect)
		{
			UnityEngine.Object.Destroy(oldColorSelect.gameObject);
		}
		Transform oldDressSelect = panelAnchorBottom.transform.Find("SettingDressSelect(Clone)");
		if ((bool)oldDressSelect)
		{
			UnityEngine.Object.Destroy(oldDressSelect.gameObject);
		}
		// The comment window is created once, on the first call. Later calls reuse it and only
		// replace its text.
		if (commentObj == null)
		{
			string[] text_list = new string[1] { string.Empty };
			commentObj = Comment.start(panelAnchorUp, -1f, text_list, "common_message_face_0_0", false);
			commentObj.transform.localPosition = new Vector3(0f, 700f, -1f);
			comment = commentObj.GetComponent<Comment>();
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
		}
		string text = string.Empty;
		switch (phase)
		{
		case PHASE.MENKO:
		{
			text = "メンコ";
			GameObject colorSelectObject = loadColorSelect();
			SettingColorSelect colorSelect = colorSelectObject.GetComponent<SettingColorSelect>();
			string message = "次に[FFFF00]メンコ[FFFFFF]と呼ばれる馬具の色を決め\nましょう。こちらは後でオプションか\nらいつでも変更ができますよ。";
			string[] messages = new string[1] { message };
			comment.setText(messages);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			// The selector starts from the value stored on the scene, so revisiting a phase shows
			// the earlier choice.
			colorSelect.ColorId = scene.MenkoColor;
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(237.7f, 2.3f, 148.7f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 41.5f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		}
		case PHASE.DRESS_DESIGN:
		{
			text = "勝負服デザイン";
			GameObject dressSelectObject = loadDressSelect();
			SettingDressSelect dressSelect = dressSelectObject.GetComponent<SettingDressSelect>();
			string message = "続いて[FFFF00]勝負服[FFFFFF]のデザインを選びましょ\nう。デザイン変更や詳細カラーも後か\nら変更ができますよ。";
			string[] messages = new string[1] { message };
			comment.setText(messages);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			dressSelect.ColorId = scene.DressDesign;
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(236.5f, 2.5f, 149.85f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 86.7f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		}
		}
		GameObject titleObject = panelAnchorUp.transform.Find("Label(Title)").gameObject;
		UILabel titleLabel = titleObject.GetComponent<UILabel>();
		// For a phase with no matching case, the title is set to the empty string.
		titleLabel.text = text;
	}

	public void pushButtonReturn()
	{
		switch (phase)
		{
		case PHASE.MENKO:
			// Return from the first phase leaves the layer. From the second phase it rebuilds the
			// first.
			popLayer();
			break;
		case PHASE.DRESS_DESIGN:
			phase = PHASE.MENKO;
			setupPhase();
			break;
		}
	}

	public void pushButtonNext()
	{
		switch (phase)
		{
		case PHASE.MENKO:
			phase = PHASE.DRESS_DESIGN;
			setupPhase();
			break;
		case PHASE.DRESS_DESIGN:
			pushLayer("layerSetting/layerSettingConfirmation", true, 0f);
			disableLayer();
			break;
		}
	}

	/// <summary>
	/// Lets other code jump straight to a phase. The selector, message, camera and title are
	/// rebuilt through setupPhase.
	/// </summary>
	public void changePhase(PHASE phase)
	{
		this.phase = phase;
		setupPhase();
	}

	public void backLayer()
	{
		popLayer();
	}

	private void enableButton(bool flag)
	{
		GameObject gameObject = null;
		int enableState = 0;
		if (flag)
		{
			enableState = 1;
		}
		else
		{
			enableState = 2;
		}
		// Calls with an unchanged state return early. A selector loaded by setupPhase is therefore
		// only updated when the state next flips.
		if (enableState == btnEnableState)
		{
			return;
		}
		btnEnableState = enableState;
		// Buttons are found by child name under whichever selector clone exists. The colour
		// selector also has None and Next.
		Transform colorSelect = panelAnchorBottom.transform.Find("SettingColorSelect(Clone)");
		if (colorSelect != null)
		{
			gameObject = colorSelect.Find("Button(Black)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Blue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Brown)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Gray)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Green)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(LiteBlue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(LitePurple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Pink)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Purple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Red)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(White)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Yellow)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(Next)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = colorSelect.Find("Button(None)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
		}
		Transform dressSelect = panelAnchorBottom.transform.Find("SettingDressSelect(Clone)");
		if (dressSelect != null)
		{
			gameObject = dressSelect.Find("Button(Black)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(Blue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(Gray)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(Green)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(Purple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(White)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = dressSelect.Find("Button(Next)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
		}
	}
}
