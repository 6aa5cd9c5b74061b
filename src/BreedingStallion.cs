/*
 * Extends the horse frame with two boards. The select board holds the Select and Leave buttons and
 * shows while no stallion is set; the stallion board holds the Change and Reset buttons and shows
 * once status is applied. Awake wires each button by its child path to a private handler, which
 * plays a sound and raises the matching event; Change raises the select event too. ResetStatus
 * clears the visualizer and returns to the select board. The information button opens a web view
 * of the horse's card.
 */
using UnityEngine;

[RequireComponent(typeof(HorseStatusVisualizer))]
public class BreedingStallion : BreedingHorseFrame
{
	/// <summary>
	/// Subscriptions go to the private delegate fields that the button handlers invoke.
	/// </summary>
	public event System.Action OnPushButtonStallionSelectEvent
	{
		add { stallionSelectEventHandler += value; }
		remove { stallionSelectEventHandler -= value; }
	}
	public event System.Action OnPushButtonStallionLeaveEvent
	{
		add { stallionLeaveEventHandler += value; }
		remove { stallionLeaveEventHandler -= value; }
	}
	public event System.Action OnPushButtonStallionResetEvent
	{
		add { stallionResetEventHandler += value; }
		remove { stallionResetEventHandler -= value; }
	}

	private System.Action stallionSelectEventHandler;
	private System.Action stallionLeaveEventHandler;
	private System.Action stallionResetEventHandler;

	private GameObject selectButtonObject;
	private GameObject leaveButtonObject;

	private GameObject changeButtonObject;
	private GameObject resetButtonObject;

	public bool SelectButtonEnabled
	{
		set { UtilityNGUI.EnableUIButton(selectButtonObject, value); }
	}
	public bool LeaveButtonEnabled
	{
		set { UtilityNGUI.EnableUIButton(leaveButtonObject, value); }
	}

	public bool ChangeButtonEnabled
	{
		set { UtilityNGUI.EnableUIButton(changeButtonObject, value); }
	}
	public bool ResetButtonEnabled
	{
		set { UtilityNGUI.EnableUIButton(resetButtonObject, value); }
	}

	public GameObject SelectButtonObject {
		get { return selectButtonObject; }
	}
	public GameObject LeaveButtonObject {
		get { return leaveButtonObject; }
	}
	public GameObject ChangeButtonObject {
		get { return changeButtonObject; }
	}
	public GameObject ResetButtonObject {
		get { return resetButtonObject; }
	}

	[SerializeField]
	private GameObject selectBoard;
	[SerializeField]
	private GameObject stallionBoard;

	/// <summary>
	/// base.Awake runs first so the information button and scroll item setup exist before the
	/// boards are switched.
	/// </summary>
	protected void Awake()
	{
		base.Awake();
		selectButtonObject = AttachToButtonMessage("SelectBoard/SelectButton", OnPushButtonSelect);
		leaveButtonObject = AttachToButtonMessage("SelectBoard/LeaveButton", OnPushButtonLeave);

		changeButtonObject = AttachToButtonMessage("StallionBoard/ChangeButton", OnPushButtonChange);
		resetButtonObject = AttachToButtonMessage("StallionBoard/ResetButton", OnPushButtonReset);

		UtilityNGUI.SetButtonMessageEvent(informationButtonObject, gameObject, "OnPushButtonInformation");

		// The select board shows until status arrives.
		SwitchToDefaultBoard();
	}

	protected void OnDestroy()
	{
		base.OnDestroy();
		stallionSelectEventHandler = null;
	}

	public void SwitchToDefaultBoard()
	{
		SwitchBoard(selectBoard);
	}

	public override void ApplyStatus(HorseStatusVisualizer.StatusData i_statusData)
	{
		base.ApplyStatus(i_statusData);

		// The stallion board appears only when the visualizer holds status after applying it.
		if(GetStatus() != null)
			SwitchBoard(stallionBoard);
	}

	public override void ApplyStatus(ref JSONObject i_statusJson)
	{
		base.ApplyStatus(ref i_statusJson);

		if(GetStatus() != null)
			SwitchBoard(stallionBoard);
	}

	public void ResetStatus()
	{
		gameObject.GetComponent<HorseStatusVisualizer>().Reset();
		SwitchToDefaultBoard();
	}

	public override void EnableAllButtons(bool i_enable)
	{
		base.EnableAllButtons(i_enable);
		SelectButtonEnabled = i_enable;
		LeaveButtonEnabled = i_enable;
		ChangeButtonEnabled = i_enable;
		ResetButtonEnabled = i_enable;
	}

	/// <summary>
	/// Activates exactly the given board and deactivates the other. Does nothing if the target or
	/// either board is missing.
	/// </summary>
	private void SwitchBoard(GameObject i_boardObject)
	{
		if((i_boardObject == null) || (selectBoard == null) | (stallionBoard == null))
			return;
		selectBoard.SetActive(selectBoard == i_boardObject);
		stallionBoard.SetActive(stallionBoard == i_boardObject);
	}

	/// <summary>
	/// Finds a UIButtonMessage at the child path below this object and points it at this object,
	/// with the delegate's method name as the message, so the private handler receives the click.
	/// Returns the button's object, or null if no button is found at that path.
	/// </summary>
	private GameObject AttachToButtonMessage(string i_buttonPath, System.Action i_method)
	{
		var button = UtilityFunction.findChildComponent<UIButtonMessage>(transform, i_buttonPath);
		if(button != null)
		{
			button.target = gameObject;
			button.functionName = i_method.Method.Name;
			return button.gameObject;
		}
		return null;
	}

	private void OnPushButtonSelect()
	{
		SoundManager.playSe( SoundManager.SE.OK , 1f );
		if(stallionSelectEventHandler == null)
			return;
		stallionSelectEventHandler();
	}

	private void OnPushButtonLeave()
	{
		SoundManager.playSe( SoundManager.SE.OK , 1f );
		if(stallionLeaveEventHandler == null)
			return;
		stallionLeaveEventHandler();
	}

	/// <summary>
	/// Change reuses the select path, so subscribers to the select event also handle a change.
	/// </summary>
	private void OnPushButtonChange()
	{
		OnPushButtonSelect();
	}

	private void OnPushButtonReset()
	{
		SoundManager.playSe( SoundManager.SE.OK , 1f );
		if(stallionResetEventHandler == null)
			return;
		stallionResetEventHandler();
	}

	protected override void OnPushButtonInformation()
	{
		base.OnPushButtonInformation();
		int horseId = GetStatus().horseId;
		// Only a positive id opens the page.
		if(horseId > 0)
		{
			// The shared web view settings are filled before pushing the scene that reads them;
			// the page is the horse card with info_flag=1.
			DataManager.Instance.webView.titlName = "情報";
			DataManager.Instance.webView.apps = "web";
			DataManager.Instance.webView.page = "horse/card?horse_id=" + horseId + "&info_flag=1";
			DataManager.Instance.webView.buttonClose = true;
			GameObject webView = SceneManager.Instance.push("sceneMiniWebView", false);
			// Moves the web view toward the camera, in front of this frame.
			webView.transform.SetLocalPositionZ(-10f);
		}
	}
}
