/*
 * Shows the expected foal of a chosen brood mare and stallion. The display has a name label, a
 * lineage label, breed-effect and inbreeding pages, and one or more ability pages. The user
 * browses these pages left and right as a looping carousel. ApplyStatus fills every page, builds
 * ability pages from a prefab and snaps back to the first page. ResetStatus clears everything and
 * returns the ids to INVALID_VALUE. Paging moves switchRoot itself along local X through a
 * BezierTransformer that the SwitchingEffect coroutine drives. Pages sit 640 units apart, and
 * switchingObjectList, switchingTitleList and currentSwitchingIndex are read together by index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(BreedEffectVisualizer))]
public class BreedingChild : BreedingHorseFrame {

	/// <summary>
	/// Marks an unset horse id. The detail and event handlers, and the event button visibility, all
	/// check for it.
	/// </summary>
	private const int INVALID_VALUE = -1;
	/// <summary>
	/// Also used to recognise instantiated ability pages by their "(Clone)" name suffix.
	/// </summary>
	private const string BREEDING_CHILD_ABILITY_PREFAB_NAME = "BreedingChildAbility";

	#region Properties
	public bool DetailButtonEnabled {
		set { UtilityNGUI.EnableUIButton (this.detailButtonObject, value); }
	}

	public bool EvaluationButtonEnabled {
		set { UtilityNGUI.EnableUIButton (this.evaluationButtonObject, value); }
	}

	public BreedEffectVisualizer GetComponentBreedEffectVisualizer {
		get {
			return this.gameObject.GetComponent<BreedEffectVisualizer> ();
		}
	}
	#endregion

	[SerializeField] private UILabel pseudonymLabel = null;
	[SerializeField] private UILabel phylesisLabel = null;
	[SerializeField] private GameObject evaluationButtonObject = null;
	[SerializeField] private UILabel noStatusCommentLabel = null;
	[SerializeField] private GameObject switchRoot = null;
	[SerializeField] private UIButton switcherLeft = null;
	[SerializeField] private UIButton switcherRight = null;
	[SerializeField] private GameObject eventButtonObject = null;
	[SerializeField] private UILabel switchingTitleLabel = null;
	[SerializeField] private GameObject breedEffectObject = null;
	[SerializeField] private GameObject inbreedEffectObject = null;
	[SerializeField] private GameObject inbreedEmptyObject = null;
	[SerializeField] private GameObject detailButtonObject = null;
	[SerializeField] private UIPageCounter pageCounter = null;

	private int broodMareId = BreedingChild.INVALID_VALUE;
	private int stallionId = BreedingChild.INVALID_VALUE;
	/// <summary>
	/// Read only by ChangeEventButtonState, which runs at the end of ApplyStatus and ResetStatus.
	/// Setting the flag therefore takes effect on the next of those calls.
	/// </summary>
	public bool eventButtonFlag = false;

	/// <summary>
	/// Null until Start collects the children of switchRoot. ApplyStatus and the switchers index
	/// into it, so Start must run before any of them.
	/// </summary>
	private List<GameObject> switchingObjectList = null;
	private List<string> switchingTitleList = new List<string> ();
	private int currentSwitchingIndex = 0;

	protected void Awake() {
		base.Awake ();
		UtilityNGUI.SetButtonMessageEvent(this.evaluationButtonObject, this.gameObject, nameof(this.OnPushButtonEvaluation), UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(this.eventButtonObject, this.gameObject, nameof(this.OnPushButtonEvent), UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent(this.detailButtonObject, this.gameObject, nameof(this.OnPushButtonDetail), UIButtonMessage.Trigger.OnClick);

		// The detail button stays hidden until a pair of horses has been applied.
		this.ActivateButtons(false);
	}

	protected void Start() {
		base.Start ();

		// 切り替え処理
		if (this.switchRoot != null) {
			// Adds a BezierTransformer only if none is present. It is set up for a single
			// quadratic move of local X that starts when SwitchingEffect asks, not by itself.
			if (this.switchRoot.GetComponent<BezierTransformer> () == null) {
				var transformer = this.switchRoot.AddComponent<BezierTransformer> ();
				transformer.autoStart = false;
				transformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;
				transformer.transformType = BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION;
				transformer.directionType = BezierTransformer.DIRECTION_TYPE.X;
				transformer.isLoop = false;
				transformer.isPingPong = false;
			}

			// Only direct children of switchRoot become pages, so nested objects inside a page are
			// not counted.
			this.switchingObjectList = UtilityFunction.getChildrenWithoutGrandchild (this.switchRoot);
		}

		// 左ボタン
		if (this.switcherLeft != null) {
			UtilityNGUI.SetButtonMessageEvent (this.switcherLeft.gameObject, this.gameObject, nameof (this.OnPushSwitcherLeft), UIButtonMessage.Trigger.OnClick);
			// Both arrows start hidden, and FinishSwitchingMove shows them once a page is settled.
			this.switcherLeft.gameObject.SetActive (false);
		}

		// 右ボタン
		if (this.switcherRight != null) {
			UtilityNGUI.SetButtonMessageEvent (this.switcherRight.gameObject, this.gameObject, nameof (this.OnPushSwitcherRight), UIButtonMessage.Trigger.OnClick);
			this.switcherRight.gameObject.SetActive (false);
		}

		this.noStatusCommentLabel.gameObject.SetActive (true);
	}

	/// <summary>
	/// Convenience overload that converts the breed-effect JSON through the attached
	/// BreedEffectVisualizer and then applies it.
	/// </summary>
	public void ApplyStatus(HorseStatusVisualizer.StatusData i_broodMareStatusData, HorseStatusVisualizer.StatusData i_stallionStatusData, JSONObject breedEffectDataJson) {
		var breedEffect = this.gameObject.GetComponent<BreedEffectVisualizer> ();

		this.ApplyStatus (i_broodMareStatusData, i_stallionStatusData, breedEffect.ConvertJsonToBreedEffectData (breedEffectDataJson));
	}

	public void ApplyStatus(HorseStatusVisualizer.StatusData i_broodMareStatusData, HorseStatusVisualizer.StatusData i_stallionStatusData, BreedEffectVisualizer.BreedEffectData i_breedEffectData) {
		this.ActivateButtons(true);
		this.noStatusCommentLabel.gameObject.SetActive(false);

		if (this.pseudonymLabel != null) {
			// Labels the foal as the mare's name, then "の", then the last two digits of next year.
			// For example, calendar year 7 gives "8", and year 99 gives (100 % 100) = "0", with no
			// zero padding.
			this.pseudonymLabel.text = i_broodMareStatusData.name + "の" + ((SingletonMonoBehaviour<DataManager>.Instance.calender.year + 1) % 100).ToString();
		}

		if (this.phylesisLabel != null) {
			this.phylesisLabel.text = i_stallionStatusData.rankPhylesis;
		}

		var breedEffect = this.gameObject.GetComponent<BreedEffectVisualizer> ();
		breedEffect.Apply (i_breedEffectData);

		this.broodMareId = i_broodMareStatusData.horseId;
		this.stallionId = i_stallionStatusData.horseId;

		this.switchingTitleList = new List<string> ();

		// Counts pages as they are laid out. Each new page is placed at switchingNum × 640, and
		// the final total sizes the page counter.
		int switchingNum = 0;

		this.breedEffectObject.transform.SetLocalPositionX (0);
		this.breedEffectObject.SetActivateSafety (true);
		this.switchingTitleList.Add ("発生する配合効果");
		switchingNum++;

		// The inbreeding page stays active even when there is no inbreeding. In that case its
		// inbreedEmptyObject is shown instead.
		this.inbreedEffectObject.transform.SetLocalPositionX (640);
		this.inbreedEffectObject.SetActivateSafety (true);
		bool isActivateInbreedEmpty = i_breedEffectData.inbreedEffectList == null || i_breedEffectData.inbreedEffectList.Count == 0;
		this.inbreedEmptyObject.SetActivateSafety (isActivateInbreedEmpty);
		this.switchingTitleList.Add ("発生するインブリード");
		switchingNum++;

		// Must come after the two fixed pages, so that ability pages take positions and titles
		// from index 2 onward.
		this.ApplyAbility (i_broodMareStatusData, i_stallionStatusData, ref switchingNum);

		if (this.pageCounter != null) {
			this.pageCounter.CreatePageCounter (switchingNum);
		}

		// Snaps switchRoot back to 0 and settles on page 0, which also hides every other page.
		this.ResetSwitching ();
		this.ChangeEventButtonState ();
	}

	// 子アビリティPrefabが既に登録されている場合削除する。
	private void RemoveAbilityPrefabFromSwitchingObjectList() {
		// Unity names an Instantiate result after its prefab plus "(Clone)". Those names pick out
		// ability pages made by an earlier ApplyAbility.
		List<GameObject> prefabList = this.switchingObjectList.Where (x => x.name == BreedingChild.BREEDING_CHILD_ABILITY_PREFAB_NAME + "(Clone)").ToList();

		foreach (GameObject prefabObject in prefabList) {
			// Each page is removed from the list before it is destroyed, because Unity's Destroy
			// only takes effect later in the frame.
			this.switchingObjectList.Remove (prefabObject);
			Destroy (prefabObject);
		}
	}

	private void ApplyAbility(HorseStatusVisualizer.StatusData i_broodMareStatusData, HorseStatusVisualizer.StatusData i_stallionStatusData, ref int i_switchingNum) {
		this.RemoveAbilityPrefabFromSwitchingObjectList ();

		// 牡馬と牝馬のアビリティ情報リストを取得する。
		List<AbilityVisualizer.AbilityInformation> stallionAbilityInfoList = this.GetChildAbilityInformationList (i_stallionStatusData);
		List<AbilityVisualizer.AbilityInformation> broodMareAbilityInfoList = this.GetChildAbilityInformationList (i_broodMareStatusData);

		// どちらもアビリティが存在しない場合は何もしない。
		var abilityCount = broodMareAbilityInfoList.Count > stallionAbilityInfoList.Count ? broodMareAbilityInfoList.Count : stallionAbilityInfoList.Count;
		if (abilityCount == 0) {
			return;
		}

		var prefab = Resources.Load("prefabs/Layout/Breeding/" + BreedingChild.BREEDING_CHILD_ABILITY_PREFAB_NAME);

		// アビリティ数に応じてLayoutを作成する。
		var layoutMaxNum = Mathf.CeilToInt (abilityCount / 2.0f);
		var createdObject = new List<GameObject> ();
		for (var i = 0; i < layoutMaxNum; i++) {
			GameObject abilityObject = Instantiate (prefab) as GameObject;
			abilityObject.transform.SetParentNormalize (this.switchRoot.transform);

			// UIPanelコンポーネントはスクロールしないため削除する。
			Destroy (abilityObject.GetComponent<UIPanel>());

			createdObject.Add (abilityObject);
			// Titles are numbered only when there is more than one page. One page is titled
			// "アビリティ", and three pages are titled "アビリティ1" to "アビリティ3".
			string postfix = 1 >= layoutMaxNum ? string.Empty : (i+1).ToString();
			this.switchingTitleList.Add ("アビリティ" + postfix);
			abilityObject.transform.SetLocalPositionX ((i_switchingNum) * 640);
			// A local Z of -1 puts the ability page slightly in front of the other pages.
			abilityObject.transform.SetLocalPositionZ (-1);
			i_switchingNum++;
		}
		this.switchingObjectList.AddRange (createdObject);

		// FrameAbilityの初期化を行う。
		for (var i = 0; i < createdObject.Count; i++) {
			GameObject abilityObject = createdObject [i];

			// 牡馬アビリティの初期化
			List<FrameAbility> sireFrameAbilityList = UtilityFunction.findInChildren<FrameAbility>(abilityObject.transform.Find("SireAbility").gameObject);
			this.ApplyFrameAbility (sireFrameAbilityList, stallionAbilityInfoList, i);

			// 牝馬アビリティの初期化
			List<FrameAbility> broodMareFrameAbilityList = UtilityFunction.findInChildren<FrameAbility>(abilityObject.transform.Find("BroodMareAbility").gameObject);
			this.ApplyFrameAbility (broodMareFrameAbilityList, broodMareAbilityInfoList, i);
		}

	}

	private void ApplyFrameAbility(List<FrameAbility> i_frameAbilityList, List<AbilityVisualizer.AbilityInformation> i_abilityInfoList, int i_abilityObjectIndex) {
		for (var i = 0; i < i_frameAbilityList.Count; i++) {
			FrameAbility frameAbility = i_frameAbilityList [i];

			// Maps a slot to a list index as page × slots per page + slot. With 2 slots, page 1
			// slot 0 reads index 2, and slots past the end of the list are hidden.
			var abilityIndex = i_abilityObjectIndex * i_frameAbilityList.Count + i;

			if (i_abilityInfoList.Count <= abilityIndex) {
				frameAbility.gameObject.SetActivateSafety (false);
				continue;
			}

			frameAbility.Apply (i_abilityInfoList[abilityIndex]);
		}
	}

	private List<AbilityVisualizer.AbilityInformation> GetChildAbilityInformationList(HorseStatusVisualizer.StatusData i_statusData) {
		List<AbilityVisualizer.AbilityInformation> abilityInfoList = new List<AbilityVisualizer.AbilityInformation> ();

		// 受け継ぐアビリティのみに限定する。
		i_statusData.abilityInformationList.ForEach (x => {
			if (!x.IsInheritAbility()) {
				return;
			}
			var newAbilityInfo = x.Clone();
			// For a horse whose parsed sex equals DataDefine.Sex.female, a blue plate is shown
			// red.
			if (int.Parse (i_statusData.sex) == (int)DataDefine.Sex.female && newAbilityInfo.plateColorType == AbilityVisualizer.PlateColorType.Color_Blue) {
				newAbilityInfo.plateColorType = AbilityVisualizer.PlateColorType.Color_Red;
			}
			abilityInfoList.Add(newAbilityInfo);
		});

		return abilityInfoList;
	}

	private void SwitchingTitleLabelText(int i_switchingIndex) {
		// Returns without change when there is no label or no title at that index.
		if (this.switchingTitleLabel == null || this.switchingTitleList.Count <= i_switchingIndex) {
			return;
		}

		this.switchingTitleLabel.text = this.switchingTitleList [i_switchingIndex];
	}

	public void ResetSwitching() {
		var switchingEffectParameter = new SwitchingEffectParameter ();
		switchingEffectParameter.isReset = true;

		// Page 0 is activated before the move so that it is visible when the root lands at 0.
		this.switchingObjectList [0].SetActivateSafety (true);

		switchingEffectParameter.switchingFinishedCallback = () => {
			this.FinishSwitchingMove (0);
		};

		// The coroutine is started by its name string, so renaming SwitchingEffect would stop this
		// call from finding it.
		StartCoroutine ("SwitchingEffect", switchingEffectParameter);
	}

	private void FinishSwitchingMove(int i_switchingIndex) {
		this.currentSwitchingIndex = i_switchingIndex;
		this.SwitchingTitleLabelText (this.currentSwitchingIndex);
		this.ActivateSwitcherByIndex ();

		// Only the settled page stays active. Neighbouring pages are reactivated just before each
		// move.
		for (int i = 0; i < this.switchingObjectList.Count; i++ ) {
			if (i == this.currentSwitchingIndex) {
				continue;
			}
			this.switchingObjectList [i].SetActivateSafety (false);
		}

		if (this.pageCounter != null) {
			this.pageCounter.ChangePageNum (this.currentSwitchingIndex);
		}
	}

	private void ActivateSwitcherByIndex(){
		this.switcherLeft.gameObject.SetActive (true);
		this.switcherRight.gameObject.SetActive (true);

		// With one page or none there is nothing to switch to, so both arrows are hidden again.
		if (this.switchingObjectList.Count <= 1) {
			this.switcherLeft.gameObject.SetActive (false);
			this.switcherRight.gameObject.SetActive (false);
			return;
		}
	}

	public void ResetStatus() {
		this.ActivateButtons (false);

		this.switchingTitleList = new List<string> ();
		this.switchingTitleLabel.text = string.Empty;

		if (this.pseudonymLabel != null) {
			this.pseudonymLabel.text = string.Empty;
		}
		if (this.phylesisLabel != null) {
			this.phylesisLabel.text = string.Empty;
		}

		this.breedEffectObject.SetActivateSafety (false);
		this.inbreedEffectObject.SetActivateSafety (false);
		// Ability pages are destroyed, but the two fixed pages stay in switchingObjectList and are
		// only hidden.
		this.RemoveAbilityPrefabFromSwitchingObjectList ();
		this.currentSwitchingIndex = 0;

		this.switcherLeft.gameObject.SetActivateSafety (false);
		this.switcherRight.gameObject.SetActivateSafety (false);

		if (this.pageCounter != null) {
			this.pageCounter.Reset ();
		}

		this.eventButtonFlag = false;
		this.ChangeEventButtonState ();

		this.noStatusCommentLabel.gameObject.SetActivateSafety (true);

		var breedeffect = this.gameObject.GetComponent<BreedEffectVisualizer>();
		breedeffect.Reset ();

		// With both ids invalid, the detail and event handlers return without opening anything.
		this.broodMareId = BreedingChild.INVALID_VALUE;
		this.stallionId = BreedingChild.INVALID_VALUE;
	}

	public void ShowBreedComment() {
		var breedEffect = this.gameObject.GetComponent<BreedEffectVisualizer> ();
		// A comment is added only when breed data exists and it reports some effect.
		if (breedEffect.BreedData != null && breedEffect.BreedData.HasAnythingBreedEffect ()) {
			this.AddComment (this.LeadToBreedComments(), "common_message_face_2_0", true);
		}
	}

	private void ActivateButtons(bool i_activate) {
		this.detailButtonObject.SetActive (i_activate);
	}

	public override void EnableAllButtons(bool i_enable) {
		base.EnableAllButtons (i_enable);

		this.DetailButtonEnabled = i_enable;
	}

	private void OnPushButtonEvaluation() {
		SoundManager.playSe (SoundManager.SE.OK);
		this.ShowBreedComment ();
	}

	private void OnPushButtonEvent() {
		SoundManager.playSe (SoundManager.SE.OK);

		// The sound plays even when no pair is set and nothing opens.
		if (this.broodMareId == BreedingChild.INVALID_VALUE || this.stallionId == BreedingChild.INVALID_VALUE) {
			return;
		}

		// Passes the brood mare id as mhid and the stallion id as fhid.
		string param = "?mhid=" + this.broodMareId + "&fhid=" + this.stallionId;
		webView.LaunchMiniWebView ("イベント", "breed/event" + param);
	}

	private void OnPushButtonDetail() {
		SoundManager.playSe (SoundManager.SE.OK);

		if (this.broodMareId == BreedingChild.INVALID_VALUE || this.stallionId == BreedingChild.INVALID_VALUE) {
			return;
		}

		string param = "breed/childInformation" + "?mhid=" + this.broodMareId + "&fhid=" + this.stallionId;
		webView.LaunchMiniWebView ("情報", param);
	}

	private void ChangeEventButtonState() {
		// The event button is visible only when eventButtonFlag is set and both horse ids are
		// valid.
		if (!this.eventButtonFlag || this.broodMareId == BreedingChild.INVALID_VALUE || this.stallionId == BreedingChild.INVALID_VALUE) {
			this.eventButtonObject.SetActivateSafety (false);
			return;
		}

		this.eventButtonObject.SetActivateSafety (true);
	}

	private void OnPushSwitcherLeft() {
		// The left arrow stays disabled until the move's callback re-enables it.
		this.switcherLeft.isEnabled = false;
		SwitchingEffectParameter effectParam = new SwitchingEffectParameter ();

		var nextSwitchingIndex = 0;
		if (0 < this.currentSwitchingIndex) {
			nextSwitchingIndex = this.currentSwitchingIndex - 1;
		} else {
			var lastIndex = this.switchingObjectList.Count - 1;
			nextSwitchingIndex = lastIndex;

			// 最終要素へ即座に移動し、表示だけを地続きに見せてループ表示できるようにする。
			this.SetTransformerPositionX (-640 * this.switchingObjectList.Count);
		}

		effectParam.moveValue = 640;
		this.switchingObjectList [nextSwitchingIndex].SetActivateSafety (true);

		effectParam.switchingFinishedCallback = () => {
			this.switcherLeft.isEnabled = true;
			this.FinishSwitchingMove(nextSwitchingIndex);
		};
		StartCoroutine ("SwitchingEffect", effectParam);
	}

	private void OnPushSwitcherRight() {
		this.switcherRight.isEnabled = false;
		SwitchingEffectParameter effectParam = new SwitchingEffectParameter ();

		var nextSwitchingIndex = 0;
		if (this.currentSwitchingIndex < this.switchingObjectList.Count - 1) {
			nextSwitchingIndex = this.currentSwitchingIndex + 1;
		} else {
			nextSwitchingIndex = 0;

			// Wrap from the last page to page 0. The root jumps to 640 and then moves -640 to 0,
			// showing page 0 as if it followed the last page.
			this.SetTransformerPositionX (640);
		}

		effectParam.moveValue = -640;
		this.switchingObjectList [nextSwitchingIndex].SetActivateSafety (true);

		effectParam.switchingFinishedCallback = () => {
			this.switcherRight.isEnabled = true;
			this.FinishSwitchingMove (nextSwitchingIndex);
		};
		StartCoroutine ("SwitchingEffect", effectParam);
	}

	private void SetTransformerPositionX(float i_position) {
		var transformer = this.switchRoot.GetComponent<BezierTransformer> ();
		transformer.transform.SetLocalPositionX (i_position);
	}

	/// <summary>
	/// 切り替えエフェクトを再生を取り扱うコルーチン
	/// </summary>
	/// <param name="i_parameter">再生に必要なデータ</param>
	private IEnumerator SwitchingEffect(SwitchingEffectParameter i_parameter) {

		BezierTransformer transformer = switchRoot.GetComponent<BezierTransformer> ();

		// A normal switch puts the control point at the start, which gives a quadratic move of
		// moveValue along X. A reset instead targets 0 with effectTime set to zero.
		if (!i_parameter.isReset) {
			transformer.pointX.point_0 = transformer.transform.localPosition.x;
			transformer.pointX.point_1 = transformer.transform.localPosition.x;
			transformer.pointX.point_2 = transformer.transform.localPosition.x + i_parameter.moveValue;
		} else {
			transformer.pointX.point_0 = transformer.transform.localPosition.x;
			transformer.pointX.point_1 = 0;
			transformer.pointX.point_2 = 0;

			i_parameter.effectTime = 0;
		}
		transformer.StartTransform (i_parameter.effectTime, null);

		// Waits one frame at a time until the transformer reports that it is finished, then runs
		// the callback.
		while (!transformer.IsTransformFinished ()) {
			yield return null;
		}

		if (i_parameter.switchingFinishedCallback != null) {
			i_parameter.switchingFinishedCallback ();
		}

		yield return null;
	}

	/// <summary>
	/// 子のお知らせ表示の処理
	/// </summary>
	private string[] LeadToBreedComments() {

		List<string> listComments = new List<string>();

		// 子が生まれる
		BreedEffectVisualizer.BreedEffectData breedData = this.GetComponentBreedEffectVisualizer.BreedData;


		// With no breed-effect icons the result is an empty array.
		if ( breedData.iconIdList.Count <= 0 )
		{
			return listComments.ToArray();
		}

		// A bad breed gives only the warning about strong inbreeding, and no recommendation
		// comment.
		if (breedData.IsBadBreed()) {
			listComments.Add("濃いインブリードが発生していますね。競走馬の能力を大きく低下させるので、オススメはできません…。");
			return listComments.ToArray();
		}

		// オススメ度
		listComments.Add(UtilityProject.getBreedComment(breedData.sortIconIdList.First(), breedData.inbreedHorseName));

		return listComments.ToArray();
	}

	/// <summary>
	/// Settings for one SwitchingEffect run. moveValue is the X offset, and effectTime is the
	/// duration passed to StartTransform.
	/// </summary>
	private class SwitchingEffectParameter {

		public float moveValue = 0;
		public float effectTime = 0.2f;
		public bool isReset = false;
		public System.Action switchingFinishedCallback = null;

		public SwitchingEffectParameter() {
		}
	}
}
