/*
 * Shows the secretary mission panel, which marks progress with four step effects and, in the FARM
 * scene, one shortcut button chosen from the stable's horse data. Awake maps Effect1 to Effect4
 * and their sprites and hides them all. Show picks the button, draws the step and activates the
 * panel, raising DataManager's touchGuardCount once, which Hide lowers again. The horse and gacha
 * buttons act only in FARM, and the FARM path needs Lfss assigned before Show.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmSupportCharacterSecretaryMissionNotification : MonoBehaviour
{
	private enum MISSION_EFFECT
	{
		STEP1,
		STEP2,
		STEP3,
		STEP4
	}

	[SerializeField]
	private GameObject horseButton;

	[SerializeField]
	private GameObject gachaButton;

	private Dictionary<MISSION_EFFECT, GameObject> effectObjDictionary;

	private Dictionary<MISSION_EFFECT, UISlicedSprite> effectSpliteDictionary;

	private FarmSupportCharacterManager.TARGET_SCENE targetScene;

	private LayerFarmStableStatus lfss;

	public FarmSupportCharacterManager.TARGET_SCENE TargetScene
	{
		set
		{
			targetScene = value;
		}
	}

	public LayerFarmStableStatus Lfss
	{
		set
		{
			lfss = value;
		}
	}

	private void Awake()
	{
		effectObjDictionary = new Dictionary<MISSION_EFFECT, GameObject>();
		effectSpliteDictionary = new Dictionary<MISSION_EFFECT, UISlicedSprite>();
		effectObjDictionary[MISSION_EFFECT.STEP1] = base.transform.Find("MainObj/Effect1").gameObject;
		effectObjDictionary[MISSION_EFFECT.STEP2] = base.transform.Find("MainObj/Effect2").gameObject;
		effectObjDictionary[MISSION_EFFECT.STEP3] = base.transform.Find("MainObj/Effect3").gameObject;
		effectObjDictionary[MISSION_EFFECT.STEP4] = base.transform.Find("MainObj/Effect4").gameObject;
		foreach (KeyValuePair<MISSION_EFFECT, GameObject> item in effectObjDictionary)
		{
			effectSpliteDictionary[item.Key] = item.Value.GetComponent<UISlicedSprite>();
		}
		foreach (KeyValuePair<MISSION_EFFECT, GameObject> item2 in effectObjDictionary)
		{
			item2.Value.SetActive(false);
		}
	}

	private void Start()
	{
		GameObject gameObject = base.gameObject.FindChildObject("MainObj");
		Vector3 position = gameObject.transform.position;
		position.x = 0f;
		position.y = 0f;
		gameObject.transform.position = position;
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Steps before clearLv get the clear sprite, step clearLv gets try and later steps are hidden;
	/// e.g. 2 marks STEP1 and STEP2 clear, STEP3 try, STEP4 hidden. Values outside 0 to 3 leave the
	/// effects as they were.
	/// </summary>
	private void drawUpdate(int clearLv)
	{
		switch (clearLv)
		{
		case 0:
			effectSelectActive(MISSION_EFFECT.STEP1);
			effectNoActive(MISSION_EFFECT.STEP2);
			effectNoActive(MISSION_EFFECT.STEP3);
			effectNoActive(MISSION_EFFECT.STEP4);
			break;
		case 1:
			effectClearActive(MISSION_EFFECT.STEP1);
			effectSelectActive(MISSION_EFFECT.STEP2);
			effectNoActive(MISSION_EFFECT.STEP3);
			effectNoActive(MISSION_EFFECT.STEP4);
			break;
		case 2:
			effectClearActive(MISSION_EFFECT.STEP1);
			effectClearActive(MISSION_EFFECT.STEP2);
			effectSelectActive(MISSION_EFFECT.STEP3);
			effectNoActive(MISSION_EFFECT.STEP4);
			break;
		case 3:
			effectClearActive(MISSION_EFFECT.STEP1);
			effectClearActive(MISSION_EFFECT.STEP2);
			effectClearActive(MISSION_EFFECT.STEP3);
			effectSelectActive(MISSION_EFFECT.STEP4);
			break;
		}
	}

	private void effectNoActive(MISSION_EFFECT step)
	{
		effectObjDictionary[step].SetActive(false);
	}

	private void effectClearActive(MISSION_EFFECT step)
	{
		effectObjDictionary[step].SetActive(true);
		effectSpliteDictionary[step].spriteName = "clear";
	}

	private void effectSelectActive(MISSION_EFFECT step)
	{
		effectObjDictionary[step].SetActive(true);
		effectSpliteDictionary[step].spriteName = "try";
	}

	public void Show(int secretaryMissionStep)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			DataManager.Instance.touchGuardCount++;
			// In other scenes both buttons keep their current state.
			if (targetScene == FarmSupportCharacterManager.TARGET_SCENE.FARM)
			{
				bool flag = false;
				// Any non-null horse whose Status.State is 1 selects the horse button; otherwise,
				// including with no horse data, the gacha button shows.
				if (lfss.horseData != null)
				{
					for (int i = 0; i < lfss.horseData.Length; i++)
					{
						if (!(null == lfss.horseData[i]) && lfss.horseData[i].Status.State == 1)
						{
							flag = true;
							break;
						}
					}
				}
				if (flag)
				{
					horseButton.SetActive(true);
					gachaButton.SetActive(false);
				}
				else
				{
					horseButton.SetActive(false);
					gachaButton.SetActive(true);
				}
			}
			drawUpdate(secretaryMissionStep);
			base.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		if (base.gameObject.activeInHierarchy)
		{
			DataManager.Instance.touchGuardCount--;
			base.gameObject.SetActive(false);
		}
	}

	public void OnClose()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		Hide();
	}

	public void OnHorse()
	{
		if (targetScene != FarmSupportCharacterManager.TARGET_SCENE.FARM)
		{
			return;
		}
		SoundManager.playSe(SoundManager.SE.OK);
		Hide();
		// The panel is already hidden, so missing horse data just closes it.
		if (lfss.horseData == null)
		{
			return;
		}
		int num = 0;
		// With no break, the last matching horse's Id wins; an Id of 0 or below counts as none.
		for (int i = 0; i < lfss.horseData.Length; i++)
		{
			if (!(null == lfss.horseData[i]) && lfss.horseData[i].Status.State == 1)
			{
				num = lfss.horseData[i].Status.Id;
			}
		}
		if (0 < num)
		{
			lfss.goSelectHorseWithoutHomeUpdate(num);
		}
	}

	public void OnGacha()
	{
		if (targetScene != FarmSupportCharacterManager.TARGET_SCENE.FARM)
		{
			return;
		}
		SoundManager.playSe(SoundManager.SE.OK);
		Hide();
		// The current scene is disabled before the gacha top scene is pushed.
		SceneManager.Instance.disable(false);
		SceneManager.Instance.push("sceneGachaTop", false);
	}
}
