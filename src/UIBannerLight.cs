/*
 * Switches a sprite between off and on images using one sprite name per LightState. If the atlas
 * has no sprite of that name, the object is hidden instead. The scale captured in Awake is
 * restored each time a sprite is shown.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UISprite))]
public class UIBannerLight : MonoBehaviour
{
	public enum LightState
	{
		Off,
		On
	}

	Dictionary<LightState, string> spriteNameTable = new Dictionary<LightState, string>()
	{
		{LightState.Off,		string.Empty},
		{LightState.On,			string.Empty},
	};

	Vector3 defaultSize = Vector3.one;
	LightState lightState;

	public LightState Light
	{
		set
		{
			this.lightState = value;

			var sprite = base.GetComponent<UISprite>();

			if(sprite.atlas.GetSprite(this.spriteNameTable[value]) == null)
			{
				sprite.gameObject.SetActivateSafety(false);
				return;
			}

			sprite.gameObject.SetActivateSafety(true);

			sprite.spriteName = this.spriteNameTable[value];
			this.transform.localScale = defaultSize;
		}
	}

	private void Awake()
	{
		defaultSize = this.transform.localScale;
	}
}
