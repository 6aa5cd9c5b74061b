using UnityEngine;
using Prime31;

/// <summary>
/// Scene-wide hub for the Facebook plugin events; passes them to the registered share button.
/// </summary>
public class SNFacebookEventListener : MonoBehaviour {
	private GameObject listenerCatchGameObject = null;

	void Awake() {
		FacebookManager.sessionOpenedEvent += sessionOpened;
	}
	void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= sessionOpened;
	}

	public void setListenerCatchGameObject(GameObject i_listenerCatchGameObject) {
		this.listenerCatchGameObject = i_listenerCatchGameObject;
	}

	private void sessionOpened() {
		if( this.listenerCatchGameObject == null ) {
			return;
		}

		// The login a click started ends here: that button now opens its post dialog.
		SNFacebookAccesser accesser = this.listenerCatchGameObject.GetComponent<SNFacebookAccesser>();
		if( accesser != null && accesser.isPostClick() ) {
			accesser.showComposer();
		}
	}
}
