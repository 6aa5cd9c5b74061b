/*
 * Facility version of the contents layer that adds an icon, a level label and a next-level
 * sub-layer. Associating a town object builds the icon from it and shows its level. Start moves
 * the scroll view under the transformer so it animates with the layer, and sets the layer's z to
 * -100.
 */
using UnityEngine;

using TownContentsLayer;

public class TownFacilityLayer<T> : TownContentsLayerBase<T> where T : ConnectionBase, new()
{
	const float LAYER_DEPTH = -100f;

	[SerializeField]
	TownFacilityIcon	icon;

	[SerializeField]
	UILabel		lvLabel;
	[SerializeField]
	protected TownContentsNextLVLayer	nextLvLayer;

	/// <summary>
	/// Write-only property. A value of 3 shows "Lv3", and the value is ignored when no label is
	/// assigned.
	/// </summary>
	public int LV {
		set
		{
			if (lvLabel == null) {
				return;
			}

			lvLabel.text = "Lv" + value.ToString ();
		}
	}

	protected override void Awake()
	{
		base.Awake ();
	}
	
	protected override void Start()
	{
		base.Start ();
		
		if (transformer != null) {
			uiScrollView.transform.SetParentNormalize(transformer.transform);
		}

		// Depthをずらして重なり合ったりするのを防ぐ.
		transform.SetLocalPositionZ(LAYER_DEPTH);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}	

	protected override void EntryAnchor ()
	{
	}
	
	// アイコンの作成.
	public void ApplyIcon(TownObjectBase i_townObject)
	{
		if (i_townObject == null) {
			return;
		}

		// Assumes the icon reference is assigned in the inspector.
		icon.Make (i_townObject);
	}

	protected override void OnAssociatedTownObjectToLayer (TownObjectBase i_townObject)
	{
		// The icon is built from the object as given, but LV is read from the TownFacilityObject
		// cast, so the object must be of that type.
		var tmp_townObject = i_townObject as TownFacilityObject;

		ApplyIcon (i_townObject);

		LV = tmp_townObject.LV;
	}
}
