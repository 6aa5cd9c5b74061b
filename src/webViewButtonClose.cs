/*
 * Builds the close button by passing a fixed prefab path to the shared base Create, which loads,
 * wires and places it.
 */
using UnityEngine;

// ===================================================================
// クローズボタン.
//
public class webViewButtonClose : webViewButtonBase
{
	/// <summary>
	/// The base Create resolves this path through Resources.Load.
	/// </summary>
	private const string PREFAB_PATH = "prefabs/layers/layerWebView/parts/webViewButtonClose";

	//---------------------------------------------------------------
	// public methods.
	//

	// 作成.
	public void Create(GameObject i_parentObject, Vector3 i_position, GameObject i_buttonMessageTarget, string i_onClickCallback)
	{
		Create(PREFAB_PATH, i_parentObject, i_position, i_buttonMessageTarget, i_onClickCallback);
	}
}
