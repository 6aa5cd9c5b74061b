/*
 * Supplies the shared setup for stallion enhancement scenes. Awake sets tablet support and
 * registers Anchor(Up), and Update closes the scene on the Android back button. OnDestroy clears
 * the anchor and unloads the sticker textures. EnhanceShareData holds the state the scene's layers
 * pass to one another, with a new instance created for each scene object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 種牡馬強化の基底クラス
/// </summary>
public class SceneStallionEnhanceBase : MultiSwitchingLayerSceneBase
{
	public class EnhanceMaterialData
	{
		public UIAtlas baseAtlas = null;
		public List<FrameEnhanceMaterial.MaterialInformation> informationList = null;
	}

	public class EnhanceLayerShareData
	{
		/// <summary>
		/// セレクトレイヤーで刷新を指示するためのフラグ
		/// </summary>
		public bool selectLayerRefreshRequestFlag = false;
		public AssetBundleTemporaryContainer enhanceMaterialNameTextureContainer = new AssetBundleTemporaryContainer(256);
		public HorseStatusVisualizer.StatusData enhanceStallionStatus = null;
		public EnhanceMaterialData enhanceMaterialData = new EnhanceMaterialData ();
	}

	private GameObject anchorUpObject;

	private EnhanceLayerShareData enhanceLayerShareData = new EnhanceLayerShareData();
	public EnhanceLayerShareData EnhanceShareData{ get { return this.enhanceLayerShareData; } }

	public GameObject AnchorUp { get { return this.anchorUpObject; } }

	protected override void Awake()
	{
		base.Awake();

		ResolutionSupport.Instance().changeTabletSupport(false, false);

		anchorUpObject = UtilityFunction.findChildGameObject(transform, "Anchor(Up)");
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);
	}

	protected virtual void Update()
	{
		if(UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			OnPushButtonClose();
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		ResolutionSupport.clearAnchorUp (anchorUpObject);
		//ステッカーテクスチャ解放
		this.EnhanceShareData.enhanceMaterialNameTextureContainer.UnloadAssets();
	}

	public override void SceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}
}
