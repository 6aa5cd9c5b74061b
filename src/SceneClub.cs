/*
 * Sets up the club scene by adding five layers in Awake and keeping their object names for
 * switching. Start then asks the server for the club top. The reply's join flag picks either the
 * joined top or the not-joined top as the first layer shown.
 */
using UnityEngine;

/// <summary>
/// クラブ関連シーン.
/// クラブTOP(加入・未加入)、作成、管理、検索のレイヤーを左右に切り替えて見せる.
/// 最初に加入状態を問い合わせ、加入済みなら加入TOP、未加入なら未加入TOPを開く.
/// </summary>
public class SceneClub : MultiSwitchingLayerSceneBase
{
	private GameObject anchorUpObject;

	// 各レイヤーのオブジェクト名 (SwitchLayer に渡す名前)
	public string layerNameClubTopJoin { get; private set; }
	public string layerNameClubTopNotJoin { get; private set; }
	public string layerNameClubCreate { get; private set; }
	public string layerNameClubManage { get; private set; }
	public string layerNameClubSearch { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		ResolutionSupport.Instance().changeTabletSupport(false, false);

		this.anchorUpObject = UtilityFunction.findChildGameObject(transform, "Anchor(Up)");
		ResolutionSupport.entryAnchorUp(this.anchorUpObject, false);

		this.layerNameClubTopJoin    = this.AddLayerName(Define.LAYER_NAME_CLUB_TOP_JOIN);
		this.layerNameClubTopNotJoin = this.AddLayerName(Define.LAYER_NAME_CLUB_TOP_NOT_JOIN);
		this.layerNameClubCreate     = this.AddLayerName(Define.LAYER_NAME_CLUB_CREATE);
		this.layerNameClubManage     = this.AddLayerName(Define.LAYER_NAME_CLUB_MANAGE);
		this.layerNameClubSearch     = this.AddLayerName(Define.LAYER_NAME_CLUB_SEARCH);
	}

	protected override void Start()
	{
		base.Start();

		// 加入状態で最初のレイヤーを決める
		HttpConnectionClubContents.ConnectionClubTop connection = new HttpConnectionClubContents.ConnectionClubTop();
		connection.initSendData<ConnectionBase.SendParameterBase>(null);
		LayerConnection.ConnectionStart(connection, this.OnReceiveClubTop);
	}

	protected virtual void Update()
	{
		if(UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			// On this scene the Android back button always closes the scene, with no layer to step
			// back through first.
			OnPushButtonClose();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp(this.anchorUpObject);
		}
	}

	public override void SceneActivated()
	{
		base.SceneActivated();
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	/// <summary>
	/// クラブTOP受信. 履歴を残さずに加入/未加入のTOPへ.
	/// </summary>
	private void OnReceiveClubTop(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubTop connection = (HttpConnectionClubContents.ConnectionClubTop)i_connection;
		// For example, when clubJoinFlag is true the member lands on the layer stored in
		// layerNameClubTopJoin.
		string layerName = connection.clubJoinFlag ? this.layerNameClubTopJoin : this.layerNameClubTopNotJoin;
		// An empty name means that layer failed to load in Awake. In that case no switch happens
		// and no top layer is shown.
		if (string.IsNullOrEmpty(layerName))
		{
			return;
		}
		this.SwitchLayer(layerName, false, true);
	}

	private string AddLayerName(string i_prefabPath)
	{
		GameObject layerObject = this.AddLayer(i_prefabPath);
		// The object name is kept rather than the prefab path, since the name is what SwitchLayer
		// is given. An empty string stands for a failed add.
		return (layerObject != null) ? layerObject.name : string.Empty;
	}
}
