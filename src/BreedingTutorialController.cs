/*
 * Walks the player through two steps on the main breeding layer: pressing the stallion's leave
 * button, then pressing the breed decide button. Initialize subscribes to two layer events and
 * queues six phases as two groups of entry comment, wait and finish. The phase index is moved
 * forward by a finished comment, by either event, or by a polling Update. OnDestroy removes the
 * same two handlers from the layer.
 */
using UnityEngine;

/// <summary>
/// 配合シーン用チュートリアル制御.
/// </summary>
public class BreedingTutorialController : SceneTutorialController
{
    private layerBreedingMain breedingMainLayer;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        //イベント解除
        this.breedingMainLayer.OnFinishedStallionAimingEvent -= this.OnFinishedStallionAiming;
        this.breedingMainLayer.OnFinishedDecideBreedingEvent -= this.OnFinishedDecideBreeding;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void Initialize() {
        // This must run before the event subscriptions below, which dereference the cached layer.
        breedingMainLayer = this.FindLayer<layerBreedingMain>();

        //イベント登録
        this.breedingMainLayer.OnFinishedStallionAimingEvent += this.OnFinishedStallionAiming;
        this.breedingMainLayer.OnFinishedDecideBreedingEvent += this.OnFinishedDecideBreeding;

        //フェーズ登録
        this.AddPhase(State_SelectAimingEntry);
        this.AddPhase(State_SelectAiming);
        this.AddPhase(State_SelectAimingFinished);
        this.AddPhase(State_SelectDecideEntry);
        this.AddPhase(State_SelectDecide);
        this.AddPhase(State_SelectDecideFinished);
    }
    
    /// <summary>
    /// チュートリアル終了時  
    /// </summary>
    public override void OnTutorialPhaseFinished ()
    {
        base.OnTutorialPhaseFinished ();
    }

    private T FindLayer<T>() where T : LayerBase
    {
        SceneBreeding scene = this.GetScene<SceneBreeding>();
        return scene.FindLayerComponent<T>();
    }
    
    /// <summary>
    /// 種付権選択実行  
    /// </summary>
    private void State_SelectAimingEntry()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            // Every button is locked here; later phases unlock only the button the player should
            // press.
            scene.EnableSceneAllButtons(false, true);
            this.breedingMainLayer.EnableAllButtons(false);
            
            string[] messages = { 
                "オーナー、[00FF00]エターナルブルー[-]に先ほど種付権を入手した[00FF00]テイエムオペラオー[-]を種付けしましょう。",
                "選び方は、オーナー自身で選ぶ「[FFFF00]自分で選ぶ[-]」と私が代わりに選ぶ「[FFFF00]おまかせ[-]」の2種類があります。",
                "今回は、[00FFFF]おまかせ[-]ボタンをタッチしてテイエムオペラオーを種付けしましょう。"};

            this.AddComment(scene.AnchorUp, messages, "common_message_face_2_0", new Vector3(0f, 315f, 0f), Comment.WAIT_MODE.WINDOW);
        };
    }

    /// <summary>
    /// 種付権選択  
    /// </summary>
    private void State_SelectAiming()
    {
        this.phaseStateMachine.Begin = () =>
        {
            BreedingStallion breedingStallion = this.breedingMainLayer.GetComponentBreedingStallion;
            // Only the leave button is enabled. The phase ends through the layer's
            // OnFinishedStallionAiming event, and a size of 238×98 gives a pickup scale of
            // 35.7×14.7.
            breedingStallion.LeaveButtonEnabled = true;
            //pickUp表示
            this.PlayEffectPickUp(breedingStallion.LeaveButtonObject, new Vector2(238f, 98f));
        };
    }

    /// <summary>
    /// 種付権選択終了  
    /// </summary>
    private void State_SelectAimingFinished()
    {
        this.phaseStateMachine.Begin = () =>
        {
            //コメント終了
            this.DeleteComment();
            //pickUp終了
            this.StopEffectPickUp();
            // Keeps the decide button off until State_SelectDecide turns it on.
            breedingMainLayer.DecideButtonEnabled = false;            
        };

        // Runs on each phaseStateMachine.Execute and advances once the child layer's HasComment
        // turns false.
        this.phaseStateMachine.Update = () =>
        {
            //子レイヤーのコメントが終了するまで待機
            if (breedingMainLayer.GetComponentBreedingChild.HasComment) {
                return;
            }

            this.AdvanceNextPhase();
        };
    }

    /// <summary>
    /// 種付選択実行  
    /// </summary>
    private void State_SelectDecideEntry()
    {
        this.phaseStateMachine.Begin = () =>
        {
            string[] messages = { 
                "[FFFF00]種付けする[-]ボタンをタッチして実際に配合していきましょう！"};
            
            this.AddComment(this.GetScene<SceneBreeding>().AnchorUp, messages, "common_message_face_2_0", new Vector3(0f, 315f, 0f), Comment.WAIT_MODE.WINDOW);
        };
    }
    
    /// <summary>
    /// 種付選択  
    /// </summary>
    private void State_SelectDecide()
    {
        this.phaseStateMachine.Begin = () =>
        {
            // Size 608×76 gives a pickup scale of 91.2×11.4, and the offset moves the pickup 45
            // units down on Y.
            breedingMainLayer.DecideButtonEnabled = true;   
            //pickUp表示
            this.PlayEffectPickUp(breedingMainLayer.BreedingDecideButtonObject, new Vector2(608f, 76f), new Vector3(0f, -45f, 0f));
        };

    }

    /// <summary>
    /// 種付選択終了  
    /// </summary>
    private void State_SelectDecideFinished()
    {
        this.phaseStateMachine.Begin = () =>
        {
            //コメント終了
            this.DeleteComment();
            //pickUp終了
            this.StopEffectPickUp();
            // This is the sixth and last phase, so AdvanceNextPhase would reach the same call; the
            // base then destroys this component.
            this.OnTutorialPhaseFinished();
        };
    }

    /// <summary>
    /// 種付権選択した  
    /// </summary>
    private void OnFinishedStallionAiming()
    {
        // Advances whichever phase is current, so the layer must raise this event only while
        // State_SelectAiming is waiting.
        this.AdvanceNextPhase();
    }

    /// <summary>
    /// 配合を決定した  
    /// </summary>
    private void OnFinishedDecideBreeding()
    {
        this.AdvanceNextPhase();
    }


}
