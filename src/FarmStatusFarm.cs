/*
 * Status panel for young farm horses. It labels and colours the stable-entry button by comparing
 * the horse's age with its stable date, opens the growth info web page, and runs the stable-entry
 * flow. A tap either shows a growth comment, asks for confirmation, or refuses entry at age 10 and
 * up. A confirmed entry goes to the server: on success the farm layer advances a week and
 * refreshes the horse, and on failure a comment appears, followed by an extension dialog when the
 * server allows extension. enterStableFlag and extensionFlag carry state between these callbacks,
 * and the inherited commentObj holds the failure comment until a callback destroys it.
 */
using UnityEngine;
using System.Collections;

public class FarmStatusFarm : FarmStatusBase
{
	/// <summary>
	/// Set true only when the confirmation dialog is opened and reset on every press;
	/// stableCallBackFunc needs it together with YES.
	/// </summary>
	private bool enterStableFlag = false;
	/// <summary>
	/// Taken from the server reply in recvFinishCallBack and read again in callBackHorseCountMax.
	/// </summary>
	private bool extensionFlag = false;
	
	
	void Start()
	{
		initBase();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();

		//スケールが0になったボタンを元に戻す
		Transform panelPos = transform.Find("Panel(Command)");
		// Same per-frame restore as the breeding panel, here for the stable and info buttons.
		Transform button = panelPos.Find("Button(Stable)");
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
		base.setStatus(horseInfo);
		
		// Runs after the base call so the name bar exists; setButtonStable can also be called on
		// its own.
		setButtonStable(horseInfo);
	}
	
	public void setButtonStable(HorseBase horseInfo)
	{
		Transform panelPos = transform.Find("Panel(Command)");
		
		GameObject gameObjStable = panelPos.Find("Button(Stable)").gameObject;
		GameObject gameObjLabelStable = panelPos.Find ("Button(Stable)/Label").gameObject;
		
		string commentStable = string.Empty;
		
		// The horse is too young while its age is below the age derived from stableDate. Example:
		// a gap of 9 gives 9 / 4 = 2 by integer division, so the label reads 2ヶ月.
		if(horseInfo.Status.Age < UtilityFunction.getDateToAge(horseInfo.Status.stableDate))
		{
			int restAge = UtilityFunction.getDateToAge(horseInfo.Status.stableDate) - horseInfo.Status.Age;
			
			commentStable = "入厩可能まで\n" + restAge / 4 + "ヶ月";
			
			//余白ドットを考慮してサイズ調整
			UtilityNGUI.SetTextSizeToUILabel(gameObjLabelStable, 35f);
			
			UtilityNGUI.SetUIButtonDisableColor(gameObjStable);
		}
		else
		{
			commentStable = "入厩";
			
			//余白ドットを考慮してサイズ調整
			UtilityNGUI.SetTextSizeToUILabel(gameObjLabelStable, 45f);
			
			UtilityNGUI.SetUIButtonDefaultColor(gameObjStable);
		}
		
		UtilityNGUI.SetTextToUILabel(gameObjLabelStable, commentStable);
	}
	
	public void pushButtonInfo()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);
			
	        //->成長過程情報生成（情報画面）
	        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "情報";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "status/horseinformationchild" + "?horse_id=" + horseInfo.Status.Id;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
			
	        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
		}
	}
	
	public void pushButtonStable()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			SoundManager.playSe(SoundManager.SE.OK);
			
			enterStableFlag = false;
			
			bool available = true;
			// An age of 10 or more, taken from the calendar date, refuses entry with a dialog
			// before the stable-date check runs.
			if(UtilityProject.getHorseAge(horseInfo.Status.Age, SingletonMonoBehaviour<DataManager>.Instance.calender.date) >= 10)
			{
				available = false;
			}
			
			if(available)//入厩できます
			{
				if(horseInfo.Status.Age < UtilityFunction.getDateToAge(horseInfo.Status.stableDate))
				{
                    //現在表示してる馬が初期かどうかを判定する。
                    string tClassification = string.Empty;
                    string commentText = string.Empty;

                    // Here the age is taken with date 0, unlike the check above; any age other
                    // than the three cases leaves commentText empty.
                    int horseAge = UtilityProject.getHorseAge(horseInfo.Status.Age, 0);
                    switch(horseAge)
                    {
                        case (int)UtilityProject.HORSE_AGE.NEW_BORN:
                            // Only the newborn case fills tClassification, through the out
                            // parameter; in every other case it stays empty.
                            commentText = UtilityProject.getComment(horseInfo.Status.rankCapacity, out tClassification);
                            break;
                        case (int)UtilityProject.HORSE_AGE.ONE:
                            commentText = "競走馬としての基礎訓練を行なっています。順調に成長していますよ。";
                            break;
                        case (int)UtilityProject.HORSE_AGE.TWO:
                            commentText = "入厩に向けての準備を進めています。ここまで順調にきています";
                            break;
                    }

                    string[] comment = {commentText};
	                // This local hides the inherited commentObj field, so it is not the object
	                // that the callbacks below destroy.
	                GameObject commentObj = Comment.start( panelAnchorUp, -300, comment, "common_message_face_2_0", true);
					commentObj.transform.localPosition = new Vector3( 0.0f, 707.0f, -300f );

					// A non-empty classification adds a window drawn from the born texture atlas.
					if(tClassification.CompareTo(string.Empty) != 0)
					{
						Comment classificationComment = commentObj.GetComponent<Comment>();
						classificationComment.setWindow(tClassification, "textures/born/BornAtlasPrefab");
					}
				}
				else
				{
					// The flag is set just before the dialog opens, so stableCallBackFunc sends
					// the request only after this path.
					enterStableFlag = true;
					//入厩確認ダイアログ生成
					Dialog.start(panelAnchorCenter, -300, Dialog.STYLE.OK_NG, "入厩させますか？",
					                                    "stableCallBackFunc",
					                                    this.gameObject);
				}
			}
			else//入厩出来ません
			{
				Dialog.start(panelAnchorCenter, -100, Dialog.STYLE.OK , "もう出られるレースがありません…。\n引退させるしかありませんね。",null,null);
			}
		}
	}
	
	private void stableCallBackFunc(Dialog.BUTTON ret)
	{
		if(ret == Dialog.BUTTON.YES && enterStableFlag)
        {
			//入厩処理
			int horseId = horseInfo.Status.Id;
			// The id is read at confirmation time, from the horse shown at that moment.
			HttpConnectionFarmEnterStable script = new HttpConnectionFarmEnterStable();
			{
				script.initSendData(horseId);
				HttpConnection.CallBack func = recvFinishCallBack;
				LayerConnection.ConnectionStart(script,func);
			}
		}
    }
	
	private void recvFinishCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionFarmEnterStable enter_stable_script = (HttpConnectionFarmEnterStable)script;
		
		extensionFlag = false;
		// Only the exact string "1" turns extension on; any other value, including null, leaves it
		// false.
		if(enter_stable_script.extensionFlag == "1")
		{
			extensionFlag = true;
		}
		
		
		// Any retCode other than 1 is treated as failure.
		if(enter_stable_script.retCode == 1)//retCodeが１=ＯＫ
		{
			//入厩処理は成功。
			
			GameObject layerFarmStableStatus = GameObject.Find("layerFarmStableStatus(Clone)");
			// The farm layer is found again by name instead of through farmObj; sendNextWeek(0)
			// runs before the horse refresh event is pushed.
			LayerFarmStableStatus layerFarmStableStatusScript = layerFarmStableStatus.GetComponent<LayerFarmStableStatus>();
			
			layerFarmStableStatusScript.sendNextWeek(0);
			
			layerFarmStableStatusScript.eventManager.pushGoHorseRefresh(horseInfo.Status.Id);
		}
		else
		{
			System.Collections.ArrayList dialogList = new System.Collections.ArrayList();
			// When extension is possible one line is shown; otherwise two lines are shown, the
			// second one empty.
			if(extensionFlag)
			{
				dialogList.Add("厩舎に空きがありませんね。");
			}
			else
			{
				dialogList.Add("これ以上厩舎に入りません。");
				dialogList.Add(string.Empty);
			}
			
			string[] commentData = (string[])dialogList.ToArray( typeof(string) );
			// Kept in the inherited field so that callBackHorseCountMax or callBackExtensionDialog
			// can destroy it later.
			commentObj = Comment.start( panelAnchorUp, -10, commentData, "common_message_face_2_0", true);
			
			if(commentObj != null)
			{
				commentObj.transform.localPosition = new Vector3( 0.0f, 707.0f, -300f );
				
				Comment commentScript = commentObj.GetComponent<Comment>();
				// Window wait mode, a cleared background, and callBackHorseCountMax on this object
				// registered as the callback.
				commentScript.setWaitMode(Comment.WAIT_MODE.WINDOW);
				commentScript.clearBackGround();
				commentScript.setCallBack(gameObject, "callBackHorseCountMax");
			}
		}
	}
	
	private void callBackHorseCountMax()
	{
		// Without extension the comment is destroyed here; with extension, destruction waits for
		// the answer in callBackExtensionDialog.
		if(extensionFlag)
		{
			Dialog.start(panelAnchorCenter, -150, Dialog.STYLE.OK_NG, "厩舎を拡張しますか？",
                                    "callBackExtensionDialog",
                                    this.gameObject);
		}
		else
		{
			Destroy(commentObj);
			commentObj = null;
		}
	}
	
	private void callBackExtensionDialog(Dialog.BUTTON ret)
	{
		// The comment is destroyed on either answer, before the web view opens for YES.
		Destroy(commentObj);
		commentObj = null;
		
		if(ret == Dialog.BUTTON.YES)
		{
			//施設拡張リンクにジャンプ
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "施設拡張";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "extension/stable";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
			
			SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
		}
	}
}
