/*
 * Runs a two-phase tutorial on the offline race screen. The first phase locks the information
 * layer's buttons and shows an instruction comment. When that comment finishes, the second phase
 * enables only the race start button and highlights it with a pickup effect.
 * OnTutorialPhaseFinished re-enables every button on the layer.
 */
using UnityEngine;

public class OfflineRaceTutorialController : SceneTutorialController
{
	LayerOfflineRaceInformation layerOfflineRaceInformation;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void Initialize()
	{
		SceneOfflineRaceMain scene = GetScene<SceneOfflineRaceMain>();
		layerOfflineRaceInformation = scene.FindLayerComponent<LayerOfflineRaceInformation>();

        //フェーズ登録
        this.AddPhase(State_RaceDescription);
        this.AddPhase(State_RaceStart);
    }
    
    /// <summary>
    /// チュートリアル終了時  
    /// </summary>
    public override void OnTutorialPhaseFinished ()
    {
        base.OnTutorialPhaseFinished ();
		layerOfflineRaceInformation.EnableAllButtons(true);
    }

    /// <summary>
    /// オフラインレース説明画面実行.
    /// </summary>
    private void State_RaceDescription()
    {
		phaseStateMachine.Begin = () =>
        {
			SceneOfflineRaceMain scene = GetScene<SceneOfflineRaceMain>();

			layerOfflineRaceInformation.EnableAllButtons(false);

			string[] messages = {"さあ競馬場に着きました。\n今日がオーナーのデビュー戦ですね！","この画面では騎手に指示できます。", "この馬は先方での攻めが得意なので、[FFFF00]「先行」[FFFFFF]でいきましょう！","[FFFF00]レースを見る[-]ボタンをタッチすると\nいよいよレースが始まりますよ！"};
			AddComment(scene.AnchorUp, messages, "common_message_face_0_0", new Vector3(0f,390f,-300f), Comment.WAIT_MODE.WINDOW);
		};
    }

    /// <summary>
    /// 出走状態
    /// </summary>
    private void State_RaceStart()
    {
        phaseStateMachine.Begin = () =>
        {
			layerOfflineRaceInformation.EnableRaceStartButton(true);
			// The 272×98 size gives a pickup scale of 40.8×14.7. No code in this class advances
			// past this phase.
			PlayEffectPickUp(layerOfflineRaceInformation.RaceStartButtonObject, new Vector2(272, 98));
        };
    }


}
