/*
 * Runs the first-run owner-name screen. A scripted secretary dialogue plays first, and only when
 * it finishes are the hidden input window and Next button moved on screen. The entered name is
 * checked locally for length and against a character list, then sent to a server for permission.
 * Update polls the input label every frame, enabling Next only when text is present and the
 * dialogue is not waiting for a touch, and placing a pointer cursor at the empty field.
 * commentStep links the dialogue callbacks: step 0 reveals the input, and step 10, set after
 * approval, makes the next dialogue completion push the harness settings layer.
 */
using System;
using UnityEngine;

public class LayerSettingFarmName : LayerBase
{
	private GameObject panelAnchorUp;

	private GameObject panelAnchorBottom;

	private GameObject nextButtonObj;

	private GameObject commentObj;

	private Comment comment;

	private UIInput input;

	public const string STRING_COMMENT_1 = "オーナー名は9文字以内で\nお願いします！";

	public const string STRING_COMMENT_2 = "その名前はちょっと困ります…。もう\n一度考えなおしていただけますか？";

	public const string STRING_COMMENT_3 = "牧場名は全角英数、全角ひらがな、全角カタカナを使用してください。";

	public const string STRING_COMMENT_4 = "…、\n素敵なお名前ですね！";

	/// <summary>
	/// Dialogue stage read by callBackNext. It is 0 until the intro ends, 1 while the name is being
	/// entered, and 10 after the server accepts the name. Only 0 and 10 trigger an action.
	/// </summary>
	private int commentStep;

	/// <summary>
	/// Caches the last state passed to NGUISupport.ButtonEnable, so Update calls it only when the
	/// wanted state changes.
	/// </summary>
	private bool nextButtonFlag = true;

	private GameObject cursorObj;

	private GameObject touchObj;

	/// <summary>
	/// Set by the dialog's OK button. Update then counts frames in goTitleCount and requests the
	/// title scene once the count passes 2.
	/// </summary>
	private bool goTitleFlag;

	private int goTitleCount;

	/// <summary>
	/// Text of the resource text/fontcode. A name is refused if any of its characters is absent
	/// from this string.
	/// </summary>
	private string fontCodeStr = string.Empty;

	private void Awake()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("text/fontcode");
		fontCodeStr = textAsset.text;
		panelAnchorUp = base.transform.Find("Anchor(Up)").gameObject;
		panelAnchorBottom = base.transform.Find("Anchor(Bottom)").gameObject;
		// The lock stays on for the layer's lifetime. It is released in OnDestroy, and also
		// earlier when callBackNext moves on at step 10.
		ResolutionSupport.Instance().updateLock = true;
		ResolutionSupport.Instance().updateLockWait = 1;
		Transform inputWindow = panelAnchorUp.transform.Find("InputWindow");
		// Parks the input window at x = 2000, off screen, until callBackNext step 0 moves it back
		// to x = 0. Only x is changed for the Next button, so its designed y and z are kept.
		inputWindow.localPosition = new Vector3(2000f, 0f, 0f);
		Transform nextButton = panelAnchorUp.transform.Find("Button(Next)");
		nextButton.localPosition = new Vector3(2000f, nextButton.localPosition.y, nextButton.localPosition.z);
	}

	private void Start()
	{
		commentStep = 0;
		int qualityLv = 0;
		// Maps the stored quality setting to a level: 0 becomes 1, 1 becomes 4, 2 becomes 5. Any
		// other stored value leaves qualityLv at 0.
		switch (PreviewLabs.PlayerPrefs.GetInt("QUALITY_LV", 0))
		{
		case 0:
			qualityLv = 1;
			break;
		case 1:
			qualityLv = 4;
			break;
		case 2:
			qualityLv = 5;
			break;
		}
		UtilityFunction.changeQuality(qualityLv);
		ResolutionSupport.entryAnchorUp(panelAnchorUp, false);
		ResolutionSupport.entryAnchorBottom(panelAnchorBottom, false);
		GameObject gameObject = panelAnchorUp.transform.Find("InputWindow/Input(FarmName)").gameObject;
		input = gameObject.GetComponent<UIInput>();
		input.eventReceiver = base.gameObject;
		nextButtonObj = panelAnchorUp.transform.Find("Button(Next)").gameObject;
		// Next starts disabled, and nextButtonFlag is set to match, so Update's first comparison
		// reflects the real button state.
		NGUISupport.ButtonEnable(nextButtonObj, false);
		nextButtonFlag = false;
		string text = "はじめましてオーナー！\nこれから私が[FFFF00]秘書[FFFFFF]としてオーナーの\n馬主生活をサポートいたします。";
		string text2 = "スタッフ一同オーナーを心待ちにしておりました♪";
		string text3 = "これからあなたは[FFFF00]オーナー[FFFFFF]として、私たちと協力して[FFFF00]「牧場や厩舎の運営」[FFFFFF]";
		string text4 = "[FFFF00]「調教」[FFFFFF]や[FFFF00]「配合」[FFFFFF]を通して最強の馬を作り上げていく事になります！";
		string text5 = "やるからには[FFFF00]「国内GⅠ制覇」[FFFFFF]、いやいや[FFFF00]「凱旋門賞」[FFFFFF]まで目指したいですよね！";
		string text6 = "初めてで分からないことが多いと思いますので、私からご説明させていただきますね！";
		string text7 = "まずは牧場をオープンするために必要なことを済ませちゃいましょう♪";
		string text8 = "…っとその前に、まずはオーナーの\nお名前を教えていただけますか？";
		string[] text_list = new string[8] { text, text2, text3, text4, text5, text6, text7, text8 };
		// Eight intro pages. Comment calls callBackNext when the list is finished and
		// callBackNextPage on each page turn.
		commentObj = Comment.start(panelAnchorUp, -1f, text_list, "common_message_face_0_0", true);
		commentObj.transform.localPosition = new Vector3(0f, 700f, -1f);
		comment = commentObj.GetComponent<Comment>();
		comment.setCallBack(base.gameObject, "callBackNext");
		comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
		comment.clearBackGround();
		comment.setNextPageCallBack(base.gameObject, "callBackNextPage");
		// A touch prompt is placed in front at z = -100. The first page turn destroys it, and
		// Update blocks the Android back key while it still exists.
		touchObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonTouchScreen"));
		touchObj.transform.parent = base.transform;
		touchObj.transform.localScale = new Vector3(1f, 1f, 1f);
		touchObj.transform.localPosition = new Vector3(0f, 0f, -100f);
		TouchScreenSign component = touchObj.GetComponent<TouchScreenSign>();
		component.StartSign(3f, null);
	}

	private void OnDestroy()
	{
		ResolutionSupport.Instance().updateLock = false;
		ResolutionSupport.clearAnchorUp(panelAnchorUp);
		ResolutionSupport.clearAnchorBottom(panelAnchorBottom);
	}

	private void Update()
	{
		if (goTitleFlag)
		{
			// The title scene is requested on the third Update after OK (the count reaches 3). The
			// flag is then cleared so the request is made once. Loading began in goTitleCallBack
			// and is ended here.
			goTitleCount++;
			if (goTitleCount > 2)
			{
				goTitleFlag = false;
				SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneTitle", true, true, true, 0.2f);
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
			}
		}
		else
		{
			GameObject labelObject = panelAnchorUp.transform.Find("InputWindow/Input(FarmName)/Label").gameObject;
			UILabel label = labelObject.GetComponent<UILabel>();
			// While the field is focused, the label text includes the caret. For example, "AB"
			// plus a one-character caret gives 3 - 1 = 2.
			int nameLength = label.text.Length;
			if (input.selected)
			{
				nameLength -= input.caratChar.Length;
			}
			bool nextButtonEnable = false;
			if (nameLength > 0)
			{
				nextButtonEnable = true;
			}
			// While the dialogue waits for a touch, Next is disabled even when a name is typed.
			if (commentObj != null && comment.isTouchState())
			{
				nextButtonEnable = false;
			}
			if (nextButtonFlag != nextButtonEnable)
			{
				NGUISupport.ButtonEnable(nextButtonObj, nextButtonEnable);
				nextButtonFlag = nextButtonEnable;
			}
			// The cursor is moved far off screen every frame, then brought back to (0, 23) only
			// when the dialogue is idle, the field is empty and it is not focused. One cursor
			// object is reused.
			setCursor(10000f, 0f, 0f, panelAnchorUp.transform);
			if (commentObj != null && !comment.isTouchState() && nameLength == 0 && !input.selected)
			{
				setCursor(0f, 23f, 0f, panelAnchorUp.transform);
			}
			// Back on Android works only after the touch prompt is gone and no loading layer is
			// up.
			if (Application.platform == RuntimePlatform.Android && touchObj == null && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && Input.GetKeyUp(KeyCode.Escape))
			{
				pushButtonReturn();
			}
		}
	}

	public void pushButtonReturn()
	{
		SoundManager.playSe(SoundManager.SE.BACK, 1f);
		// The OK/NG dialog reports its result to goTitleCallBack, which it finds by name on this
		// object.
		Dialog.start(base.gameObject, -200f, Dialog.STYLE.OK_NG, "タイトル画面に戻りますか？", "goTitleCallBack", null);
	}

	private void goTitleCallBack(Dialog.BUTTON type)
	{
		if (type == Dialog.BUTTON.OK)
		{
			goTitleFlag = true;
			goTitleCount = 0;
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		}
	}

	public void pushButtonNext()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		GameObject inputObject = panelAnchorUp.transform.Find("InputWindow/Input(FarmName)").gameObject;
		GameObject labelObject = inputObject.transform.Find("Label").gameObject;
		UILabel label = labelObject.GetComponent<UILabel>();
		int charCount = 0;
		int length = label.text.Length;
		// Every branch adds 1, so charCount always equals the string length. The single-byte classes are
		// not weighted differently. For example, "ABC" counts as 3.
		for (int i = 0; i < length; i++)
		{
			if (System.Text.RegularExpressions.Regex.IsMatch(string.Empty + label.text[i], "[a-zA-Z0-9]"))
			{
				charCount++;
			}
			else if (System.Text.RegularExpressions.Regex.IsMatch(string.Empty + label.text[i], "[｡-ﾟ]"))
			{
				charCount++;
			}
			else
			{
				charCount++;
			}
		}
		// A 10-character name shows the length message and returns. commentStep is unchanged, so
		// the player can edit and press Next again.
		if (charCount > 9)
		{
			string[] text = new string[1] { "オーナー名は9文字以内で\nお願いします！" };
			// Each message update runs setText, then resetCursor, resetTouch and clearBackGround,
			// in the same order used throughout this file.
			comment.setText(text);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			return;
		}
		// Each character is looked up as a one-character string in fontCodeStr. The first
		// character not found shows the unreadable-name message and stops.
		for (int j = 0; j < length; j++)
		{
			if (fontCodeStr.IndexOf(string.Empty + label.text[j]) < 0)
			{
				string[] text = new string[1] { "恐れ入りますが私には読めないお名前のようです。別の呼び方を教えていただけますか？" };
				comment.setText(text);
				comment.resetCursor();
				comment.resetTouch();
				comment.clearBackGround();
				return;
			}
		}
		// This point is reached only when both local checks pass.
		checkFarmName();
	}

	private void checkFarmName()
	{
		SceneSetting sceneSetting = getScene().GetComponent<SceneSetting>();
		GameObject inputObject = panelAnchorUp.transform.Find("InputWindow/Input(FarmName)").gameObject;
		GameObject labelObject = inputObject.transform.Find("Label").gameObject;
		UILabel label = labelObject.GetComponent<UILabel>();
		// The name is stored on SceneSetting before the server replies. A refused name stays there
		// until the next attempt overwrites it.
		sceneSetting.FarmName = label.text;
		HttpConnectionScriptPermitName httpConnectionScriptPermitName = new HttpConnectionScriptPermitName();
		httpConnectionScriptPermitName.initSendData(sceneSetting.FarmName);
		HttpConnection.CallBack callBack = checkFarmNameCallBack;
		// The request runs asynchronously. checkFarmNameCallBack receives the same script object
		// with its result filled in.
		LayerConnection.ConnectionStart(httpConnectionScriptPermitName, callBack);
	}

	public void checkFarmNameCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptPermitName httpConnectionScriptPermitName = (HttpConnectionScriptPermitName)script;
		if (httpConnectionScriptPermitName._resultInvitePermitFlg)
		{
			GameObject gameObject = panelAnchorUp.transform.Find("InputWindow/Input(FarmName)/Label").gameObject;
			UILabel component = gameObject.GetComponent<UILabel>();
			// Two pages, the second empty. Setting commentStep to 10 makes the end of this
			// dialogue run callBackNext's step-10 branch.
			string[] text = new string[2]
			{
				component.text + "…、\n素敵なお名前ですね！",
				string.Empty
			};
			comment.setText(text);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			commentStep = 10;
		}
		else
		{
			// On refusal commentStep stays as it is, so finishing this message does nothing and
			// input stays open for another try.
			string[] text = new string[1] { "その名前はちょっと困ります…。もう\n一度考えなおしていただけますか？" };
			comment.setText(text);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
		}
	}

	/// <summary>
	/// Called by Comment when its current text list has been shown in full.
	/// </summary>
	private void callBackNext()
	{
		switch (commentStep)
		{
		case 0:
		{
			Transform inputWindow = panelAnchorUp.transform.Find("InputWindow");
			inputWindow.localPosition = new Vector3(0f, 0f, 0f);
			Transform nextButton = panelAnchorUp.transform.Find("Button(Next)");
			nextButton.localPosition = new Vector3(0f, nextButton.localPosition.y, nextButton.localPosition.z);
			// Advancing to 1 makes later message completions, such as error messages, fall through
			// the switch untouched.
			commentStep++;
			break;
		}
		case 10:
		{
			string text = "オーナーのお名前を教えていただけ\nますか？";
			string[] text_list = new string[1] { text };
			comment.setText(text_list);
			comment.resetCursor();
			comment.resetTouch();
			comment.clearBackGround();
			// The prompt text and step 0 are restored before this layer pushes the harness layer
			// and disables itself.
			commentStep = 0;
			pushLayer("layerSetting/layerSettingHarness", true, 0f);
			disableLayer();
			ResolutionSupport.Instance().updateLock = false;
			break;
		}
		}
	}

	/// <summary>
	/// Only the first page turn does anything. The null check turns later calls into no-ops.
	/// </summary>
	private void callBackNextPage(int page)
	{
		if (touchObj != null)
		{
			UnityEngine.Object.Destroy(touchObj);
			touchObj = null;
		}
	}

	/// <summary>
	/// The LWF cursor animation is created lazily on first use. Every call reparents it and sets
	/// its position (at z = -200), rotation and unit scale.
	/// </summary>
	private void setCursor(float x, float y, float rot, Transform parent)
	{
		if (cursorObj == null)
		{
			cursorObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/LWFAnimeObject"));
			LWFAnime component = cursorObj.GetComponent<LWFAnime>();
			string anime_name = "LWFAnimations/cursor1.lwfdata/cursor1";
			string data_path = "LWFAnimations/cursor1.lwfdata/";
			component.startAnimation(anime_name, data_path);
			component.setOffset(55f, 15f);
		}
		cursorObj.transform.parent = parent;
		cursorObj.transform.localPosition = new Vector3(x, y, -200f);
		cursorObj.transform.localEulerAngles = new Vector3(0f, 0f, rot);
		cursorObj.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Destroys the cursor and nulls the field, so the next setCursor builds a new one.
	/// </summary>
	private void clearCursor()
	{
		if (cursorObj != null)
		{
			UnityEngine.Object.Destroy(cursorObj);
			cursorObj = null;
		}
	}
}
