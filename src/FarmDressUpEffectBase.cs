/*
 * Gives dress-up effects a common base type, with empty virtual Initialize and SwitchPlace hooks
 * and the parameter and place-data classes that subclasses cast to.
 */
using UnityEngine;

public class FarmDressUpEffectBase : HijackKit
{

	public class InitializeParameterBase
	{

	}

	public class External
	{
		public HorseBase     targetHorse;
		public GameObject    worldObject;
	}

	public class FarmPlaceExternal : External
	{

	}
	
	public class StablesPlaceExternal : External
	{

	}

	virtual public void Initialize(InitializeParameterBase i_parameter)
	{
		
	}

	virtual public void SwitchPlace(FarmDressUpDirector.PlaceType i_placeType, External i_external)
	{

	}
}
