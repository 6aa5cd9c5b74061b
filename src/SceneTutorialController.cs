/*
 * Runs a scene tutorial as an ordered list of phase actions. Play stores the scene, lets the
 * subclass queue phases in Initialize, creates the pickup effect and puts the outer state machine
 * into the main phase. The main phase's Begin sets the first phase, and its Update executes the
 * phase state machine every frame. Each phase action assigns Begin or Update handlers on
 * phaseStateMachine, and AdvanceNextPhase moves the shared index when a comment, a dialog or a
 * subclass event ends a step. Running past the last phase calls OnTutorialPhaseFinished, which
 * destroys the component; OnDestroy then removes the comment, the cursor, the registration and the
 * effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// シーン用チュートリアル制御の抽象クラス.
/// </summary>
public abstract class SceneTutorialController : MonoBehaviour
{
    /// <summary>
    /// Play, PlayEffectPickUp, StopEffectPickUp and OnDestroy all address the effect through this
    /// tag.
    /// </summary>
    private const string TAG_PICKUP_EFFET = "EffectPickUp";
    
    private SceneBase dependentScene;
    private GameObject commentWindowObject;
    /// <summary>
    /// Phases in play order. currentPhaseIndex points into this list and starts at 0, the phase
    /// that State_TutorialMainPhase sets first.
    /// </summary>
    private List<Action> phaseList = new List<Action>();
    private int currentPhaseIndex;
    private GameObject cursorObj;

    /// <summary>
    /// Subclasses assign this machine's Begin and Update inside their phase actions.
    /// </summary>
    protected StateMachine phaseStateMachine = new StateMachine();
    private StateMachine stateMachine = new StateMachine();

    /// <summary>フェーズ番号を取得する.</summary>
    protected int CurrentPhaseIndex { get { return this.currentPhaseIndex; } }
    
    /// <summary>
    /// チュートリアルを作成する.
    /// </summary>
    protected abstract void Initialize();

    /// <summary>
    /// 起動
    /// </summary>
    void Awake()
    {
        // 登録
        SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.RegistSceneTutorialController(this);
    }

    /// <summary>
    /// 破棄時
    /// </summary>
    protected virtual void OnDestroy()
    {
        this.DeleteComment();
        this.ClearCursor();

        if (!ApplicationDetector.IsApplicationQuitting) {
            // 登録解除
            SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.UnregistSceneTutorialController(this);
            // 削除
            SingletonMonoBehaviour<EffectManager>.Instance.delete(TAG_PICKUP_EFFET, 1);
        }
    }

    /// <summary>
    /// 実行.
    /// </summary>
    void Update()
    {
        stateMachine.Execute();
    }

    /// <summary>
    /// チュートリアルを再生.
    /// </summary>
    /// <param name="i_dependentScene">依存するシーン.</param>
    public void Play(SceneBase i_dependentScene)
    {
        this.dependentScene = i_dependentScene;
        // Initialize runs before the state is set, so the phase list is complete when
        // State_TutorialMainPhase's Begin reads it.
        this.Initialize();

        SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.WAVE, TAG_PICKUP_EFFET, 1);
        
        this.stateMachine.SetState(this.State_TutorialMainPhase);
    }
    
    /// <summary>
    /// 依存シーン取得.
    /// </summary>
    /// <returns>依存シーン.</returns>
    protected T GetScene<T>() where T : SceneBase {
        T result = this.dependentScene as T;

        // A scene of another type gives null and an error log, and callers that dereference the
        // result then fail.
        if (result == null) {
            Debug.LogError("SceneTutorialController GetDependentScene : The requested scene's type is not depend scene.");
            return null;
        }

        return result;
    }

    /// <summary>
    /// フェーズ追加.
    /// </summary>
    /// <param name="i_action">追加フェーズ.</param>
    protected void AddPhase(Action i_action)
    {
        if (i_action == null) {
            return;
        }

        // Delegates compare by target and method, so queuing the same method twice on one instance
        // is ignored with a warning.
        if (this.phaseList.Contains(i_action)) {
            Debug.LogWarning("SceneTutorialController AddPhase : " + i_action.GetType().Name + " is already add phase.");
            return;
        }

        this.phaseList.Add(i_action);
    }

    /// <summary>
    /// 次のフェーズに進む.
    /// </summary>
    protected void AdvanceNextPhase()
    {
        // Example with three phases: successive calls move the index from 0 to 1 and then 2. The
        // third call makes it 3, which is not below 3, so the tutorial finishes. An empty list
        // never finishes this way.
        if (this.phaseList.Count <= 0) {
            return;
        }

        ++this.currentPhaseIndex;

        if (this.currentPhaseIndex < this.phaseList.Count) {
            this.phaseStateMachine.SetState(this.phaseList[this.currentPhaseIndex]);
        } else {
            this.OnTutorialPhaseFinished();
        }
    }

    /// <summary>
    /// チュートリアルメインフェーズ.
    /// </summary>
    private void State_TutorialMainPhase()
    {
        stateMachine.Begin = () =>
        {
            // With an empty list, phaseStateMachine gets no state.
            if (this.phaseList.Count > 0) {
                this.phaseStateMachine.SetState(this.phaseList[0]);
            }
        };

        stateMachine.Update = () =>
        {
            this.phaseStateMachine.Execute();
        };
    }

    /// <summary>
    /// コメントを追加.
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_messages">メッセージ</param>
    /// <param name="i_faceName">顔グラ</param>
    /// <param name="i_position">位置</param>
    /// <param name="i_waitMode">待機モード</param>
    public void AddComment(GameObject i_parent, string[] i_messages, string i_faceName, Vector3 i_position, Comment.WAIT_MODE i_waitMode = Comment.WAIT_MODE.WINDOW)
    {
        // 古いコメントを削除
        this.DeleteComment();

        // コメント作成
        this.commentWindowObject = Comment.start(this.gameObject, -1000f, i_messages, i_faceName);

        // スケール・座標修正
        List<GameObject> childrenList = UtilityFunction.getChildrenWithoutGrandchild(this.commentWindowObject);

        // Zeroes the local X and Y of each direct child (grandchildren are untouched) before the
        // window is reparented and placed at i_position.
        foreach (GameObject child in childrenList) {
            child.transform.SetLocalPositionX(0f);
            child.transform.SetLocalPositionY(0f);
        }

        this.commentWindowObject.transform.parent = i_parent.transform;
        this.commentWindowObject.transform.localPosition = i_position;

        Comment script = this.commentWindowObject.GetComponent<Comment>();

        // The callback set next names OnFinishedComments on this GameObject, which is how a
        // finished comment advances the phase.
        script.setWaitMode(i_waitMode);
        script.clearBackGround();

        // コメント終了メッセージ
        script.setCallBack(gameObject, "OnFinishedComments");
    }

    public void DeleteComment()
    {
        // Destroy takes effect at the end of the frame and the field isn't cleared, but Unity's
        // null check treats the destroyed window as null afterwards.
        if (this.commentWindowObject == null) {
            return;
        }

        Destroy(commentWindowObject);
    }

    /// <summary>
    /// PICK UPエフェクト再生
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_size">サイズ</param>
    public void PlayEffectPickUp(GameObject i_parent, Vector2 i_size)
    {
        this.PlayEffectPickUp(i_parent, i_size, Vector3.zero);
    }

    /// <summary>
    /// PICK UPエフェクト再生（オフセット指定可）
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_size">サイズ</param>
    /// <param name="i_offset">オフセット</param>
    public void PlayEffectPickUp(GameObject i_parent, Vector2 i_size, Vector3 i_offset)
    {
        // Scale is size × 1.2 / 8 on X and Y, so 238×98 gives 35.7×14.7; the Z scale stays 1.
        SingletonMonoBehaviour<EffectManager>.Instance.playEffect(TAG_PICKUP_EFFET, EffectManager.MODE.LOOP, i_parent.transform, i_offset, Vector3.zero, new Vector3(i_size.x * 1.2f / 8f, i_size.y * 1.2f / 8f, 1f), 0.2f);
    }

    /// <summary>
    /// PICK UPエフェクト止める
    /// </summary>
    public void StopEffectPickUp()
    {
        SingletonMonoBehaviour<EffectManager>.Instance.stopEffect(TAG_PICKUP_EFFET);
    }

    /// <summary>
    /// コメントが終了した.
    /// </summary>
    protected virtual void OnFinishedComments()
    {
        this.AdvanceNextPhase();
    }

    /// <summary>
    /// チュートリアル終了時
    /// </summary>
    public virtual void OnTutorialPhaseFinished()
    {
        // Removes only this component, not its GameObject, and triggers OnDestroy; the overrides
        // shown call this first and then restore their scene's buttons.
        Destroy(this);
    }

    /// <summary>
    /// テクスチャを含むチュートリアルダイアログボックスを起動する
    /// </summary>
    /// <param name="i_dependentSceneObject">表示したいシーンのGameObject</param>
    protected virtual void StartTutorialTextureDialogBox(GameObject i_dependentSceneObject, List<string> i_imageUrls)
    {
        GameObject dialogBox = UtilityUIFunction.CreateTextuerDialogBox(i_dependentSceneObject, new Vector3(0, 0, -920));
        dialogBox.transform.SetPositionY(0);
        TextureDialogBox script = dialogBox.GetComponent<TextureDialogBox>();
        // Closing the dialog advances the phase; the subclasses use this to end their dialog
        // phases.
        script.ShowsWithDownload(i_imageUrls.ToArray(), () =>
        { 
            this.AdvanceNextPhase();
        });
    }

    /// <summary>
    /// カーソルを設定する
    /// </summary>
    /// <param name="i_positionX">positionX</param>
    /// <param name="i_positionY">positionY</param>
    /// <param name="i_rotation">rotation</param>
    /// <param name="i_parent">親オブジェクト</param>
    protected void SetCursor(float i_positionX, float i_positionY, float i_rotation, Transform i_parent)
    {
        // The cursor is built once and then reused, so later calls only reparent, move and rotate
        // it.
        if (this.cursorObj == null) {
            this.cursorObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/LWFAnimeObject"));
            LWFAnime animeScript = this.cursorObj.GetComponent<LWFAnime>();
            string animeUrl = "LWFAnimations/cursor1.lwfdata/cursor1";
            string resourceFolder = "LWFAnimations/cursor1.lwfdata/";
            animeScript.startAnimation(animeUrl, resourceFolder);
            animeScript.setOffset(55f, 15f);
        }

        this.cursorObj.transform.parent = i_parent;
        this.cursorObj.transform.localPosition = new Vector3(i_positionX, i_positionY, -200);
        this.cursorObj.transform.localEulerAngles = new Vector3(0f, 0f, i_rotation);
        this.cursorObj.transform.localScale = Vector3.one;
    }

    protected void ClearCursor()
    {
        if (this.cursorObj != null) {
            // Clearing the field makes the next SetCursor build a new cursor.
            Destroy(this.cursorObj);
            this.cursorObj = null;
        }
    }

}
