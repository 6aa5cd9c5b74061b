using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// アセットバンドルからアセットを非同期で読み込む.
/// 読み込みは呼び出し元のコルーチンで進み、読めたアセットをコールバックに渡す.
/// </summary>
/// <typeparam name="T">読み込むアセットの型</typeparam>
public class AssetLoadAsync<T> where T : UnityEngine.Object
{
	/// <summary>
	/// 読み込みの依頼
	/// </summary>
	public class Request
	{
		public AssetBundle assetBundle;		// 読み込み元
		public string assetName;			// アセット名
		public Action<T> callback;			// 読み込み完了時 (読めなければ null が渡る)
	}

	/// <summary>
	/// 読み込みを開始する
	/// </summary>
	/// <param name="i_owner">コルーチンを動かすコンポーネント</param>
	/// <param name="i_request">依頼</param>
	public void Load(MonoBehaviour i_owner, Request i_request)
	{
		i_owner.StartCoroutine(this.LoadProcess(i_request));
	}

	private IEnumerator LoadProcess(Request i_request)
	{
		AssetBundleRequest bundleRequest = i_request.assetBundle.LoadAssetAsync(i_request.assetName);
		yield return bundleRequest;

		if (i_request.callback != null)
		{
			i_request.callback(bundleRequest.asset as T);
		}
	}
}
