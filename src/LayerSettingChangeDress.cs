/*
 * Three-step editor for an existing owner's racing dress. Start fixes the camera on the horse and
 * requests the current dress and harness values from the server; the reply fills the scene fields,
 * builds the first step's UI and repaints the horse. Next and Return move phase between
 * DRESS_DESIGN, DRESS_BODY and DRESS_HANDLE, rebuilding the bottom selector and the comment text
 * through setupPhase each time, while picks reach the scene through the inherited selectColor.
 * Backing out of the first step, or the server's reply to the save sent after the last step,
 * replaces this scene with the owner information web view.
 */
using UnityEngine;

/// オーナー情報変更レイヤー
public class LayerSettingChangeDress : LayerSettingBase
{
	void Start()
	{	
		// Must run first, because scene and both anchors used below and in setupPhase are only set
		// here.
		init();

		// 開始の段階を設定する
		phase = PHASE.DRESS_DESIGN;
		
		// カメラを寄せる
		scene.camera3D.transform.localPosition = new Vector3(236.5f, 2.6f, 149.85f);
		scene.camera3D.transform.localEulerAngles = new Vector3(14.5f, 86.7f, 0);
		SuperCamera supercamera = scene.camera3D.GetComponent<SuperCamera>();
		// Current, start and end zoom all get the same value, so the camera holds one framing for
		// this layer.
		supercamera.zoom = 55;
		supercamera.startZoom = 55;
		supercamera.endZoom = 55;
		supercamera.stillCamera();
		
		// No UI is built yet; setupPhase first runs when the reply reaches recvGetDataCallBack.
		HttpConnectionScriptGetDressHarness script = new HttpConnectionScriptGetDressHarness();
		script.initSendData(0);		//データを取るだけなのでTYPEは0を使う。
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.recvGetDataCallBack);
		LayerConnection.ConnectionStart(script, cb);
	}
	
	public void recvGetDataCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptGetDressHarness httpScript = (HttpConnectionScriptGetDressHarness)script;
		// The fields are parsed in order. If one fails, the exception is only logged: earlier
		// fields keep their new values, later ones keep their old ones, and the UI and horse are
		// still set up.
		try
		{
			scene.DressDesign = int.Parse(httpScript.uniformType);
			scene.DressColor = int.Parse(httpScript.uniformColor);
			scene.DressPatternColor = int.Parse(httpScript.uniformPatternColor);
			scene.MenkoColor = int.Parse(httpScript.hoodColor);
			scene.ShadowRollColor = int.Parse(httpScript.shadowrollColor);
			scene.BandageColor = int.Parse(httpScript.bandageColor);
		}
		catch(System.Exception e)
		{
			UtilityFunction.debugLog(e.ToString());
		}
		
		setupPhase();
		
		changeHorseColor();
	}

	void OnDestroy()
	{
		end();
	}
	
	void Update()
	{
		
	}

	// 段階に応じて表示を切り替える
	private void setupPhase()
	{
		// シーンを削除
		Transform colorSelectTransform = panelAnchorBottom.transform.Find("SettingColorSelect(Clone)");
		// Any selector left from the previous step is removed before the new one is created. The
		// names searched for are the default names Unity gives instantiated copies of the two
		// prefabs.
		if(colorSelectTransform)
		{
			Destroy(colorSelectTransform.gameObject);
		}
		Transform dressSelectTransform = panelAnchorBottom.transform.Find("SettingDressSelect(Clone)");
		if(dressSelectTransform)
		{
			Destroy(dressSelectTransform.gameObject);
		}
		
		GameObject	obj;
		
		// コメントを生成
		if(commentObj == null)
		{
			string[]	cols = {""};
			commentObj = Comment.start(panelAnchorUp, -1, cols);
			commentObj.transform.localPosition = new Vector3(0.0f, 700.0f, -1.0f);
			comment = commentObj.GetComponent<Comment>();
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
		}

		string	title = "";
		switch(phase)
		{
		case PHASE.DRESS_DESIGN:
			title = "勝負服デザイン";
			obj = loadDressSelect();
			SettingDressSelect	dressSelect = obj.GetComponent<SettingDressSelect>();
			string	comDesign = "勝負服のデザインを選びましょう。\nデザインパターンは全部で6種類ありますよ。";
			string[]	columnDesign = {comDesign};
			comment.setText(columnDesign);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			// Each selector opens on the value currently stored in the scene, so going back a step
			// shows the earlier pick.
			dressSelect.ColorId = scene.DressDesign;
			break;
		case PHASE.DRESS_BODY:
			title = "勝負服胴部カラー";
			obj = loadColorSelect();
			SettingColorSelect	colorSelectBody = obj.GetComponent<SettingColorSelect>();
			string	comBody = "続いて胴部のカラーを選択してください。";
			string[]	columnBody = {comBody};
			comment.setText(columnBody);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			colorSelectBody.ColorId = scene.DressColor;
			colorSelectBody.NoneButtonFlag = false;
			break;
		case PHASE.DRESS_HANDLE:
			title = "勝負服柄部カラー";
			obj = loadColorSelect();
			SettingColorSelect	colorSelectHandle = obj.GetComponent<SettingColorSelect>();
			string	comHandle = "最後に柄部のカラーを選択してください。";
			string[]	columnHandle = {comHandle};
			comment.setText(columnHandle);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			colorSelectHandle.ColorId = scene.DressPatternColor;
			colorSelectHandle.NoneButtonFlag = false;
			break;
		}
		
		GameObject	labelObj = panelAnchorUp.transform.Find("Label(Title)").gameObject;
		UILabel	labelTitle = labelObj.GetComponent<UILabel>();
		labelTitle.text = title;
	}

	/// <summary>
	/// Backing out of the first step leaves without sending anything. From later steps it goes back
	/// one step, and the picks made so far stay in the scene.
	/// </summary>
	public void pushButtonReturn()
	{
		SoundManager.playSe(SoundManager.SE.BACK);
		
		switch(phase)
		{
		case PHASE.DRESS_DESIGN:
			popScene();
			break;
		case PHASE.DRESS_BODY:
			phase = PHASE.DRESS_DESIGN;
			setupPhase();
			break;
		case PHASE.DRESS_HANDLE:
			phase = PHASE.DRESS_BODY;
			setupPhase();
			break;
		}
	}
	
	public void pushButtonNext()
	{
		switch(phase)
		{
		case PHASE.DRESS_DESIGN:
			phase = PHASE.DRESS_BODY;
			setupPhase();
			break;
		case PHASE.DRESS_BODY:
			phase = PHASE.DRESS_HANDLE;
			setupPhase();
			break;
		case PHASE.DRESS_HANDLE:
			backLayer();
			break;
		}
	}
	
	public void backLayer()
	{
		HttpConnectionScriptChangeDress script = new HttpConnectionScriptChangeDress();
		// Only the three dress values are sent; harness colors are not part of this request.
		script.initSendData(scene.DressDesign, scene.DressColor, scene.DressPatternColor);
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.recvChangeDataCallBack);
		LayerConnection.ConnectionStart(script, cb);
	}

	public void recvChangeDataCallBack(HttpConnectionScriptBase script)
	{
		popScene();
	}

	private void popScene()
	{
		//■前の演出画面をポップする。
		SceneManager.Instance.pop(false);
		DataManager.Instance.webView.titlName = "オーナー情報";
		DataManager.Instance.webView.apps = "web";
		DataManager.Instance.webView.page = "status/ownerinformation";
		DataManager.Instance.webView.buttonClose = true;
		DataManager.Instance.webView.buttonBack = true;
		SceneManager.Instance.push("sceneWebView", false);
	}

	
}
