/*
 * Shows a horse's training result panel. Awake loads the panel prefab under the Anchor(Up) object,
 * parks it off-screen, finds the rank, distance and arrow objects by name and gives each arrow a
 * TrainingArrowEffect. setDefaultHorseParam fills the panel with the before ranks and arrow levels
 * and stores the before and after values by stat name. Two seconds after Awake, initCoroutine
 * moves the panel into view, adds a scale tween and, when powerUpFlag is set, shows the after rank
 * for each changed stat and enables that stat's tween. The values are strings parsed at use, so
 * setDefaultHorseParam must run within those two seconds or parsing the empty after table throws.
 */
using UnityEngine;
using System.Collections;

public class TrainingInformation : MonoBehaviour
{
	/// <summary>
	/// Instance of the trainingInformation prefab. Rank sprites are found by name among its
	/// children whenever they change.
	/// </summary>
	GameObject informationWindow;

	public GameObject anchorUpObj;

	const int RANK_D		=	0;
	const int RANK_D_PLUS	=	1;
	const int RANK_C		=	2;
	const int RANK_C_PLUS	=	3;
	const int RANK_B		=	4;
	const int RANK_B_PLUS	=	5;
	const int RANK_A		=	6;
	const int RANK_AA		=	7;
	const int RANK_A_PLUS	=	8;
	const int RANK_S		=	9;
	const int RANK_SPLUS	=	10;
	const int RANK_SS		=	11;
	const int RANK_P		=	12;

	/// <summary>
	/// Arrow levels expected in the upArrow table. getArrowTexture maps each level to a sprite
	/// name, and 0 hides the arrow.
	/// </summary>
	const int ARROW_OFF = 0;
	const int ARROW_YELLOW = 1;
	const int ARROW_ORANGE = 2;
	const int ARROW_RED = 3;

	/// <summary>
	/// Keyed by stat name (speed, stamina, explosiveness, nature, temperament, gate, distance) to
	/// the arrow objects found in Awake.
	/// </summary>
	Hashtable arrows = new Hashtable();

	/// <summary>
	/// Uses the same keys, but distance holds the distance label rather than a rank sprite.
	/// </summary>
	Hashtable ranks = new Hashtable();

	/// <summary>
	/// Hold the raw values passed to setDefaultHorseParam. changeIconCoroutine parses and compares
	/// them pair by pair.
	/// </summary>
	Hashtable beforeRank = new Hashtable();
	Hashtable afterRank = new Hashtable();

	/// <summary>
	/// Clearing this before the two-second delay ends leaves the before values on screen.
	/// </summary>
	public bool powerUpFlag = true;

	void Awake()
	{
		// The name lookups below search the whole scene and run after this panel exists.
		informationWindow = (GameObject)Instantiate(Resources.Load("prefabs/training/trainingInformation"));
		
		// Throws if no active Anchor(Up) object is found, and replaces any value assigned to
		// anchorUpObj in the inspector.
		anchorUpObj = GameObject.Find("Anchor(Up)").gameObject;
		informationWindow.transform.parent = anchorUpObj.transform;
		informationWindow.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		// Parked at -1000, -1000 until initCoroutine moves it into view.
		informationWindow.transform.localPosition = new Vector3(-1000, -1000, 0);
		
		ranks["speed"]			= GameObject.Find("speedRank");
		ranks["stamina"]			= GameObject.Find("staminaRank");
		ranks["explosiveness"]	= GameObject.Find("explosivenessRank");
		ranks["nature"]			= GameObject.Find("natureRank");
		ranks["temperament"]	= GameObject.Find("temperamentRank");
		ranks["gate"]			= GameObject.Find("gateRank");
		ranks["distance"]			= GameObject.Find("distanceLabel");
		
		// Each arrow found here gets a TrainingArrowEffect below, and swapArrow later sets the
		// level on that effect.
		arrows["speed"]			= GameObject.Find("speedArrow");
		arrows["stamina"]		= GameObject.Find("staminaArrow");
		arrows["explosiveness"]	= GameObject.Find("explosivenessArrow");
		arrows["nature"]		= GameObject.Find("natureArrow");
		arrows["temperament"]	= GameObject.Find("temperamentArrow");
		arrows["gate"]			= GameObject.Find("gateArrow");
		arrows["distance"]			= GameObject.Find("distanceArrow");

		((GameObject)arrows["speed"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["stamina"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["explosiveness"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["nature"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["temperament"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["gate"]).AddComponent<TrainingArrowEffect>();
		((GameObject)arrows["distance"]).AddComponent<TrainingArrowEffect>();
		// Started by string name, so renaming initCoroutine stops it from starting without a
		// compile error.
		StartCoroutine("initCoroutine");
	}

	/// <summary>
	/// 馬のステータス画面を初期化する
	/// </summary>
	/// <param name="before">Before.</param>
	/// <param name="upArrow">Up arrow.</param>
	/// <param name="after">After.</param>
	public void setDefaultHorseParam(Hashtable before, Hashtable upArrow, Hashtable after)
	{

		// Each value is parsed from a string, so a missing key or non-numeric text throws before
		// the panel is filled. The after table is only stored here and is read in
		// changeIconCoroutine.
		setRankSprite(int.Parse(before["speed"] as string),
		              informationWindow.transform, "speedRank", "sdf");
		setRankSprite(int.Parse(before["stamina"] as string),
		              informationWindow.transform, "staminaRank", "sdf");
		setRankSprite(int.Parse(before["explosiveness"] as string),
		              informationWindow.transform, "explosivenessRank", "sdf");
		setRankSprite(int.Parse(before["nature"] as string),
		              informationWindow.transform, "natureRank", "sdf");
		setRankSprite(int.Parse(before["temperament"] as string),
		              informationWindow.transform, "temperamentRank", "sdf");
		setRankSprite(int.Parse(before["gate"] as string),
		              informationWindow.transform, "gateRank", "sdf");
		
		// Distance is shown as raw text instead of a rank sprite.
		GameObject distanceLabel = (GameObject)ranks["distance"];
		distanceLabel.GetComponent<UILabel>().text = before["distance"] as string;

		// Each level from 0 to 3 picks an arrow sprite or hides the arrow, and the same level goes
		// to the arrow's effect.
		swapArrow(((GameObject)arrows["speed"]),int.Parse(upArrow["speed"] as string));
		swapArrow(((GameObject)arrows["stamina"]),int.Parse(upArrow["stamina"] as string));
		swapArrow(((GameObject)arrows["explosiveness"]),int.Parse(upArrow["explosiveness"] as string));
		swapArrow(((GameObject)arrows["nature"]),int.Parse(upArrow["nature"] as string));
		swapArrow(((GameObject)arrows["temperament"]),int.Parse(upArrow["temperament"] as string));
		swapArrow(((GameObject)arrows["gate"]),int.Parse(upArrow["gate"] as string));
		swapArrow(((GameObject)arrows["distance"]),int.Parse(upArrow["distance"] as string));
		
		// The original objects are stored unparsed, so changeIconCoroutine parses each one again.
		beforeRank["speed"]			 = before["speed"];
		beforeRank["stamina"]			 = before["stamina"];
		beforeRank["explosiveness"]	 = before["explosiveness"];
		beforeRank["nature"]		 = before["nature"];
		beforeRank["temperament"]	 = before["temperament"];
		beforeRank["gate"]			 = before["gate"];
		beforeRank["distance"]		 = before["distance"];
		
		afterRank["speed"]			= after["speed"];
		afterRank["stamina"]		= after["stamina"];
		afterRank["explosiveness"]	= after["explosiveness"];
		afterRank["nature"]			= after["nature"];
		afterRank["temperament"]	= after["temperament"];
		afterRank["gate"]			= after["gate"];
		afterRank["distance"]			= after["distance"];
	}

	/// <summary>
	/// Inits Coroutine
	/// </summary>
	/// <returns>The coroutine.</returns>
	IEnumerator initCoroutine()
	{
		yield return new WaitForSeconds(2f);
		informationWindow.transform.localPosition = new Vector3(0, -370, 0);
		// A new TweenScale gets a 0.55 s duration, and its other settings keep the component's
		// defaults.
		TweenScale scale = informationWindow.AddComponent<TweenScale>();
		scale.duration = 0.55f;
		if(powerUpFlag){
			// This is a plain method, so all changed stats update in the same frame.
			changeIconCoroutine();
		}
	}
	/// <summary>
	/// Changes the icon Coroutine
	/// </summary>
	void changeIconCoroutine()
	{
		GameObject speedRank			= (GameObject)ranks["speed"];
		GameObject staminaRank			= (GameObject)ranks["stamina"];
		GameObject explosivenessRank	= (GameObject)ranks["explosiveness"];
		GameObject natureRank			= (GameObject)ranks["nature"];
		GameObject temperamentRank		= (GameObject)ranks["temperament"];
		GameObject gateRank				= (GameObject)ranks["gate"];
		GameObject distanceLabel = (GameObject)ranks["distance"];
		
		// Stats are compared as parsed integers, so "05" and "5" count as unchanged. Each rank
		// object must already carry a TweenScale, or enabling it throws.
		if(int.Parse(afterRank["speed"] as string) != int.Parse(beforeRank["speed"] as string))
		{
			setRankSprite(int.Parse(afterRank["speed"] as string),
			              informationWindow.transform, "speedRank", "sdf");
			((TweenScale)speedRank.GetComponent<TweenScale>()).enabled = true;
		}
		if(int.Parse(afterRank["stamina"] as string) != int.Parse(beforeRank["stamina"] as string))
		{
			setRankSprite(int.Parse(afterRank["stamina"] as string),
			              informationWindow.transform, "staminaRank", string.Empty);
			((TweenScale)staminaRank.GetComponent<TweenScale>()).enabled = true;
			
		}
		if(int.Parse(afterRank["explosiveness"] as string) != int.Parse(beforeRank["explosiveness"] as string))
		{
			setRankSprite(int.Parse(afterRank["explosiveness"] as string),
			              informationWindow.transform, "explosivenessRank", string.Empty);
			((TweenScale)explosivenessRank.GetComponent<TweenScale>()).enabled = true;
		}
		if(int.Parse(afterRank["nature"] as string) != int.Parse(beforeRank["nature"] as string))
		{
			setRankSprite(int.Parse(afterRank["nature"] as string),
			              informationWindow.transform, "natureRank", string.Empty);
			((TweenScale)natureRank.GetComponent<TweenScale>()).enabled = true;
		}
		if(int.Parse(afterRank["temperament"] as string) != int.Parse(beforeRank["temperament"] as string))
		{
			setRankSprite(int.Parse(afterRank["temperament"] as string),
			              informationWindow.transform, "temperamentRank", string.Empty);
			((TweenScale)temperamentRank.GetComponent<TweenScale>()).enabled = true;
		}
		if(int.Parse(afterRank["gate"] as string) != int.Parse(beforeRank["gate"] as string))
		{
			setRankSprite(int.Parse(afterRank["gate"] as string),
			              informationWindow.transform, "gateRank", string.Empty);
			((TweenScale)gateRank.GetComponent<TweenScale>()).enabled = true;
		}
		
		// Distance is compared as text, so any difference in wording counts as a change.
		if((afterRank["distance"] as string).CompareTo((beforeRank["distance"] as string)) != 0)
		{
			GameObject distanceLabel2 = (GameObject)ranks["distance"];
			distanceLabel2.GetComponent<UILabel>().text = afterRank["distance"] as string;
			((TweenScale)distanceLabel.GetComponent<TweenScale>()).enabled = true;
		}
	}
	


	/// <summary>
	/// テクスチャを変更する
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="textureName">Texture name.</param>
	private void swapTexture(GameObject gameObject, string textureName)
	{
		// The "off" name from getArrowTexture hides the object instead of changing its sprite, and
		// any other name reactivates the object first.
		if(textureName == "off")
		{
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive( true );
		}
		UISprite uiSprite = gameObject.GetComponent<UISprite>();
		// An object without a UISprite is only shown, and its sprite is left unchanged.
		if (uiSprite != null)
		{
			uiSprite.spriteName = textureName;
		}
	}

	private void swapArrow(GameObject gameObject, int textureName)
	{
		swapTexture(gameObject, getArrowTexture(textureName));
		TrainingArrowEffect effect = 
			(TrainingArrowEffect)gameObject.transform.GetComponent<TrainingArrowEffect>();
		if(effect != null)
		{
			// The effect receives the raw level, including 0 for a hidden arrow.
			effect.arrowType = textureName;
		}
	}

	/// <summary>
	/// Indexから、Textureを見つける
	/// </summary>
	/// <returns>The arrow texture.</returns>
	/// <param name="textureInt">Texture int.</param>
	string getArrowTexture(int textureInt)
	{
		
		switch(textureInt)
		{
			case ARROW_OFF:		return "off";
			case ARROW_YELLOW:	return "TrainingSelectArrow1";
			case ARROW_ORANGE:	return "TrainingSelectArrow2";
			case ARROW_RED:		return "TrainingSelectArrow3";
		}
		return null;
	}
	
	/// <summary>
	/// Indexから、Textureを見つける
	/// </summary>
	/// <returns>The arrow texture.</returns>
	/// <param name="textureInt">Texture int.</param>
	string getRankTexture(int textureInt)
	{
		
		// Maps rank codes to sprite names, e.g. 21 gives FarmStatusRankCPlus and 0 gives
		// FarmStatusRankP. Any other code returns null.
		switch(textureInt)
		{
			case 0:		return "FarmStatusRankP";
			case 10:	return "FarmStatusRankD";
			case 11:	return "FarmStatusRankDPlus";
			case 20:	return "FarmStatusRankC";
			case 21:	return "FarmStatusRankCPlus";
			case 30:	return "FarmStatusRankB";
			case 31:	return "FarmStatusRankBPlus";
			case 40:	return "FarmStatusRankA";
			case 42:	return "FarmStatusRankAA";
			case 41:	return "FarmStatusRankAPlus";
			case 50:	return "FarmStatusRankS";
			case 51:	return "FarmStatusRankSPlus";
			case 52:	return "FarmStatusRankSS";
			case 53:	return "FarmStatusRankSSPlus";
			case 60:	return "FarmStatusRankSSS";
		}
		return null;
	}

	/// <summary>
	/// マイルストーンのやり方、ランクによってテクスチャ変更する
	/// </summary>
	/// <param name="para">Para.</param>
	/// <param name="panelPara">Panel para.</param>
	/// <param name="spriteBase">Sprite base.</param>
	/// <param name="spritePlus">Sprite plus.</param>
	protected void setRankSprite(int para, Transform panelPara, string spriteBase, string spritePlus )
	{
		
		// A null panel makes the call do nothing.
		if (panelPara == null)
		{
			return;
		}

		// The sprite name comes from UtilityProject.getRankSpriteName, and an empty result leaves
		// the current sprite in place.
		string spriteBaseText = UtilityProject.getRankSpriteName( para );
		
		if (spriteBaseText.CompareTo(string.Empty) != 0)
		{
			// The child is found by name or path relative to the panel, and a missing child
			// throws.
			GameObject sprite = panelPara.Find( spriteBase ).gameObject;
			NGUISupport.changeSpriteImage( sprite, spriteBaseText, null );
		}
		
	}

}
