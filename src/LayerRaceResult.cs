/*
 * Shows the race result board in a web view. Start positions the 3D camera and enters RANKING. The
 * first Update runs initRankingPhase once because phaseInitFlg is false, and later frames call the
 * empty updateRankingPhase. When the web view calls rankingPhaseCallBack, control returns to
 * layerRaceMain and the race sounds fade out.
 */
using UnityEngine;

public class LayerRaceResult : LayerRaceBase
{
	private LayerRaceResult.PHASE now_phase;

	public enum PHASE
	{
		RANKING
	}

	private void changePhase(LayerRaceResult.PHASE phase)
	{
		this.phaseInitFlg = false;
		this.now_phase = phase;
	}

	private void Start()
	{
		UtilityFunction.systemLog("LayerRaceResult Start");
		GameObject gameObject = GameObject.Find("Camera(3D)").gameObject;
		gameObject.transform.position = new Vector3(0f, -1f, 0f);
		gameObject.transform.rotation = Quaternion.Euler(335f, 0f, 0f);
		this.changePhase(LayerRaceResult.PHASE.RANKING);
	}

	private void Update()
	{
		if (!this.phaseInitFlg)
		{
			switch (this.now_phase)
			{
			case LayerRaceResult.PHASE.RANKING:
				this.initRankingPhase();
				break;
			}
			this.phaseInitFlg = true;
		}
		else
		{
			LayerRaceResult.PHASE phase = this.now_phase;
			if (phase == LayerRaceResult.PHASE.RANKING)
			{
				this.updateRankingPhase();
			}
		}
	}

	private void initRankingPhase()
	{
		UnityEngine.Debug.Log("initRankingPhase");
		OneRaceData oneRaceData = this.layerRaceMain.getOneRaceData();
		// Uses the classUp and statusOpen that raceResultSendCallBack stored on layerRaceMain; the
		// returned string is already URL-escaped, so it is appended to postData unchanged.
		string data = oneRaceData.GenerateEncryptStringForOfflineResultBoard(this.layerRaceMain.classUp, this.layerRaceMain.statusOpen);
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "レース結果";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "race/raceresultboard";
		SingletonMonoBehaviour<DataManager>.Instance.webView.postData = "dummy=1&json_string=" + data + string.Empty;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(this.rankingPhaseCallBack);
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
	}

	private void updateRankingPhase()
	{
	}

	public void rankingPhaseCallBack(string result)
	{
		// Marks the web view step as done, moves the main layer on to its data get phase, and
		// fades both the cheer and the jingle over three seconds.
		SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialSuccess = true;
		this.layerRaceMain.changePhaseDataGetPhase(true);
		SoundManager.stopEnv(SoundManager.ENV.WINNING_CHEER, 3f);
		UnityEngine.Debug.LogWarning("Stop cheer");
		SoundManager.stopJingle(3f);
		UnityEngine.Debug.LogWarning("Stop jingle (3f)");
	}
}
