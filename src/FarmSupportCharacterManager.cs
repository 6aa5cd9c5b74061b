/*
 * Owns the support character's three pop-up panels (a text bubble, a mission list and a secretary
 * mission step panel), each loaded from a Resources prefab, parented under this object and left
 * inactive. The secretary panel is built in Awake and the other two on first use.
 * createNotificationObject reads a server hashtable, then shows or hides the bubble and refills
 * the mission list. pushIconButton uses SecretaryMissionStep to choose which panel opens. The
 * serialized targetScene is passed to the list and secretary panels, and the list's reward-close
 * event is relayed to this class's subscribers.
 */
using System;
using System.Collections;
using UnityEngine;

public class FarmSupportCharacterManager : MonoBehaviour
{
	/// <summary>
	/// Selects scene-specific behaviour: the list panel updates farm or town badges by it, and the
	/// secretary horse and gacha buttons act only in FARM.
	/// </summary>
	public enum TARGET_SCENE
	{
		NONE,
		FARM,
		TOWN
	}

	/// <summary>
	/// Read only when a panel is built, so a change after Awake never reaches the secretary panel
	/// and reaches the list panel only if it does not exist yet.
	/// </summary>
	[SerializeField]
	private TARGET_SCENE targetScene;

	private GameObject simpleNotificationObject;

	private FarmSupportCharacterSimpleNotification simpleNotificationScript;

	private GameObject missionListNotificationObject;

	private FarmSupportCharacterMissionListNotification missionListNotificationScript;

	private GameObject secretaryMissionNotificationObject;

	private FarmSupportCharacterSecretaryMissionNotification secretaryMissionNotificationScript;

	private LayerFarmStableStatus lfss;

	/// <summary>
	/// Handlers added here run when the mission list closes with a reward received, once
	/// createNotificationObject has run with that list present.
	/// </summary>
	private event Action onMissionClosedEventWithAnyReceivedMissinReward;

	public event Action OnMissionClosedEventWithAnyReceivedMissinReward
	{
		add
		{
			onMissionClosedEventWithAnyReceivedMissinReward = (Action)Delegate.Combine(onMissionClosedEventWithAnyReceivedMissinReward, value);
		}
		remove
		{
			onMissionClosedEventWithAnyReceivedMissinReward = (Action)Delegate.Remove(onMissionClosedEventWithAnyReceivedMissinReward, value);
		}
	}

	/// <summary>
	/// Forwards to the secretary panel's script, which exists only after Awake, so assign this
	/// after Awake; the FARM secretary panel reads it in Show and OnHorse.
	/// </summary>
	public LayerFarmStableStatus Lfss
	{
		set
		{
			lfss = value;
			secretaryMissionNotificationScript.Lfss = lfss;
		}
	}

	/// <summary>
	/// Below FarmSecretaryManager.MISSION_LV_MAX, pushIconButton opens the secretary panel at this
	/// step.
	/// </summary>
	public int SecretaryMissionStep { get; set; }

	private void Awake()
	{
		simpleNotificationObject = null;
		simpleNotificationScript = null;
		missionListNotificationObject = null;
		missionListNotificationScript = null;
		// Built eagerly rather than lazily, so Lfss and secretaryMissionListNotificationShow can
		// use its script at once.
		if (null == secretaryMissionNotificationObject)
		{
			secretaryMissionNotificationObject = (UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmSupportCharacterParts/SecretaryMissionNotification")) as GameObject);
			secretaryMissionNotificationObject.transform.parent = base.gameObject.transform;
			secretaryMissionNotificationObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			secretaryMissionNotificationObject.transform.localScale = new Vector3(1f, 1f, 1f);
			secretaryMissionNotificationScript = secretaryMissionNotificationObject.GetComponent<FarmSupportCharacterSecretaryMissionNotification>();
			secretaryMissionNotificationScript.TargetScene = targetScene;
			secretaryMissionNotificationObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	public void createNotificationObject(Hashtable table)
	{
		string text = string.Empty;
		ArrayList arrayList = null;
		// Only two keys matter, and each simple_notification entry overwrites text, so the last
		// entry's comment is shown.
		foreach (DictionaryEntry item in table)
		{
			if (Convert.ToString(item.Key) == "simple_notification")
			{
				ArrayList arrayList2 = (ArrayList)item.Value;
				foreach (Hashtable item2 in arrayList2)
				{
					text = (string)item2["comment"];
				}
			}
			else if (Convert.ToString(item.Key) == "mission_notification")
			{
				arrayList = (ArrayList)item.Value;
			}
		}
		// An empty text, whether from a missing key or an empty comment, hides any existing bubble
		// instead of creating one.
		if (text == string.Empty)
		{
			simpleNotificationHide();
		}
		else
		{
			simpleNotificationShow(text);
		}
		// Without a mission_notification key the list keeps its current entries.
		if (arrayList != null)
		{
			missionListNotificationCreate(arrayList);
		}
		// The relay is removed before it is added, so one close runs it once however often this is called.
		if (null != missionListNotificationScript)
		{
			missionListNotificationScript.OnClosedEventWithAnyReceivedMissinReward -= relayMissionClosedEventWithAnyReceivedMissinReward;
			missionListNotificationScript.OnClosedEventWithAnyReceivedMissinReward += relayMissionClosedEventWithAnyReceivedMissinReward;
		}
	}

	private void relayMissionClosedEventWithAnyReceivedMissinReward()
	{
		if (onMissionClosedEventWithAnyReceivedMissinReward != null)
		{
			onMissionClosedEventWithAnyReceivedMissinReward();
		}
	}

	/// <summary>
	/// Updates the mission list's all-mission badge count, the same as setCountByAllMissionIcon,
	/// and does nothing before the list panel exists.
	/// </summary>
	public void simpleNotificationSetText(int num)
	{
		if ((bool)missionListNotificationObject)
		{
			missionListNotificationScript.setCountByAllMissionIcon(num);
		}
	}

	public void setCountByAllMissionIcon(int num)
	{
		if ((bool)missionListNotificationObject)
		{
			missionListNotificationScript.setCountByAllMissionIcon(num);
		}
	}

	/// <summary>
	/// Created on first call, offset 50 on x from this object.
	/// </summary>
	public void simpleNotificationShow(string setText)
	{
		if (null == simpleNotificationObject)
		{
			simpleNotificationObject = (UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmSupportCharacterParts/SimpleNotification")) as GameObject);
			simpleNotificationObject.transform.parent = base.gameObject.transform;
			simpleNotificationObject.transform.localPosition = new Vector3(50f, 0f, 0f);
			simpleNotificationObject.transform.localScale = new Vector3(1f, 1f, 1f);
			simpleNotificationScript = simpleNotificationObject.GetComponent<FarmSupportCharacterSimpleNotification>();
			simpleNotificationObject.SetActive(false);
		}
		simpleNotificationScript.setText(setText);
		simpleNotificationScript.Show();
	}

	public void simpleNotificationHide()
	{
		if ((bool)simpleNotificationScript)
		{
			simpleNotificationScript.Hide();
		}
	}

	/// <summary>
	/// Cleared before filling, so repeated calls replace the entries rather than append.
	/// </summary>
	public void missionListNotificationCreate(ArrayList list)
	{
		if (null == missionListNotificationObject)
		{
			missionListNotificationObject = (UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmSupportCharacterParts/MissionListNotification")) as GameObject);
			missionListNotificationObject.transform.parent = base.gameObject.transform;
			missionListNotificationObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			missionListNotificationObject.transform.localScale = new Vector3(1f, 1f, 1f);
			missionListNotificationScript = missionListNotificationObject.GetComponent<FarmSupportCharacterMissionListNotification>();
			missionListNotificationScript.TargetScene = targetScene;
			missionListNotificationObject.SetActive(false);
		}
		missionListNotificationScript.allDelete();
		missionListNotificationScript.createMissionList(list);
	}

	/// <summary>
	/// Does not activate the panel directly; the list panel's Show sends a request and appears in
	/// its callback.
	/// </summary>
	public void missionListNotificationShow()
	{
		if ((bool)missionListNotificationScript)
		{
			missionListNotificationScript.Show();
		}
	}

	public void missionListNotificationHide()
	{
		if ((bool)missionListNotificationScript)
		{
			missionListNotificationScript.Hide();
		}
	}

	/// <summary>
	/// The bubble is hidden so only the secretary panel is visible.
	/// </summary>
	public void secretaryMissionListNotificationShow(int secretalyMissionStep)
	{
		if ((bool)simpleNotificationScript)
		{
			simpleNotificationScript.Hide();
		}
		if ((bool)secretaryMissionNotificationScript)
		{
			secretaryMissionNotificationScript.Show(secretalyMissionStep);
		}
	}

	/// <summary>
	/// Example: with a step below MISSION_LV_MAX the secretary panel opens at that step; at or
	/// above it the mission list opens instead.
	/// </summary>
	public void pushIconButton()
	{
		if ((bool)simpleNotificationScript)
		{
			simpleNotificationScript.Hide();
		}
		if (SecretaryMissionStep < FarmSecretaryManager.MISSION_LV_MAX)
		{
			secretaryMissionListNotificationShow(SecretaryMissionStep);
		}
		else
		{
			missionListNotificationShow();
		}
	}
}
