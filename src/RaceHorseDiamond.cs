/*
 * Places a spinning diamond marker above a race horse, textured according to the horse's
 * pointerType, and lets race logic make it blink. Start creates the marker under the horse's first
 * child, Update spins it, and OnDestroy destroys it with the horse.
 */
using UnityEngine;

public class RaceHorseDiamond : MonoBehaviour
{
	public const int DP_NONE = 0;

	public const int DP_PLAYER_RED = 1;

	public const int DP_LEGEND_YELLOW = 2;

	public const int DP_LEGEND_BLUE = 3;

	public const int DP_LEGEND_ALL_RED = 4;

	public const int DP_LEGEND_ALL_BLUE = 5;

	public const int DP_LEGEND_ALL_YELLOW = 6;

	private GameObject pointer;

	private bool loggedWarning;

	private void Start()
	{
		pointer = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/race/raceSceneObjects/diamondPointer"));
		pointer.transform.parent = base.gameObject.transform.GetChild(0).transform;
		pointer.transform.localPosition = new Vector3(0f, 2.5f, 0f);
		pointer.transform.localScale = new Vector3(1.5f, 2f, 2f);
		// Values 1 to 6 match the DP_ constants; 0 or any other value keeps the prefab's own
		// texture.
		switch (base.gameObject.GetComponent<RaceHorse>().pointerType)
		{
		case 1:
			updateTexture("diamondPointerRedP");
			break;
		case 2:
			updateTexture("diamondPointerYellowL");
			break;
		case 3:
			updateTexture("diamondPointerBlueL");
			break;
		case 4:
			updateTexture("diamondPointerAllRed");
			break;
		case 5:
			updateTexture("diamondPointerAllBlue");
			break;
		case 6:
			updateTexture("diamondPointerAllYellow");
			break;
		}
		// Player horses always get the red marker, overriding pointerType.
		if (base.gameObject.GetComponent<RaceHorse>().isPlayer)
		{
			updateTexture("diamondPointerRedP");
		}
	}

	private void Update()
	{
		if (!loggedWarning)
		{
			if (pointer != null)
			{
				// Turns 10 degrees per frame about the vertical axis; if the marker is missing,
				// the warning is logged once and Update does nothing from then on.
				pointer.transform.eulerAngles = new Vector3(-90f, pointer.transform.eulerAngles.y + 10f, 0f);
				return;
			}
			Debug.LogWarning("(RaceHorseDiamond) : diamond pointer was null");
			loggedWarning = true;
		}
	}

	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(pointer);
	}

	public void updateTexture(string textureName)
	{
		Texture texture = (Texture)Resources.Load("textures/race/effects/" + textureName);
		// Changes only the first material's main texture.
		pointer.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
	}

	public void changePointerEffect(int i_status)
	{
		MaterialBlinker component = pointer.GetComponent<MaterialBlinker>();
		if (!(component == null))
		{
			// Blinks with 1.5 while the status equals the buff type, and any other status stops
			// blinking; nothing happens if the marker has no MaterialBlinker.
			if (i_status == RaceUtility.RACE_ABILITY_TYPE_BUFF)
			{
				component.BlinkStart(1.5f);
			}
			else
			{
				component.BlinkStop();
			}
		}
	}
}
