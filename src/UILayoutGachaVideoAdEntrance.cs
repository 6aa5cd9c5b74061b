/*
 * Gacha layout entrance whose Awake hooks the configured button so that pressing it pushes the
 * video-ad gacha top scene through the scene manager; if no button is assigned, nothing is hooked.
 */
using UnityEngine;
using System;

/// <summary>
/// Ui layout gacha video ad entrance.
/// </summary>
public class UILayoutGachaVideoAdEntrance : UILayoutGachaBase
{	
	[Serializable]
	public class VideoAdInformation
	{
		[SerializeField]
		private UIButtonAction videoAdBranchButtonAction;

		public UIButtonAction Actor
		{
			get { return videoAdBranchButtonAction; }
		}
	}
	
	[SerializeField]
	private VideoAdInformation videoAdInformation = new VideoAdInformation ();
	
	protected new void Awake(){
		base.Awake();
		
		// 動画広告ガチャ画面を開くボタン.
		if(videoAdInformation.Actor != null){
			videoAdInformation.Actor.OnInteractionButtonEvent += (GameObject i_target) =>
			{
				// 動画広告ガチャトップ画面を開く.
				SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneVideoAdGachaTop", true, true, true);
			};
		}
	}
}
