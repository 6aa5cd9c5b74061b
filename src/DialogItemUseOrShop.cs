/*
 * Shows a popup for an item that the player can use, cancel, or buy through a web shop page. The
 * static start reuses a popup already under the parent or instantiates the prefab. It fills in the
 * description and held count, keeps the buy button only when none is held and the style is
 * OK_NG_BUY, disables OK when none is held, and starts the atlas load. Every button waits until
 * loadTextureCallBack has shown the icon and needs a callback name. Each reports its BUTTON value
 * to the target by SendMessage and closes through a shrink tween that ends in Destroy; buy also
 * pushes the web view at the stored shop URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------------
/// <summary>
///     アイテム使用か購入選択画面.
/// </summary>
//------------------------------------------------------------------------------
public class DialogItemUseOrShop : MonoBehaviour
{
	/// <summary>
	///     ダイアログボタン
	/// </summary>
	public enum BUTTON
	{
		OK = 0,
		NG,
        BUY,
	};

    /// <summary>
    ///     ダイアログ表示形式
    /// </summary>
    public enum STYLE
    {
        OK_NG,
        OK_NG_BUY
    };

    //--------------------------------.
    GameObject target;				// コールバックされるオブジェクト.
    string funcName;            	// コールするメソッドの名前.
    /// <summary>
    /// 0 from Awake. close sets 2 so that the end of the shrink tween destroys the popup. It
    /// becomes 1 only when a tween finishes while it is 0.
    /// </summary>
    int scaleFlag;

    Hashtable itemInfo;				// アイテム情報.

    /// <summary>
    /// Filled in start from itemInfo["shop_url"] and used as the web view page by pushButtonBuy.
    /// </summary>
    string shopUrl = string.Empty;	// ショップ URL

    // アイテム画像用アトラス.
    GameObject itemAtlasObj;

    /// <summary>
    /// Gate for all three buttons. It is false until loadTextureCallBack sets the icon.
    /// </summary>
    bool itemImageDisplayed;
	
	//--------------------------------------------------------------------------
	/// <summary>
    ///     起動処理.
    /// </summary>
    /// <param name="i_obj">ダイアログを開く対象オブジェクト.</param>
	/// <param name="i_z">ダイアログのZ座標.</param>
    /// <param name="i_itemInfo">アイテム情報.</param>
    /// <param name="i_description">アイテム側面説明文</param>
    /// <param name="i_func">ボタンを押した際にコールバックされる対象メソッドの名前.</param>
	/// <param name="i_style">ダイアログ形式</param>
	/// <param name="i_btnLabel">購入ボタンのラベル</param>
	/// <param name="i_target">ボタンを押した際にコールバックされる対象オブジェクトのゲームオブジェクト.</param>
	//--------------------------------------------------------------------------
	public static GameObject start(	GameObject i_obj, float i_z, Hashtable i_itemInfo,
		                            string i_description, string i_func,
                                    DialogItemUseOrShop.STYLE i_style, string i_btnLabel,
									GameObject i_target = null)
    {
		// すでに存在しているダイアログを返す.
        Transform t = i_obj.transform.Find("CommonDialogItemUseOrShop(Clone)");
        // One popup per parent. A repeat call returns the first popup unchanged.
        if (t != null) { return t.gameObject; }

		// コールバックのターゲットを入れておく
        GameObject obj_target = i_obj;
        if(i_target != null) { obj_target = i_target; }

        // プレハブを読み込んでダイアログを生成.
        GameObject obj_dlg_itemuse = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonDialogItemUseOrShop"));
        obj_dlg_itemuse.transform.parent = i_obj.transform;
        obj_dlg_itemuse.transform.localScale = new Vector3(1f, 1f, 1f);
        obj_dlg_itemuse.transform.localPosition = new Vector3(0, 0, i_z);

		// 初期化.
        DialogItemUseOrShop dlg_itemuse_or_shop = obj_dlg_itemuse.GetComponent<DialogItemUseOrShop>();
		dlg_itemuse_or_shop.target = obj_target;
		dlg_itemuse_or_shop.funcName = i_func;
        // itemInfo must contain "shop_url", since ToString on a missing entry throws before any
        // label is set. Every backslash is removed, so for example a\/b becomes a/b.
        dlg_itemuse_or_shop.itemInfo = i_itemInfo;
        // ショップの URL は "\" を削除して保持する
        dlg_itemuse_or_shop.shopUrl = dlg_itemuse_or_shop.itemInfo["shop_url"].ToString().Replace("\\","");

        //------------------------------------------
        // パネルを取得
        GameObject obj_panel = obj_dlg_itemuse.transform.Find("Panel").gameObject;

        // Info ラベルを取得して設定.
        GameObject obj_info_label = obj_panel.transform.Find("Label(Info)").gameObject;
        UILabel lbl_info = obj_info_label.GetComponent<UILabel>();
        lbl_info.text = i_description;

        // 所持数ラベルを取得して設定.
        GameObject obj_num_label = obj_panel.transform.Find("Label(ItemNum)").gameObject;
        UILabel lbl_num = obj_num_label.GetComponent<UILabel>();
        // 所持数
        int num_have = int.Parse((string) i_itemInfo["quantity"]);
        // quantity must parse as an int. For example, "3" gives 所持数: 3個.
        lbl_num.text = "所持数: " + num_have + "個";

        // ボタンのラベルを編集.
        GameObject obj_btn_label = obj_panel.transform.Find("Button(BUY)/Label").gameObject;
        UILabel lbl_btn = obj_btn_label.GetComponent<UILabel>();
        lbl_btn.text = i_btnLabel;

        // 所持数あるか表示形式が OK_NG ならば Buy ボタンは消す
        if ((0 < num_have) || (i_style == STYLE.OK_NG))
        {
            // 購入ボタンを消滅させる
            DeleteButtonFunction(obj_dlg_itemuse , "Panel/Button(BUY)");
            // ボタンが１つなら小さくする
            GameObject obj_bg = obj_dlg_itemuse.transform.Find("Panel/Sprite (CommonDialogBg)").gameObject;
            // The buy button survives only when nothing is held and the style is OK_NG_BUY.
            // Otherwise it is destroyed, and the background is resized to 564×600 and moved to y
            // 49.
            obj_bg.transform.localScale = new Vector3(564f, 600f, 1);
            obj_bg.transform.localPosition = new Vector3(0f, 49f);
        }

        // 所持数が 0 なら OK ボタンを無効にする
        if(num_have <= 0) {
            GameObject obj_ok_btn = obj_panel.transform.Find("Button(OK)").gameObject;
            UIButton button_ok = obj_ok_btn.GetComponent<UIButton>();
            // With none held, OK is disabled, leaving NG and, when shown, buy.
            button_ok.isEnabled = false;
        }

        // アイテム画像を読み込む
        DialogItemUseOrShop.itemImageLoad(obj_dlg_itemuse, dlg_itemuse_or_shop);

        // Set to false inside itemImageLoad just above, and set to true by
        // loadTextureCallBack, so the buttons wait for the atlas.
        dlg_itemuse_or_shop.itemImageDisplayed = false;

        return obj_dlg_itemuse;
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///     ボタンを削除する処理.
    /// </summary>
    /// <param name="i_obj">オブジェクト.</param>
    /// <param name="i_prefab">消したいプレハブのパス.</param>
    //--------------------------------------------------------------------------
    public static void DeleteButtonFunction(GameObject i_obj, string i_prefab) {
        // i_prefab is a path below i_obj. If nothing is found, the .gameObject access throws.
        GameObject obj_Btn = i_obj.transform.Find(i_prefab).gameObject;
        Destroy(obj_Btn);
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

	}

    //--------------------------------------------------------------------------
    /// <summary>
    ///     破棄時に呼ばれる.
    /// </summary>
    //--------------------------------------------------------------------------
    void OnDestroy()
    {
        // Lowers the count raised in Start, except while the application is quitting.
        if (ApplicationDetector.IsApplicationQuitting == false) {
            // タッチガードOFF.
            SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
        }
    }

    //--------------------------------------------------------------------------
    /// <summary>
    ///     常時呼ばれる.
    /// </summary>
    //--------------------------------------------------------------------------
    void Update()
    {
        // Back key handling is Android-only and skipped while a loading layer is up. It goes
        // through pushButtonNG, so the same gates apply.
        if(Application.platform != RuntimePlatform.Android) {
            return;
        }

        // ロード中なら飛ばす
        if( SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading()) {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape)) {
            pushButtonNG();
        }

    }
	
	//--------------------------------------------------------------------------
	/// <summary>
	///     ダイアログ.
	/// OKボタンのコールバック.
	/// </summary>
	//--------------------------------------------------------------------------
	public void pushButtonOK()
	{
        // アイテム画像を読み込んだかを見る
        if (!itemImageDisplayed) return;
        // Without a callback name, OK does nothing, not even close.
        if (string.IsNullOrEmpty(funcName)) return;

		SoundManager.playSe(SoundManager.SE.OK);

		// OKボタンが押されたことを通知する
		target.SendMessage(funcName, BUTTON.OK);

		close();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	///     NGボタンのコールバック.
	/// </summary>
	//--------------------------------------------------------------------------
	public void pushButtonNG()
	{
        // アイテム画像を読み込んだかを見る
        if (!itemImageDisplayed) return;
        if (string.IsNullOrEmpty(funcName)) return;

        // NG starts the close tween before notifying the target, the reverse of the order in OK
        // and buy.
        close();

		SoundManager.playSe(SoundManager.SE.OK);
		target.SendMessage(funcName, BUTTON.NG);
	}

    //--------------------------------------------------------------------------
    /// <summary>
    ///     BUYボタンのコールバック.
    /// </summary>
    //--------------------------------------------------------------------------
    public void pushButtonBuy()
    {
        // アイテム画像を読み込んだかを見る
        if (!itemImageDisplayed) return;
        if (string.IsNullOrEmpty(funcName)) return;

        SoundManager.playSe(SoundManager.SE.OK);
        target.SendMessage(funcName, BUTTON.BUY);

        close();
        // After notifying the target and starting the close, the web view is set up with the
        // stored shop URL and pushed as a scene.
        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "アイテム購入";
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
        SingletonMonoBehaviour<DataManager>.Instance.webView.page = shopUrl;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// ダイアログ閉じる.
    /// </summary>
    //--------------------------------------------------------------------------
    public void close()
    {
        GameObject obj_panel = gameObject.transform.Find("Panel").gameObject;
        // Shrinks the panel over 0.25 s. scaleFlag 2 makes tweenScaleFinish destroy the popup when
        // the tween ends.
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
	/// <param name="i_scale">The tween scale.</param>
	//--------------------------------------------------------------------------
	public void tweenScaleFinish(TweenScale i_scale)
	{
        // At 0 the panel springs back to full size and the flag becomes 1, which the second check
        // ignores. Only 2 destroys.
        if (scaleFlag == 0) {
            TweenScale.Begin(i_scale.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
            scaleFlag = 1;
        }
        if (scaleFlag == 2) {
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// ダイアログのアイテム画像を読み込むための処理.
    /// </summary>
    /// <param name="i_dlgObj">ダイアログのオブジェクト.</param>
    /// <param name="i_dlg">ダイアログクラスのインスタンス.</param>
    public static void itemImageLoad(GameObject i_dlgObj, DialogItemUseOrShop i_dlg)
    {
        // ロード通知イベント情報作成
        AssetBundleManager.LoadedCallback loadCallback =
            new AssetBundleManager.LoadedCallback(i_dlgObj, "loadTextureCallBack");

        // アトラスを非同期読み込み
        SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("commonItemAtlas", loadCallback);
        // 読み込み中の表示をアクティブにする
        SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

        // アイテム画像読み込んでいないから
        i_dlg.itemImageDisplayed = false;
    }

    /// <summary>
    /// テクスチャ読み込みコールバック.
    /// </summary>
    void loadTextureCallBack(Dictionary<string, object> i_parameter = null)
    {
        // Called by name when the asset load completes. Although i_parameter defaults to null, it
        // must hold the bundle under "Asset", or this line throws.
        AssetBundle assetBundle = (AssetBundle)i_parameter["Asset"];

        // アトラス読み込み成功
        itemAtlasObj = (GameObject)assetBundle.LoadAsset("commonItemAtlas", typeof(GameObject));

        // 読み込めてきた情報を反映する
        GameObject obj_panel = transform.Find("Panel").gameObject;

        // ラベルを設定.
        string icon = itemInfo["icon"] as string;
        // The sprite name is the 16 characters from index 5 of the icon string. Strings shorter
        // than 21 characters throw.
        icon = icon.Substring(5, 16);
        // アイテムアイコン.
        GameObject obj = obj_panel.transform.Find("Sprite (Item)").gameObject;
        NGUISupport.changeSpriteImage(obj, icon, itemAtlasObj);
        obj.transform.localScale = new Vector3(171f, 171f, 1f);

        // 読込中表示を削除する
        SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();

        // 状態を変更する
        itemImageDisplayed = true;
    }
}
