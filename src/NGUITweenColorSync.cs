using UnityEngine;

/// <summary>
/// Makes the active widgets of this object and its children follow the colour of a source TweenColor
/// every frame, e.g. the tint a button tweens on its target (NGUIButtonTweenColorSync).
/// </summary>
public class NGUITweenColorSync : MonoBehaviour
{
	[SerializeField]
	private TweenColor syncSourceTweenColor = null;

	protected virtual void Start()
	{
		this.SyncColor();
	}

	protected virtual void LateUpdate()
	{
		this.SyncColor();
	}

	/// <summary>
	/// 同期元の TweenColor を対象に付ける(既にあればそれを使う)
	/// </summary>
	protected void AddTweenColorComponent(GameObject i_target)
	{
		this.syncSourceTweenColor = i_target.GetComponent<TweenColor>();
		if (this.syncSourceTweenColor == null)
		{
			// Added stopped: it only carries the colour until the owner begins a tween on it.
			this.syncSourceTweenColor = i_target.AddComponent<TweenColor>();
			this.syncSourceTweenColor.enabled = false;
		}
	}

	/// <summary>
	/// 同期元の色を反映する
	/// </summary>
	protected void SyncColor()
	{
		if (this.syncSourceTweenColor == null)
		{
			return;
		}
		Color color = this.syncSourceTweenColor.color;
		foreach (UIWidget widget in this.GetComponentsInChildren<UIWidget>())
		{
			widget.color = color;
		}
	}
}
