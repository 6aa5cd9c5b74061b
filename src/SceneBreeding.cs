/*
 * Runs the breeding scene with a main layer and a stallion-select layer, both added in Awake, and
 * shows the main one first from Start. State the layers have in common sits in one ShareData,
 * which starts from the brood mare already stored in DataManager. ApplyRenewalTutorial supplies
 * the pending renewal tutorial steps. They are tried again after each finished layer switch, with
 * one controller component at a time and each step played at most once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 種付けシーン.
/// 種付けメインと種牡馬選択のレイヤーを切り替え、選んだ母馬・種牡馬などをレイヤー間で共有する.
/// </summary>
public class SceneBreeding : MultiSwitchingLayerSceneBase
{
	/// <summary>
	/// レイヤーがフォーカスを得た時に何をするか.
	/// </summary>
	public class FocusParameter
	{
		public enum FOCUS_STATAUS
		{
			STATUS_NO_CHANGE,	// 何もしない
			STATUS_SHARE,		// 共有データで表示を作り直す
			STATUS_REFRESH,		// サーバに問い合わせ直す
		}

		public FOCUS_STATAUS status = FOCUS_STATAUS.STATUS_NO_CHANGE;
	}

	/// <summary>
	/// レイヤー間で共有するデータ.
	/// </summary>
	public class ShareData
	{
		public int selectedBroodMareId = -1;													// 選んだ母馬 (-1は未選択)
		public HorseStatusVisualizer.StatusData selectedBroodMareStatus = null;				// 母馬のステータス
		public BreedingBroodMare.BreedingBroodMareExtraData broodMareExtraData = null;		// 母馬の追加情報
		public HorseStatusVisualizer.StatusData selectedStallionStatus = null;				// 選んだ種牡馬のステータス
		public BreedEffectVisualizer.BreedEffectData breedEffectData = null;				// 配合効果
		public bool whetherLeaveBreeding = false;											// おまかせ (狙い) で選んだか
		public FocusParameter layerMainFocusParameter = new FocusParameter();				// メインレイヤー
		public FocusParameter layerSelectFocusParameter = new FocusParameter { status = FocusParameter.FOCUS_STATAUS.STATUS_REFRESH };	// 選択レイヤー (初めて開く時はサーバに問い合わせる)
	}

	/// <summary>
	/// Created with the scene. A mare id of -1 and null statuses mean nothing has been picked yet.
	/// </summary>
	public ShareData shareData = new ShareData();

	private GameObject anchorUpObject;
	private GameObject mainLayerObject;
	private GameObject selectLayerObject;

	// まだ見せていないリニューアルチュートリアル
	private List<BreedingRenewalTutorialController.TutorialStep> renewalTutorialSteps = new List<BreedingRenewalTutorialController.TutorialStep>();

	/// <summary>
	/// Null until Awake has found the child named Anchor(Up).
	/// </summary>
	public GameObject AnchorUp { get { return this.anchorUpObject; } }

	protected override void Awake()
	{
		base.Awake();

		ResolutionSupport.Instance().changeTabletSupport(false, false);

		this.anchorUpObject = UtilityFunction.findChildGameObject(transform, "Anchor(Up)");
		ResolutionSupport.entryAnchorUp(this.anchorUpObject, false);

		// 牧場で選んだ母馬
		this.shareData.selectedBroodMareId = SingletonMonoBehaviour<DataManager>.Instance.breedingInfo.selectedBroodMareId;

		this.mainLayerObject = this.AddLayer(Define.LAYER_NAME_BREEDING_MAIN);
		this.selectLayerObject = this.AddLayer(Define.LAYER_NAME_BREEDING_SELECT);
	}

	protected override void Start()
	{
		base.Start();

		// Hooked here so that each finished layer switch gets a chance to start a pending tutorial
		// step.
		this.OnSwitchFinishedEvent += this.PlayRenewalTutorial;

		SwitchLayer(this.mainLayerObject.name, false, true);
	}

	protected virtual void Update()
	{
		if(UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			// 種牡馬選択からはメインへ戻る
			if(this.ActiveLayerObject != null && this.ActiveLayerObject == this.selectLayerObject)
			{
				SoundManager.playSe(SoundManager.SE.BACK);
				this.BackLayer(false);
			}
			else
			{
				OnPushButtonClose();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp(this.anchorUpObject);
		}
	}

	public override void SceneActivated()
	{
		base.SceneActivated();
		ResolutionSupport.Instance().changeTabletSupport(false, false);
	}

	/// <summary>
	/// シーンのボタン (戻る・閉じる) の有効・無効.
	/// </summary>
	public void EnableSceneAllButtons(bool i_enable, bool i_immediate)
	{
		this.EnableBackAndCloseButton(i_enable, i_immediate);
	}

	/// <summary>
	/// サーバから受け取ったリニューアルチュートリアルの段階 (まだ見せていないもの) を設定し、
	/// 今のレイヤーに合うものがあれば始める. 残りはレイヤーを切り替えた時に始める.
	/// </summary>
	public void ApplyRenewalTutorial(List<int> i_stepList)
	{
		this.renewalTutorialSteps.Clear();
		if(i_stepList != null)
		{
			foreach(int step in i_stepList)
			{
				// Each int from the list is cast straight to a step. An int that matches none of
				// the three steps chosen below stays in the list and never plays.
				this.renewalTutorialSteps.Add((BreedingRenewalTutorialController.TutorialStep)step);
			}
		}
		// Called at once, so a step that fits the current layer does not wait for the next switch.
		this.PlayRenewalTutorial();
	}

	private void PlayRenewalTutorial()
	{
		// チュートリアルは一度に一つ
		if(this.renewalTutorialSteps.Count <= 0 || this.GetComponent<BreedingRenewalTutorialController>() != null)
		{
			return;
		}
		// With no active layer there is nothing to match a step against, so the steps stay for a
		// later call.
		if(this.ActiveLayerObject == null)
		{
			return;
		}

		BreedingRenewalTutorialController.TutorialStep step;
		// The step comes from what is on screen: the select layer gives SireSelect, the main layer
		// with no chosen stallion gives Main, and the main layer with a stallion gives
		// MainSelected.
		if(this.ActiveLayerObject == this.selectLayerObject)
		{
			step = BreedingRenewalTutorialController.TutorialStep.SireSelect;
		}
		else if(this.shareData.selectedStallionStatus == null)
		{
			step = BreedingRenewalTutorialController.TutorialStep.Main;
		}
		else
		{
			step = BreedingRenewalTutorialController.TutorialStep.MainSelected;
		}
		// Remove both tests for the step and consumes it, so each step plays at most once. For
		// example, with Main and SireSelect pending on the main layer and no stallion chosen, Main
		// plays and SireSelect waits for the select layer.
		if(!this.renewalTutorialSteps.Remove(step))
		{
			return;
		}

		// The controller is added to the scene object itself, which is the component the guard
		// above checks to keep to one tutorial at a time.
		var tutorialController = this.gameObject.AddComponent<BreedingRenewalTutorialController>();
		tutorialController.PlayByTutorialStep(this, step);
	}
}
