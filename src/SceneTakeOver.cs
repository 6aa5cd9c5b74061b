/*
 * Pushes the take-over layer when the scene starts; Update is empty.
 */
using UnityEngine;

public class SceneTakeOver : SceneBase
{
	void Start()
	{
		pushLayer("layerTakeOver");
	}

	void Update()
	{
	}
}
