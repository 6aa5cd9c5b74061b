/*
 * Lists stallions for enhancement in a paged scroll view, fetching each page through an HTTP
 * connection class chosen by name. Start builds a pool of stallion frames and wires the sort,
 * gacha link and pager buttons. Once the asset bundle list update answers, it requests page 1.
 * OnDestroy unhooks the same handlers and destroys the loaded material atlas object. Subclasses
 * override the connection and response virtuals. A selected frame copies its status and material
 * data into the scene's EnhanceShareData, and onFocus reloads the current page when another layer
 * has set selectLayerRefreshRequestFlag.
 */
using System.Collections.Generic;
using UnityEngine;

public class layerEnhanceStallionSelect : ScrollViewLayer
{
	#region 定数
	const string FEAME_PREFAB_DIRECTORY = "prefabs/Layout/Enhance/";
	const float TOP_DISTANCE = 240f;
	const int DEFAULT_FRAME_INSTANCE_COUNT = 10;
	/// <summary>
	/// (1 &lt;&lt; 1) is 2, the second bit.
	/// </summary>
	const uint RECEIVED_ASSETBUNDLELIST = (1 << 1);
	#endregion

	#region 変数
	[SerializeField]
	protected FrameButton sortButtonFrame;

	[SerializeField]
	protected FrameButton gachaLinkButtonFrame;

	[SerializeField]
	protected UIPager pager;

	[System.Serializable]
	public class FrameInformation
	{
		public string framePrefabName = "FrameEnhanceStallionBase";

		/// <summary>
		/// Defaults to 10 frames per pool.
		/// </summary>
		public int instanceCount = DEFAULT_FRAME_INSTANCE_COUNT;

		public string FramePrefabPath
		{
			get { return (FEAME_PREFAB_DIRECTORY + framePrefabName); }
		}
	}

	[SerializeField]
	protected FrameInformation frameInfomation = new FrameInformation();

	/// <summary>
	/// CreateConnectionWithStart builds the request from this name. If no
	/// HttpConnectionEnhanceSelect results, no request is sent.
	/// </summary>
	[SerializeField]
	string httpConnectionClassName = "HttpConnectionScriptBase";

	/// <summary>
	/// Set by ReconnectionStart. When true, the request goes to page 1 instead of the pager's
	/// current page.
	/// </summary>
	protected bool IsPageReset
	{
		get;
		set;
	}
		
	/// <summary>
	/// Only key and fileName are serialized. The loaded object and the callback are runtime state
	/// set by the loading methods.
	/// </summary>
	[System.Serializable]
	public class MaterialAssetInformation
	{
		/// <summary>
		/// アセットのローカルオブジェクト
		/// </summary>
		[System.NonSerialized, HideInInspector]
		public GameObject assetObject;		

		/// <summary>
		/// ロード終了検知
		/// </summary>
		[System.NonSerialized, HideInInspector]
		public System.Action<UIAtlas> onFinishedLoadCallback;

		/// <summary>
		/// アセットのキー
		/// </summary>
		public string key = string.Empty;

		/// <summary>
		/// アセット内のファイル名
		/// </summary>
		public string fileName = string.Empty;			

		public bool CanLoad()
		{
			// Both key and fileName must differ from string.Empty before LoadMaterialAsset
			// requests the bundle.
			return (key != string.Empty && fileName != string.Empty);
		}
	}

	[SerializeField]
	MaterialAssetInformation materialBaseAssetInformation = new MaterialAssetInformation();

	/// <summary>
	/// 送信パラメーターデータ
	/// </summary>
	protected HttpConnectionEnhanceSelect.SendOptionParameter sendParameter = new HttpConnectionEnhanceSelect.SendOptionParameter();

	protected List<GameObject> stallionFrameObjects = new List<GameObject>();

	/// <summary>
	/// 強化素材アセットロードフラグ
	/// </summary>
	Flag enhanceMaterialAssetLoadingFlag = new Flag();	
	#endregion

	#region イベント
    protected override void Start()
    {
		IsPageReset = false;
        base.Start();

		//フレームの生成
		{
			AddPrefabItems(frameInfomation.FramePrefabPath, frameInfomation.instanceCount, OnAddedFramePrefab);
		}

		//ソートボタンのコールバック登録
		{			
			if (sortButtonFrame != null) {
				sortButtonFrame.OnPushButtonEvent += OnPushSortButton;
			}
		}

		//ガチラのリンクボタンのコールバック登録
		{	
			if (gachaLinkButtonFrame != null) {
				gachaLinkButtonFrame.OnPushButtonEvent += OnPushGachaLinkButton;
			}
		}

		//ページャーのコールバック登録
		{
			if (pager != null) {
				pager.OnPushButtonToFirstEvent += OnPushButtonPagerFirst;
				pager.OnPushButtonToBackEvent += OnPushButtonPagerBack;
				pager.OnPushButtonToNextEvent += OnPushButtonPagerNext;
				pager.OnPushButtonToLastEvent += OnPushButtonPagerLast;

				//フェーズ移行範囲の設定
				uiScrollView.SetScrollFeasibleMargin(pager.ItemSize.y);
			}
		}

		//接続				
		SingletonMonoBehaviour<AssetBundleListUpdater>.Instance.Request(() =>
			{	
				// Page 1 is requested only from inside the AssetBundleListUpdater callback, not
				// directly from Start.
				CreateConnectionWithStart(1);
			});
    }
	protected override void OnDestroy()
	{
		base.OnDestroy();

		//ソートボタンのコールバック解除
		{			
			if (sortButtonFrame != null) {
				sortButtonFrame.OnPushButtonEvent -= OnPushSortButton;
			}
		}

		//ガチラのリンクボタンのコールバック解除
		{			
			if (gachaLinkButtonFrame != null) {
				gachaLinkButtonFrame.OnPushButtonEvent -= OnPushGachaLinkButton;
			}
		}

		//ページャーのコールバック解除
		{
			if (pager != null) {
				pager.OnPushButtonToFirstEvent -= OnPushButtonPagerFirst;
				pager.OnPushButtonToBackEvent -= OnPushButtonPagerBack;
				pager.OnPushButtonToNextEvent -= OnPushButtonPagerNext;
				pager.OnPushButtonToLastEvent -= OnPushButtonPagerLast;
			}
		}

		//アセットの削除
		Destroy(materialBaseAssetInformation.assetObject);
	}

	public override void onFocus()
	{
		base.onFocus();

		SceneStallionEnhanceBase scene = (SceneStallionEnhanceBase)dependentScene;
		// The flag is cleared before reconnecting, so one request from another layer causes one
		// reload. layerDecorationConfirm sets it after a successful awakening.
		if(scene.EnhanceShareData.selectLayerRefreshRequestFlag)
		{
			scene.EnhanceShareData.selectLayerRefreshRequestFlag = false;
			ReconnectionStart();
		}	
	}

	/// <summary>
	/// POSTコネクションを作成して接続開始
	/// </summary>
	/// <param name="i_pageIndex">I_page index.</param>
	private void CreateConnectionWithStart(int i_pageIndex)
	{
		// A null result from CreateInstanceByClassName means no page request is made.
		HttpConnectionEnhanceSelect connection = UtilityFunction.CreateInstanceByClassName<HttpConnectionEnhanceSelect>(httpConnectionClassName);
		if (connection != null) {
			connection.PageIndex = i_pageIndex;
			ConnectionStartGetLayerInformation(connection);
		}
	}
	/// <summary>
	/// With i_pageReset false and a pager present, the current page is reloaded; otherwise page 1
	/// is requested. For example, on page 3, ReconnectionStart() requests page 3 and
	/// ReconnectionStart(true) requests page 1.
	/// </summary>
	public void ReconnectionStart(bool i_pageReset = false)
	{
		int pageIndex = 1;
		IsPageReset = i_pageReset;
		if(pager != null && !IsPageReset)
        {
			pageIndex = pager.CurrentPageIndex;
		}

		//接続		
		CreateConnectionWithStart(pageIndex);
	}

	protected override float CalculateScrollViewTop()
	{
		return 160f;
	}

	/// <summary>
	/// The pressed button may sit deeper in the frame, so the owning FrameEnhanceStallion is found
	/// by searching parents. Its status, base atlas and material list are then copied into
	/// EnhanceShareData.
	/// </summary>
	protected virtual void OnPushFrameSelectButton(GameObject i_target)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		SceneStallionEnhanceBase scene = (dependentScene as SceneStallionEnhanceBase);
		if (scene != null)
		{
			FrameEnhanceStallion frame = UtilityFunction.findInParents<FrameEnhanceStallion>(i_target.transform);
			if(frame != null)
			{
				scene.EnhanceShareData.enhanceStallionStatus = frame.StatusVisualizer.Status;
				scene.EnhanceShareData.enhanceMaterialData.baseAtlas = frame.EnhanceMaterialManager.BaseAtlas;
				scene.EnhanceShareData.enhanceMaterialData.informationList = frame.EnhanceMaterialManager.InformationList;
			}					
		}		
	}

	protected virtual void OnPushFrameDisAllowButton(GameObject i_target)
	{

	}

	protected virtual void OnAddedFramePrefab(GameObject i_target)
    {
        FrameEnhanceStallion frameCtrl = i_target.GetComponent<FrameEnhanceStallion>();
        if (frameCtrl != null)
        {
			frameCtrl.OnPushSelectButtonEvent += OnPushFrameSelectButton;
			frameCtrl.OnPushDisAllowButtonEvent += OnPushFrameDisAllowButton;
		}

		//テクスチャコンテナの設定
		//自身のテクスチャコンテナの取得
		SceneStallionEnhanceBase scene = (SceneStallionEnhanceBase)dependentScene;
		// Every frame shares the scene's material name texture container instead of keeping its
		// own.
		frameCtrl.EnhanceMaterialManager.MaterialTextureContainer = scene.EnhanceShareData.enhanceMaterialNameTextureContainer;

		// Removes the frame's own UIPanel and records the object in stallionFrameObjects for
		// subclasses.
		Destroy(i_target.GetComponent<UIPanel>());
		stallionFrameObjects.Add(i_target);
    }
	protected void LoadMaterialBaseAtlas()
	{
		// The callback is set before either branch, so a fresh load through
		// OnLoadedMaterialAtlasAsset also ends in OnFinishedLoadMaterialBaseAtlas.
		materialBaseAssetInformation.onFinishedLoadCallback = OnFinishedLoadMaterialBaseAtlas;
		GameObject assetObject = materialBaseAssetInformation.assetObject;
		// An already loaded atlas object is reused: the callback runs at once with its UIAtlas and
		// nothing is loaded again.
		if(assetObject == null) {
			LoadMaterialAsset(materialBaseAssetInformation);
		}
		else {
			OnFinishedLoadMaterialBaseAtlas(assetObject.GetComponent<UIAtlas>());
		}
	}

	private void LoadMaterialAsset(MaterialAssetInformation i_information)
	{
		if(i_information == null) {
			return;
		}

		if(i_information.CanLoad()) {            
			// The callback targets this GameObject by the method name OnLoadedMaterialAtlasAsset.
			// It carries the information object under the key AssetInformation, which that handler
			// reads back.
			AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnLoadedMaterialAtlasAsset");
			callback.Parameter.Add("AssetInformation", i_information);
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(i_information.key, callback);
		}
	}

	protected void OnLoadedMaterialAtlasAsset(Dictionary<string, object> i_object)
	{
		AssetBundle asset = (AssetBundle)i_object["Asset"];
		MaterialAssetInformation information = (MaterialAssetInformation)i_object["AssetInformation"];
		// The previous instance is destroyed before the new one replaces it, so the old atlas
		// object is not left behind.
		Destroy(information.assetObject);
		// FindAssetName resolves fileName to an asset name inside the bundle. The instantiated
		// object's UIAtlas is then passed to the stored callback.
		information.assetObject = Instantiate(asset.LoadAsset(UtilityFunction.FindAssetName(asset, information.fileName, true))) as GameObject;
		information.onFinishedLoadCallback(information.assetObject.GetComponent<UIAtlas>());
	}
		
	protected virtual void OnFinishedLoadMaterialBaseAtlas(UIAtlas i_baseAtlas)
	{

	}
	#endregion

	#region 仮想関数
	protected virtual void ConnectionStartGetLayerInformation(HttpConnectionScriptBase i_connection) {}
	protected virtual void OnReceiveGetLayerInformation(HttpConnectionScriptBase i_connection) {}
	protected virtual void OnPushSortButton(GameObject i_target,int i_index) {}
	protected virtual void OnPushGachaLinkButton(GameObject i_target,int i_index) {
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		// Plays the OK sound and moves to sceneGachaTop through changeSceneDisableWithPush.
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaTop", true, true, true);
	}
	/// <summary>
	/// All four pager handlers behave the same way: play the OK sound and request the page index
	/// the pager passes in.
	/// </summary>
	protected virtual void OnPushButtonPagerFirst(int i_nextPageIndex) {
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		//通信開始
		CreateConnectionWithStart(i_nextPageIndex);

	}
	protected virtual void OnPushButtonPagerBack(int i_nextPageIndex) {
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		//通信開始
		CreateConnectionWithStart(i_nextPageIndex);

	} 
	protected virtual void OnPushButtonPagerNext(int i_nextPageIndex) {
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		//通信開始
		CreateConnectionWithStart(i_nextPageIndex);

	} 
	protected virtual void OnPushButtonPagerLast(int i_nextPageIndex) {
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		//通信開始
		CreateConnectionWithStart(i_nextPageIndex);

	} 
	#endregion	
}
