// Stand-in for NGUI (not in the repository, not served by a registry): UIDragPanelContents, passes presses and drags on its object to the draggable panel above it.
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

	void OnPress(bool pressed)
	{
		if (this.enabled && this.draggablePanel != null)
		{
			this.draggablePanel.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (this.enabled && this.draggablePanel != null)
		{
			this.draggablePanel.Drag(delta);
		}
	}
}
