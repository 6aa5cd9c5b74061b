/*
 * Opens a layer for the touched object on the scene found among this object's parents in Start,
 * keeping at most one such layer per component.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class TownTouchActionToLayer : TownTouchActionBase
{
	/// <summary>依存しているシーン</summary>
	private SceneBase dependentScene = null;

	/// <summary>レイヤーインスタンス</summary>
	private GameObject layerObject = null;

	[SerializeField]
	[Path]
	private String layerPrefabPath = String.Empty;

	private void Start()
	{
		this.dependentScene = this.FindDependentScene();
	}

	public override void Action(TownObjectBase i_actionObject)
	{
		// レイヤー
		if (this.layerObject != null)
		{
			Object.Destroy(this.layerObject);
		}

		// The earlier layer is destroyed before this check, so a missing scene still removes it.
		if (this.dependentScene == null)
		{
			Debug.LogWarning("TownTouchActionToLayer : " + this.gameObject.name + " not found scene.");
			return;
		}

		// The inspector path is converted to a Resources path relative to "prefabs/layers/" before
		// pushLayer.
		var layerResourcePath = UtilityFunction.ConvertAbsoluteToResourcesPath(this.layerPrefabPath, "prefabs/layers/");
		this.layerObject = this.dependentScene.pushLayer(layerResourcePath, true);
		this.layerObject.GetComponent<TownContentsLayer.IAssociate>().AssociateTownObjectToLayer(i_actionObject);
	}
}
