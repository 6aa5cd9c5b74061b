/*
 * Runs a colour palette widget. A cursor object marks the selected button, button handlers turn
 * the button's name into a colour id in ColorId, and the id is sent as "selectColor" to the object
 * two levels up. setCursor does the reverse lookup, from id to button, and is how the preset
 * ColorId is shown when Start runs. Setting NoneButtonFlag to false before Start removes the None
 * button and centres Next.
 */
using System;
using UnityEngine;

public class SettingColorSelect : MonoBehaviour
{
	private GameObject CurObj;

	private GameObject ButtonNoneObject;

	private GameObject ButtonNextObject;

	/// <summary>
	/// Current selection: 0 means none, and 1–12 match a colour button. Start reads this value, so
	/// a value set right after instantiation, as LayerSettingHarness does, is the one shown.
	/// </summary>
	public int ColorId;

	public string StartText = "未設定";

	public string NoSelectText = "未設定";

	/// <summary>
	/// Read only in Start. noneButtonEnable just sets the flag, so it matters only if called before
	/// Start.
	/// </summary>
	public bool NoneButtonFlag = true;

	private void Start()
	{
		ButtonNoneObject = base.transform.Find("Button(None)").gameObject;
		ButtonNextObject = base.transform.Find("Button(Next)").gameObject;
		CurObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerSetting/parts/SettingColorCursor"));
		CurObj.transform.parent = base.transform;
		CurObj.transform.localScale = new Vector3(1f, 1f, 1f);
		// The cursor is created at (-150, 0). setCursor then moves it to ColorId's button.
		CurObj.transform.localPosition = new Vector3(-150f, 0f, -10f);
		setCursor(ColorId);
		if (!NoneButtonFlag)
		{
			UnityEngine.Object.Destroy(ButtonNoneObject);
			ButtonNoneObject = null;
			Vector3 localPosition = ButtonNextObject.transform.localPosition;
			// Without the None button, Next keeps its y and z but is moved to x = 0.
			ButtonNextObject.transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
		}
	}

	private void Update()
	{
	}

	public void pushButtonColor(GameObject obj)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		float x = obj.transform.localPosition.x;
		float y = obj.transform.localPosition.y;
		CurObj.transform.localPosition = new Vector3(x, y, -10f);
		GameObject gameObject = CurObj.transform.Find("Sprite").gameObject;
		UISprite component = gameObject.GetComponent<UISprite>();
		component.spriteName = "SettingColorCursor";
		component.MakePixelPerfect();
		component.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Unknown button names leave colorId at 0, the same value as None.
		int colorId = 0;
		string name = obj.name;
		// The mapping mirrors setCursor's table. For example, Button(Gray) gives 11, and
		// setCursor(11) finds Button(Gray).
		if (name.CompareTo("Button(Black)") == 0)
		{
			colorId = 2;
		}
		else if (name.CompareTo("Button(Blue)") == 0)
		{
			colorId = 4;
		}
		else if (name.CompareTo("Button(Brown)") == 0)
		{
			colorId = 12;
		}
		else if (name.CompareTo("Button(Gray)") == 0)
		{
			colorId = 11;
		}
		else if (name.CompareTo("Button(Green)") == 0)
		{
			colorId = 6;
		}
		else if (name.CompareTo("Button(LiteBlue)") == 0)
		{
			colorId = 8;
		}
		else if (name.CompareTo("Button(LitePurple)") == 0)
		{
			colorId = 10;
		}
		else if (name.CompareTo("Button(Pink)") == 0)
		{
			colorId = 7;
		}
		else if (name.CompareTo("Button(Purple)") == 0)
		{
			colorId = 9;
		}
		else if (name.CompareTo("Button(Red)") == 0)
		{
			colorId = 3;
		}
		else if (name.CompareTo("Button(White)") == 0)
		{
			colorId = 1;
		}
		else if (name.CompareTo("Button(Yellow)") == 0)
		{
			colorId = 5;
		}
		ColorId = colorId;
		// The selector is expected two levels below the object that handles selectColor.
		base.gameObject.transform.parent.parent.SendMessage("selectColor", ColorId);
	}

	public void pushButtonNone(GameObject obj)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		float x = obj.transform.localPosition.x;
		float y = obj.transform.localPosition.y;
		CurObj.transform.localPosition = new Vector3(x, y, -10f);
		CurObj.SetActive(true);
		GameObject gameObject = CurObj.transform.Find("Sprite").gameObject;
		UISprite component = gameObject.GetComponent<UISprite>();
		component.spriteName = "SettingButtonNoneCursor";
		component.MakePixelPerfect();
		component.transform.localPosition = new Vector3(2f, 0f, 0f);
		// The None cursor uses its own sprite, a 2-unit offset and an explicit 200 × 98 scale,
		// unlike the colour cursor.
		component.transform.localScale = new Vector3(200f, 98f, 1f);
		ColorId = 0;
		base.gameObject.transform.parent.parent.SendMessage("selectColor", ColorId);
	}

	public void pushButtonNext()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		// Next is forwarded by SendMessage to the same grandparent object.
		base.gameObject.transform.parent.parent.SendMessage("pushButtonNext");
	}

	/// <summary>
	/// The None button is skipped once Start has destroyed it.
	/// </summary>
	public void buttonEnable(bool flag)
	{
		if (ButtonNoneObject != null)
		{
			NGUISupport.ButtonEnable(ButtonNoneObject, flag);
		}
		NGUISupport.ButtonEnable(ButtonNextObject, flag);
	}

	public void noneButtonEnable(bool flag)
	{
		NoneButtonFlag = flag;
	}

	public void setCursor(int colorNo)
	{
		string text = string.Empty;
		switch (colorNo)
		{
		case 0:
			text = "Button(None)";
			break;
		case 1:
			text = "Button(White)";
			break;
		case 2:
			text = "Button(Black)";
			break;
		case 3:
			text = "Button(Red)";
			break;
		case 4:
			text = "Button(Blue)";
			break;
		case 5:
			text = "Button(Yellow)";
			break;
		case 6:
			text = "Button(Green)";
			break;
		case 7:
			text = "Button(Pink)";
			break;
		case 8:
			text = "Button(LiteBlue)";
			break;
		case 9:
			text = "Button(Purple)";
			break;
		case 10:
			text = "Button(LitePurple)";
			break;
		case 11:
			text = "Button(Gray)";
			break;
		case 12:
			text = "Button(Brown)";
			break;
		}
		// Ids outside 0–12 leave text empty, so the cursor stays where it was.
		if (text.CompareTo(string.Empty) != 0)
		{
			GameObject gameObject = base.gameObject.transform.Find(text).gameObject;
			float x = gameObject.transform.localPosition.x;
			float y = gameObject.transform.localPosition.y;
			CurObj.transform.localPosition = new Vector3(x, y, -10f);
			CurObj.SetActive(true);
			GameObject gameObject2 = CurObj.transform.Find("Sprite").gameObject;
			UISprite component = gameObject2.GetComponent<UISprite>();
			if (colorNo == 0)
			{
				component.spriteName = "SettingButtonNoneCursor";
			}
			else
			{
				component.spriteName = "SettingColorCursor";
			}
			component.MakePixelPerfect();
		}
	}
}
