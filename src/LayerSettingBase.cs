/*
 * Shared base for the horse customization setting layers. init caches the SceneSetting from the
 * owning scene and registers the two named UI anchors with ResolutionSupport, and end unregisters
 * them, so subclasses call init before touching scene or the anchors and call end on destruction.
 * The load helpers create selector prefabs under the bottom anchor. selectColor stores a picked
 * number in the scene field chosen by phase, and changeHorseColor then reapplies the horse's
 * materials from the scene's stored values.
 */
using UnityEngine;

public class LayerSettingBase : LayerBase
{	
	public enum PHASE
	{
		MENKO,
		SHADOWROLL,
		BANDAGE,
		DRESS_DESIGN,
		DRESS_BODY,
		DRESS_HANDLE
	};
	
	/// <summary>
	/// Current editing step. selectColor routes its input by this value, and each subclass moves it
	/// through its own three steps.
	/// </summary>
	public PHASE	phase;
	
	protected GameObject	panelAnchorUp;
	protected GameObject	panelAnchorBottom;
	
	protected GameObject	commentObj;
	protected Comment		comment;
	
	protected SceneSetting	scene;
	
	protected void init()
	{
		scene = getScene().GetComponent<SceneSetting>();
		
		// UI配置用のアンカーを設定する
		panelAnchorUp = transform.Find("Anchor(Up)").gameObject;
		panelAnchorBottom = transform.Find("Anchor(Bottom)").gameObject;
		
		ResolutionSupport.entryAnchorUp(panelAnchorUp);
		ResolutionSupport.entryAnchorBottom(panelAnchorBottom);
	}

	protected void end()
	{
		ResolutionSupport.clearAnchorUp(panelAnchorUp);
		ResolutionSupport.clearAnchorBottom(panelAnchorBottom);
		
	}
	
	protected GameObject loadDressSelect()
	{
		GameObject	obj;
		
		obj = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerSetting/parts/SettingDressSelect"));
		// Assigning transform.parent keeps the world transform, so the local scale and position
		// are reset afterwards to sit at the anchor's origin at unit scale.
		obj.transform.parent = panelAnchorBottom.transform;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		
		return obj;
	}

	protected GameObject loadColorSelect()
	{
		GameObject	obj;
		
		obj = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerSetting/parts/SettingColorSelect"));
		obj.transform.parent = panelAnchorBottom.transform;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		
		return obj;
	}
	
		
	/// <summary>
	/// Receives the number picked on a selector. Which scene field it lands in depends only on
	/// phase, and every enum value has a case.
	/// </summary>
	public void selectColor(int colorNo)
	{
		switch(phase)
		{
		case PHASE.DRESS_DESIGN:
			scene.DressDesign = colorNo;
			break;
		case PHASE.DRESS_BODY:
			scene.DressColor = colorNo;
			break;
		case PHASE.DRESS_HANDLE:
			scene.DressPatternColor = colorNo;
			break;
		case PHASE.MENKO:
			scene.MenkoColor = colorNo;
			break;
		case PHASE.SHADOWROLL:
			scene.ShadowRollColor = colorNo;
			break;
		case PHASE.BANDAGE:
			scene.BandageColor = colorNo;
			break;
		}
		
		// デザイン選択の場合はプリセットを変更する
		if(phase == PHASE.DRESS_DESIGN)
		{
			switch (scene.DressDesign){
			case 1 : scene.DressColor = 1; scene.DressPatternColor = 3; break;
			case 2 : scene.DressColor = 2; scene.DressPatternColor = 3; break;
			case 3 : scene.DressColor = 6; scene.DressPatternColor = 5; break;
			case 4 : scene.DressColor = 4; scene.DressPatternColor = 5; break;
			case 5 : scene.DressColor = 7; scene.DressPatternColor = 8; break;
			case 6 : scene.DressColor = 3; scene.DressPatternColor = 5; break;
			}
		}
		
		changeHorseColor();
	}
	
	protected void changeHorseColor()
	{
		// Pushes the whole stored appearance to horseScript, not only the changed part, so it is
		// correct after any mix of field updates. Each method with a 2 suffix gets the same
		// arguments as its partner, and the helmet call always passes a fixed 4 first.
		scene.horseScript.setMaterialRaceHiMenkoWithShadowRoll(scene.MenkoColor, scene.ShadowRollColor);
		scene.horseScript.setMaterialRaceHiMenkoWithShadowRoll2(scene.MenkoColor, scene.ShadowRollColor);
		scene.horseScript.setMaterialRaceHiBodyWithBandage(scene.BodyColor, scene.BandageColor, scene.MenkoColor);
		scene.horseScript.setMaterialRaceHiBodyWithBandage2(scene.BodyColor, scene.BandageColor, scene.MenkoColor);
		scene.horseScript.setMaterialRaceHiDressDesignWithDressPattern(scene.DressDesign, scene.DressPatternColor);
		scene.horseScript.setMaterialRaceHiHelmetWithDressColor(4, scene.DressColor);
		scene.horseScript.setMaterialRaceHiMark(scene.whiteSpotHead, scene.whiteSpotFrontRight, scene.whiteSpotFrontLeft, 
			scene.whiteSpotBackRight, scene.whiteSpotBackLeft);
		scene.horseScript.setMaterialRaceHiMark2(scene.whiteSpotHead, scene.whiteSpotFrontRight, scene.whiteSpotFrontLeft, 	
			scene.whiteSpotBackRight, scene.whiteSpotBackLeft);
	}

}
