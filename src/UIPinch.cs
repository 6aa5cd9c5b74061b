/*
 * Turns two-finger pinches into a zoom target for an orthographic camera and eases the camera's
 * orthographicSize toward it. A state machine moves from idle to pinching when two or more touches
 * appear, and back to idle when every touch is lifted or Disable is set. While pinching, the
 * change in distance between two touches shifts smoothingZoomValue, clamped between DefaultZoom
 * times ZoomScaleMin and DefaultZoom times ZoomScaleMax. Update then lerps the camera toward that
 * target on each frame where it differs from zoom. The Reset methods jump straight to a value,
 * while ForceZoom only sets a target.
 */
#region

using System;

using UnityEngine;

#endregion

/// <summary>
/// ピンチ操作
/// </summary>
public partial class UIPinch : MonoBehaviour
{
    private float DEFAULT_ZOOM_MIN = 0.5f;
    private float DEFAULT_ZOOM_MAX = 1.5f;
    private float TOUCH_SHAKE_THRESHOLD = 2.0f; // ピンチ操作時のTouchPointブレ幅

    public Camera targetCamera; // 対象カメラ

    private float smoothingZoomValue;

    [SerializeField] // Inspector上でズーム値を調整
    private float defaultZoomOffset;
    private float defaultZoom;

    private float zoom = 1.0f;
    [SerializeField]
    private float zoomSpeed = 2.0f;

    private float touchLineLengthPrevious;

    private int previousTouchCount;

    private StateMachine stateMachine = new StateMachine();

    public event Action OnPinchBeganEvent;

    public event Action OnPinchEndEvent;

    /// <summary>
    /// This is static, so one setting blocks pinching on every instance.
    /// </summary>
    public static bool Disable { get; set; }

    /// <summary>
    /// 拡大率
    /// </summary>
    public float ZoomScale
    {
        get
        {
            // Divides by the current camera scale, so at a scale of 1 a zoom of 1.5 reports 1.5;
            // defaultZoomOffset is not removed.
            return zoom / ResolutionSupport.Instance().CameraScale;
        }
    }

    /// <summary>
    /// 拡大率(最小値)
    /// </summary>
    public float ZoomScaleMin { get; set; }

    /// <summary>
    /// 拡大率(最大値)
    /// </summary>
    public float ZoomScaleMax { get; set; }

    /// <summary>
    /// デフォルトのズーム値を取得
    /// </summary>
    private float DefaultZoom
    {
        get
        {
            // The inspector offset is added to the camera scale read in Start, and every limit and
            // reset below is a multiple of this sum.
            return defaultZoom + defaultZoomOffset;
        }
    }

    #region MonoBehaviour

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // multiTouchを有効化
        Input.multiTouchEnabled = true;

        ZoomScaleMin = DEFAULT_ZOOM_MIN;
        ZoomScaleMax = DEFAULT_ZOOM_MAX;

        stateMachine.SetState(State_Idle);
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // The scale is read only after changeCameraScaleAndAnchor has run, so defaultZoom is taken
        // from the value that call leaves.
        ResolutionSupport.Instance().changeCameraScaleAndAnchor();
        defaultZoom = ResolutionSupport.Instance().CameraScale;
        this.ResetZoomToDefault();
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy()
    {
        // This turns multi-touch off for the whole application, not only for this component.
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        stateMachine.Execute();

        // ズーム操作
        if (targetCamera != null && this.IsZoom())
        {
            // Each frame closes a fraction deltaTime * zoomSpeed of the gap; at 0.016 s and speed
            // 2 that is 3.2 percent. Because IsZoom compares against exactly zero, any remaining
            // difference keeps this running.
            zoom = Mathf.Lerp(targetCamera.orthographicSize, smoothingZoomValue, Time.deltaTime * zoomSpeed);
            targetCamera.orthographicSize = zoom;
        }
    }
    #endregion

    /// <summary>
    /// ピンチ操作の判定
    /// </summary>
    /// <returns>結果</returns>
    private bool DetectionPinchBehavior()
    {
        if (Disable)
        {
            return false;
        }

        // 2点タッチ以上でtrue
        if (2 <= Input.touchCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// カメラのデフォルトズーム値をセット
    /// </summary>
    public void ResetZoomToDefault()
    {
        if (targetCamera != null)
        {
            // Setting the target, zoom and the camera to one value makes IsZoom false, so the
            // change is instant with no easing.
            this.smoothingZoomValue = zoom = targetCamera.orthographicSize = this.DefaultZoom;
        }
    }

    /// <summary>
    /// カメラのズーム値を最大にセット
    /// </summary>
    public void ResetZoomToMax()
    {
        if (targetCamera != null)
        {
            float zoomScaleMax = this.DefaultZoom * this.ZoomScaleMax;
            this.smoothingZoomValue = zoom = targetCamera.orthographicSize = zoomScaleMax;
        }
    }

    /// <summary>
    /// カメラのズーム値を最小にセット
    /// </summary>
    public void ResetZoomToMin()
    {
        if (targetCamera != null)
        {
            float zoomScaleMin = this.DefaultZoom * this.ZoomScaleMin;
            this.smoothingZoomValue = zoom = targetCamera.orthographicSize = zoomScaleMin;
        }
    }

    /// <summary>
    /// ピンチ操作中フラグ
    /// </summary>
    /// <returns>結果</returns>
    public bool IsPinchAction()
    {
        return stateMachine.IsSameState(State_PinchAction);
    }

    /// <summary>
    /// ズーム演出中か？
    /// </summary>
    /// <returns><c>true</c> if this instance is zoom; otherwise, <c>false</c>.</returns>
    public bool IsZoom()
    {
        return Mathf.Abs(this.smoothingZoomValue - zoom) > 0.0f;
    }

    /// <summary>
    /// 強制ズーム
    /// </summary>
    /// <param name="i_zoom">ズーム値</param>
    public void ForceZoom(float i_zoom)
    {
        // Only the target moves here, and Update eases toward it. With DefaultZoom 1 and
        // ZoomScaleMax 1.5, ForceZoom(2) clamps to 1.5.
        smoothingZoomValue = Mathf.Clamp(i_zoom * this.DefaultZoom, DefaultZoom * ZoomScaleMin, DefaultZoom * ZoomScaleMax);
    }

    #region State Methods

    /// <summary>
    /// アイドル中
    /// </summary>
    private void State_Idle()
    {
        stateMachine.Update = () =>
        {
            // 2点タッチになったらピンチ操作へ遷移
            if (this.DetectionPinchBehavior())
            {
                stateMachine.SetState(State_PinchAction);
            }
        };
    }

    /// <summary>
    /// ピンチ中
    /// </summary>
    private void State_PinchAction()
    {
        stateMachine.Begin = () =>
        {
            if (Disable)
            {
                stateMachine.SetState(State_Idle);
            }
            else
            {
                // Starting the target at the current zoom stops any easing in progress from
                // carrying on under the fingers.
                this.smoothingZoomValue = zoom;

                if (this.OnPinchBeganEvent != null)
                {
                    this.OnPinchBeganEvent();
                }

                Vector2 progressTouchLine = new Vector2(0.0f, 0.0f);
                if (this.CalculateTouch2PointVector(ref progressTouchLine))
                {
                    // Records the starting finger distance as the baseline for the first Update.
                    touchLineLengthPrevious = progressTouchLine.magnitude;
                }
            }
        };

        stateMachine.Update = () =>
        {
            if (Disable)
            {
                stateMachine.SetState(State_Idle);
            }
            else
            {
                if (targetCamera != null)
                {
                    float zoomScaleMin = this.DefaultZoom * this.ZoomScaleMin;
                    float zoomScaleMax = this.DefaultZoom * this.ZoomScaleMax;

                    // タッチポイントが2つか？
                    if (2 <= Input.touchCount)
                    {
                        Vector2 progressTouchLine = new Vector2(0.0f, 0.0f);
                        if (this.CalculateTouch2PointVector(ref progressTouchLine))
                        {
                            float progressTouchLineLength = progressTouchLine.magnitude;
                            // When the previous frame had one touch, the baseline resets to the
                            // current distance, so lifting and replacing a finger does not cause a
                            // jump.
                            if (previousTouchCount == 1)
                            {
                                touchLineLengthPrevious = progressTouchLineLength;
                            }

                            // Fingers moving together give a positive distance, which raises
                            // orthographicSize. For example, a length going from 300 to 250 adds
                            // 50 * 0.002 = 0.1 to the target.
                            float distance = touchLineLengthPrevious - progressTouchLineLength;

                            // Changes under the threshold leave the baseline unchanged, so slow
                            // movement accumulates until it crosses the threshold.
                            if (Mathf.Abs(distance) >= TOUCH_SHAKE_THRESHOLD)
                            {
                                smoothingZoomValue += distance * 0.002f;
                                smoothingZoomValue = Mathf.Clamp(smoothingZoomValue, zoomScaleMin, zoomScaleMax);
                                touchLineLengthPrevious = progressTouchLineLength;
                            }
                        }
                    }

                    previousTouchCount = Input.touchCount;

                    // ピンチ操作解除
                    if (0 >= Input.touchCount)
                    {
                        stateMachine.SetState(State_Idle);
                    }
                }
            }
        };

        // The end handler raises OnPinchEndEvent only when Disable is not set.
        stateMachine.End = () =>
        {
            if (Disable)
            {
                stateMachine.SetState(State_Idle);
            }
            else
            {

                if (this.OnPinchEndEvent != null)
                {
                    this.OnPinchEndEvent();
                }
            }
        };
    }
    #endregion
}
