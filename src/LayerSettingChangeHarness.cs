/*
 * Three-step editor for an existing owner's harness colors: mask (MENKO), shadow roll and bandage.
 * It uses the same flow as the dress editor: Start frames the horse and requests the current
 * values, and the reply fills all six scene fields, builds the first step and repaints. Next and
 * Return move phase between MENKO, SHADOWROLL and BANDAGE. setupPhase swaps the bottom color
 * selector and the comment text, and also tweens the camera to a pose for that step. After the
 * last step the three harness colors are sent, and the reply, like backing out of the first step,
 * pops back to the previous scene through SceneManager.
 */
using UnityEngine;

/// 馬具変更レイヤー
public class LayerSettingChangeHarness : LayerSettingBase
{
	void Start()
	{	
		init();

		// 開始の段階を設定する
		phase = PHASE.MENKO;
		
		// カメラを寄せる
		scene.camera3D.transform.localPosition = new Vector3(237.7f, 2.35f, 148.7f);
		scene.camera3D.transform.localEulerAngles = new Vector3(14.5f, 41.5f, 0);
		SuperCamera supercamera = scene.camera3D.GetComponent<SuperCamera>();
		supercamera.zoom = 55;
		supercamera.startZoom = 55;
		supercamera.endZoom = 55;
		supercamera.stillCamera();
		
		HttpConnectionScriptGetDressHarness script = new HttpConnectionScriptGetDressHarness();
		// Type 1 is sent here where the dress layer sends 0, yet both read the same six fields
		// from the reply.
		script.initSendData(1);		//データを取るだけなのでTYPEは1を使う。
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.recvGetDataCallBack);
		LayerConnection.ConnectionStart(script, cb);
	}
	
	public void recvGetDataCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptGetDressHarness httpScript = (HttpConnectionScriptGetDressHarness)script;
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
		// The search also covers the dress selector name because both subclasses share the same
		// bottom anchor layout; whichever selector is found is destroyed before a new one is
		// added.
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
		case PHASE.MENKO:
			title = "メンコ";
			obj = loadColorSelect();
			SettingColorSelect	colorSelectMenko = obj.GetComponent<SettingColorSelect>();
			string	comMenko = "メンコのカラーを選びましょう。" +
								"メンコとは馬の頭にかぶせるマスクのことですよ。";
			string[]	columnMenko = {comMenko};
			comment.setText(columnMenko);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			colorSelectMenko.ColorId = scene.MenkoColor;
			// The first two steps tween back to the starting pose over 0.5 seconds, so returning
			// from BANDAGE restores the original framing.
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(237.7f, 2.35f, 148.7f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 41.5f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		case PHASE.SHADOWROLL:
			title = "シャドーロール";
			obj = loadColorSelect();
			SettingColorSelect	colorSelectShadowRoll = obj.GetComponent<SettingColorSelect>();
			string	comShadowRoll = "シャドーロールのカラーを決めましょう。" +
									"シャドーロールとは鼻の上につけるフワフワのことです。";
			string[]	columnShadowRoll = {comShadowRoll};
			comment.setText(columnShadowRoll);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			colorSelectShadowRoll.ColorId = scene.ShadowRollColor;
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(237.7f, 2.35f, 148.7f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(14.5f, 41.5f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		case PHASE.BANDAGE:
			title = "バンテージ";
			obj = loadColorSelect();
			SettingColorSelect	colorSelectBandage = obj.GetComponent<SettingColorSelect>();
			string	comBandage = "最後にバンテージのカラーを選びましょう。";
			string[]	columnBandage = {comBandage};
			comment.setText(columnBandage);
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.clearCursor();
			comment.clearTouch();
			colorSelectBandage.ColorId = scene.BandageColor;
			// Only the bandage step moves the camera to a different position and a steeper angle,
			// keeping the same field of view of 55.
			TweenPosition.Begin(scene.camera3D, 0.5f, new Vector3(236.5f, 2.55f, 149.3f));
			TweenRotation.Begin(scene.camera3D, 0.5f, Quaternion.Euler(34f, 80f, 0f));
			TweenFOV.Begin(scene.camera3D, 0.5f, 55f);
			break;
		}
		
		GameObject	labelObj = panelAnchorUp.transform.Find("Label(Title)").gameObject;
		UILabel	labelTitle = labelObj.GetComponent<UILabel>();
		labelTitle.text = title;
	}

	/// <summary>
	/// From MENKO this leaves without saving. Otherwise it steps back once, and any picks already
	/// made remain in the scene.
	/// </summary>
	public void pushButtonReturn()
	{
		SoundManager.playSe(SoundManager.SE.BACK);
		
		switch(phase)
		{
		case PHASE.MENKO:
			popScene();
			break;
		case PHASE.SHADOWROLL:
			phase = PHASE.MENKO;
			setupPhase();
			break;
		case PHASE.BANDAGE:
			phase = PHASE.SHADOWROLL;
			setupPhase();
			break;
		}
	}
	
	public void pushButtonNext()
	{
		switch(phase)
		{
		case PHASE.MENKO:
			phase = PHASE.SHADOWROLL;
			setupPhase();
			break;
		case PHASE.SHADOWROLL:
			phase = PHASE.BANDAGE;
			setupPhase();
			break;
		case PHASE.BANDAGE:
			backLayer();
			break;
		}
	}
	
	public void backLayer()
	{
		HttpConnectionScriptChangeHarness script = new HttpConnectionScriptChangeHarness();
		// Only the three harness colors are sent; the dress values loaded earlier are not resent.
		script.initSendData(scene.MenkoColor, scene.ShadowRollColor, scene.BandageColor);
		HttpConnection.CallBack cb = new HttpConnection.CallBack(this.recvChangeDataCallBack);
		LayerConnection.ConnectionStart(script, cb);
	}

	public void recvChangeDataCallBack(HttpConnectionScriptBase script)
	{
		popScene();
	}

	private void popScene()
	{
		// The three true flags are passed to SceneManager without any further handling in this
		// layer.
		SceneManager.Instance.changeScenePopWithEnable(true, true, true);
	}
}
