/*
 * Shows the stallion contents layer with the last BGM and registers Anchor(Up) for resolution
 * support, clearing it on destroy. On the Android back button it plays the close sound and pops
 * the scene.
 */
using UnityEngine;

public class SceneStallionContents : SceneBase
{
	private GameObject anchorUpObject;
	void Awake()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);

		anchorUpObject = UtilityFunction.findChildGameObject(transform, "Anchor(Up)");
		ResolutionSupport.entryAnchorUp(anchorUpObject, false);
	}

	void Start ()
	{
        SoundManager.nextBgm(SoundManager.getLastBgm(), 0.0f);
		pushLayer("layerStallionContents/layerStallionContents");
	}

	protected virtual void Update()
	{
		if(UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			OnPushButtonClose();
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		ResolutionSupport.clearAnchorUp (anchorUpObject);
	}

	public override void SceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport(false, false);
        SoundManager.nextBgm(SoundManager.getLastBgm(), 0.0f);
	}

	private void OnPushButtonClose()
	{
        SoundManager.playSe(SoundManager.SE.CLOSE);
		//このシーンを閉じ常駐シーンへ復帰する処理
		SceneManager.Instance.changeScenePopWithEnable(true, true, true);
	}
}
