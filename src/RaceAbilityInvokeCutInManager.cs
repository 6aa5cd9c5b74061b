/*
 * Shows race ability cut-ins in two forms: stacked slide-in panels for the player's own horse and
 * for other horses, and LWF animations chosen by cut-in type. SelfCutInShow and OtherCutInShow
 * pass wording and a horse number to a controller. The controller places a panel at the bottom of
 * a shared vertical stack and returns a hash code that the matching Hide call needs. When a panel
 * finishes fading, the manager removes it from the stack, eases the panels below it up into the
 * gap, then raises OnUnregistedExecuterEvent. CreateLwfs must run before PlayLWFSelfCutIn, which
 * plays nothing until every LWF reports it is playable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// レースアビリティ発動カットイン管理
/// </summary>
[RequireComponent(typeof(TimeKeeper))]
public class RaceAbilityInvokeCutInManager : MonoBehaviour
{
    /// <summary>
    /// SlideInに渡すワードと馬情報構造体
    /// </summary>
    public class SlideInInformation
    {
        public string wording = string.Empty;
        public int horseNumber = 0;

        /// <summary> SlideInInformationを生成します</summary>
        public static SlideInInformation Create(string i_wording, int i_horseNumber)
        {
            var _information = new SlideInInformation();

            _information.horseNumber = i_horseNumber;
            _information.wording = i_wording;

            return _information;
        }
    }

    /// <summary>
    /// SlideのController基底クラス
    /// </summary>
    [Serializable]
    public class ControllerBase
    {
        /// <summary>
        /// The template panel: the task controller shows this object itself, while the
        /// mass-production controller clones it for each cut-in.
        /// </summary>
        [SerializeField]
        protected RaceAbilityInvokeSlideIn originExecuter;

        /// <summary> オーナー </summary>
        protected RaceAbilityInvokeCutInManager Owner { get; private set; }

        /// <summary> オリジンExecuterがあるか </summary>
        public bool HasExecuter { get { return this.originExecuter != null; } }

        /// <summary> 表示時の移動時間を設定する</summary>
        public float ShowMoveTime
        {
            set
            {
                // The setters do nothing when no template is assigned, so Awake can still set
                // times after logging a missing component.
                if (this.originExecuter == null) { return; }

                this.originExecuter.ShowMoveTime = value;
            }
        }

        /// <summary> 非表示時のフェードアウト時間を設定する</summary>
        public float HideFadeTime
        {
            set
            {
                if (this.originExecuter == null) { return; }

                this.originExecuter.HideFadeTime = value;
            }
        }

        /// <summary> オリジンExecuterの位置を取得する</summary>
        public Vector3 ExecuterPosition { get { return this.originExecuter.transform.localPosition; } }

        /// <summary> 初期化する</summary>
        public void Initialize(RaceAbilityInvokeCutInManager i_owner)
        {
            // Must run before Show or any hide callback, since both use Owner.
            this.Owner = i_owner;

            if (this.originExecuter != null)
            {
                // This subscribes only the template; the cloning controller subscribes each clone
                // separately when it creates it.
                this.originExecuter.OnHideFinishedEvent += this.HideFinisedEvent;
            }
        }

        /// <summary> 破棄する</summary>
        public void Finalize()
        {
            if (this.originExecuter != null)
            {
                // Removes the subscription added in Initialize, so the template stops calling back
                // into this controller once the manager is destroyed.
                this.originExecuter.OnHideFinishedEvent -= this.HideFinisedEvent;
            }
        }

        /// <summary> 表示する </summary>
        public virtual int Show(string i_wording, int i_horseNumber)
        {
            // -1 is only the base result; both subclasses call this, discard it and return their
            // own handle.
            return -1;
        }

        /// <summary> 非表示にする </summary>
        public virtual void Hide(int i_hashCode)
        {
        }

        /// <summary> SlideInの非表示アニメ終了時に通知を受ける関数 </summary>
        protected virtual void HideFinisedEvent(RaceAbilityInvokeSlideIn i_executer)
        {
            // Starts the stack repack on the owner; subclasses extend this to show the next queued
            // entry or to destroy the clone.
            this.Owner.UnregistSlideInExecuter(i_executer);
        }
    }

    /// <summary>
    /// SlideのController基本クラス
    /// </summary>
    [Serializable]
    public class SlideInTaskController : ControllerBase
    {
        /// <summary>
        /// 実行タスク
        /// </summary>
        List<SlideInInformation> task = new List<SlideInInformation>();

        /// <summary> 現在実行中のハッシュコード</summary>
        int currentTaskHashCode = 0;

        /// <summary> 表示する </summary>
        public override int Show(string i_wording, int i_horseNumber)
        {
            base.Show(i_wording, i_horseNumber);

            var _information = SlideInInformation.Create(i_wording, i_horseNumber);
            // SlideInInformation has no GetHashCode override, so the handle comes from object
            // identity: two calls with the same wording and horse number generally get different
            // handles.
            var _informationHashCode = _information.GetHashCode();

            // Every request is queued, but only task[0] is on screen, and an entry leaves the
            // queue when its Hide is called.
            this.task.Add(_information);

            // CanShow depends on the template having no state bits set, that is before its first
            // show or after a fade completes; otherwise the entry waits until HideFinisedEvent
            // calls ShowExecute.
            if (this.originExecuter.CanShow)
            {
                this.ShowExecute();
            }

            // The caller keeps this value to hide the entry, whether it is showing now or still
            // queued.
            return _informationHashCode;
        }

        /// <summary> 表示する実行処理 </summary>
        void ShowExecute()
        {
            if (this.task.Count <= 0) { return; }

            // Registering before computing the Y makes this executer the last list entry, so the
            // end-of-list Y is its own slot; an executer already listed is not added twice.
            this.Owner.RegistSlideInExecuter(this.originExecuter);

            // Remembered so Hide can tell whether the entry being hidden is the one on screen.
            this.currentTaskHashCode = this.task[0].GetHashCode();

            // X and Z stay at the template's default; only Y follows the stack.
            var _position = originExecuter.DefaultPosition;
            _position.y = this.Owner.CalculateEndOfListSlideInPositonY();

            this.originExecuter.Show(this.task[0].wording, this.task[0].horseNumber, _position);
        }

        /// <summary> 非表示にする </summary>
        public override void Hide(int i_hashCode)
        {
            base.Hide(i_hashCode);

            // An unknown or already-removed handle leaves everything unchanged.
            var _information = this.task.Find(x => x.GetHashCode() == i_hashCode);

            if (_information == null) { return; }

            this.task.Remove(_information);

            // A queued entry that never appeared is simply dropped; only the displayed one needs a
            // fade.
            if (this.currentTaskHashCode == i_hashCode)
            {
                this.HideExecute();
            }
        }

        /// <summary> 非表示の実行処理 </summary>
        void HideExecute()
        {
            // Fading now is possible only after the slide-in has finished and the Showing bit is
            // set; before that, AutoHide makes the panel fade itself when its movement ends.
            if (this.originExecuter.CanHide)
            {
                this.originExecuter.Hide();
            }
            else
            {
                this.originExecuter.AutoHide = true;
            }
        }

        /// <summary>
        /// 非表示アニメーションの終了を受け取る
        /// </summary>
        protected override void HideFinisedEvent(RaceAbilityInvokeSlideIn i_executer)
        {
            // The base call starts the repack coroutine, whose first step runs at once and removes
            // the template from the stack, so ShowExecute can register it again at the end.
            base.HideFinisedEvent(i_executer);

            if (0 < this.task.Count)
            {
                this.ShowExecute();
            }
        }
    }

    /// <summary>
    /// SlideのMassProductionController
    /// </summary>
    [Serializable]
    public class SlideInMassProductionController : ControllerBase
    {
        /// <summary>
        /// 量産したExecuterのDictionary
        /// </summary>
        Dictionary<int, RaceAbilityInvokeSlideIn> executerDictionary = new Dictionary<int, RaceAbilityInvokeSlideIn>();

        /// <summary> 表示する </summary>
        public override int Show(string i_wording, int i_horseNumber)
        {
            base.Show(i_wording, i_horseNumber);

            // Each request gets its own clone, keyed by the identity hash of a fresh information
            // object.
            var _information = SlideInInformation.Create(i_wording, i_horseNumber);

            var _informationHashCode = _information.GetHashCode();

            // If the hash already keys a live clone, the call returns 0 and nothing is shown.
            if (this.executerDictionary.ContainsKey(_informationHashCode))
            {
                return 0;
            }

            // Instantiate copies the template's serialized fields, including the show and hide
            // times that Awake set on it.
            var _executer = Instantiate(this.originExecuter.gameObject) as GameObject;

            _executer.transform.SetParent(this.Owner.anchorUp);
            // SetParent keeps the world transform, which can change the local scale under
            // anchorUp; resetting it to one keeps the clone at its authored size.
            _executer.transform.localScale = Vector3.one;

            var _slideInScript = _executer.GetComponent<RaceAbilityInvokeSlideIn>();

            // Subscribed per clone because Initialize subscribed only the template.
            _slideInScript.OnHideFinishedEvent += this.HideFinisedEvent;

            // Registered before the Y is computed so the clone takes the last slot; e.g. with two
            // panels already listed, base Y 200 and interval 60, the clone lands at 200 - 2*60 =
            // 80.
            this.Owner.RegistSlideInExecuter(_slideInScript);

            this.executerDictionary.Add(_informationHashCode, _slideInScript);

            var _position = _slideInScript.DefaultPosition;
            _position.y = Owner.CalculateEndOfListSlideInPositonY();

            _slideInScript.Show(_information.wording, _information.horseNumber, _position);

            return _informationHashCode;
        }

        /// <summary> 非表示にする </summary>
        public override void Hide(int i_hashCode)
        {
            base.Hide(i_hashCode);

            RaceAbilityInvokeSlideIn _executer = null;

            // A handle that was already hidden is gone from the dictionary, so a second Hide
            // returns here.
            if (!this.executerDictionary.TryGetValue(i_hashCode, out _executer)) { return; }

            // Removed before the fade so the same handle cannot start it twice; the clone itself
            // lives on until the fade and the repack finish.
            this.executerDictionary.Remove(i_hashCode);

            // Same rule as the task controller: fade now if Showing, otherwise AutoHide fades the
            // clone when its slide-in completes.
            if (_executer.CanHide)
            {
                _executer.Hide();
            }
            else
            {
                _executer.AutoHide = true;
            }
        }

        /// <summary>
        /// 非表示アニメーションの終了を受け取る
        /// </summary>
        protected override void HideFinisedEvent(RaceAbilityInvokeSlideIn i_executer)
        {
            // The clone must outlive the repack, so destruction waits for the owner's unregister
            // event for this exact executer; the handler removes itself first, so it runs only
            // once.
            Action<RaceAbilityInvokeSlideIn> _handler = null;
            _handler = x =>
            {
                if (x != i_executer) { return; }

                this.Owner.OnUnregistedExecuterEvent -= _handler;

                Destroy(x.gameObject);
            };

            // Subscribed before the base call starts the repack, because the coroutine can raise
            // the event within that call if its timer ends before the first frame.
            this.Owner.OnUnregistedExecuterEvent += _handler;

            base.HideFinisedEvent(i_executer);

            // Drops the per-clone subscription made in Show before the clone is destroyed.
            i_executer.OnHideFinishedEvent -= this.HideFinisedEvent;
        }
    }

    /// <summary>
    /// One LWF wrapper per cut-in type; the key set decides which LWFs CreateLwfs builds and which
    /// ones IsReadyPlayLwf waits for.
    /// </summary>
    Dictionary<RaceAbility.CutinType, RaceAbilityLwf> lwfs = new Dictionary<RaceAbility.CutinType, RaceAbilityLwf>()
    {
        { RaceAbility.CutinType.Default, new RaceAbilityLwfType0() },
        { RaceAbility.CutinType.Type_1, new RaceAbilityLwfType1() },
    };
    /// <summary>
    /// Builds a new list on every read.
    /// </summary>
    List<RaceAbilityLwf> LwfValues { get { return this.lwfs.Values.ToList(); } }

    /// <summary>
    /// Parent for cloned panels; ResolutionSupport adjusts it in Awake.
    /// </summary>
    [SerializeField]
    private Transform anchorUp;

    /// <summary>
    /// These two times are copied into both templates in Awake, and their sum also sets how long
    /// the stack takes to close a gap.
    /// </summary>
    [SerializeField]
    private float slideinShowTime = 1.0f;

    [SerializeField]
    private float slideinHideTime = 1.0f;

    /// <summary>
    /// Vertical spacing of the stack: slot i sits i times this value below basePosition.y.
    /// </summary>
    [SerializeField]
    private float slideinPositionInterval = 60.0f;

    /// <summary>
    /// Both controllers are of the cloning kind, so several panels of each side can be on screen at
    /// once.
    /// </summary>
    [SerializeField]
    SlideInMassProductionController selfController = new SlideInMassProductionController();

    [SerializeField]
    SlideInMassProductionController otherController = new SlideInMassProductionController();

    /// <summary>
    /// Renders the horse texture the LWFs use; its GameObject is destroyed in OnDestroy.
    /// </summary>
    [SerializeField]
    RaceHorseCutInTextureRenderer selfHorseTextureRenderer = null;

    /// <summary> 実行中のSlideInExecuterのList </summary>
    List<RaceAbilityInvokeSlideIn> slideInExecuterList = new List<RaceAbilityInvokeSlideIn>();

    /// <summary>
    /// Raised with the executer once its removal from the stack and the repack animation are done;
    /// the cloning controller waits for it before destroying a clone.
    /// </summary>
    public event Action<RaceAbilityInvokeSlideIn> OnUnregistedExecuterEvent
    {
        add { this.onUnregistedExecuterEventHander += value; }
        remove { this.onUnregistedExecuterEventHander -= value; }
    }

    private event Action<RaceAbilityInvokeSlideIn> onUnregistedExecuterEventHander = null;

    #region 親切時情報系
    /// <summary>
    /// Passes the horse object to the texture renderer; ignored when no renderer is assigned.
    /// </summary>
    public GameObject SelfHorseTarget
    {
        set
        {
            if (this.selfHorseTextureRenderer == null) { return; }

            this.selfHorseTextureRenderer.CopyHorseObject = value;
        }
    }

    #endregion
    //---------------------------------------------------.
    #region 開始/初期化/終了

    private Vector3 basePosition = Vector3.zero;

    /// <summary> 初期化 </summary>
    void Awake()
    {
        // A missing template is only logged; Awake continues.
        if (!this.selfController.HasExecuter
            || !this.otherController.HasExecuter)
        {
            Debug.LogError("Missing component.");
        }

        // サイズ補正
        ResolutionSupport.entryAnchorUp(this.anchorUp.gameObject, false);

        // Slot 0 of the shared stack is the self template's local position, and the other-horse
        // panels use the same slots.
        this.basePosition = this.selfController.ExecuterPosition;

        this.selfController.Initialize(this);
        this.otherController.Initialize(this);

        var _showTime = this.slideinShowTime;
        // Set on the templates before any clone exists, so clones start with these times.
        this.selfController.ShowMoveTime = this.otherController.ShowMoveTime = _showTime;

        var _hideTime = this.slideinHideTime;
        this.selfController.HideFadeTime = this.otherController.HideFadeTime = _hideTime;

        this.DisableLwf = false;
    }

    /// <summary> 終了 </summary>
    void OnDestroy()
    {
        if(this.selfHorseTextureRenderer != null)
        {
            Destroy(this.selfHorseTextureRenderer.gameObject);
        }

        // 切断時にコールバック登録した先が破棄されていてエラーになるのを暫定的な対策
        if (!ApplicationDetector.IsApplicationQuitting)
        {
            ResolutionSupport.clearAnchorUp(this.anchorUp.gameObject);
        }

        // Unsubscribes the templates so their hide events no longer reach this manager.
        this.selfController.Finalize();
        this.otherController.Finalize();
    }
    #endregion
    //---------------------------------------------------.
    #region 実行

    /// <summary>
    /// Lwfの生成
    /// </summary>
    public void CreateLwfs(List<RaceAbility.CutinInformation> i_cutinInformations)
    {
        // Each type's LWF receives only the cut-in information of its own type.
        this.lwfs.Keys.ToList().ForEach(x =>
            {
                this.CreateLwf(x, i_cutinInformations);
            });

        if (this.selfHorseTextureRenderer != null)
        {
            // Every LWF gets a renderer handle so that it receives the rendered horse texture;
            // Type0 becomes playable only once that texture arrives.
            this.LwfValues.ForEach(x =>
                {
                    this.selfHorseTextureRenderer.RegisterHandle(x.RaceHorseCutinTextureRendererHandle);
                });
        }
    }

    /// <summary>
    /// Lwfの生成
    /// </summary>
    private void CreateLwf(RaceAbility.CutinType i_cutinType, List<RaceAbility.CutinInformation> i_cutinInformations)
    {
        // Types with no wrapper in lwfs are skipped.
        var _lwf = this.GetLwf(i_cutinType);
        if (_lwf == null) { return; }

        var _filterdCutInInfomations = this.FilterCutinInformationByType(i_cutinInformations, i_cutinType);

        _lwf.Create(this.gameObject, _filterdCutInInfomations);
    }

    /// <summary>
    /// Lwfの発動
    ///   準備処理が完了している場合のみ処理を実行
    ///   LWFの再生処理
    /// </summary>
    public void PlayLWFSelfCutIn(RaceAbility.CutinInformation i_cutinInformation)
    {
        // Nothing plays unless LWFs are enabled and all of them are playable, not only the
        // requested one.
        if(!this.IsReadyPlayLwf) { return; }
        if(i_cutinInformation == null) { return; }

        var _lwf = this.GetLwf(i_cutinInformation.CutinType);
        if(_lwf == null) { return; }

        // The sound effect plays only when a matching LWF exists.
        SoundManager.playSeWithDelay(SoundManager.SE.RACE_RESULT_EFFECT, 0.1f, 1.0f);

        _lwf.Play(i_cutinInformation);
    }

    /// <summary>
    /// カットイン情報を指定したタイプのリストに絞り込む
    /// </summary>
    List<RaceAbility.CutinInformation> FilterCutinInformationByType(List<RaceAbility.CutinInformation> i_origin, RaceAbility.CutinType i_type)
    {
        return
            i_origin.
            Where(x => x.CutinType == i_type).
            ToList();
    }

    /// <summary>
    /// Returns null rather than throwing for a type with no wrapper.
    /// </summary>
    private RaceAbilityLwf GetLwf(RaceAbility.CutinType i_type)
    {
        RaceAbilityLwf _animation = null;

        if(!this.lwfs.TryGetValue(i_type, out  _animation))
        {
            return null;
        }

        return _animation;
    }

    public bool DisableLwf
    {
        get;
        set;
    }

    public bool IsReadyPlayLwf
    {
        get
        {
            // Every LWF in lwfs must be playable, so one that is still waiting for its texture
            // blocks all types.
            return this.DisableLwf == false && this.LwfValues.TrueForAll(x => x.IsPlayable);
        }
    }
    #endregion
    //---------------------------------------------------.
    #region 公開処置

    /// <summary>
    /// SlideInを表示する
    /// 非表示にするにはハッシュコードが必要
    /// </summary>
    public int SelfCutInShow(string i_wording, int i_horseNumber)
    {
        // Returns the handle SelfCutInHide needs; with the cloning controller, 0 means nothing was
        // shown.
        return this.selfController.Show(i_wording, i_horseNumber);
    }

    /// <summary> SlideInを非表示にする </summary>
    public void SelfCutInHide(int i_hashCode)
    {
        this.selfController.Hide(i_hashCode);
    }

    /// <summary>
    /// SlideInを表示する
    /// 非表示にするにはハッシュコードが必要
    /// </summary>
    public int OtherCutInShow(string i_wording, int i_horseNumber)
    {
        return this.otherController.Show(i_wording, i_horseNumber);
    }

    /// <summary> SlideInを非表示にする </summary>
    public void OtherCutInHide(int i_hashCode)
    {
        this.otherController.Hide(i_hashCode);
    }
    #endregion
    //---------------------------------------------------.
    #region 非公開処理

    /// <summary> SlideInExecuterを登録する </summary>
    void RegistSlideInExecuter(RaceAbilityInvokeSlideIn i_executer)
    {
        // Duplicates are ignored, so a task controller reusing its template does not grow the
        // stack.
        if (this.slideInExecuterList.Contains(i_executer)) { return; }

        this.slideInExecuterList.Add(i_executer);
    }

    /// <summary> SlideInExecuterを解除する </summary>
    void UnregistSlideInExecuter(RaceAbilityInvokeSlideIn i_executer)
    {
        // An executer that is not listed is ignored, so no repack starts and
        // OnUnregistedExecuterEvent is not raised for it.
        if (!this.slideInExecuterList.Contains(i_executer)) { return; }

        this.StartCoroutine(this.PackingRemoveSlideInPosition(i_executer));
    }

    /// <summary>
    /// SlideIn座標Yを計算する
    /// </summary>
    float CalculateSlideInPositonY(float i_index)
    {
        // Negative indexes give 0; this happens when the list is empty, since Count 0 gives index
        // -1.
        if (i_index < 0) { return 0.0f; }

        // Example: basePosition.y 200 and interval 60 give slots 200, 140 and 80 for indexes 0, 1
        // and 2.
        return this.basePosition.y - (i_index * this.slideinPositionInterval);
    }

    /// <summary>
    /// SlideIn最後尾座標Yを計算する
    /// </summary>
    float CalculateEndOfListSlideInPositonY()
    {
        // Callers register the new executer first, so this yields its own slot; with one panel
        // listed the result is basePosition.y.
        return this.CalculateSlideInPositonY(this.slideInExecuterList.Count - 1);
    }

    /// <summary>
    /// SlideIn座標を梱包して削除する
    /// </summary>
    IEnumerator PackingRemoveSlideInPosition(RaceAbilityInvokeSlideIn i_executer)
    {
        var _executerIndex = this.slideInExecuterList.IndexOf(i_executer);
        if (_executerIndex == -1)
        {
            yield break;
        }

        // This runs before the coroutine's first yield, so a show that follows within the same
        // call already sees the shorter list.
        this.slideInExecuterList.RemoveAt(_executerIndex);

        // お荷物時間計測
        TimeKeeper _timeKeeper = gameObject.GetComponent<TimeKeeper>();

        // 計測開始
        _timeKeeper.MeasureStart(this.slideinShowTime + this.slideinHideTime + Time.deltaTime);

        // 計測中
        while (_timeKeeper.IsTimeLimit() == false)
        {
            // 座標を更新する
            for (int i = _executerIndex; i < this.slideInExecuterList.Count; ++i)
            {
                // Only panels below the removed one move; each eases toward the slot of its new
                // index, e.g. from index 2 to 1 it goes from 80 toward 140 with the values above.
                float _currentPosition = slideInExecuterList[i].transform.localPosition.y;
                // The current Y is both the start and the control point and is re-read each frame,
                // so every step starts where the previous frame left the panel.
                float _position = UtilityMathFunction.QuadraticBezier(_currentPosition, _currentPosition, this.CalculateSlideInPositonY(i), _timeKeeper.GetPeriod());;

                this.slideInExecuterList[i].transform.SetLocalPositionY(_position);
            }

            yield return null;
        }

        // Once the timer ends, each moved panel snaps to its exact slot.
        for (int i = _executerIndex; i < this.slideInExecuterList.Count; ++i)
        {
            this.slideInExecuterList[i].transform.SetLocalPositionY(this.CalculateSlideInPositonY(i));
        }

        // Raised only after the repack has finished; this is when the cloning controller destroys
        // the clone.
        if (this.onUnregistedExecuterEventHander != null)
        {
            this.onUnregistedExecuterEventHander(i_executer);
        }
    }
    #endregion
}
