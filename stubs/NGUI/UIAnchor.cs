// Stand-in for NGUI (not in the repository, not served by a registry): UIAnchor, keeps its object at a side or corner of the view of the camera that draws its layer.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;

	void Update()
	{
		if (this.uiCamera == null)
		{
			int mask = 1 << this.gameObject.layer;
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			{
				if ((cam.cullingMask & mask) != 0)
				{
					this.uiCamera = cam;
					break;
				}
			}
			if (this.uiCamera == null)
			{
				return;
			}
		}
		float x = 0.5f;
		float y = 0.5f;
		switch (this.side)
		{
			case Side.BottomLeft: x = 0f; y = 0f; break;
			case Side.Left: x = 0f; break;
			case Side.TopLeft: x = 0f; y = 1f; break;
			case Side.Top: y = 1f; break;
			case Side.TopRight: x = 1f; y = 1f; break;
			case Side.Right: x = 1f; break;
			case Side.BottomRight: x = 1f; y = 0f; break;
			case Side.Bottom: y = 0f; break;
		}
		Transform t = this.transform;
		float depth = this.uiCamera.WorldToViewportPoint(t.position).z;
		Vector3 pos = this.uiCamera.ViewportToWorldPoint(new Vector3(x, y, depth));
		pos.z = t.position.z;
		t.position = pos;
	}
}
