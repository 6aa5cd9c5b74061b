/*
 * Shows one sire candidate. ApplyStatus feeds the JSON to a status visualizer and its "breed_data"
 * part to a breed effect visualizer. It then shows either the select button or the disallow
 * button, based on the bad-breed flag, and writes the remaining breeding count on the visible one.
 * ChangeView shows the panel group for one view type. Select clicks raise an event carrying this
 * frame, disallow clicks open an OK dialog saying the inbreeding is too strong, and the
 * information button opens the horse card in a mini web view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HorseStatusVisualizer))]
[RequireComponent(typeof(BreedEffectVisualizer))]
public class FrameSireParam : UIScrollItem 
{
	[Serializable]
	public class SwitchingPanelData
	{
		[SerializeField]
		SireViewType viewType;
		[SerializeField]
		List<GameObject> panelObjArray = new List<GameObject>();

		public SireViewType ViewType
		{
			get { return viewType; }
		}

		public void ChangeView(bool i_flag)
		{
			panelObjArray.ForEach(x => x.SetActivateSafety(i_flag));
		}
	}

	/// <summary>
	/// MAX_NUM equals the number of view types.
	/// </summary>
	public enum SireViewType
	{
		STATUS = 0,
		SKILL,
		INBREED,
		BREED_EFFECT,
		ABILITY,
		MAX_NUM,
	}

	public event Action<FrameSireParam> OnSelectButtonEvent
	{
		add	{ onSelectButtonEvent += value; }
		remove { onSelectButtonEvent -= value; }
	}

	[SerializeField]
	HorseStatusVisualizer statusVisualizer;
	[SerializeField]
	BreedEffectVisualizer breedEffectVisualizer;
	[SerializeField]
	protected GameObject informationButtonObject;
	[SerializeField]
	UIButtonMessage selectButtonMessage;
	[SerializeField]
	UIButtonMessage disAllowButtonMessage;
	[SerializeField]
	protected List<SwitchingPanelData> switchingPanelDataList = new List<SwitchingPanelData>();

	event Action<FrameSireParam> onSelectButtonEvent;

	protected override void Awake() 
	{
		base.Awake();
		IgnoreScreenOut = false;
		UtilityNGUI.SetButtonMessageEvent(informationButtonObject, gameObject, "OnPushButtonInformation");
		UtilityNGUI.SetButtonMessageEvent(selectButtonMessage, gameObject, "OnPushButtonSelect");
		UtilityNGUI.SetButtonMessageEvent(disAllowButtonMessage, gameObject, "OnPushButtonDisAllow");
	}

	/// <summary>
	/// JSONからステータス設定
	/// </summary>
	public void ApplyStatus(ref JSONObject i_json)
	{		
		statusVisualizer.Apply(ref i_json);
		breedEffectVisualizer.Apply(JsonUtility.getByJsonToJSONObject(i_json, "breed_data"));

		var selectButtonObj = selectButtonMessage.gameObject;
		var disAllowButtonObj = disAllowButtonMessage.gameObject;
		UILabel validLabel = null;

		// A flag of 1 blocks breeding with this sire; any other value allows it.
		if(breedEffectVisualizer.BreedData.badBreedFlag == 1)
		{
			selectButtonObj.SetActive(false);
			disAllowButtonObj.SetActive(true);
			validLabel = disAllowButtonObj.transform.Find("Label(BreedingCount)").GetComponent<UILabel>();
		}
		else
		{
			selectButtonObj.SetActive(true);
			disAllowButtonObj.SetActive(false);
			validLabel = selectButtonObj.transform.Find("Label(BreedingCount)").GetComponent<UILabel>();
		}
		// The count goes on whichever button is visible; for example, breeding_count 3 gives
		// "残り3".
		if(validLabel != null)
			validLabel.text = "残り" + JsonUtility.getByJsonToString(i_json, "breeding_count");
	}

	/// <summary>
	/// ステータス取得
	/// </summary>
	public HorseStatusVisualizer.StatusData GetStatus()
	{
		return statusVisualizer.Status;
	}

	/// <summary>
	/// 効果データ取得
	/// </summary>
	public BreedEffectVisualizer.BreedEffectData GetBreedEffectData()
	{
		return breedEffectVisualizer.BreedData;
	}

	protected void OnPushButtonInformation()
	{
		SoundManager.playSe( SoundManager.SE.OK , 1f );
		int horseId = GetStatus().horseId;
		if(horseId > 0)
		{
			webView.LaunchMiniWebView("情報", "horse/card?horse_id=" + horseId + "&info_flag=1", -10.0f);
		}
	}

	public void ChangeView(SireViewType i_viewType)
	{
		// Every group is hidden first so only the chosen view stays visible. If no entry matches,
		// all stay hidden; if several match, only the first is shown.
		switchingPanelDataList.ForEach(x => { x.ChangeView(false); });

		var view = switchingPanelDataList.Find(x => (x.ViewType == i_viewType));
		if(view != null)
			view.ChangeView(true);
	}

	/// <summary>
	/// The button object argument is not used; subscribers get this frame so they can read its
	/// status and breed data.
	/// </summary>
	public void OnPushButtonSelect(GameObject buttonObj)
	{
		if(onSelectButtonEvent != null)
			onSelectButtonEvent(this);
	}
	public void OnPushButtonDisAllow(GameObject buttonObj)
	{
		Dialog.start(gameObject, -200.0f, Dialog.STYLE.OK,
		             "インブリードが濃すぎるため、\nこの馬は配合できません。", "", gameObject);
	}
}
