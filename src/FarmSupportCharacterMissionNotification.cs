/*
 * Fills one mission entry from a server hashtable of strings and decides what its button does.
 * init parses the counts and the type as integers, fills the title, reward and progress slider,
 * and styles the button by whether now_count has reached max_count. OnMainButton then either sends
 * this mission's type and id through the owning list or shows its message in a dialog.
 */
using System.Collections;
using UnityEngine;

public class FarmSupportCharacterMissionNotification : MonoBehaviour
{
	private enum TYPE_ICON
	{
		TROPHY = 1,
		DAILY_MISSION,
		WEEKLY_MISSION,
		EVENT_MISSION
	}

	private string title = string.Empty;

	private int now_count;

	private string type = string.Empty;

	private string id = string.Empty;

	private string reward = string.Empty;

	private string message = string.Empty;

	private FarmSupportCharacterMissionListNotification farm_support_character_mission_list_notification;

	private UILabel titleLabel;

	private UILabel rewardLabel;

	private UILabel sliderLabel;

	private UISlider slider;

	private UISlicedSprite typeIconSprite;

	/// <summary>
	/// Default only until init overwrites it from the table.
	/// </summary>
	private int max_count = 10;

	private void Awake()
	{
		titleLabel = gameObject.transform.Find("MissionTitle").GetComponent<UILabel>();
		rewardLabel = gameObject.transform.Find("Reward").GetComponent<UILabel>();
		sliderLabel = gameObject.transform.Find("Slider").Find("Text").GetComponent<UILabel>();
		slider = gameObject.transform.Find("Slider").GetComponent<UISlider>();
		typeIconSprite = gameObject.transform.Find("TypeIcon").GetComponent<UISlicedSprite>();
	}

	private void Update()
	{
	}

	public void init(Hashtable table, FarmSupportCharacterMissionListNotification _farm_support_character_mission_list_notification)
	{
		farm_support_character_mission_list_notification = _farm_support_character_mission_list_notification;
		title = (string)table["title"];
		// int.Parse throws on a missing or non-numeric count or type, and a value that is not a
		// string makes its cast throw.
		now_count = int.Parse((string)table["now_count"]);
		max_count = int.Parse((string)table["max_count"]);
		type = (string)table["type"];
		id = (string)table["id"];
		message = (string)table["message"];
		reward = (string)table["reward"];
		setTitleLabelText(title);
		setRewardLabelText(reward);
		setSliderData(now_count, max_count);
		GameObject gameObject = base.gameObject.transform.Find("MainButton").gameObject;
		// Complete when now_count is at least max_count, e.g. 10/10 or 12/10; such entries get the
		// orange style.
		if (max_count <= now_count)
		{
			gameObject.transform.Find("Message").GetComponent<UILabel>().text = " 達成";
			gameObject.transform.Find("Background").GetComponent<UISlicedSprite>().spriteName = "CommonButton195_98Orange";
		}
		else
		{
			gameObject.transform.Find("Message").GetComponent<UILabel>().text = " 詳細";
			gameObject.transform.Find("Background").GetComponent<UISlicedSprite>().spriteName = "CommonButtonBlue";
		}
		// Types outside 1 to 4 leave the icon sprite as the prefab had it.
		switch ((TYPE_ICON)int.Parse(type))
		{
		case TYPE_ICON.TROPHY:
			typeIconSprite.spriteName = "icon_achieve";
			break;
		case TYPE_ICON.DAILY_MISSION:
			typeIconSprite.spriteName = "icon_dayly";
			break;
		case TYPE_ICON.WEEKLY_MISSION:
			typeIconSprite.spriteName = "icon_weekly";
			break;
		case TYPE_ICON.EVENT_MISSION:
			typeIconSprite.spriteName = "icon_limited";
			break;
		}
	}

	public void setTitleLabelText(string text)
	{
		if (!(null == titleLabel))
		{
			titleLabel.text = text;
		}
	}

	public void setRewardLabelText(string text)
	{
		if (!(null == rewardLabel))
		{
			rewardLabel.text = text;
		}
	}

	public void setSliderData(int _now_count, int _max_count)
	{
		now_count = _now_count;
		max_count = _max_count;
		sliderLabel.text = now_count + "/" + max_count;
		// Example: 3 and 10 give the label 3/10 and slider 0.3; a max_count of 0 makes this float
		// division yield infinity or NaN.
		slider.sliderValue = (float)now_count / (float)max_count;
	}

	public void OnMainButton()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		// Same completion test as init, so the button's look and action agree.
		if (max_count <= now_count)
		{
			farm_support_character_mission_list_notification.httpConnectionSupportCharacterMissionStart(type, id);
		}
		else
		{
			farm_support_character_mission_list_notification.CreateMessageDialog(message);
		}
	}
}
