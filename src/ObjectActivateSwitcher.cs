using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Of its objects, keeps only the one switched to active (e.g. the pages of a tabbed box).
/// </summary>
public class ObjectActivateSwitcher : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> targetObjects = new List<GameObject>();

	/// <summary>
	/// i_activeObject だけを表示し、他を非表示にする
	/// </summary>
	public void Switch(GameObject i_activeObject)
	{
		foreach (GameObject target in this.targetObjects)
		{
			if (target != null)
			{
				target.SetActive(target == i_activeObject);
			}
		}
	}
}
