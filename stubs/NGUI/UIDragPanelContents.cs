// Stand-in for NGUI (not in the repository, not served by a registry): UIDragPanelContents, ties its object to the draggable panel above it (no input here, so no press or drag is passed on).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (this.draggablePanel == null)
		{
			this.draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(this.gameObject);
		}
	}
}
