/*
 * Drives the town screen's menus. The header's help button opens a dialog that downloads and shows
 * explain images. The left side menu wires its tagged items (Home, Mission, StageMission) to this
 * owner's handlers, sets their badge counts and applies mission data. Start initializes both
 * menus, registers the up and bottom anchors, and subscribes RequestToLayerTownConnection to the
 * support character manager's mission-closed event, which raises
 * OnLayerTownConnectionRequestEvent. Items are looked up by tag, so each tag in use needs an entry
 * in itemList, or the lookup returns null and the access that follows throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TownLayerMenu : MonoBehaviour
{
	[Serializable]
	public class HeaderMenu
	{
		[SerializeField]private UIButtonMessage	helpButtonMessage = null;
		private TownLayerMenu	owner = null;

		/// <summary>
		/// Outside code sets this before ShowHelp is called; only this class can read it.
		/// </summary>
		public List<string> ExplainImageUrls{ private get; set; }

		public void Initialize(TownLayerMenu i_owner)
		{
			this.owner = i_owner;
			UtilityNGUI.SetButtonMessageEvent(this.helpButtonMessage.gameObject, this.owner.gameObject, i_owner.OnPushButtonHelp, UIButtonMessage.Trigger.OnClick);
		}
		public void ActivateHelpButton(bool i_activate)
		{
			this.helpButtonMessage.gameObject.SetActivateSafety(i_activate);
		}
		public void ShowHelp(System.Action i_finishedCallback)
		{
			// With no URLs, nothing is shown and i_finishedCallback is not called.
			if(this.ExplainImageUrls == null || this.ExplainImageUrls.Count <= 0)
			{
				return;
			}
			GameObject urlExplainDialogBox = UtilityUIFunction.CreateTextuerDialogBox(this.owner.gameObject, new Vector3(0f, 0f, -920f));
			urlExplainDialogBox.transform.SetPositionY(0f);
			TextureDialogBox textureDialogBox = urlExplainDialogBox.GetComponent<TextureDialogBox>();
			textureDialogBox.EnableSeparaterSprite = true;
			textureDialogBox.ShowsWithDownload
			(
				this.ExplainImageUrls.ToArray(),
				() =>
				{
					// The callback is optional and runs when the dialog reports that it has
					// finished.
					if(i_finishedCallback != null) i_finishedCallback();
				}
			);
		}
	}
	[Serializable]
	public class LeftSideMenu : SideMenuBase<TownLayerMenu>
	{
		public enum ItemTag
		{
			Home,
			Mission,
			StageMission
		}
		[Serializable]
		public class Item : SideMenuBase<TownLayerMenu>.ItemBase
		{
			public ItemTag tag;
		}
		/// <summary>
		/// The order of this list sets the order of the vertical placement done in Initialize.
		/// </summary>
		[SerializeField]private List<Item> itemList = new List<Item>();
		
		public int MissionBadgeCount
		{
			// The value is written to the UIBadge on the item tagged Mission. There is no getter.
			set { this.FindItemByTag(ItemTag.Mission).itemObject.GetComponent<UIBadge>().Apply(value); }
		}
		public int StageMissionBadgeCount
		{
			set { this.FindItemByTag(ItemTag.StageMission).itemObject.GetComponent<UIBadge>().Apply(value); }
		}
		[SerializeField]private FarmSupportCharacterManager	supportCharacterManager = null;
		public FarmSupportCharacterManager SupportCharacterManager
		{
			get { return this.supportCharacterManager; }
		}
		[SerializeField]private StageMissionLauncher	stageMissionLauncher = null;
		public StageMissionLauncher StageMissionLauncher
		{
			get { return this.stageMissionLauncher; }
		}
		public override void Initialize(TownLayerMenu i_owner)
		{
			base.Initialize(i_owner);
			// Each handler is attached before the items are placed vertically.
			this.FindItemByTag(ItemTag.Home).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushButtonHome;
			this.FindItemByTag(ItemTag.Mission).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushButtonMission;
            this.FindItemByTag(ItemTag.StageMission).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushButtonStageMission;
			base.PlacementVertical(this.itemList.Select(x => { return x.itemObject; }).ToList());
		}
		private Item FindItemByTag(ItemTag i_tag)
		{
			// Returns the first item with the tag, or null if none has it, because Item is a
			// class.
			return this.itemList.Find(x => { return x.tag == i_tag; });
		}
		public void ApplyMission(System.Collections.Hashtable missionInfo, LayerTown i_dependencyLayer, int i_secretaryMissionStep)
		{
			// news_count is read as a string. A missing or empty value counts as 0, and a
			// non-numeric one makes int.Parse throw. Example: "3" sets the badge and the support
			// character count to 3.
			string missionCount = missionInfo["news_count"] as string;
			int	 intMissionCount = string.IsNullOrEmpty(missionCount) ? 0 : int.Parse(missionCount);
			this.MissionBadgeCount = intMissionCount;
			// The step is set before the notification objects are created from missionInfo.
			this.SupportCharacterManager.SecretaryMissionStep = i_secretaryMissionStep;
			this.SupportCharacterManager.setCountByAllMissionIcon(intMissionCount);
			this.SupportCharacterManager.createNotificationObject(missionInfo);
		}
		public void ApplyStageMission(JSONObject i_stageMissionInfoJson)
		{
			// Without a launcher or JSON, nothing is applied and the badge keeps its count.
			if (this.stageMissionLauncher == null || i_stageMissionInfoJson == null) return;

			Item item = this.FindItemByTag(ItemTag.StageMission);
			SideMenuItem menuItem = item.itemObject.GetComponent<SideMenuItem>();
			if (menuItem == null) return;

			// Missing keys default to 0, and the signpost is used only when use_signpost is
			// exactly 1.
			int entranceState = JsonUtility.getByJsonToStringWithParseInteger(i_stageMissionInfoJson, "entrance_state", 0);
			bool useSignpost = JsonUtility.getByJsonToStringWithParseInteger(i_stageMissionInfoJson, "use_signpost", 0) == 1;

			this.stageMissionLauncher.ApplyByEntranceState((StageMissionLauncher.EntranceState)entranceState, useSignpost);

			int stageMissionBadgeCount = JsonUtility.getByJsonToStringWithParseInteger(i_stageMissionInfoJson, "news_count", 0);
			this.StageMissionBadgeCount = stageMissionBadgeCount;
		}
	}
	[SerializeField]private GameObject	anchorUpObject		= null;
	[SerializeField]private GameObject	anchorBottomObject	= null;
	[SerializeField]private TownPartnerObject	partnerObject		= null;
	[SerializeField]private HeaderMenu		 headerMenu = new HeaderMenu();
	[SerializeField]private LeftSideMenu	 leftSideMenu = new LeftSideMenu();

	private void OnPushButtonHelp()
	{
		// Help opened from the button passes no finished callback.
		Header.ShowHelp(null);
	}
	
	/// <summary>
	/// Layer切り替え要求イベント
	/// </summary>
	public event Action OnLayerTownConnectionRequestEvent;
	
	public HeaderMenu Header
	{
		get { return this.headerMenu; }
	}
	public LeftSideMenu LeftSide
	{
		get { return this.leftSideMenu; }
	}
	private void Start()
	{
		this.headerMenu.Initialize(this);
		this.leftSideMenu.Initialize(this);

		ResolutionSupport.entryAnchorUp(this.anchorUpObject, false);
		ResolutionSupport.entryAnchorBottom(this.anchorBottomObject, false);

		this.LeftSide.SupportCharacterManager.OnMissionClosedEventWithAnyReceivedMissinReward += RequestToLayerTownConnection;
	}
	private void OnDestroy()
	{
		// Removes the anchors that Start registered.
		ResolutionSupport.clearAnchorUp(this.anchorUpObject);
		ResolutionSupport.clearAnchorBottom(this.anchorBottomObject);
	}
	public void ApplyToPartnerWithSubscriptionLayout(TownPartnerObject.Parameter i_parameter)
	{
		this.partnerObject.ApplyToSubscriptionLayout(i_parameter);
	}
	public void ApplyToPartnerWithUnsubscriptionLayout(TownPartnerObject.Parameter i_parameter)
	{
		this.partnerObject.ApplyToUnsubscriptionLayout(i_parameter);
	}
	public void RequestToLayerTownConnection()
	{
		// With no subscriber, the request is dropped.
		if(this.OnLayerTownConnectionRequestEvent == null)
		{
			return;
		}
		this.OnLayerTownConnectionRequestEvent();
	}
	public void OnPushButtonHome(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);
	}
	private void OnPushButtonMission(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		// Opens the mission view through the support character manager after playing the OK sound.
		this.LeftSide.SupportCharacterManager.pushIconButton();
	}
	private void OnPushButtonStageMission(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		// Starts the stage mission through the launcher, which ApplyStageMission skips when it is
		// not assigned.
		this.LeftSide.StageMissionLauncher.Launch();
	}
}
