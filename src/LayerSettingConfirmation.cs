/*
 * Final confirmation step of farm creation. It shows the farm name already stored in the scene and
 * a comment, and each frame it enables the four buttons only while the comment is not waiting for
 * a touch. The dress, harness and return buttons set a phase on the sibling layerSettingHarness
 * layer and pop this one; the farm name button pops this one and calls backLayer on the sibling.
 * OK starts a two-request chain: it sends the device public key, decrypts the returned hash key
 * with the private key and stores it, then posts all farm, harness, dress and horse values as
 * URL-escaped JSON. A "success" reply goes to the farm scene; a LOCKED reply returns to the title
 * scene.
 */
using UnityEngine;

/// 聖別式確認レイヤー
public class LayerSettingConfirmation : LayerSettingBase
{
	// ボタン状態初期化用
	private int btnEnableState;

	void Start()
	{	
		init();
		
		// 牧場名を設定する
		GameObject	FarmNameLabelObj = panelAnchorBottom.transform.Find("Label(FarmName)").gameObject;
		UILabel	FarmNameLabel = FarmNameLabelObj.GetComponent<UILabel>();
		FarmNameLabel.text = scene.FarmName;
		
		// コメントを生成し、設定する
		string	messageComment = "以上で牧場オープンの準備が整いまし\n" +	
							"た。全てよろしければ牧場にご案内い\n" +
							"たします！";
		string[]	columnComment = {messageComment};
		commentObj = Comment.start(panelAnchorUp, -1, columnComment);
		commentObj.transform.localPosition = new Vector3(0.0f, 700.0f, -1.0f);
		comment = commentObj.GetComponent<Comment>();
		comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
		comment.clearBackGround();
		
		//ボタン無効
		enableButton(false);
	}

	void OnDestroy()
	{
		end();
	}
	
	void Update()
	{
		// Runs every frame, but enableButton returns early while the requested state equals the
		// cached one, so the buttons are only touched when the state flips.
		if(!comment.isTouchState())
		{
			enableButton(true);
		}
		else
		{
			enableButton(false);
		}
		
		/// エスケープキーでの戻る処理。
		if(Application.platform == RuntimePlatform.Android
				&& !SceneManager.Instance.hasLayerNowLoading()
				&& Input.GetKeyUp(KeyCode.Escape))
		{
			pushButtonReturn();
		}
	}
	
	// 牧場名変更ボタンを押したときに呼ばれる
	public void pushButtonFarmName()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		
		// The sibling layer is found by its clone name under this layer's parent, so it must still
		// exist when this layer is shown.
		GameObject settingHarnessObj = gameObject.transform.parent.Find("layerSettingHarness(Clone)").gameObject;
		LayerSettingHarness settingHarness = settingHarnessObj.GetComponent<LayerSettingHarness>();

		// Unlike the other buttons, no phase is set here: this layer is popped and then the
		// harness layer's backLayer is called.
		popLayer();
		settingHarness.backLayer();
	}

	// 馬具変更ボタンを押したときに呼ばれる
	public void pushButtonHarness()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		
		GameObject settingHarnessObj = gameObject.transform.parent.Find("layerSettingHarness(Clone)").gameObject;
		LayerSettingHarness settingHarness = settingHarnessObj.GetComponent<LayerSettingHarness>();
		
		// The phase is set on the harness layer before this layer is removed.
		settingHarness.changePhase(LayerSettingBase.PHASE.MENKO);
		
		popLayer();
	}

	// 勝負服変更ボタンを押したときに呼ばれる
	public void pushButtonDress()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		
		GameObject settingHarnessObj = gameObject.transform.parent.Find("layerSettingHarness(Clone)").gameObject;
		LayerSettingHarness settingHarness = settingHarnessObj.GetComponent<LayerSettingHarness>();
		
		settingHarness.changePhase(LayerSettingBase.PHASE.DRESS_DESIGN);
		
		popLayer();
	}

	// OKボタンを押したときに呼ばれる
	public void pushButtonOK()
	{
		SoundManager.playSe(SoundManager.SE.OK);
		CreateFarmCreateConnection();
	}

	// 戻るボタンを押したときに呼ばれる
	public void pushButtonReturn()
	{
		GameObject settingHarnessObj = gameObject.transform.parent.Find("layerSettingHarness(Clone)").gameObject;
		LayerSettingHarness settingHarness = settingHarnessObj.GetComponent<LayerSettingHarness>();
		
		// 勝負服変更に切り替えておく
		settingHarness.changePhase(LayerSettingBase.PHASE.DRESS_DESIGN);
		
		popLayer();
	}
	
	// 聖別式取得繋ぎ目
	public void CreateFarmCreateConnection()
	{
		//端末から必要な情報を取ってはめる
		ConnectionData connectionData = ConnectionData.getInstance();
		HttpConnectionScriptCreateHashKey script = new HttpConnectionScriptCreateHashKey();
		// The public key is Base64-encoded and then URL-escaped before it is put into the request.
		string param = UtilityFunction.StringConvertBase64Encode(connectionData.getPublicKey());
		param = WWW.EscapeURL(param);
		script.initSendData(param);
		
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.CreateFarmCreate1CallBack);
		LayerConnection.ConnectionStart(script, cb);
	}
	
	// ハッシュキー取得コールバック
	// ★成功したらポストする。
	public void CreateFarmCreate1CallBack(HttpConnectionScriptBase script)
	{
		string genuine = "1";
		//データを受け取る。
		ConnectionData connectionData = ConnectionData.getInstance();
		HttpConnectionScriptCreateHashKey createHashKeyScript = (HttpConnectionScriptCreateHashKey)script;
		//暗号化されたハッシュが帰ってくるので、クライアントの秘密鍵を使って復号する
		string encodingHashKey = createHashKeyScript._resultString;
		// The returned hash key is decrypted with the client's private key and stored on the
		// shared ConnectionData instance before the second request is built.
		string hashKey = RSA.Decoding(encodingHashKey, connectionData.getPrivateKey());
		connectionData.setHashKey(hashKey);
		//paramを作る
		JSONObject param = new JSONObject(JSONObject.Type.OBJECT);
		param.AddField("platform_id", connectionData.getPlatformId());
		param.AddField("device_id", connectionData.getDeviceId());
		param.AddField("app_version", connectionData.getAppVersion());
		param.AddField("os_version", connectionData.getOsVersion());
		param.AddField("device_token", connectionData.getDeviceToken());
		param.AddField("genuine", genuine);
		param.AddField("market_id", Define.MARKET_ID);
		SceneSetting scene = getScene().GetComponent<SceneSetting>();
		param.AddField("farm_name", scene.FarmName);
		param.AddField("invit_id", scene.InvitId);
		// Concatenating with an empty string turns each number into its text, so every field after
		// this one is sent as a string.
		param.AddField("hood_color", string.Concat("", scene.MenkoColor));
		param.AddField("shadowroll_color", string.Concat("", scene.ShadowRollColor));
		param.AddField("bandage_color", string.Concat("", scene.BandageColor));
		param.AddField("uniform_type", string.Concat("", scene.DressDesign));
		param.AddField("uniform_color", string.Concat("", scene.DressColor));
		param.AddField("uniform_pattern_color", string.Concat("", scene.DressPatternColor));
		param.AddField("hair_color", string.Concat("", scene.BodyColor));
		param.AddField("ws_head", string.Concat("", scene.whiteSpotHead));
		param.AddField("ws_fr", string.Concat("", scene.whiteSpotFrontRight));
		param.AddField("ws_fl", string.Concat("", scene.whiteSpotFrontLeft));
		param.AddField("ws_br", string.Concat("", scene.whiteSpotBackRight));
		param.AddField("ws_bl", string.Concat("", scene.whiteSpotBackLeft));
		// JSON形式になっているものをprint(false)を使い綺麗に成型されたものをresultStringに詰める
		string resultString = param.Print(false);
		
		// The whole JSON text is URL-escaped as one value, in the same way as the key in the first
		// request.
		string param2 = resultString;
		param2 = WWW.EscapeURL(param2);

		HttpConnectionScriptCreateFarm script2 = new HttpConnectionScriptCreateFarm();
		script2.initSendData(param2);
		
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.CreateFarmCreate2CallBack);
		LayerConnection.ConnectionStart(script2, cb);
	}
	
	public void CreateFarmCreate2CallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptCreateFarm createFarmCreateScript = (HttpConnectionScriptCreateFarm)script;
		string resultString = createFarmCreateScript._resultString;
		// The two results are checked separately. Any other reply leaves the user on this layer
		// with nothing changed.
		if(resultString.CompareTo("success") == 0)
		{
			PreviewLabs.PlayerPrefs.SetString("DATE", "8");
			
			string fromId = createFarmCreateScript.InviteId;
			bool isPushEnable = createFarmCreateScript.IsPushEnable;
			
			// プッシュ通知の初期設定を保存
			SingletonMonoBehaviour<MbaasManager>.Instance.SaveInstallation(fromId, isPushEnable);
			
			// The chat connection is opened with the invite id from the reply right after the
			// switch to the farm scene is requested.
			SceneManager.Instance.changeScenePopWithPush("sceneFarm", true, true, true, 0.2f);
			ChatSession.Instance.Connect(fromId);
		}
		if(resultString.CompareTo(Constant.LOCKED) == 0)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
		}
	}
	
	//ボタンを有効にしたり無効にしたりする
	private void enableButton(bool flag)
	{
		GameObject buttonObj;
		int subEnableState = 0;
		if(flag == true)
		{
			subEnableState = 1;
		}
		else
		{
			subEnableState = 2;
		}
		if(subEnableState == btnEnableState)
		{
			return;
		}
		btnEnableState = subEnableState;
		
		buttonObj = panelAnchorBottom.transform.Find("Button(Dress)").gameObject;
		NGUISupport.ButtonEnable(buttonObj, flag);
		buttonObj = panelAnchorBottom.transform.Find("Button(FarmName)").gameObject;
		NGUISupport.ButtonEnable(buttonObj, flag);
		buttonObj = panelAnchorBottom.transform.Find("Button(Harness)").gameObject;
		NGUISupport.ButtonEnable(buttonObj, flag);
		buttonObj = panelAnchorBottom.transform.Find("Button(OK)").gameObject;
		NGUISupport.ButtonEnable(buttonObj, flag);
	}

}
