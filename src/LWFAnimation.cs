/*
 * Wraps an LWF player object. Create builds a child object on the GUILower layer, normalises the
 * data path and sets autoplay. Start registers a load callback that applies autoplay, loads the
 * data unless the path is still only the root folder, then shifts the view by (-320, -480). Play,
 * RestartPlay and DelayPlay resume updates, and Update raises the end event once the root movie
 * reaches its last frame. The texture helpers find a material in the shared LWF texture cache,
 * under a key built from the data name and path, to swap its texture or apply a mask shader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LWFAnimation : LWFObject {
	
	// [NGUIとLWF用でRoot階層の指定が異なるため、定数定義]
	private const string RESOURCES_ROOTPATH_LFW = "LWFAnimations/";
	
	[SerializeField]
	private bool autoPlay;
	
	[SerializeField]
	private string lwfDataPath = "LWFAnimations/";
	private Action onArrivedTotalFramesEventHandler;
	
	
	// [LWFファイルへのパスを登録 外部参照用]
	public string LwfDataPath {
		set {
			// [外部からLWF用のリソースRoot指定が加わった場合は無視する]
			if(!value.Contains(RESOURCES_ROOTPATH_LFW)) {
				lwfDataPath = RESOURCES_ROOTPATH_LFW + value;
			}
			else {
				lwfDataPath = value;
			}
		}
	}
	
	// [自動的に再生するかどうか]
	public bool AutoPlay {
		set { autoPlay = value; }
	}
	
	// 一時停止状態かどうか
	public bool Pause {
		get {
			// Returns true while updates are stopped.
			return !callUpdate;
		}
		set {
			// callUpdate is the update switch inherited from LWFObject; Pause, Play and
			// RestartPlay all drive it.
			callUpdate = !value;
		}
	}
	
	// 再生終了イベントハンドラ
	public event Action OnArrivedTotalFramesEvent {
		add { onArrivedTotalFramesEventHandler += value; }
		remove { onArrivedTotalFramesEventHandler -= value; }
	}

	
	/* [LWFAnimationクラスのインスタンスを生成]
	 * i_lwfDataPath : LWFデータのパス
	 * i_parent      : 親オブジェクト
	 * i_autoPlay    : 自動再生するかどうか
	 */
	public static LWFAnimation Create(string i_lwfDataPath, GameObject i_parent, bool i_autoPlay = false) {
		return Create(i_lwfDataPath, i_parent, i_autoPlay, Vector3.zero);
	}
	
	/* [LWFAnimationクラスのインスタンスを生成]
	 * i_lwfDataPath : LWFデータのパス
	 * i_parent      : 親オブジェクト
	 * i_autoPlay    : 自動再生するかどうか
	 * i_offset      : 座標のオフセット
	 */
	public static LWFAnimation Create(string i_lwfDataPath, GameObject i_parent, bool i_autoPlay, Vector3 i_offset) {
		GameObject AnimObject = new GameObject("LWF_" + Path.GetFileNameWithoutExtension(i_lwfDataPath));
		LWFAnimation AnimComponent = AnimObject.AddComponent<LWFAnimation>();
		AnimComponent.LwfDataPath = i_lwfDataPath;
		AnimComponent.autoPlay = i_autoPlay;
		AnimObject.layer = LayerMask.NameToLayer("GUILower");
		AnimObject.transform.SetParent(i_parent.transform);
        AnimObject.transform.localScale = Vector3.one;
        // Scale and position are set after SetParent, so both are relative to the new parent.
        AnimObject.transform.localPosition = i_offset;
		return AnimComponent;
	}
	
	void Start () {
		
		// [読み込みコールバック(autoPlayの設定のみ)]
		AddLoadCallback((x) => {
			SetAutoUpdate(autoPlay);
		});
		
		// [LWF読み込み用のパス変更時には初期値なので読み込み処理を行わない]
		if(lwfDataPath.CompareTo(RESOURCES_ROOTPATH_LFW) != 0) {
			
			// LWF読み込み処理
			bool isSuccess = this.Load(
				lwfDataPath,
				null,
				string.Empty,
				0.0f,
				1.0f,
				0,
				null,
				null,
				true,
				false,
				null,
				null,
				null,
				null,
				null,
				null,
				"LWF"
			);
			// On a failed load the method returns before Move, so the view offset is not applied.
			if(isSuccess == false) { Debug.Log("LWFAnimation LWF Load Error. Path : " + lwfDataPath); return; }
		}
		
		// 表示位置を調整する
		float BaseX = -320;
		float BaseY = -480;
		Move(BaseX, BaseY);
	}
	
	public override void Update() {
		base.Update();
		
		// 再生終了判定
		if(onArrivedTotalFramesEventHandler != null) {
			// This fires on every Update while the movie sits at or past its last frame, not just
			// once.
			if(IsArrivedToEndFrame()) {
				onArrivedTotalFramesEventHandler();
			}
		}
	}
	
	/** [再生処理]
	 * 
	 */
	public void Play() {
		this.gameObject.SetActive(true);
		// Reactivates the object and turns updates back on, without rewinding.
		callUpdate = true;
	}
	
	public void RestartPlay() {
        // Does nothing until data is loaded. Otherwise it restarts the root movie and clears
        // progress before resuming through Play.
        if (lwf == null) return;
		// [頭出しして再生]
		lwf.rootMovie.Play();
		
		lwf.progress = 0.0f;
		
		Play();
	}
	
	/** [遅延再生処理]
	 * 
	 */
	public void DelayPlay(float i_delayTime = 0f) {
		StartCoroutine( DelayPlayProcess(i_delayTime) );
	}
	
	private IEnumerator DelayPlayProcess(float i_delayTime) {
		// WaitForSeconds uses scaled time, so with a time scale of zero playback never starts.
		yield return new WaitForSeconds(i_delayTime);
		Play();
	}
	
	// [再生が終了したか確認するメソッド]
	public bool IsArrivedToEndFrame() {
		if(lwf == null) return false;
		
		var Movie = lwf.rootMovie;
		
		// Example: with totalFrames 30, this is true from currentFrame 30 on.
		return Movie.currentFrame >= Movie.totalFrames;
	}
	
	// LWFアニメーション内のテクスチャを変更するメソッド
	// i_newTexture      : 変更するテクスチャ
	// i_targetTextureName : ターゲットとなるテクスチャの名前
	public void ChangeTexture(Texture2D i_newTexture, string i_targetTextureName) {
		var Context = FindTextureCacheContext(i_targetTextureName);
        if (Context == null) {
            return;
        }
		Material renderMat = Context.material;
		renderMat.mainTexture = i_newTexture;
	}
	
	public void Mask(Texture i_maskTexture, string i_targetTextureName) {
		
		var Context = this.FindTextureCacheContext(i_targetTextureName);
        if (Context == null) return;	// コンテクストが見つからなければ終了する
		
		Context.material.shader = Shader.Find("Custom/TextureAlphaMask");	// シェーダー取得
		Context.material.SetTexture("_MaskTex", i_maskTexture);
		
	}
	
	private LWF.UnityRenderer.TextureContext FindTextureCacheContext(string i_textureName) {
		var Cache = LWF.UnityRenderer.ResourceCache.SharedInstance();
		
		// LWF側のデータ生成時の挙動に合わせて、キャッシュ名を生成
		var LwfCacheName = lwf.data.name + "/" + System.IO.Path.GetDirectoryName(lwfDataPath) + "/" + i_textureName;
		
		// キャッシュlistからテクスチャキャッシュを取得
		var TextureCache = Cache.textureCache;
		// A missing cache or key gives null, which makes ChangeTexture and Mask return without
		// change.
		if(TextureCache == null || !TextureCache.ContainsKey(LwfCacheName)) return null;
		
		var Context = TextureCache[LwfCacheName];
		
		return Context.Entity();
	}
}
