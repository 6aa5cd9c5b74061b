// Stand-in for NGUI (not in the repository, not served by a registry): UIGrid, lays its children out in rows or columns of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// Cells a line holds before the next one starts (0: one line).
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;

	void Start()
	{
		this.Reposition();
	}

	// Places the children cell by cell from the grid's origin, rightward and downward (sorted by name if sorted).
	public void Reposition()
	{
		Transform t = this.transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!this.hideInactive || child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		if (this.sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			child.localPosition = this.arrangement == Arrangement.Horizontal ?
				new Vector3(this.cellWidth * x, -this.cellHeight * y, z) :
				new Vector3(this.cellWidth * y, -this.cellHeight * x, z);
			if (++x >= this.maxPerLine && this.maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}
