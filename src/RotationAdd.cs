using UnityEngine;

/// <summary>
/// Turns its object by a fixed step of Euler angles every frame (e.g. a slowly spinning light).
/// </summary>
public class RotationAdd : MonoBehaviour
{
	/// <summary>1フレームの回転量</summary>
	[SerializeField]
	private Vector3 step = Vector3.zero;

	/// <summary>
	/// 回転を開始する. 既に付いていれば回転量を差し替える.
	/// </summary>
	public static RotationAdd Begin(GameObject i_target, Vector3 i_step)
	{
		RotationAdd rotation = i_target.GetComponent<RotationAdd>();
		if (rotation == null)
		{
			rotation = i_target.AddComponent<RotationAdd>();
		}
		rotation.step = i_step;
		rotation.enabled = true;
		return rotation;
	}

	private void Update()
	{
		this.transform.Rotate(this.step);
	}
}
