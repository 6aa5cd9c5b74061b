/*
 * Shows the video-ad gacha top layer and keeps it filled from the server. Each request waits for
 * the asset bundle list update and then sends the IDFA. The response initializes the layer on
 * start and refreshes it whenever the scene is reactivated. Interruption unloads the layer's
 * temporary assets. The close button pops the scene, and RebranchScene pops it only when it is on
 * top before branching again.
 */
using UnityEngine;

internal class SceneVideoAdGachaTop : SceneBase
{
	/// <summary>
	/// Must be assigned in the inspector, since Awake registers it without searching for it.
	/// </summary>
	[SerializeField]
	private GameObject anchorUpObject;

	private LayerVideoAdGachaTop mainLayer;
	
	private void Awake()
	{
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);
		
		UtilityNGUI.SetButtonMessageEvent(closeButtonObject, gameObject, OnPushButtonClose, UIButtonMessage.Trigger.OnClick);
		
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}
	
	private void Start ()
	{
		GameObject go = pushLayer ("layerVideoAdGacha/layerVideoAdGachaTop");
		mainLayer = go.GetComponent<LayerVideoAdGachaTop>();

		StartConnection(( i_connection ) => {
			var connection = (HttpConnectionVideoAdGachaGetInfo)i_connection;
			
			mainLayer.Initialize(connection.GetData, 0);
		});
	}
		
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp( anchorUpObject );
		}
	}
	
	/// <summary>
	/// 再度このシーンがアクティブになった際の処理
	/// </summary>
	public override void SceneActivated()
	{
		RequestRefresh();
	}

	public override void SceneInterrupted()
	{
		mainLayer.UnloadTemporaryAssets();
	}

	public void RequestRefresh()
	{
		StartConnection(( i_connection ) => {
			var connection = (HttpConnectionVideoAdGachaGetInfo)i_connection;
			mainLayer.Refresh(connection.GetData);
		});                                       
	}
		
	public void RebranchScene()
	{
		// Popping only when this scene is on top keeps a different scene from being removed.
		if(SceneManager.Instance.peek() == gameObject)
		{
			SceneManager.Instance.pop(false);
		}
		VideoAdGachaBrancher.Branch();
	}
	
	void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE);
		//ガシャトップを閉じる
		SceneManager.Instance.changeScenePopWithEnable(true, true, true);
	}
	
	private void StartConnection(HttpConnection.CallBack i_callback)
	{
		AssetBundleListUpdater.Instance.Request (() => {
			var connection = new HttpConnectionVideoAdGachaGetInfo();
			connection.initSendData(NeighUtilityPlugin.getIDFA(), null);
			LayerConnection.ConnectionStart( connection, i_callback );
		});
		
	}
}
