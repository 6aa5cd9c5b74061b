/*
 * Builds a 3D preview for the settings screens. It finds or creates World/setting and fills it
 * with the training course, a sunny sky and a horse looping its gate-in animation. The horse is
 * painted from the public colour and marking fields. Which settings layer is pushed depends on the
 * numeric sceneChangeArg from DataManager's web view. Everything built lives under the setting
 * object, which OnDestroy removes in one call.
 */
using UnityEngine;
using System;

public class SceneSetting : SceneBase {
	public string FarmName = string.Empty;
	public string InvitId = string.Empty;
	public int BodyColor = 1;
	public int DressDesign = 1;
	public int DressColor = 3;
	public int DressPatternColor = 1;
	public int MenkoColor;
	public int ShadowRollColor;
	public int BandageColor;
	public int whiteSpotHead;
	public int whiteSpotFrontRight;
	public int whiteSpotFrontLeft;
	public int whiteSpotBackRight;
	public int whiteSpotBackLeft;

	private GameObject world;
	public GameObject camera3D;
	public GameObject horseObj; //馬のオブジェクト
	public HorseBase horseScript;   //HorseBaseスクリプトのアタッチされた自馬のインスタンス

	void Awake ()
	{
		DataManager.WebView webView = DataManager.Instance.webView;
		camera3D = GameObject.Find("Camera(3D)");
		GameObject root = GameObject.Find("World");
		// Reuses an existing World root and setting child, so loading this scene again attaches to
		// the same objects instead of duplicating them.
		if (root == null) {
			root = new GameObject();
			root.name = "World";
		}
		Transform trans = root.transform.Find("setting");
		if (trans == null) {
			world = new GameObject();
			world.name = "setting";
			world.transform.parent = root.transform;
		} else {
			world = trans.gameObject;
		}

		// The course is placed at the setting origin with no rotation and unit scale.
		GameObject courseModel = (GameObject)GameObject.Instantiate( Resources.Load("prefabs/training/trainingModelCourse") );
		courseModel.transform.parent = world.transform;
		courseModel.transform.localPosition = new Vector3(0, 0, 0);
		courseModel.transform.localEulerAngles = new Vector3(0, 0, 0);
		courseModel.transform.localScale = new Vector3(1,1,1);
		UtilityFunction.setlayer(courseModel, 8);
		Sky.CreateSky(courseModel.transform, Sky.Wether.Sunny, false);
		LightmapSupport.ChangeLightmap	(	"Cyoukyoujyou"	);

		// 馬を作成
		HorseBase.STATUS status = new HorseBase.STATUS();
		// 馬のスクリプト《HorseBase》をアタッチ
		HorseBase horse = HorseBase.createHorse< HorseBase >(status, world.transform, "horseJockeyHi");
		horseScript = horse;
		// インスタンス取得
		horseObj = horse.gameObject;
		// 座標などを設定
		horseObj.transform.localPosition = new Vector3(240, 0 , 150);
		// Rotation is set in world space, while position and scale are local to setting.
		horseObj.transform.eulerAngles = new Vector3(0, -70, 0);
		horseObj.transform.localScale = new Vector3(1,1,1);
		// 表示レイヤーを設定
		UtilityFunction.setlayer( horseObj, 8);
		// アニメーションのイベント設定
		string[] race2SettingAnimeName = {"horseJockeyGatein"};
		horse.Anime.setAnimationEvent( race2SettingAnimeName, "animations/horse/horseJockey/" );
		horse.Anime.playAnimationNow("horseJockeyGatein",0.0f, WrapMode.Loop);

		horse.loadingHideFlag = false;
		// Materials are applied from the field values as they stand at this point, before the
		// reassignments at the end of Awake.
		horse.setMaterialRaceHiMenkoWithShadowRoll (MenkoColor,ShadowRollColor);
		horse.setMaterialRaceHiMenkoWithShadowRoll2 (MenkoColor,ShadowRollColor);
		horse.setMaterialRaceHiBodyWithBandage (BodyColor,BandageColor,MenkoColor);
		horse.setMaterialRaceHiBodyWithBandage2 (BodyColor,BandageColor,MenkoColor);
		horse.setMaterialRaceHiDressDesignWithDressPattern (DressDesign, DressPatternColor);
		horse.setMaterialRaceHiHelmetWithDressColor( 4, DressColor );
		horse.setMaterialRaceHiMark (whiteSpotHead,whiteSpotFrontRight,whiteSpotFrontLeft,whiteSpotBackRight,whiteSpotBackLeft);
		horse.setMaterialRaceHiMark2 (whiteSpotHead,whiteSpotFrontRight,whiteSpotFrontLeft,whiteSpotBackRight,whiteSpotBackLeft);

		string layer = "layerSetting/layerSettingFarmName";
		try
		{
			// An argument of "1" pushes ChangeDress and "2" pushes ChangeHarness; any other number
			// falls through to FarmName.
			switch (int.Parse(webView.sceneChangeArg))
			{
				case 1:
					layer = "layerSetting/layerSettingChangeDress";
					break;
				case 2:
					layer = "layerSetting/layerSettingChangeHarness";
					break;
				default:
					layer = "layerSetting/layerSettingFarmName";
					break;
			}
		}
		catch (Exception e)
		{
			// A null or non-numeric argument makes int.Parse throw. The error is only logged, and
			// the FarmName default already held in layer is pushed.
			UtilityFunction.debugLog(e.ToString());
		}

		pushLayer(layer);

		// These values replace the fields after the materials were applied, so the horse as built
		// does not show them; only later readers of the fields see them.
		BodyColor = 3;
		whiteSpotHead = 2;
		whiteSpotFrontRight = 1;
		whiteSpotFrontLeft = 0;
		whiteSpotBackRight = 0;
		whiteSpotBackLeft = 2;
		ResolutionSupport.Instance().changeTabletSupport(true, false);
	}

	void Start() {
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		// Destroying setting removes the course and horse parented under it, while World itself is
		// left in place.
		if (world != null) {
			GameObject.Destroy(world);
			world = null;
		}
	}
}
