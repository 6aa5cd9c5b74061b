/*
 * Relabels the return button's sliced sprite "CommonButtonFinish" on Awake, if both the object and
 * the sprite exist.
 */
using UnityEngine;

public class RaceOnlineUpperUI : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
		GameObject backobj = GameObject.Find("ButtonReturn/Background");

		if(backobj != null){
			UISlicedSprite slicedsprite = backobj.GetComponent<UISlicedSprite>();
			if(slicedsprite != null){
				slicedsprite.spriteName = "CommonButtonFinish";
			}
		}
	}
}
