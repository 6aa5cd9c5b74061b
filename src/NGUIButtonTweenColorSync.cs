/*
 * Takes a source button, or one on its own object, adds a color tween to that button's tween
 * target and syncs once; the base late update runs only while a button exists.
 */
using UnityEngine;

internal class NGUIButtonTweenColorSync : NGUITweenColorSync {
	[SerializeField]
	private UIButton syncSourceButton;

	protected override void Start () {
		if (syncSourceButton == null) {
			syncSourceButton = gameObject.GetComponent<UIButton>();
		}
		if (syncSourceButton != null && syncSourceButton.tweenTarget != null) {
			AddTweenColorComponent(syncSourceButton.tweenTarget);
			SyncColor();
		}
	}

	protected override void LateUpdate() {
		if (syncSourceButton == null) {
			return;
		}
		base.LateUpdate();
	}
}
