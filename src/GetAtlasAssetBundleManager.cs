/*
 * Preloads a list of asset bundles that each hold an atlas prefab, and signals once every one has
 * loaded. Names are registered with addAnalysisData, then ConnectionStart puts a null placeholder
 * for each into dataArray and requests it from the AssetBundleManager singleton, naming
 * loadCallBack on this gameObject as the reply. loadCallBack instantiates the prefab, stores its
 * UIAtlas under the bundle name, and keeps the instance so OnDestroy can destroy it. Update polls
 * until no placeholder is null, then runs the callback once and sets the finish flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ゲーム開始時にプリロードすべき画像用
/// ゲーム開始中は、これ以外のものは変更不可とする。
/// </summary>
public class GetAtlasAssetBundleManager : MonoBehaviour {

	public delegate void CallBack();
	
	private CallBack _callBack;
	
	/// <summary>
	/// Keyed by bundle name; a null value means that bundle has not finished loading.
	/// </summary>
	private Dictionary<string, UIAtlas> dataArray;
	
	private bool isFinishFlg = false;
	private bool isInitFinishFlg = false;
	
	private ArrayList objectArray;
	
	/// <summary>
	/// 解析情報配列
	/// </summary>
	private ArrayList assetBundleDataNameArray;
	
	// Use this for initialization
	void Awake () {
		dataArray = new Dictionary<string, UIAtlas>();
		// The list is kept if addAnalysisData already created it, so names added before Awake are
		// not lost.
		if(assetBundleDataNameArray == null){
			assetBundleDataNameArray = new ArrayList();
		}
		
		
		objectArray = new ArrayList();
	}
	
	void OnDestroy () {
		foreach(GameObject i_obj in objectArray){
			DestroyObject(i_obj);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if(!isInitFinishFlg){
			return;
		}
		if(isFinishFlg){
			return;
		}
		
		// Any null entry means a load is pending; the early return retries next frame. With no
		// names registered, the callback fires on the first Update after ConnectionStart.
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
			// Dictionary.Add throws on a duplicate key, so calling ConnectionStart twice with the
			// same names fails here.
			dataArray.Add ((string)i_data, null);
			OneAssetConnectionStart ((string)i_data);
		}
		
		// Set only after every request has been issued, so Update cannot mistake a half-built
		// dictionary for a finished one.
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
		
		// The bundle name travels in the callback parameters so loadCallBack knows which entry to
		// fill.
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
		
		GameObject obj = Instantiate(asset.LoadAsset(UtilityFunction.FindAssetName (asset, ".prefab", false))) as GameObject;
		if(obj == null){
			Debug.Log ("NULL assetBundleName = " + UtilityFunction.FindAssetName (asset, ".prefab", false));
		}
		
		// If the prefab has no UIAtlas, GetComponent returns null, the entry stays null, and
		// Update never reports completion.
		dataArray[assetBundleName] = obj.GetComponent<UIAtlas>();
		objectArray.Add (obj);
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
			// ArrayList.Contains compares with Equals, so string values are compared and the same
			// name is queued only once.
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
	public UIAtlas getData(string str){
		
		// The indexer throws KeyNotFoundException for a name that was never registered, and
		// returns null while that bundle is still loading.
		UIAtlas val = dataArray[str];
		return val;
	}
}
