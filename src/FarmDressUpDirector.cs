/*
 * Runs one farm dress-up effect at a time and forwards place changes to it. Awake registers each
 * EffectType with its kit class and prefab name, plus a parameter factory for effects that need
 * one. HijackStart finds the inspector Setting for the requested type, finishes any running kit,
 * starts the new one under that setting's parent, and initializes it when a factory exists.
 * camera3D comes only from Initialize, so calling Initialize before starting the festival board
 * gives the board a camera instead of null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class FarmDressUpDirector : Hijacker
{
	public enum EffectType
	{
		None,
		Carrot,
		BigHorse,
		FestivalBoard,
	}

	public enum PlaceType
	{
		Farm,
		Stables,
	}

	[Serializable]
	public class Setting
	{
		[SerializeField] private EffectType type;
		public EffectType Type{get{ return this.type; }}

		[SerializeField] private Transform parent;
		public Transform Parent{get{ return this.parent; }}
	}

	public class InitializeParameter
	{
		 public Camera Camera;
	}

	private EffectType currentEffectType = EffectType.None;
	private Camera    camera3D;

	[SerializeField] private  List<Setting> settings = new List<Setting>();

	private Dictionary<EffectType, Func<FarmDressUpEffectBase.InitializeParameterBase>> makeKitInitializeParameterMethods = new Dictionary<EffectType, Func<FarmDressUpEffectBase.InitializeParameterBase>>();

	public void Initialize(InitializeParameter i_parameter)
	{
		this.camera3D = i_parameter.Camera;
	}

	private void Awake()
	{
		// The int keys are the enum values, and HijackStart passes that same integer to the base
		// HijackStart after casting it to EffectType.
		this.AddKitPair((int)EffectType.None         , this.MakeKitPair<FarmDressUpEffectBase>(string.Empty));
		this.AddKitPair((int)EffectType.Carrot       , this.MakeKitPair<FarmDressUpEffectCarrot>("FarmDressUpCarrot"));
		this.AddKitPair((int)EffectType.BigHorse     , this.MakeKitPair<FarmDressUpBigHorse>("FarmDressUpBigHorse"));
		this.AddKitPair((int)EffectType.FestivalBoard, this.MakeKitPair<FarmDressUpFestivalBoard>("FarmDressUpFestivalBoard"));

		// initializeメソッドのマッピング.
		this.makeKitInitializeParameterMethods.Add(EffectType.FestivalBoard, this.MakeInitializeParameterFestivalBoard);
	}

	protected KeyValuePair<System.Type, string> MakeKitPair<T>(string i_kitName) where T : FarmDressUpEffectBase
	{
		return new KeyValuePair<Type, string>(typeof(T), i_kitName);
	}

	protected override string GetRootDirectoryInstancePrefab()
	{
		return "prefabs/layers/layerFarm/dressUp/";
	}

	public void				  HijackStart(int i_index)
	{
		EffectType type = (EffectType)i_index;
		// Requesting the running type again is ignored. Because currentEffectType is None whenever
		// no effect is running, an index of 0 does nothing in that state.
		if(this.currentEffectType == type){ return; }
		
		Setting setting = this.FindSetting(type);
		// A type with no Setting in the inspector list leaves the running effect in place.
		if(setting == null){ return; }

		// hijack.
		this.HijackFinish();
		// The old kit is destroyed before the new one starts, so at most one effect exists at a
		// time.
		this.HijackStart(setting.Parent, i_index);

		// iniialize
		Func<FarmDressUpEffectBase.InitializeParameterBase> methodMakingInitializeParameter = this.FindKitInitializeParameterMethod(type);
		if(methodMakingInitializeParameter != null){
			(this.hijackKit as FarmDressUpEffectBase).Initialize(methodMakingInitializeParameter.Invoke());
		}

		// The type is recorded only after the kit has started and, where a factory exists, been
		// initialized.
		this.currentEffectType = type;
	}

	public void HijackFinish()
	{
		if(this.hijackKit == null){ return; }

		this.currentEffectType = EffectType.None;
		this.hijackKit.Destroy();
	}

	public void SwitchPlace(PlaceType i_placeType, FarmDressUpEffectBase.External i_external)
	{
		FarmDressUpEffectBase effect = this.hijackKit as FarmDressUpEffectBase;
		// Calls made while no kit is running, or while the kit is not a dress-up effect, are
		// dropped.
		if(effect == null){ return; }

		effect.SwitchPlace(i_placeType, i_external);
	}

	private Setting FindSetting(EffectType i_effectType)
	{
		return this.settings.Find(x => x.Type == i_effectType);
	}

	private Func<FarmDressUpEffectBase.InitializeParameterBase> FindKitInitializeParameterMethod(EffectType i_type)
	{
		Func<FarmDressUpEffectBase.InitializeParameterBase> v = null;
		// Only FestivalBoard has a factory; other types get null here and skip Initialize.
		this.makeKitInitializeParameterMethods.TryGetValue(i_type, out v);

		return v;
	}

	private FarmDressUpEffectBase.InitializeParameterBase MakeInitializeParameterFestivalBoard()
	{
		Setting setting = this.FindSetting(EffectType.FestivalBoard);

		FarmDressUpFestivalBoard.InitializeParameter prm = new FarmDressUpFestivalBoard.InitializeParameter();
		prm.Camera = this.camera3D;

		return prm;
	}
}
