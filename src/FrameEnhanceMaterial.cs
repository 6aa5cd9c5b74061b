/*
 * Shows one enhancement material as a row made of a base sprite, a name texture and two count
 * labels: how many are owned and how many a step uses. SetMaterial stores the given information,
 * writes both counts into the labels, tints the row by comparing them, applies the base sprite and
 * starts loading the name texture. The labels also serve as the count store, because the private
 * getters, CanUseMaterial and UsedHasUpdate all parse the label text back into numbers. The name
 * texture is hidden when each load starts. A coroutine shows it only if the loaded key still
 * matches the current information, then unloads the bundle unless a shared container supplied it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 強化素材単数のフレーム.
/// </summary>
public class FrameEnhanceMaterial : UIScrollItem
{
	#region SerializeField variable

	/// <summary>
	/// 素材の背景画像.
	/// </summary>
	[SerializeField]
	private UISprite enhanceMaterialBaseSprite = null;

	/// <summary>
	/// 素材の名前テクスチャ.
	/// </summary>
	[SerializeField]
	private UITexture enhanceMaterialNameTexture = null;

	/// <summary>
	/// 持っている素材の数.
	/// </summary>
	[SerializeField]
	private UILabel hasMaterialCountLabel = null;

	/// <summary>
	/// 使用素材の数.
	/// </summary>
	[SerializeField]
	private UILabel useMaterialCountLabel = null;

	#endregion SerializeField variable

	#region define

	/// <summary>
	/// 素材情報.
	/// </summary>
	public class MaterialInformation
	{
		/// <summary>持っている素材数.</summary>
		public int hasCount = 0;

		/// <summary>使用素材数.</summary>
		public int useCount = 0;

		/// <summary>素材ベース画像.</summary>
		public string baseSpriteName = string.Empty;

		/// <summary>テクスチャアセット名.</summary>
		public string nameTextureAssetKey = string.Empty;
	}
	
	#endregion define
	
	/// <summary>
	/// 素材情報.
	/// </summary>
	private MaterialInformation materialInformation = new MaterialInformation();

	/// <summary>
	/// 「持っている素材数」ラベルの初期カラー.
	/// </summary>
	private Color hasMaterialCountLabelDefaultColor = Color.white;

	/// <summary>
	/// 持っている素材の数.
	/// </summary>
	public int MaterialHasCount
	{
		// Writes the count as label text. With no label assigned the value is dropped, since the
		// label is the only place it is kept.
		set
		{
			if (hasMaterialCountLabel == null)
				return;

			hasMaterialCountLabel.text = value.ToString();
		}

		private get
		{
			int hasCount = 0;
			// Reads the number back from the label text. Text that is not an integer, such as an
			// empty label, yields 0.
			if (int.TryParse(hasMaterialCountLabel.text, out hasCount))
				return hasCount;

			return 0;
		}
	}

	/// <summary>
	/// 使用素材の数.
	/// </summary>
	public int MaterialUseCount
	{
		set
		{
			if (useMaterialCountLabel == null)
				return;

			useMaterialCountLabel.text = value.ToString();
		}

		private get
		{
			int useCount = 0;
			if (int.TryParse(useMaterialCountLabel.text, out useCount))
				return useCount;

			return 0;
		}
	}

	/// <summary>
	/// 素材情報.
	/// </summary>
	public MaterialInformation Information {
		get{ return materialInformation; }
	}

	/// <summary>
	/// ベースになるアトラス.
	/// </summary>
	public UIAtlas BaseAtlas
	{
		private get;
		set;
	}

	/// <summary>
	/// 素材名テクスチャシーンコンテナ.
	/// </summary>
	public AssetBundleTemporaryContainer MaterialTextureContainer
	{
		private get;
		set;
	}

	/// <summary>
	/// 起動時一度だけ呼ばれる.
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();

		// Records the label's inspector colour so SetMaterial can restore it after a shortage has
		// tinted the label.
		hasMaterialCountLabelDefaultColor = hasMaterialCountLabel.color;
	}

	/// <summary>
	/// 素材情報を設定する.
	/// </summary>
	/// <param name="i_information">素材情報</param>
	/// <param name="i_baseAtlas">ベースアトラス</param>
	public void SetMaterial(MaterialInformation i_information, UIAtlas i_baseAtlas)
	{
		// The stored reference is what Information returns, and the texture coroutine compares its
		// key against it.
		materialInformation = i_information;
		// Both counts are written before the comparison below, because that comparison reads them
		// back from the labels.
		MaterialUseCount = i_information.useCount;
		MaterialHasCount = i_information.hasCount;
		
		// Example: has 2 and use 3 gives 2 < 3, so the owned count turns red and the sprite and
		// name texture turn grey. Has 3 and use 3 is enough and restores the default colours.
		if (MaterialHasCount < MaterialUseCount)
		{
			hasMaterialCountLabel.color = Color.red;
			enhanceMaterialBaseSprite.color = enhanceMaterialNameTexture.color = Color.gray;
		}
		else
		{
			hasMaterialCountLabel.color = hasMaterialCountLabelDefaultColor;
			enhanceMaterialBaseSprite.color = enhanceMaterialNameTexture.color = Color.white;
		}

		// The atlas is kept in BaseAtlas and then passed to the overload that takes an atlas.
		BaseAtlas = i_baseAtlas;
		SetMaterialBaseSprite(BaseAtlas, i_information.baseSpriteName);
		SetMaterialNameTexture(i_information.nameTextureAssetKey);
	}

	/// <summary>
	/// 素材ベーススプライトを設定する.
	/// </summary>
	/// <param name="i_atlas">アトラス</param>
	/// <param name="i_spriteName">スプライト名</param>
	public void SetMaterialBaseSprite(UIAtlas i_atlas, string i_spriteName)
	{
		UtilityNGUI.ApplySprite(enhanceMaterialBaseSprite, i_spriteName, false, i_atlas);
	}

	/// <summary>
	/// 素材ベーススプライトを設定する.
	/// </summary>
	/// <param name="i_spriteName">スプライト名</param>
	public void SetMaterialBaseSprite(string i_spriteName)
	{
		// Overload for callers that change only the sprite name and pass no atlas.
		UtilityNGUI.ApplySprite(enhanceMaterialBaseSprite, i_spriteName, false);
	}

	/// <summary>
	/// アセットをロードして素材名テクスチャの切り替え設定を行う.
	/// </summary>
	/// <param name="i_textureAssetKey">テクスチャアセットキー</param>
	public void SetMaterialNameTexture(string i_textureAssetKey)
	{
		// Hides the name until the new texture arrives, so the previous material's name is not
		// shown while loading or after a failed load.
		enhanceMaterialNameTexture.gameObject.SetActive(false);

		// The key travels in the callback parameters under "AssetKey" so the completion handler
		// knows which request finished. The handler is looked up by method name on this
		// GameObject.
		var loadedCallback = new AssetBundleManager.LoadedCallback(gameObject, "OnLoadedMaterialNameTextureAsset", new Dictionary<string, object> { { "AssetKey", i_textureAssetKey } });
		// When the key is not found, the failure handler keeps the name texture hidden.
		loadedCallback.errorCallbackOfNotFoundInList = OnLoadFailedMaterialNameTextureAsset;

		// アセットバンドルをロードする(全アセットバンドル初期化で解放するのでAssetLoadWithoutUnloadを使用)
		if(MaterialTextureContainer != null)
			MaterialTextureContainer.Load(i_textureAssetKey, loadedCallback);
		else
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoadWithoutUnload(i_textureAssetKey, loadedCallback);
	}

	/// <summary>
	/// アセットロード完了コールバックをハンドルするハンドラ.
	/// ※AssetBundleManagerにコールバック関数登録されている.
	/// </summary>
	/// <param name="i_parameter">ロードしたアセットバンドル</param>
	private void OnLoadedMaterialNameTextureAsset(Dictionary<string, object> i_parameter)
	{
		// The loaded bundle arrives under "Asset" and the requested key under "AssetKey".
		AssetBundle asset = i_parameter["Asset"] as AssetBundle;

		// テクスチャの読み込み開始&完了と切り替え
		StartCoroutine(SwitchingMaterialTextureProcess(asset, (string)i_parameter["AssetKey"]));
	}

	/// <summary>
	/// 素材名テクスチャの読み込みと切り替え処理.
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="i_asset">アセットバンドル</param>
	/// <param name="i_textureAssetKey">テクスチャアセットキー</param>
	private IEnumerator SwitchingMaterialTextureProcess(AssetBundle i_asset, string i_textureAssetKey)
	{
		// Loads the first asset the bundle lists, asynchronously, so each name bundle is expected
		// to hold the texture as that asset.
		AssetBundleRequest request = i_asset.LoadAssetAsync(i_asset.GetAllAssetNames()[0]);
		
		// Polls once per frame until the request completes.
		while (! request.isDone)
		{
			yield return null;
		}

		// A row given another material while this name loaded keeps the name of that material.
		if (i_textureAssetKey == materialInformation.nameTextureAssetKey)
		{
			enhanceMaterialNameTexture.gameObject.SetActive(true);
			enhanceMaterialNameTexture.mainTexture = request.asset as Texture;
			enhanceMaterialNameTexture.pivot = UITexture.Pivot.Bottom;
		}

		// コンテナを使っていない時は解放
		if (MaterialTextureContainer == null)
		{
			// Unload(false) releases the bundle but keeps the already loaded texture, so the shown
			// name remains. A container-supplied bundle is left to the container.
			i_asset.Unload(false);
		}
	}

	/// <summary>
	/// 素材名テクスチャ読み込み失敗時の処理.
	/// </summary>
	/// <param name="i_message">エラーメッセージ</param>
	/// <param name="i_parameter">エラー情報</param>
	private void OnLoadFailedMaterialNameTextureAsset(string i_message, Dictionary<string, object> i_parameter)
	{
		enhanceMaterialNameTexture.gameObject.SetActive(false);
	}

	/// <summary>
	/// 持っている素材数が使用素材数以上かを確認する.
	/// </summary>
	/// <returns>「持っている素材数」が「使用素材数」以上ならtrue.</returns>
	public bool CanUseMaterial()
	{
		// A row missing either label never counts as usable.
		if (hasMaterialCountLabel == null || 
			useMaterialCountLabel == null)
			return false;

		int hasCount = int.Parse(hasMaterialCountLabel.text);
		int useCount = int.Parse(useMaterialCountLabel.text);
		// Example: has 5 and use 5 gives 0, which is enough. Has 4 and use 5 gives -1, which is
		// not.
		return (hasCount - useCount) >= 0;
	}

	/// <summary>
	/// 持っている素材数ラベルを表記上で更新する.
	/// </summary>
	public void UsedHasUpdate()
	{
		// Subtracts only when enough are held, so the shown count does not go below zero here.
		if( ! CanUseMaterial())
			return;

		// Example: has 7 and use 3 shows 4. Only the label changes; the stored MaterialInformation
		// keeps its old hasCount.
		MaterialHasCount = (int.Parse(hasMaterialCountLabel.text) - int.Parse(useMaterialCountLabel.text));
	}
}
