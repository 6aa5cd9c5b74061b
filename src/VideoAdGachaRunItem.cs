/*
 * Item variant: it shows the result list with names first and loads each item's image
 * asynchronously from asset bundles. Every status gets an ItemVisualizer plus a container holding
 * its bundle key and content id. One load is started per key, carrying the containers with that
 * key. When a bundle arrives, OnLoadedAssetBundleStatusUse tries a prefab atlas first, then a
 * texture, and applies it to each carried visualizer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// VideoAdGachaのボタン実行ビヘイビアのアイテムクラス.
/// </summary>
public class VideoAdGachaRunItem : VideoAdGachaRun
{
	#region VideoAdGachaRunMethod

	/// <summary>
	/// ボタンのインタラクトエベントで呼ばれる
	/// </summary>
	/// <param name="i_target">I target.</param>
	protected override void OnInteractionButton(GameObject i_target)
	{
		base.OnInteractionButton(i_target);
		// ボタン音
		SoundManager.playSe(SoundManager.SE.OK);
	}

	/// <summary>
	/// 利用するアイテムガシャ処理コネクションを生成する
	/// </summary>
	/// <returns>The use cast connection.</returns>
	protected override HttpConnectionVideoAdGachaCast CreateUseCastConnection()
	{
		return new HttpConnectionVideoAdGachaCastItem();
	}

	/// <summary>
	/// ガシャ抽選の結果を受け取ったとき
	/// </summary>
	/// <param name="i_connection">I connection.</param>
	protected override void OnReceiveVideoAdGachCast(HttpConnectionScriptBase i_connection)
	{
		// コネクション取得
		HttpConnectionVideoAdGachaCastItem connection = i_connection as HttpConnectionVideoAdGachaCastItem;
		HttpConnectionVideoAdGachaCastItem.RecievedParameter recievedParameter = connection.Recieved;

		// エラーとステータス
		string errorMessage = string.Empty;
		// On error only a dialog is shown; no dock, sound or image loads follow.
		if(connection.Recieved.IsError(out errorMessage))
		{
			// エラー
			Dialog.start(gameObject, -100f, Dialog.STYLE.OK, errorMessage, string.Empty);
			return;
		}

		// ガシャ実行音
		SoundManager.playSe(SoundManager.SE.PRESENT_OPEN);

		// リストビジュアライザー
		ItemListDock item_list_dock = UtilityUIFunction.CreateItemListDock(ComfirmDialogSetting.Parent, -200f);
		item_list_dock.Title = "抽選結果";

		// リスト更新コールバックを取得
		item_list_dock.OnCloseEvent += onRequestRefresh;

		// ビジュアライザープレハブ
		UnityEngine.Object prefab = Resources.Load("prefabs/Layout/VideoAdGacha/FrameVideoAdGachaItem");

		// 画像非同期登録用のコンテナリスト
		List<ItemImageAssetContainer> containerList = new List<ItemImageAssetContainer>();

		// 抽選結果を一つづつプレハブインスタンスして追加する.
		foreach(HttpConnectionVideoAdGachaCastItem.RecievedParameter.StatusData data in recievedParameter.StatusDataList)
		{
			// Added to the dock before its visualizer is filled.
			var newObj = GameObject.Instantiate(prefab) as GameObject;

			// アイテムオブジェクトでリストを更新し登録する
			item_list_dock.AddItem(newObj);

			// Only the name is applied now; the image arrives later through the bundle callback.
			ItemVisualizer.StatusData status = new ItemVisualizer.StatusData();
			status.Name = data.Name;

			// アイテムオブジェクトのビジュアライザーの取得し処理を行う
			ItemVisualizer visualizer = newObj.GetComponent<ItemVisualizer>();
			visualizer.ApplyStatus(status);

			// 画像ファイル非同期登録用
			ItemImageAssetContainer container = new ItemImageAssetContainer();
			container.AssetBundleKey = data.AssetBundleKey;
			container.ContentId = data.ContentId;
			container.Visualizer = visualizer;
			containerList.Add(container);
		}

		// 画像非同期登録
		{
			// Keys are taken per status without merging. For keys [A, A, B], three loads start,
			// and each A load carries both A containers, so those visualizers get their image
			// applied twice.
			var assetBundleKeyList = (from x in recievedParameter.StatusDataList select x.AssetBundleKey).ToList();
			foreach(var key in assetBundleKeyList)
			{
				// The callback is handed over as a method name together with gameObject; taking it
				// from the delegate keeps the name tied to the real method.
				string loadedCallbackName = new Action<Dictionary<string, object>>(OnLoadedAssetBundleStatusUse).Method.Name;
				var callback = new AssetBundleManager.LoadedCallback(gameObject, loadedCallbackName);
				var containers = (from x in containerList where x.AssetBundleKey == key select x).ToList();
				// The "Containers" key must match what OnLoadedAssetBundleStatusUse reads back.
				callback.Parameter.Add("Containers", containers);
				// A key not found only logs a warning, and the matching visualizers keep no image.
				callback.errorCallbackOfNotFoundInList = (i_errorKey, i_parameter) =>
				{
					UnityEngine.Debug.LogWarningFormat("{0} was not found.", i_errorKey);
				};
				SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(key, callback);
			}
		}
	}

	#endregion

	#region AssetBundleManagerMethod

	/// <summary>
	/// アセットバンドル登録終了
	/// </summary>
	/// <param name="i_parameter"></param>
	private void OnLoadedAssetBundleStatusUse(Dictionary<string, object> i_parameter)
	{
		// Expects the loaded bundle under "Asset" and the list registered with the callback under
		// "Containers".
		var asset = i_parameter["Asset"] as AssetBundle;
		var containers = i_parameter["Containers"] as List<ItemImageAssetContainer>;

		// The atlas wins when found. When neither an atlas nor a texture is found, nothing is
		// applied and no unload runs.
		var atlas = FindAtlasFromAssetBundle(asset);
		if (atlas != null)
		{
			foreach(var container in containers)
			{
				ApplyImageByAtlas(atlas, container);
			}
			// Called once after all containers for this bundle are updated.
			Resources.UnloadUnusedAssets();
			return;
		}

		var texture = FindTextureFromAssetBundle(asset);
		if(texture != null)
		{
			foreach(var container in containers)
			{
				ApplyImageByTexture(texture, container);
			}
			Resources.UnloadUnusedAssets();
			return;
		}
	}

	/// <summary>
	/// アセットバンドルからアトラスを取ってくる
	/// </summary>
	/// <returns>The atlas from asset bundle.</returns>
	/// <param name="i_asset">I asset bundle.</param>
	private UIAtlas FindAtlasFromAssetBundle(AssetBundle i_asset)
	{
		// Returns null when the bundle has no .prefab asset. A prefab without a UIAtlas also
		// yields null, which sends the caller on to the texture path.
		var assetName = UtilityFunction.FindAssetName(i_asset, ".prefab", false);
		if(string.IsNullOrEmpty(assetName))
		{
			return null;
		}
		else
		{
			return i_asset.LoadAsset<GameObject>(assetName).GetComponent<UIAtlas>();
		}
	}

	/// <summary>
	/// アセットバンドルからテクスチャを取ってくる
	/// </summary>
	/// <returns>The texture from asset bundle.</returns>
	/// <param name="i_asset">I asset bundle.</param>
	private Texture FindTextureFromAssetBundle(AssetBundle i_asset)
	{
		// Takes the first asset name, so the bundle must hold at least one asset.
		var names = i_asset.GetAllAssetNames();
		var assetName = names[0];
		return i_asset.LoadAsset<Texture>(assetName);
	}
	#endregion

	/// <summary>
	/// 画像を読み込みスプライトで表示する
	/// </summary>
	/// <param name="i_atlas">I atlas.</param>
	/// <param name="i_container">I container.</param>
	private void ApplyImageByAtlas(UIAtlas i_atlas, ItemImageAssetContainer i_container)
	{
		var atlasList = i_atlas.GetListOfSprites();
		// When no sprite name matches, Find returns null and that null goes to the visualizer.
		var sprite = atlasList.ToArray().ToList().Find(x => {
			// The sprite is matched by its exact name, e.g. content id 12 matches "icon_item_12" only.
			string name = string.Format("icon_item_{0}", i_container.ContentId);
			return x == name;
		});
		i_container.Visualizer.ApplyImage(i_atlas, sprite);
	}

	/// <summary>
	/// 画像を読み込みテクスチャで表示する
	/// </summary>
	/// <param name="i_texture">I texture.</param>
	/// <param name="i_container">I container.</param>
	private void ApplyImageByTexture(Texture i_texture, ItemImageAssetContainer i_container)
	{
		// The texture path passes the shader name "Unlit/Transparent" along with the texture.
		i_container.Visualizer.ApplyImage(i_texture, "Unlit/Transparent");
	}

	/// <summary>
	/// Carries one result entry's load data from the result handler to the bundle callback.
	/// </summary>
	private class ItemImageAssetContainer
	{
		public string AssetBundleKey { get; set; }

		public string ContentId { get; set; }

		public ItemVisualizer Visualizer { get; set; }
	}
}
