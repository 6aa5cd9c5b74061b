/*
 * Plays one of three short breeding-scene tutorials, chosen by the step passed to
 * PlayByTutorialStep. Initialize dispatches on that step and queues a phase list, and each of the
 * three lists starts with State_SaveFlag. That phase sends the step number to the server and
 * advances when the connection callback runs. The Main sequence works through comments and a
 * cursor. SireSelect and MainSelected show an image dialog whose completion advances the phase.
 * Each sequence ends in a Finished phase that re-enables the buttons it locked and advances past
 * the last phase, which ends the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreedingRenewalTutorialController : SceneTutorialController {
    /// <summary>
    /// State_SaveFlag sends these integer values to the server, so changing a number changes what
    /// is sent; None plays nothing.
    /// </summary>
    public enum TutorialStep
    {
        None = 0,
        Main = 1,
        SireSelect = 2,
        MainSelected = 3,
    }

    private layerBreedingMain breedingMainLayer;
    private layerBreedingSelect breedingSelectLayer;
    private TutorialStep tutorialStep;

    private List<string> sireSelectImageUrls = new List<string> {"help/Breeding_renewal_help_1.jpg", "help/Breeding_renewal_help_2.jpg"};
    private List<string> mainSelectedImageUrls = new List<string> {"help/Breeding_renewal_help_3.jpg", "help/Breeding_renewal_help_4.jpg"};


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// The step is stored before Play because Play calls Initialize, which reads tutorialStep to
    /// choose the phases; None returns before Play, so no effect is created and no state is
    /// started.
    /// </summary>
    public void PlayByTutorialStep(SceneBase i_dependentScene, TutorialStep i_tutorialStep)
    {
        if (i_tutorialStep == TutorialStep.None) {
            return;
        }

        this.tutorialStep = i_tutorialStep;

        this.Play(i_dependentScene);
    }

    protected override void Initialize() {
        // Any other value queues no phases, and the base's main phase then sets no phase state.
        switch(this.tutorialStep) {
        case TutorialStep.Main:
            this.InitializeMain();
            break;
        case TutorialStep.SireSelect:
            this.InitializeSireSelect();
            break;
        case TutorialStep.MainSelected:
            this.InitializeMainSelected();
            break;
        default :
            break;
    }
    }

	private void InitializeMain()
	{
        // The layer is looked up only on the first run, so a later run on the same instance reuses
        // it.
        if (this.breedingMainLayer == null) {
            this.breedingMainLayer = this.FindLayer<layerBreedingMain>();
        }

        // Main order: save the step, show the intro comment, show a comment with a cursor at the
        // stallion select button, then clean up; the end of each comment advances to the next
        // phase.
        this.AddPhase(this.State_SaveFlag);
        this.AddPhase(this.State_MainEntry);
        this.AddPhase(this.State_MainInduceSelect);
        this.AddPhase(this.State_MainFinished);
	}

    private void InitializeSireSelect()
    {
        if (this.breedingSelectLayer == null) {
            this.breedingSelectLayer = this.FindLayer<layerBreedingSelect>();
        }

        this.AddPhase(this.State_SaveFlag);
        this.AddPhase(this.State_SireSelectEntry);
        this.AddPhase(this.State_SireSelectFinished);
    }

    private void InitializeMainSelected()
    {
        if (this.breedingMainLayer == null) {
            this.breedingMainLayer = this.FindLayer<layerBreedingMain>();
        }

        this.AddPhase(this.State_SaveFlag);
        this.AddPhase(this.State_MainSelectedEntry);
        this.AddPhase(this.State_MainSelectedFinished);
    }

    /// <summary>
    /// The dependent scene must be a SceneBreeding, otherwise GetScene logs an error and returns
    /// null.
    /// </summary>
    private T FindLayer<T>() where T : LayerBase
    {
        SceneBreeding scene = this.GetScene<SceneBreeding>();
        return scene.FindLayerComponent<T>();
    }

    private void State_SaveFlag()
    {
        this.phaseStateMachine.Begin = () => 
        {
            HttpConnectionBreedingSaveRenewalTutorialStep par = new HttpConnectionBreedingSaveRenewalTutorialStep();
            // Example: MainSelected sends 3. The callback advances whatever the result holds,
            // because the result isn't read.
            par.initSendData((int)tutorialStep);

            HttpConnection.CallBack callback = delegate(HttpConnectionScriptBase i_reuslt) {
                this.AdvanceNextPhase();
            };

            LayerConnection.ConnectionStart(par, callback);
        };
    }

    private void State_MainEntry()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            // Locks the scene and layer buttons so that only the comment window responds;
            // State_MainFinished undoes both.
            scene.EnableSceneAllButtons(false, true);
            breedingMainLayer.EnableAllButtons(false);
            
            string[] messages = { 
                "オーナー！種付けがもっと便利になりましたよ！",
                ""};
            
            this.AddComment(scene.AnchorUp, messages, "common_message_face_2_0", new Vector3(0f, 315f, 0f), Comment.WAIT_MODE.WINDOW);
        };
    }
    
    private void State_MainInduceSelect()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            
            string[] messages = { 
                "さっそく種牡馬を選んでみましょう！",
                ""};

            this.AddComment(scene.AnchorUp, messages, "common_message_face_2_0", new Vector3(0f, 315f, 0f), Comment.WAIT_MODE.WINDOW);

            // 上方向を向くカーソルを左に動かす
            this.SetCursor(-150f, -260f, 0f, scene.AnchorUp.transform);

            // Only the stallion select button is unlocked; this phase still advances when its
            // comment finishes.
            BreedingStallion breedingStallion = this.breedingMainLayer.GetComponentBreedingStallion;
            breedingStallion.SelectButtonEnabled = true;
        };
    }
    
    private void State_MainFinished()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            
            // Removes the comment and cursor before unlocking, then advances past the last phase
            // so the base ends the tutorial.
            this.DeleteComment();
            this.ClearCursor();
            scene.EnableSceneAllButtons(true, true);
            breedingMainLayer.EnableAllButtons(true);
            
            this.AdvanceNextPhase();
        };
    }

    private void State_SireSelectEntry()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            scene.EnableSceneAllButtons(false, true);
            breedingSelectLayer.EnableAllButtonsIncludeLayer(false);
            // The dialog's completion callback advances to State_SireSelectFinished, and every
            // button stays locked until then.
            this.StartTutorialTextureDialogBox(scene.gameObject, this.sireSelectImageUrls);
        };
    }

    private void State_SireSelectFinished()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            scene.EnableSceneAllButtons(true, true);
            breedingSelectLayer.EnableAllButtonsIncludeLayer(true);

            this.AdvanceNextPhase();
        };
    }

    private void State_MainSelectedEntry()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            scene.EnableSceneAllButtons(false, true);
            breedingMainLayer.EnableAllButtons(false);
            this.StartTutorialTextureDialogBox(scene.gameObject, this.mainSelectedImageUrls);
        };
    }

    private void State_MainSelectedFinished()
    {
        this.phaseStateMachine.Begin = () =>
        {
            SceneBreeding scene = this.GetScene<SceneBreeding>();
            scene.EnableSceneAllButtons(true, true);
            breedingMainLayer.EnableAllButtons(true);
            // This is the only finish phase that sets HideBreedComment to false.
            breedingMainLayer.HideBreedComment = false;

            this.AdvanceNextPhase();
        };
    }
}
