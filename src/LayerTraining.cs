/*
 * Runs the training screen from menu choice to close. Awake puts the selection menu under the
 * upper anchor, also creates the training scene unless the TRAINING_FLAG_DIRECT preference is 1,
 * and requests the selection data; RecvTrainingSelect then fills the menu's point labels and
 * multipliers. startTrainingAction stores the first slot, picks the auto-close delay and raises
 * commentFlag, so Update shows the secretary comment 2 seconds later, or on the next frame in
 * direct mode. The back and close buttons, a touch release on the comment, and the auto-end timer
 * all only set destroyFlag, and Update tears the screen down once no layer is loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LayerTraining : MonoBehaviour
{
	// コメント表示時間
	private const float TRAINING_COMMENT_VIEW_TIME = 2.0f;
	// 画面を閉じる時間
	private const float TRAINING_WAIT_END_TIME = 5.0f;
	/// <summary>
	/// Close delay that getWaitTime returns for slot 4 and for any slot value its switch does not
	/// list.
	/// </summary>
	private const float TRAINING_GATE_WAIT_END_TIME = 1.0f;

	// アップキャンバス
	private GameObject anchorUpObj;
	// ダウンキャンバス
	private GameObject anchorDownObj;
	/// <summary>
	/// Becomes null once destroySelectUi has run, so later code must check it before use.
	/// </summary>
	private GameObject selectionScreen;
	/// <summary>
	/// Created only when TRAINING_FLAG_DIRECT is 0, so it stays null in direct mode.
	/// </summary>
	private GameObject trainingScene;
	private Comment comment;
	public HorseBase.STATUS horseStatus;
	/// <summary>
	/// First-slot choice from startTrainingAction; printComment picks its status text from it and
	/// getWaitTime derives waitTime from it.
	/// </summary>
	private int slot1;
	private float commentTime = 0.0f;
	/// <summary>
	/// Set by startTrainingAction and cleared by Update once the comment has been printed, so
	/// printComment runs once per training.
	/// </summary>
	private bool commentFlag = false;
	/// <summary>
	/// A value of 1 makes printComment open with a line naming the partner's owner and horse.
	/// </summary>
	private int friendFlag = 0;
	private string ownerName = string.Empty;
	private string horseName = string.Empty; 
	/// <summary>
	/// Deferred close request; Update acts on it only when no layer is loading.
	/// </summary>
	private bool destroyFlag = false;

	/// <summary>
	/// Stays false until the status pane reports finishParamUp, then the elapsed-time countdown
	/// runs.
	/// </summary>
	private bool autoEndFlag = false;
	private float elapseTime = 0.0f;
	private float waitTime = TRAINING_WAIT_END_TIME;

	// 初期化
	private void Awake()
	{
		// 解像度対応
		this.anchorUpObj = base.transform.Find("Anchor(Up)").gameObject;
		this.anchorDownObj = base.transform.Find("Anchor(Down)").gameObject;
		// Registered here and unregistered in OnDestroy, so the two calls must stay paired.
		ResolutionSupport.entryAnchorUp(anchorUpObj);
		ResolutionSupport.entryAnchorBottom(anchorDownObj, false);

		// 調教メニュー生成
		this.selectionScreen = (GameObject)Instantiate(Resources.Load("prefabs/training/trainingSelectUI"));
		// Parenting to the upper anchor makes the menu follow the anchor's resolution handling.
		this.selectionScreen.transform.parent = this.anchorUpObj.transform;
		this.selectionScreen.transform.localPosition = new Vector3(0.0f, 75.0f, 0.0f);
		this.selectionScreen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		this.selectionScreen.name = "trainingSelect";
		TrainingSelect ctr = this.selectionScreen.GetComponent<TrainingSelect>();
		// キャンバス参照を渡しておく
		ctr.setAnchorUp(this.anchorUpObj);

        // 戻るボタン遷移に関しての処置
		if (PreviewLabs.PlayerPrefs.GetInt("TRAINING_FLAG_DIRECT", 0) == 0)
		{
			// 調教演出生成
			this.trainingScene = (GameObject)Instantiate(Resources.Load("prefabs/training/trainingScene"));
			this.trainingScene.name = "trainingScene";
		}

		HttpConnectionScriptTrainingSelect script = new HttpConnectionScriptTrainingSelect();
		script.initSendData(SingletonMonoBehaviour<DataManager>.Instance.training.selectedHorseId);
		HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.RecvTrainingSelect);
		// RecvTrainingSelect handles the response, which may arrive after startTrainingAction has
		// already destroyed the menu.
		LayerConnection.ConnectionStart(script, callBack);
	}

	// 開始
	private void Start()
	{
		// 秘書コメント出力
		if (SingletonMonoBehaviour<DataManager>.Instance.training.secretaryComment != null)
		{
			string[] s = SingletonMonoBehaviour<DataManager>.Instance.training.secretaryComment;
			GameObject comment = Comment.start(this.anchorUpObj, -100.0f, s, "common_message_face_1_0");
			comment.transform.localPosition = new Vector3(0.0f, 625.0f, -500.0f);
			// Cleared at once so the secretary comment appears only once per set message.
			SingletonMonoBehaviour<DataManager>.Instance.training.secretaryComment = null;

			// WEB（調教既読）
			HttpConnectionFarmSecretaryTraining script = new HttpConnectionFarmSecretaryTraining();
			script.initSendData();
			HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.recvSecretaryTraining);
			LayerConnection.ConnectionStart(script, callBack);
		}
	}

	// 更新
	private void Update()
	{
		// Auto-end runs before the comment logic, so a close request and the comment can happen in
		// the same frame.
		this.checkAutoEndTraining();

		// コメント表示制御
		if (this.commentFlag)
		{
			this.commentTime += Time.deltaTime;
			// At 60 frames per second deltaTime is about 0.0167, so commentTime passes 2.0 after
			// about 120 frames; in direct mode the preference check fires on the first frame.
			if(this.commentTime > TRAINING_COMMENT_VIEW_TIME || PreviewLabs.PlayerPrefs.GetInt("TRAINING_FLAG_DIRECT", 0)==1)
			{
				this.commentFlag = false;
				printComment();
			}
		}

		// タッチされたら別のシーンに戻り調教ストーリー画面を破棄する
		if (this.comment != null && !this.comment.isTouchState())
		{
			// The comment is non-null only after printComment, so touches before then cannot close
			// the screen.
			if (ResolutionSupport.checkTouchRelease())
			{
				destroyTrainingScene();
			}
		}

		// 調教シーン破棄
		if (this.destroyFlag)
		{
			// While a layer is loading, destroyFlag stays set and the check repeats each frame.
			if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
			{
				// Cleared first so the teardown below runs once per request.
				this.destroyFlag = false;

				// SE 調教画面閉じる
				SoundManager.playSe(SoundManager.SE.CLOSE);

				// メニュー破棄
				destroySelectUi();

				// 演出破棄
				if (this.trainingScene != null)
				{
					Destroy(this.trainingScene);
					this.trainingScene = null;
				}

                SoundManager.stopBgm(0.1f);
                SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);
            }
        }
	}

	// 破棄
	private void OnDestroy()
	{
		// Skipped while the application quits, when ResolutionSupport may already be gone.
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp(this.anchorUpObj);
			ResolutionSupport.clearAnchorBottom(this.anchorDownObj);
		}
	}

	/// <summary>
	/// 秘書の調教既読 受信
	/// </summary>
	/// <param name="script"></param>
	private void recvSecretaryTraining(HttpConnectionScriptBase script)
	{
	}

	/// <summary>
	/// 調教選択画面RECV
	/// </summary>
	private void RecvTrainingSelect(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptTrainingSelect castScript = script as HttpConnectionScriptTrainingSelect;

		// The menu may already be destroyed by startTrainingAction when the response arrives; then
		// the data is dropped.
		if ( this.selectionScreen != null )
		{
			TrainingSelect trainingSelect;
			trainingSelect = this.selectionScreen.GetComponent<TrainingSelect>();

			if (trainingSelect)
			{
				trainingSelect.ChangeActionPointsLabel(castScript.ActionPoints);
				trainingSelect.ChangeUsePointsLabel(castScript.UsePoints);

				// The multipliers are applied only if the menu already has its selection data.
				if(trainingSelect.SelectData != null)
				{
					trainingSelect.SelectData.ApplyParamMultiple(castScript.ParamMultipleJson);
				}
			}
		}
	}

	/// <summary>
	/// ボタン通知（初期化前）
    /// 調教前の時点で使われている戻るボタンへの通知処理。
	/// </summary>
	/// <param name="buttonObj">ボタンオブジェクト</param>
	private void pushButtonBack(GameObject buttonObj)
	{
		// Only flags the close; the teardown waits for Update.
		this.destroyTrainingScene();
	}

	/// <summary>
	/// ボタン通知
	/// </summary>
	/// <param name="buttonObj">ボタンオブジェクト</param>
	private void pushButtonClose(GameObject buttonObj)
	{
		this.destroyTrainingScene();
	}

	/// <summary>
	/// 調教シーン破棄
	/// </summary>
	public void destroyTrainingScene()
	{
		// 破棄指示
		this.destroyFlag = true;
	}

	/// <summary>
	/// 調教開始
	/// </summary>
	/// <param name="slot1">練習</param>
	/// <param name="slot2">スペシャル調教</param>
	/// <param name="slot3">豪華トレーニング</param>
	public void startTrainingAction(int slot1, int slot2, int slot3)
	{
		this.slot1 = slot1;
		// Example: slot1 4 sets waitTime to 1.0 second, slots 0 to 3 and 5 set it to 5.0 seconds.
		this.waitTime = this.getWaitTime(slot1);
		// コメント表示開始
		this.commentFlag = true;
		// 選択画面破棄
		if (PreviewLabs.PlayerPrefs.GetInt("TRAINING_FLAG_DIRECT", 0) == 0)
		{
			this.destroySelectUi();
		}
	}

	/// <summary>
	/// 併せ相手名をセットする
	/// </summary>
	public void setOpponentName(int friendFlag, string ownerName, string horseName)
	{
		this.friendFlag = friendFlag;
		this.ownerName = ownerName;
		this.horseName = horseName; 
	}
	/// <summary>
	/// 馬のステータスをセットする
	/// </summary>
	public void setMyHorseId(HorseBase.STATUS status)
	{
		this.horseStatus = status;
		// Needs the menu to still exist, so this must be called before startTrainingAction
		// destroys it.
		var selectionScreen = this.selectionScreen.GetComponent<TrainingSelect>();
		selectionScreen.myHorseId = this.horseStatus.Id;
		selectionScreen.horseStatus = this.horseStatus;
	}

	/// <summary>
	/// コメント出力
	/// </summary>
	private void printComment()
	{
		// 併せ
		string commentString = string.Empty;
		// 各メニュー
		string commentString2= string.Empty;

		// 併せ情報
		if (this.friendFlag == 1)
		{
			commentString += this.ownerName + "の" + this.horseName + "が併せ馬に駆けつけてくれましたよ！調教効果が大幅アップします。"; 
		}

		// 疲労値
		if (this.horseStatus.Tired > 95.0f)
		{
			commentString2 = "少し疲れが溜まってきているようですね。無理はさせられませんよ。"; 
		}
		else if ((this.horseStatus.Weight - this.horseStatus.WeightBest) >= 20)
		{
			commentString2 = "まだまだ体が重いですね。とてもレースで走れる状態ではありません。"; 
		}
		else if ((this.horseStatus.Weight - this.horseStatus.WeightBest) >= 10)
		{
			commentString2 = "まだ少し太め残りです。もうひと叩き必要です"; 
		}
		else if ((this.horseStatus.Weight - this.horseStatus.WeightBest) < -8)
		{
			commentString2 = "馬体が寂しいですね。これではスタミナが持ちませんよ。エサを変えてみましょうか。"; 
		}

		// The slot text is used only when no condition message was set.
		if (commentString2.CompareTo(string.Empty) == 0)
		{
			switch( this.slot1 ) // 1枠目
			{
			case 0: // 基礎調教
			case 1: // 坂路暴走
			case 2: // 追い切り
			case 3: // 併せ馬
				// Mentality 10 and 0 have fixed texts; values 1 to 9 use rising-form wording when
				// MentalityForce is 1 and falling-form wording otherwise. Values outside 0 to 10
				// leave the text empty.
				if (this.horseStatus.Mentality == 10)
				{
					commentString2 += "究極の仕上がりを見せています。これで負けたらしかたありませんね。";
				}
				else if (this.horseStatus.Mentality == 0)
				{
					commentString2 += "調子は最悪です…。ま、後は上がるだけですよ。";
				}
				else if (this.horseStatus.MentalityForce == 1)
				{
					switch( this.horseStatus.Mentality )
					{
					case 9:
						commentString2 += "絶好調です。期待できますよ。";
						break;
					case 7:
					case 8:
						commentString2 += "いい動きです。調子はかなり良さそうですね。";
						break;
					case 5:
					case 6:
						commentString2 += "まずまずの仕上がりといったところです。";
						break;
					case 3:
					case 4:
						commentString2 += "ようやく調子が上がってきましたが、まだまだです。";
						break;
					case 1:
					case 2:
						commentString2 += "最低の状態は脱したようですね。";
						break;
					}
				}
				else
				{
					switch( this.horseStatus.Mentality )
					{
					case 9:
						commentString2 += "絶好調を維持しています。まだまだ期待できますよ。";
						break;
					case 7:
					case 8:
						commentString2 += "調子は下り坂ですが、まだまだ動きはいいですよ。";
						break;
					case 5:
					case 6:
						commentString2 += "あまり調子はよくないですね。";
						break;
					case 3:
					case 4:
						commentString2 += "うーん、かなり調子を落としていますね。";
						break;
					case 1:
					case 2:
						commentString2 += "いつものキレが全くありませんね。";
						break;
					}
				}
				break;
			case 4: // ゲート練習
				// Slots 4 and 5 ignore Mentality; any other slot value leaves the text empty.
				commentString2 = "スタートの感覚を体に覚え込ませています。";
				break;
			case 5: // プール調教
				commentString2 = "プール調教でしっかり負荷をかけています。";
				break;
			}
		}

		// ピーク
		if (this.horseStatus.peakOverFlg == 1)
		{
			commentString = string.Empty;
			commentString2 = "動きに全盛期のキレがありませんね。成長のピークは過ぎたのかもしれません。"; 
		}

		// コメント生成
		bool cursorFlag = false;
		List<string> commentList = new List<string>();
		if (commentString.CompareTo(string.Empty) == 0)
		{
			commentList.Add(commentString2);
		}
		else
		{
			commentList.Add(commentString);
			commentList.Add(commentString2);
			// Two lines mean the reader must advance the comment, so the cursor and touch stay
			// enabled.
			cursorFlag = true;
		}

		GameObject comment = Comment.start(this.anchorUpObj, -200.0f, commentList.ToArray(), "common_message_face_1_0");
		// The comment sits higher when the training scene is present.
		if (PreviewLabs.PlayerPrefs.GetInt("TRAINING_FLAG_DIRECT", 0) == 0)
		{
			comment.transform.localPosition = new Vector3(0.0f, 780.0f, -200.0f);
		}
		else
		{
			comment.transform.localPosition = new Vector3(0.0f, 616.0f, -200.0f);
		}
		this.comment = comment.GetComponent<Comment>();
		this.comment.clearBackGround();
		this.comment.setWaitMode( Comment.WAIT_MODE.WINDOW ); 

		// A single line needs no advancing, so the touch and cursor are cleared.
		if (!cursorFlag)
		{
			this.comment.clearTouch();
			this.comment.clearCursor();
		}
	}

	/// <summary>
	/// 選択画面破棄
	/// </summary>
	private void destroySelectUi()
	{
		if (this.selectionScreen != null)
		{
			// The null check makes the teardown below run only once, even though both
			// startTrainingAction and the close path call it.
			Destroy(this.selectionScreen);
			this.selectionScreen = null;
			this.selectionScreen = null;
			// The title bar and background are found by name in the scene, not held as fields.
			Destroy(GameObject.Find("TitleBar"));
			Destroy(GameObject.Find("Sprite (background)"));
			ResolutionSupport.Instance().changeTabletSupport(true, false);
		}
	}

	/// <summary>
	/// 調教メニュー取得
	/// </summary>
	public GameObject getSelectionScreen()
	{
		return this.selectionScreen;
	}

	/// <summary>
	/// 経過時間を加算する
	/// </summary>
	private void checkAutoEndTraining()
	{
		// Two phases: watch the status pane until it reports finishParamUp, then count elapsed
		// time up to waitTime.
		if ( this.autoEndFlag )
		{
			this.elapseTime += Time.deltaTime;

			// Example: with waitTime 5.0 the close is requested just over 5 seconds after
			// finishParamUp; the timer then restarts because autoEndFlag stays true.
			if( this.elapseTime > this.waitTime )
			{
				this.elapseTime = 0.0f;
				this.destroyTrainingScene();
			}
		}
		else
		{
			// Looked up by name every frame until the pane reports that it has finished.
			var statusWindow = GameObject.Find ("statusWindow");
			if( statusWindow )
			{
				var trainingPaneStatus = statusWindow.GetComponent<TrainingPaneStatus>();
				if( trainingPaneStatus )
				{
					if( trainingPaneStatus.finishParamUp )
					{
						this.autoEndFlag = true;
						this.elapseTime = 0.0f;
					}
				}
			}
		}
	}

	/// <summary>
	/// スロットによって待ち時間を取得
	/// </summary>
	/// <returns>The wait time.</returns>
	/// <param name="slot">Slot.</param>
	private float getWaitTime(int slot)
	{
		// The default covers slot values not listed below; for example, slot 6 gets 1.0 second.
		float time = TRAINING_GATE_WAIT_END_TIME;
		switch(slot)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 5:
			time = TRAINING_WAIT_END_TIME;
			break;
		case 4:
			time = TRAINING_GATE_WAIT_END_TIME;
			break;
		}
		return time;
	}
}
