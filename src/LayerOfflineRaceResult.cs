/*
 * Shows the offline race result in a web view. On first focus it moves from idle to a launch state
 * that disables the 3D camera and plays a victory jingle if the player won. That state then pushes
 * the web view scene with encrypted result data built from the two flags. The web view's close
 * callback switches to a closing state, which waits for the scene switch to end, restores the
 * camera, fades out the sounds and closes the layer.
 */
using System;
using UnityEngine;

public class LayerOfflineRaceResult : LayerOfflineRaceBase
{
	private StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// Set by the caller and only read here to build the encrypted result string, so this flag and
	/// StatusOpenFlag should be set before the layer gains focus.
	/// </summary>
	public string ClassUpFlag
	{
		private get;
		set;
	}

	public string StatusOpenFlag
	{
		private get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();
		this.stateMachine.SetState(new Action(this.State_Idle), true);
	}

	public override void onFocus()
	{
		base.onFocus();
		// The web view is launched only from Idle, so refocusing after returning from it does not
		// open it again.
		if (!this.stateMachine.IsSameState(new Action(this.State_Idle)))
		{
			return;
		}
		this.stateMachine.SetState(new Action(this.State_LaunchResultWebView), true);
	}

	private void Update()
	{
		this.stateMachine.Execute();
	}

	private void State_Idle()
	{
	}

	private void State_LaunchResultWebView()
	{
		this.stateMachine.Begin = delegate()
		{
			this.camera3d.enabled = false;
			this.PlayJingle();
			string qs = this.oneRaceData.GenerateEncryptStringForOfflineResultBoard(this.ClassUpFlag, this.StatusOpenFlag);
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "レース結果";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "race/raceresultboard";
			SingletonMonoBehaviour<DataManager>.Instance.webView.postData = "dummy=1&json_string=" + qs;
			SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(this.OnCloseResultWebView);
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
			// The current scene is disabled before the web view scene is pushed on top of it.
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
		};
	}

	private void PlayJingle()
	{
		OneRaceHorseData data = this.oneRaceData.FindPlayerHorseData();
		// A ranking of 0 is the only case that plays the victory jingle.
		bool flag = data.ranking == 0;
		if (!flag)
		{
			return;
		}
		SoundManager.playRaceRankVictoryJingle(this.oneRaceData.raceData.rank, 1f);
	}

	private void State_WebViewClosing()
	{
		this.stateMachine.Update = delegate()
		{
			// Retries each frame until the scene manager finishes switching back from the web
			// view.
			if (SingletonMonoBehaviour<SceneManager>.Instance.IsSwitching())
			{
				return;
			}
			base.camera3d.enabled = true;
			// Both the cheer and the jingle fade out over 3 seconds.
			SoundManager.stopEnv(SoundManager.ENV.WINNING_CHEER, 3f);
			SoundManager.stopJingle(3f);
            if (SingletonMonoBehaviour<DataManager>.Instance.tutorialInfo.IsStepTutorial())
            {
                SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialSuccess = true;
            }
			this.CloseLayer();
		};
	}

	private void OnCloseResultWebView(string i_result)
	{
		this.stateMachine.SetState(new Action(this.State_WebViewClosing), true);
	}
}
