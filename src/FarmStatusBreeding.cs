/*
 * Status panel for breeding horses. On top of the base panel, it labels and colours the mating
 * button by calendar month and breedingCount, and it opens the breeding info web page. A mating
 * tap leads to one of three results: a husband-name query, a warning comment, or the breeding
 * scene or web view. Each frame it also restores the mating and info buttons if their scale has
 * dropped to zero.
 */
using UnityEngine;

public class FarmStatusBreeding : FarmStatusBase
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
		// Looked up by name every frame, so both buttons must exist under Panel(Command).
		Transform button = panelPos.Find("Button(Copulation)");
		// Only the x scale is checked; when it is zero, the button gets back a fixed place and
		// full scale: the mating button at the origin and the info button at (273, 95).
		if (button.localScale.x == 0f)
		{
			button.localPosition = new Vector3(0f, 0f, 0f);
			button.localScale = new Vector3(1f, 1f, 1f);
		}
		button = panelPos.Find("Button(Info)");
		if (button.localScale.x == 0f)
		{
			button.localPosition = new Vector3(273f, 95f, 0f);
			button.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public override void setStatus(HorseBase horseInfo)
	{
		HorseBase.STATUS horseInfoStatus = horseInfo.Status;
		//パネルのポジションを探しにいく。
		Transform panelPos = this.transform.Find("Panel(Command)");
		
		GameObject gameObjCopulation = panelPos.Find("Button(Copulation)").gameObject;
		GameObject gameObjLabelCopulation = panelPos.Find ("Button(Copulation)/Label").gameObject;
		
		// The base call builds the name bar and stores horseInfo before the button is set up.
		base.setStatus(horseInfo);

		//種付可能かどうかの判定をする
		bool res = true;
		// Mating is shown as enabled only in calendar month 4.
		if ( SingletonMonoBehaviour<DataManager>.Instance.calender.month == 4 )
		{
			res = true;
		}
		else
		{
			res = false;
		}
		
		string commentCopulation = "種付け";
		// A breedingCount of 0 disables the button whatever the month and replaces the label with
		// a countdown. Example: date 50 gives 50 % 48 = 2, then (56 - 2) % 48 = 6, and 6 / 4 = 1
		// by integer division, so the label reads 1ヶ月.
		if(horseInfoStatus.breedingCount == 0)
		{
			res = false;
			
			int tempDate=SingletonMonoBehaviour<DataManager>.Instance.calender.date % 48;
			int restDate = (56 - tempDate)%48;
			commentCopulation = "仔馬誕生まで\n" + restDate / 4 + "ヶ月";

			//余白ドットを考慮してサイズ調整
			UtilityNGUI.SetTextSizeToUILabel(gameObjLabelCopulation, 35f);
		}
		else
		{
			//余白ドットを考慮してサイズ調整
			UtilityNGUI.SetTextSizeToUILabel(gameObjLabelCopulation, 45f);
		}
		
		if (res)
		{
			UtilityNGUI.SetUIButtonDefaultColor(gameObjCopulation);
		}
		else
		{
			UtilityNGUI.SetUIButtonDisableColor(gameObjCopulation);
		}

		// The label text is set last, after its size and the button colour.
		UtilityNGUI.SetTextToUILabel(gameObjLabelCopulation, commentCopulation);
	}
	
	public void pushButtonInfo()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);
			
			Debug.Log("pushButtonInfo");

			//->ブリーディング情報生成（情報画面）
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "情報";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			// The horse id is appended as the horse_id query parameter.
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "status/horseinformationbreeding" + "?horse_id=" + horseInfo.Status.Id;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;

			// The current scene is disabled before the web view scene is pushed over it.
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
		}
	}

	public void pushButtonCopulation()
	{
        //タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);
			
			//ブリーディングに飛ぶ前に、馬IDを一時的に格納
			SingletonMonoBehaviour<DataManager>.Instance.breedingInfo.selectedBroodMareId = horseInfo.Status.Id;
			
			string msg = null;
			//=================================================
			// 種付け済みの場合
			if(horseInfo.Status.breedingCount == 0)
			{
				// A horse with breedingCount 0 skips all the age and month checks: the server is
				// asked for the husband name, and recvHusbandName shows it.
				HttpConnectionFarmGetHusbandName script = new HttpConnectionFarmGetHusbandName();
				script.initSendData(horseInfo.Status.Id);
				HttpConnection.CallBack func = recvHusbandName;
				LayerConnection.ConnectionStart(script,func);
				return;
			}
			
			if(msg == null)
			{
				// Age comes from the stored age and the current calendar date; ages of 2 or below
				// and 12 or above each get their own warning.
				int nowAge = UtilityProject.getHorseAge( horseInfo.Status.Age, SingletonMonoBehaviour<DataManager>.Instance.calender.date );
				
				if(nowAge <= 2)
				{
					msg = horseInfo.Status.Name + "はまだ\n出産できる年齢に達していませんよ。\n種付は来年まで待ちましょう。";
				}
				else if(nowAge >= 12)
				{
					msg = horseInfo.Status.Name + "は年齢的にもう\n出産は難しいですね。余生をのんびり過ごしてもらいましょう。";
				}
				
			}
			
			// The month check runs only when no age warning was set, so at most one message is
			// shown.
			if( (msg == null) && 
                (SingletonMonoBehaviour<DataManager>.Instance.calender.month != 4) )
			{
				msg = "種付け出来るのは4月だけですよ。";
			}
			
			if(msg != null)	//警告メッセージが登録された時
			{
				string []msgAry = new string[1];
				msgAry[0] = msg;
				GameObject comment = Comment.start( panelAnchorUp, -150, msgAry, "common_message_face_2_0", true);
				comment.transform.localPosition = new Vector3( 0, 700, -150 );
			}
			else//交配可能な時は、馬IDを送りつつ交配画面へ
			{
                // breedLayoutRenewalFlag chooses between the breeding scene and the breed/index
                // web page, which gets the horse id as mhid.
                if(SingletonMonoBehaviour<DataManager>.Instance.breedLayoutRenewalFlag == true)
                {
                    SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneBreeding", true, true, true);
                }
                else
                {
                    SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "種付";
                    SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                    SingletonMonoBehaviour<DataManager>.Instance.webView.page = "breed/index" + "?mhid=" + horseInfo.Status.Id;
                    SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
                    SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                    
                    SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                    SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                }
			}
		}
	}

	private void recvHusbandName(HttpConnectionScriptBase script)
	{
		// The cast assumes the reply came from the husband-name request started in
		// pushButtonCopulation.
		HttpConnectionFarmGetHusbandName farmGetHusbandNameScript = (HttpConnectionFarmGetHusbandName)script;
		
		string msg;
		msg = "3月に" + farmGetHusbandNameScript.husbandName + "との仔馬が生まれますよ。楽しみですね。";
		
		string []msgAry = new string[1];
		msgAry[0] = msg;
		GameObject comment = Comment.start( panelAnchorUp, -150, msgAry, "common_message_face_2_0", true);
		comment.transform.localPosition = new Vector3( 0, 700, -150 );
	}
}
