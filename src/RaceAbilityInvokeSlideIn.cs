/*
 * Drives one cut-in panel: it slides the panel by a relative offset, tracks its stage with the
 * Process bits in a Flag, and fades the panel out before reporting completion. Show resets alpha
 * and position, sets the cap sprite and label, and starts the move with the show-finished handler
 * as its callback. That handler clears ShowMoving, fades at once if AutoHide was requested, and
 * sets Showing. Hide runs HideProcess, which holds the panel in place while fading alpha by the
 * transformer's period, then clears all bits and raises OnHideFinishedEvent with this panel.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// レースアビリティ実行時SlideIn
/// </summary>
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(BezierTransformer))]
public class RaceAbilityInvokeSlideIn : MonoBehaviour
{
    #region 編集項目

    [SerializeField]
    private UILabel wordingLabel;

    [SerializeField]
    private UISprite capSprite;

    /// <summary>
    /// Both times are overwritten by the manager through ShowMoveTime and HideFadeTime.
    /// </summary>
    [SerializeField]
    private float showMoveTime = 0.2f;

    [SerializeField]
    private float hideFadeTime = 0.2f;

    /// <summary> SlideInのデフォルト座標 </summary>
    public Vector3 DefaultPosition { get; private set; }

    /// <summary>
    /// Offset added to the start position during the slide-in; e.g. a panel placed at x -300 with
    /// offset x 300 ends at x 0.
    /// </summary>
    [SerializeField]
    private Vector3 moveRelativePosition = Vector3.zero;

    /// <summary> SlideInのデフォルト相対座標 </summary>
    private Vector3 defaultMoveRelativePosition = Vector3.zero;

    #endregion 編

    /// <summary> フラグ </summary>
    Flag flag = new Flag();

    /// <summary> 表示完了イベント </summary>
    public event Action OnShowFinishedEvent
    {
        add { this.showFinishedEventHandler += value; }
        remove { this.showFinishedEventHandler -= value; }
    }
    private event Action showFinishedEventHandler = null;

    /// <summary> フェードアウト完了イベント </summary>
    public event Action<RaceAbilityInvokeSlideIn> OnHideFinishedEvent
    {
        add { this.hideFinishedEventHandler += value; }
        remove { this.hideFinishedEventHandler -= value; }
    }
    private event Action<RaceAbilityInvokeSlideIn> hideFinishedEventHandler = null;

    /// <summary> 表示完了時に非表示を実行するための予約用変数 </summary>
    public bool AutoHide { get; set; }

    /// <summary> 表示時の移動時間を設定する</summary>
    public float ShowMoveTime { set { this.showMoveTime = value; } }

    /// <summary> 非表示時のフェードアウト時間を設定する</summary>
    public float HideFadeTime { set { this.hideFadeTime = value; } }

    /// <summary> 処理状態 </summary>
    enum Process
    {
        /// <summary>
        /// None is the empty state; the other members are single bits that can be combined in flag.
        /// </summary>
        None        = 0,

        /// <summary> SlideInの移動中</summary>
        ShowMoving  = 1 << 0,

        /// <summary> 表示中 </summary>
        Showing     = 1 << 1,

        /// <summary> 非表示中 </summary>
        HideFading  = 1 << 2,
    }

    /// <summary> 表示可能か </summary>
    public bool CanShow { get { return this.flag.IsEmpty(); } }

    /// <summary> 非表示可能か </summary>
    public bool CanHide { get { bool _on = true; return this.flag.IsOn((uint)Process.Showing) == _on; } }

    BezierTransformer transformer = null;

    /// <summary> 初期化 </summary>
    void Awake()
    {
        this.transformer = this.gameObject.GetComponent<BezierTransformer>();

        // The transformer runs only when Move starts it, once per call.
        this.transformer.autoStart = false;
        this.transformer.isLoop = false;
        this.transformer.isPingPong = false;

        // デフォルト座標を保持しておく
        this.DefaultPosition = this.transform.localPosition;
        this.defaultMoveRelativePosition = this.moveRelativePosition;

        // These handlers belong to the same delegates that Show passes as the move callback and
        // that HideProcess invokes, so they run on every show and hide.
        this.showFinishedEventHandler += () =>
        {
            this.flag.Remove((uint)Process.ShowMoving);

            // When Hide was requested mid-slide, the fade starts here; Showing is still added
            // afterwards and is cleared together with HideFading when the fade ends.
            if (this.AutoHide)
            {
                this.AutoHide = false;
                this.Hide();
            }
            this.flag.Add((uint)Process.Showing);
        };

        this.hideFinishedEventHandler += x =>
        {
            this.flag.Remove((uint)Process.HideFading);
            this.flag.Remove((uint)Process.Showing);
        };
    }

    /// <summary> 開始 </summary>
    void Start()
    {
    }

    /// <summary> 値をデフォルトに戻す </summary>
    public void ResetToDefaultParameter()
    {
        // パラメタを初期値に設定する
        var _panel = this.gameObject.GetComponent<UIPanel>();
        // Restores full alpha because a finished fade leaves every widget at 0.
        UtilityNGUI.ApplyAlphaToWidgetInPanel(_panel, 1.0f);

        this.transform.localPosition = this.DefaultPosition;
        this.moveRelativePosition = this.defaultMoveRelativePosition;
    }

    /// <summary> 表示 </summary>
    public void Show(string i_wording, int i_horseNumber)
    {
        this.Show(i_wording, i_horseNumber, this.DefaultPosition);
    }

    /// <summary> 表示 </summary>
    public void Show(string i_wording, int i_horseNumber, Vector3 i_position)
    {
        this.ResetToDefaultParameter();
        // The given position replaces the default set just above; the manager passes the stack
        // slot here.
        this.transform.localPosition = i_position;

        if (capSprite != null)
        {
            // The sprite name is chosen from the horse number plus one together with HORSE_AMOUNT.
            this.capSprite.spriteName = RaceUtility.getAbilityHelmetNameString(i_horseNumber + 1, RaceUtility.HORSE_AMOUNT);
        }

        if (this.wordingLabel != null)
        {
            this.wordingLabel.text = i_wording;
        }

        this.Move(showMoveTime, this.moveRelativePosition, this.showFinishedEventHandler);
        // ShowMoving makes CanShow false until the next fade finishes.
        this.flag.Add((uint)Process.ShowMoving);
    }

    /// <summary> 非表示 </summary>
    public void Hide()
    {
        this.flag.Add((uint)Process.HideFading);

        // Stopping by name works because the coroutine is also started by name; a repeated Hide
        // restarts the fade instead of running two at once.
        this.StopCoroutine("HideProcess");
        this.StartCoroutine("HideProcess", this.hideFadeTime);
    }

    /// <summary> 移動 </summary>
    public void Move(float i_time, Vector3 i_moveRelativePosition, Action i_finishedCallback = null)
    {
        this.transformer.transformType = BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION;
        this.transformer.directionType = BezierTransformer.DIRECTION_TYPE.X | BezierTransformer.DIRECTION_TYPE.Y | BezierTransformer.DIRECTION_TYPE.Z;
        this.transformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;

        // Using the current position as both the start and the control point gives a curve from
        // here to here plus the offset.
        this.transformer.pointX.point_0 = this.transform.localPosition.x;
        this.transformer.pointX.point_1 = this.transform.localPosition.x;
        this.transformer.pointX.point_2 = this.transform.localPosition.x + i_moveRelativePosition.x;
        this.transformer.pointY.point_0 = this.transform.localPosition.y;
        this.transformer.pointY.point_1 = this.transform.localPosition.y;
        this.transformer.pointY.point_2 = this.transform.localPosition.y + i_moveRelativePosition.y;
        this.transformer.pointZ.point_0 = this.transform.localPosition.z;
        this.transformer.pointZ.point_1 = this.transform.localPosition.z;
        this.transformer.pointZ.point_2 = this.transform.localPosition.z + i_moveRelativePosition.z;

        this.transformer.StartTransform(i_time, i_finishedCallback);
    }

    /// <summary> 非表示処理 </summary>
    IEnumerator HideProcess(float i_time)
    {
        // A zero offset keeps the panel still; the move serves only as a timer whose period drives
        // the fade.
        this.Move(i_time, Vector3.zero);

        // 計測中
        while (this.transformer.IsTransformFinished() == false)
        {
            var _panel = this.gameObject.GetComponent<UIPanel>();
            // Alpha falls as the period rises, e.g. period 0.25 gives alpha 0.75.
            UtilityNGUI.ApplyAlphaToWidgetInPanel(_panel, 1.0f - this.transformer.Period);

            yield return null;
        }

        {
            var _panel = this.gameObject.GetComponent<UIPanel>();
            // The loop exits without applying the final period, so alpha is set to 0 explicitly.
            UtilityNGUI.ApplyAlphaToWidgetInPanel(_panel, 0.0f);
        }

        // An empty flag makes CanShow true, letting a task controller reuse this executer from the
        // handlers below, whose Show sets its flags again.
        this.flag.Clear();

        if (this.hideFinishedEventHandler != null)
        {
            this.hideFinishedEventHandler(this);
        }
    }
}
