/*
 * Base for layers that sit as children of a scene object carrying SceneBase. Push, pop and peek
 * calls are forwarded to that parent's SceneBase. The first fadeStart creates a full-screen fade
 * plane; a coroutine tints it each frame from fadeRate, and the plane is destroyed with the layer.
 * The finish callback runs once per fade. onFocus and onUnfocus track focus state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// すべてのサブレイヤが継承すべき基底クラス
/// </summary>
public class LayerBase : MonoBehaviour {
	//! フェードタイプ
	public enum E_FADE_TYPE {
		NONE = -1,
		OUT,
		IN,
	};
	
	//! フェード実行ステータス
	public enum E_FADE_START_STATUS {
		OK,
		IS_FADING,
		ALREADY_FADE_END,
	};

	private GameObject			fadePlaneObject;			//!< フェードプレーン管理用オブジェクト
	private GameObject			fadeSprite;					//!< フェードパネル描画オブジェクト
	private Color				fadeColor = Color.black;	//!< フェードパネル描画色
	
	private float				fadingTime;			//!< フェード時間経過
	private float				fadeTime;			//!< フェードにかかる時間
	/// <summary>
	/// fadingTime divided by fadeTime; the coroutine stops once this passes 1.
	/// </summary>
	private float				fadeRate;			//!< 現在のフェード時間値
	
	/// <summary>
	/// NONE is only the starting value. fadeStart compares against the last requested type, so
	/// asking for the same type twice returns ALREADY_FADE_END.
	/// </summary>
	private E_FADE_TYPE			fadeType = E_FADE_TYPE.NONE;	//!< フェードタイプ
	
	private Action				fadeFinishedCallback;		//!< フェード終了時コールバック
	/// <summary>
	/// Set inside fadeCoroutine, which Unity runs up to its first yield during StartCoroutine, so
	/// it is already true when fadeStart returns.
	/// </summary>
	protected bool				isFading;					//!< フェード演出再生中フラグ

	protected SceneBase			dependentScene;				//!< レイヤーから参照できるように親シーンを記録しておく変数
	protected bool				isReadyFocus;


	/// <summary>
	/// 親シーンの取得/設定
	/// </summary>
	public SceneBase DependentScene {
		get {
			return dependentScene;
		}
		set {
			dependentScene = value;
		}
	}
	
	/// <summary>
	/// レイヤーフォーカス
	/// </summary>
	public bool IsReadyFocus{
		get { return isReadyFocus; }
	}

	/// <summary>
	/// Releases the plane that fadeStart creates, if there is one.
	/// </summary>
	protected void OnDestroy()
	{
		// 必ず破棄！
		if(fadePlaneObject != null)
		{
			Destroy(fadePlaneObject);
		}
	}
	
	/// <summary>
	/// レイヤーがフォーカスを得た場合に呼ばれる
	/// </summary>
	public virtual void onFocus() {
		// An override that skips the base call leaves IsReadyFocus unchanged.
		isReadyFocus = true;
	}
	
	/// <summary>
	/// レイヤーがフォーカスを失った場合に呼ばれる
	/// </summary>
	public virtual void onUnfocus() {
		isReadyFocus = false;
	}
	
	/// <summary>
	/// レイヤーの切り替えが終了した時に呼ばれる
	/// </summary>
	public virtual void OnFinishedSwitchLayer() {
	}

	/// <summary>
	/// 現在所持しているシーン中にレイヤーを追加する
	/// </summary>
	/// <param name='layerName'>
	/// プレハブに設定されたレイヤー名
	/// </param>
	/// <param name="immediate">
	/// 即実行フラグ
	/// </param>
	/// <param name="waitTime">
	/// ウェイトする時間
	/// </param>
	public GameObject pushLayer(string layerName, bool immediate = true, float waitTime = 0f) {
		// Returns null when the layer has no parent or the parent has no SceneBase; popLayer and
		// getPeekLayer use the same lookup.
		Transform parentTransform = this.gameObject.transform.parent;
		if(parentTransform) {
			GameObject sceneObject = parentTransform.gameObject;
			if(sceneObject) {
				SceneBase currentScene = sceneObject.GetComponent<SceneBase>();
				if(currentScene) {
					return currentScene.pushLayer(layerName, immediate, waitTime);
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 現在所持しているシーン中の一番後ろのレイヤーを削除する
	/// </summary>
	public void popLayer() {
		Transform parentTransform = this.gameObject.transform.parent;
		if(parentTransform) {
			GameObject sceneObject = parentTransform.gameObject;
			if(sceneObject) {
				SceneBase currentScene = sceneObject.GetComponent<SceneBase>();
				if(currentScene) {
					currentScene.popLayer();
				}
			}
		}
	}

	/// <summary>
	/// 現在のシーンを非表示にする
	/// </summary>
	public void disableScene() {
		Transform parentTransform = this.gameObject.transform.parent;
		if(parentTransform) {
			// Deactivating the parent hides every layer under the scene, this one included.
			parentTransform.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 現在のシーンの、常に視覚で見えるレイヤーを呼び出す
	/// </summary>
	/// <returns>
	/// 見えるレイヤーの GameObject. 無い場合は null
	/// </returns>
	public GameObject getPeekLayer() {
		Transform parentTransform = this.gameObject.transform.parent;
		if(parentTransform) {
			GameObject sceneObject = parentTransform.gameObject;
			if(sceneObject) {
				SceneBase currentScene = sceneObject.GetComponent<SceneBase>();
				if(currentScene) {
					return currentScene.getPeekLayer();
				}
			}
		}
		return null;
	}

	
	/// <summary>
	/// レイヤー　非表示
	/// </summary>
	public void disableLayer() {
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// レイヤーを再び見えるようにする
	/// </summary>
	public void enableLayer() {
		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 所有しているシーンを取得
	/// </summary>
	/// <returns>所有しているシーン</returns>
	public GameObject getScene() {
		// Unlike pushLayer, this does not check for a missing parent.
		return this.gameObject.transform.parent.gameObject;
	}
	
	/// <summary>
	/// フェード演出開始
	/// </summary>
	/// <param name='i_fadeTime'>フェードにかかる時間</param>
	/// <param name='i_fadeType'>フェードタイプ</param>
	/// <param name='i_fadeColor'>フェードパネル描画色</param>
	/// <param name='i_callback'>フェード終了時コールバック</param>
	public E_FADE_START_STATUS fadeStart(Color i_fadeColor, float i_fadeTime, E_FADE_TYPE i_fadeType, Action i_callback = null) {
		return this.fadeStart(i_fadeColor, i_fadeTime, i_fadeType, 0f, i_callback);
	}
	
	/// <summary>
	/// Only the first call creates the plane, so i_depthOffset sets z to -890 plus the offset once
	/// and is ignored by later fades.
	/// </summary>
	public E_FADE_START_STATUS fadeStart(Color i_fadeColor, float i_fadeTime, E_FADE_TYPE i_fadeType, float i_depthOffset, Action i_callback = null) {
		if(isFading){
			return E_FADE_START_STATUS.IS_FADING;
		}
		
		//モード設定
		if(fadeType == i_fadeType){
			return E_FADE_START_STATUS.ALREADY_FADE_END;
		}
		
		if(fadePlaneObject == null) {
			// Loaded from Resources and parented under this layer at unit scale.
			fadePlaneObject = GameObject.Instantiate(Resources.Load("prefabs/Common/CommonFadePlane")) as GameObject;
			fadeSprite = fadePlaneObject.transform.Find("Sprite (CommonDummy)").gameObject;
			fadePlaneObject.transform.parent = this.transform;
			fadePlaneObject.transform.localScale = Vector3.one;
			fadePlaneObject.transform.localPosition = new Vector3(0.0f, 0.0f, -890.0f + i_depthOffset);
		}

		fadeColor = i_fadeColor;
		fadingTime = 0f;
		fadeRate = 0f;
		fadeTime = i_fadeTime;
		fadeFinishedCallback = i_callback;
		fadeType = i_fadeType;
		
		// A zero or negative time jumps straight to full rate and runs the callback before
		// fadeStart returns OK.
		if(fadeTime <= 0){
			updateFadeColor(1f);
			fadingFinished();
		}else{
			StartCoroutine("fadeCoroutine");
		}
		
		return E_FADE_START_STATUS.OK;
	}
	
	/// <summary>
	/// フェード演出処理
	/// </summary>
	private System.Collections.IEnumerator fadeCoroutine() {
		isFading = true;
		
		// The last pass applies a rate above 1, which updateFadeColor clamps. For example, with
		// fadeTime 1 and frames of 0.25 s, the rates applied are 0.25, 0.5, 0.75, 1.0 and 1.25.
		while(fadeRate <= 1f){
			//フェード値の計算
			fadingTime += Time.deltaTime;
			fadeRate = fadingTime / fadeTime;
			
			//追加表示更新
			updateFadeColor(fadeRate);
			
			yield return null;
		}
		fadingFinished();
	}
	
	/// <summary>
	/// フェード値の再計算
	/// </summary>
	/// <param name='i_rate'>フェード値</param>
	private void updateFadeColor(float i_rate) {
		float target = i_rate;
		//フェードインは必要なフェード値の算出にひっくり返す
		if(fadeType == E_FADE_TYPE.IN) {
			// IN maps rate to alpha 1 - rate, so rate 0.25 gives alpha 0.75 and the panel clears
			// over time; OUT uses rate directly, so the panel becomes opaque.
			target = Mathf.Clamp(1f - i_rate, 0f, 1f);
		} else {
			target = Mathf.Clamp(i_rate, 0f, 1f);
		}
		NGUISupport.changeSpriteColor(fadeSprite, new Color(fadeColor.r, fadeColor.g, fadeColor.b, target));
		
		return;
	}
	
	/// <summary>
	/// フェード終了
	/// </summary>
	private void fadingFinished() {
		isFading = false;
		
		//コールバック呼び出し
		if(fadeFinishedCallback != null) {
			Action callback = fadeFinishedCallback;
			// Cleared before the call, so a callback that starts a new fade keeps that fade's
			// callback.
			fadeFinishedCallback = null;
			callback();
		}
	}

	/// <summary>
	/// 子供のボタンを全てenableにするか設定する
	/// </summary>
	/// <param name="i_enable">boolで渡す</param>
	public void EnableAllButtonsIncludeLayer(bool i_enable)
	{

		// 子供のボタンを全て有効/無効にする
		List<UIButton> childButtons = UtilityFunction.findInChildren<UIButton>(gameObject);
		// A null button list returns early, which leaves the message buttons untouched.
		if(null == childButtons) return;
		childButtons.ForEach( x => {
			x.isEnabled = i_enable;
		});
		
		// 子供のメッセージボタンを全て有効/無効にする
		List<UIButtonMessage> childMessageButtons = UtilityFunction.findInChildren<UIButtonMessage>(gameObject);
		if(null == childMessageButtons) return;
		childMessageButtons.ForEach(x => {
			x.enabled = i_enable;
		});
	}
}
