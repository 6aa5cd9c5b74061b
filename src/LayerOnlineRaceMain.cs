/*
 * Drives the online race flow as a stack of phase layers. Each changePhase call can pop the
 * current layer, then pushes the prefab for the requested phase and gives the new layer a back
 * reference to this object. The wrapper methods then pass phase-specific ids or flags to the new
 * layer's component. Start pushes the top phase and then copies the race type, ids and result-skip
 * flag from DataManager for phase layers to read through the getters. The class also keeps the
 * current race data, the last watched finished race id and an optional black overlay.
 */
using System;
using UnityEngine;

public class LayerOnlineRaceMain : LayerBase
{
	/// <summary>
	/// GETSCENE and ENTRYSELECT have no case in changePhase, so requesting either pushes no layer
	/// and returns null.
	/// </summary>
	public enum PHASE
	{
		TOP,
		GETSCENE,
		GETDATA,
		STAND,
		INFORMATION,
		RACE,
		RESULT,
		ENTRY,
		ENTRYSELECT
	}

	private int online_race_type;

	private bool online_race_result_skip_flg;

	private string online_race_type_id = string.Empty;

	private string online_race_common_id = string.Empty;

	private OneRaceData _oneRaceData;

	private int _lastWatchFinishRaceOpenId;

	private GameObject layerBlack;

	/// <summary>
	/// Creates the black overlay at most once and moves its panel child to z = -890.
	/// </summary>
	public void createLayerBlack()
	{
		if (this.layerBlack == null)
		{
			string path = "prefabs/layers/layerBlack";
			this.layerBlack = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
			GameObject gameObject = UtilityFunction.findChildGameObject(this.layerBlack.transform, "panel");
			if (gameObject != null)
			{
				gameObject.transform.localPosition = new Vector3(0f, 0f, -890f);
			}
		}
	}

	public void deleteLayerBlack()
	{
		if (this.layerBlack != null)
		{
			// Clearing the field lets createLayerBlack build a new overlay later.
			UnityEngine.Object.DestroyObject(this.layerBlack);
			this.layerBlack = null;
		}
	}

	public int getOnlineRaceType()
	{
		return this.online_race_type;
	}

	public void setOnlineRaceType(int i)
	{
		this.online_race_type = i;
	}

	public string getOnlineRaceTypeId()
	{
		return this.online_race_type_id;
	}

	public void setOnlineRaceTypeId(string i)
	{
		this.online_race_type_id = i;
	}

	public string getOnlineRaceCommonId()
	{
		return this.online_race_common_id;
	}

	public void setOnlineRaceCommonId(string i)
	{
		this.online_race_common_id = i;
	}

	public bool isOnlineRaceResultSkip()
	{
		return this.online_race_result_skip_flg;
	}

	private void Start()
	{
		// The top phase is pushed before the fields below are copied from DataManager.
		this.changePhaseTopScene(false, 0);
		this.online_race_type = SingletonMonoBehaviour<DataManager>.Instance.online_race_type;
		this.online_race_type_id = SingletonMonoBehaviour<DataManager>.Instance.online_race_type_id;
		this.online_race_common_id = SingletonMonoBehaviour<DataManager>.Instance.online_race_common_id;
		this.online_race_result_skip_flg = SingletonMonoBehaviour<DataManager>.Instance.online_race_result_skip_flg;
	}

	private void Update()
	{
	}

	public void setOneRaceData(OneRaceData data)
	{
		this._oneRaceData = data;
		// Overrides the race type that Start copied from DataManager with the type stored in the
		// race data.
		this.setOnlineRaceType(this._oneRaceData.raceData.online_race_type);
	}

	public OneRaceData getOneRaceData()
	{
		return this._oneRaceData;
	}

	public void setLastWatchFinishRaceOpenId(int open_id)
	{
		this._lastWatchFinishRaceOpenId = open_id;
	}

	public int getLastWatchFinishRaceOpenId()
	{
		return this._lastWatchFinishRaceOpenId;
	}

	public void changePhaseTopScene(bool popLayer = false, int messageId = 0)
	{
		GameObject gameObject = this.changePhase(LayerOnlineRaceMain.PHASE.TOP, popLayer);
		// Each wrapper configures the new layer only when a layer was actually pushed.
		if (gameObject)
		{
			LayerOnlineRaceSceneTop component = gameObject.GetComponent<LayerOnlineRaceSceneTop>();
			component.setMessageId(messageId);
		}
	}

	public void changePhaseGetData(bool popLayer = false, int open_id = 0, int race_unique_id = 0, int online_race_type = 0)
	{
		GameObject gameObject = this.changePhase(LayerOnlineRaceMain.PHASE.GETDATA, popLayer);
		if (gameObject)
		{
			LayerOnlineRaceSceneGetData component = gameObject.GetComponent<LayerOnlineRaceSceneGetData>();
			component.setOpenId(open_id);
			component.setRaceUniqueId(race_unique_id);
			component.setOnlineRaceType(online_race_type);
		}
	}

	public void changePhaseInformation(bool popLayer = false)
	{
		this.changePhase(LayerOnlineRaceMain.PHASE.INFORMATION, popLayer);
	}

	public void changePhaseRace(bool popLayer = false, bool initioLookFlg = false)
	{
		GameObject gameObject = this.changePhase(LayerOnlineRaceMain.PHASE.RACE, popLayer);
		if (gameObject)
		{
			LayerOnlineRaceSceneRace component = gameObject.GetComponent<LayerOnlineRaceSceneRace>();
			component.setInitioLookFlg(initioLookFlg);
		}
	}

	public void changePhaseResult(bool popLayer = false)
	{
		this.changePhase(LayerOnlineRaceMain.PHASE.RESULT, popLayer);
	}

	/// <summary>
	/// Unlike the other wrappers, this one requires every argument.
	/// </summary>
	public void changePhaseEntry(bool popLayer, int open_id, int race_unique_id, int online_race_type)
	{
		GameObject gameObject = this.changePhase(LayerOnlineRaceMain.PHASE.ENTRY, popLayer);
		if (gameObject)
		{
			LayerOnlineRaceSceneEntry component = gameObject.GetComponent<LayerOnlineRaceSceneEntry>();
			component.setOpenId(open_id);
			component.setRaceUniqueId(race_unique_id);
			component.setOnlineRaceType(online_race_type);
		}
	}

	public void changePhaseEntrySelect(bool popLayer = false)
	{
		this.changePhase(LayerOnlineRaceMain.PHASE.ENTRYSELECT, popLayer);
	}

	private GameObject changePhase(LayerOnlineRaceMain.PHASE phase, bool popLayer = false)
	{
		if (popLayer)
		{
			// Popping first replaces the current phase layer instead of stacking a new one on it.
			this.popLayer();
		}
		Debug.Log("changePhase=========================" + phase);
		GameObject result = null;
		switch (phase)
		{
		case LayerOnlineRaceMain.PHASE.TOP:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneTop", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.GETDATA:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneGetData", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.INFORMATION:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneInformation", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.RACE:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneRace", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.RESULT:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneResult", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.STAND:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneStand", true, 0f);
			break;
		case LayerOnlineRaceMain.PHASE.ENTRY:
			result = this.pushLayer("layerOnlineRace/layerOnlineRaceSceneEntry", true, 0f);
			break;
		}
		// Each pushed phase prefab must carry a LayerOnlineRaceSceneBase component, or this line
		// throws.
		if (result)
		{
			LayerOnlineRaceSceneBase component = result.GetComponent<LayerOnlineRaceSceneBase>();
			component.layerOnlineRaceMain = this;
		}
		return result;
	}

	/// <summary>
	/// Leaves online racing by fading out all ambience over 1 second, popping the scene and
	/// re-enabling the scene manager.
	/// </summary>
	public static void gotoFarm()
	{
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!  gotoFarm  !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		SoundManager.stopEnvAll(1f);
		SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
		SingletonMonoBehaviour<SceneManager>.Instance.enable(false);
	}
}
