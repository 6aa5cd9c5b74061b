// Stand-in for NGUI (not in the repository, not served by a registry): UICamera, the camera script that turns touches into UI events.
// No device is attached: the touches are the taps Taps reads, which this script delivers in its Update, one a frame, as NGUI delivers a
// tap on a collider: OnSelect to the newly pressed object, OnPress(true), OnPress(false), then OnClick unless the press asked for none.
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
	public static GameObject selectedObject = null;

	void Update()
	{
		Taps.DeliverNext(this);
	}

	// A tap on the object, as a finger's press and release over its collider.
	internal void Tap(GameObject go)
	{
		UICamera.currentTouch = new MouseOrTouch();
		UICamera.currentCamera = this.GetComponent<Camera>();
		UICamera.lastHit = new RaycastHit { collider = go.GetComponent<Collider>(), point = go.transform.position };
		if (UICamera.selectedObject != go)
		{
			if (UICamera.selectedObject != null)
			{
				UICamera.selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			}
			UICamera.selectedObject = go;
			go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (UICamera.currentTouch.clickNotification != ClickNotification.None)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
