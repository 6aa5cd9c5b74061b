/*
 * Shows a quest reward dialog built from a Hashtable of strings. startReceive instantiates the
 * prefab, fills in the reward text and comment, and requests the item icon from an asset bundle
 * while the loading indicator is shown. setItemTexture, called back once the atlas loads, sets the
 * icon, ends the loading indicator and unlocks the OK button. OK, or the Android back key, either
 * opens a new dialog in quest state 3 or, in state 3, notifies a callback target; close then
 * shrinks the panel and destroys the object. Start and OnDestroy hold and release a touch guard
 * count for the dialog's lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogQuest : MonoBehaviour {
	private GameObject panelAnchorUp = null;
	private GameObject dlgObj = null;
	private int scaleFlag = 0;
	private int questState;
	private Hashtable table;
	private GameObject parentObj;
	private int step;
	private float posZ;

	// 受け取りのみの場合 === どこからでも表示できるように static にしてある
	public static void startReceive( GameObject obj, float z, Hashtable table )
	{
		GameObject prefab = Resources.Load("prefabs/Common/CommonDialogQuest") as GameObject;
		GameObject dlgObj = (GameObject)Instantiate( prefab );

		dlgObj.transform.parent = obj.transform;
		dlgObj.transform.localScale = new Vector3(1f, 1f, 1f);
		dlgObj.transform.localPosition = new Vector3( 0, 0 ,z );

		DialogQuest script = dlgObj.GetComponent<DialogQuest>();
		script.questState = int.Parse(table["quest_state"] as string);
		script.table = table;
		script.parentObj = obj;
		script.dlgObj = dlgObj;
		script.posZ = z;

		GameObject panel = dlgObj.transform.Find( "Panel" ).gameObject;
		SoundManager.playSe( SoundManager.SE.PRESENT_OPEN );
		GameObject Label = panel.transform.Find( "Label(title)" ).gameObject;
		UILabel label = Label.GetComponent<UILabel>();
		label.text = "";
		Label = panel.transform.Find( "Label(name)" ).gameObject;
		label = Label.GetComponent<UILabel>();
		label.text = "";
		Label = panel.transform.Find( "Label(lv)" ).gameObject;
		label = Label.GetComponent<UILabel>();
		label.text = "";
		Label = panel.transform.Find( "Label(reward)" ).gameObject;
		label = Label.GetComponent<UILabel>();
		label.text = "";

		// 報酬
		string name;
		name = table["img_name"] as string;
		// Keeps the 16 characters after the first five as the sprite name; an img_name shorter
		// than 21 characters makes Substring throw.
		name = name.Substring(5,16);
			
		string rewardNum="";
		int rewardInt = int.Parse( table["count"] as string );
		// A count of 0 or 1 leaves rewardNum empty. Example: count 3 with icon_item_100040 gives
		// "3P", and with an icon not named above gives "3個".
		if(rewardInt>1)
		{
			if( name == "icon_item_100040" )
			{
				rewardNum = "" + rewardInt + "P";
			}
			else if( name == "icon_item_100050" )
			{
				rewardNum = "" + rewardInt + "枚";
			}
			else
			{
				rewardNum = "" + rewardInt + "個";
			}
		}

		Label = panel.transform.Find( "Label(Recive)" ).gameObject;
		label = Label.GetComponent<UILabel>();

		label.text = "報酬としてプレゼントボックスに\n" +
			"「" + (table["quest_reward_name"] as string) + "」" +
				"が"+ rewardNum +"送られました。";

		// The callback target is the new dialog object, so setItemTexture runs on this dialog's
		// script once the atlas bundle has loaded. The nowLoadingStart below is balanced by
		// nowLoadingEnd there.
		AssetBundleManager.LoadedCallback setItemTextureCallback = new AssetBundleManager.LoadedCallback( dlgObj, "setItemTexture" );
		setItemTextureCallback.Parameter.Add ("TextureName", name);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad ("commonItemAtlas", setItemTextureCallback);
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

		// Keeps OK disabled until setItemTexture has put the icon in place.
		script.itemImageDisplayed = false;

		// panelAnchorUp was set by Awake during Instantiate, so it is already available here.
		GameObject CommentLabel = script.panelAnchorUp.transform.Find( "Comment/Label(Comment)" ).gameObject;
		UILabel commentLabelObj = CommentLabel.GetComponent<UILabel>();
		commentLabelObj.text = table["quest_reward_comment"] as string;

		GameObject cursor = script.panelAnchorUp.transform.Find( "Comment/messageCursor" ).gameObject;
		Destroy(cursor);

		if ((table["quest_reward_comment"] as string).CompareTo ("") == 0) {
			GameObject comment = script.panelAnchorUp.transform.Find ("Comment").gameObject;
			Destroy (comment);
		}
	}


	// Use this for initialization
	void Awake () {
		panelAnchorUp = gameObject.transform.Find( "Anchor(Up)" ).gameObject;
		scaleFlag = 0;
	}

	private bool itemImageDisplayed;
	private int touchIgnoreTime;

	void Start ()
	{
		// Balanced by the decrement in OnDestroy, which is skipped while the application is
		// quitting.
		++SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
		touchIgnoreTime = 10;

		ResolutionSupport.entryAnchorUp( panelAnchorUp, false );
	}

	void OnDestroy()
	{
		if( !ApplicationDetector.IsApplicationQuitting )
		{
			--SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
			ResolutionSupport.clearAnchorUp( panelAnchorUp );
		}
	}

	// Update is called once per frame
	void Update () {
		// Counts frames down from 10, so input is ignored just after the dialog opens and just
		// after OK.
		if( touchIgnoreTime > 0 ) {
			--touchIgnoreTime;
		}

		if( Application.platform == RuntimePlatform.Android &&
			touchIgnoreTime == 0 &&
			!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() )
		{
			if( Input.GetKeyUp(KeyCode.Escape) )
			{
				pushButtonOK();
			}
		}
	}

	public void setItemTexture( Dictionary<string, object> i_parameter ) {
		string textureName = (string)i_parameter["TextureName"];

		AssetBundle atlasAsset = (AssetBundle)i_parameter["Asset"];

		GameObject assetRef = (GameObject)atlasAsset.LoadAsset("commonItemAtlas", typeof (GameObject));

		//let's reload atlas.
		GameObject panel = gameObject.transform.Find( "Panel" ).gameObject;
		GameObject image = panel.transform.Find( "Sprite (Reward)" ).gameObject;
		NGUISupport.changeSpriteImage(image, textureName, assetRef);
		image.transform.localScale = new Vector3(100f, 100f, 1f);

		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
		itemImageDisplayed = true;
	}

	public void pushButtonOK() {
		// In state 2 this mutates the shared table to state "3" and opens a second dialog on the
		// same parent; this one then closes. In state 3 the table's callBackTarget receives
		// callBackFunc, or the parent receives calendarUpdate when no callBackFunc is given.
		if (itemImageDisplayed && touchIgnoreTime<=0) {
			touchIgnoreTime = 10;
			SoundManager.playSe( SoundManager.SE.OK );
			if (questState == 2) {
				table ["quest_state"] = "3";
				startReceive (parentObj, posZ, table);
			}
			if (questState == 3) {
				if (table.ContainsKey ("callBackFunc")) {
					// オーナーリスト専用の処理
					GameObject callBackTarget = (GameObject)table ["callBackTarget"];
					callBackTarget.SendMessage ((string)table ["callBackFunc"]);
				} else {
					parentObj.SendMessage ("calendarUpdate");
				}
			}
			close ();
		}
	}

	public void pushButtonBack() {
		if (step == 1) {
			Transform dlg = dlgObj.transform.Find ("Panel/Button(OK)");
			Vector3 pos = dlg.localPosition;
			pos.y = pos.y - 1500f;

			dlg.localPosition = pos;

			GameObject cursor = panelAnchorUp.transform.Find( "Comment/messageCursor" ).gameObject;
			Destroy(cursor);

			GameObject CommentLabel = panelAnchorUp.transform.Find( "Comment/Label(Comment)" ).gameObject;
			UILabel commentLabelObj = CommentLabel.GetComponent<UILabel>();

			commentLabelObj.text = table["quest_system_comment"] as string;
			step = 2;
		}
	}
	public void close()
	{
		GameObject obj = gameObject.transform.Find( "Panel" ).gameObject;
		TweenScale twScale = TweenScale.Begin( obj,
		  0.25f,
		  new Vector3(0f, 0f, 0f) );

		twScale.eventReceiver = gameObject;
		twScale.callWhenFinished = "tweenScaleFinish";
		// scaleFlag 2 makes tweenScaleFinish destroy the dialog when the shrink finishes.
		scaleFlag = 2;
	}

	/// <summary>
	/// When scaleFlag is 0, a finished tween is followed by a short tween back to full scale and
	/// the flag becomes 1. When it is 2, the object is destroyed.
	/// </summary>
	public void tweenScaleFinish( TweenScale scale ) {
		if (scaleFlag == 0) {
			TweenScale.Begin( scale.gameObject,
				0.1f,
				new Vector3(1f, 1f, 1f) );
			scaleFlag = 1;
		}

		if (scaleFlag == 2) {
			Destroy( gameObject );
		}
	}
}
