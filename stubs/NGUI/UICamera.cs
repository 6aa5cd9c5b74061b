// Stand-in for NGUI (not in the repository, not served by a registry): UICamera, the camera script that turns touches into UI events; keeps the last touch's state (no device input here, so nothing raises events by itself).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	// One touch (or the mouse) being followed.
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static Camera currentCamera = null;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
