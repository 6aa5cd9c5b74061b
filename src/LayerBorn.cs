/*
 * Drives the foal birth scene. Start asks the server for the newborn's data and sets up the 3D
 * world root and camera. recvHorseInfo then spawns the foal and stable models, fills the header
 * label and opens the first comment. From there Update steps through commentStep, which
 * callBackComment and inputCallBack advance, and creates a BornInput panel for naming. The scene
 * finally closes or, when the farm is full, leads to farm-extension or foal-sale web pages.
 * sceneActivated fetches the crown name again after a web view returns and pushes it into the
 * naming panel.
 */
using UnityEngine;
using System.Collections;

public class LayerBorn : LayerBase {
	/// <summary>
	/// Camera component whose FOV is set to 40 in Start and put back to 60 in OnDestroy.
	/// </summary>
	private	SuperCamera superCamera;

	private GameObject commentObj;
	private Comment comment;
	/// <summary>
	/// Naming panel script, set only once step 4 runs createNameInputLayer.
	/// </summary>
	private BornInput input;
	private GameObject inputObj;
	
	private GameObject world;
	// カメラ
	private GameObject camera3D;
	
	// アンカー
	private GameObject panelAnchorBottom;
	private GameObject panelAnchorUp;
	// 名前
	private UILabel nameLabel;
	
	// 名前読み込み関係
	private string		eponym;
	/// <summary>
	/// Crown name position code from the server, copied with eponym into BornInput as crownPos.
	/// </summary>
	private int			eponymPos;
	private string		motherName;
	private string		fatherName;
	
	/// <summary>
	/// Filled from the server status in recvHorseInfo; stays -1 until then.
	/// </summary>
	public	int			horseId=-1;
	public string ownerName = string.Empty;
	public string horseName = string.Empty;
	
	// アニメーションコンポーネント
	private AnimationBase anime;

	private int			commentStep = 0;
	/// <summary>
	/// Result code from BornInput. Step 8 closes on 0 or -1 and treats anything else as a full
	/// farm.
	/// </summary>
	private int			inputRetCode = -1;
	
	/// <summary>
	/// Indexed by status.Sex for the birth message, so Sex is expected to be 0 or 1.
	/// </summary>
	private string[] sexStr = new string[] { "男", "女" };

	/// <summary>
	/// Stays null until recvHorseInfo runs, which keeps Update from spawning the effect early.
	/// </summary>
	private HorseBase.STATUS status;
	private bool didAddEffect;

	private bool didAddSNUI;
	private GameObject socialNetworking;
	
	/// <summary>
	/// Holds the mother's name, used in the header label and the birth message.
	/// </summary>
	private string parentName = string.Empty;
	
	/// <summary>
	/// True only when the server sends the string "1"; when the farm is full it chooses the
	/// extension offer over the sale page.
	/// </summary>
	private bool extensionFlag = false;

	private void Awake(){
		// カメラを探す
		camera3D = GameObject.Find ("Camera(3D)");
		
		// アンカー
		panelAnchorBottom = transform.Find( "Anchor(Bottom)" ).gameObject;
		panelAnchorUp = transform.Find("Anchor(Up)").gameObject;
		// 名前
		var goName = transform.Find("Anchor(Up)/Label(Name)").gameObject;
		nameLabel = goName.GetComponent<UILabel>();
	}
	
	private void Start () {
		// Restarts the BGM only when another track is playing, so a running birthday track is not
		// cut.
		if( SoundManager.getNowBgm() != SoundManager.BGM.BIRTHDAY )
			SoundManager.playBgm( SoundManager.BGM.BIRTHDAY );

		// 産まれた仔馬のステータス取得。
		var script0 = new HttpConnectionScriptGetPonyInfo();
		script0.initSendData();
		
		HttpConnection.CallBack scriptCallBack = recvHorseInfo;
		// Asynchronous, so everything tied to the foal waits for recvHorseInfo.
		LayerConnection.ConnectionStart( (HttpConnectionScriptBase)script0 ,scriptCallBack );
				
		// アンカーを入れる
		ResolutionSupport.entryAnchorBottom( panelAnchorBottom );
		ResolutionSupport.entryAnchorUp( panelAnchorUp );
		
		// モデルをワールド空間にインスタンス化
		GameObject worldGO = GameObject.Find("World");
		// Reuses an existing World root and its born child, creating either one when missing.
		// Every model in this scene sits under born, which OnDestroy removes.
		if(worldGO == null){
			worldGO = new GameObject();
			worldGO.name = "World";
		}
		Transform bornT = worldGO.transform.Find ("born");
		if(bornT == null){
			world = new GameObject();
			world.name = "born";
			world.transform.parent = worldGO.transform;
		}else{
			world = bornT.gameObject;
		}
		
		// カメラの位置調整
		camera3D.transform.localPosition = new Vector3(-2.3f,2.8f,4.8f);
		camera3D.transform.localEulerAngles = new Vector3(22,207,0);
		camera3D.transform.localScale = new Vector3(1,1,1);
		
		superCamera = camera3D.GetComponent <SuperCamera>();
		superCamera.FOV = 40f;
	}
	
	// 仔馬情報を受け取り
	public void recvHorseInfo( HttpConnectionScriptBase script ){
		var realScript = (HttpConnectionScriptGetPonyInfo)script;
		
		parentName = realScript.motherName;
		
		eponym = realScript.eponym;
		eponymPos = realScript.eponymPos;
		
		motherName = realScript.motherName;
		fatherName = realScript.fatherName;
		
		ownerName = realScript.ownerName;
		
		if (realScript.extensionFlag == "1")
			extensionFlag = true;
		
		// Only the first entry of the horse list is used.
		var horseInfo = realScript.horse[0] as Hashtable;
		
		HorseBase hb = HorseBase.createHorse<HorseBaby>( horseInfo, world.transform, "horseBabyHi" );

		var goHorse = hb.gameObject;

		status = hb.Status;
		horseId = status.Id;
		
		goHorse.transform.parent = world.transform;
		goHorse.transform.localPosition = new Vector3( -4.5f, 0.25f, 1.2f );
		goHorse.transform.eulerAngles = new Vector3(0,70,0);
		goHorse.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

		// Puts the foal on layer 8, the same layer given to the stable below.
		hb.changeLayer(8);
		

		// 名前 親馬名+今年の反動
		var name = "";
		name += UtilityProject.SexString[status.Sex];
		name += "0歳　";
		name += UtilityProject.getHorseHairColor(status.hairColor);
		name += "　";
		name += parentName;
		name += "の";
		name += (SingletonMonoBehaviour<DataManager>.Instance.calender.year % 100);
		
		nameLabel.text = name;

		// 厩舎モデルの作成
		GameObject stable = (GameObject)GameObject.Instantiate (Resources.Load("prefabs/home/Kyusha"));
		stable.transform.parent = world.transform;
		stable.transform.localPosition = new Vector3(0,0,0);
		stable.transform.localEulerAngles = new Vector3(0,0,0);
		stable.transform.localScale = new Vector3(1,1,1);
		stable.name = "stableModel";
		UtilityFunction.setlayer(stable,8);
		
		LightmapSupport.ChangeLightmap("Kyusha");

		var commentStr = "";

		// Hair colour 8 gets its own rare-coat message; every other colour names its coat through
		// getHorseHairColor.
		if (status.hairColor != 8) {
			commentStr += parentName + "が無事に出産しました！\n元気な" + UtilityProject.getHorseHairColor (status.hairColor) + "の" + sexStr[status.Sex] + "のコです。";
		} else {
			commentStr += parentName + "が無事に出産しました！\nなんと、珍しい白毛の" + sexStr[status.Sex] + "のコです！";
		}
	
		var img = "common_message_face_2_0";
		// callBackComment fires when this comment finishes, moving the step from 0 to 1.
		string[] messageStrArray = { commentStr, "", };
	
		commentObj = Comment.start( panelAnchorUp,-10f,messageStrArray,img ,true );
		
		if( commentObj != null ){
			commentObj.transform.localPosition = new Vector3(0,780,-10f);
			
			comment = commentObj.GetComponent<Comment>();
			comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
			comment.clearBackGround();
			comment.setCallBack( gameObject,"callBackComment" );
		}

		// Restarts the dialogue sequence from the birth text.
		commentStep = 0;
		
		SoundManager.playSe(SoundManager.SE.HORSE_CHILD_NEIGH);
	}
	
	void OnDestroy(){
		Destroy(GetComponent<NewBornParticleEffect>());

		if (socialNetworking != null)
			Destroy(socialNetworking);

		// Anchors are unregistered only when the application is not shutting down.
		if( !ApplicationDetector.IsApplicationQuitting ){
			ResolutionSupport.clearAnchorBottom( panelAnchorBottom );
			ResolutionSupport.clearAnchorUp( panelAnchorUp );
		}

		if ( superCamera != null ) {
			superCamera.FOV = 60f;
		}

		// Destroying the born root also removes the foal, stable and particle effect parented
		// under it.
		Destroy(world);
		world = null;
	}
	
	// シーンがアクティベートされた
	public void sceneActivated(){
		// Fetches the current crown name, which may have changed in the web view opened from
		// BornInput.
		var script0 = new HttpConnectionScriptGetEponymName();
		script0.initSendData();
		
		HttpConnection.CallBack scriptCallBack = recvEponymName;
		LayerConnection.ConnectionStart( (HttpConnectionScriptBase)script0 ,scriptCallBack );
	}
	
	// 冠名 情報を受け取り
	public void recvEponymName( HttpConnectionScriptBase script ){
		var realScript = (HttpConnectionScriptGetEponymName)script;
		
		eponym = realScript.eponym;
		eponymPos = realScript.eponymPos;
		
		// Relies on the naming panel existing, which is the case when the crown-name change was
		// started from it.
		input.crownName = eponym;
		input.crownPos = eponymPos;
		
		// Lets BornInput take the resolution lock again and refresh its crown label; its current
		// input text is kept.
		input.sceneActivated();
	}
	
	void Update () {

		if( !didAddEffect && status != null){
			// Runs once, on the first frame after status is known, and takes the particle colour
			// from rankCapacity.
			GameObject goEffect = (GameObject) GameObject.Instantiate(Resources.Load("prefabs/effects/newBorn/particleEffect"));
			goEffect.transform.localPosition = new Vector3(-4.3f, 1.8f, 0.7f);
			goEffect.transform.parent = world.transform;
			goEffect.name = "newBornParticleEffect";
			goEffect.GetComponent<NewBornParticleEffect>().colour = status.rankCapacity;
			didAddEffect = true;
		}
			
		// Dialogue state machine. Only even steps act, and each advances itself once; odd steps
		// wait for callBackComment or inputCallBack to add one. 0 birth text, 1 ability text, 3
		// clear skill window, 4 name input, 5 wait for name, 6 praise, 7 share buttons while it
		// shows, 8 close or full-farm flow.
		switch(commentStep){
		case 0:
			//　説明中
			break;
			
		case 1:
			Destroy(commentObj);
			
			// 能力判定
			var someStr = "";
			// someStr receives the unique-skill text. When it is not empty an extra window shows
			// it, and step 3 removes that window.
			var comment1 = UtilityProject.getComment(status.rankCapacity,out someStr);

			string[] messageStrArray = { comment1, "" };
			commentObj = Comment.start(panelAnchorUp,-10f,messageStrArray,"common_message_face_2_0" ,true );
			if( commentObj != null ){
				commentObj.transform.localPosition = new Vector3(0,780,-10f);
				comment = commentObj.GetComponent<Comment>();
				comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
				comment.clearBackGround();
				comment.setCallBack( gameObject, "callBackComment" );

				// unique skill 出現
				if( someStr.CompareTo( string.Empty ) != 0 ){
					comment.setWindow( someStr, "textures/born/BornAtlasPrefab" );
				}
			}

			//　アニメーション終了後SEスキル溢れ出る
			SoundManager.playSe(SoundManager.SE.SKILL_FOUND);
			
			// Moves to the waiting step 2 at once; the callBackComment from this comment then
			// makes it 3.
			commentStep++;
			break;
			
		case 2:
			//　スキルの解説待ち
			break;

		case 3:
			// ユニーク没スキル解除
			comment.resetWindow();
			commentStep++;
			break;
			
		// The panel reuses comment for its prompt, so the same window stays on screen while the
		// name is entered.
		case 4:
			// 名前の入力Layerを作成
			createNameInputLayer();
			
			commentStep++;
			break;
			
		case 5:
			// 名前の入力結果通知待ち
			break;

		case 6:
			Destroy(commentObj);

			string[] messageStrArray2 = {"[00FF00]" + status.Name + "[FFFFFF]ですか。\nいい名前ですね！","",};

			commentObj = Comment.start(panelAnchorUp,-10f,messageStrArray2,"common_message_face_2_0" ,true );
			if( commentObj != null ){
				commentObj.transform.localPosition = new Vector3(0,780,-10f);
				comment = commentObj.GetComponent<Comment>();
				comment.setWaitMode(Comment.WAIT_MODE.WINDOW);
				comment.clearBackGround();
				comment.setCallBack( gameObject, "callBackComment" );
			
				// Advances only when the comment window was created; otherwise step 6 runs again
				// on the next frame.
				commentStep++;
			}
			break;

		case 7:
			// Called on every frame of step 7, but the didAddSNUI guard creates the UI only once.
			// The step leaves 7 when the praise comment's callback fires.
			instantiateSocialNetworkingUI();
			break;
		case 8:
			// BornInput sends 0 and -1 when the name was accepted, so the scene closes; 100 or any
			// other value goes to the full-farm flow.
			if( inputRetCode == 0 || inputRetCode == -1 )
				close();
			else
				horseCountOver();
			// Step 9 is a resting state, so neither branch runs twice.
			commentStep++;
			break;
		case 9:
			break;
		}
	}
	
	// 名前入力レイヤーを作る
	private void createNameInputLayer(){
		inputObj = GameObject.Instantiate( Resources.Load("prefabs/layers/layerBorn/parts/BornInput") ) as GameObject;
		inputObj.transform.parent = panelAnchorUp.transform;
		inputObj.transform.localPosition = new Vector3(-0f,-114f,2.7f);
		inputObj.transform.eulerAngles = new Vector3(0,0,0);
		inputObj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		// InputLayerに必要なパラメータを入れる
		input = inputObj.GetComponent<BornInput>();
		// These assignments happen after BornInput's Awake, which ran during Instantiate and
		// cleared crownName. They come before its Start, which reads them.
		input.comment		= comment;
		input.sex			= status.Sex;
		input.age			= UtilityProject.getHorseAge(status.Age,0);
		input.horseId		= horseId;
		input.parentObj		= gameObject;
		// BornInput reports back through SendMessage to this method name on this object.
		input.callBackName	= "inputCallBack";
		input.breedingCountFlag = true;
		input.crownName		= eponym;
		input.crownPos		= eponymPos;
		input.motherName	= motherName;
		input.fatherName	= fatherName;
	}

	public void close()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true);
	}

	// コメント終了コールバック
	public void callBackComment(){
		// Shared by every comment window in the sequence; each call moves the state machine one
		// step.
		commentStep++;
	}
	
	// 牧場に空きがない
	private void horseCountOver(){
		// Removes the naming panel if it is still present, then reuses the current comment window
		// for the full-farm message.
		if( inputObj != null){
			Destroy(inputObj);
			inputObj = null;
		}
		ArrayList extension = new ArrayList();
		if (extensionFlag) {
			extension.Add("牧場に仔馬の空きがありませんね。");
		} else {
			extension.Add("牧場がいっぱいですね。残念ですが仔馬を一頭手放す必要があります。");
			extension.Add("");
		}
		string[] useStrArray = (string[])extension.ToArray(typeof(string)); 
		comment.setText(useStrArray);
		
		comment.resetCursor();
		comment.resetTouch();
		// Replaces callBackComment, so finishing this message no longer advances commentStep and
		// the flow continues in callBackHorseCountMax.
		comment.setCallBack( gameObject,"callBackHorseCountMax" );
	}

	private void callBackHorseCountMax(){
		if (extensionFlag) {
			// The extension question is asked only when extensionFlag is set; otherwise the
			// foal-sale page opens directly.
			Dialog.start( gameObject, -150, Dialog.STYLE.OK_NG, "牧場を拡張しますか？", "callBackExtensionDialog", null );
		} else {
			callFoalWebView();
		}
	}
	
	private void callBackExtensionDialog( Dialog.BUTTON ret ){
		if (ret == Dialog.BUTTON.OK) {
			SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "施設拡張";
			SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "extension/farm";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;

			// Like callFoalWebView, pops the current scene before pushing the web view, whereas
			// BornInput only disables it.
			SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView",false );
		} else {
			callFoalWebView();
		}
	}

	private void callFoalWebView()
	{
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "仔馬売却";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "horse/foal";
		// The foal-sale page gets a back button but no close button.
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;

		SingletonMonoBehaviour<SceneManager>.Instance.pop(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView",false );
	}
	
	private void inputCallBack(int retCode){
		// Stored for step 8. The name is copied into status so the name bar and the praise message
		// in step 6 show it.
		inputRetCode = retCode;
		var script = inputObj.GetComponent<BornInput>();
		status.Name = script.horseName;
		horseName = script.horseName;


		Destroy(inputObj);
		inputObj = null;
		
		// ホースネームバーを作る
		var hnb = (GameObject) GameObject.Instantiate (Resources.Load("prefabs/Common/CommonHorseNameBar"));
		hnb.transform.parent = panelAnchorUp.transform;
		hnb.transform.localPosition = new Vector3(0,290,-10);
		hnb.transform.localEulerAngles = new Vector3(0,0,0);
		hnb.transform.localScale = new Vector3(1,1,1);
		
		var hnbScript = hnb.GetComponent<HorseNameBar>();
		hnbScript.setStatus(status);

		nameLabel.text = "";
		
		// Moves from the waiting step 5 to 6.
		commentStep++;
	}

	private void instantiateSocialNetworkingUI(){
		// Guard so the per-frame call from step 7 creates the UI only once; OnDestroy removes it.
		if(!didAddSNUI){
			socialNetworking = (GameObject) GameObject.Instantiate(Resources.Load("prefabs/Common/socialNetworkingUI"));
			socialNetworking.name = "socialNetworking";
			socialNetworking.transform.parent = panelAnchorBottom.transform;
			socialNetworking.transform.localPosition = new Vector3(0, -275, -100);
			socialNetworking.transform.localScale = Vector3.one;
			socialNetworking.AddComponent<SNManager>().type = 2;
			
			didAddSNUI = true;
		}
	}
}
