/*
 * Shows a brood mare in the breeding screen. On top of the shared horse frame it shows whether the
 * mare is home-produced, and a row of generation sprites with counts. It also opens web views for
 * advice, generation info and the horse's details. Status arrives either as JSON, which the base
 * frame reads before the nested extra-data class parses its own two keys, or as status and extra
 * data that are already built. Either way the extra data ends up in broodMareExtraData, and
 * ApplyBreedingBroodMareExtraView redraws the caution object and generation slots from it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BreedingBroodMare : BreedingHorseFrame {

	#region BreedingBroodMareExtraData

	/// <summary>
	/// Holds the two brood-mare-only values read from the status JSON: a generation-to-count map
	/// and the home production flag.
	/// </summary>
	public class BreedingBroodMareExtraData {
		private bool isHomeProduction = false;
		private Dictionary<int, int> generationProgress = new Dictionary<int, int>();

		public bool IsHomeProduction {
			get { return this.isHomeProduction; }
		}

		public Dictionary<int, int> GenerationProgress {
			get { return this.generationProgress; }
		}

		/// <summary>
		/// A missing "generation_progress" key leaves the previous map in place, because the map is
		/// replaced only when the lookup is non-null. The flag is true only when
		/// "home_production_flag" parses to 1; a missing key falls back to 0, which means false.
		/// </summary>
		public void Apply(JSONObject i_json) {
			Dictionary<string, string> generationProgressDic = JsonUtility.getByJsonToDictionary (i_json, "generation_progress");

			if (generationProgressDic != null) {
				// Both keys and values go through int.Parse, so a non-integer entry throws a
				// FormatException instead of being skipped.
				this.generationProgress = generationProgressDic.ToDictionary (x => int.Parse (x.Key), x => int.Parse (x.Value));
			}

			this.isHomeProduction = JsonUtility.getByJsonToStringWithParseInteger (i_json, "home_production_flag", 0) == 1;
		}
	}

	#endregion

	#region Properties

	public bool BreedingAdviceButtonEnabled {
		set { UtilityNGUI.EnableUIButton(this.breedingAdviceButtonObject, value); }
	}

	public bool GenerationInfoButtonEnabled {
		set { UtilityNGUI.EnableUIButton(this.generationInfoButtonObject, value); }
	}

	public BreedingBroodMareExtraData BroodMareExtraData {
		get { return this.broodMareExtraData; }
	}

	#endregion

	[SerializeField] private GameObject breedingAdviceButtonObject = null;
	[SerializeField] private GameObject generationInfoButtonObject = null;
	[SerializeField] private GameObject notHomeProcutionCautionObject = null;

	private BreedingBroodMareExtraData broodMareExtraData = new BreedingBroodMareExtraData();

	[SerializeField] private List<UISprite> generationSpriteList = new List<UISprite>();
	[SerializeField] private List<UILabel> generationLabelList = new List<UILabel>();

	#region BreedingHorseFrame

	/// <summary>
	/// Click handlers are bound by method name through nameof, so renaming a handler keeps the
	/// binding. The base Awake runs after the extra buttons are registered.
	/// </summary>
	protected void Awake() {
		// ボタン登録
		UtilityNGUI.SetButtonMessageEvent (this.breedingAdviceButtonObject, this.gameObject, nameof (this.OnPushButtonBreedingAdvice), UIButtonMessage.Trigger.OnClick);
		UtilityNGUI.SetButtonMessageEvent (this.generationInfoButtonObject, this.gameObject, nameof (this.OnPushButtonGenerationInformation), UIButtonMessage.Trigger.OnClick);

		base.Awake ();
	}

	/// <summary>
	/// The base frame parses the shared fields first. The same extra-data instance is then refilled
	/// from the same JSON, and the view is redrawn.
	/// </summary>
	public override void ApplyStatus(ref JSONObject i_json) {
		base.ApplyStatus(ref i_json);

		this.broodMareExtraData.Apply (i_json);

		this.ApplyBreedingBroodMareExtraView (this.broodMareExtraData);
	}

	public void ApplyStatus(HorseStatusVisualizer.StatusData i_statusData, BreedingBroodMareExtraData i_broodMareExtraData) {
		// 馬のステータスを適用
		base.ApplyStatus (i_statusData);

		// Stores the caller's object rather than refilling the existing one, so BroodMareExtraData
		// returns that same reference afterwards.
		this.broodMareExtraData = i_broodMareExtraData;

		this.ApplyBreedingBroodMareExtraView (this.broodMareExtraData);
	}

	private void ApplyBreedingBroodMareExtraView(BreedingBroodMareExtraData i_broodMareExtraData) {
		// A null argument leaves the caution object and the generation slots exactly as they were.
		if (i_broodMareExtraData == null) {
			return;
		}

		// 在来注意表示
		if (this.notHomeProcutionCautionObject != null) {
			// The caution is shown when the mare is not home-produced.
			this.notHomeProcutionCautionObject.SetActivateSafety (!i_broodMareExtraData.IsHomeProduction);
		}

		// 世代ラベル
		if (this.generationSpriteList != null || this.generationLabelList != null) {
			int generationIndex = 0;
			// Generation entries fill sprite and label slots pair by pair, in the dictionary's
			// enumeration order. Filling stops when either list runs out of slots.
			foreach (var generation in i_broodMareExtraData.GenerationProgress) {
				if (this.generationSpriteList.Count <= generationIndex || this.generationLabelList.Count <= generationIndex) {
					break;
				}

				this.generationSpriteList [generationIndex].spriteName = "generation_element_" + generation.Key;
				this.generationSpriteList [generationIndex].MakePixelPerfect ();
				// A non-zero count is tinted yellow, and zero is tinted white. For example, key 3
				// with value 2 gives sprite "generation_element_3" and label "[FFFF00]2代[-]".
				string generationStr = generation.Value != 0 ? "[FFFF00]" : "[FFFFFF]";
				this.generationLabelList [generationIndex].text = generationStr + generation.Value + "代[-]";

				UtilityNGUI.ActivateWidgetObject (this.generationSpriteList [generationIndex], true);
				UtilityNGUI.ActivateWidgetObject (this.generationLabelList [generationIndex], true);

				generationIndex++;
			}

			// Slots left over after the last entry are hidden, so a shorter map does not leave
			// stale values from an earlier horse.
			for (int i = generationIndex; i < this.generationSpriteList.Count; i++) {
				UtilityNGUI.ActivateWidgetObject (this.generationSpriteList [i], false);
			}
			for (int i = generationIndex; i < this.generationLabelList.Count; i++) {
				UtilityNGUI.ActivateWidgetObject (this.generationLabelList [i], false);
			}
		}
	}

	protected override void OnPushButtonInformation() {
		base.OnPushButtonInformation ();

		// ホース情報
		int horseId = GetStatus().horseId;
		// Opens the information page only for a positive horse id, and asks it to hide the sell
		// button.
		if (horseId > 0) {
			string param = "status/horseinformationbreeding?horse_id=" + horseId + "&enables_sell_button=0";
			webView.LaunchMiniWebView ("情報", param);
		}
	}

	private void OnPushButtonBreedingAdvice() {
		SoundManager.playSe (SoundManager.SE.OK);
		webView.LaunchMiniWebView ("情報", "breed/advice");
	}

	private void OnPushButtonGenerationInformation() {
		SoundManager.playSe (SoundManager.SE.OK);
		webView.LaunchMiniWebView ("情報", "breed/generationInformation");
	}

	/// <summary>
	/// Extends the base toggle to the advice and generation-info buttons.
	/// </summary>
	public override void EnableAllButtons(bool i_enable) {
		base.EnableAllButtons (i_enable);

		this.BreedingAdviceButtonEnabled = i_enable;
		this.GenerationInfoButtonEnabled = i_enable;
	}

	#endregion

}
