/*
 * Festival board effect: Initialize passes the director's camera to its child billboard, and
 * SwitchPlace moves the board under the place's world object at unit local scale, whatever the
 * place type.
 */
using UnityEngine;

public class FarmDressUpFestivalBoard : FarmDressUpEffectBase
{
	public class InitializeParameter : InitializeParameterBase
	{
		public Camera Camera{get;set;}
	}

	[SerializeField] private BillBoard childBillboard;

	override public void Initialize(InitializeParameterBase i_parameter)
	{
		InitializeParameter prm = i_parameter as InitializeParameter;
		// Expects the InitializeParameter that FarmDressUpDirector builds; a parameter of any
		// other type casts to null here.
		this.childBillboard.Initialize(prm.Camera);
	}

	override public void SwitchPlace(FarmDressUpDirector.PlaceType i_placeType, External i_external)
	{
		// 親を変える.
		this.transform.parent = i_external.worldObject.transform;

		// スケール調整.
		this.transform.localScale = Vector3.one;
	}
}
