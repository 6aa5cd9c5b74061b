/*
 * Shows a race winner's result screen. Awake finds the labels and sprites under the up and bottom
 * anchors, registers those anchors with ResolutionSupport and adds a touch screen in front.
 * initialize then fills the labels from a WinnersCircleDataCommon record and picks class sprites
 * from the race rank. startReadJockeyImage requests the jockey face bundle, and
 * loadTextureCallBack puts that texture on the icon. initialize has to run before
 * startReadJockeyImage, because it sets jockeyNo; pushNext only raises pushNextFlag, which nothing
 * in this class reads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 優勝馬表示コンポーネント（生地画像仕様）
/// </summary>
public class RaceWinnersCircleCommon : MonoBehaviour {

	/*acceseble property*/
	public bool pushNextFlag
	{
		get{return _pushNextFlag;}
		set{_pushNextFlag = value;}
	}
	public string ret (string a)
	{ // Input
		return a;	 // Output 
	}
	
	/// <summary>
	/// Indexed directly by ws.sex in initialize, so a value outside 0 to 2 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public string[] sexString = {"牡","牝","セ"};
	/// <summary>
	/// initialize fills the keys ownerName, raceName and horseName; nothing in this class reads
	/// them back.
	/// </summary>
	public Hashtable snsHash = new Hashtable();
	
	/*globals*/
	private	bool			_pushNextFlag	= false;
	
	GameObject	anchorUpObj		= null;
	GameObject	anchorBottomObj	= null;
	GameObject	raceName		= null;
    GameObject  raceNameU       = null;
    GameObject  raceNameD       = null;
    GameObject  raceNameL       = null;
    GameObject  raceNameR       = null;
	GameObject	ownerName		= null;
	GameObject	horseName		= null;
	GameObject	jockeyName		= null;
	GameObject	sex				= null;
	GameObject	age				= null;
	GameObject	winCount		= null;
	GameObject	money			= null;
	GameObject	raceTitle		= null;
	GameObject	raceClass		= null;
	GameObject	horseClass		= null;
	
	/// <summary>
	/// Jockey ID as text, set by initialize and appended to the bundle name in
	/// startReadJockeyImage; it is null until initialize runs.
	/// </summary>
	string	jockeyNo;
	GameObject	jockeyAtlasObj	= null;
	
	//Ready behavior
	void Awake()
	{
		// Each of these Find calls must succeed, since calling .gameObject on a missing child
		// throws and stops Awake.
		anchorUpObj    = transform.Find("Anchor(Up)").gameObject;
		anchorBottomObj = transform.Find("Anchor(Bottom)").gameObject;
		ResolutionSupport.entryAnchorUp(anchorUpObj, false);
		ResolutionSupport.entryAnchorBottom(anchorBottomObj, false);
		
		Transform bg = transform.Find ("bg");
		bg.transform.localScale = new Vector3 (640.0f, 1400.0f, 1.0f);
		
		raceTitle      = anchorUpObj.transform.Find("raceTitle"        ).gameObject;
		raceName       = anchorUpObj.transform.Find("raceName"         ).gameObject;
        raceNameU      = anchorUpObj.transform.Find("raceName_u"       ).gameObject;
        raceNameD      = anchorUpObj.transform.Find("raceName_d"       ).gameObject;
        raceNameL      = anchorUpObj.transform.Find("raceName_l"       ).gameObject;
        raceNameR      = anchorUpObj.transform.Find("raceName_r"       ).gameObject;
		raceClass      = anchorUpObj.transform.Find("raceClass"        ).gameObject;
		horseClass     = anchorBottomObj.transform.Find("horseClass"       ).gameObject;
		ownerName      = anchorBottomObj.transform.Find("ownerName"        ).gameObject;
		horseName      = anchorBottomObj.transform.Find("horseName"        ).gameObject;
		jockeyName     = anchorBottomObj.transform.Find("jockeyName"       ).gameObject;
		sex            = anchorBottomObj.transform.Find("sex"              ).gameObject;
		age            = anchorBottomObj.transform.Find("age"              ).gameObject;
		winCount       = anchorBottomObj.transform.Find("winCount"         ).gameObject;
		money          = anchorBottomObj.transform.Find("money"            ).gameObject;
		
		// The touch screen is parented here and pushed to z -100 so it sits in front of the
		// content.
		GameObject screen = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonTouchScreen"));
		screen.transform.parent = transform;
		screen.transform.localScale = new Vector3(1f,1f,1f);
		screen.transform.localPosition = new Vector3(0f, 0f, -100f);
		
		TouchScreenSign ts = screen.GetComponent<TouchScreenSign>();
		ts.StartSign(3.0f, null);
	}
	
	void OnDestroy()
	{
		// Releases the anchors registered in Awake.
		ResolutionSupport.clearAnchorUp(anchorUpObj);
		ResolutionSupport.clearAnchorBottom(anchorBottomObj);
	}
	
	public void initialize(WinnersCircleDataCommon ws)
	{
		// Age shown on screen, derived from ws.age and the current calendar date.
		int genho = UtilityProject.getHorseAge(ws.age, SingletonMonoBehaviour<DataManager>.Instance.calender.date);
		snsHash["ownerName"] = ws.ownerName;
		snsHash["raceName"] = ws.raceName;
		snsHash["horseName"] = ws.horseName;

		// Concatenating with string.Empty turns the numeric ID into text.
		jockeyNo =  string.Empty + ws.jockeyID;

		horseName.transform.GetComponent<UILabel>().text = ws.horseName;
		raceName.transform.GetComponent<UILabel>().text  = ws.raceName;
        // The same race name goes into four more labels, raceName_u, _d, _l and _r.
        raceNameU.transform.GetComponent<UILabel>().text  = ws.raceName;
        raceNameD.transform.GetComponent<UILabel>().text  = ws.raceName;
        raceNameL.transform.GetComponent<UILabel>().text  = ws.raceName;
        raceNameR.transform.GetComponent<UILabel>().text  = ws.raceName;
		ownerName.transform.GetComponent<UILabel>().text = ws.ownerName;
		jockeyName.transform.GetComponent<UILabel>().text = ws.jockeyName;
		sex.transform.GetComponent<UILabel>().text = sexString[ws.sex];
		age.transform.GetComponent<UILabel>().text = string.Empty + genho + "歳";
		// For example, 12 races and 5 wins give "12戦5勝".
		winCount.transform.GetComponent<UILabel>().text = ws.raceTotalCount.ToString() + "戦" + ws.winCount.ToString () + "勝";
		
		// money counts 万 units, with 10000 of them per 億: 123456 gives "12億3456万G", 5000 gives
		// "5000万G", 20000 gives "2億0万G", and 0 or a negative value gives "0G".
		string moneyLabel = string.Empty;
		if(ws.money >= 10000)
		{
			moneyLabel += ws.money / 10000 + "億";
		}
		if(ws.money > 0)
		{
			moneyLabel += ws.money % 10000 + "万";
		}
		else
		{
			moneyLabel += "0";
		}
		moneyLabel += "G";
		money.transform.GetComponent<UILabel>().text = moneyLabel;
		
		string backgroundTextureName = RaceUtility.getRaceTitleBackgroundTextureName(ws.raceRank,ws.racetrackId);
		NGUISupport.changeSpriteImage(raceTitle, backgroundTextureName, null);
		// Fixed size applied after the sprite swap.
		raceTitle.transform.localScale = new Vector3(594, 154, 1);
		
		// className goes to raceClass next to the title and className2 to horseClass at the
		// bottom. Graded ranks use Open for horseClass, and any rank not listed keeps
		// FarmStatusClassNew for both.
		string className = "FarmStatusClassNew";
		string className2 = "FarmStatusClassNew";
		if(ws.raceRank == 6) // race.G3
		{
			className = "FarmStatusClassG3";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 7) // race.G2
		{
			className = "FarmStatusClassG2";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 8 || ws.raceRank == 12) // race.G1 or race.Derby
		{
			className = "FarmStatusClassG1";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 5) // race.Open
		{
			className = "FarmStatusClassOpen";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 4) // race.Whole
		{
			className = "FarmStatusClass1600";
			className2 = "FarmStatusClass1600";
		}
		else if (ws.raceRank == 3) // race.Half
		{
			className = "FarmStatusClass1000";
			className2 = "FarmStatusClass1000";
		}
		else if (ws.raceRank == 2) // race.Debut
		{
			className = "FarmStatusClass500";
			className2 = "FarmStatusClass500";
		}
		else if (ws.raceRank == 1) // race.New
		{
			className = "FarmStatusClassNoWin";
			className2 = "FarmStatusClassNoWin";
		}
		else if (ws.raceRank == 9) // race.JPNGIII
		{
			className = "FarmStatusClassJPN3";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 10) // race.JPNGII
		{
			className = "FarmStatusClassJPN2";
			className2 = "FarmStatusClassOpen";
		}
		else if (ws.raceRank == 11) // race.JPNGI
		{
			className = "FarmStatusClassJPN1";
			className2 = "FarmStatusClassOpen";
		}
		
		NGUISupport.changeSpriteImage(raceClass, className, null);
		NGUISupport.changeSpriteImage(horseClass, className2, null);
		float labelWidth = NGUISupport.getLabelWidth(raceName);
		// Puts raceClass half the race name label's width to the left of centre, so a 300-wide
		// label gives x = -150.
		raceClass.transform.localPosition = new Vector3(-labelWidth / 2, 342, -77);
	}
	
	/// <summary>
	/// Invoked by name through the LoadedCallback built in startReadJockeyImage. It uses only the
	/// first asset in the bundle and finds jockeyIconTex by a scene-wide name search.
	/// </summary>
	void loadTextureCallBack(Dictionary<string, object> i_parameter)
	{
		AssetBundle asset = (AssetBundle)i_parameter["Asset"];
		Texture tex = asset.LoadAsset(asset.GetAllAssetNames()[0]) as Texture;
		
		GameObject texObj = GameObject.Find ("jockeyIconTex").gameObject;
		
		NGUISupport.changeSimpleTextureImage(texObj, tex);
		texObj.transform.localScale = new Vector3(120, 132, 1);
		texObj.transform.SetLocalPositionZ(-80);
		// Ends the loading indicator that startReadJockeyImage started.
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
	}
	
	public void pushNext()
	{
		// Only sets the flag; no other work happens here.
		pushNextFlag = true;
	}

	public void startReadJockeyImage()
	{
		// Bundle name is the prefix plus jockeyNo, so jockey ID 15 gives "jockey-face-15".
		string path = "jockey-face-";
		path += jockeyNo;
		
		AssetBundleManager.LoadedCallback loadedCallback = new AssetBundleManager.LoadedCallback(
			gameObject,"loadTextureCallBack");
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(path, loadedCallback);
		
		// Paired with nowLoadingEnd in loadTextureCallBack, so the indicator stays up until the
		// texture arrives.
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
	}
	
}
