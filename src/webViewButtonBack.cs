/*
 * Builds the back button by passing a fixed prefab path to the shared base routine, which loads
 * it, wires the click callback and places it.
 */
using UnityEngine;

// ===================================================================
// webViewButtonBack.
//
public class webViewButtonBack : webViewButtonBase
{
	/// <summary>
	/// If this asset fails to load as a GameObject, the base routine creates nothing.
	/// </summary>
	private const string PREFAB_PATH = "prefabs/layers/layerWebView/parts/webViewButtonBack";

	//---------------------------------------------------------------
	// public methods.
	//

	// 作成.
	public void Create(GameObject i_parentObject, Vector3 i_position, GameObject i_buttonMessageTarget, string i_onClickCallback)
	{
		Create(PREFAB_PATH, i_parentObject, i_position, i_buttonMessageTarget, i_onClickCallback);
	}
}
