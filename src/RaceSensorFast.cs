/*
 * Drives a race camera from course-specific XML. On wake it builds course, terrain and
 * track-length keys from the RaceManager's race data, reads the matching list of camera-set ids,
 * and parses that course's camera data. Each call to update finds the rank-1 horse, and when it
 * comes within areaRadius of the current sensor point, the next camera set in list order is
 * loaded, replacing the sensor point, tripod position and zoom settings. fakeUpdate then advances
 * zoom once per call, either scaling it with the leader's horizontal distance from the tripod or
 * stepping it toward an end value after a delay. breakOut stops all further processing.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Globalization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using UnityEngine;

public class RaceSensorFast : MonoBehaviour{
	
	
	public RaceManager raceManager;
	/// <summary>
	/// Index into findCameraSetList of the next camera set to load; it only ever increases.
	/// </summary>
	public int xmlIndex;
	public Vector3 sensorPosition    = Vector3.one;
	public Vector3 horsePosition     = Vector3.one;
	public Vector3 tripodPosition    = Vector3.one;
	public float zoom = -1f;
	/// <summary>
	/// Radius in world units around the sensor point; the leader coming closer than this triggers
	/// the next camera set.
	/// </summary>
	int areaRadius = 5;
	public float zoomTime = 1.0f;
	public RaceHorse[] horses;
	/// <summary>
	/// Trimmed camera-set ids for this course, terrain and length, in the order they are used; null
	/// when the course list could not be read.
	/// </summary>
	string[] findCameraSetList;
	XMLStringParser cameraDataXML;
	/// <summary>
	/// Holds the lookup keys "name", "terrain" and "length" derived from race data.
	/// </summary>
	Hashtable courseSpecifics;
	
	bool canZoom;
	public float startZoom, endZoom, timeValue, timerValue, zoomValue, delay;
	/// <summary>
	/// True while the zoom delay is counting down in fakeUpdate.
	/// </summary>
	private bool tallyDelayTimer;
	public float originalDistance;
	public bool persistentZoom;
	bool breakOutOfLoop;
	/// <summary>
	/// Counts the update calls that got past the breakOut check.
	/// </summary>
	int updateIndex;
	
	
	/// <summary>
	/// Needs a RaceManager on the same GameObject with horses and race data already set; course
	/// data must be read first because loading a camera set depends on findCameraSetList and
	/// cameraDataXML.
	/// </summary>
	void Awake(){
		raceManager = gameObject.GetComponent<RaceManager>();
		horses = raceManager.raceHorses.horses;
		initializeAndReadCourseData();
		updateSensorAndCameraPosition();
	}// Awake
	
	
	/// <summary>
	/// Only the first horse found with rank 1 is checked, and its position is copied into
	/// horsePosition, which fakeUpdate also uses; fakeUpdate runs on every call even when no horse
	/// has rank 1.
	/// </summary>
	public void update(){
		if(breakOutOfLoop) return;
		updateIndex++;
		for (int i = 0; i < horses.Length; i++) {
			if(horses[i].rank==1){
				horsePosition.x = horses[i].transformX;
				horsePosition.y = horses[i].transformY;
				horsePosition.z = horses[i].transformZ;
				// Full 3D distance, unlike the horizontal distance used for zoom: a sensor at
				// (0,0,0) and a leader at (3,0,4) give 5, which is not below 5, so no switch
				// happens yet.
				float distance = Vector3.Distance(horsePosition,sensorPosition);
				if(distance<areaRadius){
					updateSensorAndCameraPosition();
				}
				break; // don't bother with the rest
			}
		}
		fakeUpdate();
	}// update
	
	
	public void breakOut(){
		breakOutOfLoop = true;
	}// breakOut
	
	
	void updateSensorAndCameraPosition(){
		// Returns unchanged when course data failed to load or every set has been used.
		if(findCameraSetList==null || cameraDataXML==null || xmlIndex>=findCameraSetList.Length) return;
		Debug.Log("/root/cameraSet[@id='"+findCameraSetList[xmlIndex]+"']");
		// Selects the cameraSet element whose id attribute equals the current list entry.
		XmlNode nodeFromPath = cameraDataXML.nodeFromPath("/root/cameraSet[@id='"+findCameraSetList[xmlIndex]+"']");
		Debug.Log(((XmlNode)nodeFromPath["sensor"]).Name);
		XmlElement sensorXmlNode = nodeFromPath["sensor"];
		// Invariant culture makes "1.5" parse the same under any locale.
		sensorPosition.x = float.Parse(((XmlNode)((XmlElement)sensorXmlNode)["x"]).InnerText, CultureInfo.InvariantCulture);
		sensorPosition.y = float.Parse(((XmlNode)((XmlElement)sensorXmlNode)["y"]).InnerText, CultureInfo.InvariantCulture);
		sensorPosition.z = float.Parse(((XmlNode)((XmlElement)sensorXmlNode)["z"]).InnerText, CultureInfo.InvariantCulture);
		nodeFromPath = cameraDataXML.nodeFromPath("/root/cameraSet[@id='"+findCameraSetList[xmlIndex]+"']");
		XmlElement cameraXmlNode = nodeFromPath["camera"];
		
		zoom = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["start"]).InnerText, CultureInfo.InvariantCulture);
		zoomValue = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["start"]).InnerText, CultureInfo.InvariantCulture);
		startZoom = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["start"]).InnerText, CultureInfo.InvariantCulture);
		endZoom = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["end"]).InnerText, CultureInfo.InvariantCulture);
		zoomTime = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["time"]).InnerText, CultureInfo.InvariantCulture);
		// Assigning through the zoomDelay property also resets the delay timer and canZoom.
		zoomDelay = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["delay"]).InnerText, CultureInfo.InvariantCulture);
		tripodPosition.x = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["position"])["x"]).InnerText, CultureInfo.InvariantCulture);
		tripodPosition.y = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["position"])["y"]).InnerText, CultureInfo.InvariantCulture);
		tripodPosition.z = float.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["position"])["z"]).InnerText, CultureInfo.InvariantCulture);
		float x = horsePosition.x - tripodPosition.x;
		float z = horsePosition.z - tripodPosition.z;
		// Horizontal (XZ) distance from the leader to the tripod when the set loads, using
		// whatever horsePosition last held; persistent zoom scales against it.
		originalDistance = Mathf.Sqrt(x*x+z*z);
		// bool.Parse accepts "true" or "false" in any letter case and throws on other text.
		persistentZoom = bool.Parse(((XmlNode)((XmlElement)((XmlNode)cameraXmlNode)["zoom"])["auto"]).InnerText);
		// Each call consumes the next camera set in list order. Once the list is exhausted,
		// further calls return without loading a set.
		xmlIndex++;
	}// updateSensorAndCameraPosition
	
	
	
	////////////////////////////////////////////////////////////////
	// fakeUpdate is set up to handle camera zooms.               //
	////////////////////////////////////////////////////////////////
	void fakeUpdate(){
		
		// zoom
		if(persistentZoom){
			// Works out to startZoom * originalDistance / distance: with startZoom 40,
			// originalDistance 20 and the leader now 40 away, 40 / (2*100) * 100 = 20, so zoom
			// halves as distance doubles before being clamped to 1..100.
			float x = horsePosition.x- tripodPosition.x;
			float z = horsePosition.z- tripodPosition.z;
			float distance = Mathf.Sqrt(x*x+z*z);
			float zoomVariable = startZoom /  ((distance/originalDistance)*100) *100;
			zoom = zoomVariable;
			if(zoom<1f)zoom = 1f;
			if(zoom>100f)zoom = 100f;
		}else{
			// Runs only after the delay has set canZoom; a zoomTime of zero is treated as 1 so the
			// step below never divides by zero.
			if(startZoom!=endZoom && !persistentZoom && canZoom){
				if(startZoom!=endZoom && zoomTime == 0) zoomTime = 1;
				if(startZoom >endZoom){
					if(zoomValue>endZoom){
						timeValue += updateIndex*33/1000f;
						// Each call moves zoomValue by (start-end)/(30*zoomTime), reaching endZoom
						// after about 30*zoomTime calls: start 60, end 30, time 2 gives 0.5 per
						// call over 60 calls. The step is not clamped, so the last one may pass
						// endZoom, after which the comparison stops further steps.
						zoomValue -= (startZoom-endZoom)/(30*zoomTime);
					}
				}else if(startZoom <endZoom){
					if(zoomValue<endZoom){
						timeValue += 0.033f;
						zoomValue += (endZoom-startZoom)/(30*zoomTime);
					}
				}
			}
		}
		
		// camera zoom delay handling
		if(tallyDelayTimer){
			// Adds 0.033 per call, matching about 30 calls per second: a delay of 0.5 enables
			// zooming on the 16th call, since 15 calls reach only 0.495.
			timerValue +=0.033f;
			if(timerValue>=zoomDelay){
				canZoom = true;
				tallyDelayTimer = false;
			}
		}
	}// fakeUpdate
	
	
	
	/// <summary>
	/// Setting zero enables zooming at once. Any other value, negative included, disables zooming
	/// and restarts the countdown; a negative value ends it on the next fakeUpdate call.
	/// </summary>
	public float zoomDelay{
		get{
			return delay;
		}
		set{
			delay = value;
			// handle time value
			if(value==0f){
				timerValue = 0f;
				canZoom = true;
				tallyDelayTimer = false;
			}
			if(value!=0f){
				canZoom = false;
				timerValue = 0f;
				tallyDelayTimer = true;
			}
		}
	}// zoomDelay
	
	
	
	public void initializeAndReadCourseData(){
		
		string courseName = string.Empty;
		string courseTerrain = string.Empty;
		
		// racetrack_id picks the course name, ground picks grass (0) or dirt (any other value),
		// and inout == 1 adds "o" to the length key.
		int courseId = raceManager.raceData.raceData.racetrack_id;
		int courseLength = raceManager.courseLength;
		int racestyle = raceManager.raceData.raceData.ground;
		int inout = raceManager.raceData.raceData.inout;
		
		// Id 10 and any id outside 0..32 leave courseName empty, so the resource and XPath lookups
		// below use an empty name; some ids share a course.
		switch (courseId) {
		case 0 : courseName = "courseSapporo"; break;
		case 1 : courseName = "courseHakodate"; break;
		case 2 : courseName = "courseFukushima"; break;
		case 3 : courseName = "courseNiigata"; break;
		case 4 : courseName = "courseTokyo"; break;
		case 5 : courseName = "courseNakayama"; break;
		case 6 : courseName = "courseChukyo"; break;
		case 7 : courseName = "courseKyoto"; break;
		case 8 : courseName = "courseHanshin"; break;
		case 9 : courseName = "courseKokura"; break;
		case 10 : Debug.LogError("No course @ 10");break;
		case 11 : courseName = "courseMeydan"; break;
		case 12 : courseName = "courseLongChamp"; break;
		
		case 13 : courseName = "courseFunabashi"; break;
		case 14 : courseName = "courseOi"; break;
		case 15 : courseName = "courseOi"; break;
		case 16 : courseName = "courseKawasaki"; break;
		case 17 : courseName = "courseKawasaki"; break;
		case 18 : courseName = "courseMorioka"; break;
		
		case 19 : courseName = "courseUrawa"; break;
		case 20 : courseName = "courseSeoul"; break;
		case 21 : courseName = "coursePusan"; break;
		case 22 : courseName = "courseJeju"; break;
		case 23 : courseName = "courseSeoul"; break;
		case 24 : courseName = "coursePusan"; break;
		case 25 : courseName = "courseJeju"; break;
		case 26 : courseName = "courseSantaanita"; break;
		case 27 : courseName = "courseShatin"; break;
		case 28 : courseName = "courseAscot"; break;
		case 29 : courseName = "courseMonbetsu"; break;
		case 30 : courseName = "courseMonbetsu"; break;
		case 31 : courseName = "courseEpsom"; break;
		case 32 : courseName = "courseGulfstreamPark"; break;
		}
		StringBuilder courseLengthOutput = new StringBuilder();
		// For example, courseLength 1600 with inout 1 gives "track1600o".
		courseLengthOutput.Append(("track"+courseLength.ToString()));
		
		if(inout == 1){
			courseLengthOutput.Append("o");
		}
		
		if(racestyle==0){
			courseTerrain = "grass";
		}else{
			courseTerrain = "dirt";
		}
		
		courseSpecifics = new Hashtable();
		courseSpecifics["name"] = courseName;
		courseSpecifics["terrain"] = courseTerrain;
		courseSpecifics["length"] = courseLengthOutput.ToString();
		Debug.Log(courseSpecifics["name"]+","+courseSpecifics["terrain"]+","+courseSpecifics["length"]);
		string courseNameOutput = (string)courseSpecifics["name"];
		// Removes "course" to form the resource name, so courseTokyo loads
		// text/cameras/cameraList_Tokyo.
		courseNameOutput = courseNameOutput.Replace("course",string.Empty);
		TextAsset textAsset = Resources.Load("text/cameras/cameraList_"+courseNameOutput) as TextAsset;
		if(textAsset!=null){
			// CRLF line endings are reduced to LF before the text is parsed.
			string text = Regex.Replace (textAsset.text, @"\r\n", "\n");
			// set the XML handler with the content of cameraList.txt
			XMLStringParser xSP = new XMLStringParser(text);
			
			// now locate the object for the course and impose it on all of our cameras
			XmlNode nodeFromPath = xSP.nodeFromPath("/root/"+(string)courseSpecifics["name"]);
			
			// Set the derived course terrain key
			XmlElement courseTerrainNode = (XmlElement)((XmlNode)nodeFromPath[(string)courseSpecifics["terrain"]])[(string)courseSpecifics["length"]];
			
			// The path is /root/<course name>/<terrain>/<length key>, and the element's text is a
			// comma-separated list of cameraSet ids.
			string contents = ((XmlNode)courseTerrainNode).InnerText;
			
			if(contents.Trim().Length>0){
				// Entries are trimmed so they match the cameraSet id attributes exactly; empty
				// entries between commas stay in the list.
				findCameraSetList = contents.Split(new char[]{','});
				for (int i = 0; i < findCameraSetList.Length; i++) {
					findCameraSetList[i] = findCameraSetList[i].Trim();
				}
				if(findCameraSetList!=null && findCameraSetList.Length>0){
					
					// now that we have the camera name we can start pulling data from the cameraData.txt and obtain the sets of data
					TextAsset textAsset2 = Resources.Load("text/cameras/cameraData_"+courseNameOutput) as TextAsset;
					// If this load fails, cameraDataXML stays null, which makes
					// updateSensorAndCameraPosition return early.
					if(textAsset2!=null){
						string text2 = Regex.Replace (textAsset2.text, @"\r\n", "\n");
						// set the XML handler with the content of cameraData.txt
						cameraDataXML = new XMLStringParser(text2);
					}else{
						Debug.LogWarning("(Sensor) 'cameraData' file could not be read - CHECK THE FILE NAME, LOCATION AND VADILITY");
					}
				}else{
					Debug.LogWarning("(Sensor) 'cameraLists' file was not parsed correctly - CHECK THE CONTENT VADILITY");
				}
			}else{
				Debug.LogWarning("(Sensor) no contents to parse for "+courseSpecifics["name"]+" : "+courseSpecifics["terrain"]+" : "+courseSpecifics["length"]);
				return;
			}
		}else{
			Debug.LogWarning("(Sensor) 'cameraLists' file could not be read - CHECK THE FILE NAME, LOCATION AND VADILITY");
		}
	}//initializeAndReadCourseData
	
}// class
