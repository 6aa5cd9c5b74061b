/*
 * Shows the status panel for a horse in the stable and routes its three command buttons to other
 * scenes. Update puts back any command button whose x scale has dropped to zero, placing it at a
 * fixed spot for that button. setStatus creates the training info window only once and refills it
 * with the horse's status on every call. The training button stores the horse id in DataManager
 * and pushes the training scene, while the run and info buttons fill DataManager's webView
 * settings and push the web view scene; all three act only while touchIgnoreTime is 0.
 */
using UnityEngine;

/// <summary>
/// 厩舎にいる競走馬のステータス (調教・出走・情報).
/// </summary>
public class FarmStatusStable : FarmStatusBase
{
	void Start()
	{
		initBase();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();

		//スケールが0になったボタンを元に戻す
		Transform panelPos = this.transform.Find("Panel(Command)");
		// Each button gets its own x (-120, 120, 273); restoreButton gives all of them y 95.
		this.restoreButton(panelPos.Find("Button(Training)"), -120f);
		this.restoreButton(panelPos.Find("Button(Run)"), 120f);
		this.restoreButton(panelPos.Find("Button(Info)"), 273f);
	}

	private void restoreButton(Transform button, float x)
	{
		// Only an x scale of exactly zero triggers the reset; a button partway through a scale
		// change is left alone.
		if (button.localScale.x == 0f)
		{
			button.localPosition = new Vector3(x, 95f, 0f);
			button.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public override void setStatus(HorseBase horseInfo)
	{
		base.setStatus(horseInfo);

		//調教の状態 (調子・体重・疲労・成長) を出すトレーニングパネル
		if (horseInfoWindowObj == null)
		{
			// Runs only on the first call, while horseInfoWindowObj is null; later calls reuse the
			// same window and only refresh its data.
			horseInfoWindowObj = (GameObject)Instantiate(Resources.Load("prefabs/training/ui/infoWindow"));
			horseInfoWindowObj.name = "InfoWindow";
			horseInfoWindowObj.transform.parent = this.gameObject.transform;
			horseInfoWindowObj.transform.localPosition = new Vector3(0f, 160f, -10f);
			horseInfoWindowObj.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		TrainingPaneInfo trainingPaneInfo = horseInfoWindowObj.GetComponent<TrainingPaneInfo>();
		// If the prefab has no TrainingPaneInfo, the window still appears but is not filled.
		if (trainingPaneInfo != null)
		{
			trainingPaneInfo.setData(horseInfo.Status);
		}
	}

	/// <summary>
	/// 調教ボタン. 選んでいる馬で調教シーンを開く.
	/// </summary>
	public void pushButtonTraining()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);

			//調教する馬 (調教メニューの通信で使う)
			SingletonMonoBehaviour<DataManager>.Instance.training.selectedHorseId = horseInfo.Status.Id;

			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			GameObject scene = SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTraining", false);
			// push may return null; then the horse is not handed to the training scene, although
			// selectedHorseId has already been set.
			if (scene != null)
			{
				scene.GetComponent<SceneTraining>().setMyHorseId(horseInfo.Status);
			}
		}
	}

	/// <summary>
	/// 出走ボタン. おすすめレース (出走登録) の画面を開く.
	/// </summary>
	public void pushButtonRun()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);

			this.openHorseWebView("出走", "race/recommendation");
		}
	}

	public void pushButtonInfo()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);

			//->競走馬情報生成（情報画面）
			this.openHorseWebView("情報", "status/horseinformation");
		}
	}

	/// <summary>
	/// この馬のページを WebView シーンで開く.
	/// </summary>
	private void openHorseWebView(string titleName, string page)
	{
		// All webView fields live on the shared DataManager and are written before the push below.
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = titleName;
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		// The horse id is added as a query string, e.g. page race/recommendation with id 123
		// becomes race/recommendation?horse_id=123.
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = page + "?horse_id=" + horseInfo.Status.Id;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;

		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
	}
}
