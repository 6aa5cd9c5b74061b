/*
 * Runs the mission list pop-up, which holds a scroll view of mission entries, refetches them from
 * the server each time it opens, and reports closes that followed a received reward. Show sends a
 * request. The callback then updates farm or town badges and the all-mission count, toggles the
 * capture banner, rebuilds the entries and only then activates the panel. Each entry is a
 * FarmSupportCharacterMissionNotification that calls back here to send its own request or open a
 * message dialog. Show and Hide raise and lower DataManager's touchGuardCount only when the
 * panel's active state allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FarmSupportCharacterMissionListNotification : MonoBehaviour
{
	private GameObject uiScrollViewObject;

	private UIScrollView uiScrollViewScript;

	private const int USE_MISSION_NOTIFICATION_MAXNUM = 1;

	private GameObject noItemLabelObject;

	private GameObject mainObj;

	private UnityEngine.Object missionNotificationResources;

	/// <summary>
	/// Set when a response carries a reward comment and cleared by OnClose, which fires the close
	/// event once per such response.
	/// </summary>
	private bool anyReceivedMissionReward;

	[SerializeField]
	private GameObject bannerCaptureObject;

	private event Action onClosedEventWithAnyReceivedMissinReward;

	public event Action OnClosedEventWithAnyReceivedMissinReward
	{
		add
		{
			onClosedEventWithAnyReceivedMissinReward = (Action)Delegate.Combine(onClosedEventWithAnyReceivedMissinReward, value);
		}
		remove
		{
			onClosedEventWithAnyReceivedMissinReward = (Action)Delegate.Remove(onClosedEventWithAnyReceivedMissinReward, value);
		}
	}

	private FarmSupportCharacterManager.TARGET_SCENE targetScene { get; set; }

	public FarmSupportCharacterManager.TARGET_SCENE TargetScene
	{
		set
		{
			targetScene = value;
		}
	}

	/// <summary>
	/// Ends by deactivating itself, so the panel stays hidden until
	/// ConnectionSupportCharacterMissionCallBack activates it.
	/// </summary>
	private void Awake()
	{
		mainObj = gameObject.FindChildObject("MainObj");
		float height = 315f;
		uiScrollViewObject = UtilityUIFunction.CreateUIScrollView(mainObj, height, UIDraggablePanel.DragEffect.MomentumAndSpring);
		uiScrollViewScript = uiScrollViewObject.GetComponent<UIScrollView>();
		noItemLabelObject = gameObject.FindChildObject("MainObj/NoItemLabel");
		missionNotificationResources = Resources.Load("prefabs/layers/layerFarm/parts/FarmSupportCharacterParts/MissionNotification");
		gameObject.SetActive(false);
	}

	private void Start()
	{
		// Only world x and y are reset; z keeps its value.
		Vector3 position = mainObj.transform.position;
		position.x = 0f;
		position.y = 0f;
		mainObj.transform.position = position;
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
	}

	public void createMissionList(ArrayList list)
	{
		if (list != null)
		{
			// A null list leaves the scroll view unchanged; the clipping area is reset after every
			// added entry.
			foreach (Hashtable item in list)
			{
				createOneMission(item);
				scrollAreaResett();
			}
		}
	}

	public void createOneMission(Hashtable val)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(missionNotificationResources) as GameObject;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		UIPanel component = gameObject.GetComponent<UIPanel>();
		UnityEngine.Object.DestroyObject(component);
		FarmSupportCharacterMissionNotification component2 = gameObject.GetComponent<FarmSupportCharacterMissionNotification>();
		component2.init(val, this);
		uiScrollViewScript.AddItem(gameObject, true);
		// The no-item label follows the entry just added, so an empty hashtable shows it even
		// after earlier non-empty entries.
		if (0 < val.Count)
		{
			noItemLabelObject.SetActive(false);
		}
		else
		{
			noItemLabelObject.SetActive(true);
		}
	}

	public void scrollAreaResett()
	{
		uiScrollViewScript.SetClippingArea(new Vector2(0f, -222f), new Vector2(490f, 490f));
		uiScrollViewScript.SetClippingBoxColliderArea(new Vector2(0f, 75f), new Vector3(490f, 490f, 0f));
	}

	/// <summary>
	/// Leaves the no-item label visible until createOneMission adds a non-empty entry.
	/// </summary>
	public void allDelete()
	{
		uiScrollViewScript.RemoveAllItems(true, true);
		noItemLabelObject.SetActive(true);
	}

	public void Show()
	{
		// Opening sends type "0" with an empty id; completed entries reuse this request with their
		// own type and id.
		if (!gameObject.activeInHierarchy)
		{
			DataManager.Instance.touchGuardCount++;
			httpConnectionSupportCharacterMissionStart("0", string.Empty);
		}
	}

	public void Hide()
	{
		// Lowers the count only while active, so a second Hide leaves it alone.
		if (gameObject.activeInHierarchy)
		{
			DataManager.Instance.touchGuardCount--;
			gameObject.SetActive(false);
		}
	}

	public void OnClose()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		Hide();
		// The flag is cleared before the event fires, so later closes without a new reward do not
		// fire it.
		if (anyReceivedMissionReward)
		{
			anyReceivedMissionReward = false;
			if (this.onClosedEventWithAnyReceivedMissinReward != null)
			{
				this.onClosedEventWithAnyReceivedMissinReward();
			}
		}
	}

	public void OnAllMissionButton()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		Hide();
		DataManager.Instance.webView.titlName = "ミッション";
		DataManager.Instance.webView.apps = "web";
		DataManager.Instance.webView.page = "mission/index?is_farm=1";
		DataManager.Instance.webView.buttonClose = true;
		DataManager.Instance.webView.buttonBack = true;
		SceneManager.Instance.disable(false);
		SceneManager.Instance.push("sceneWebView", false);
	}

	public void httpConnectionSupportCharacterMissionStart(string type, string id)
	{
		HttpConnectionSupportCharacterMission httpConnectionSupportCharacterMission = new HttpConnectionSupportCharacterMission();
		httpConnectionSupportCharacterMission.initSendData(type, id);
		HttpConnection.CallBack call_function = ConnectionSupportCharacterMissionCallBack;
		LayerConnection.ConnectionStart(httpConnectionSupportCharacterMission, call_function);
	}

	/// <summary>
	/// Badges change only when missionNum is positive; FARM expects a LayerFarmMenu parent, while
	/// TOWN skips a missing TownLayerMenu.
	/// </summary>
	public void ConnectionSupportCharacterMissionCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionSupportCharacterMission httpConnectionSupportCharacterMission = (HttpConnectionSupportCharacterMission)script;
		if (0 < httpConnectionSupportCharacterMission.missionNum)
		{
			if (targetScene == FarmSupportCharacterManager.TARGET_SCENE.FARM)
			{
				LayerFarmMenu componentInParent = GetComponentInParent<LayerFarmMenu>();
				componentInParent.addCountByPresentIcon(httpConnectionSupportCharacterMission.rewardPresentIconCountAddNum);
				componentInParent.setCountBySupportCharacterIcon(httpConnectionSupportCharacterMission.missionNum);
			}
			else if (targetScene == FarmSupportCharacterManager.TARGET_SCENE.TOWN)
			{
				TownLayerMenu componentInParent2 = GetComponentInParent<TownLayerMenu>();
				if ((bool)componentInParent2)
				{
					componentInParent2.LeftSide.MissionBadgeCount = httpConnectionSupportCharacterMission.missionNum;
				}
			}
			setCountByAllMissionIcon(httpConnectionSupportCharacterMission.missionNum);
		}
		if (httpConnectionSupportCharacterMission.captureOpenFlag == 1)
		{
			bannerCaptureObject.SetActive(true);
		}
		else
		{
			bannerCaptureObject.SetActive(false);
		}
		// Every response rebuilds the list and activates the panel, so this both completes Show
		// and refreshes after an entry's request.
		allDelete();
		createMissionList(httpConnectionSupportCharacterMission.nextMissionList);
		gameObject.SetActive(true);
		// A non-empty rewardComment makes the next close fire the event and is shown in a dialog
		// with the trophy sound.
		if (httpConnectionSupportCharacterMission.rewardComment != string.Empty)
		{
			anyReceivedMissionReward = true;
			CreateMessageDialog(httpConnectionSupportCharacterMission.rewardComment);
			SoundManager.playSe(SoundManager.SE.TROPHY_OPEN);
		}
	}

	/// <summary>
	/// Position and scale are set before parenting, and assigning transform.parent keeps the world
	/// transform, so they apply in world space under this panel's parent.
	/// </summary>
	public void CreateMessageDialog(string _message)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmSupportCharacterParts/SupportCharacterMissionDialog")) as GameObject;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -200f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.parent = base.gameObject.transform.parent;
		FarmSupportCharacterMissionDialog component = gameObject.GetComponent<FarmSupportCharacterMissionDialog>();
		component.init(_message);
	}

	public void setCountByAllMissionIcon(int i)
	{
		// Example: 3 shows countSprite and NumLabel reading 3; 0 or a negative value hides both.
		GameObject gameObject = base.transform.Find("MainObj/MissionRoom/Button/NumLabel").gameObject;
		if (0 < i)
		{
			GameObject gameObject2 = base.transform.Find("MainObj/MissionRoom/Button/countSprite").gameObject;
			gameObject2.SetActive(true);
			gameObject.SetActive(true);
			UILabel component = gameObject.GetComponent<UILabel>();
			component.text = i.ToString();
		}
		else
		{
			GameObject gameObject3 = base.transform.Find("MainObj/MissionRoom/Button/countSprite").gameObject;
			gameObject3.SetActive(false);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The list is hidden before the web view scene is launched.
	/// </summary>
	public void OnPushCapture()
	{
		Hide();
		webView.Launch("sceneWebView", "攻略", "farm/jamlandingMission", true, false, false);
	}
}
