/*
 * Decides where the video ad gacha flow goes. A server request reports whether video ads are
 * allowed. If they are not, the gacha top scene is pushed. If they are, the code waits until
 * remote config has been fetched, then creates one view and sets the SSP named by remote config as
 * the manager's target.
 */
using UnityEngine;
using VideoAd.View;
using NeighFirebase;

public class VideoAdGachaBrancher
{
	public static void Branch()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart ();

		string idfa = NeighUtilityPlugin.getIDFA ();

		// サーバーDBから動画広告の設定値とってくる.
		HttpConnectionVideoAdGachaTrans trans = new HttpConnectionVideoAdGachaTrans ();
		trans.initSendData (idfa, null);

		LayerConnection.ConnectionStart(trans, delegate(HttpConnectionScriptBase i_receive) 
		{
			var transhandler = ((HttpConnectionVideoAdGachaTrans)i_receive);

			if (transhandler.ShouldTransVideoAd == true) 
			{
				// 動画広告OK.

				// FIREBASEから設定値をとってくる.
				// SSPの分岐先をFIREBASEから見て決定.
				if (SingletonMonoBehaviour<FirebaseManager>.Instance.RemoteConfig.IsCompletedFetch == true)
				{
					SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd ();
					VideoAdGachaSspBranch (idfa);
					return;
				}
				
				SingletonMonoBehaviour<FirebaseManager>.Instance.RemoteConfig.FetchWithFinishedEvent(delegate() 
				{
					SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd ();
					VideoAdGachaSspBranch (idfa);
				});
			}
			else 
			{
				// 動画広告不可能.

				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd ();
				SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush ("sceneVideoAdGachaTop", true, true, true);
			}
		});
	}

	private static void VideoAdGachaSspBranch (string i_idfa)
	{
		string SspNameFromRemoteConfig = SingletonMonoBehaviour<FirebaseManager>.Instance.RemoteConfig.GetRemoteConfigParam (RemoteConfigParams.REMOTE_CONFIG_PROPERTYNAME_SSP_BRANCH);

		// SSPが設定したものによって表示するviewContentを決定.
		var parameter = new AdViewContentsASuiro.ASuiroViewParameter ();
		parameter.IDFA = i_idfa;
		SingletonMonoBehaviour<VideoAdManager>.Instance.CreateView<AdViewContentsASuiro> (parameter);

		// SSPが設定したものによってViedeoAdManagerから表示するプラットフォームを指定.
		SingletonMonoBehaviour<VideoAdManager>.Instance.SetTargetPlatform (SspNameFromRemoteConfig);
	}
}
