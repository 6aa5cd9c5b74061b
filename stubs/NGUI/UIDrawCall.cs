// Stand-in for NGUI (not in the repository, not served by a registry): UIDrawCall, one batch a panel draws; keeps its material and depth-pass flag (nothing is drawn, so panels make none).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}

	public Material material;
	public bool depthPass = false;
}
