// Stand-in for NGUI (not in the repository, not served by a registry): UIDraggablePanel, scrolls a clipped panel's contents: moves the panel and its clip range together, keeps the content within the view, carries on by its momentum (no input here, so nothing drags it).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool disableDragIfFits = false;
	// Axes the drag moves along (1) or not (0).
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (this.mPanel == null)
			{
				this.mPanel = this.GetComponent<UIPanel>();
				if (this.mPanel == null)
				{
					this.mPanel = this.gameObject.AddComponent<UIPanel>();
				}
			}
			return this.mPanel;
		}
	}

	// Bounds of the contents in the panel's space.
	Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(this.transform, this.transform); }
	}

	// Moves the contents by relative while the view (clip range) stays where it is on screen.
	public void MoveRelative(Vector3 relative)
	{
		this.transform.localPosition += relative;
		Vector4 cr = this.panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		this.panel.clipRange = cr;
	}

	// Brings the contents back within the view, at once or by a spring; false if they already were.
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = this.bounds;
		Vector3 constraint = this.panel.CalculateConstrainOffset(b.min, b.max);
		constraint.x *= this.scale.x != 0f ? 1f : 0f;
		constraint.y *= this.scale.y != 0f ? 1f : 0f;
		constraint.z = 0f;
		if (constraint.magnitude <= 0.001f)
		{
			return false;
		}
		this.currentMomentum = Vector3.zero;
		if (!instant && this.dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(this.gameObject, this.transform.localPosition + constraint, 13f);
		}
		else
		{
			this.MoveRelative(constraint);
		}
		return true;
	}

	// Scrolls to the start of the contents (left and top).
	public void ResetPosition()
	{
		this.currentMomentum = Vector3.zero;
		Bounds b = this.bounds;
		Vector4 cr = this.panel.clipRange;
		Vector3 offset = Vector3.zero;
		if (this.scale.x != 0f)
		{
			offset.x = cr.x - (b.min.x + cr.z * 0.5f);
		}
		if (this.scale.y != 0f)
		{
			offset.y = cr.y - (b.max.y - cr.w * 0.5f);
		}
		this.MoveRelative(offset);
	}

	// After a drag the contents glide on by their momentum, which dies away.
	void LateUpdate()
	{
		if (this.currentMomentum.magnitude < 0.0001f)
		{
			return;
		}
		Vector3 step = this.currentMomentum * NGUIMath.SpringLerp(9f, Time.deltaTime);
		this.currentMomentum -= step;
		this.MoveRelative(step);
		if (this.dragEffect != DragEffect.MomentumAndSpring)
		{
			this.RestrictWithinBounds(true);
		}
		else if (this.currentMomentum.magnitude < 0.0001f)
		{
			this.currentMomentum = Vector3.zero;
			this.RestrictWithinBounds(false);
		}
	}
}
