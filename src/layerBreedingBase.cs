/*
 * Gives breeding layers typed access to their SceneBreeding and its shared data.
 */
using UnityEngine;

public class layerBreedingBase : ScrollViewLayer
{
	public	SceneBreeding	BreedingScene
	{
		get	{ return (SceneBreeding)DependentScene; }
	}
	
	public	SceneBreeding.ShareData	BreedingShareData
	{
		get	{ return BreedingScene.shareData; }
	}
}
