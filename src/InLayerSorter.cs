/*
 * Each frame writes orderIndex to this object's renderer sortingOrder and to the renderer of every
 * draw call of a UIPanel on the same object, so draw calls created later get the same order.
 */
using UnityEngine;

public class InLayerSorter : MonoBehaviour {

    [SerializeField]
    private		int							orderIndex				= 0;

	public		int							OrderIndex				{ set { orderIndex = value; } }

	void Update()
    {
        var renderer = this.GetComponent<Renderer>();

		if (renderer != null)
        {
            renderer.sortingOrder = orderIndex;
        }

        var panel = this.GetComponent<UIPanel>();

		if(panel != null)
        {
			foreach(var renderer2 in panel.drawCalls)
            {
                var layer = renderer2.GetComponent<Renderer>();
                layer.sortingOrder = orderIndex;
            }
        }
    }
}
