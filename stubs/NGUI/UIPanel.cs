// Stand-in for NGUI (not in the repository, not served by a registry): UIPanel, the container its widgets draw through; keeps its widgets, clipping and clip range and tells what lies inside the clip.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	// Centre (x, y) and size (z, w) of the clip rectangle in the panel's local space.
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	// Multiplies the alpha of every widget it draws.
	public float alpha = 1f;
	List<UIWidget> mWidgets = new List<UIWidget>();
	List<UIDrawCall> mDrawCalls = new List<UIDrawCall>();
	Transform mTrans;

	public UIDrawCall.Clipping clipping
	{
		get { return this.mClipping; }
		set { this.mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return this.mClipRange; }
		set { this.mClipRange = value; }
	}

	public List<UIWidget> widgets
	{
		get { return this.mWidgets; }
	}

	// Nothing is drawn, so no draw call is ever made.
	public List<UIDrawCall> drawCalls
	{
		get { return this.mDrawCalls; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (this.mTrans == null)
			{
				this.mTrans = this.transform;
			}
			return this.mTrans;
		}
	}

	public void AddWidget(UIWidget w)
	{
		if (w == null)
		{
			return;
		}
		if (!this.mWidgets.Contains(w))
		{
			this.mWidgets.Add(w);
		}
		w.panel = this;
	}

	public void RemoveWidget(UIWidget w)
	{
		if (w == null)
		{
			return;
		}
		this.mWidgets.Remove(w);
		if (w.panel == this)
		{
			w.panel = null;
		}
	}

	public void Refresh()
	{
		this.mWidgets.RemoveAll(x => x == null);
	}

	// Whether any part of the widget lies inside the clip rectangle (always, unclipped).
	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy || w.alpha < 0.001f)
		{
			return false;
		}
		if (this.mClipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Bounds b = NGUIMath.WidgetBounds(w, this.cachedTransform);
		float hx = this.mClipRange.z * 0.5f;
		float hy = this.mClipRange.w * 0.5f;
		return b.max.x >= this.mClipRange.x - hx && b.min.x <= this.mClipRange.x + hx &&
			b.max.y >= this.mClipRange.y - hy && b.min.y <= this.mClipRange.y + hy;
	}

	// Offset that brings the area from min to max (panel space) back inside the clip rectangle.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = this.mClipRange;
		if (cr.z == 0f || cr.w == 0f)
		{
			return Vector3.zero;
		}
		float cx = cr.z * 0.5f;
		float cy = cr.w * 0.5f;
		Vector2 clipMin = new Vector2(cr.x - cx, cr.y - cy);
		Vector2 clipMax = new Vector2(cr.x + cx, cr.y + cy);
		return new Vector3(ConstrainAxis(min.x, max.x, clipMin.x, clipMax.x), ConstrainAxis(min.y, max.y, clipMin.y, clipMax.y), 0f);
	}

	// Content larger than the view must cover it; smaller content must stay inside it.
	static float ConstrainAxis(float min, float max, float viewMin, float viewMax)
	{
		bool larger = max - min > viewMax - viewMin;
		if (larger ? min > viewMin : min < viewMin)
		{
			return viewMin - min;
		}
		if (larger ? max < viewMax : max > viewMax)
		{
			return viewMax - max;
		}
		return 0f;
	}

	// The nearest panel at or above the transform.
	public static UIPanel Find(Transform t)
	{
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null)
			{
				return p;
			}
			t = t.parent;
		}
		return null;
	}
}
