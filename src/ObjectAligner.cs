using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays objects out in a horizontal row, one every interval (the distance between the centres of
/// neighbours), aligned on the origin of their parent. Only the local x of each object changes;
/// Reset puts the objects of the last row back where they were.
/// </summary>
public class ObjectAligner : MonoBehaviour
{
	/// <summary>
	/// 並び方
	/// </summary>
	public enum Align
	{
		Left,		// 原点から右へ
		Center,		// 原点を中心に
		Right,		// 原点から左へ
	}

	private List<Transform> alignTargets = new List<Transform>();
	private List<float> defaultPositionsX = new List<float>();

	/// <summary>
	/// 並べる
	/// </summary>
	/// <param name="i_objects">並べるオブジェクト(左から順)</param>
	/// <param name="i_align">並び方</param>
	/// <param name="i_interval">間隔</param>
	public void Apply(List<GameObject> i_objects, Align i_align, float i_interval)
	{
		int count = i_objects.Count;
		float start = 0f;
		switch (i_align)
		{
		case Align.Center:
			// With 3 objects and an interval of 10 this gives -10, 0 and 10.
			start = -(count - 1) * i_interval / 2f;
			break;
		case Align.Right:
			start = -(count - 1) * i_interval;
			break;
		}

		for (int i = 0; i < count; i++)
		{
			Transform target = i_objects[i].transform;
			Vector3 position = target.localPosition;
			this.alignTargets.Add(target);
			this.defaultPositionsX.Add(position.x);
			target.localPosition = new Vector3(start + i * i_interval, position.y, position.z);
		}
	}

	/// <summary>
	/// 並べる前の位置に戻す
	/// </summary>
	public void Reset()
	{
		// Backwards, so an object aligned twice ends at its first position.
		for (int i = this.alignTargets.Count - 1; i >= 0; i--)
		{
			Transform target = this.alignTargets[i];
			if (target != null)
			{
				Vector3 position = target.localPosition;
				target.localPosition = new Vector3(this.defaultPositionsX[i], position.y, position.z);
			}
		}
		this.alignTargets.Clear();
		this.defaultPositionsX.Clear();
	}
}
