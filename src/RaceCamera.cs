/*
 * Drives the in-race camera: it wraps an added RaceSuperCamera and RaceCameraAssist and picks what
 * the camera looks at, from where and how far it zooms. Race sensors, the skip or replay calls,
 * the commentary index and the on-screen switch, mirror and focus-picker controls all feed it
 * settings. Initialize must run after Awake and before any frame, because LateUpdate reads
 * raceManager on every frame. Each LateUpdate refreshes the leading and losing horse and runs the
 * current state function. That state is stateRacing, stateWaitHorseSkipSettingApply or
 * stateRaceEnd. LateUpdate then updates the near clip plane, the player icon and the audio
 * listener.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Auto mode follows sensor Hashtables and the target type; manual mode follows the view cycle and
/// the picker slot chosen with the controls.
/// </summary>
public class RaceCamera : MonoBehaviour 
{
	/// <summary>
	/// Target types; updateAutoCamera floors the sensor "target" value into one of these, so a
	/// value of 1 selects TARGET_LEADING.
	/// </summary>
	public const int TARGET_NONE = -1;
	public const int TARGET_COMMENTARY = 0;
	public const int TARGET_LEADING = 1;
	public const int TARGET_PLAYER = 2;
	public const int TARGET_CONTROLS = 3;

	private const int BUTTON_TYPE_SWITCH = 0;
	private const int BUTTON_TYPE_MIRROR = 1;
	private const int MAX_SWITCH_INCREMENT = 4;
	private const int MAX_MIRROR_INCREMENT = 1;
	
	/// <summary>
	/// Negative commentary indices that stand for the current leader and last horse; any index of
	/// zero or more is read as a direct index into horses.
	/// </summary>
	private const int COMMENTARY_LEADING = -1;
	private const int COMMENTARY_LOSING = -2;
	
	/// <summary>
	/// View numbers match switchSpriteIndex at the time traverseView copies it into viewIndex, so
	/// the switch button cycles views 1, 2, 3, 4, 0, 1 and so on.
	/// </summary>
	private const int VIEW_AUTO = 0;
	private const int VIEW_FMM = 1;
	private const int VIEW_SMM = 2;
	private const int VIEW_FFH = 3;
	private const int VIEW_JOCKEY = 4;
	
	private const int PHASE_REPLAY = 1;	

	private const int TWEEN_SPEED = 100;
	
	/// <summary>
	/// Focus picker slot layout: slot 0 is the player, 1 the leader, 2 the last horse, and slot n
	/// from 3 up is horses[n - 3].
	/// </summary>
	private const int PLAYER_SCRL_INDEX = 0;
	private const int FIRST_RUNNER_SCRL_INDEX = 1;
	private const int LAST_RUNNER_SCRL_INDEX = 2;

	public enum FORCE_APPLY_LOOKAT_MODE
	{
		NONE = 0,
		IMMEDIATE = 1,
		SLERP = 2,
		IGNORE_APPLY = 3,
	}

	private Hashtable _replayCameraSettings;
	private Hashtable _skipCameraSettings;
	
	public RaceHorse leadingHorse;
	public RaceHorse losingHorse;
	public Transform previousLeader;
	
	public bool didSkipAfterGoal = false;	
	
	private bool overseaFlag;
	private bool isEnabled = false;
	private bool autoMode = true;
	private bool mirrorMode = false;
	
	private RaceHorse[] horses = null;
	private RaceSuperCamera superCamera = null;
	private Camera nakedCamera = null;
	private RaceHorse switchPrevLeadingHorse = null;

	private GameObject focusSelector = null;
    private GameObject transparentCover = null;
    private GameObject buttonSwitch = null;
	private GameObject buttonMirror = null;
	private GameObject playerIcon = null;

	private UIPickerHorizontal focusPicker = null;
	
	private RaceManager raceManager = null;
	private Hashtable autoSettingsBackup;

	/// <summary>
	/// Setting this through the commentaryIndex property also clears superCamera.strictMode while
	/// in auto mode.
	/// </summary>
	public int _commentaryIndex = -1;
	/// <summary>
	/// Starts at 1, so the first press of the switch button selects view 1; swapButtonTexture wraps
	/// it from 4 back to 0.
	/// </summary>
	private int switchSpriteIndex = 1;
	private int mirrorSpriteIndex = 0;
	public int targetIndex = 0;
	private int viewIndex = 0;
	private int prevCommentaryIndex = -1;
	private int phase;
	
	public bool ignoreCommentary = true;
	private float normalOrbit;
	private float mirrorOrbit;
	
	/// <summary>
	/// Per-frame tween state built by tween() and consumed by updateTween; null means no tween is
	/// running for that value.
	/// </summary>
	private Hashtable tweenZoomData;
	private Hashtable tweenDistanceData;
	private Hashtable tweenHeightData;
	
	/// <summary>
	/// Stays false until the first updateAutoCamera call, so the switch button is enabled only from
	/// the second call onward.
	/// </summary>
	private bool firstSensorHit = false;
	
	public Vector3 skipCamJumpPoint = Vector3.one;
	
	private RaceCameraAssist cameraAssist = null;
	private RaceSensor sensor = null;
	private GameObject gate = null;

	private bool raceEnded = false;

	private delegate void StateFunction();
	
	private StateFunction stateFunction = null;
		
	private bool updateMirror = false;
	private GameObject raceAudioListenerCamera = null;
	
	private bool stickyAuto;
	
	/// <summary>
	/// stateRacing compares targetType with oldTargetType each frame; a mismatch makes it re-select
	/// the look target once and then sync the two.
	/// </summary>
	public int targetType = TARGET_LEADING;
	private int oldTargetType = TARGET_NONE;
	
	/// <summary>
	/// The mirror button sets strictMode back to true, which marks commentary as disabled; this
	/// setter undoes that only in auto mode.
	/// </summary>
	public int commentaryIndex
	{
		get 
		{
			return _commentaryIndex;
		}
		set 
		{
			_commentaryIndex = value;
			if (autoMode) 
			{
				superCamera.strictMode = false;
			}
		}
	}

	public Hashtable replayCameraSettings 
	{
		get 
		{
			return _replayCameraSettings;
		}
		set 
		{
			_replayCameraSettings = value;
		}
	}

	public Hashtable skipCameraSettings 
	{
		get 
		{
			return _skipCameraSettings;
		}
		set 
		{
			_skipCameraSettings = value;
		}
	}
	
	/// <summary>
	/// True once updateAutoCamera or activateSkipCamera has stored a settings table, which
	/// automaticView replays when returning to auto mode.
	/// </summary>
	public bool HasAutoSettings {
		get {
			return autoSettingsBackup != null;
		}
	}
	
	/// <summary>
	/// Disables any SuperCamera on this object and adds the race-specific camera and assist
	/// components in its place. It creates a loose "sensor" object and swaps the audio listener on
	/// "Camera(3D)" for a listener camera built from a prefab; OnDestroy reverses the listener and
	/// SuperCamera changes.
	/// </summary>
	private void Awake()
	{
		//disable SuperCamera
		SuperCamera j_superCamera = gameObject.GetComponent<SuperCamera>();
		if (j_superCamera != null)
		{
			j_superCamera.enabled = false;
		}
		
		//required for certain functionality
		cameraAssist = (RaceCameraAssist) gameObject.AddComponent<RaceCameraAssist>();

		//race specific superCamera
		superCamera = (RaceSuperCamera) gameObject.AddComponent<RaceSuperCamera>();
		nakedCamera = gameObject.GetComponent<Camera>();
		GameObject sensorObj = new GameObject();
		sensorObj.name = "sensor";
		sensor = sensorObj.AddComponent<RaceSensor>() as RaceSensor;

		//disable the out of race listener
		GameObject outOfRaceListener = GameObject.Find("Camera(3D)");
		if(outOfRaceListener != null)
		{
			outOfRaceListener.GetComponent<AudioListener>().enabled = false;
		}

		//create the audio camera used for listener
		if(raceAudioListenerCamera == null)
		{
			raceAudioListenerCamera = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/race/cameras/raceAudioListenerCamera"));
		}
	}
	
	/// <summary>
	/// raceManager is assigned first because createCameraControlsUI reads its dependency layer
	/// object and player horse number. The controls start disabled until a mode enables them.
	/// </summary>
	public void Initialize(RaceManager i_raceManager)
	{
		raceManager = i_raceManager;
		
		createCameraControlsUI();
		enableCameraControlsUI(false);
		linkCameraToHorses();
		
		//set defaults
		nakedCamera.nearClipPlane = 0.1f;	//this should stay in the camera script instead of SuperCamera so that other scripts dont break
		superCamera.ncp = 4.0f;
		superCamera.fcp = 3000f;
		superCamera.disableMoveOrbit();
		targetType = TARGET_LEADING;
		oldTargetType = TARGET_NONE; //might want to be the same as the targetType
		// The flag is fixed for the race and picks between the two near clip values in
		// updateProjection.
		overseaFlag = RaceUtility.isOverseaRaceByRacetrack(raceManager.raceData.raceData.racetrack_id);
		setStateFunction(stateRacing);
	}
	
	/// <summary>
	/// Restores the out-of-race audio listener and re-enables SuperCamera. The sensor object and
	/// cameraAssist are only removed through selfDestruct.
	/// </summary>
	private void OnDestroy() 
	{
		Destroy(raceAudioListenerCamera);
		Destroy(superCamera);
		raceAudioListenerCamera = null;
		superCamera = null;

		GameObject outOfRaceListener = GameObject.Find("Camera(3D)");
		if(outOfRaceListener != null)
		{
			outOfRaceListener.GetComponent<AudioListener>().enabled = true;
		}

		// re-enable SuperCamera
		SuperCamera j_superCamera = gameObject.GetComponent<SuperCamera>();
		if (j_superCamera != null)
		{
			j_superCamera.enabled = true;
		}
	}
	
	/// <summary>
	/// Order matters: the leading and losing horses are refreshed before the state function reads
	/// them. In auto mode the zoom from cameraAssist is copied before the state runs, so a tween or
	/// state change this frame can still override it.
	/// </summary>
	private void LateUpdate()
	{

		leadingHorse = raceManager.raceHorses.leadingHorse;
		losingHorse = raceManager.raceHorses.losingHorse;
		
		if(autoMode)
		{
			superCamera.zoom = cameraAssist.zoom;
		}
		
		if(stateFunction != null)
		{
			stateFunction();
		}

		updateProjection();
		
		//in game cam icon
		if (playerIcon != null)
		{
			// A playerHorseNumber of -1 means no player horse, so the icon is hidden.
			if (raceManager.playerHorseNumber == -1)
			{
				playerIcon.gameObject.SetActive(false);
			}
			else
			{
				playerIcon.gameObject.SetActive(true);			
				updatePlayerIcon(raceManager.playerHorseNumber);
			}
		}
		
		if(raceAudioListenerCamera != null)
		{
			// ranking[0] is the horse number of the current leader and indexes raceManager's horse
			// list.
			int leadingHorseNumber = raceManager.raceHorses.ranking[0];
			Transform leadingHorseTransform = raceManager.raceHorses.horses[leadingHorseNumber].model;
			// The listener is placed on the leader, shifted 10 units along its own z axis, then
			// turned to the leader's heading plus 180 degrees about Y.
			raceAudioListenerCamera.transform.position = new Vector3(leadingHorseTransform.position.x, leadingHorseTransform.position.y, leadingHorseTransform.position.z);
			raceAudioListenerCamera.transform.Translate(0f, 0f, -10f);
			raceAudioListenerCamera.transform.rotation = leadingHorseTransform.rotation;
			raceAudioListenerCamera.transform.Rotate(0f, 180f, 0f);
		}
	}
	
	//****************************************************************
	//
	//	State Functions
	//
	//****************************************************************
	
	private void setStateFunction(StateFunction i_stateFunction)
	{
		stateFunction = i_stateFunction;
	}
	
	/// <summary>
	/// In auto mode one branch runs per frame. A pending target type change comes first, then
	/// commentary following when commentary is not ignored, otherwise leader tracking. In manual
	/// mode the camera is re-parented to the new target only when the leader actually changes.
	/// </summary>
	private void stateRacing()	
	{		
		//check if commentary mode is on, else just go by rules
		if(autoMode)
		{
			if(targetType != oldTargetType)
			{
				switchLookAtTargetByTargetType();
				// Syncing here stops the target from being re-applied on every frame.
				oldTargetType = targetType;//after initial target update, sync target and old target
			}
			else if(!ignoreCommentary)
			{	
				superCamera.snapToView = false;
				updateCommentaryHorseInFocus();
			}
			else
			{
				switchLeadingHorseAndUpdateLookAt();
			}
		}
		else
		{
			if(switchLeadingHorseAndUpdateLookAt())
			{
				// Parenting the camera to the target keeps the manual orbit with the horse.
				// snapToView stays off until the slerp callback sets it back, which avoids a
				// sudden swap between two targets.
				superCamera.moveOrbitStart();
				superCamera.snapToView = false;
				superCamera.callbackSlerpFinished = callbaclManualCameraTargetSlerpFinished;
				superCamera.transform.parent = superCamera.targetObject.transform;
			}
		}
		
		updateTween();
		
		// Once raceEndedHandler has set raceEnded, the orbit and look target are cleared and the
		// state moves to the empty stateRaceEnd, so nothing later in this method runs again.
		if(raceEnded)
		{
			superCamera.disableMoveOrbit();
			superCamera.targetObject = null;
			setStateFunction(stateRaceEnd);
		}
	}
	
	//work around to solve manual mode instant swap between two object (the camera will not be able to follow the horse perfectly, due to the program update position->look at)
	void callbaclManualCameraTargetSlerpFinished()
	{
		// Called by superCamera when its slerp to a new manual target ends; only then does the
		// camera snap to the view again.
		superCamera.snapToView = true;
	}
	
	/// <summary>
	/// Polled each frame after activateSkipCamera until the horses have been repositioned. It then
	/// scrolls the picker to the leader, re-reads leader and loser, and applies the leader as
	/// target immediately before going back to racing.
	/// </summary>
	private void stateWaitHorseSkipSettingApply()
	{
		if(raceManager.raceHorses.isSkipResetFinished())
		{
			//modelHorse horses should be position nicely, time to apply the res quickly
			forceScrollLeading();
			leadingHorse = raceManager.raceHorses.leadingHorse;
			losingHorse = raceManager.raceHorses.losingHorse;
			oldTargetType = targetType = RaceCamera.TARGET_LEADING;
			switchLookAtTargetByTargetType(RaceCamera.FORCE_APPLY_LOOKAT_MODE.IMMEDIATE);
			setStateFunction(stateRacing);
		}
	}
	
	private void stateRaceEnd()
	{

	}
	
	//****************************************************************
	//
	//	Public Functions
	//
	//****************************************************************
	
	public void enableCamera()
	{
		// Called once the race camera should respond; it also enables the switch button.
		superCamera.snapToView = false;
		isEnabled = true;
        if (buttonSwitch != null)
            buttonSwitch.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// Follows the horse named by commentaryIndex: -1 the leader, -2 the last horse, otherwise
	/// horses[commentaryIndex], which must then be a valid index. A slerp starts only when the
	/// target differs.
	/// </summary>
	private void updateCommentaryHorseInFocus()
	{
		if(leadingHorse == null)
		{
			return;
		}

		if(!ignoreCommentary)
		{
			Transform targetTransform = null;
			switch(commentaryIndex)
			{
				case COMMENTARY_LEADING:
					targetTransform = leadingHorse.modelHorse.transform;
					break;
				case COMMENTARY_LOSING:
					targetTransform = losingHorse.modelHorse.transform;
					break;
				default:
					targetTransform = horses[commentaryIndex].modelHorse.transform;
					break;
			}
			
			if(superCamera.targetObject != targetTransform)
			{
				superCamera.slerpLookAtTarget(targetTransform);
			}
			
			// Scrolls the picker only when the index changed and lies between -2 and HORSE_AMOUNT
			// + 1. -1 maps to slot 1, -2 to slot 2 and horse n to slot n + 3; for example, index 4
			// scrolls to slot 7.
			if(commentaryIndex <= RaceUtility.HORSE_AMOUNT + 1 && commentaryIndex >= COMMENTARY_LOSING && commentaryIndex != prevCommentaryIndex)
			{
				if (commentaryIndex == -1)
	            {
					if (focusPicker != null)
					{
						focusPicker.magicScroll = 1;
					}
	            }
				else if (commentaryIndex == -2)
	            {
		            if (focusPicker != null)
					{
						focusPicker.magicScroll = 2;
					}
	            }
	            else
	            {
		            if (focusPicker != null)
					{
						focusPicker.magicScroll = commentaryIndex + 3;
					}
	            }
				prevCommentaryIndex = commentaryIndex;
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the leader changes. The two leading horses must be more than 0.03
	/// apart in distance travelled, and the leader must differ from the one last switched to. For
	/// example, 100.05 against 100.00 gives 0.05, so the switch happens; 100.02 against 100.00
	/// gives 0.02, so the camera stays put.
	/// </summary>
	private bool switchLeadingHorseAndUpdateLookAt()
	{
		if(targetIndex == TARGET_LEADING || (targetType == TARGET_LEADING))
		{
			int leadingHorseNumber = raceManager.raceHorses.ranking[0];
			int secondHorseNumber = raceManager.raceHorses.ranking[1];
			
			RaceHorse firstHorse = raceManager.raceHorses.horses[leadingHorseNumber];
			RaceHorse secondHorse = raceManager.raceHorses.horses[secondHorseNumber];

			float distanceDifference = Mathf.Abs(firstHorse.distanceTravelled - secondHorse.distanceTravelled);
			float switchTreshold = 0.03f;
			
			if(distanceDifference > switchTreshold && firstHorse != switchPrevLeadingHorse)
			{
				leadingHorse = switchPrevLeadingHorse = firstHorse;
				lookAtLeadingHorse();
				return true;
			}
		}
		
		return false;
	}
	
	//****************************************************************
	//	Events Handlers
	//****************************************************************
	
	private void onScrollChange()
	{
		// Picker changes only retarget the camera in manual mode after enableCamera.
		if(!isEnabled || autoMode) return;
		
		targetIndex = focusPicker.value;

		Transform targetTransform = getTargetIndexTransform();
		applyLookAtTarget(targetTransform, FORCE_APPLY_LOOKAT_MODE.SLERP);
		superCamera.moveOrbitStart();
	}
	
	/// <summary>
	/// Called by name from the UIButtonMessage components set up in createCameraControlsUI. It
	/// tells the buttons apart by GameObject name and works on their first child's sprite. It is
	/// ignored after the race ends.
	/// </summary>
	private void onControlInteraction(System.Object obj)
	{
		if(obj == null)	return;
		if(raceEnded) return;
				
		Transform objChild = (obj as GameObject).transform.GetChild(0);
		if(objChild != null)
		{
			switch((obj as GameObject).name)
			{
				case "ButtonSwitch":
					swapButtonTexture(objChild, BUTTON_TYPE_SWITCH);
					break;
				case "ButtonMirror":
					swapButtonTexture(objChild, BUTTON_TYPE_MIRROR);
					break;
				default:
					break;
			}
		}
		else
		{
		    Debug.Log("(RaceCamera) Passed 'obj' was null");
		}
	}
	
	//****************************************************************
	//	DropMenu Handlers
	//****************************************************************

	private void enableCameraControlsUI(bool isEnabled)
	{
		// Everything here depends on buttonMirror existing. The transparent cover is shown
		// whenever the picker is disabled.
		if(buttonMirror != null)
		{
			UIButton jButtonMirror = buttonMirror.GetComponent<UIButton >();
			if(jButtonMirror != null)
			{
				buttonMirror.GetComponent<UIButton>().isEnabled = isEnabled;
			}
			if(focusPicker != null)
			{
				focusSelector.GetComponent<UIPickerHorizontal>().isEnabled = isEnabled;
				transparentCover.SetActive(!isEnabled);
			}
		}
		else
		{
		    Debug.Log("(RaceCamera) ButtonMirror was null");
		}
	}
	
	/// <summary>
	/// The switch button shows the view being entered and then advances the cycle 1, 2, 3, 4, 0.
	/// The mirror button is ignored in auto mode. It toggles mirrorSpriteIndex between 0 and 1 and
	/// shows the Right sprite at 1 and the Left sprite at 0 before calling mirrorView.
	/// </summary>
	private void swapButtonTexture(Transform obj, int type)
	{
		if(autoMode && type == BUTTON_TYPE_MIRROR) return;
		
		UISprite spr = obj.GetComponent<UISprite>();
		switch(type)
		{
			case BUTTON_TYPE_SWITCH:
				switch(switchSpriteIndex)
				{
					case 0:
						spr.spriteName = "cameraControlsButtonAuto";
						traverseView();
						// Returning to auto lets the picker scroll itself again; the manual views
						// below turn that off so the user's choice holds.
						if(focusPicker != null) focusPicker.isMagicEnabled = true;
						break;
					
					default:
						spr.spriteName = "cameraControlsButtonSwitch0" + switchSpriteIndex;
						traverseView();
						if(focusPicker != null) focusPicker.isMagicEnabled = false;
						break;
				}
				switchSpriteIndex++;
				if(switchSpriteIndex > MAX_SWITCH_INCREMENT)
				{
					switchSpriteIndex = 0;
				}
				break;
				
			case BUTTON_TYPE_MIRROR:
				superCamera.strictMode = true;	//disable commentary
				mirrorSpriteIndex++;
				if(mirrorSpriteIndex > MAX_MIRROR_INCREMENT)
				{
					mirrorSpriteIndex = 0;
					spr.spriteName = "cameraControlsButtonLeft";
				}
				else
				{
					spr.spriteName = "cameraControlsButtonRight";
				}
				mirrorView();
				break;
		}
	}
	
	/// <summary>
	/// Switches to auto mode: it unparents the camera and clears the sticky and snap settings. It
	/// replays the last stored sensor settings, if any, and scrolls the picker to match commentary
	/// or the leader. focusPicker must exist here, since it is used without a check.
	/// </summary>
	public void automaticView(FORCE_APPLY_LOOKAT_MODE forceApplayLookAtMode, bool updateBySensor)
	{
		if(superCamera != null)
		{	
			superCamera.transform.parent = null;	//detach from any parent
			superCamera.strictMode = false;
			superCamera.allowLookOffsetY = true;
			autoMode = true;
			superCamera.stickToObject = false;
			superCamera.snapToView = false;

			if(autoSettingsBackup != null)
			{
				updateAutoCamera(autoSettingsBackup, forceApplayLookAtMode, updateBySensor);
			}

			//update with knowledge from commentary
			if(!ignoreCommentary)
			{
				switch(commentaryIndex)
				{
					case COMMENTARY_LEADING:
						focusPicker.magicScroll = 1;
						break;
					case COMMENTARY_LOSING:
						focusPicker.magicScroll = RaceUtility.HORSE_AMOUNT + 1;
						break;
					default:
						focusPicker.magicScroll = commentaryIndex;
						break;
				}
			}
		    else
		    {
			    focusPicker.magicScroll = 1;
			}
		}
		else
		{
		    Debug.LogWarning("(RaceCamera) SuperCamera was null");
		}
		enableCameraControlsUI(false);	//this isnt a good way to exepct it to respond when manual mode is selected, let the manual mode handle this task
	}

	/// <summary>
	/// Enters the manual view named by switchSpriteIndex. Old zoom and distance tweens are dropped
	/// so they do not overwrite the new view. The target becomes the picker slot right away. View 0
	/// hands back to automaticView. View 3 tweens into place, and the other views jump to their
	/// fixed distance, height, orbit, zoom and offset.
	/// </summary>
	private void traverseView()
	{
		if(superCamera != null)
		{	
			//set stuff
			tweenZoomData = tweenDistanceData = null;	//stop the old tweens if there are any
			
			autoMode = false;
			enableCameraControlsUI(true);
			superCamera.snapToView = true;
			superCamera.persistentZoom = false;
			
			viewIndex = switchSpriteIndex;
			targetType = TARGET_CONTROLS;
			switchLookAtTargetByTargetType(FORCE_APPLY_LOOKAT_MODE.IMMEDIATE);
			switch(viewIndex)
			{
				case 0:	//auto
					superCamera.disableMoveOrbit();
					automaticView(FORCE_APPLY_LOOKAT_MODE.NONE, false);
					break;
				case 1:	//fmm
					updateCameraView(8f, 3f, -90f, 90f, 60f, 1f, false);
					focusPicker.magicScroll = 1;
					break;
				case 2:	//smm
					updateCameraView(15f, 5f, -15f, 15f, 50f, 1f, false);
					break;
				case 3:	//ffh
					updateCameraView(6f, 3f, -15f, 15f, 45f, 1f, true);
					break;
				case 4:	//jockey
					updateCameraView(2.2f, 2.3f, 180f, 180f, 45f, 2f, false);
					// The jockey view has no tween of its own, so clearing the height tween stops
					// an earlier FFH height tween from moving the camera.
					tweenHeightData = null;
					break;
			}
		}
		else
		{
		    Debug.LogWarning("(RaceCamera) SuperCamera was null");
		}
		
		{
			UIButton jButtonMirror = buttonMirror.GetComponent<UIButton>();
			if(jButtonMirror != null)
			{
				// The mirror button is disabled in views 0 and 4. In view 4 the normal and mirror
				// orbits are both 180, so toggling them would change nothing.
				if(viewIndex == 4 || viewIndex == 0)
				{
					buttonMirror.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					buttonMirror.GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
	}
	
	//only use this function to update the mirror camera in smm/ffh
	private void mirrorView()
	{
		// Toggles stickyOrbit by comparing it with mirrorOrbit and records the result in
		// mirrorMode. FMM restarts the orbit with a jump and drops the persistent zoom; the other
		// views start a smooth orbit move.
		if(superCamera != null)
		{		
			if(superCamera.stickyOrbit == mirrorOrbit)
			{
				superCamera.stickyOrbit = normalOrbit;
				mirrorMode = false;
			}
			else
			{
				superCamera.stickyOrbit = mirrorOrbit;
				mirrorMode = true;
			}
				
			//update orbits based on modes
			determineMode();
			
			if(viewIndex == VIEW_FMM)
			{
				superCamera.persistentZoom = false;	//mirror switching at FMM does not persist the zoom value, this should be the case
				superCamera.moveOrbitStartWithJump();
			}
			else
			{
				superCamera.moveOrbitStart();
			}
		}
		else
		{
		    Debug.LogWarning("(RaceCamera) SuperCamera was null");
		}
	}

	//This function should only be used when camera switching is done to prevent strange orientations when it switches
	private void determineMode()
	{
		// Re-applies the orbit that matches mirrorMode, so a view change keeps the mirrored side
		// when the user had chosen it.
		if(mirrorMode)
		{
			superCamera.stickyOrbit = mirrorOrbit;
		}
		else
		{
			superCamera.stickyOrbit = normalOrbit;
		}
	}
	
	/// <summary>
	/// Sets up a sticky manual view that keeps the horse centred horizontally. With tween false the
	/// values are set at once and the orbit jumps. With tween true, distance, height and zoom each
	/// get 101 tween frames, starting from the current values.
	/// </summary>
	private void updateCameraView(float stickyDistance, float stickyHeight, float normalOrbit, float mirrorOrbit, float zoomLevel, float offsetY, bool tween)
	{
		superCamera.stickToObject = true;
		superCamera.allowLookOffsetY = true;
		superCamera.allowLookOffsetX = false;	//letting the horse stay in the middle of screen
		superCamera.allowLookOffsetZ = false;	//letting the horse stay in the middle of screen
		superCamera.lookOffset.y = offsetY;

		this.normalOrbit = normalOrbit;
		this.mirrorOrbit = mirrorOrbit;
		determineMode();
		
		targetIndex = focusPicker.value;
		
		if(!tween)
		{
			superCamera.stickyDistance = stickyDistance;
			superCamera.stickyHeight = stickyHeight;
			superCamera.zoom = zoomLevel;
			superCamera.moveOrbitStartWithJump();
		}
		else
		{
			tweenDistanceData = this.tween(TWEEN_SPEED, superCamera.stickyDistance, stickyDistance);
			tweenHeightData = this.tween(TWEEN_SPEED, superCamera.stickyHeight, stickyHeight);
			tweenZoomData = this.tween(TWEEN_SPEED, superCamera.zoom, zoomLevel);
			
			superCamera.moveOrbitStart(stickyDistance, stickyHeight);
		}
	}
	
	/// <summary>
	/// Builds the controls prefab under the "Anchor(Bottom)" child of the dependency layer. If that
	/// object is absent the method returns early and the control fields stay null. Later methods
	/// such as automaticView use focusPicker without a check, so they depend on this succeeding.
	/// </summary>
	private void createCameraControlsUI() 
	{
		//first find the component dependency object that will house the object
		GameObject oCameraControlsContainer = findObjectDependentToCameracontrolsUI();
		if( oCameraControlsContainer == null ) {
			return;
		}
		
		//attach the object
		GameObject uiObject = base.gameObject.InstantiateWithoutClone(Resources.Load("prefabs/race/cameras/cameraControls"));
		GameObject cameraControlsContainer = uiObject.FindChildObject("cameraControlsContainer");
		
		uiObject.transform.SetParentNormalize( oCameraControlsContainer.transform );
		uiObject.transform.SetLocalPositionZ( -10f );
		
		//since the object is linked in code, the SUI framework is unable to invoke the function (which in this case will never be called)
		//so we need to register the object and function so it can be invoked
		
		focusSelector = cameraControlsContainer.FindChildObject("FocusSelector");
		transparentCover = focusSelector.FindChildObject("Sprite (cameraControlsScrollDisabledTint)");
		focusPicker = focusSelector.GetComponent<UIPickerHorizontal>();
		// Picker value changes reach onScrollChange through this event.
		focusPicker.CHANGE_EVENT += onScrollChange;
	    focusPicker.isMagicEnabled = true;
		
		playerIcon = GameObject.Find("Sprite (icon_player)");
		playerIcon.SetActive(false);
		if(raceManager.playerHorseNumber != -1)
		{
			updatePlayerIcon(raceManager.playerHorseNumber);
		}
		
		updateSliderColours(focusSelector);
		
		// The switch button starts disabled; enableCamera or the second sensor update turns it on.
		buttonSwitch = cameraControlsContainer.FindChildObject("ButtonSwitch");	//object name should start with uppercase
		if(buttonSwitch != null)
		{
			var jUIButtonMessage = buttonSwitch.GetComponent<UIButtonMessage >();
			jUIButtonMessage.target = base.gameObject;
			jUIButtonMessage.functionName = "onControlInteraction";
			buttonSwitch.GetComponent<UIButton>().isEnabled = false;
		}
		buttonMirror = cameraControlsContainer.FindChildObject("ButtonMirror");	//object name should start with uppercase
		if(buttonMirror != null)
		{
			var jUIButtonMessage = buttonMirror.GetComponent<UIButtonMessage >();
			jUIButtonMessage.target = base.gameObject;
			jUIButtonMessage.functionName = "onControlInteraction";
		}
	}
	
	private GameObject findObjectDependentToCameracontrolsUI()
	{
		GameObject oComponentDependency = raceManager.DepencencyLayerObject;
		if(oComponentDependency == null) {
			return null;
		}

		GameObject jObject  = oComponentDependency.FindChildObject("Anchor(Bottom)");
		return jObject;
	}
	
	//links the camera to the horses arrays
	private void linkCameraToHorses()
	{
		// Takes the first HORSE_AMOUNT children of the "horses" object in child order, so
		// horses[i] is child i. That index is used for commentary, picker slots n - 3 and the
		// player horse number.
		GameObject oHorses = GameObject.Find("horses");
		if(oHorses != null)
		{
			horses = new RaceHorse[RaceUtility.HORSE_AMOUNT];
			for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
			{
				horses[i] = oHorses.transform.GetChild(i).GetComponent<RaceHorse>();
			}

			if(horses[0] != null)
			{
				superCamera.scale = new Vector3(1f, 1f, 1f);
			}
		}
	}
	
	//maybe good to be passed from camera sensors
	public void updateAutoCamera(Hashtable settingsObject, FORCE_APPLY_LOOKAT_MODE forceApplayLookAtMode, bool updatedBySensor = false)
	{
		// Applies one sensor settings table. It needs each key it reads to be present and boxed
		// with the exact type, since unboxing a missing or differently typed value throws. The
		// table is always stored as the auto backup, but camera placement and targeting change
		// only in auto mode. Zoom values go to cameraAssist and are reset only when
		// updatedBySensor is true.
		stickyAuto = false;
		
		if(firstSensorHit)
		{
			if (buttonSwitch != null)
	            buttonSwitch.GetComponent<UIButton>().isEnabled = true;
		}
		
		firstSensorHit = true;
		autoSettingsBackup = settingsObject;
		if(autoMode)
		{
			// A false "move" places the camera at a fixed local position; true makes it follow the
			// target at the given distance, height and orbit, starting with a jump.
			if((bool)settingsObject["move"] == false)
			{
				superCamera.stickToObject = false;
				superCamera.transform.localPosition = (Vector3)settingsObject["position"];
			}
			else
			{
				superCamera.stickyDistance = (float)settingsObject["stickyDistance"];
				superCamera.stickyHeight = (float)settingsObject["stickyHeight"];
				superCamera.stickyOrbit = (float)settingsObject["stickyOrbit"];
				superCamera.stickToObject = true;
				superCamera.moveOrbitStartWithJump();
			}
			
			superCamera.stopY = (float)settingsObject["endY"];
			if(viewIndex != VIEW_JOCKEY)
			{
				superCamera.lookOffset = new Vector3((float)settingsObject["offsetX"], (float)settingsObject["offsetY"], (float)settingsObject["offsetZ"]);
			}
			else
			{
				superCamera.lookOffset = new Vector3(0f, 2.0f, 0f);
			}
			// For example, a "target" of 2.0 floors to 2, TARGET_PLAYER. oldTargetType is synced
			// so stateRacing does not apply the same target again next frame.
			targetType = (int)Mathf.Floor((float)settingsObject["target"]);
			oldTargetType = targetType;//after initial target update, sync target and old target
			if((bool)settingsObject["look"] == false)
			{
				superCamera.rotation = (Vector3)settingsObject["rotation"];
				superCamera.targetObject = null;
			}
			else
			{
				// After the race ends, a look-enabled sensor always aims at the player horse,
				// whatever target it names.
				if(raceEnded)
				{
					targetType = TARGET_PLAYER; //force the race end target to be the player
				}
				switchLookAtTargetByTargetType(forceApplayLookAtMode);
			}
		}
		
		if(cameraAssist != null)
		{
			if(updatedBySensor)
			{
				cameraAssist.resetValues();
			}
			
			//update through cameraAssist if auto
			if(autoMode && cameraAssist.persistentZoom == false || (autoMode == false))
			{
				// The start zoom is written when the camera is manual, or in auto mode when no
				// persistent zoom is running.
				if(updatedBySensor)
				{
					cameraAssist.zoom = (float)settingsObject["start"];
					cameraAssist.zoomValue = (float)settingsObject["start"];
					cameraAssist.startZoom = (float)settingsObject["start"];
				}
			}
			
			//use traditional 3ds values
			if(((bool)settingsObject["autoZoom"]) == false)
			{
				if(updatedBySensor)
				{
					cameraAssist.endZoom = (float)settingsObject["end"];
					cameraAssist.zoomTime = (float)settingsObject["time"];
					cameraAssist.zoomDelay = (float)settingsObject["delay"];
					// Counts the consecutive keys set0, set1 and so on up to the first missing
					// one, then copies each into a Vector3 of end, time and delay. With set0 to
					// set2 present, j is 3 and zoomSets gets three entries; a gap at set1 leaves
					// only set0.
					int i = 0;
					int j = 0;
					while((Hashtable)settingsObject["set" + j] != null) //calculate how many sets do we have
					{
						j++;
					}
					cameraAssist.zoomSets = new Vector3[j];
					while((Hashtable)settingsObject["set" + i] != null)
					{
						cameraAssist.zoomSets[i] = new Vector3((float)((Hashtable)settingsObject["set" + i])["end"], (float)((Hashtable)settingsObject["set" + i])["time"], (float)((Hashtable)settingsObject["set" + i])["delay"]);
						i++;
					}
				}
			}
			else
			{
				//use new cameraAssist values
				cameraAssist.targetObject = superCamera.targetObject;
				cameraAssist.tripodPosition = (Vector3)settingsObject["position"];
			}
			
			if(updatedBySensor)
			{
				cameraAssist.persistentZoom = (bool)settingsObject["autoZoom"];
			}
			
			if(autoMode)
			{
				superCamera.zoom = cameraAssist.zoom;
			}
		}
	}
	
	//note that each update will call look at target, this does not update superCamera look target to target switch
	private void switchLookAtTargetByTargetType(FORCE_APPLY_LOOKAT_MODE i_forceApplayLookAtMode = FORCE_APPLY_LOOKAT_MODE.NONE)
	{
		// Resolves targetType to a transform and applies it with the given mode. Only
		// TARGET_COMMENTARY turns commentary following on; every other type turns it off.
		// TARGET_NONE leaves the current look target untouched.
		Transform targetTransform = null;
		switch(targetType)
		{
			case TARGET_NONE:
				ignoreCommentary = true;
				break;
			case TARGET_COMMENTARY:
				ignoreCommentary = false;
				switch(commentaryIndex)
				{
					case COMMENTARY_LEADING:
						targetTransform = leadingHorse.modelHorse.transform;
						break;
					case COMMENTARY_LOSING:
						targetTransform = losingHorse.modelHorse.transform;
						break;
					default:
						targetTransform = horses[commentaryIndex].modelHorse.transform;
						break;
				}
				break;
			case TARGET_LEADING:
				// Puts the picker index on the leader slot, so switchLeadingHorseAndUpdateLookAt
				// keeps tracking leader changes.
				targetIndex = 1;	//leading horse,  no need for commentary here as commentary index (spaged area)
				ignoreCommentary = true;
				targetTransform = leadingHorse.modelHorse.transform;
				if(cameraAssist != null)
				{
					cameraAssist.targetObject = leadingHorse.modelHorse.transform;
				}
				break;
			case TARGET_PLAYER:
				ignoreCommentary = true;
				targetTransform = getPlayerHorseTransform();
				cameraAssist.targetObject = superCamera.targetObject;
				if(cameraAssist.persistentZoom)
				{
					cameraAssist.persistentZoom = true;	//pauses the gradual zoom effect if it was there
				}
				break;
			case TARGET_CONTROLS:
				ignoreCommentary = true;
				targetTransform = getTargetIndexTransform();
				break;
		}
		
		if(targetTransform != null)
		{
			applyLookAtTarget(targetTransform, i_forceApplayLookAtMode);
		}

	}
	
	/// <summary>
	/// Maps targetIndex through the picker slot layout. For example, slot 5 gives horses[2], and
	/// slot 0 falls back to horses[0] when there is no player horse.
	/// </summary>
	private Transform getTargetIndexTransform()
	{
		Transform targetTransform = null;
		switch(targetIndex)
		{
			case PLAYER_SCRL_INDEX:
				targetTransform = getPlayerHorseTransform();
				break;
			case FIRST_RUNNER_SCRL_INDEX:
				targetTransform = leadingHorse.modelHorse.transform;
				break;
			case LAST_RUNNER_SCRL_INDEX:
				targetTransform = losingHorse.modelHorse.transform;
				break;
			default:
				targetTransform = horses[targetIndex - 3].modelHorse.transform;
				break;
		}
		return targetTransform;
	}
	
	/// <summary>
	/// NONE slerps only in auto mode when superCamera allows slerping to a new target, and
	/// otherwise snaps at once. IGNORE_APPLY leaves the look target as it is.
	/// </summary>
	private void applyLookAtTarget(Transform i_transform, FORCE_APPLY_LOOKAT_MODE i_forceApplayLookAtMode = FORCE_APPLY_LOOKAT_MODE.NONE)
	{
		switch(i_forceApplayLookAtMode)
		{
			case FORCE_APPLY_LOOKAT_MODE.NONE:
				if(superCamera.isSlerpToNewTarget() && autoMode)
				{
					superCamera.slerpLookAtTarget(i_transform);
				}
				else 
				{
					superCamera.immediateLookAtTarget(i_transform);
				}
				break;
			case FORCE_APPLY_LOOKAT_MODE.IMMEDIATE:
				superCamera.immediateLookAtTarget(i_transform);
				break;
			case FORCE_APPLY_LOOKAT_MODE.SLERP:
				superCamera.slerpLookAtTarget(i_transform);
				break;
			case FORCE_APPLY_LOOKAT_MODE.IGNORE_APPLY:
				break;
		}
	}
	
	//should only update zoom for gradual effects
	public void updateMidstreamZoom(Hashtable settingsObject)
	{
		// Starts a gradual zoom from the camera's current zoom to the sensor's "end" over "time"
		// after "delay". It is skipped while a persistent zoom is running, and the table is
		// ignored when it has no "end" key.
		if(cameraAssist == null)
		{
			return;
		}

		//implies the camera will continue with the magnification
		if (cameraAssist.persistentZoom)
		{
			Debug.LogWarning("(RaceCamera.updateMidstreamZoom :: ignoring zoom sensor due to camera zoom persistance)");
			return;
		}
		
		if(settingsObject["end"] != null)
		{
			cameraAssist.startZoom = superCamera.zoom;
			cameraAssist.endZoom = (float)settingsObject["end"];
			cameraAssist.zoomTime = (float)settingsObject["time"];
			cameraAssist.zoomDelay = (float)settingsObject["delay"];
			if(autoMode)
			{
				superCamera.zoom = cameraAssist.zoom;
			}
		}
	}

	/// <summary>
	/// Prepares the camera for a skip. The skip settings are stored as the auto backup and applied
	/// with IGNORE_APPLY, so no look target is set while the horses are still being repositioned.
	/// The zoom and tripod are loaded from the skip table, the switch control is reset to auto, and
	/// the sensor is moved to its last index. stateWaitHorseSkipSettingApply then applies the
	/// leader target once the reset finishes.
	/// </summary>
	public void activateSkipCamera()
	{
		if(skipCameraSettings != null)
		{
			superCamera.disableMoveOrbit();
			autoSettingsBackup = skipCameraSettings;
			automaticView(FORCE_APPLY_LOOKAT_MODE.IGNORE_APPLY, false);
			
			// Racetrack ids above 12 take the zoom behaviour from the skip table; the rest hold a
			// static zoom for both camera and assist.
			if(raceManager.raceData.raceData.racetrack_id > 12)	//bts-271
			{
				superCamera.persistentZoom = (bool)autoSettingsBackup["autoZoom"];	//update through camera sensor, will take care of post correction automatically (might play diabolus ex machina while at it)
				cameraAssist.persistentZoom = (bool)autoSettingsBackup["autoZoom"];	//update through camera sensor, will take care of post correction automatically (might play diabolus ex machina while at it)
				cameraAssist.endZoom = (float)autoSettingsBackup["end"];
				cameraAssist.zoomDelay = (float)autoSettingsBackup["delay"];
				cameraAssist.zoomTime = (float)autoSettingsBackup["time"];
			}
			else
			{
				superCamera.persistentZoom = true;	//with jumping we'll go at static zoom (scale) instead of using our own interpolation (scale will go back to starting scale at the beginning of autospectator)
				cameraAssist.persistentZoom = true;	//with jumping we'll go at static zoom (scale) instead of using our own interpolation (scale will go back to starting scale at the beginning of autospectator)
			}
			
			cameraAssist.zoom = (float)autoSettingsBackup["start"];
			cameraAssist.zoomValue = (float)autoSettingsBackup["start"];
			cameraAssist.startZoom = (float)autoSettingsBackup["start"];
			
			cameraAssist.tripodPosition = (Vector3)skipCameraSettings["position"];
			
			//springRE-133: calculate the distance beforehand so we won't keep calculating
			cameraAssist.originalDistance = cameraAssist.objectDistanceFromCamera(skipCamJumpPoint);
	
			UISprite jButtonSwitchImg = (UISprite)buttonSwitch.transform.Find("Background").GetComponent<UISprite>();
			jButtonSwitchImg.spriteName = "cameraControlsButtonAuto";
			// With the switch index back at 1, the next switch press enters view 1 again.
			switchSpriteIndex = 1;
			
			if(sensor != null)
			{
				sensor.gameObject.transform.localPosition = (Vector3)autoSettingsBackup["sensorPosition"];
				sensor.setIndexToLast();
			}
			setStateFunction(stateWaitHorseSkipSettingApply);			
		}
		else
		{
			Debug.LogWarning("(RaceCamera) No skip camera settings found");
		}
	}
	
	/// <summary>
	/// Sets the replay phase, so updateProjection keeps the near clip at 0.1. It clears both look
	/// targets and applies the replay settings as a sensor update in auto mode, after automaticView
	/// has replayed any stored backup.
	/// </summary>
	public void activateReplayCamera()
	{
		if(replayCameraSettings != null)
		{
			phase = PHASE_REPLAY;
			superCamera.ncp = 0.1f;
			ignoreCommentary = true;

			superCamera.targetObject = null;
			cameraAssist.targetObject = null;

			automaticView(FORCE_APPLY_LOOKAT_MODE.IMMEDIATE, true);
			updateAutoCamera(replayCameraSettings, FORCE_APPLY_LOOKAT_MODE.IMMEDIATE, true);
			
			// Set after the update so that, if stateRacing is active, the next frame's mismatch
			// only sets ignoreCommentary and leaves the replay target in place.
			targetType = TARGET_NONE;
		}
		else
		{
			Debug.LogWarning("(RaceCamera) No replay camera settings found");
		}
	}
	
	/// <summary>
	/// Freezes the zoom at its current value and disables the controls. In auto view it stops
	/// target updates. The raceEnded flag makes stateRacing clear the target and switch to
	/// stateRaceEnd on its next run, and makes onControlInteraction ignore presses.
	/// </summary>
	public void raceEndedHandler()
	{
		if(viewIndex == 0)
		{
			targetType = TARGET_NONE;	//stop updating
		}
		
		enableCameraControlsUI(false);
		
        if (buttonSwitch != null)
            buttonSwitch.GetComponent<UIButton>().isEnabled = false;
		
		// Making zoom, start, end and the stored value equal, with no delay, leaves cameraAssist
		// nothing left to animate.
		cameraAssist.zoomValue = cameraAssist.startZoom = cameraAssist.endZoom = cameraAssist.zoom;
		cameraAssist.zoomDelay = 0;
		cameraAssist.persistentZoom = false;
		
		raceEnded = true;
		Debug.Log("race ended");
	}
	
	public void lookAtTargetRelease()
	{
		superCamera.targetObject = null;
	}
	
	//changes the superCamera based on zoom parameters
	private void updateProjection()
	{
		// Outside replay, a zoom below 20 picks the near clip from the distance to the target.
		// Past 400 units it is 200; otherwise it is 10 for oversea tracks or 15, and 5 on
		// racetrack 19. For example, zoom 10 with the target 500 away gives 200. A zoom above 20
		// gives 0.1, and exactly 20 leaves it unchanged.
		if(phase != PHASE_REPLAY)
		{
			if(superCamera.zoom < 20.0f)
			{
				float fDist = 0;
				
				// With no target, fDist stays 0, so the close-range values are used.
				if( superCamera != null && superCamera.targetObject != null )
				{
					fDist = Vector3.Distance( superCamera.targetObject.transform.position, superCamera.transform.position );
				}
				
				if ( fDist > 400 )
				{
					superCamera.ncp = 200.0f;
				}
				else
				{
					superCamera.ncp = overseaFlag ? 10 : 15;
					if(raceManager.raceData.raceData.racetrack_id == 19)
					{
						superCamera.ncp = 5.0f;
					}
				}
			}
			else if(superCamera.zoom > 20.0f)
			{
				superCamera.ncp = 0.1f;
			}
		}
		else
		{
			superCamera.ncp = 0.1f;
		}
	}
	
    /// <summary>
    /// Destroys the object named "sensor", the assist and this component; OnDestroy then restores
    /// the listener and the SuperCamera.
    /// </summary>
    public void selfDestruct() {
    	//drops itself (all handlers and whatnots are dealt internally at the later stage
		GameObject sensorGameObejct = GameObject.Find("sensor");
		if( sensorGameObejct != null ) {
			GameObject.Destroy( sensorGameObejct );
		}
        
		Object.Destroy(cameraAssist);
		Object.Destroy(this);	
    }
	
	private void forceScrollLeading()
	{
		// Magic scrolling must be enabled before setting magicScroll, so the picker moves itself
		// to the leader slot.
		focusPicker.isMagicEnabled = true; //allow internal determination of move
		focusPicker.magicScroll = 1;
	}
	
	public void lookAtLeadingHorse()
	{
		// Only starts a slerp when the leader is not already the target, so a repeated call does
		// not restart it.
		if(leadingHorse != null && superCamera.targetObject != leadingHorse.modelHorse.transform)
		{
			superCamera.slerpLookAtTarget(leadingHorse.modelHorse.transform);
		}
	}
	
	private Transform getPlayerHorseTransform()
	{
		Transform playerTransform = null;
		// Without a player horse, horses[0] stands in as the player target.
		if(raceManager.playerHorseNumber == -1)
		{
			playerTransform = horses[0].modelHorse.transform;
		}
		else
		{
			playerTransform = horses[raceManager.playerHorseNumber].modelHorse.transform;
		}
		return playerTransform;
	}

	/// <summary>
	/// Precomputes steps + 1 evenly spaced values from start to end. updateTween plays them one per
	/// frame from valueIndex 0.
	/// </summary>
	private Hashtable tween(int steps, float start, float end)
	{
		Hashtable tweenData = new Hashtable();
		tweenData["start"] = start;
		tweenData["end"] = end;
		tweenData["steps"] = (float)steps;
		tweenData["valueIndex"] = 0;
		tweenData["isItDone"] = false;
		tweenData["values"] = calculateValues(start, end, steps);

		return tweenData;
	}
	
	/// <summary>
	/// For b = 15, c = 6 and d = 100, values[50] = 15 + (-9 * 50) / 100 = 10.5, and values[100] is
	/// exactly 6.
	/// </summary>
	private float[] calculateValues(float b, float c, int d)
	{
		float[] values = new float[d+1];
		for (int i = 0; i <= d; i++)
		{
			values[i] = (float)linear(i, b, c - b, d);
		}
		return values;
	}

	//t -> current time, b -> start value, c -> change in value, d -> end time
	public float linear(float t, float b, float c, float d)
	{
		// Linear easing: at t = 0 this gives b, and at t = d it gives b + c.
		return ((c * t)/d + b);
	}
	
	/// <summary>
	/// Runs once per stateRacing frame. Each active tween writes its next value to the camera and
	/// advances. With 101 values, frames 1 to 101 apply them and frame 102 sets the tween to null.
	/// </summary>
	private void updateTween()
	{
		//zoom
		if(tweenZoomData != null)
		{
			if((int)tweenZoomData["valueIndex"] == ((float[])tweenZoomData["values"]).Length)
			{
				tweenZoomData = null;
			}
			else if(tweenZoomData != null)
			{
				float[] values = (float[])tweenZoomData["values"];
				superCamera.zoom = (float)values[(int)tweenZoomData["valueIndex"]];
				tweenZoomData["valueIndex"] = (int)tweenZoomData["valueIndex"] + 1;
			}
		}
		
		//distance
		if(tweenDistanceData != null)
		{
			if((int)tweenDistanceData["valueIndex"] == ((float[])tweenDistanceData["values"]).Length)
			{
				tweenDistanceData = null;
			}
			else if(tweenDistanceData != null)
			{
				float[] values = (float[])tweenDistanceData["values"];
				superCamera.stickyDistance = (float)values[(int)tweenDistanceData["valueIndex"]];
				tweenDistanceData["valueIndex"] = (int)tweenDistanceData["valueIndex"] + 1;
			}
		}
		
		//height
		if(tweenHeightData != null)
		{
			if((int)tweenHeightData["valueIndex"] == ((float[])tweenHeightData["values"]).Length)
			{
				tweenHeightData = null;
			}
			else if(tweenHeightData != null)
			{
				float[] values = (float[])tweenHeightData["values"];
				superCamera.stickyHeight = (float)values[(int)tweenHeightData["valueIndex"]];
				tweenHeightData["valueIndex"] = (int)tweenHeightData["valueIndex"] + 1;
			}
		}
	}
	
	/// <summary>
	/// Places the icon over the picker slot of the player horse, 62 units per slot.
	/// </summary>
	private void updatePlayerIcon(int index)
	{
		//jump to the selected horse index (accommodates player horse number, leading and losing)
		if (playerIcon != null)
		{
			// The player's horse number n sits at picker slot n + 3, so horse 0 lands at 186 and
			// horse 4 at 434.
			float xPos = (3 + index) * 62f;
			playerIcon.transform.localPosition = new Vector3(xPos, playerIcon.transform.localPosition.y, playerIcon.transform.localPosition.z);
			playerIcon.SetActive(true);
		}
	}
	
	/// <summary>
	/// Renames the picker's slot sprites to match each horse's helmet colour. Indices below 10 get
	/// a leading zero, so both the child path and the sprite name use two digits.
	/// </summary>
	private void updateSliderColours(GameObject focusSelector)
	{
		string[] strColors = new string[RaceUtility.HORSE_AMOUNT];
		// Only indices 5 through HORSE_AMOUNT - 2 are touched; the other entries of strColors stay
		// null.
		for(int i = 5; i < RaceUtility.HORSE_AMOUNT - 1; ++i) 
		{
			strColors[i] = UtilityFunction.getHelmetColor(i, RaceUtility.HORSE_AMOUNT);
			Transform targetImgTrans = null;
			UISprite targetImg = null;
			string prefix = string.Empty;
			if(i < 10)
			{
				prefix = "0";
			}
			targetImgTrans = focusSelector.transform.Find("GameObject/GameObject/Sprite (" + prefix + i + ")");
			if(targetImgTrans != null)
			{
				targetImg = targetImgTrans.GetComponent<UISprite>();
				if(targetImg != null)
				{
					// For index 7 and a colour of "white", this builds "cameraControls07White".
					// The colour string must be non-empty for its first letter to be capitalised.
					targetImg.spriteName = "cameraControls" + prefix + i + char.ToUpper(strColors[i][0]) + strColors[i].Substring(1);
				}
			}
			else
			{
				Debug.LogWarning("could not find Sprite ("+prefix+i+")");
			}
		}
	}

}
