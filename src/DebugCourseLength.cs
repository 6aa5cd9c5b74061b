using UnityEngine;
using System.Linq;
using HorseActions = RaceHorseAnimation.HorseActions;

public class DebugCourseLength : MonoBehaviour {
	#region Private Fields
	private float[,] course;
	private float[,] courseExtension;
	private RaceHorse horse;
	#endregion
	
	#region Public Fields
	/// <summary>
	/// Similar debug to DebugTrackMain, but strictly tells how far the horse has traveled
	/// Try attaching this script to a course prefab and set field LENGTH to the length of that course
	/// </summary>
	#region Explanation
	/// Parameters:
	/// course - Use this to name the course prefab to retrieve points from
	/// courseExtension - use this to name the extension prefab to retrieve those points (if any)
	/// LENGTH - The length of the course as mentioned above
	/// courseEntryIndex - used to specify where the horse starts on the track
	#endregion
   
   public bool go = false;
	#endregion
	
	#region Private Constants
   private Vector3 goal;
   private const float LENGTH = 1800.0f;
	private const string COURSE = "monbetsuDirtMainL";
	private const string EXT = "monbetsuDirt1800";
	private const float MAXSPEED = 1.8000001f;
	private const uint TAILINDEX = 0;
	#endregion
	
   private SuperCamera cam;
   private bool goalNotSet = true;
   private int courseEntryIndex = 62;
   int index = 0;
   bool stopAll = false;
   
   // Use this for initialization
   void Start () {
		Debug.Log(COURSE);
      cam = GameObject.Find("Camera(3D)").GetComponent<SuperCamera>();
		GameObject c = GameObject.Find(COURSE);
		// Without the course object the horse is never looked up, so Update logs once and stops.
		if (c != null) {
			course = c.GetComponent<VectorCourse>().Container.Points;
			Debug.Log(c.name);
			GameObject e = GameObject.Find(EXT);
			if (e != null) {
				courseExtension = e.GetComponent<VectorCourse>().Container.Points;
				Debug.Log(e.name);
			}
			// Assumes an object named "raceHorse" exists once the course is found; otherwise this
			// line throws.
			horse = GameObject.Find("raceHorse").GetComponent<RaceHorse>();
			cam.targetObject = horse.modelHorse.transform;
			cam.stickToObject = true;
			cam.strictMode = true;
			cam.stickyOrbit = 75f;
			cam.stickyDistance = 5f;
			cam.lookOffset.y = 1f;
			resetPosition();
		} else {
			Debug.Log("NO COURSE:" + COURSE);
		}
   }

	private void resetPosition() {
		horse.course = course;
		horse.courseExtension = courseExtension;
		horse.courseEntryIndex = (uint)courseEntryIndex;
		horse.tailIndex = TAILINDEX;
		horse.horseNumber = 0;
		horse.maxSpeed = MAXSPEED;
		horse.reset();
		// Counts resets only for the log message.
		index++;
		Debug.Log("Called " + index + " time(s)");
	}
	
   void OnGUI() {
      if (GUI.Button (new Rect (10,10,65,50), "reset")) {
			// Resetting does not clear go, so after a reset the horse starts moving again on the
			// next frame.
			resetPosition();
      }
		if (GUI.Button(new Rect(70,10,65,50),"go")) {
			go = true;
			cam.stickyOrbit = -150f;
			cam.stickyDistance = 20f;
			cam.stickyHeight = 7f;
		}
   }
   
   // Update is called once per frame
   void Update () {
		if (stopAll) {
			return;
		}
		if (horse != null) {
			// The horse advances only until it has travelled LENGTH (1800); after that it stands
			// still even though go stays true.
			if (horse.distanceTravelled < LENGTH && go){
				horse.maxSpeed = MAXSPEED;
				horse.move(1.0f);
			}
		} else {
			Debug.Log("NO HORSE" + horse);
			stopAll = true;
		}

   }
   
   void OnDrawGizmos ()
   {
   }
   
   #region Helper Functions
   float determineDistance(Vector3 a, Vector3 b)
   {
      float d = Vector3.Distance(a, b);
      return d;
   }
   #endregion
}
