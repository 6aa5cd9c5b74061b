/*
 * Plays a one-shot sprite animation on a UISlicedSprite by swapping its sprite name to each entry
 * of a name list in turn, then destroys its own GameObject. Awake clears the list, so Init has to
 * run after it, as it does when called right after AddComponent.
 */
using System;
using System.Collections;

using UnityEngine;

//================================================================================
public class AnimationEffect2D : MonoBehaviour
{
	private	ArrayList animationSpriteNameArray = null;
	private	int animationSpriteNumber;

	/// <summary>
	/// Frames skipped between sprite changes; with 1, each sprite stays for two frames.
	/// </summary>
	const int CHANGE_COUNT_CONST  = 1;
	int changeCount = CHANGE_COUNT_CONST;

    //====================================================================================================
    public void Init(ArrayList _animationSpriteNameArray)
	{
		animationSpriteNameArray = _animationSpriteNameArray;
		animationSpriteNumber = 0;
	}

    //====================================================================================================
    void Awake()
	{
		animationSpriteNameArray = null;
	}

    //====================================================================================================
    void	Start()
	{
	}

    //====================================================================================================
    void OnDestroy()
	{
	}

    //====================================================================================================
    void Update()
	{
		// No list or an empty list leaves the object alive and unchanged.
		if(animationSpriteNameArray == null || animationSpriteNameArray.Count <= 0) {
			return;
		}

		// Counts 1 down to 0 on one frame and acts on the next. With three names, sprites change
		// on frames 2, 4 and 6 and the object is destroyed on frame 8.
		if(0 < changeCount) {
			changeCount--;
			return;
		}

		changeCount = CHANGE_COUNT_CONST;

		if(animationSpriteNumber < animationSpriteNameArray.Count) {
			UISprite sprite = GetComponent<UISlicedSprite>();
			sprite.spriteName = (string)animationSpriteNameArray[animationSpriteNumber];
			animationSpriteNumber++;
		}
		else  {
			// Destruction waits for one more delay period after the last sprite, so the last frame
			// stays visible.
			Destroy(gameObject);
		}
	}
}
//================================================================================
