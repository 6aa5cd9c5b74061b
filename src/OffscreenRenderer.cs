using UnityEngine;

/// <summary>
/// オフスクリーンレンダリングを提供するコンポーネント
/// </summary>
public class OffscreenRenderer : MonoBehaviour {

  /// <summary>
  /// RenderTextureゲッター
  /// </summary>
  public RenderTexture RenderTexture { get; private set; }

#if UNITY_EDITOR
  [Tooltip("レンダリングカメラ")]
#endif
  [SerializeField]
  protected Camera renderCamera;

#if UNITY_EDITOR
  [Tooltip("RenderTextureをマッピングするオブジェクトの描画コンポーネント")]
#endif
  [SerializeField]
  protected MeshRenderer meshRenderer;

  /// <summary>
  /// レンダーテクスチャの解像度
  /// </summary>
  [SerializeField]
  protected Vector2 textureResolution = new Vector2(128, 128);

  /// <summary>
  /// カメラ性能ハンドラ
  /// </summary>
  private CameraRenderHandler cameraRenderHandler;

  /// <summary>
  /// 初期化
  /// </summary>
  protected virtual void Awake() {

    // レンダーテクスチャの生成
    CreateNewRenderTexture((int)textureResolution.x, (int)textureResolution.y);

    // カメラ性能ハンドラの取得
    cameraRenderHandler = renderCamera.GetComponent<CameraRenderHandler>();
    if (cameraRenderHandler == null) {
      cameraRenderHandler = renderCamera.gameObject.AddComponent<CameraRenderHandler>();
    }

    // コールバックの設定
    cameraRenderHandler.OnPreCullEvent += OnCameraPreCull;
    cameraRenderHandler.OnPreRenderEvent += OnCameraPreRender;
    cameraRenderHandler.OnPostRenderEvent += OnCameraPostRender;
  }

  /// <summary>
  /// レンダリング開始
  /// </summary>
  protected virtual void Start() {

    // カメラターゲットを設定
    renderCamera.targetTexture = RenderTexture;

    // オブジェクトにマッピング
    if(meshRenderer != null) {
      meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      meshRenderer.receiveShadows = false;
      meshRenderer.motionVectors = false;
      meshRenderer.material.mainTexture = RenderTexture;
    }
  }

  /// <summary>
  /// 解放処理
  /// </summary>
  protected virtual void OnDestroy() {

    // レンダーテクスチャを解放
    if (RenderTexture != null) {
      RenderTexture.Release();
    }

    // コールバックを解除
    cameraRenderHandler.OnPreCullEvent -= OnCameraPreCull;
    cameraRenderHandler.OnPreRenderEvent -= OnCameraPreRender;
    cameraRenderHandler.OnPostRenderEvent -= OnCameraPostRender;
  }

  /// <summary>
  /// 新規RenderTexture生成
  /// </summary>
  /// <param name="i_width">横解像度</param>
  /// <param name="i_height">縦解像度</param>
  /// <returns>生成したRenderTexture（プロパティにも保存済み）</returns>
  public RenderTexture CreateNewRenderTexture(int i_width, int i_height) {
    RenderTexture = new RenderTexture(i_width, i_height, 24, RenderTextureFormat.Default);
    RenderTexture.enableRandomWrite = false;
    RenderTexture.useMipMap = false;
    RenderTexture.autoGenerateMips = false;

    return RenderTexture;
  }

  /// <summary>
  /// レンダリングカメラの描画前処理開始時のコールバック処理
  /// </summary>
  protected virtual void OnCameraPreCull() {}

  /// <summary>
  /// レンダリングカメラの描画前処理終了時のコールバック処理
  /// </summary>
  protected virtual void OnCameraPreRender() {}

  /// <summary>
  /// レンダリングカメラの描画処理終了時のコールバック処理
  /// </summary>
  protected virtual void OnCameraPostRender() {}
}
