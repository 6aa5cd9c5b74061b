/*
 * VS tower facility layer with the same flow as the trophy layer, using the VS tower connection
 * and a stadium web page. Awake wires the room button, and Start requests the data. The callback
 * shows the current buff here, and the next buff and the missions in nextLvLayer.
 */
using UnityEngine;

using TownContentsLayer;

public class TownVSTowerLayer : TownFacilityLayer<HttpConnectionTownContents.ConnectionVSTowerLayer>
{
	[SerializeField]
	UIButtonMessage			vsRaceTownerRoomButtonMessage;
	[SerializeField]
	BuffInformation	buffInformation = new BuffInformation();



	protected override void Awake()
	{
		base.Awake ();
		UtilityNGUI.SetButtonMessageEvent (vsRaceTownerRoomButtonMessage.gameObject, gameObject, OnPushButtonVSRaceTowerRoom, UIButtonMessage.Trigger.OnClick);
	}

	protected override void Start ()
	{
		base.Start ();

		StartContentsLayerGetConnection ();
	}

	/// <summary>
	/// Null buff data is skipped, and CreateMissions ignores a null MissionList.
	/// </summary>
	protected override void OnCallbackContentsLayerGetConnection (HttpConnectionTownContents.ConnectionVSTowerLayer i_connection)
	{
		HttpConnectionTownContents.ConnectionLvUpFacilityLayer.BuffDescriptData	tmp_currentBuffData = i_connection.CurrentBuffDescriptData;
		HttpConnectionTownContents.ConnectionLvUpFacilityLayer.BuffDescriptData tmp_nextBuffData	= i_connection.NextBuffDescriptData;

		if (tmp_currentBuffData != null) {
			buffInformation.Apply (tmp_currentBuffData.Name, tmp_currentBuffData.Description);
		}
		if (tmp_nextBuffData != null) {
			nextLvLayer.ApplyToBuffInformation (tmp_nextBuffData.Name, tmp_nextBuffData.Description);
		}

		nextLvLayer.CreateMissions (i_connection.MissionList);
	}



	void OnPushButtonVSRaceTowerRoom()
	{
		SoundManager.playSe (SoundManager.SE.OK);

		// Opens the VS race stadium page in the web view after the OK sound.
		webView.Launch ("sceneWebView", "VSレーススタジアム", "town/vsTowerRoom", 
		                true, true, true);
	}
}
