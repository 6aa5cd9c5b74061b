/*
 * Fills a training preview pane with condition, weight, fatigue and growth rows and a growth
 * gauge, showing current values plus the change the chosen training would make. setData stores a
 * status and raises loopCheck, and the next Update writes those base values once the child
 * transforms are found. After that, every frame while selectionComplete is false, the three slot
 * values of the TrainingSelect form a key into trainingDataArray. The row index it yields feeds
 * getParamArray, and each row's label and arrow are recomputed from data.status plus that row.
 * alignTextIfHasArrow runs last to reposition labels around any visible arrow.
 */
using UnityEngine;

public class TrainingPaneInfo : MonoBehaviour
{
	public TrainingSelectData data;
	public TrainingSelect select;

	public bool selectionComplete = false;

	public Transform conditionState;
	public Transform weightState;
	public Transform fatigueState;
	public Transform growthState;

	public Transform growthGadge; //dynamic UI control

	/// <summary>
	/// Row of the training data picked by the current slot combination, read through getParamArray;
	/// column 7 is used for condition, 8 for weight and 9 for fatigue.
	/// </summary>
	private int index;
	private bool updatedTitle;
	private bool titleInfoExist = true;

	/// <summary>
	/// Status handed to setData, used only by the one-time pass that loopCheck triggers.
	/// </summary>
	private HorseBase.STATUS oneTimeStatus;
	/// <summary>
	/// Set by setData and cleared after that pass, so base values are written once per setData
	/// call.
	/// </summary>
	private bool loopCheck = false;
	/// <summary>
	/// Condition value and direction after applying the previewed change; see advancesMentality.
	/// </summary>
	private int nowMentality;
	private int nowMentalityForce;
	private void Awake()
	{
		conditionState = transform.Find("condition");
		weightState = transform.Find("weight");
		fatigueState = transform.Find("fatigue");
		growthState = transform.Find("growth");
		growthGadge = transform.Find("gadge");
	}
	
	private void Start()
	{
		// Both lookups use the same name, so data and select come from components on one object;
		// if it is missing, the fields keep whatever they held.
		GameObject trainingSelectDataGameObject = GameObject.Find ("trainingSelect");
		GameObject trainingSelectGameObject = GameObject.Find("trainingSelect");

		if (trainingSelectDataGameObject != null && trainingSelectGameObject != null)
		{
			data = trainingSelectDataGameObject.GetComponent<TrainingSelectData>();
			select = trainingSelectGameObject.GetComponent<TrainingSelect>();
		}
	}

	private void Update()
	{
		if (!selectionComplete) { // if the trainingPane has been offstage and destoried, ignore the update
		
			if (loopCheck) {
				// Waits frame after frame until all rows and the gauge were found in Awake;
				// loopCheck stays set until then.
				if (conditionState == null || fatigueState == null || weightState == null || growthState == null || growthGadge == null) {
					return;
				}

				loopCheck = false;

				updateScreenObjects();
				alignTextIfHasArrow();
				// The icon reflects the stored status direction until the per-frame preview below
				// overwrites nowMentalityForce.
				nowMentalityForce = oneTimeStatus.MentalityForce;
				updateConditionIcon();
			}

			if (data != null && data.status != null && select != null) {
				// This runs before index is recomputed below, so it uses the row from the previous
				// frame (row 0 on the first).
				advancesMentality(data.getParamArray (index, 7, data.attenuationFlag));
			
				if (!updatedTitle) {
					updateTitleItems();
					// The title and the gauge's month range and dates are set once per component
					// from data.status; updatedTitle is never cleared here.
					growthGadgeScript.minMonth = data.status.min_age / 4;
					growthGadgeScript.maxMonth = (int) (data.status.fin_peak_age / 4);
					gadgeStartDate = monthsToFormattedYearString(data.status.min_age);
					gadgeEndDate = monthsToFormattedYearString(data.status.fin_peak_age);
					updatedTitle = true;// this will only update once!
				}
			
				// The key is the three slot values joined by underscores, e.g. 0_2_1; it must
				// exist in trainingDataArray, since unboxing a missing entry to int throws.
				string trainingString = select.slot1.value + "_" 
										+ select.slot2.value + "_" 
										+ select.slot3.value;
				index = (int) data.trainingDataArray [trainingString];
			
				//updates the current status screen
				updateConditionIcon();
				updateConditionLabel();
				updateConditionArrow();
				updateWeightLabel();
				updateWeightArrow();
				updateFatigueLabel();
				updateFatigueArrow();
				updateGrowthLabel();// percent + decimal
				updateGrowthArrow();
				growthGadgeScript.setProposedGrowth(UtilityFunction.getAgeToDate(data.status.Age) / 4, data.status.total_max_percent);//this sets the gadge to already have percent and just check proposed percent
				updateGrowthGadge();
				alignTextIfHasArrow();
			}
		}
	}
	
	public void setData(HorseBase.STATUS status)
	{
		oneTimeStatus = status;

		// Empties the dark gauge fill for a status with no growth; the light fill is always
		// cleared.
		if (status.total_max_percent <= 0) {
			growthGadgePercent = 0f;
		}

		growthGadgeExtratPercent = 0f;
		loopCheck = true;
	}

	/// <summary>
	/// Writes the stored status with no training applied and sets every arrow type and texture to
	/// 0, which hides all four arrows.
	/// </summary>
	private void updateScreenObjects() {
		// set the gadge node as reset, then set it back to false after setting the value
		// this is for when the gadge needs to be reset for a change in code or reload of page
		growthGadgeScript.reset = true;
		
		growthGadgeScript.minMonth = oneTimeStatus.min_age / 4;
		growthGadgeScript.maxMonth = (int) (oneTimeStatus.fin_peak_age / 4);

		// Condition shows as Mentality times 5 plus 50, so 0 shows 50 and 4 shows 70.
		conditionStatePercent = ((Mathf.Floor (oneTimeStatus.Mentality * 5) + 50)).ToString();
		weightStateValue = oneTimeStatus.Weight.ToString();
		weightStateDeficit = UtilityProject.getWeightPulsMinusString (oneTimeStatus.Weight, oneTimeStatus.WeightBest, "FFFFFF");
		fatigueStatePercent = oneTimeStatus.Tired.ToString();
		
		splitPercentDecimal();
		
		gadgeStartDate = monthsToFormattedYearString(oneTimeStatus.min_age);
		gadgeEndDate = monthsToFormattedYearString(oneTimeStatus.fin_peak_age);
		
		growthGadgeScript.setProposedGrowth(UtilityFunction.getAgeToDate(oneTimeStatus.Age) / 4, oneTimeStatus.total_max_percent);
		
		conditionStateArrow = 0;
		conditionStateArrowTexture = 0;
		weightStateArrow = 0;
		weightStateArrowTexture = 0;
		fatigueStateArrow = 0;
		fatigueStateArrowTexture = 0;
		growthStateArrow = 0;
		growthStateArrowTexture = 0;
	}
	
	/// <summary>
	/// Force 0 shows the down icon, and any other value shows the up icon.
	/// </summary>
	private void updateConditionIcon() {
		// conditions for "mentality" score (if the value is negative, it changes)
		if (nowMentalityForce == 0) {
			conditionStateIconTexture = "trainingConditionIconDown";
		}
		else {
			conditionStateIconTexture = "trainingConditionIconUp";
		}
	}
	
	private void updateConditionLabel() {
		// nowMentality comes from advancesMentality, so 4 gives 70; the parse and floor leave a
		// whole number unchanged.
		conditionStatePercent = ((nowMentality * 5) + 50).ToString();
		string tmp = conditionStatePercent;
		conditionStatePercent = Mathf.Floor (float.Parse (tmp)).ToString();
	}
	
	/// <summary>
	/// Column 7 gives the size of the condition change: 0, 1, 2 and 3 or more map to arrow types 0
	/// to 3. With force 0, textures 10 to 12 are the bad down sprites of TrainingArrowEffect;
	/// otherwise 1 to 3 are the up sprites. Negative values leave the arrow as it was.
	/// </summary>
	private void updateConditionArrow()
	{
		if (nowMentalityForce == 0) {
			if (data.getParamArray (index, 7, data.attenuationFlag) == 0) {
				conditionStateArrow = 0;
				conditionStateArrowTexture = 0;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) == 1) {
				conditionStateArrow = 1;
				conditionStateArrowTexture = 10;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) == 2) {
				conditionStateArrow = 2;
				conditionStateArrowTexture = 11;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) >= 3) {
				conditionStateArrow = 3;
				conditionStateArrowTexture = 12;
			}
		} else {
			if (data.getParamArray (index, 7, data.attenuationFlag) == 0) {
				conditionStateArrow = 0;
				conditionStateArrowTexture = 0;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) == 1) {
				conditionStateArrow = 1;
				conditionStateArrowTexture = 1;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) == 2) {
				conditionStateArrow = 2;
				conditionStateArrowTexture = 2;
			} else if (data.getParamArray (index, 7, data.attenuationFlag) >= 3) {
				conditionStateArrow = 3;
				conditionStateArrowTexture = 3;
			}
		}
	}
	
	private void updateWeightLabel()
	{
		// Column 8 is added to the current weight, and the deficit label compares that sum against
		// WeightBest.
		int weightNum = data.getParamArray(index, 8, data.attenuationFlag);
		int weightBestNum = data.status.WeightBest;
		
		weightStateValue = (data.status.Weight + weightNum).ToString();
		weightStateDeficit = UtilityProject.getWeightPulsMinusString( //assign string and color to tag
			(data.status.Weight + weightNum), 
			weightBestNum,
			"FFFFFF"
			);
	}
	
	private void updateWeightArrow() {
		// Only 0, -2, -4 and -6 are mapped. Type 0 makes TrainingArrowEffect hide the arrow
		// whatever its texture, and any other value leaves the arrow as it was.
		switch (data.getParamArray(index, 8, data.attenuationFlag)) {
		case 0:
			weightStateArrow = 0;
			weightStateArrowTexture = 10;
			break;
		case -2:
			weightStateArrow = 1;
			weightStateArrowTexture = 10;
			break;
		case -4:
			weightStateArrow = 2;
			weightStateArrowTexture = 11;
			break;
		case -6:
			weightStateArrow = 3;
			weightStateArrowTexture = 12;
			break;
		}
	}
	
	private void updateFatigueLabel()
	{
		// Column 9 is stored in tenths: Tired 20 and a value of 35 give 23.5, or 23.6 with
		// strokeFlag set. The floor keeps one decimal, and anything from 100 up shows as 100.
		float fatigueNum = data.getParamArray(index, 9, data.attenuationFlag) / 10f; //fatigue is a decimal value
		float fatigueCount = data.status.Tired + fatigueNum;

		if (data.status.strokeFlag)
			fatigueCount += 0.1f;

		fatigueCount = Mathf.Floor(fatigueCount * 10) / 10;//truncate one decimal off
		
		if (fatigueCount >= 100)
			fatigueStatePercent = "100";
		else
			fatigueStatePercent = "" + (fatigueCount);
	}

	/// <summary>
	/// Column 9 is scaled down by 1000, so the thresholds sit near raw values 120, 60 and 10, and
	/// textures 9, 8 and 7 are the bad up sprites. Values between 0 and about 10, or negative ones,
	/// leave the arrow unchanged.
	/// </summary>
	private void updateFatigueArrow() {
		// 0.12 = large, 0.06 = medium, 0.01 = small
		float fatigueNum = (data.getParamArray(index, 9, data.attenuationFlag) / 10f) / 100f;

		if (fatigueNum >= 0.12f) { // argument should be new, target fatigue percent, not how much to change it
			fatigueStateArrow = 3;
			fatigueStateArrowTexture = 9;
		}
		else if (fatigueNum >= 0.06f) {
			fatigueStateArrow = 2;
			fatigueStateArrowTexture = 8;
		}
		else if (fatigueNum >= 0.01f) {
			fatigueStateArrow = 1;
			fatigueStateArrowTexture = 7;
		}
		else if (fatigueNum == 0) {
			fatigueStateArrow = 0;
			fatigueStateArrowTexture = 0;
		}
	}
	
	
	private void updateGrowthLabel() //updates the screen with the growth values
	{
		// The training gain from TrainingSelect is scaled by 100, floored and passed through
		// getTotalMaxPercent; the floored result times 0.1 is the shown growth, capped at
		// GrowthGauge.
		float tmpFloat = select.calcValueToBeAddedTotal(1);

		float calcTotalMaxPercent = data.status.getTotalMaxPercent((int)Mathf.Floor(tmpFloat * 100));

		int passingCritTotalMaxPercent = (int) Mathf.Floor(calcTotalMaxPercent);

		float calcPercent = passingCritTotalMaxPercent * .1f; // this matches whats on the screen (ones decimal is truncated)

		string percentString;

		if (calcPercent >= data.status.GrowthGauge) {
			percentString = data.status.GrowthGauge.ToString();
		} else {
			percentString = calcPercent.ToString();
		}

		// The label is split into a whole part and one digit after the point, so 45.3 shows 45 and
		// .3; a whole number gets .0.
		if (percentString.IndexOf(".") != -1) {
			growthStateDecimal = percentString.Substring(percentString.IndexOf("."), 2);
		} else {
			growthStateDecimal = ".0";
		}

		growthStatePercent = Mathf.Floor (float.Parse (percentString)).ToString();
	}
	
	private void updateGrowthArrow() {
	}

	private void updateGrowthGadge()
	{
		// Dark fill is the current total_max_percent over 1000, and light fill adds the previewed
		// gain from calcValueToBeAddedPercent; a negative quotient empties both.
		if (data.status.total_max_percent / 10 <= data.status.total_max_percent / 10) {// smallResult
			growthGadgePercent = data.status.total_max_percent / 1000;
			growthGadgeExtratPercent = (data.status.total_max_percent + select.calcValueToBeAddedPercent()) / 1000;
		} else {
			growthGadgePercent = data.status.total_max_percent / 1000;
			growthGadgeExtratPercent = (data.status.total_max_percent + select.calcValueToBeAddedPercent()) / 1000;
		}
		
		if (data.status.total_max_percent / 1000 < 0) {
			growthGadgePercent = 0;
			growthGadgeExtratPercent = 0;
		}
	}
	
	private void updateTitleItems() {
		// deleteTitleItems clears titleInfoExist, so the name is not written into a destroyed
		// title.
		if (titleInfoExist) {
			gameObject.GetComponent<HorseInfo>().setHorseName(data.status);
		}
	}

	private void splitPercentDecimal()
	{	
		// Same whole and decimal split as updateGrowthLabel, but on the stored status divided by
		// 10; a negative quotient shows 0 with an empty dark fill.
		float percentageFloat = oneTimeStatus.total_max_percent / 10;
		float flooredPercentFloat = Mathf.Floor(percentageFloat);
		growthStatePercent = flooredPercentFloat.ToString();
		growthGadgePercent = (float) oneTimeStatus.total_max_percent / 1000;

		string theStringVersion = percentageFloat.ToString();

		if (theStringVersion.IndexOf(".") != -1) {
			growthStateDecimal = theStringVersion.Substring (theStringVersion.IndexOf ("."), 2);;
		}
		else {
			growthStateDecimal = ".0";
		}

		if (oneTimeStatus.total_max_percent / 10 < 0) {
			growthStatePercent = "0";
			growthGadgePercent = 0f;
		}
	}

	public void deleteTitleItems() { // garbage collection
		// Requires a child named titleinfo; afterwards updateTitleItems skips the HorseInfo call.
		GameObject titleInfoObject = transform.Find("titleinfo").gameObject;
		Destroy(titleInfoObject);
		titleInfoExist = false;
	}

	//conditions
	public void advancesMentality(int addMentality) {
		nowMentality = data.status.Mentality;
		nowMentalityForce = data.status.MentalityForce;

		// The value reflects off the ends of the range and flips the direction. With force 0, 2
		// minus 3 gives -1, so it becomes 1 with force 1. With force 1, 9 plus 3 gives 12, so it
		// becomes 8 with force 0.
		if (nowMentalityForce == 0) {
			nowMentality -= addMentality;
			
			if (nowMentality < 0) {
				nowMentality *= -1;
				nowMentalityForce = 1;
			}
		}
		else { //else nowMentalityForce = 1
			nowMentality += addMentality;
			
			if (nowMentality > 10) {
				nowMentality = 10 - (nowMentality - 10);
				nowMentalityForce = 0;
			}
		}
	}
	
	/// <summary>
	/// Each row's label sits at x 60 when its arrow type is nonzero and at 40 otherwise. For
	/// condition, fatigue and growth, the decimal label then moves 18 units right per character of
	/// the percent text, so 70 with an arrow puts it at 96. The percent sign goes 18 further, or
	/// onto the decimal's spot when the decimal is empty. Weight has no such labels and only gets
	/// the first step.
	/// </summary>
	private void alignTextIfHasArrow() {
		string[] stateArray = {"condition", "fatigue", "weight", "growth"};
		
		for (int i = 0; i < stateArray.Length; i++) {
			int arrowInt = getArrowIntByStringName(stateArray[i]);
			Transform neighborLabel = getLabelByStringName(stateArray[i]);

			if (neighborLabel != null) {
				if (arrowInt != 0) {
					neighborLabel.transform.localPosition = new Vector3(60, neighborLabel.transform.localPosition.y, neighborLabel.transform.localPosition.z);
				}
				else{
					neighborLabel.transform.localPosition = new Vector3(40, neighborLabel.transform.localPosition.y, neighborLabel.transform.localPosition.z);
				}
			}
			Transform currentTransform = null;
			Transform decimalCurrentTransform = null;
			string currentPercentString = null;
			
			if (stateArray[i] == "growth") {
				currentTransform = growthState;
				decimalCurrentTransform = growthState.transform.Find("decimal");
				currentPercentString = growthStatePercent;
			}
			else if (stateArray[i] == "condition") {
				currentTransform = conditionState;
				decimalCurrentTransform = conditionState.transform.Find("decimal");
				currentPercentString = conditionStatePercent;
			}
			else if (stateArray[i] == "fatigue") {
				currentTransform = fatigueState;
				decimalCurrentTransform = fatigueState.transform.Find("decimal");
				currentPercentString = fatigueStatePercent;
			}
			
			if (currentTransform != null)
			{
				// move the decimal label over by the width of the number percent label
				decimalCurrentTransform.localPosition = new Vector3(neighborLabel.transform.localPosition.x + (currentPercentString.Length * 18), decimalCurrentTransform.localPosition.y, 0);
				
				// move the percent sign over by the width of the decimal label
				if (decimalCurrentTransform.GetComponent<UILabel>().text.Length > 0)
					currentTransform.transform.Find("percentsign").localPosition = new Vector3(decimalCurrentTransform.transform.localPosition.x + 18, decimalCurrentTransform.localPosition.y, 0);
				else // move the percent sign next to the percent number
					currentTransform.transform.Find("percentsign").localPosition = new Vector3(decimalCurrentTransform.localPosition.x, decimalCurrentTransform.localPosition.y, 0);
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown name; weight uses its labelGroup instead of a percent label.
	/// </summary>
	private Transform getLabelByStringName(string name) {
		Transform labelTransform = null;

		switch (name)
		{
			case "condition":
				labelTransform = conditionState.transform.Find("percent");
				break;
			
			case "fatigue":
				labelTransform = fatigueState.transform.Find("percent");
				break;

			case "weight":
				labelTransform = weightState.transform.Find("labelGroup");
				break;

			case "growth":
				labelTransform = growthState.transform.Find("percent");
				break;
		}

		return labelTransform;
	}

	/// <summary>
	/// Reads the arrowType that each row's TrainingArrowEffect currently holds, and returns 0 for
	/// an unknown name.
	/// </summary>
	private int getArrowIntByStringName(string name) {
		int arrowInt = 0;

		switch (name)
		{
			case "condition":
				arrowInt = conditionState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType;
				break;
			
			case "fatigue":
				arrowInt = fatigueState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType;
				break;

			case "weight":
				arrowInt = weightState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType;
				break;

			case "growth":
				arrowInt = growthState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType;
				break;
		}

		return arrowInt;
	}

	string monthsToFormattedYearString(float monthAmount)
	{
		// The input is divided by 4, then split into years and a one-based month: 100 gives 25, so
		// year 2 and month 2, joined with unit suffix characters.
		int yearCount = (int) (((monthAmount / 4) / 12));
		int monthCount = ((int) ((monthAmount / 4)) % 12) + 1;

		string dateString = yearCount.ToString() + "歳" + monthCount.ToString() + "月";
		return dateString;
	}


	//--------------------------------Accessors--------------------------------
	//conditionState
	public string conditionStatePercent {
		// Every accessor below looks up its child by path on each call, so each row needs children
		// named as in these paths.
		set {
			conditionState.transform.Find("percent").GetComponent<UILabel>().text = value;
		}
		get {
			return conditionState.transform.Find("percent").GetComponent<UILabel>().text;
		}
	}

	public int conditionStateArrow {
		set {
			conditionState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
		}
	}

	public int conditionStateArrowTexture { //int value sets the texture of the arrow
		set {
			// Goes through TrainingArrowEffect.texture, which swaps the sprite for a nonzero value
			// and deactivates the arrow for 0.
			conditionState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
		}
	}

	public string conditionStateIconTexture {
		set {
			conditionState.transform.Find("icon").GetComponent<UISprite>().spriteName = value;
		}
	}

	public string conditionStateDecimal {
		set {
			conditionState.transform.Find("decimal").GetComponent<UILabel>().text = value; // this needs to be moved next to the number
		}
	}
	
	//weightState
	public string weightStateValue {
		set {
			weightState.transform.Find("labelGroup/value").GetComponent<UILabel>().text = value;
		}
	}
	
	public string weightStateDeficit {
		set {
			weightState.transform.Find("labelGroup/deficit").GetComponent<UILabel>().text = value;
		}
	}
	
	public int weightStateArrow {
		set {
			weightState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
		}
	}
	
	public int weightStateArrowTexture { //int value sets the texture of the arrow
		set {
			weightState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
		}
	}
	
	//fatigueState
	public string fatigueStatePercent {
		set {
			fatigueState.transform.Find("percent").GetComponent<UILabel>().text = value;
		}
		get {
			return fatigueState.transform.Find("percent").GetComponent<UILabel>().text;
		}
	}
	
	public int fatigueStateArrow {
		set {
			fatigueState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
		}
	}
	
	public int fatigueStateArrowTexture { //int value sets the texture of the arrow
		set {
			fatigueState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
		}
	}
	
	public string fatigueStateDecimal {
		set {
			fatigueState.transform.Find("decimal").GetComponent<UILabel>().text = value; // this needs to be moved next to the number
		}
	}
	
	//growth
	public string growthStatePercent {
		set {
			growthState.transform.Find("percent").GetComponent<UILabel>().text = value;
		}
		get {
			return growthState.transform.Find("percent").GetComponent<UILabel>().text;
		}
	}
	
	public int growthStateArrow {
		set {
			growthState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().arrowType = value;
		}
	}
	
	public int growthStateArrowTexture { //int value sets the texture of the arrow
		set {
			growthState.transform.Find("arrow").GetComponent<TrainingArrowEffect>().texture = value;
		}
	}
	
	public string growthStateDecimal {
		set {
			growthState.transform.Find("decimal").GetComponent<UILabel>().text = value; // this needs to be moved next to the number
		}
	}
	
	// gadge accessors
	public TrainingSelectGrowthGadge growthGadgeScript {
		get {
			// Fetched on every access; the gauge holds the month range and proposed growth set in
			// this class.
			return growthGadge.GetComponent<TrainingSelectGrowthGadge>();
		}
	}
	
	public string gadgeStartDate {
		set {
			growthGadge.transform.Find("startDate").GetComponent<UILabel>().text = value;
		}
	}
	
	public string gadgeEndDate {
		set {
			growthGadge.transform.Find("endDate").GetComponent<UILabel>().text = value;
		}
	}
	
	public float growthGadgePercent
	{
		set {
			// fillAmount is the gauge's fraction, so callers pass values already divided by 1000.
			growthGadge.transform.Find("gadgeClipping/growthGadge/dark").GetComponent<UIFilledSprite>().fillAmount = value;
		}
	}

	public float growthGadgeExtratPercent {
		set {
			growthGadge.transform.Find("gadgeClipping/growthGadge/light").GetComponent<UIFilledSprite>().fillAmount = value; // this will be light when display the proposed growth change
		}
	}
}
