/*
 * Plays the short scene shown after a breeding is confirmed. Awake takes the stallion and brood
 * mare models that the breeding layer left in DataManager's cut-scene info, gives each a shadow,
 * poses it and parents it to the bottom anchor. Start then schedules three timed steps by name.
 * They show the models, open a message comment at the top anchor, and finally reveal the tap
 * prompt and set tapEnable. TouchEvent acts only after that last step, and it returns to the farm
 * scene once.
 */
using UnityEngine;

public class LayerBreedingEffect : LayerBase {
	private GameObject	commentObj = null;
	private Comment		comment = null;

	private GameObject	anchorUp;
	private GameObject	anchorBottom;
	/// <summary>
	/// Stays false until DelayMethod3 runs, so taps during the first 0.8 seconds of the scene are
	/// ignored; TouchEvent clears it again after one accepted tap.
	/// </summary>
	private	bool		tapEnable = false;
	
	GameObject horseAdultHiMale;
	GameObject horseAdultHiFemale;
	
	[SerializeField]
	GameObject					pushButtonObject;	// 右下のタップを促すボタンオブジェクト
	
	private void Awake()
	{
		// The BGM is restarted only when a different track is playing, so a BIRTHDAY track that is
		// already running carries on uninterrupted.
		if( SoundManager.getNowBgm() != SoundManager.BGM.BIRTHDAY ){
			SoundManager.playBgm( SoundManager.BGM.BIRTHDAY, 1.0f );
		}
		// アンカーを取得
		anchorUp	= this.transform.Find( "AnchorUp" ).gameObject;
		anchorBottom= this.transform.Find( "AnchorBottom" ).gameObject;

		// レイヤーを解像度に合わせるように設定
		ResolutionSupport.entryAnchorUp( anchorUp, false );
		ResolutionSupport.entryAnchorBottom( anchorBottom, false );
		
		// The model was cloned inactive by layerBreedingMain before the scene change, so it stays
		// hidden here until DelayMethod1 activates it.
		horseAdultHiMale = SingletonMonoBehaviour<DataManager>.Instance.breedingCutSceneInfo.stallionModelObject;
		
		// ドロップシャドウのインスタンスを子オブジェクトとして産み落とす
		GameObject dropShadowObjMale = (GameObject)GameObject.Instantiate( Resources.Load("prefabs/horses/horseShadow") );
		dropShadowObjMale.transform.parent = horseAdultHiMale.transform;
		
		// 影オブジェクトのレイヤー指定
		dropShadowObjMale.layer = 10; // LayerMask : 10番目はcharacterim

		// 種馬モデルの設定
		horseAdultHiMale.transform.localPosition	= new Vector3( 100.0f  , -256.0f, -500.0f );
		horseAdultHiMale.transform.eulerAngles	= new Vector3( 10.0f, 214.0f,   5.0f );
		horseAdultHiMale.transform.localScale		= new Vector3( 200.0f, 200.0f, 200.0f );
		// 親子関係の変更
		horseAdultHiMale.transform.parent = anchorBottom.transform;
		
		
		
		// 繁殖牝馬モデルの設定
		horseAdultHiFemale = SingletonMonoBehaviour<DataManager>.Instance.breedingCutSceneInfo.broodMareModelObject;
		
		// ドロップシャドウのインスタンスを子オブジェクトとして産み落とす
		GameObject dropShadowObjFemale = (GameObject)GameObject.Instantiate( Resources.Load("prefabs/horses/horseShadow") );
		dropShadowObjFemale.transform.parent = horseAdultHiFemale.transform;
		
		// 影オブジェクトのレイヤー指定
		dropShadowObjFemale.layer = 10; // LayerMask : 10番目はcharacterim
		
		horseAdultHiFemale.transform.localPosition	= new Vector3( -90.0f  , -212.0f, -100.0f );
		horseAdultHiFemale.transform.eulerAngles	= new Vector3( 10.0f, 204.0f,   5.0f );
		horseAdultHiFemale.transform.localScale		= new Vector3( 190.0f, 190.0f, 190.0f );
		// 親子関係の変更
		horseAdultHiFemale.transform.parent = anchorBottom.transform;
	}
	// Use this for initialization
	private void Start()
	{
		// Invoke finds the methods by name, so renaming any DelayMethod without updating these
		// strings stops that step from running.
		Invoke( "DelayMethod1", 0.05f);
		
		Invoke( "DelayMethod2", 0.4f);
		
		Invoke( "DelayMethod3", 0.8f);
	}
	
	// 馬モデルを表示する演出
	private void DelayMethod1()
	{
		horseAdultHiMale.SetActive( true );
		horseAdultHiFemale.SetActive( true );
	}
	
	private void DelayMethod2()
	{
		string errorMessage = "種付けを行いました！\n来年3月が楽しみですね！";
		string[] str = { errorMessage };

		// コメントを出す
		setComment( str, new Vector3( 0.0f, 720.0f, -150.0f ), "common_message_face_2_0" );
	}
	
	private void DelayMethod3()
	{
		// タップを促すボタンを表示
		if( this.pushButtonObject != null ){
			this.pushButtonObject.SetActive(true);
		}
		
		this.tapEnable = true;
	}
	
	private void setComment( string[] strList, Vector3 pos, string character, Transform parent = null){
		if (parent == null)	{ parent = anchorUp.transform; }

		// プレファブを出す
		commentObj = Comment.start( parent.gameObject, pos.z, strList, character );
		commentObj.transform.localPosition = pos;

		// コールバックを登録
		comment = commentObj.GetComponent<Comment>();
		comment.setCallBack( this.gameObject, "callBackNext" );
		comment.setWaitMode( Comment.WAIT_MODE.WINDOW );
		// 半透明の影をなくすための処理
		comment.clearBackGround();
	}

	//---------------------------------------------------------------------------------------------- 
	private void callBackNext(){
	}
	
	private void TouchEvent()
	{
		if (SingletonMonoBehaviour<SceneManager>.Instance.IsSwitching()) { return; }
		
		if( tapEnable ){
			// 決定音を鳴らす
			SoundManager.playSe( SoundManager.SE.OK );
			
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopTillWithEnable( "sceneFarm(Clone)", true, true, true );
			
			tapEnable = false;
		}
	}
	
	private void OnDestroy()
	{
		ResolutionSupport.clearAnchorUp( anchorUp );
		ResolutionSupport.clearAnchorBottom( anchorBottom );

		base.OnDestroy();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
