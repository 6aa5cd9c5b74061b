// Stand-in for NGUI (not in the repository, not served by a registry): NGUIMath, widget bounds, texture coordinates and spring interpolation.
using UnityEngine;

public static class NGUIMath
{
	// Bounds of every widget under t (t included), in t's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		return CalculateRelativeWidgetBounds(t, t);
	}

	// Bounds of every widget under child (child included), in root's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Bounds b = WidgetBounds(widgets[0], root);
		for (int i = 1; i < widgets.Length; i++)
		{
			b.Encapsulate(WidgetBounds(widgets[i], root));
		}
		return b;
	}

	// Bounds of the widget's rectangle (its relative size placed by its pivot) in root's local space.
	public static Bounds WidgetBounds(UIWidget w, Transform root)
	{
		Vector2 size = w.relativeSize;
		Vector2 offset = w.pivotOffset;
		float x0 = offset.x * size.x;
		float y1 = offset.y * size.y;
		Transform wt = w.cachedTransform;
		Vector3 c0 = root.InverseTransformPoint(wt.TransformPoint(new Vector3(x0, y1 - size.y, 0f)));
		Bounds b = new Bounds(c0, Vector3.zero);
		b.Encapsulate(root.InverseTransformPoint(wt.TransformPoint(new Vector3(x0, y1, 0f))));
		b.Encapsulate(root.InverseTransformPoint(wt.TransformPoint(new Vector3(x0 + size.x, y1, 0f))));
		b.Encapsulate(root.InverseTransformPoint(wt.TransformPoint(new Vector3(x0 + size.x, y1 - size.y, 0f))));
		return b;
	}

	// A pixel rectangle (top-left origin) as texture coordinates (0 to 1, bottom-left origin).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
		{
			return rect;
		}
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}

	// Fraction of the remaining distance a spring of this strength covers in deltaTime (a 1/1000 step each millisecond).
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f)
		{
			deltaTime = 1f;
		}
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = Mathf.Clamp01(0.001f * strength);
		return 1f - Mathf.Pow(1f - step, ms);
	}
}
