using System;
using UnityEngine;

/// <summary>
/// Bridle colour (MENKO) and then silks design (DRESS_DESIGN). Back from the first phase pops to
/// the name layer, and Next from the last pushes the confirmation layer.
/// </summary>
public class LayerSettingHarness : LayerSettingBase
{
	private GameObject fadePlane;

	private int btnEnableState;

	/// <summary>
	/// Frames of fade-in. Alpha goes from 14/15 down toward 0 and the plane is destroyed at 0, so
	/// the fade lasts about 15 frames.
	/// </summary>
	private int fadeTime = 15;

	private void Awake()
	{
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
		// Same pose as the MENKO tween target in setupPhase, so the first tween does not move the
		// camera.
		scene.camera3D.transform.localPosition = new Vector3(237.7f, 2.3f, 148.7f);
		scene.camera3D.transform.localEulerAngles = new Vector3(14.5f, 41.5f, 0f);
		SuperCamera component = scene.camera3D.GetComponent<SuperCamera>();
		component.zoom = 55f;
		component.startZoom = 55f;
		component.endZoom = 55f;
		component.stillCamera();
		setupPhase();
		changeHorseColor();
		enableButton(false);
	}

	private void OnDestroy()
	{
		end();
	}

	private void Update()
	{
		// Called every frame, but enableButton ignores calls that do not change the state.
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
		// Destroys whichever selector panel exists before loading the one for the new phase.
		// Destroy is deferred, so both panels can exist until the end of the frame.
		Transform transform = panelAnchorBottom.transform.Find("SettingColorSelect(Clone)");
		if ((bool)transform)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
		}
		Transform transform2 = panelAnchorBottom.transform.Find("SettingDressSelect(Clone)");
		if ((bool)transform2)
		{
			UnityEngine.Object.Destroy(transform2.gameObject);
		}
		// The comment window is created once and reused across phase changes.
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
			GameObject gameObject = loadColorSelect();
			SettingColorSelect component = gameObject.GetComponent<SettingColorSelect>();
			string text2 = "次に[FFFF00]メンコ[FFFFFF]と呼ばれる馬具の色を決め\nましょう。こちらは後でオプションか\nらいつでも変更ができますよ。";
			string[] text_list2 = new string[1] { text2 };
			comment.setText(text_list2);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			// Pre-selects the stored colour so the cursor starts on the current choice. setCursor
			// runs in the selector's Start, after this assignment.
			component.ColorId = scene.MenkoColor;
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(237.7f, 2.3f, 148.7f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 41.5f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		}
		case PHASE.DRESS_DESIGN:
		{
			text = "勝負服デザイン";
			GameObject gameObject2 = loadDressSelect();
			SettingDressSelect component2 = gameObject2.GetComponent<SettingDressSelect>();
			string text3 = "続いて[FFFF00]勝負服[FFFFFF]のデザインを選びましょ\nう。デザイン変更や詳細カラーも後か\nら変更ができますよ。";
			string[] text_list3 = new string[1] { text3 };
			comment.setText(text_list3);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			component2.ColorId = scene.DressDesign;
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(236.5f, 2.5f, 149.85f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 86.7f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		}
		}
		GameObject gameObject3 = panelAnchorUp.transform.Find("Label(Title)").gameObject;
		UILabel component3 = gameObject3.GetComponent<UILabel>();
		component3.text = text;
	}

	public void pushButtonReturn()
	{
		switch (phase)
		{
		case PHASE.MENKO:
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
		// 0 means the state is unknown, 1 enabled and 2 disabled. The initial 0 guarantees that
		// the first call always applies.
		int num = 0;
		if (flag)
		{
			num = 1;
		}
		else
		{
			num = 2;
		}
		if (num == btnEnableState)
		{
			return;
		}
		btnEnableState = num;
		Transform transform = panelAnchorBottom.transform.Find("SettingColorSelect(Clone)");
		if (transform != null)
		{
			gameObject = transform.Find("Button(Black)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Blue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Brown)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Gray)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Green)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(LiteBlue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(LitePurple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Pink)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Purple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Red)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(White)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Yellow)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(Next)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform.Find("Button(None)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
		}
		Transform transform2 = panelAnchorBottom.transform.Find("SettingDressSelect(Clone)");
		if (transform2 != null)
		{
			gameObject = transform2.Find("Button(Black)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(Blue)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(Gray)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(Green)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(Purple)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(White)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
			gameObject = transform2.Find("Button(Next)").gameObject;
			NGUISupport.ButtonEnable(gameObject, flag);
		}
	}
}
