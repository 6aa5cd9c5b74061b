using UnityEngine;

/// <summary>
/// The town's main layer: fetches the town state (town/index) and hands it to the menu. The menu's
/// reconnect request and every return to the town scene fetch it again.
/// </summary>
public class LayerTown : LayerBase
{
	[SerializeField]private TownLayerMenu		menu	= null;
	[SerializeField]private TownLayerMapView	mapView	= null;

	private void Start()
	{
		this.menu.OnLayerTownConnectionRequestEvent += this.StartTownConnection;
		// The facilities get their data bank before the town state is first fetched.
		this.mapView.MapObjectManager.LoadAssetDataBankFacility(x => this.StartTownConnection());
	}

	private void OnSceneActivated()
	{
		this.StartTownConnection();
	}

	private void OnSceneDeactivated()
	{
		// Nothing runs while another scene is on top.
	}

	private void StartTownConnection()
	{
		HttpConnectionTown connection = new HttpConnectionTown();
		connection.initSendData();
		LayerConnection.ConnectionStart(connection, this.OnCallbackTownConnection);
	}

	private void OnCallbackTownConnection(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionTown connection = (HttpConnectionTown)i_connection;

		this.menu.Header.ExplainImageUrls = connection.ExplainImageUrls;
		this.menu.Header.ActivateHelpButton(connection.ExplainImageUrls != null && connection.ExplainImageUrls.Count > 0);

		// The secretary mission steps come as the farm's, so the farm's reader picks the main one.
		FarmSecretaryManager secretaryManager = new FarmSecretaryManager();
		secretaryManager.stepArray = connection.SecretaryMissionArray;
		this.menu.LeftSide.ApplyMission(connection.MissionInfo, this, secretaryManager.getStep(FarmSecretaryManager.STEP.MAIN));
		this.menu.LeftSide.ApplyStageMission(connection.StageMissionInfoJson);
	}
}
