/*
 * Trophy facility layer. Awake wires the exhibition room button to open a web view. Start requests
 * the trophy layer data. The callback puts the current buff in this layer's BuffInformation, and
 * the next buff and the missions in nextLvLayer.
 */
using UnityEngine;

using TownContentsLayer;

public class TownTrophyLayer : TownFacilityLayer<HttpConnectionTownContents.ConnectionTrophyLayer>
{
	[SerializeField]
	UIButtonMessage			exhibitionRoomButtonMessage;
	[SerializeField]
	BuffInformation	buffInformation = new BuffInformation();

	protected override void Awake()
	{
		base.Awake ();
		UtilityNGUI.SetButtonMessageEvent (exhibitionRoomButtonMessage.gameObject, gameObject, OnPushButtonExhibitionRoom, UIButtonMessage.Trigger.OnClick);
	}

	protected override void Start ()
	{
		base.Start ();

		StartContentsLayerGetConnection ();
	}

	/// <summary>
	/// Either buff data may be null and is then skipped. A null MissionList makes CreateMissions
	/// return without creating frames.
	/// </summary>
	protected override void OnCallbackContentsLayerGetConnection (HttpConnectionTownContents.ConnectionTrophyLayer i_connection)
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

	void OnPushButtonExhibitionRoom()
	{
		SoundManager.playSe (SoundManager.SE.OK);

		// Opens the exhibition room page in the web view after the OK sound.
		webView.Launch ("sceneWebView", "展示室", "status/exhibitionroom2019", 
						true, true, true);
	}
}
