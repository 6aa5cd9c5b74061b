/*
 * Base class for online race phase layers; it holds the back reference that
 * LayerOnlineRaceMain.changePhase sets and an init flag for subclasses.
 */
using UnityEngine;

public class LayerOnlineRaceSceneBase : LayerBase
{
	private LayerOnlineRaceMain _layerOnlineRaceMain;

	private bool _phaseInitFlg;

	public LayerOnlineRaceMain layerOnlineRaceMain
	{
		get
		{
			return this._layerOnlineRaceMain;
		}
		set
		{
			this._layerOnlineRaceMain = value;
		}
	}

	protected bool phaseInitFlg
	{
		get
		{
			return this._phaseInitFlg;
		}
		set
		{
			this._phaseInitFlg = value;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
