/*
 * Puts a description into the dialog's Panel/Label and destroys the whole dialog when OK is
 * pressed, with a sound.
 */
using UnityEngine;

public class FarmSupportCharacterMissionDialog : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Update()
	{
	}

	public void init(string descriptionText)
	{
		gameObject.transform.Find("Panel/Label").GetComponent<UILabel>().text = descriptionText;
	}

	public void pushButtonOK()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		UnityEngine.Object.Destroy(gameObject);
	}
}
