/*
 * Shows the hall of fame facility layer. Awake routes the page button's clicks to
 * OnPushButtoHallOfFamePage, which opens a web view. Start then requests the layer's connection
 * data, and the callback fills the current buff panel, the next-level buff panel and the mission
 * list from it.
 */
using UnityEngine;

/// <summary>
/// Town facility layer.
/// </summary>
public class TownHallOfFameLayer : TownFacilityLayer<HttpConnectionTownContents.ConnectionHallOfFameLayer>
{
	[SerializeField]private UIButtonMessage	halloffamePageButtonMessage = null;
	[SerializeField]
	private TownContentsLayer.BuffInformation buffInformation = new TownContentsLayer.BuffInformation();

	protected override void Awake()
	{
		base.Awake();
		// halloffamePageButtonMessage must be assigned in the inspector, because its gameObject is
		// read here without a null check.
		UtilityNGUI.SetButtonMessageEvent(this.halloffamePageButtonMessage.gameObject, this.gameObject, this.OnPushButtoHallOfFamePage, UIButtonMessage.Trigger.OnClick);
	}
	protected override void Start()
	{
		base.Start();
		this.StartContentsLayerGetConnection(null);
	}
	protected override void OnCallbackContentsLayerGetConnection(HttpConnectionTownContents.ConnectionHallOfFameLayer i_connection)
	{
		var currentBuffData = i_connection.CurrentBuffDescriptData;
		var nextBuffData = i_connection.NextBuffDescriptData;
		// Either buff entry may be null, and a null one leaves its panel as it was. Missions are
		// created from the connection in every case.
		if (currentBuffData != null) {
			this.buffInformation.Apply (currentBuffData.Name, currentBuffData.Description);
		}
		if (nextBuffData != null) {
			this.nextLvLayer.ApplyToBuffInformation (nextBuffData.Name, nextBuffData.Description);
		}
		this.nextLvLayer.CreateMissions(i_connection.MissionList);
	}
	private void OnPushButtoHallOfFamePage()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		webView.Launch("sceneWebView", "殿堂馬", "status/ownerhalloffame", true, true, true);
	}
}
