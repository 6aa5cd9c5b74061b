/*
 * Drives a Unity camera that follows a target Transform. Each Update first adjusts field of view,
 * either continuously to keep the target's apparent size (persistentZoom) or stepping from
 * startZoom toward endZoom, then updateMoveAndLookAt aims and moves the camera. Aiming either
 * snaps to the target plus lookOffset or, with snapToView off, blends from the previous target to
 * the new one with an accelerating damperTime from 0 to 1, calling callbackSlerpFinished once when
 * the blend ends. Movement lerps toward targetLocation or an orbit point until within 0.1, and
 * then stateReached lets strictMode pin the camera exactly to the orbit.
 */
using UnityEngine;

public class SuperCamera : SuperGameObject
{
    public delegate void CallbackSlerpFinished();
    public delegate void CameraBehaviorFunction();

    public Transform _targetObject;
    /// <summary>
    /// Destination for moveToView; setting it through targetLocation clears stateReached so
    /// movement restarts.
    /// </summary>
    private Vector3 _targetLocation = Vector3.one;

    private bool _stickToObject;
    private bool _snapToView = true;
    private float _zoomDelay = 0f;
    public bool persistentZoom = false;

    public Vector3 lookOffset;
    public float originalDistance;
    
    public bool strictMode;
    public bool staticLookSpeed;

    public float startZoom = 25f;
    public float endZoom = 25f;
    public float zoomTime = 1f;

    public float stickyDistance = 25f;
    public float stickyHeight = 1f;
    public float stickyOrbit = -30f;

    public float stopY = -1f;

    public float lookSpeed = 0.004f;
    public float moveSpeed = 1f;

    public bool stateReached = true;

    public bool allowLookOffsetX = true;
    public bool allowLookOffsetY = true;
    public bool allowLookOffsetZ = true;

    bool canZoom = true;
    /// <summary>
    /// Blend factor from the old target's look point (0) to the new one (1); reset to 0 on every
    /// non-null target change.
    /// </summary>
    float damperTime = 0f;

    Transform previousTarget;

    public Transform oldTargetObject = null;

    /// <summary>
    /// Per-frame acceleration terms for damperTime, advanced in lookToView and reset whenever the
    /// target changes.
    /// </summary>
    public float damperTimeAddSpeed1 = 0f;
    public float damperTimeAddSpeed2 = 0f;

    public CallbackSlerpFinished callbackSlerpFinished = null;
    public CameraBehaviorFunction cameraBehaviorFunction = null;

    /// <summary>
    /// Gap between the current blended look point and the old target's offset point; when a new
    /// blend interrupts a running one, it is added to the old target's point so the aim continues
    /// from where it was instead of jumping.
    /// </summary>
    Vector3 slerpingTargetOffset = new Vector3(0f, 0f, 0f);

    Vector3 lookAtTargetPosition = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// True while a blend that was cut short by slerpLookAtTarget is being continued toward a new
    /// target.
    /// </summary>
    bool lerpInterrupt = false;

    /// <summary>
    /// Set in Awake; the zoom, FOV, ncp and fcp properties and the snapping look-at all read it, so
    /// they need Awake to have run.
    /// </summary>
    protected Camera nakedCamera = null;
	
    /// <summary>
    /// zoom and FOV both map to the camera's field of view.
    /// </summary>
    public float zoom
    {
        get { return nakedCamera.fieldOfView; }
        set { nakedCamera.fieldOfView = value; }
    }

    public float FOV
    {
        get { return nakedCamera.fieldOfView; }
        set { nakedCamera.fieldOfView = value; }
    }

    public float ncp
    {
        get { return nakedCamera.nearClipPlane; }
        set { nakedCamera.nearClipPlane = value; }
    }

    public float fcp
    {
        get { return nakedCamera.farClipPlane; }
        set { nakedCamera.farClipPlane = value; }
    }

    /// <summary>
    /// Write-only: clears the target, so updateMoveAndLookAt stops acting, and turns the camera
    /// toward the point at once.
    /// </summary>
    public Vector3 targetPoint
    {
        set
        {
            targetObject = null;
            gameObject.transform.LookAt(value);
        }
    }

    public Transform targetObject
    {
        get { return _targetObject; }
        set
        {
            // A null target also drops oldTargetObject, which ends any blend in progress.
            if (value == null)
            {
                oldTargetObject = null;
                _targetObject = null;
            }
            else
            {
                // During an interrupted blend, oldTargetObject and slerpingTargetOffset are kept,
                // so the new blend starts from the current aim (old target plus offset) rather
                // than from the target being replaced.
                if (!lerpInterrupt)
                {
                    oldTargetObject = _targetObject;
                    slerpingTargetOffset = new Vector3(0f, 0f, 0f);
                }
                
                _targetObject = value;
                damperTime = 0f;
                damperTimeAddSpeed1 = 0f;
                damperTimeAddSpeed2 = 0f;
            }
        }
    }

    public Vector3 targetLocation { get { return _targetLocation; } set { _targetLocation = value; stateReached = false; } }

    /// <summary>
    /// True parents the camera to the current target and tries an immediate lock, which only acts
    /// under strictMode with stateReached; false unparents it.
    /// </summary>
    public bool stickToObject { get { return _stickToObject; } 
        set 
        { 
            _stickToObject = value;
            
            if (value == true)
            {
                gameObject.transform.parent = targetObject;
                lockCameraToObject();
            }
            else
                gameObject.transform.parent = null;
        } 
    }

    public bool snapToView { get { return _snapToView; } set { _snapToView = value; } }

    /// <summary>
    /// A non-zero value blocks updateZoom until zoomDelayTimer has waited that many seconds; zero
    /// re-enables it at once. Each non-zero set starts another timer coroutine.
    /// </summary>
    public float zoomDelay { get { return _zoomDelay; } 
        set 
        { 
            _zoomDelay = value;

            if (value == 0f) canZoom = true;
            if (value != 0f)
            {
                canZoom = false;
                this.StartCoroutine("zoomDelayTimer");
            }
        } 
    }

    private void Awake()
    {
        nakedCamera = gameObject.GetComponent<Camera>();
    }

    /// <summary>
    /// persistentZoom takes priority; otherwise stepping zoom runs only while startZoom differs
    /// from endZoom.
    /// </summary>
    private void Update()
    {
        if (persistentZoom) updatePersistentZoom();
        else if (startZoom != endZoom && !persistentZoom) updateZoom();

        updateMoveAndLookAt();
    }

    /// <summary>
    /// Does nothing without a target; otherwise aims (snapping or blending), then moves, then
    /// applies the strict lock.
    /// </summary>
    public virtual void updateMoveAndLookAt()
    {
        if (targetObject != null)
        {
            if (!snapToView) lookToView();
            else
            {
                Vector3 lookAtTargetPosition = new Vector3(targetObject.position.x, targetObject.position.y, targetObject.position.z);

                if(allowLookOffsetX) lookAtTargetPosition.x += lookOffset.x;
                if(allowLookOffsetY) lookAtTargetPosition.y += lookOffset.y;
                if(allowLookOffsetZ) lookAtTargetPosition.z += lookOffset.z;

                nakedCamera.transform.LookAt(lookAtTargetPosition);
            }

            moveToView();
            lockCameraToObject();
        }
    }
	
    /// <summary>
    /// Writes the backing fields directly, so the stickToObject and zoomDelay setters' side effects
    /// do not run; canZoom, damperTime, lerpInterrupt, moveSpeed and both callbacks keep their
    /// current values.
    /// </summary>
    public void restoreDefaults()
    {
        _targetObject = null;
        _stickToObject = false;
        gameObject.transform.parent = null;
        _snapToView = true;
        _zoomDelay = 0f;

        persistentZoom = false;
        startZoom = 25f;    endZoom = 25f;
        zoomTime = 1f;

        stickyDistance = 25f;
        stickyHeight = 1f;
        stickyOrbit = -30f;

        lookOffset = new Vector3(0f, 0f, 0f);

        stopY = -1f;
        originalDistance = 0f;

        previousTarget = null;

        lookSpeed = 0.004f;

        strictMode = false;

        allowLookOffsetX = true;
        allowLookOffsetY = true;
        allowLookOffsetZ = true;

        stateReached = true;

        staticLookSpeed = false;

        gameObject.transform.position = new Vector3(0f, 0f, 0f);
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        oldTargetObject = null;
        damperTimeAddSpeed1 = 0f;
        damperTimeAddSpeed2 = 0f;

        Debug.LogWarning("RESET CAMERA");
    }

    /// <summary>
    /// Halts movement and blending-free aiming takes over; does not touch the target.
    /// </summary>
    public void stillCamera()
    {
        stateReached = true;
        snapToView = true;
        persistentZoom = false;
    }

    /// <summary>
    /// 0.01745329 converts degrees to radians. E.g. target yaw 0 and degree -30 give -240°, cos =
    /// -0.5, sin ≈ 0.866, so with stickyDistance 25 the camera goes to (x - 12.5, stickyHeight, z +
    /// 21.65); the height is absolute, not relative to the target.
    /// </summary>
    public void orbitFromDegree(float degree)
    {
        if (targetObject != null)
        {
            float radians = 0.01745329f * (-targetObject.transform.localEulerAngles.y - (270f + degree));

            targetLocation = new Vector3 (targetObject.transform.localPosition.x + stickyDistance * Mathf.Cos(radians), stickyHeight, targetObject.transform.localPosition.z + stickyDistance * Mathf.Sin(radians));
        }
    }

    /// <summary>
    /// Distance in the XZ plane only; needs a non-null target.
    /// </summary>
    public float objectDistanceFromCamera()
    {
        float xDistance = targetObject.transform.position.x - gameObject.transform.position.x;
        float zDistance = targetObject.transform.position.z - gameObject.transform.position.z;

        return Mathf.Sqrt(xDistance * xDistance + zDistance * zDistance);
    }

    /// <summary>
    /// True while an old target exists and damperTime has not reached 1.
    /// </summary>
    public bool isSlerpToNewTarget()
    {
        if (oldTargetObject != null)
        {
            if (damperTime >= 1f) return false;
            else return true;
        }
        else return false;
    }

    /// <summary>
    /// The setter resets damperTime to 0, so it is forced back to 1 afterwards; lookToView then
    /// lands on the new target at once, clears oldTargetObject and fires callbackSlerpFinished if
    /// set.
    /// </summary>
    public void immediateLookAtTarget(Transform transform)
    {
        lerpInterrupt = false;

        targetObject = transform;
        damperTime = 1f;
        lookToView();
    }

    /// <summary>
    /// The current aim offset must be captured before the target is replaced, because the setter
    /// keeps the old target only while lerpInterrupt is true.
    /// </summary>
    public void slerpLookAtTarget(Transform transform)
    {
        if (isSlerpToNewTarget())
        {
            updateSlerpingTargetOffset();
            lerpInterrupt = true;
        }
        else
        {
            lerpInterrupt = false;
        }
        targetObject = transform;
    }

    public void forceUpdateCameraPositionAndLookAt()
    {
        lockCameraToObject();
    }

    /// <summary>
    /// Without an old target it looks straight at the new target plus offset.
    /// </summary>
    protected void lookToView()
    {
        if (targetObject != null)
        {
            Vector3 newTargetLookAtPosition = new Vector3(targetObject.position.x, targetObject.position.y, targetObject.position.z);

            newTargetLookAtPosition = calculateLookAtOffset(newTargetLookAtPosition);
            
            if (oldTargetObject != null)
            {
                    Vector3 oldTargetLookAtPosition = new Vector3(oldTargetObject.position.x, oldTargetObject.position.y, oldTargetObject.position.z);

                    oldTargetLookAtPosition = calculateLookAtOffset(oldTargetLookAtPosition);
                
                    if (lerpInterrupt) oldTargetLookAtPosition += slerpingTargetOffset;
                
                    // Speed ramps up then holds: with lookSpeed 0.004 the steps are 0.004, 0.012,
                    // 0.024, 0.040, then capped at 0.05, so damperTime reaches 1 after about 23
                    // frames.
                    damperTimeAddSpeed2 += lookSpeed;
                    damperTimeAddSpeed1 += damperTimeAddSpeed2;

                    if (0.05f < damperTimeAddSpeed1) damperTimeAddSpeed1 = 0.05f;
                
                    damperTime += damperTimeAddSpeed1;
                    damperTime = Mathf.Clamp(damperTime, 0f, 1f);
                
                    lookAtTargetPosition = Vector3.Lerp(oldTargetLookAtPosition, newTargetLookAtPosition, damperTime);

                    transform.LookAt(lookAtTargetPosition);

                    // While not interrupted the offset is refreshed every frame, so a
                    // slerpLookAtTarget call next frame knows the current aim.
                    if (!lerpInterrupt) updateSlerpingTargetOffset();
                    
                    if (damperTime >= 1f)
                    {
                        lerpInterrupt = false;
                        
                        oldTargetObject = null;

                        slerpingTargetOffset = new Vector3(0f, 0f, 0f);
                        
                        if(callbackSlerpFinished != null)
                        {
                            callbackSlerpFinished();
                            // Cleared after the call so it fires only once per registration.
                            callbackSlerpFinished = null;
                        }
                    }
            }
            else
                transform.LookAt(newTargetLookAtPosition);
        }
    }

    /// <summary>
    /// Applies lookOffset per axis only where that axis is allowed.
    /// </summary>
    protected Vector3 calculateLookAtOffset(Vector3 i_position)
    {
        if (allowLookOffsetX) i_position.x += lookOffset.x;
        if (allowLookOffsetY) i_position.y += lookOffset.y;
        if (allowLookOffsetZ) i_position.z += lookOffset.z;
          
        return i_position;
    }

    private void updateSlerpingTargetOffset()
    {
        if (oldTargetObject == null)
            return;

        Vector3 oldTargetPosition = new Vector3(oldTargetObject.position.x, oldTargetObject.position.y, oldTargetObject.position.z);
     
        oldTargetPosition =  calculateLookAtOffset(oldTargetPosition);
            
        slerpingTargetOffset = new Vector3(lookAtTargetPosition.x - oldTargetPosition.x, lookAtTargetPosition.y - oldTargetPosition.y, lookAtTargetPosition.z - oldTargetPosition.z);
    }

    /// <summary>
    /// Lerp with t = moveSpeed * deltaTime closes a fixed share of the remaining gap each frame,
    /// e.g. moveSpeed 1 at 60 fps covers about 1.7% per frame; stateReached is set once within 0.1.
    /// </summary>
    private void moveToView()
    {
        if (!stateReached)
        {
            Vector3 targetPosition = targetLocation;

            if (stickToObject)
            {
                if (targetObject != null)
                {
                    float radians = 0.01745329f * (-targetObject.transform.localEulerAngles.y - (270f + stickyOrbit));

                    targetPosition = new Vector3(targetObject.transform.localPosition.x + stickyDistance * Mathf.Cos(radians), stickyHeight, targetObject.transform.localPosition.z + stickyDistance * Mathf.Sin(radians));
                }
            }

            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, moveSpeed * Time.deltaTime);

            if (Vector3.Distance(transform.localPosition, targetPosition) < 0.1f) stateReached = true; 
        }
    }

    /// <summary>
    /// Acts only when strictMode, stateReached and stickToObject all hold; unlike moveToView it
    /// uses the target's world position and yaw.
    /// </summary>
    private void lockCameraToObject()
    {
        if (strictMode && (stateReached) && stickToObject)
        {
            if (targetObject != null)
            {
                float radians = 0.01745329f * (-targetObject.transform.eulerAngles.y - (270f + stickyOrbit));
                Vector3 targetPosition = new Vector3(targetObject.transform.position.x + stickyDistance * Mathf.Cos(radians), stickyHeight, targetObject.transform.position.z + stickyDistance * Mathf.Sin(radians));

                gameObject.transform.position = targetPosition;

                Vector3 lookAtTargetPosition = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y, targetObject.transform.position.z);

                if (allowLookOffsetX) lookAtTargetPosition.x += lookOffset.x;
                if (allowLookOffsetY) lookAtTargetPosition.y += lookOffset.y;
                if (allowLookOffsetZ) lookAtTargetPosition.z += lookOffset.z;

                gameObject.transform.LookAt(lookAtTargetPosition);
            }
        }
    }

    /// <summary>
    /// The step is per frame, not per second: 25 to 40 with zoomTime 1 moves 15 / 30 = 0.5 per
    /// frame, about 30 frames. A zoomTime of 0 is replaced by 1 before dividing.
    /// </summary>
    private void updateZoom()
    {
        if (canZoom)
        {
            if (startZoom != endZoom && zoomTime == 0f)
                zoomTime = 1f;

            if (startZoom > endZoom)
            {
                if(zoom > endZoom)
                    zoom -= (startZoom - endZoom) / (30f * zoomTime);
            }
            else if (startZoom < endZoom)
            {
                if(zoom < endZoom)
                    zoom += (endZoom - startZoom) / (30f * zoomTime);
            }
        }
    }

    private void updatePersistentZoom()
    {
        if (targetObject != null)
        {
            float xDistance = targetObject.transform.position.x - gameObject.transform.position.x;
            float zDistance = targetObject.transform.position.z - gameObject.transform.position.z;

            float distance = Mathf.Sqrt((xDistance * xDistance) + (zDistance * zDistance));

            // Equals startZoom * originalDistance / distance, e.g. startZoom 25, originalDistance
            // 10, distance 20 give 12.5. originalDistance 0 gives 0 and a distance of 0 gives
            // infinity; the clamps below turn these into 1 and 100.
            float newZoom = (startZoom / (distance / originalDistance * 100f)) * 100f;
            
            zoom = newZoom;

            if (zoom < 1f)
                zoom = 1f;

            if (zoom > 100f)
                zoom = 100f;
        }
    }

    /// <summary>
    /// Waits zoomDelay seconds and then re-enables stepping zoom.
    /// </summary>
    private System.Collections.IEnumerator zoomDelayTimer()
    {
        yield return new WaitForSeconds((float) zoomDelay);
        canZoom = true;
    }
}
