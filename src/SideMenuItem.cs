/*
 * Shows a clickable side menu entry whose image can be swapped for a texture loaded asynchronously
 * from an asset bundle. A click on the object raises OnPushItemEvent with the object itself, and a
 * finished load fills imageTexture and optionally resizes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サイドメニューの項目.
/// 押されたら OnPushItemEvent に自分のオブジェクトを渡す. 画像はアセットバンドルから差し替えられる.
/// </summary>
public class SideMenuItem : MonoBehaviour
{
	[SerializeField]
	protected UITexture imageTexture = null;		// 項目画像.

	/// <summary>
	/// Kept as a field because the load finishes later, and the callback reads it then.
	/// </summary>
	private bool makePixelPerfect = false;

	private event Action<GameObject> onPushItemEvent;
	public event Action<GameObject> OnPushItemEvent
	{
		add { this.onPushItemEvent += value; }
		remove { this.onPushItemEvent -= value; }
	}

	protected virtual void Awake()
	{
		// 自分自身のクリックを受ける.
		UtilityNGUI.SetButtonMessageEvent(this.gameObject, this.gameObject, this.OnPushItem);
	}

	private void OnPushItem(GameObject i_target)
	{
		// With no subscribers the event is null, so this check stops a click from throwing.
		if (this.onPushItemEvent != null)
		{
			this.onPushItemEvent(this.gameObject);
		}
	}

	/// <summary>
	/// アセットバンドルの画像を項目画像にする. 読み込みは非同期.
	/// </summary>
	/// <param name="i_assetBundleKey">画像のアセットバンドルキー.</param>
	/// <param name="i_makePixelPerfect">画像の大きさに合わせるか.</param>
	public void ApplyImageByAssetBundle(string i_assetBundleKey, bool i_makePixelPerfect)
	{
		if (string.IsNullOrEmpty(i_assetBundleKey))
		{
			return;
		}
		this.makePixelPerfect = i_makePixelPerfect;

		// The callback is found by method name on this object, and taking the name from a delegate
		// keeps it in step if the method is renamed.
		var callback = new AssetBundleManager.LoadedCallback(this.gameObject, new Action<Dictionary<string, object>>(this.OnLoadedImageAssetBundle).Method.Name);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(i_assetBundleKey, callback);
	}

	private void OnLoadedImageAssetBundle(Dictionary<string, object> i_parameter)
	{
		// The Dictionary indexer throws if the result has no "Asset" key.
		var bundle = i_parameter["Asset"] as AssetBundle;
		if (bundle == null || this.imageTexture == null)
		{
			return;
		}
		// バンドルの先頭のテクスチャを使う.
		var texture = bundle.LoadAsset(bundle.GetAllAssetNames()[0], typeof(Texture)) as Texture;
		this.imageTexture.mainTexture = texture;
		// The value comes from the latest ApplyImageByAssetBundle call, so two quick calls both
		// use the second call's choice.
		if (this.makePixelPerfect)
		{
			this.imageTexture.MakePixelPerfect();
		}
	}
}
