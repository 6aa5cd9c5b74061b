/*
 * Builds and runs the confirmation popup for using an item on a horse; when none is held, the item
 * is priced in G or medals. The static start either returns a popup already under the parent or
 * instantiates the prefab. It fills the labels, comment, effect text and arrow from the item
 * Hashtable and starts an asynchronous atlas load. OK and NG stay inert until loadTextureCallBack
 * sets itemImageDisplayed. OK sends a use request whose reply reaches recvItemUse, which opens an
 * error or result Dialog. Those dialogs' callbacks, like NG, report to the target by SendMessage
 * and close through a shrink tween that ends in Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------------
/// <summary>
///     アイテム使用画面.
/// </summary>
//------------------------------------------------------------------------------
public class DialogItemUse : MonoBehaviour
{
	/// <summary>
	///     ダイアログボタン
	/// </summary>
	public enum BUTTON
	{
		OK = 0,
		NG,
	};

    //--------------------------------.
    // アンカー.
    GameObject panelAnchorUp;

    //--------------------------------.
    GameObject target;				// コールバックされるオブジェクト.
    /// <summary>
    /// Created in start and reused by recvItemUse to replace the question with the result message.
    /// </summary>
    GameObject commentObj;          // コメント.
    
    string funcName;            	// コールするメソッドの名前.
    /// <summary>
    /// Sent with no argument after a successful use. Whether it is set also decides if the expiry
    /// path sends forceEndRecoverDialog.
    /// </summary>
    string itemUseFuncName;         // アイテムを使用したあとにコールするメソッドの名前.
    
    /// <summary>
    /// 0 after Awake. It becomes 1 if a tween finishes while it is 0 and the panel is scaled back
    /// to full size. close sets it to 2, and tweenScaleFinish destroys the popup only at 2.
    /// </summary>
    int scaleFlag;
    /// <summary>
    /// Counts frames down to 0 in Update. It starts at 5 and is reset to 60 by each accepted button
    /// press.
    /// </summary>
    int touchIgnoreTime;			// タッチを無視するための計測用時間.
    /// <summary>
    /// Checked alongside touchIgnoreTime. Set while an item-use request or its success report is in progress.
    /// </summary>
    bool sendFlag;

    //--------------------------------.
    Hashtable itemInfo;				// アイテム情報.
    /// <summary>
    /// horseId goes into the server request. weightLimit and horseStatus are read only by
    /// getEffectString.
    /// </summary>
    int horseId;
    int weightLimit;
    HorseBase.STATUS horseStatus;

    //--------------------------------.
    // アイテム画像用アトラス.
    GameObject itemAtlasObj;

    /// <summary>
    /// Set to false at the end of start and to true once the atlas callback has placed the icon.
    /// Both button handlers return early while it is false.
    /// </summary>
    bool itemImageDisplayed;
	
	//--------------------------------------------------------------------------
	/// <summary>
    ///     起動処理.
    /// </summary>
    /// <param name="obj">	ダイアログを開く対象オブジェクト.</param>
	/// <param name="z">		ダイアログのZ座標.</param>
	/// <param name="itemInfo">	アイテム情報.</param>
	/// <param name="horseId">	馬ID.</param>
	/// <param name="weightLimit">体重の上限幅.</param>
	/// <param name="status">		馬のステータス.</param>
    /// <param name="func">	ボタンを押した際にコールバックされる対象メソッドの名前.</param>
	//--------------------------------------------------------------------------
	public static GameObject start(	GameObject obj, float z, Hashtable itemInfo,
									int horseId, int weightLimit, HorseBase.STATUS status,
									string func = "", GameObject target = null, string itemUseFunc = "")
    {
		// すでに存在しているダイアログを返す.
        Transform t = obj.transform.Find("CommonDialogItemUse(Clone)");
        // One popup per parent. A repeat call returns the existing popup unchanged and ignores the
        // new item and callback names.
        if (t != null) {
            return t.gameObject;
        }
        // Callbacks go to target when it is given, otherwise to the parent obj.
        GameObject obj_target = obj;
        if(target != null) {
            obj_target = target;
        }
        GameObject obj_dlg_itemuse = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonDialogItemUse"));
        obj_dlg_itemuse.transform.parent = obj.transform;
        obj_dlg_itemuse.transform.localScale = new Vector3(1f, 1f, 1f);
        obj_dlg_itemuse.transform.localPosition = new Vector3(0, 0, z);
        DialogItemUse dlg_itemuse = obj_dlg_itemuse.GetComponent<DialogItemUse>();
		dlg_itemuse.target = obj_target;
		dlg_itemuse.funcName = func;
        dlg_itemuse.itemUseFuncName = itemUseFunc;
		dlg_itemuse.itemInfo = itemInfo;
		dlg_itemuse.horseId = horseId;
		dlg_itemuse.weightLimit = weightLimit;
		dlg_itemuse.horseStatus = status;

        GameObject obj_panel = obj_dlg_itemuse.transform.Find("Panel").gameObject;

        // ラベルを設定.
        GameObject obj_label = obj_panel.transform.Find("Label(Info)").gameObject;
        UILabel label_info = obj_label.GetComponent<UILabel>();
        obj_label = obj_panel.transform.Find("Label(Shell)").gameObject;
        UILabel label_shell = obj_label.GetComponent<UILabel>();
        obj_label = obj_panel.transform.Find("Label(ShellUnit)").gameObject;
        UILabel label_shell_unit = obj_label.GetComponent<UILabel>();

        // itemInfo values are read as strings. Quantity, money and medal are compared with "0" as
        // text, so for example "00" counts as non-zero.
        label_info.text = (string)itemInfo["description"];
        string quantity = (string)itemInfo["quantity"];
        string strMessage = string.Empty;
        string commentFace = "common_message_face_1_0";
		// type is compared as text with the enum's number, so the entry must be in plain decimal
		// form.
		if ((string)itemInfo["type"] == (string.Empty+(int)Def.ITEM_TYPE.ACTION)) {
			strMessage += "行動ポイントが足りません\n";
			commentFace = "common_message_face_0_0";
		}
        // With none held, the price decides the wording and the cost labels. If both prices are
        // "0", it asks to give or use directly. Otherwise the medal price is used whenever it is
        // not "0". For example, money "300" with medal "0" shows 300 in G, while medal "5" shows 5
        // medals and swaps the icon.
        if (quantity.CompareTo("0") == 0) {
            string money = (string)itemInfo["money"];
            string medal = (string)itemInfo["medal"];
            if (money.CompareTo("0") == 0 && medal.CompareTo("0") == 0) {
                // A horse status switches the question from use to give.
                if(status != null) {
                    strMessage += (string)itemInfo["name"] + "を与えますか？";
                }
                else {
                    strMessage += (string)itemInfo["name"] + "を使用しますか？";
                }
            }
            else if (medal.CompareTo("0") == 0) {
                label_shell.text = UtilityProject.getShellString(int.Parse(money));
                label_shell_unit.text = "G";
                strMessage += (string)itemInfo["name"] + "を購入して使用しますか？";
            }
            else {
                label_shell.text = medal;
                label_shell_unit.text = "枚";
                strMessage += (string)itemInfo["name"] + "を購入して使用しますか？";

                GameObject obj_spr_shell = obj_dlg_itemuse.transform.Find("Panel/Sprite (IconShell)").gameObject;
                NGUISupport.changeSpriteImage(obj_spr_shell, "CommonIconMedal");
            }
			// Free items hide the price icon and labels, even though the price text was already
			// set above.
			if ((string)itemInfo["is_free_item"] == "1") {
				obj_dlg_itemuse.transform.Find("Panel/Sprite (IconShell)").gameObject.SetActivateSafety(false);
				label_shell.gameObject.SetActivateSafety(false);
				label_shell_unit.gameObject.SetActivateSafety(false);
			}
        }
        else {
            // With stock held, the count replaces the price and the price icon is removed.
            label_shell.text = quantity;
            label_shell_unit.text = "所持数\u3000\u3000\u3000個";
            strMessage += (string)itemInfo["name"] + "を使用しますか？";

            GameObject obj_spr_shell = obj_dlg_itemuse.transform.Find("Panel/Sprite (IconShell)").gameObject;
            Destroy(obj_spr_shell);
        }
        string[] strList = new string[] {strMessage};

        // コメント.
        dlg_itemuse.commentObj = Comment.start(dlg_itemuse.panelAnchorUp, -150f, strList, commentFace);
        dlg_itemuse.commentObj.transform.localPosition = new Vector3(0, 707, -150);

        //ウィンドウ型のコメントに変更
        Comment comment = dlg_itemuse.commentObj.GetComponent<Comment>();
        // Turned into a static window with no background, touch handling or cursor.
        comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
        comment.clearBackGround();
        comment.clearTouch();
        comment.clearCursor();

        // 説明
        GameObject obj_Label = obj_panel.transform.Find("Label(Effect)").gameObject;
        UILabel label_effect = obj_Label.GetComponent<UILabel>();

        // getEffectString reads itemInfo, horseStatus and weightLimit, all assigned above, so this
        // call must stay after those assignments.
        label_effect.text = dlg_itemuse.getEffectString();
        // 読み込んだ文字のサイズを計算する
        float labelWidth = NGUISupport.getLabelWidth(obj_Label);

        // 矢印
        Transform arrowTransform  = obj_panel.transform.Find("Sprite (Arrow)");
        TrainingArrowEffect arrowEffect   = arrowTransform.GetComponent<TrainingArrowEffect>();
        // The arrow sits 20 units right of half the effect text width. For example, a label 200
        // wide puts it at x 120.
        arrowEffect.originalPosition = new Vector3(labelWidth/2 + 20f,
                                                   arrowTransform.localPosition.y,
                                                   arrowTransform.localPosition.z);
        // arrowType 0 removes the arrow. Weight items map value 6 or more to 3, 4–5 to 2, 2–3 to 1
        // and below 2 to 0, so value 5 gives 2. Tire items give 3 at 99 or more, otherwise 2, and
        // use another arrow sprite. Other types keep 0.
        int arrowType = 0;
        int getValue;
        getValue = int.Parse((string)itemInfo["value"]);
		if ((string)itemInfo["type"] == (string.Empty+(int)Def.ITEM_TYPE.WEIGHT)) {
            if(6 <= getValue) {
                arrowType = 3;
            }
            else if (4 <= getValue) {
                arrowType = 2;
            }
            else if (2 <= getValue) {
                arrowType = 1;
            }
            else {
                arrowType = 0;
            }
		}
		else if ((string)itemInfo["type"] == (string.Empty+(int)Def.ITEM_TYPE.TIRE)) {
            if(99 <= getValue) {
                arrowType = 3;
            }
            else {
                arrowType = 2;
            }
            NGUISupport.changeSpriteImage(arrowTransform.gameObject, "TrainingSelectArrow6");
        }
        if(arrowType != 0) {
            arrowEffect.arrowType = arrowType;
        }
        else {
            Destroy(arrowTransform.gameObject);
        }

        // ロード通知イベント情報作成
        AssetBundleManager.LoadedCallback loadCallback =
            new AssetBundleManager.LoadedCallback(obj_dlg_itemuse, "loadTextureCallBack");
        // アトラスを非同期読み込み
        SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("commonItemAtlas", loadCallback);
        SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

        dlg_itemuse.itemImageDisplayed = false;

        return obj_dlg_itemuse;
    }

	//--------------------------------------------------------------------------
	/// <summary>
    ///     起動直後処理.
	///     割込みできないのでよいインスペント等はStart時に行う.
    /// </summary>
	//--------------------------------------------------------------------------
	void Awake()
	{
		scaleFlag = 0;

        // Found in Awake so that start, which runs right after Instantiate and before Start, can
        // place the comment under it.
        panelAnchorUp = transform.Find("Anchor(Up)").gameObject;
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
    ///     起動処理.
    /// </summary>
	//--------------------------------------------------------------------------
	void Start()
	{
        // タッチガードON.
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;
		
        // Input is ignored for the first five frames after opening. The touch guard count raised
        // just above is lowered again in OnDestroy.
        touchIgnoreTime = 5;
		sendFlag = false;

        // Registered here and cleared in OnDestroy.
        ResolutionSupport.entryAnchorUp(panelAnchorUp, false);
	}

    //--------------------------------------------------------------------------
    /// <summary>
    ///     破棄時に呼ばれる.
    /// </summary>
    //--------------------------------------------------------------------------
    void OnDestroy()
    {
        // While the application is quitting, neither the guard count nor the anchor registration
        // is undone.
        if (ApplicationDetector.IsApplicationQuitting == false) {
            // タッチガードOFF.
            SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;

            ResolutionSupport.clearAnchorUp(panelAnchorUp);
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///     常時呼ばれる.
    /// </summary>
    //--------------------------------------------------------------------------
    void Update()
    {
        // The countdown is per frame, so the delay in seconds depends on frame rate.
        if (touchIgnoreTime > 0) {
            touchIgnoreTime--;
        }

        // ロード中なら飛ばす
        if (Application.platform == RuntimePlatform.Android && 
            touchIgnoreTime == 0 && 
            !sendFlag &&
            !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() &&
            Input.GetKeyUp(KeyCode.Escape))
        {
            // The Android back key acts as NG only when input is not being ignored, no request is
            // pending and no loading layer is up. pushButtonNG also requires the icon to be
            // loaded.
            pushButtonNG();
        }

    }

    /// <summary>
    ///     テクスチャ読み込みコールバック.
    /// </summary>
    void loadTextureCallBack(Dictionary<string, object> i_parameter)
    {
        // i_parameter must carry the loaded bundle under "Asset".
        AssetBundle assetBundle = (AssetBundle)i_parameter["Asset"];

        // アトラス読み込み成功
        itemAtlasObj = (GameObject)assetBundle.LoadAsset("commonItemAtlas", typeof(GameObject));

        // 読み込めてきた情報を反映する
        GameObject obj_panel = transform.Find("Panel").gameObject;

        // ラベルを設定.
        string icon = itemInfo["icon"] as string;
        // The sprite name is the 16 characters from index 5 of the icon string. A string shorter
        // than 21 characters throws here.
        icon = icon.Substring(5, 16);
        // アイテムアイコン.
        GameObject obj = obj_panel.transform.Find("Sprite (Item)").gameObject;
        NGUISupport.changeSpriteImage(obj, icon, itemAtlasObj);
        obj.transform.localScale = new Vector3(114f, 114f, 1f);

        // 読込中表示を削除する
        SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
        // From here on, OK and NG respond.
        itemImageDisplayed = true;
    }
    
	//--------------------------------------------------------------------------
	/// <summary>
    ///     ダイアログ.
	/// OKボタンのコールバック.
	/// </summary>
	//--------------------------------------------------------------------------
	public void pushButtonOK()
	{
        if (!itemImageDisplayed) return;

        // A press needs the icon loaded, no frames left to ignore and no pending request. It then
        // blocks presses for 60 frames. sendFlag stays set until a not-enough-G or
        // not-enough-medals reply clears it.
        if (touchIgnoreTime == 0 && !sendFlag) {
            touchIgnoreTime = 60;
            sendFlag = true;

			SoundManager.playSe(SoundManager.SE.OK);

            // 0 when stock is held, 1 when none is held and the medal price is "0" (free items
            // included), otherwise 2. For example, quantity "0" with medal "5" sends 2.
            int useMoneyType = 0;
            string quantity = (string)itemInfo["quantity"];
            if (quantity.CompareTo("0")==0) {
                string medal = (string)itemInfo["medal"];
                if (medal.CompareTo("0")==0) {
                    // Gを使用.
                    useMoneyType = 1;
                }
                else {
                    // Dメダルを使用.
                    useMoneyType = 2;
                }
            }

            HttpConnectionFarmUseItem connection = new HttpConnectionFarmUseItem();
            connection.initSendData(horseId, (string)itemInfo["item_id"], useMoneyType);
            HttpConnection.CallBack callback = new HttpConnection.CallBack(recvItemUse);
            // The reply is delivered to recvItemUse.
            LayerConnection.ConnectionStart(connection, callback);
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
    ///     NGボタンのコールバック.
	/// </summary>
	//--------------------------------------------------------------------------
	public void pushButtonNG()
	{
        if (!itemImageDisplayed) return;

        if (touchIgnoreTime == 0 && !sendFlag) {
            // Only the 60-frame block is set. The popup closes right away after telling the target
            // NG, provided a callback name was given.
            touchIgnoreTime = 60;

			SoundManager.playSe(SoundManager.SE.OK);
			
			if ((funcName != null) && (funcName.CompareTo(string.Empty) != 0)) {
				target.SendMessage(funcName, BUTTON.NG);
			}
            close();
		}
	}

    /// <summary>
    /// ダイアログ閉じる.
    /// </summary>
    public void close()
    {
        GameObject obj_panel = gameObject.transform.Find("Panel").gameObject;
        // Shrinks the panel to zero over 0.25 s. Setting scaleFlag to 2 makes tweenScaleFinish
        // destroy the popup when the tween ends.
        TweenScale obj_tweenScale = TweenScale.Begin(obj_panel, 0.25f, new Vector3(0f, 0f, 0f));
        obj_tweenScale.eventReceiver = gameObject;
        obj_tweenScale.callWhenFinished = "tweenScaleFinish";
        scaleFlag = 2;
    }
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// 拡縮タウィーン終了コールバック.
	/// ポップアップの終了のみ使用.
	/// </summary>
	/// <param name="scale">The tween scale.</param>
	//--------------------------------------------------------------------------
	public void tweenScaleFinish(TweenScale scale)
	{
        // Both checks run in sequence. At 0 the panel springs back to full size and the flag
        // becomes 1, which the second check ignores. Only 2 destroys.
        if (scaleFlag == 0) {
            TweenScale.Begin(scale.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
            scaleFlag = 1;
        }
        if (scaleFlag == 2) {
			Destroy(gameObject);
		}
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	///     アイテム使用レスポンスコールバック.
	/// </summary>
	/// <param name="script">サーバーから値を受け取ったマネージャーのインスタンス.</param>
	//--------------------------------------------------------------------------
	void recvItemUse(HttpConnectionScriptBase script)
	{
		HttpConnectionFarmUseItem connection = (HttpConnectionFarmUseItem)script;

        // Code 1 means not enough G, 2 means not enough medals with an offer to buy, 3 means an
        // expired item, and anything else is success. Codes 1 and 2 clear sendFlag so OK can be
        // pressed again. Code 3 and success leave it set, and their dialogs' callbacks close the
        // popup.
        if (connection.retCode == 1) {
			string strMessage = "所持金が足りません";
			sendFlag = false;
			Dialog.start(gameObject, -300f, Dialog.STYLE.OK, strMessage);
		}
        else if(connection.retCode == 2) {
            string strMessage = "Dメダルが足りません\nDメダルを購入しますか？";
            sendFlag = false;
            Dialog.start(gameObject, -300f, Dialog.STYLE.OK_NG, strMessage, "callBackBuyMedal");
        }
        else if (connection.retCode == 3) {
            string strMessage = "アイテムの有効期限が切れています。";
            Dialog.start(gameObject, -300f, Dialog.STYLE.OK, strMessage, "callBackItemLimitedtime");
        }
        else {
			string name   = (string)itemInfo["name"];
			string type   = (string)itemInfo["type"];
			string strMessage = name;
            // Type 7 reports the item as used. Every other type reports it as given.
            if(int.Parse(type) != 7) {
                strMessage += "を与えました。";
            }
			else {
                strMessage += "を使いました。";
            }

            //コメントを更新
            string[] strList = new string[]{strMessage};
            Comment comment = commentObj.GetComponent<Comment>();
            // The result replaces the question in the popup's comment. It also opens the result
            // Dialog, whose label is then overwritten with the effect text and moved.
            comment.setText(strList);

            GameObject dlgobj_info = Dialog.start(gameObject, -300f, Dialog.STYLE.OK, strMessage, "callBackItemUseReport");
            Dialog dlg_info = dlgobj_info.GetComponent<Dialog>();
            dlg_info.clearBackGround();

            // ラベルを設定.
            GameObject obj_label = dlgobj_info.transform.Find("Panel/Label").gameObject;
            obj_label.transform.localPosition = new Vector3(0f, 76f, -3f);
            UILabel label = obj_label.GetComponent<UILabel>();

            label.text = getEffectString();
            // Only the listed item ids play sounds, some two at once. Any other id plays none.
            string itemid = (string)itemInfo["item_id"];
            if(itemid != null && itemid != string.Empty) {
                if (itemid == "100010" || itemid == "100123") {
                    // プールの効果音を鳴らす
                    SoundManager.playSe(SoundManager.SE.RECOVERY);
                }
                else if (itemid == "100006") {
                    // 馬の食事シーン
                    SoundManager.playSe(SoundManager.SE.HORSE_BREATH);
                }
                else if (itemid == "100007") {
                    // 怒った馬SEを鳴らす
                    SoundManager.playSe(SoundManager.SE.HORSE_UNWILLING);
                    // 体重減少SEを鳴らす
                    SoundManager.playSe(SoundManager.SE.WEIGHT_RETURN);
                }
                else if (itemid == "100001" || itemid == "100002" ||
                         itemid == "100120" || itemid == "100121") {
                    // 馬が食い気味に食べるSEを鳴らす
                    SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
                    // 体重減少SEを鳴らす
                    SoundManager.playSe(SoundManager.SE.WEIGHT_RETURN);
                }
                else if (itemid == "100009" || itemid == "100122") {
                    // 馬が食い気味に食べるSEを鳴らす
                    SoundManager.playSe(SoundManager.SE.HORSE_NEIGH);
                    // プールの効果音を鳴らす
                    SoundManager.playSe(SoundManager.SE.RECOVERY);
                }
            }

            // Sent as soon as the result arrives, before the result Dialog is dismissed.
            if (haveItemUseFunc() == true) {
                target.SendMessage(itemUseFuncName);
            }
		}
	}

    /// <summary>
    /// DメダルBuyのコールバック.
    /// </summary>
    /// <param name="type">押されたボタンの種類.</param>
    void callBackBuyMedal(global::Dialog.BUTTON type) {
        // Only OK opens the payment web view scene and closes the popup. NG leaves it open with
        // sendFlag already cleared, so OK works again.
        if (type == Dialog.BUTTON.OK)
        {
            SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ショップ";
            SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
            SingletonMonoBehaviour<DataManager>.Instance.webView.page = "payment/index";
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);

            close();
        }
    }

	//--------------------------------------------------------------------------
	/// <summary>
	///     アイテム使用結果ダイアログ完了時にコールバックされる.
	/// </summary>
	//--------------------------------------------------------------------------
	void callBackItemUseReport() {
		// The OK result reaches the target only after the result Dialog is dismissed.
		if ((funcName != null) && (funcName.CompareTo(string.Empty) != 0)) {
			target.SendMessage(funcName, BUTTON.OK);
		}
        close();
	}

    //--------------------------------------------------------------------------
    /// <summary>
    ///     アイテムの賞味期限切れダイアログ完了時にコールバックされる.
    /// </summary>
    //--------------------------------------------------------------------------
    void callBackItemLimitedtime()
    {
        // Closes without calling funcName. The target instead gets forceEndRecoverDialog, and only
        // when an item-use callback name was given.
        close();
        if (haveItemUseFunc() == true)
        {
            target.SendMessage("forceEndRecoverDialog");
        }
    }
	
	
	//--------------------------------------------------------------------------
	/// <summary>
	///     効果文字列を取得する.
	/// </summary>
	//--------------------------------------------------------------------------
	private string getEffectString()
	{
		string strMessage = string.Empty;

		// value and type must parse as ints, or int.Parse throws. Types not handled below return
		// an empty string.
		int getValue = int.Parse((string)itemInfo["value"]);
		int type = int.Parse((string)itemInfo["type"]);
		switch(type) {
		case (int)Def.ITEM_TYPE.WEIGHT :
			// Weight rises by value but is capped at WeightBest + weightLimit. For example, Weight
			// 500, value 6, WeightBest 498 and limit 4 give 506, capped to 502.
			int weightAfter = horseStatus.Weight + getValue;
			if(horseStatus.Weight + getValue > horseStatus.WeightBest + weightLimit) {
				weightAfter = horseStatus.WeightBest + weightLimit;
			}
			strMessage += "馬体重：";
			strMessage += UtilityProject.getWeightString(horseStatus.Weight, horseStatus.WeightBest);
			strMessage += "→";
			strMessage += UtilityProject.getWeightString(weightAfter, horseStatus.WeightBest);
			break;
		case (int)Def.ITEM_TYPE.TIRE :
			// Fatigue falls by value and is floored at 0. For example, Tired 15 with value 20
			// shows 15.0% → 0.0%.
			float tiredNext = horseStatus.Tired - getValue;
			if(tiredNext < 0) {
				tiredNext = 0;
			}
			strMessage += "疲労：";
			strMessage += horseStatus.Tired.ToString("f1") + "％";
			strMessage += "→";
			if (getValue != 0) {
				// NGUI colour markup that turns the new value red whenever value is not 0.
				strMessage += "[FF0000]";
			}
			strMessage += tiredNext.ToString("f1") + "％";
			break;
		case (int)Def.ITEM_TYPE.ACTION :
			strMessage += "行動力全快！";
			break;
		}

		return strMessage;
	}

    private bool haveItemUseFunc() {
        // True only for a non-null, non-empty name.
        if((itemUseFuncName != null) && (itemUseFuncName.CompareTo(string.Empty) != 0)) {
            return true;
        }
        else {
            return false;
        }
    }
}
