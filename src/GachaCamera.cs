/*
 * Drives a SuperCamera through a scripted gacha animation. Awake sets up the camera and starts a
 * one-second delay, after which a tap detaches the camera and raises SKIP_TAP_EVENT. Update then
 * moves a phase counter forward one frame at a time. The paid branch times its phases by counting
 * frames in pauseTimer. The free and ticket branch waits for the target to pass z 9, orbits the
 * view in steps, then waits for the camera pitch to stop changing. Reaching phase 3 raises
 * END_SCENE_EVENT. The target and gachaType setters write into superCamera, so superCamera must be
 * assigned first.
 */
using UnityEngine;
using System.Collections;
using System;

//script that goes onto the camera along with its data

public class GachaCamera : MonoBehaviour
{
	private Transform _target;
	private SuperCamera _superCamera;
	private float _zoom = 40.0f;
	private int _gachaType;
	private float cameraViewAngle = 0.0f;
	private bool endScene = false;
	private bool canSkip = false;
	public int pauseTimer;
	public int phase;
	private const int CAMERA_MOVE_TRIGGER_LIMIT = 9;
	
	//free gacha settings
	private const float MAX_CAMERA_ANGLE = 80.0f;
	private const int CAMERA_ANGLE_INCREMENT = 20;
	//determines how fast the ball comes to the middle
	private const float STICKY_HEIGHT_INCREMENT = 0.05f;
	private const float MIN_STICKY_HEIGHT = 2.0f;
	
	
	public delegate void EventHandler();
	public event EventHandler END_SCENE_EVENT;
	public event EventHandler SKIP_TAP_EVENT;
	
	public static int GACHA_PAID = 1;
	public static int GACHA_TICKET = 2;
	/// <summary>
	/// With no initializer this is 0, the default value of gachaType, so a camera whose type is
	/// never set takes the free branch.
	/// </summary>
	public static int GACHA_FREE;

	// Use this for initialization
	void Awake()
	{
		superCamera = this.gameObject.GetComponent<SuperCamera>();
		superCamera.restoreDefaults();
		superCamera.zoom = 60.0f;
		superCamera.stickyHeight = 3.5f;
		superCamera.stickyDistance = 3.5f;
		superCamera.allowLookOffsetX = false;
		superCamera.allowLookOffsetY = true;
		superCamera.allowLookOffsetZ = true;
		superCamera.lookOffset.y = 2.0f;
		superCamera.moveSpeed = 2.0f;
		// The coroutine is started by name, so this string must match the method name exactly.
		StartCoroutine("waitTillCanSkip");
	}

	// Update is called once per frame
	void Update(){

		if(SceneManager.Instance.hasLayerNowLoading()) {
			return;
		}

		// The skip tap is checked before the null and endScene checks below, so it still works
		// with no target or after the scene has ended.
		if(canSkip) {
			if(Input.GetMouseButtonDown(0)) {
				this.gameObject.transform.parent = null;
				if(SKIP_TAP_EVENT  != null) {
					SKIP_TAP_EVENT();
				}
			}
		}
		if(superCamera == null) {
			return;
		}
		if(target == null) {
			return;
		}
		if(endScene)
		{
			return;
		}

		superCamera.zoom = zoom;

		// Each phase is a separate if, not an else-if, so when a phase changes, the next phase's
		// block also runs in that same frame.
		if(gachaType == GACHA_PAID) {
			//do paid stuff here
			superCamera.lookOffset.y = 1.0f;
			if(phase == 0) {
				// Zoom drops by 0.4 each frame until pauseTimer passes 30; then the timer resets
				// and phase 1 starts.
				if(pauseTimer > 30) {
					phase = 1;
					pauseTimer = 0;
				}
				zoom = superCamera.zoom - 0.4f;
				++pauseTimer;
			}
			if(phase == 1) {
				superCamera.moveSpeed = 0.9f;
				superCamera.targetLocation = new Vector3(14.0f, 0.1f, 22.0f);
				Debug.Log(superCamera.targetLocation);
				superCamera.stickToObject = false;
				if(pauseTimer > 80) {
					phase = 2;
					pauseTimer = 0;
				}
				++pauseTimer;
			}
			if(phase == 2) {
				zoom = superCamera.zoom - 0.1f;
				superCamera.stateReached = true;
				superCamera.moveSpeed = 0.7f;
				superCamera.targetLocation = new Vector3(0.0F, 3.4F, 20.0F);
				if(pauseTimer > 80) {
					phase = 3;
					pauseTimer = 0;
				}
				++pauseTimer;
			}
			if(phase == 3) {
				// Unlike the free branch, endScene is not set here, so while phase stays 3 the
				// event is raised again on every frame.
				zoom = superCamera.zoom + 0.4f;
				if(END_SCENE_EVENT != null) {
					END_SCENE_EVENT();
				}
			}

		}
		else if(gachaType == GACHA_FREE || gachaType == GACHA_TICKET) {
			if(phase == 0) {
				if(target != null) {
					Vector3 targetLocation = target.transform.position;
					if(targetLocation.z > 9.0f) {
						phase = 1;
					}
				}
				//need to move the view location of the camera upwards
				if(superCamera.lookOffset.z < 1.0f) {
					superCamera.lookOffset = 
						new Vector3(superCamera .lookOffset .x,
						            superCamera .lookOffset .y,
						            superCamera .lookOffset .z + 0.5f);
				}
				if(superCamera.stickyHeight > MIN_STICKY_HEIGHT) {
					superCamera.stickyHeight -= STICKY_HEIGHT_INCREMENT;
				}
			}
			if(phase == 1) {
				// The angle moves in 20-degree steps from 0: four frames reach -80, and on the
				// fifth frame the check fails and phase 2 starts.
				if(cameraViewAngle > -MAX_CAMERA_ANGLE) {
					cameraViewAngle -= CAMERA_ANGLE_INCREMENT;
					superCamera.orbitFromDegree(cameraViewAngle);
				}
				else {
					phase = 2;
				}
			}
			if(phase == 2) {
				StartCoroutine("removeGlow");
				Vector3 cameraRotAngle = superCamera.gameObject.transform.eulerAngles;
				// Compares the current pitch with the value stored on the previous frame, using
				// exact float equality, so phase 3 begins only once the pitch stops changing
				// between frames.
				if(cameraRotAngle.x == cameraViewAngle) {
					phase = 3;
				}
				cameraViewAngle = superCamera.gameObject.transform.eulerAngles.x;
			}
			if(phase == 3) {
				endScene = true;
				if(END_SCENE_EVENT != null) {
					END_SCENE_EVENT();
				}
			}
		}
	}

	void OnDestroy()
	{
		// Gives the camera back for free use; this needs superCamera and an AudioListener on its
		// object.
		superCamera.targetObject = null;
		superCamera.gameObject.transform.parent = null;
		superCamera.gameObject.GetComponent<AudioListener>().enabled = true;
		superCamera.enabled = true;
	}

	IEnumerator removeGlow() {
		yield return new WaitForSeconds(1.0f);
	}

	IEnumerator waitTillCanSkip() {
		yield return new WaitForSeconds(1.0f);
		canSkip = true;
	}

	public Transform target
	{
		get { return _target; }
		set { _target = value;
			// Forwarding the target to superCamera means superCamera must already be set.
			superCamera.targetObject = value;}
	}
	
	public float zoom
	{
		get { return _zoom; }
		set { _zoom = value; }
	}
	
	public SuperCamera superCamera
	{
		get { return _superCamera; }
		set { _superCamera = value; }
	}

	public int gachaType
	{
		get { return _gachaType; }
		set {_gachaType = value;
			if(value == GACHA_PAID) {
				// Only the paid type turns stickToObject on; other types keep whatever value the
				// camera already had.
				superCamera.stickToObject = true;}
		}
	}
}
