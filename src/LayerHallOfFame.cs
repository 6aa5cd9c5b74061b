/*
 * Shows a hall-of-fame screen for one horse: it requests the horse's data from the server, spawns
 * a stand and an animated horse model, and points the 3D camera at them. Start wires everything up
 * once, and the server callback later fills the info labels, rank and mark sprites, horse textures
 * and a cloned race-history list. Each frame, Update turns the camera around the horse. It also
 * lets a drag on the horse set that orbit and a drag on the info panel scroll with inertia and
 * clamping, and it maps the zoom slider to camera zoom and height. A coroutine crossfades to a
 * random clip every five seconds, and OnDestroy releases the camera and removes the spawned stand
 * and horse.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Attached to the spawned horse in Start; its only method is private and empty.
/// </summary>
public class AnimationHandler : MonoBehaviour {
	private void playAnimation() {
	}
}

public class LayerHallOfFame : MonoBehaviour {
	private GameObject horse;
	private GameObject cameraObj;
	private Camera cameraScp;
	/// <summary>
	/// Set while a press that began on the horse is held; downX and lastRot record where that drag
	/// started.
	/// </summary>
	private bool isDown = false;
	private float downX;
	private float downY;
	private float diffX;
	private float lastRot;
	private float lastY;
	private GameObject scrollable;
	private Camera camera2D;
	/// <summary>
	/// Set while a press that began on the info panel is held; downY, lastY and lastPoint drive the
	/// drag, and inertia carries the motion on after release.
	/// </summary>
	private bool scrollDown = false;
	private float inertia = 0.0f;
	private float diffY = 242;
	private float difference = 0.0f;
	private float lastPoint;
	/// <summary>
	/// Scroll y used while not dragging; it starts at the same value as sclStartPoint, the lowest
	/// position the clamp in Update allows.
	/// </summary>
	private float position = 314;
	private GameObject clipping;
	private string[] animationFileNames;
	/// <summary>
	/// Index of the clip played last; playNext never picks it twice in a row.
	/// </summary>
	public int lastAnimationIndex;
	private UISlider uiSlider;
	private SuperCamera superCamera;
	public string currentAnimationName = string.Empty;

	/// <summary>
	/// Subtracted from the clipping collider's height to give the highest scroll y; a collider 600
	/// high with the default 100 allows up to 500.
	/// </summary>
	public float scrollLimit = 100.0f;
	private float sclStartPoint = 314;
	
	void Start() {
		// Starts the server request; recieveHorseData handles the response and fills the labels,
		// textures and race list.
		retrieveHorseData();
		camera2D = GameObject.Find("Camera(GUI)").GetComponent<Camera>();
		cameraObj = GameObject.Find("Camera(3D)");
		cameraScp = cameraObj.GetComponent<Camera>();
		cameraScp.fieldOfView = 63;
		gameObject.transform.position = Vector3.zero;

		//load the stand
		GameObject hallOfFameStand = (GameObject)Instantiate(Resources.Load("prefabs/hallOfFame/hallOfFameStand"));
		hallOfFameStand.name = "hallOfFameStand";
		hallOfFameStand.transform.parent = GameObject.Find("World").transform;
		hallOfFameStand.transform.position = Vector3.zero;
		hallOfFameStand.transform.localScale = Vector3.one;
		
		//load the horse
		horse = (GameObject)Instantiate(Resources.Load("prefabs/horses/horseBody"));
		horse.name = "horse";
		horse.transform.parent = GameObject.Find("World").transform;
		// Places the horse 0.1 above and 0.2 further along z than the stand's cameraFocus point,
		// which the camera also targets.
		horse.transform.position = new Vector3(hallOfFameStand.transform.Find("cameraFocus").transform.position.x,hallOfFameStand.transform.Find("cameraFocus").transform.position.y+0.1f,hallOfFameStand.transform.Find("cameraFocus").transform.position.z+0.2f);
		horse.transform.localScale = Vector3.one;

		//preload all of the animations
		string path = "animations/horse/horseBody/";
		animationFileNames = new string[9];
		animationFileNames[0] = "horseBodyStandby";
		animationFileNames[1] = "horseBodyKubiNobasi";
		animationFileNames[2] = "horseBodyKubiSukosi";
		animationFileNames[3] = "horseBodyTailHappy";
		animationFileNames[4] = "horseBodyTailWhip";
		animationFileNames[5] = "horseBodyMigiAsiAge";
		animationFileNames[6] = "horseBodyKusa";
		animationFileNames[7] = "horseBodyHidariMuki";
		animationFileNames[8] = "horseBodyKubiBuruburu";

		//add the script for reading when the animation ends
		horse.AddComponent<AnimationHandler>();
		// Clips are chosen by playNext and the coroutine instead of starting on their own.
		horse.gameObject.GetComponent<Animation>().playAutomatically = false;

		//remove the default clip that comes with the animated horse
		horse.gameObject.GetComponent<Animation>().RemoveClip("Take 001");

		//iterate through all of the animation files, convert them to animation clips and import them
		for(int i = 0; i < animationFileNames.Length;i++) {
			// Each clip is loaded from the animations folder and registered on the horse's
			// Animation under its own file name, the same name playNext later passes to CrossFade.
			AnimationClip importedClip = (AnimationClip)Resources.Load(path + animationFileNames[i]);
			AnimationEvent evt = new AnimationEvent();
			evt.messageOptions = SendMessageOptions.DontRequireReceiver;
			importedClip.AddEvent(evt);
			horse.gameObject.GetComponent<Animation>().AddClip(importedClip,animationFileNames[i]);
		}

		// Starts the five-second random clip loop; see animationTimer.
		StartCoroutine("animationTimer");

		//create a collider around the horse
		BoxCollider c = horse.AddComponent<BoxCollider>();
		// Update's raycast through the 3D camera looks for this collider, by the object name
		// horse, to start an orbit drag.
		c.center = new Vector3(0.0f,0.8f,0.0f);
		c.size = new Vector3(4.0f,2f,4.0f);

		//set the camera's controller
		superCamera = cameraObj.GetComponent<SuperCamera>();
		superCamera.lookOffset = new Vector3(0.0f,-0.7f,0.0f);
		superCamera.targetObject = hallOfFameStand.transform.Find("cameraFocus");
		superCamera.stickToObject = true;
		superCamera.strictMode = true;
		
		//set the camera position
		superCamera.lookOffset = new Vector3(0,-0.66f,0);
		superCamera.stickyHeight = 3.35f;
		superCamera.stickyDistance = 20;
		superCamera.gameObject.transform.localPosition = new Vector3(0,5.57f,0);
		// Zoom and lookOffset here are only starting values; Update recomputes both from the
		// slider every frame, so with the slider at 1 they become 16 and -0.06 from the first
		// frame.
		superCamera.zoom = 25;

		//load the horse info GUI
		GameObject LayerHallOfFamehorseInfo = (GameObject)Instantiate(Resources.Load("prefabs/hallOfFame/hallOfFameHorseInfo"));
		LayerHallOfFamehorseInfo.name = "hallOfFameHorseInfo";
		LayerHallOfFamehorseInfo.transform.parent = gameObject.transform;
		LayerHallOfFamehorseInfo.transform.localScale = Vector3.one;

		//setup the zoom slider with listener
		GameObject sliderContainer = GameObject.Find("zoomSlider");
		sliderContainer.transform.localScale = Vector3.one;
		uiSlider = sliderContainer.transform.Find("Slider").GetComponent<UISlider>();
		// Starts the slider at its closest zoom; see the mapping at the end of Update.
		uiSlider.sliderValue = 1;

		//give the back button a listener.
		UIButtonMessage back = GameObject.Find("Button (back)").GetComponent<UIButtonMessage>();
		back.target = gameObject;
		// NGUI's button message calls exitSceneHandler on this component by name, so renaming that
		// method breaks the back button.
		back.functionName = "exitSceneHandler";

		//add collider to the clipping area and set up the scroll.
		clipping = GameObject.Find("horseInfo");
		scrollable = GameObject.Find("scrollable");
		// The panel needs a collider for Update's raycast through the GUI camera to detect a
		// scroll press; buildRaceHistory adds it again after rows are cloned.
		NGUITools.AddWidgetCollider(clipping);
	}

	/// <summary>
	/// Each frame removes any HorseBase found on the horse, stops early while clipping, scrollable
	/// or the 3D camera is missing, then adds 0.5 to the orbit, which is about 30 per second at 60
	/// frames per second and is overwritten while the horse is dragged.
	/// </summary>
	void Update () {

		//remove components that would have been added for this scene, but are not needed
		if(horse.GetComponent<HorseBase>() != null) Destroy(horse.GetComponent<HorseBase>());

		//if the objects don't exist, stop the update function
		if(clipping == null) {
			Debug.Log("null clipping");
			return;
		}
		
		if(scrollable == null) {
			Debug.Log("null scrollable");
			return;
		}
		
		if(cameraScp == null) {
			Debug.Log("Null cameraScript");
			return;
		}

		//cause the camera to go around the horse
		superCamera.stickyOrbit += 0.5f;
		
		if(Input.GetMouseButtonDown(0)) {
			// Two independent raycasts run on a press, one through the GUI camera for the info
			// panel and one through the 3D camera for the horse, so one click can start both a
			// scroll and an orbit.
			Ray ray;
			//if you clicked on the scroll area, enable down otherwise enable the camera orbit
			ray = camera2D.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 10, Color.red);

			RaycastHit hit;
			// Only the nearest collider hit counts; starting a scroll clears inertia and
			// difference so an earlier coast stops at once.
			if (Physics.Raycast (ray, out hit) && hit.collider.gameObject.name == "horseInfo") {
				scrollDown = true;
				inertia = 0.0f;
				difference = 0.0f;
				downY = Input.mousePosition.y;
			}
			
			ray = cameraScp.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
			
			if (Physics.Raycast (ray, out hit) && hit.collider.gameObject.name == "horse") {
				isDown = true;
				downX = Input.mousePosition.x;
				lastRot = superCamera.stickyOrbit;
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {
			//cuase the camera to stop orbiting and stand the horse to its last rotation.
			isDown = false;
			// The next drag's base is read from the horse's own y rotation, not from the camera's
			// orbit value.
			lastRot = horse.transform.eulerAngles.y;
			
			//if scrolling was happening, update the next position with the inertia based on the difference between last 2 mouse positions
			if(scrollDown) {
				// difference holds the pointer's y change over the last dragged frame, so a fast
				// flick at release carries on as inertia.
				inertia = difference;
				position = scrollable.transform.localPosition.y;
				scrollDown = false;
				lastY = scrollable.transform.localPosition.y;
			}
		}
		
		//if the camera is orbiting, make the stickyOrbit equal the desired rotation
		if(isDown) {
			// The orbit follows the pointer: pressing at x 400 and moving to 450 gives diffX -50,
			// so stickyOrbit becomes lastRot + 50.
			diffX = downX - Input.mousePosition.x;
			superCamera.stickyOrbit = lastRot - diffX;
		}

		//if scrollDown is true, update the scroll based on the difference
		if(scrollDown) {	
			// Content follows the pointer: dragging up 20 pixels gives diffY -20 and moves the
			// panel to lastY + 20.
			diffY = downY - Input.mousePosition.y;
			scrollable.transform.localPosition = new Vector3(horse.transform.localPosition.x,lastY - diffY,horse.transform.localPosition.z);
			difference = Input.mousePosition.y - lastPoint;
			lastPoint = Input.mousePosition.y;
		}

		//if the scroll is no longer down, continue moving the scroller until the inertia reaches zero.
		if(!scrollDown) {
			// Coasting: inertia shrinks by a factor of 0.9 each frame, so a release speed of 10
			// moves 10, 9, 8.1 and so on, adding up to almost 100 units in total.
			position += inertia;
			lastY = position;
			inertia *= 0.9f;
			scrollable.transform.localPosition = new Vector3(horse.transform.localPosition.x,position,horse.transform.localPosition.z);
		}

		//check if the scroll has gone past the top or bottom of the area, and if it has limit its position
		if(scrollable.transform.localPosition.y < sclStartPoint) {
			// The lower bound is sclStartPoint and the upper bound is the clipping collider's
			// height minus scrollLimit, so the collider rebuilt in buildRaceHistory sets how far
			// the list can scroll.
			scrollable.transform.localPosition = new Vector3(horse.transform.position.x,sclStartPoint,horse.transform.position.z);
			diffY = 0;
			lastY = sclStartPoint;
		}
		// Runs after the lower check, so if the upper bound falls below sclStartPoint it wins and
		// the panel sits at that bound.
		if(scrollable.transform.localPosition.y > clipping.GetComponent<BoxCollider>().size.y - scrollLimit) {
			lastY = diffY = clipping.GetComponent<BoxCollider>().size.y - scrollLimit;
			scrollable.transform.localPosition = new Vector3(horse.transform.position.x,lastY,horse.transform.position.z);
		}

		//read the sliders value, set the camera based on that value
		float value = uiSlider.sliderValue;
		superCamera.zoom = 28-(value*12);//28->16
		// Height follows zoom: the slider at 0 gives lookOffset.y -0.66 and at 1 gives -0.06.
		superCamera.lookOffset = new Vector3(superCamera.lookOffset.x,-0.66f+(value*0.6f),superCamera.lookOffset.z);

	}

	void OnDestroy() {
		// Releases the camera from the stand before the stand and horse are destroyed; both are
		// found by the names given to them in Start.
		superCamera.stickToObject = false;
		Destroy(cameraObj.GetComponent<BloomEffect>());

		GameObject stand = GameObject.Find("hallOfFameStand");
		Destroy(stand);
		GameObject aHorse = GameObject.Find("horse");
		Destroy(aHorse);
	}
	
	private void playNext() {
		// Redraws until the index differs from lastAnimationIndex; with nine clips, each draw
		// repeats the last clip about one time in nine.
		int animationIndex = (int)Mathf.Floor(UnityEngine.Random.value * animationFileNames.Length);
		while(animationIndex == this.lastAnimationIndex) {
			animationIndex = (int)Mathf.Floor(UnityEngine.Random.value * animationFileNames.Length);
		}
		currentAnimationName = animationFileNames[(int)Mathf.Floor(animationIndex)];
		
		
		// CrossFade blends into the new clip over two seconds.
		horse.gameObject.GetComponent<Animation>().CrossFade(currentAnimationName,2);	
		this.lastAnimationIndex = animationIndex;
	}
	
	private IEnumerator animationTimer() {
		playNext();
		// After five seconds the routine starts a fresh copy of itself and ends, so a new clip is
		// chosen every five seconds for as long as this component's coroutines run.
		yield return new WaitForSeconds(5.0f);
		StartCoroutine("animationTimer");
	}

	private void assignTextures(GameObject horse,int bodyColour,int headMark,int legFR,int legFL,int legBR,int legBL) {
		// Textures are applied only in the scene SceneMain; in any other scene the call does
		// nothing.
		if(Application.loadedLevelName == "SceneMain") {
			HorseBase.STATUS status = new HorseBase.STATUS();
			HorseBase horseBase = HorseBase.setHorse<HorseBase>(status,horse);
		
			//create dummy data when the body colour is zero
			if(bodyColour == 0) {
				// A body colour of 0 means no real data: the body value and all four leg values
				// are replaced with random ones, headMark is kept, and the result is logged.
				bodyColour = (int)Mathf.Floor(1+UnityEngine.Random.value*8);
				legFR = (int)Mathf.Floor(UnityEngine.Random.value*3);
				legFL = (int)Mathf.Floor(UnityEngine.Random.value*3);
				legBR = (int)Mathf.Floor(UnityEngine.Random.value*3);
				legBL = (int)Mathf.Floor(UnityEngine.Random.value*3);
				Debug.Log(horse.name + " DUMMY DATA: "+bodyColour+", " + headMark+", " + legFR+", " + legFL+", " + legBR+", " + legBL);
			}
			horseBase.setMaterialNakedBody(bodyColour);
			horseBase.setMaterialNakedMark(headMark,legFR,legFL,legBR,legBL);
		}
	}

	private void buildRaceHistory(System.Collections.Hashtable[] raceData) {
		// A null list adds no rows and leaves the template row in place.
		if(raceData == null) {
			return;
		}
		// The row named GameObject (listItem) is the template: each race gets a clone under the
		// same parent, 30 units lower per index, so row 0 sits where the template was, and the
		// template is destroyed afterwards.
		GameObject itemPrefab = GameObject.Find("GameObject (listItem)");
		
		for(int i = 0; i < raceData.Length ; i++) {
			GameObject dynamicItem = GameObject.Instantiate(itemPrefab) as GameObject;
			dynamicItem.transform.parent = itemPrefab.transform.parent.transform;
			dynamicItem.transform.localPosition = new Vector3(itemPrefab.transform.localPosition.x, itemPrefab.transform.localPosition.y - ((i)*30), itemPrefab.transform.localPosition.z);
			dynamicItem.transform.localScale = itemPrefab.transform.localScale;
			// A ground of "1" picks the first label and any other value the second; a rank of "1"
			// gets an NGUI red colour tag, others black.
			string ground = (raceData[i]["ground"] as string) == "1" ? "ダート" : "芝";
			string rankColor = (raceData[i]["rank"] as string) == "1" ? "[FF0000]" : "[000000]";
			dynamicItem.transform.Find("Label (age)").GetComponent<UILabel>().text = raceData[i]["age"] as string;
			dynamicItem.transform.Find("Label (month)").GetComponent<UILabel>().text = raceData[i]["date"] as string;
			dynamicItem.transform.Find("Label (race)").GetComponent<UILabel>().text = raceData[i]["name"] as string;
			dynamicItem.transform.Find("Label (rank)").GetComponent<UILabel>().text = rankColor + (raceData[i]["rank"] as string) + "着";
			dynamicItem.transform.Find("Label (type)").GetComponent<UILabel>().text = ground + (raceData[i]["distance"] as string);
			dynamicItem.transform.Find("Label (jockey)").GetComponent<UILabel>().text = raceData[i]["jockey_name"] as string;
		}
		Destroy(itemPrefab);
		
		//add collider to the clipping area
		clipping = GameObject.Find("horseInfo");
		scrollable = GameObject.Find("scrollable");
		// Sets up the collider again after the rows were added; Update reads this collider's
		// height for the upper scroll bound.
		NGUITools.AddWidgetCollider(clipping);
	}

	private void recieveHorseData(HttpConnectionScriptBase script) {
		// A null argument passes this cast and is caught by the check below.
		HttpConnectionScriptHallOfFame responceData = (HttpConnectionScriptHallOfFame)script;
		if(responceData == null) {
			Debug.LogWarning("Data was null");
			return;
		}

		GameObject.Find("Label (horse_name)").GetComponent<UILabel>().text = responceData.horseData["name"] as string;

		string sex = getSexString(responceData.horseData["sex"] as string);
		string colour = responceData.horseData["hair_colour"] as string;
		// int.Parse throws on a missing or non-numeric value, which ends this handler before the
		// later labels, textures and race list are set.
		string receiptionMoney = intToJPNMoneyString(int.Parse(responceData.horseData["reception_money"] as string));
		string totalMoney = intToJPNMoneyString(int.Parse(responceData.horseData["all_money"] as string));

		GameObject.Find("Label (genderAndColour)").GetComponent<UILabel>().text = sex +" "+ colour;
		GameObject.Find("Label (jockey)").GetComponent<UILabel>().text = "主戦機手："+responceData.jockeyName;
		GameObject.Find("Label (wins)").GetComponent<UILabel>().text = "成績："+(responceData.horseData["race_count"] as string)+"戦"+(responceData.horseData["race_win_count"] as string)+"勝";
		GameObject.Find("Label (earnings)").GetComponent<UILabel>().text = "収得賞金："+receiptionMoney;
		GameObject.Find("Label (winnings)").GetComponent<UILabel>().text = "総賞金："+totalMoney;


		// Expects a bracketed, comma-separated list of at least 16 numbers, read as four groups of
		// four for the rightGrass, leftGrass, rightDirt and leftDirt labels; "[1,0,2,12,...]"
		// makes the first line end in 01 00 02 12.
		string raceHistory = responceData.horseData["race_history_lr_td"] as string;
		raceHistory = raceHistory.Replace("[",string.Empty);
		raceHistory = raceHistory.Replace("]",string.Empty);
		string[] raceHistoryArray = raceHistory.Split(',');
		GameObject.Find("Label (rightGrass)").GetComponent<UILabel>().text = "右芝："+singleToDouble(raceHistoryArray[0])+" "+singleToDouble(raceHistoryArray[1])+" "+singleToDouble(raceHistoryArray[2])+" "+singleToDouble(raceHistoryArray[3]);
		GameObject.Find("Label (leftGrass)").GetComponent<UILabel>().text = "左芝："+singleToDouble(raceHistoryArray[4])+" "+singleToDouble(raceHistoryArray[5])+" "+singleToDouble(raceHistoryArray[6])+" "+singleToDouble(raceHistoryArray[7]);
		GameObject.Find("Label (rightDirt)").GetComponent<UILabel>().text = "右ダ："+singleToDouble(raceHistoryArray[8])+" "+singleToDouble(raceHistoryArray[9])+" "+singleToDouble(raceHistoryArray[10])+" "+singleToDouble(raceHistoryArray[11]);
		GameObject.Find("Label (leftDirt)").GetComponent<UILabel>().text = "左ダ："+singleToDouble(raceHistoryArray[12])+" "+singleToDouble(raceHistoryArray[13])+" "+singleToDouble(raceHistoryArray[14])+" "+singleToDouble(raceHistoryArray[15]);

		GameObject.Find("Label (distance)").GetComponent<UILabel>().text = responceData.horseData["distance"] as string;
		GameObject.Find("Label (growth)").GetComponent<UILabel>().text = responceData.horseData["growth"] as string;
		GameObject.Find("Label (aptitude)").GetComponent<UILabel>().text = responceData.horseData["aptitude"] as string;
		GameObject.Find("Label (style)").GetComponent<UILabel>().text = responceData.horseData["running_style"] as string;

		//set the sprites with rank values
		updateRank(GameObject.Find("Sprite (speedRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["speed"] as string));
		// Each stat sprite, speed included, goes through getRankTexture; a code without a mapping
		// leaves the sprite as it was.
		updateRank(GameObject.Find("Sprite (staminaRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["stamina"] as string));
		updateRank(GameObject.Find("Sprite (accelerationRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["accelerate"] as string));
		updateRank(GameObject.Find("Sprite (natureRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["temperament"] as string));
		updateRank(GameObject.Find("Sprite (temperamentRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["spirit"] as string));
		updateRank(GameObject.Find("Sprite (gateRank)").GetComponent<UISprite>(), int.Parse(responceData.horseData["gate"] as string));

		//set the sprites with mark values
		updateMark(GameObject.Find("Sprite (tight-cornering)").GetComponent<UISprite>(), int.Parse(responceData.horseData["small_turning_circle"] as string));
		// Mark values go through the thresholds in updateMark.
		updateMark(GameObject.Find("Sprite (clockwise-run)").GetComponent<UISprite>(), int.Parse(responceData.horseData["clockwise"] as string));
		updateMark(GameObject.Find("Sprite (anti-clockwise-run)").GetComponent<UISprite>(), int.Parse(responceData.horseData["anti_clockwise"] as string));
		updateMark(GameObject.Find("Sprite (bad-ground)").GetComponent<UISprite>(), int.Parse(responceData.horseData["bad_track"] as string));
		updateMark(GameObject.Find("Sprite (slope)").GetComponent<UISprite>(), int.Parse(responceData.horseData["slope"] as string));

		//set the textures for bodycolour and markings
		int speedTexture = int.Parse(responceData.horseData["hair_color"] as string);
		// hair_color here is a different key from the hair_colour text read above.
		int stamitnaTexture = int.Parse(responceData.horseData["head_whitespot"] as string);
		int accelerationRankTexture = int.Parse(responceData.horseData["leg_whitespot_fl"] as string);
		int natureRankTexture = int.Parse(responceData.horseData["leg_whitespot_fr"] as string);
		int temperamentRankTexture = int.Parse(responceData.horseData["leg_whitespot_bl"] as string);
		int gateRankTexture = int.Parse(responceData.horseData["leg_whitespot_br"] as string);

		// The six values are passed as body, head, front-right, front-left, back-right and
		// back-left, going by the keys they were read from, matching the parameter order of
		// assignTextures.
		assignTextures(horse,speedTexture,stamitnaTexture,natureRankTexture,accelerationRankTexture,gateRankTexture,temperamentRankTexture);
		buildRaceHistory(responceData.raceListData);
	}

	private void retrieveHorseData() {
		HttpConnectionScriptHallOfFame script = new HttpConnectionScriptHallOfFame();
		// The horse id is taken from the web view's scene change argument, and the response is
		// routed to recieveHorseData.
		JSONObject jsonObject = new JSONObject(SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg);
		JSONObject _send_jsonObject = GachaJSON.getByJsonToJSONObject(jsonObject, "horse_id");
		script.initSendData(_send_jsonObject.ToString());
		HttpConnection.CallBack callback = new HttpConnection.CallBack(recieveHorseData);
		LayerConnection.ConnectionStart(script, callback);
	}

	/// <summary>
	/// The input counts units of 万: 12345 gives 1億2345万G, 5000 gives 5000万G, and 0 or any negative
	/// value gives 0G.
	/// </summary>
	private string intToJPNMoneyString(int money) {
		string moneyString = string.Empty;
		if(money >= 10000) {
			moneyString += (money / 10000)+"億";
		}
		if(money > 0) {
			moneyString += (money % 10000) +"万";
		} else {
			moneyString += "0";
		}
		moneyString += "G";
		return moneyString;
	}
	
	private string singleToDouble(string d) {
		// Pads one-digit values with a leading zero: "7" gives "07", while "12" is returned
		// unchanged; float.Parse throws on non-numeric text.
		float value = float.Parse(d);
		if(value < 10) {
			return "0" + value.ToString();
		} else {
			return d;
		}
	}

	/// <summary>
	/// Maps the server's rank codes to sprite names; any other code returns null, which updateRank
	/// treats as no change.
	/// </summary>
	private string getRankTexture(int textureInt){
		switch (textureInt)
		{
		case 60:
			return "FarmStatusRankSSS";	
		case 53:
			return "FarmStatusRankSSPlus";	
		case 52:
			return "FarmStatusRankSS";	
		case 51:
			return "FarmStatusRankSPlus";	
		case 50:
			return "FarmStatusRankS";	
		case 42:
			return "FarmStatusRankAA";	
		case 41:
			return "FarmStatusRankAPlus";	
		case 40:
			return "FarmStatusRankA";	
		case 31:
			return "FarmStatusRankBPlus";	
		case 30:
			return "FarmStatusRankB";	
		case 21:
			return "FarmStatusRankCPlus";	
		case 20:
			return "FarmStatusRankC";	
		case 11:
			return "FarmStatusRankDPlus";	
		case 10:
			return "FarmStatusRankD";	
		case 0:
			return "FarmStatusRankP";	
		default:
			return null;
		}
	}
	
	private void getRankMarkIconTexture(int textureInt) {
	}

	private void updateRank(UISprite uiSprite,int rank) {
		string rankTexture = getRankTexture(rank);
		if(rankTexture != null) {
			uiSprite.spriteName = rankTexture;
			uiSprite.MakePixelPerfect();
		}
	}
	
		//FarmStatusRankTriangle
		//FarmStatusRankOK
		//FarmStatusRankGood
		//FarmStatusRankX
	private void updateMark(UISprite uiSprite,int mark) {
		string markTexture = string.Empty;
		// Thresholds: above 8 gives Good, 6 to 8 OK, 4 and 5 Triangle, and 3 or less X.
		if(mark > 8) markTexture = "FarmStatusRankGood";
		else if(mark > 5) markTexture = "FarmStatusRankOK";
		else if(mark > 3) markTexture = "FarmStatusRankTriangle";
		else markTexture = "FarmStatusRankX";
		if(markTexture != null) {
			uiSprite.spriteName = markTexture;
			uiSprite.MakePixelPerfect();
		}
	}
	
	private void exitSceneHandler() {
		// The back button pops the scene only in SceneMain; in any other scene it does nothing.
		if(Application.loadedLevelName == "SceneMain") {
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true,true,true);
		}
	}

	private string getSexString(string sex) {
		// "0" and any unknown or null value give 牡, "1" gives 牝, and "2" gives セ.
		string output = "牡";
		if(sex == "0") {
			output = "牡";
		} else if(sex == "1") {
			output = "牝";
		} else if(sex == "2") {
			output = "セ";
		}
		
		return output;
	}
}
