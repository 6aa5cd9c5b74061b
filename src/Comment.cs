/*
 * Shows a series of text pages in a comment window prefab, with an optional character face for
 * each page. The static start instantiates the prefab under a parent, sets the first page, wires
 * the window button to push and can start a grow-in where Update scales the panel from 0.5 to 1 by
 * 0.1 a frame. push advances one page, telling an optional next-page target the index it is
 * leaving; when the pages run out it destroys the window in MESSAGE_BOX mode, or disables touches
 * and hides the cursor in WINDOW mode, then messages the callback target. Start and OnDestroy
 * raise and lower DataManager's touchGuardCount while the window exists.
 */
using System;
using UnityEngine;

public class Comment : MonoBehaviour
{
	public string[] strAry;
	public string[] characterAry;
	public int strIndex;
	/// <summary>
	/// Defaults to MESSAGE_BOX, the first enum value, unless setWaitMode is called.
	/// </summary>
	private Comment.WAIT_MODE waitMode;
	private Transform panel;
	private GameObject callBackTarget;
	private string callBackFuncName;
	private GameObject nextPageCallBackTarget;
	private string nextPageCallBackFuncName;
	/// <summary>
	/// Cleared by clearTouch and set again by resetTouch; push does nothing while it is false.
	/// </summary>
	private bool touchState = true;
	private bool scaleFlag;
	/// <summary>
	/// Set again by setText, so Update reruns its WINDOW-mode check after the grow-in for each new
	/// text.
	/// </summary>
	private bool firstCheck = true;

	public enum WAIT_MODE
	{
		MESSAGE_BOX,
		WINDOW
	}

	private void Awake()
	{
		this.callBackTarget = null;
		this.callBackFuncName = string.Empty;
		this.nextPageCallBackTarget = null;
		this.nextPageCallBackFuncName = string.Empty;
		// Looked up once here; the other methods assume the child "Panel" exists.
		this.panel = base.transform.Find("Panel");
	}

	private void Start()
	{
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;
	}

	private void OnDestroy()
	{
		// The decrement is skipped while the application is quitting.
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
		}
	}

	private void Update()
	{
		if (this.scaleFlag)
		{
			Vector3 localScale = this.panel.localScale;
			// Starting from 0.5, the panel reaches full size after about five frames and is then
			// clamped to exactly 1.
			localScale.x += 0.1f;
			localScale.y += 0.1f;
			if (localScale.x >= 1f)
			{
				localScale.x = 1f;
				localScale.y = 1f;
				this.scaleFlag = false;
			}
			this.panel.localScale = new Vector3(localScale.x, localScale.y, 1f);
		}
		if (this.firstCheck && !this.scaleFlag)
		{
			this.firstCheck = false;
			// In WINDOW mode, text that starts on its last page, e.g. a single page where 0 == 1 -
			// 1, is finished by one automatic push as soon as the grow-in ends.
			if (this.waitMode == Comment.WAIT_MODE.WINDOW && this.strIndex == this.strAry.Length - 1)
			{
				this.push();
			}
		}
	}

	public static GameObject start(GameObject obj, float z, string[] text, string character = "", bool startEffect = true)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonComment")) as GameObject;
		gameObject.transform.parent = obj.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, z);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		Comment component = gameObject.GetComponent<Comment>();
		component.setText(text);
		component.setFunctionButton();
		// An empty character leaves the face sprite that the prefab already has.
		if (character != string.Empty)
		{
			component.setCharacter(character);
		}
		if (startEffect)
		{
			component.scaleFlag = true;
			// Starts at half size; push ignores input until Update has finished scaling.
			component.panel.localScale = new Vector3(0.5f, 0.5f, 1f);
		}
		return gameObject;
	}

	public void setText(string[] str)
	{
		this.strAry = str;
		this.strIndex = 0;
		GameObject gameObject = this.panel.Find("Label").gameObject;
		UILabel component = gameObject.GetComponent<UILabel>();
		// The first page is shown at once, so the array needs at least one entry.
		component.text = this.strAry[0];
		this.firstCheck = true;
	}

	public void setCharacter(string str)
	{
		GameObject gameObject = this.panel.Find("face").gameObject;
		NGUISupport.changeSpriteImage(gameObject, str, null);
	}

	public void setCharacterAry(string[] str)
	{
		this.characterAry = str;
		GameObject gameObject = this.panel.Find("face").gameObject;
		NGUISupport.changeSpriteImage(gameObject, this.characterAry[0], null);
	}

	public void setFunctionButton()
	{
		UIButtonMessage component = this.panel.Find("windowButton").GetComponent<UIButtonMessage>();
		component.target = base.gameObject;
		// The window button calls push by name on this object through UIButtonMessage.
		component.functionName = "push";
	}

	public void setCallBack(GameObject target, string funcName)
	{
		this.callBackTarget = target;
		this.callBackFuncName = funcName;
	}

	public void setNextPageCallBack(GameObject target, string funcName)
	{
		this.nextPageCallBackTarget = target;
		this.nextPageCallBackFuncName = funcName;
	}

	public void push()
	{
		if (!this.touchState || this.scaleFlag)
		{
			return;
		}
		if (this.nextPageCallBackTarget != null)
		{
			// The target receives the index of the page being left, before it is incremented.
			this.nextPageCallBackTarget.SendMessage(this.nextPageCallBackFuncName, this.strIndex);
		}
		bool finished = false;
		this.strIndex++;
		if (this.strIndex < this.strAry.Length)
		{
			GameObject labelObject = this.panel.Find("Label").gameObject;
			UILabel label = labelObject.GetComponent<UILabel>();
			label.text = this.strAry[this.strIndex];
			GameObject faceObject = this.panel.Find("face").gameObject;
			// The face changes only when characterAry has an entry for the new page; otherwise the
			// previous face stays.
			if (this.characterAry.Length > this.strIndex)
			{
				NGUISupport.changeSpriteImage(faceObject, this.characterAry[this.strIndex], null);
			}
			if (this.waitMode == Comment.WAIT_MODE.MESSAGE_BOX)
			{
				if (this.strIndex == this.strAry.Length)
				{
					finished = true;
				}
			}
			else if (this.waitMode == Comment.WAIT_MODE.WINDOW && this.strIndex == this.strAry.Length - 1)
			{
				finished = true;
			}
		}
		else
		{
			// Pushing past the last page finishes in either mode.
			finished = true;
		}
		if (finished)
		{
			if (this.waitMode == Comment.WAIT_MODE.MESSAGE_BOX)
			{
				this.strAry = null;
				this.strIndex = 0;
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				// The window is kept, but its buttons are moved away so further touches cannot
				// reach push.
				this.clearTouch();
				this.clearCursor();
			}
			if (this.callBackTarget != null)
			{
				// The callback runs after the window is destroyed or locked, so it sees the
				// finished state.
				this.callBackTarget.SendMessage(this.callBackFuncName);
			}
		}
	}

	public void setWaitMode(Comment.WAIT_MODE mode)
	{
		this.waitMode = mode;
	}

	public void clearCursor()
	{
		Transform transform = this.panel.Find("messageCursor");
		if (transform != null)
		{
			// A zero scale hides the cursor without deactivating it; resetCursor restores the
			// size.
			transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public void resetCursor()
	{
		Transform transform = this.panel.Find("messageCursor");
		if (transform != null)
		{
			transform.localScale = new Vector3(22f, 20f, 1f);
		}
	}

	public void clearBackGround()
	{
		Transform transform = base.transform.Find("bgButton/Background");
		if (transform != null)
		{
			transform.localScale = new Vector3(0f, 0f, 0f);
			// Moved 100000 units along X, out of view and out of reach of touches.
			transform.localPosition = new Vector3(100000f, 0f, 0f);
		}
	}

	public void clearTouch()
	{
		Transform bgButton = base.transform.Find("bgButton");
		if (bgButton != null)
		{
			// touchState changes only when the background button exists.
			this.touchState = false;
			bgButton.localPosition = new Vector3(100000f, 0f, 0f);
		}
		Transform windowButton = this.panel.Find("windowButton");
		if (windowButton != null)
		{
			windowButton.localPosition = new Vector3(100000f, 0f, 0f);
		}
	}

	public void resetTouch()
	{
		Transform bgButton = base.transform.Find("bgButton");
		if (bgButton != null)
		{
			this.touchState = true;
			bgButton.localPosition = new Vector3(0f, -155.8f, 1f);
		}
		Transform windowButton = this.panel.Find("windowButton");
		if (windowButton != null)
		{
			windowButton.localPosition = new Vector3(0f, -2.79f, 0f);
		}
		Transform background = base.transform.Find("bgButton/Background");
		if (bgButton != null)
		{
			// Restores the background's size and position after clearBackGround.
			background.localScale = new Vector3(1200f, 3200f, 0f);
			background.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	public GameObject setWindow(string spriteName, string atlasPath = null)
	{
		Transform transform = base.transform.Find("Panel/commentBackGround");
		if (transform != null)
		{
			NGUISupport.changeSpriteImage(transform.gameObject, spriteName, atlasPath);
			// The window is always given the size 640 × 170, whichever sprite is set.
			transform.localScale = new Vector3(640f, 170f, 0f);
		}
		return transform.gameObject;
	}

	public void resetWindow()
	{
		Transform transform = base.transform.Find("Panel/commentBackGround");
		if (transform != null)
		{
			NGUISupport.changeSpriteImage(transform.gameObject, "CommonMessageWindow", "textures/common/common/CommonAtlasPrefab");
			transform.localScale = new Vector3(640f, 170f, 0f);
		}
	}

	public bool isTouchState()
	{
		return this.touchState;
	}
}
