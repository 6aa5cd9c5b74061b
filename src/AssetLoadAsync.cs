using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// アセットバンドルからアセットを非同期で読み込んで、読み込めたらコールバックに渡す
/// </summary>
public class AssetLoadAsync<T> where T : UnityEngine.Object
{
	public class Request
	{
		public AssetBundle assetBundle;
		public string assetName;
		/// <summary>読み込んだアセット（型が違えばnull）を受け取る</summary>
		public Action<T> callback;
	}

	/// <summary>読み込みは i_owner のコルーチンで進むので、i_owner が消えると止まる</summary>
	public void Load(MonoBehaviour i_owner, Request i_request)
	{
		i_owner.StartCoroutine(this.LoadProcess(i_request));
	}

	private IEnumerator LoadProcess(Request i_request)
	{
		AssetBundleRequest request = i_request.assetBundle.LoadAssetAsync(i_request.assetName);
		yield return request;
		if (i_request.callback != null)
		{
			i_request.callback(request.asset as T);
		}
	}
}
