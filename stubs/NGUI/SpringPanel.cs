// Stand-in for NGUI (not in the repository, not served by a registry): SpringPanel, springs a clipped panel toward a position each frame, moving its clip range the other way so the view follows.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		UIPanel panel = this.GetComponent<UIPanel>();
		Transform t = this.transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, this.target, NGUIMath.SpringLerp(this.strength, Time.deltaTime));
		if ((after - this.target).magnitude < 0.01f)
		{
			after = this.target;
			this.enabled = false;
		}
		t.localPosition = after;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
