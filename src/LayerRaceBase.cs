using UnityEngine;

/// <summary>
/// This is the base for the race sub-layers. LayerRaceMain sets layerRaceMain right after pushing
/// the layer.
/// </summary>
public class LayerRaceBase : LayerBase {
	private LayerRaceMain _layerRaceMain;
	private bool _phaseInitFlg;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public LayerRaceMain layerRaceMain {
		get {
			return _layerRaceMain;
		}
		set {
			_layerRaceMain = value;
		}
	}
	
	/// <summary>
	/// False means the current phase still needs its one-time init on the next Update.
	/// </summary>
	protected bool phaseInitFlg {
		get {
			return _phaseInitFlg;
		}
		set {
			_phaseInitFlg = value;
		}
	}
}
