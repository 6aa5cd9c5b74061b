/*
 * Runs a one-phase tutorial on the stallion awakening scene. Initialize caches the stallion select
 * layer and queues the self-introduction phase. That phase's Begin locks the scene's close button
 * and the layer's tutorial buttons, hides the face comment window and shows a run of comment
 * messages. When the comment finishes, the base class steps past the only phase.
 * OnTutorialPhaseFinished then restores the buttons and the face comment window, and the base
 * destroys this component.
 */
using UnityEngine;

/// <summary>
/// 種牡馬覚醒シーン用チュートリアル制御.
/// </summary>
public class AwakeningTutorialController : SceneTutorialController
{
	layerAwakeningStallionSelect awakeningStallionSelectLayer;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Initialize()
	{
		SceneStallionAwakening scene = GetScene<SceneStallionAwakening>();

		awakeningStallionSelectLayer = scene.FindLayerComponent<layerAwakeningStallionSelect>();

		AddPhase(State_SelfIntroductionEntry);
	}

	public override void OnTutorialPhaseFinished ()
	{
		base.OnTutorialPhaseFinished ();

		EnableAllButtons(true);

		// Reverses the hiding done in State_SelfIntroductionEntry.
		awakeningStallionSelectLayer.ActivateFaceCommentWindow = true;
	}
    
    /// <summary>
    /// 自己紹介実行.
    /// </summary>
    private void State_SelfIntroductionEntry()
    {
		phaseStateMachine.Begin = () =>
		{
			SceneStallionAwakening scene = GetScene<SceneStallionAwakening>();

			EnableAllButtons (false);
			awakeningStallionSelectLayer.ActivateFaceCommentWindow = false;

			string[] messages = {"はじめまして、オーナー！","今まで海外で競走馬の配合について学んでいて、","日本に帰ってきてこの牧場で配合のお手伝いをさせていただくことになりました。","よろしくおねがいいたしますね。","ここではレジェンドカップで獲得した名馬のカップを使用することで、","オーナーの種牡馬を覚醒させたり、覚醒した種牡馬を強化したりできます。","覚醒させることで獲得したアビリティを使って、最強馬を目指しましょう！",""};
			AddComment(scene.AnchorUp, messages, "common_message_face_3_0", new Vector3(0f,320f,-300f), Comment.WAIT_MODE.WINDOW);
		};
    }

	void EnableAllButtons(bool i_enable)
	{
		SceneStallionAwakening scene = GetScene<SceneStallionAwakening>();

		scene.enableCloseButton(i_enable, false);
		awakeningStallionSelectLayer.SwitchToEnableButtonsOnTutorial(i_enable);
	}




}
