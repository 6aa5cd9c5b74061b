/*
 * Preloads a list of asset bundles that each hold a texture, and signals when all have arrived. It
 * follows the same register, request and poll sequence as the atlas preloader, but loadCallBack
 * loads the asset named exactly like its bundle and stores it as a Texture. No instances are
 * created, so OnDestroy has nothing to release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム開始時にプリロードすべき画像用
/// ゲーム開始中は、これ以外のものは変更不可とする。
/// </summary>
public class GetTextureAssetBundleManager : MonoBehaviour {

	public delegate void CallBack();
	private CallBack _callBack;
	/// <summary>
	/// Keyed by bundle name; null marks a texture still loading.
	/// </summary>
	private Dictionary<string, Texture> dataArray;
	private bool isFinishFlg = false;
	
	
	
	private bool isInitFinishFlg = false;
	
	private ArrayList assetBundleDataNameArray;
	
	
	// Use this for initialization
	void Awake () {
		dataArray = new Dictionary<string, Texture>();
		if(assetBundleDataNameArray == null){
			assetBundleDataNameArray = new ArrayList();
		}
	}
	
	void OnDestroy () {
	}
	
	
	// Update is called once per frame
	void Update () {
		if(!isInitFinishFlg){
			return;
		}
		if(isFinishFlg){
			return;
		}
		
		// Waits while any entry is still null; with an empty list, completion is reported on the
		// first Update after ConnectionStart.
		foreach(var i_data in dataArray){
			if(i_data.Value == null){
				return;
			}
		} 
		
		callBackExec();
		isFinishFlg = true;
	}
	
	/// <summary>
	/// とりあえず、使いそうなデータを全件投げつけておく
	/// </summary>
	public void ConnectionStart(CallBack cb = null) {
		if(cb != null){
			setCallBack(cb);
		}
		
		foreach(var i_data in assetBundleDataNameArray){
			// Dictionary.Add throws if the same name is already present.
			dataArray.Add ((string)i_data, null);
			OneAssetConnectionStart ((string)i_data);
		}
		
		isInitFinishFlg = true;
	}
	
	
	/// <summary>
	/// とりあえず、使いそうなデータを全件投げつけておく
	/// </summary>
	private void OneAssetConnectionStart(string assetBundleName) {
		
		
		AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(
			gameObject,
			"loadCallBack"
		);
		
		callback.Parameter.Add("assetBundleName", assetBundleName );
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(assetBundleName, callback);
	}
	
	/// <summary>
	/// ロード完了時の処理
	/// </summary>
	/// <param name="i_parameter">ハッシュ。BOの中身</param>
	private void loadCallBack(Dictionary<string, object> i_parameter) {
		string 			assetBundleName = (string)i_parameter["assetBundleName"];
        AssetBundle asset = (AssetBundle)i_parameter["Asset"];
		
		// If the bundle has no asset of that name, or it is not a Texture, `as` yields null, so
		// the entry stays pending and the callback never fires.
		Texture data = asset.LoadAsset (assetBundleName) as Texture;
		
		dataArray[assetBundleName] = data;
	}
	
	
	
	public CallBack getCallBack(){
		return _callBack;
	}
	
	public void setCallBack(CallBack callBack){
		_callBack = callBack;
	}
	
	public void callBackExec(){
		if(_callBack == null){
			return;
		}
		_callBack();
	}
	
	/// <summary>
	/// 解析情報入れ
	/// </summary>
	public void addAnalysisData(string str){
		if(assetBundleDataNameArray == null){
			assetBundleDataNameArray = new ArrayList();
		}
		
		//重複情報ははじく
		if( !assetBundleDataNameArray.Contains(str) ){
			assetBundleDataNameArray.Add(str);
		}
	}
	
	
	
	/// <summary>
	/// 終了出したかどうか
	/// </summary>
	/// <returns><c>true</c>, if finish flg was gotten, <c>false</c> otherwise.</returns>
	public bool getIsFinishFlg(){
		return isFinishFlg;
	}
	
	/// <summary>
	/// データ取得
	/// </summary>
	public Texture getData(string str){
		
		// The indexer throws for an unregistered name and returns null while that texture is still
		// loading.
		Texture val = dataArray[str];
		return val;
	}
	
	
}
