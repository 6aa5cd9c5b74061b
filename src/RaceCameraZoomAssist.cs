using System.Collections;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// ズームだけを変えるセンサー. updateCameraZoom hands the race camera the zoom (end, time, delay)
/// of the camera set named nodeName in the course's camera data, which the camera plays from the
/// zoom it is showing.
/// </summary>
public class RaceCameraZoomAssist : MonoBehaviour
{
	/// <summary>ズームを読むカメラセットのid</summary>
	public string nodeName;

	public void updateCameraZoom()
	{
		GameObject horses = GameObject.Find("horses");
		GameObject camera = GameObject.Find("Camera(3D)");
		RaceManager raceManager = (horses != null) ? horses.GetComponent<RaceManager>() : null;
		RaceCamera raceCamera = (camera != null) ? camera.GetComponent<RaceCamera>() : null;
		if (raceManager == null || raceCamera == null || raceManager.courseModel == null)
		{
			Debug.LogWarning("(RaceCameraZoomAssist) race camera or course not found");
			return;
		}
		// The data file is named like the course object without its "course" prefix, as RaceSensor loads it.
		string courseName = raceManager.courseModel.name.Replace("course", string.Empty);
		TextAsset data = Resources.Load("text/cameras/cameraData_" + courseName) as TextAsset;
		if (data == null)
		{
			Debug.LogWarning("(RaceCameraZoomAssist) no camera data for " + courseName);
			return;
		}
		XmlNode zoomNode = new XMLStringParser(data.text).nodeFromPath("/root/cameraSet[@id='" + nodeName + "']/camera/zoom");
		if (zoomNode == null)
		{
			Debug.LogWarning("(RaceCameraZoomAssist) no zoom for " + nodeName);
			return;
		}
		Hashtable settings = new Hashtable();
		settings["end"] = float.Parse(zoomNode["end"].InnerText, CultureInfo.InvariantCulture);
		settings["time"] = float.Parse(zoomNode["time"].InnerText, CultureInfo.InvariantCulture);
		settings["delay"] = float.Parse(zoomNode["delay"].InnerText, CultureInfo.InvariantCulture);
		raceCamera.updateMidstreamZoom(settings);
	}
}
