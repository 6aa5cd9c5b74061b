/*
 * Moves the race camera through a course-specific list of camera sets, using this object as a
 * trigger point on the track. Start finds the horses and the 3D camera, builds a course key (name,
 * terrain, length) from the race data, and loads two XML resources: a camera list of set ids and
 * the camera data for each set. The first set is applied at once. After that, Update checks
 * whether the leading horse is within areaRadius of the sensor. On a hit, parse applies the next
 * set, moves the sensor to that set's point and re-arms it. xmlIndex, findCameraSetList and
 * isActive carry the progress between these calls; near the end of the list a finish-line tracker
 * is added, and after the last set a replay is scheduled.
 */
using System.Text;
using System.Collections;
using System.Xml;
using System.Text.RegularExpressions;
using System;
using System.Globalization;
using UnityEngine;

public class RaceSensor : MonoBehaviour {
	public Transform target;
	/// <summary>
	/// Filled in Start with the first RaceUtility.HORSE_AMOUNT children of the "horses" object;
	/// addFinishLineTracker scans it for the player horse.
	/// </summary>
	public Transform[] horses;
	public RaceManager raceManager;
	/// <summary>
	/// Set by addFinishLineTracker; hitTestCircle measures from this horse once reactToPlayerOnly
	/// is on.
	/// </summary>
	public RaceHorse playerHorse;
	private RaceCamera raceCamera;
	/// <summary>
	/// Cleared by Update on a hit and set true again by parse after the sensor has moved, so each
	/// placement fires once; also picks the gizmo colour.
	/// </summary>
	public  bool isActive = true;
	/// <summary>
	/// Hit threshold, compared with a strict less-than: a horse at (3,0,4) from a sensor at the
	/// origin is exactly 5 away and does not trigger.
	/// </summary>
	private int areaRadius = 5;
	private string cameraDataString;
	/// <summary>
	/// Parsed cameraData resource; stays null until readXMLSettingsFiles loads it, and the parse
	/// methods only log an error while it is null.
	/// </summary>
	private XMLStringParser cameraDataXML;
	private XmlNodeList cameraSettingsList;
	private XmlNodeList sensorSettingsList;
	/// <summary>
	/// Defaults to 1 and is overwritten by the list's removeGate attribute; parse removes the gate
	/// once xmlIndex reaches it.
	/// </summary>
	private int gateRemovalIndex = 1;
	/// <summary>
	/// Index in findCameraSetList of the next set to apply; parse reads it and then increments it,
	/// so a value equal to the list length means every set has been used.
	/// </summary>
	public int xmlIndex = 0;
	/// <summary>
	/// Set inside waitTillReplay so detectIfLastNode starts that coroutine at most once.
	/// </summary>
	private bool replayAlreadySet = false;
	/// <summary>
	/// Holds the keys "name", "terrain" and "length" that readXMLSettingsFiles uses to find the
	/// camera list node.
	/// </summary>
	private Hashtable courseSpecifics;
	/// <summary>
	/// Trimmed cameraSet ids, in the order the sensor visits them.
	/// </summary>
	private string[] findCameraSetList;
	/// <summary>
	/// Turned on by addFinishLineTracker so that later hits are tested against the player horse
	/// instead of the leader.
	/// </summary>
	private bool reactToPlayerOnly = false;
	/// <summary>
	/// Keeps the non-slow-motion branch of detectIfLastNode from adding the tracker more than once.
	/// </summary>
	private bool addedTrackerOnce = false;
	private int racetrackId;

	/// <summary>
	/// Order matters here: raceManager must be found before initializeWithCourseData reads its race
	/// data, and courseSpecifics must exist before readXMLSettingsFiles runs. If the camera is
	/// missing, courseSpecifics stays null and the XML step only logs a warning.
	/// </summary>
	private void Start () {
		raceManager = GameObject.Find( "horses" ).GetComponent(typeof( RaceManager )) as RaceManager;

		Transform horsesGO = GameObject.Find( "horses" ).transform;
		if( horsesGO != null ) {
			horses = new Transform[RaceUtility.HORSE_AMOUNT];
			for (int i=0;i<RaceUtility.HORSE_AMOUNT;i++) {
				horses[i] = horsesGO.GetChild( i );
			}
		} else {
			Debug.LogWarning( "(Sensor.cs : Awake() +" + this.gameObject.name + ") The 'horses' prefab could not be found" );
		}
		GameObject cam = null;
		cam = GameObject.Find("Camera(3D)");
		if( cam != null ) {
			raceCamera = cam.GetComponent(typeof(RaceCamera)) as RaceCamera; 
			if( raceCamera != null ) {
				initializeWithCourseData();
			}
		} else {
			Debug.LogWarning( "No object called 'Camera3D' found" );
		}
		readXMLSettingsFiles();
	}
	
	/// <summary>
	/// Clearing isActive before updateCamera stops repeated hits while the horse is still inside
	/// the radius. If updateCamera returns early because the list is exhausted, the sensor stays
	/// inactive.
	/// </summary>
	private void Update () {
		if (isActive) {
			if ( hitTestCircle() == true ) {
				isActive = false;
				updateCamera();
			}
		}
	}
	
	/// <summary>
	/// Pressing space logs the sensor's local position as x, y and z elements, the same shape as
	/// the sensor node that parse reads.
	/// </summary>
	private void OnGUI () {
		Event keyEvent = Event.current;
		if( keyEvent.isKey && keyEvent.Equals(Event.KeyboardEvent("space"))) {
			Debug.Log( "\n" + this.gameObject.name );
			StringBuilder output = new StringBuilder();
			output.Append("<x>" + this.gameObject.transform.localPosition.x + "</x>\n");
			output.Append("<y>" + this.gameObject.transform.localPosition.y + "</y>\n");
			output.Append("<z>" + this.gameObject.transform.localPosition.z + "</z>");
			Debug.Log (output.ToString());
		}
	}

	private void OnDrawGizmos () {
		drawAreaGizmo ();
	}
	
	/// <summary>
	/// Maps the racetrack id to a course node name. Some ids share a name, and id 10 or any
	/// unlisted id leaves the name empty. The length key is "track" plus the course length, with
	/// "o" appended when inout is 1: length 1600 with inout 1 gives "track1600o". Turf ground gives
	/// terrain "grass"; every other ground value gives "dirt".
	/// </summary>
	public void initializeWithCourseData() {
		string name=string.Empty;
		string terrain=string.Empty;
		int racetrck_id=raceManager.raceData.raceData.racetrack_id;
		int courseLength = raceManager.courseLength;
		int dirtGrass = raceManager.raceData.raceData.ground;
		int inOut = raceManager.raceData.raceData.inout;
		// Kept for the showMeshFlag call that parse makes when the gate is removed.
		this.racetrackId=racetrck_id;
		switch( racetrck_id ) {
			case 0: 
				name = "courseSapporo"; 
				break;
			case 1:
				name = "courseHakodate"; 
				break;
			case 2:
				name = "courseFukushima"; 
				break;
			case 3:
				name = "courseNiigata"; 
				break;
			case 4:
				name = "courseTokyo"; 
				break;
			case 5:
				name = "courseNakayama"; 
				break;
			case 6:
				name = "courseChukyo"; 
				break;
			case 7:
				name = "courseKyoto"; 
				break;
			case 8:
				name = "courseHanshin"; 
				break;
			case 9:
				name = "courseKokura"; 
				break;
			case 10:
				Debug.LogError( "No course @ 10" ); 
				break;
			case 11:
				name = "courseMeydan"; 
				break;
			case 12:
				name = "courseLongChamp"; 
				break;
			case 13:
				name = "courseFunabashi"; 
				break;
			case 14:
				name = "courseOi"; 
				break;
			case 15:
				name = "courseOi";
				break;
			case 16:
				name = "courseKawasaki"; 
				break;
			case 17:
				name = "courseKawasaki";
				break;
			case 18:
				name = "courseMorioka"; 
				break;
			case 19:
				name = "courseUrawa"; 
				break;
			case 20:
				name = "courseSeoul"; 
				break;
			case 21:
				name = "coursePusan"; 
				break;
			case 22:
				name = "courseJeju"; 
				break;
			case 23:
				name = "courseSeoul";
				break;
			case 24:
				name = "coursePusan";
				break;
			case 25:
				name = "courseJeju";
				break;
			case 26:
				name = "courseSantaanita"; 
				break;
			case 27:
				name = "courseShatin"; 
				break;
			case 28:
				name = "courseAscot"; 
				break;
			case 29:
				name = "courseMonbetsu"; 
				break;
			case 30:
				name = "courseMonbetsu";
				break;
			case 31:
				name = "courseEpsom";
				break;
			case 32:
				name = "courseGulfstreamPark"; 
				break;
			default:
				break;
		}
		StringBuilder courseLengthToStr = new StringBuilder();
		courseLengthToStr.Append("track" + courseLength.ToString() );
		if( inOut == 1 ) {
			courseLengthToStr.Append("o");
		}
		if( dirtGrass == (int)RaceUtility.COURSETYPE.COURSE_TURF ) {
			terrain = "grass";
		} else {
			terrain = "dirt";
		}
		courseSpecifics = new Hashtable();
		courseSpecifics["name"] = name;
		courseSpecifics["terrain"] = terrain; 
		courseSpecifics["length"] = courseLengthToStr.ToString(); 
	}

	/// <summary>
	/// Sets the index to the last camera set and checks for the last node.
	/// </summary>
	public void setIndexToLast() {
		// Only moves the index and runs the end-of-list checks; no camera set is applied. In the
		// non-slow-motion branch, landing on Length-1 adds the finish-line tracker once.
		this.xmlIndex = this.findCameraSetList.Length-1;
		detectIfLastNode();
		return; 
	}
	
	private void updateCamera() {
		// Example: with four ids, xmlIndex 4 logs this message and returns without touching the
		// camera or re-arming the sensor.
		if( xmlIndex > findCameraSetList.Length-1 ) {
			Debug.Log ("Exceeded bounds - race reached the end of the cameraSet list");
			return;
		}
		Hashtable tempCameraSettings = parse();
		if( tempCameraSettings != null ) {
			if( raceCamera != null ) {
				// The parsed table goes straight to the camera's auto mode with no forced look-at
				// mode.
				raceCamera.updateAutoCamera( tempCameraSettings, RaceCamera.FORCE_APPLY_LOOKAT_MODE.NONE, true );
			} else {
				Debug.LogWarning( "(Sensor) raceCamera was not set to an instance of an object" );
			}
		} else {
			Debug.LogWarning( "(Sensor) Could not load from camera settings file" );
		}
		
	}
	
	/// <summary>
	/// Both distances are full 3D distances between local positions, so height differences count
	/// too.
	/// </summary>
	private bool hitTestCircle() {
		if( raceCamera == null ) {
			Debug.LogWarning( "(Sensor) raceCamera is null" );
			return false;
		}
		
		// Even in player-only mode a hit still requires the camera to have a leading horse. A
		// player hit also switches to the after-goal camera and phase before returning.
		if( reactToPlayerOnly ) {
			if( raceCamera.leadingHorse != null ) {
				float playerDistance = Vector3.Distance( playerHorse.self.transform.localPosition, this.transform.localPosition );
				
				if( playerDistance < this.areaRadius ) { 
					setAfterGoalConditions();
					return true; 
				}
			}
		} else {
			if( raceCamera.leadingHorse != null ) {
				float leaderDistance = Vector3.Distance( raceCamera.leadingHorse.self.transform.localPosition, this.transform.localPosition );
				
				if( leaderDistance < this.areaRadius ) { 
					// Records which horse triggered this placement.
					target = raceCamera.leadingHorse.self.transform;
					return true; 
				}
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Draws a square with side twice areaRadius on the XZ plane at the sensor's height. For radius
	/// 5 at (10,0,20), x runs from 5 to 15 and z from 15 to 25. The square encloses the radius that
	/// hitTestCircle tests. It is white while armed and black after triggering.
	/// </summary>
	private void drawAreaGizmo() {
		float[] topLeft = new float[2] { this.transform.localPosition.x+this.areaRadius, this.transform.localPosition.z+this.areaRadius };
		float[] bottomRight = new float[2] { this.transform.localPosition.x-this.areaRadius, this.transform.localPosition.z-this.areaRadius };
		float[] topRight = new float[2] { this.transform.localPosition.x+this.areaRadius, this.transform.localPosition.z-this.areaRadius };
		float[] bottomLeft = new float[2] { this.transform.localPosition.x-this.areaRadius, this.transform.localPosition.z+this.areaRadius };
		Vector3 v0 = new Vector3( bottomRight[0], this.transform.localPosition.y, bottomRight[1] );
		Vector3 v1 = new Vector3( bottomLeft[0], this.transform.localPosition.y, bottomLeft[1] );
		Vector3 v2 = new Vector3( topLeft[0], this.transform.localPosition.y, topLeft[1] );
		Vector3 v3 = new Vector3( topRight[0], this.transform.localPosition.y, topRight[1] );
		if(this.isActive) {
			Gizmos.color = Color.white;
		} else {
			Gizmos.color = Color.black;
		}
		Gizmos.DrawLine( v0, v1 ); 
		Gizmos.DrawLine( v0, v3 );
		Gizmos.DrawLine( v3, v2 );
		Gizmos.DrawLine( v1, v2 );
	}
	
	/// <summary>
	/// Applies the set named by findCameraSetList[xmlIndex]. A missing node or element leads to a
	/// NullReferenceException, and a malformed number makes float.Parse or bool.Parse throw. On
	/// success the sensor moves to the set's sensor point, is re-armed and the index advances.
	/// </summary>
	private Hashtable parse() {
		Hashtable settings = new Hashtable();
		if( cameraDataXML != null ) {
			// The set is matched by its id attribute through an XPath query built from the list
			// entry.
			XmlNode cameraSet = cameraDataXML.nodeFromPath("/root/cameraSet[@id='" + findCameraSetList[xmlIndex] + "']");
			Debug.Log( "Find: " + findCameraSetList[xmlIndex] );
			XmlElement cam = cameraSet["camera"];
			settings["position"] = new Vector3(
				float.Parse( ((XmlNode)cam["position"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["z"].InnerText, CultureInfo.InvariantCulture ) );
			settings["rotation"] = new Vector3(
				float.Parse( ((XmlNode)cam["rotation"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["z"].InnerText, CultureInfo.InvariantCulture ) );

			// Zoom params
			settings["autoZoom"] = bool.Parse(((XmlNode)cam["zoom"])["auto"].InnerText);
			settings["start"] = float.Parse( ((XmlNode)cam["zoom"])["start"].InnerText, CultureInfo.InvariantCulture );
			settings["end"] = float.Parse( ((XmlNode)cam["zoom"])["end"].InnerText, CultureInfo.InvariantCulture );
			settings["time"] = float.Parse(((XmlNode)cam["zoom"])["time"].InnerText, CultureInfo.InvariantCulture);
			settings["delay"] = float.Parse( ((XmlNode)cam["zoom"])["delay"].InnerText, CultureInfo.InvariantCulture );

			// Need set of zoom params if not auto zoom
			if (!(bool)settings["autoZoom"]) {
				// Reads set0, set1 and so on until the first missing index. Given set0, set1 and
				// set3, only set0 and set1 are read, each into a nested table of end, time and
				// delay attributes.
				for (int i = 0; (((XmlNode) cam["zoom"])["set"+i] != null); ++i) {
					settings["set"+i] = new Hashtable();
					((Hashtable)settings["set"+i])["end"] = float.Parse(((XmlNode)(((XmlNode)cam["zoom"])["set"+i])).Attributes["end"].Value, CultureInfo.InvariantCulture);
					((Hashtable)settings["set"+i])["time"] = float.Parse(((XmlNode)(((XmlNode)cam["zoom"])["set"+i])).Attributes["time"].Value, CultureInfo.InvariantCulture);
					((Hashtable)settings["set"+i])["delay"] = float.Parse(((XmlNode)(((XmlNode)cam["zoom"])["set"+i])).Attributes["delay"].Value, CultureInfo.InvariantCulture);
				}
			}

			// The "move" key holds the sticky flag, not a position.
			settings["move"] = bool.Parse(((XmlNode)cam["move"])["sticky"].InnerText);
			settings["stickyDistance"] = float.Parse(((XmlNode)cam["move"])["stickyDistance"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyHeight"] = float.Parse(((XmlNode)cam["move"])["stickyHeight"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyOrbit"] = float.Parse(((XmlNode)cam["move"])["stickyOrbit"].InnerText, CultureInfo.InvariantCulture);
			settings["look"] = bool.Parse(((XmlNode)cam["look"])["auto"].InnerText);
			settings["target"] = float.Parse(((XmlNode)cam["look"])["target"].InnerText, CultureInfo.InvariantCulture);
			settings["endY"] = float.Parse(((XmlNode)cam["look"])["endY"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetX"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["x"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetY"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["y"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetZ"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["z"].InnerText, CultureInfo.InvariantCulture);
			XmlElement _sensor = cameraSet["sensor"];
			// Moving the sensor here is what places the next trigger point for hitTestCircle.
			this.gameObject.transform.localPosition = new Vector3(
				float.Parse(((XmlNode)_sensor["x"]).InnerText, CultureInfo.InvariantCulture),
				float.Parse(((XmlNode)_sensor["y"]).InnerText, CultureInfo.InvariantCulture),
				float.Parse(((XmlNode)_sensor["z"]).InnerText, CultureInfo.InvariantCulture) );
			// Runs on every parse at or past the removeGate index, so the gate lookup and
			// showMeshFlag repeat; the null check covers the gate object no longer being found.
			if( this.xmlIndex >= this.gateRemovalIndex ) {
				GameObject gateObject = GameObject.Find( "gate" );
				if( gateObject != null ) {
					RaceGate gate = (RaceGate)gateObject.GetComponent(typeof( RaceGate ));
					gate.destroyGate();
				}
				RaceAllManager.showMeshFlag( false, racetrackId );
			}
			// Re-arms the sensor at its new position.
			isActive = true;
			xmlIndex++;
			// After the increment, equality means the set just parsed was the last one. With 5
			// ids, parsing index 4 sets xmlIndex to 5 and forces target to 0.
			if (xmlIndex==findCameraSetList.Length) {
				settings["target"]=0.0f;
			}
		} else {
			Debug.LogError( "(Sensor) camera settings data was null" );
		}
		// Runs after the increment and even when no camera data is loaded, so the end-of-list
		// checks see the advanced index.
		detectIfLastNode();
		return settings;
	}
	
	/// <summary>
	/// Reads the same fields as parse except the numbered zoom sets. The sensor point is returned
	/// under "sensorPosition" instead of moving the sensor, and xmlIndex is left alone. Without
	/// data the returned table is empty.
	/// </summary>
	private Hashtable parseSkipCameraSettings( string skipCameraSettingsString ) {
		Hashtable settings = new Hashtable();
		if( cameraDataXML != null ) {
			XmlNode cameraSet = cameraDataXML.nodeFromPath( "/root/cameraSet[@id='" + skipCameraSettingsString  + "']" );
			XmlElement cam = cameraSet["camera"];
			settings["position"] = new Vector3(
				float.Parse( ((XmlNode)cam["position"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["z"].InnerText, CultureInfo.InvariantCulture ) );
			settings["rotation"] = new Vector3(
				float.Parse( ((XmlNode)cam["rotation"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["z"].InnerText, CultureInfo.InvariantCulture ) );
			settings["autoZoom"] = bool.Parse(((XmlNode)cam["zoom"])["auto"].InnerText);
			settings["start"] = float.Parse( ((XmlNode)cam["zoom"])["start"].InnerText, CultureInfo.InvariantCulture );
			settings["end"] = float.Parse( ((XmlNode)cam["zoom"])["end"].InnerText, CultureInfo.InvariantCulture );
			settings["time"] = float.Parse(((XmlNode)cam["zoom"])["time"].InnerText, CultureInfo.InvariantCulture);
			settings["delay"] = float.Parse( ((XmlNode)cam["zoom"])["delay"].InnerText, CultureInfo.InvariantCulture );
			settings["move"] = bool.Parse(((XmlNode)cam["move"])["sticky"].InnerText);
			settings["stickyDistance"] = float.Parse(((XmlNode)cam["move"])["stickyDistance"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyHeight"] = float.Parse(((XmlNode)cam["move"])["stickyHeight"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyOrbit"] = float.Parse(((XmlNode)cam["move"])["stickyOrbit"].InnerText, CultureInfo.InvariantCulture);
			settings["look"] = bool.Parse(((XmlNode)cam["look"])["auto"].InnerText);
			settings["target"] = float.Parse(((XmlNode)cam["look"])["target"].InnerText, CultureInfo.InvariantCulture);
			settings["endY"] = float.Parse(((XmlNode)cam["look"])["endY"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetX"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["x"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetY"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["y"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetZ"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["z"].InnerText, CultureInfo.InvariantCulture);
			XmlElement _sensor = cameraSet["sensor"];
			settings["sensorPosition"] = new Vector3(
				float.Parse(((XmlNode)_sensor["x"]).InnerText, CultureInfo.InvariantCulture),
				float.Parse(((XmlNode)_sensor["y"]).InnerText, CultureInfo.InvariantCulture),
				float.Parse(((XmlNode)_sensor["z"]).InnerText, CultureInfo.InvariantCulture) );
		} else {
			Debug.LogError( "(Sensor) skip camera settings data was null for " + skipCameraSettingsString );
		}
		return settings;
	}

	/// <summary>
	/// Like the skip version, but it reads no sensor point at all.
	/// </summary>
	private Hashtable parseReplayCameraSettings( string replayCameraSettingsString ) {
		Hashtable settings = new Hashtable();
		if( cameraDataXML != null ) {
			XmlNode cameraSet = cameraDataXML.nodeFromPath( "/root/cameraSet[@id='" + replayCameraSettingsString  + "']" );
			XmlElement cam = cameraSet["camera"];
			settings["position"] = new Vector3(
				float.Parse( ((XmlNode)cam["position"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["position"])["z"].InnerText, CultureInfo.InvariantCulture ) );
			settings["rotation"] = new Vector3(
				float.Parse( ((XmlNode)cam["rotation"])["x"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["y"].InnerText, CultureInfo.InvariantCulture ),
				float.Parse( ((XmlNode)cam["rotation"])["z"].InnerText, CultureInfo.InvariantCulture ) );
			settings["autoZoom"] = bool.Parse(((XmlNode)cam["zoom"])["auto"].InnerText);
			settings["start"] = float.Parse( ((XmlNode)cam["zoom"])["start"].InnerText, CultureInfo.InvariantCulture );
			settings["end"] = float.Parse( ((XmlNode)cam["zoom"])["end"].InnerText, CultureInfo.InvariantCulture );
			settings["time"] = float.Parse(((XmlNode)cam["zoom"])["time"].InnerText, CultureInfo.InvariantCulture);
			settings["delay"] = float.Parse( ((XmlNode)cam["zoom"])["delay"].InnerText, CultureInfo.InvariantCulture );
			settings["move"] = bool.Parse(((XmlNode)cam["move"])["sticky"].InnerText);
			settings["stickyDistance"] = float.Parse(((XmlNode)cam["move"])["stickyDistance"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyHeight"] = float.Parse(((XmlNode)cam["move"])["stickyHeight"].InnerText, CultureInfo.InvariantCulture);
			settings["stickyOrbit"] = float.Parse(((XmlNode)cam["move"])["stickyOrbit"].InnerText, CultureInfo.InvariantCulture);
			settings["look"] = bool.Parse(((XmlNode)cam["look"])["auto"].InnerText);
			settings["target"] = float.Parse(((XmlNode)cam["look"])["target"].InnerText, CultureInfo.InvariantCulture);
			settings["endY"] = float.Parse(((XmlNode)cam["look"])["endY"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetX"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["x"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetY"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["y"].InnerText, CultureInfo.InvariantCulture);
			settings["offsetZ"] = float.Parse(((XmlNode)((XmlNode)cam["look"])["offset"])["z"].InnerText, CultureInfo.InvariantCulture);
		} else {
			Debug.LogError( "(Sensor) replay camera settings data was null for " + replayCameraSettingsString );
		}
		return settings;
	}
	
	/// <summary>
	/// Expects the node /root/&lt;name&gt;/&lt;terrain&gt;/&lt;length&gt; in the camera list
	/// resource. Its text is a comma-separated list of cameraSet ids, and its attributes
	/// removeGate, skip and replay are read here. The camera data resource is then loaded from a
	/// path built from the same course name.
	/// </summary>
	private void readXMLSettingsFiles() {
		if( courseSpecifics != null ) {
			string courseName = (string)courseSpecifics["name"];
			// The resource suffix is the course name without its "course" prefix, so "courseX"
			// loads cameraList_X and cameraData_X.
			courseName = courseName.Replace( "course", string.Empty );
			TextAsset cameraSettingsFile_ = (TextAsset)Resources.Load( "text/cameras/cameraList_" + courseName );
			if( cameraSettingsFile_ != null ) {
				Debug.Log( courseSpecifics["name"] );
				// Converts CRLF to LF before parsing, so both line-ending styles give the same
				// parser input.
				string cameraSettingsFileString = Regex.Replace( cameraSettingsFile_.text, @"\r\n", "\n") ;
				XMLStringParser xmlString = new XMLStringParser( cameraSettingsFileString );
				Debug.Log( "/root/" + courseSpecifics["name"]);
				XmlNode _node = xmlString.nodeFromPath( "/root/" + courseSpecifics["name"] );
				XmlElement _node2 = ((XmlElement)((XmlNode)_node)[(string)courseSpecifics["terrain"]])[(string)courseSpecifics["length"]];
				string tempString = ((XmlNode)_node2).InnerText;
				// A whitespace-only list counts as no data for this course and distance.
				if( tempString.Trim().Length > 0 ) {
					gateRemovalIndex = int.Parse(((XmlNode)((XmlElement)_node2).Attributes["removeGate"]).Value);
					findCameraSetList = tempString.Split( new char[] {','} );
					int skipIndex=0;
					// skipIndex becomes the position before the entry equal to the skip attribute;
					// a match at position 0 is ignored and later matches win. With "a, b, c" and
					// skip "c", skipIndex is 1; with no match it stays 0.
					for (int i=0; i<findCameraSetList.Length; i++) {
						findCameraSetList[i]=findCameraSetList[i].Trim();
						if (findCameraSetList[i].Trim()==((XmlNode)((XmlElement)_node2).Attributes["skip"]).Value.ToString() && i>=1) {
							skipIndex=i-1;
						}
					}
					if( findCameraSetList != null && findCameraSetList.Length > 0 ) {
						TextAsset cameraSettingsDataFile_ = (TextAsset)Resources.Load("text/cameras/cameraData_" + courseName );
						if( cameraSettingsDataFile_ != null ) {
							cameraDataString = Regex.Replace( cameraSettingsDataFile_.text, @"\r\n", "\n") ;
							cameraDataXML = new XMLStringParser( cameraDataString );
							// Must come after cameraDataXML is set. It applies set 0, moves the
							// sensor to the first trigger point and advances xmlIndex to 1.
							updateCamera();
							Hashtable skipCameraSettings = parseSkipCameraSettings( ((XmlNode)((XmlElement)_node2).Attributes["skip"]).Value.ToString() );
							Hashtable replayCameraSettings = parseReplayCameraSettings( ((XmlNode)((XmlElement)_node2).Attributes["replay"]).Value.ToString() );
							if( skipCameraSettings != null ) {
								raceCamera.skipCameraSettings = skipCameraSettings;
							}
							if( replayCameraSettings != null ) {
								raceCamera.replayCameraSettings = replayCameraSettings;
							}
							// The skip jump point is the sensor position of the set listed just
							// before the skip set.
							XmlNode skipCamSensor = cameraDataXML.nodeFromPath( "/root/cameraSet[@id='" + findCameraSetList[skipIndex] + "']/sensor" );
							raceCamera.skipCamJumpPoint = new Vector3( float.Parse(((XmlNode)skipCamSensor["x"]).InnerText, CultureInfo.InvariantCulture), float.Parse (((XmlNode)skipCamSensor["y"]).InnerText, CultureInfo.InvariantCulture ), float.Parse (((XmlNode)skipCamSensor["z"]).InnerText, CultureInfo.InvariantCulture ) );
						} else {
							Debug.LogWarning( "(Sensor) 'cameraData' file could not be read - CHECK THE FILE NAME, LOCATION AND VADILITY" );
						}
					} else {
						Debug.LogWarning( "(Sensor) 'cameraLists' file was not parsed correctly - CHECK THE CONTENT VADILITY" );
					}
				} else {
					Debug.LogWarning( "(Sensor) no contents to parse for " + courseSpecifics["name"] + " : " + courseSpecifics["terrain"] + " : " + courseSpecifics["length"] );
				}
			} else {
				Debug.LogWarning( "(Sensor) 'cameraLists' file could not be read - CHECK THE FILE NAME, LOCATION AND VADILITY" );
			}
		} else {
			Debug.LogWarning( "(Sensor) courseSpecifics was not set. Pass course data using the '<sensorInstance>.initializeWithCourseData( <int:courseID>, <int:courseLength>, <int:dirtGrass>, <int:inOut> )' method" );
		}
	}
	
	/// <summary>
	/// Creates the "sensor(zoomable)" object with its zoom assist only when no object of that name
	/// exists, so repeated calls keep the first node name.
	/// </summary>
	private void addZoomableAssist(string str) {
		GameObject zoomableAssistObject = GameObject.Find( "sensor(zoomable)" );
		if( zoomableAssistObject == null ) {
			GameObject go  = new GameObject();
			go.name = "sensor(zoomable)";
			RaceCameraZoomAssist assist = go.AddComponent(typeof( RaceCameraZoomAssist )) as RaceCameraZoomAssist;
			assist.nodeName = str;
			assist.updateCameraZoom();
		}
	}
	
	/// <summary>
	/// Two modes. For a slow-motion player race, once every set has been used the after-goal state
	/// is set and the replay is scheduled. Otherwise the tracker is added when one set remains.
	/// When none remain, the tracker is faded out and the replay is scheduled. Example with 3 ids:
	/// parsing index 1 leaves xmlIndex 2 and adds the tracker; parsing index 2 leaves 3 and
	/// schedules the replay.
	/// </summary>
	private void detectIfLastNode() {
		if( raceManager.playSlowMotion && raceManager.playerInSlowMotion) {
			if( xmlIndex == findCameraSetList.Length && replayAlreadySet == false ) {
				setAfterGoalConditions();
				Debug.LogWarning( "Last node - add track in 6 seconds #1" );
				// The coroutine is started by name, so the string must match the method name
				// waitTillReplay.
				StartCoroutine("waitTillReplay");
			}
		} else {
			if (xmlIndex == findCameraSetList.Length-1) {
				if (!addedTrackerOnce) {
					addFinishLineTracker();
					Debug.LogWarning("Tracker added #2");
					addedTrackerOnce=true;
				}
			} else if( xmlIndex == findCameraSetList.Length ) {
				removeFinishLineTracker();
				if( replayAlreadySet == false ) {
					Debug.LogWarning( "Last node - add track in 6 seconds #2" );
					StartCoroutine("waitTillReplay");
				}
			}
		}
	}
	
	/// <summary>
	/// Attaches a tracker to the first horse whose isPlayer is set; if none is, nothing changes.
	/// Each call adds another component, and only the caller in detectIfLastNode guards against
	/// repeats.
	/// </summary>
	public void addFinishLineTracker() {
		RaceHorse horseComponent = null;
		for (int i=0;i<horses.Length;i++) {
			horseComponent = horses[i].GetComponent(typeof(RaceHorse)) as RaceHorse;
			if( horseComponent.isPlayer == true ) {
				playerHorse = horseComponent;
				RaceFinishLineTracker finishLineTracker = horses[i].gameObject.AddComponent(typeof(RaceFinishLineTracker)) as RaceFinishLineTracker;
				finishLineTracker.Initialize( raceManager, raceManager.DepencencyLayerObject.transform, playerHorse.PlaceTexture );
				// In slow-motion mode the tracker is timed, and its DEATH_EVENT ends the replay
				// through endReplay.
				if( raceManager.playSlowMotion && raceManager.playerInSlowMotion ) {
					finishLineTracker.timed = true;
					finishLineTracker.DEATH_EVENT += endReplay;
				}
				// From here on hitTestCircle follows the player horse instead of the leader.
				reactToPlayerOnly = true;
				break;
			}
		}
	}
	
	public void removeFinishLineTracker() {
		if( playerHorse != null ) {
			// GetComponent returns the first tracker on the player horse.
			RaceFinishLineTracker finishLineTracker = playerHorse.GetComponent(typeof( RaceFinishLineTracker )) as RaceFinishLineTracker;
			if( finishLineTracker != null ) {
				finishLineTracker.fadeOutAndDie();
			}
		}
	}
	
	/// <summary>
	/// Points the camera at the player and applies the view without forcing look-at. It then
	/// destroys the "cameraControls" object and moves the race into the after-goal phase.
	/// </summary>
	private void setAfterGoalConditions() {
		if( raceCamera != null ) {
			raceCamera.targetType = RaceCamera.TARGET_PLAYER;
			raceCamera.automaticView( RaceCamera.FORCE_APPLY_LOOKAT_MODE.NONE, false );
			Debug.Log( "Switched to TARGET_PLAYER" );
		}
		Destroy( GameObject.Find( "cameraControls" ) );
		if( raceManager != null ) { 
			raceManager.phase = (int)RaceUtility.PHASE.PHASE_AFTERGOAL; 
		}
	}
	
	private IEnumerator waitTillReplay() {
		Debug.LogWarning( "Begin replay in 6 seconds..." );
		// The flag is set before the wait, and a coroutine runs synchronously up to its first
		// yield. Any detectIfLastNode call made during the six seconds therefore sees it and does
		// not start a second wait.
		replayAlreadySet = true;
		yield return new WaitForSeconds(6.0f);
		// If the camera has already skipped past the goal, no second replay is started.
		if( raceCamera.didSkipAfterGoal == false ) {
			Debug.Log( "switch to replay mode" );
			if( raceManager.playSlowMotion && raceManager.playerInSlowMotion ) {
				Debug.LogWarning( "Tracker added #1" );
				addFinishLineTracker();
			}
			raceManager.beginReplay();
		} else {
			Debug.Log( "already in replay mode" );
		}
	}

	/// <summary>
	/// Subscribed to the tracker's DEATH_EVENT; the result board is shown only when the loaded
	/// scene is "SceneMain".
	/// </summary>
	private void endReplay() {
		if( Application.loadedLevelName == "SceneMain") {
			Debug.LogWarning( "end replay, show result board" );
			raceManager.beginResultBoard();
		} else {
			Debug.Log( "END REPLAY!" );
		}
	}

	/// <summary>
	/// The index must be within findCameraSetList, because this path has no bounds check like
	/// updateCamera's. parse applies that set, advances the index and already runs detectIfLastNode
	/// once. The guard flags keep this second call from adding the tracker or scheduling the replay
	/// twice.
	/// </summary>
	public void switchIndexAndSettings( int index ) {
		this.xmlIndex = index;
		this.raceCamera.updateAutoCamera( parse(), RaceCamera.FORCE_APPLY_LOOKAT_MODE.NONE, true );
		detectIfLastNode();
	}
}
