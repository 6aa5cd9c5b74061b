// Stand-in for NGUI (not in the repository, not served by a registry): SpringPosition, springs the object's local position toward a target each frame until it gets there.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Transform t = this.transform;
		t.localPosition = Vector3.Lerp(t.localPosition, this.target, NGUIMath.SpringLerp(this.strength, Time.deltaTime));
		if ((this.target - t.localPosition).sqrMagnitude < 0.0001f)
		{
			t.localPosition = this.target;
			this.enabled = false;
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
