/*
 * Jitters the object's local position around a centre point for a set number of frames. Init sets
 * the centre and enables updates; ShakeStart sets the maximum offset and the frame count, which
 * Update counts down.
 */
using UnityEngine;

/// <summary>
/// オブジェクトをシェイクさせます。
/// 移動はlocalPositionで行っているので、座標が(0,0)からずれた位置にオブジェクトをセットすると、動きがおかしくなるので注意してください。
/// </summary>
public class ObjectShake : MonoBehaviour {

  #region Private/Protected Member Variable

  private Vector3 defaultPos;             // シェイクの中心座標

  private Vector3 shakeMaxPos;            // シェイクの最大振れ幅

  private int shakeCount;                 // シェイクフレームカウンタ

  private Vector3 nowPos;                 // 揺らすときの座標

  private bool isInitFinish;                  // 初期化が完了したか

  #endregion

  #region Private/Protected Member Function

  /// <summary>
  /// Awake
  /// </summary>
  private void Awake() {
    defaultPos = Vector3.zero;
    shakeMaxPos = Vector3.zero;
    nowPos = Vector3.zero;
    nowPos = Vector3.zero;
    shakeCount = 0;

    isInitFinish = false;
  }

  /// <summary>
  /// Use this for initialization
  /// </summary>
  private void Start() {

  }

  /// <summary>
  /// OnDestroy
  /// </summary>
  private void OnDestroy() {

  }
  #endregion

  #region Public Member Function

  /// <summary>
  /// Update
  /// </summary>
  private void Update() {

    // Before Init, Update leaves the position untouched.
    if (!isInitFinish) {
      return;
    }

    // Each shaking frame offsets x and y by a random amount within plus or minus the maximum and
    // keeps z; for maximum (4,2,0) and count 10, ten frames jitter.
    if ( 0 < shakeCount ) {

      shakeCount--;

      nowPos.x  = defaultPos.x + Random.Range ( -shakeMaxPos.x , shakeMaxPos.x );
      nowPos.y  = defaultPos.y + Random.Range ( -shakeMaxPos.y , shakeMaxPos.y );
      nowPos.z = defaultPos.z;

      gameObject.transform.localPosition = nowPos;
    }
    else {
      // Once the count reaches 0 the position is reset to the centre every frame.
      gameObject.transform.localPosition = defaultPos;
    }
  }

  /// <summary>
  /// Init
  /// </summary>
  public void Init ( Vector3 _defaultPos ) {
    defaultPos = _defaultPos;

    isInitFinish = true;
  }

  /// <summary>
  /// ShakeStart
  /// </summary>
  public void ShakeStart ( Vector3 _shakeMaxPos , int _shakeCount ) {
    // A new call replaces the maximum and restarts the count.
    shakeMaxPos = _shakeMaxPos;
    shakeCount = _shakeCount;
  }

  #endregion
}
