/*
 * Spins the object it sits on and loads race track prefabs with their lightmaps one at a time,
 * stepping through track IDs with on-screen buttons. A frame counter defers loading. Start
 * schedules the first load, and "next" removes the current track, moves to the next ID and
 * schedules a load five frames later. "skip" only changes the ID, and "clear" only removes the
 * track. ReadTrack maps an ID to a prefab path, a lightmap folder and a lightmap count, places the
 * prefab at the origin and swaps the textures into the scene's lightmap array.
 */
using UnityEngine;

public class test : MonoBehaviour {
	/// <summary>
	/// The current ID; the buttons keep it between 0 and 25, wrapping 25 back to 0.
	/// </summary>
	public int trackId = 0;
	public GameObject trackObj = null;
	
	/// <summary>
	/// Frames left before ReadTrack runs; 0 means no load is pending.
	/// </summary>
	private int loadWait = 0;
	
	public string text = "";
	
	void Start () {
		loadWait = 1;
	}
	
	/// <summary>
	/// Turns the object 0.5 degrees about Y every frame, so its speed depends on the frame rate.
	/// </summary>
	void Update () {
		Vector3 euler = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(euler.x, euler.y+0.5f, euler.z);
		
		// Example: "next" sets 5, the following Updates count 4, 3, 2, 1, 0, and the fifth Update
		// after the click loads the track.
		if (loadWait > 0) {
			loadWait--;
			if (loadWait == 0) {
				ReadTrack(trackId);
			}
		}
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(100, 100, 200, 60), "next")) {
			if (trackObj != null) {
				Destroy(trackObj);
				trackObj = null;
			}
			
			// An ID of 25 becomes 26, which wraps to 0.
			trackId++;
			if (trackId > 25) {
				trackId = 0;
			}
			loadWait = 5;
		}
		
		if (GUI.Button(new Rect(400, 100, 200, 60), "clear")) {
			if (trackObj != null) {
				Destroy(trackObj);
				trackObj = null;
			}
		}
		
		// Changes the ID without scheduling a load, so from ID 3, "skip" followed by "next" loads
		// ID 5.
		if (GUI.Button(new Rect(100, 300, 200, 60), "skip")) {
			trackId++;
			if (trackId > 25) {
				trackId = 0;
			}
		}
		
        if (trackObj != null) {
			GUI.Label(new Rect(16, 16, 400, 100), trackObj.name);
		}
		// Shows the ID even when no track is loaded.
		GUI.Label(new Rect(16, 64, 400, 100), "" + trackId);
	}
	
	// 実際のコースのID
	private void ReadTrack(int id) {
		string prefabPath = "";
		string lightmapPath = "";
		int lightmaps = 0;
		
		// Removes any track still present so that an earlier track isn't left alongside the new
		// one.
		if (trackObj != null) {
			Destroy(trackObj);
			trackObj = null;
		}
		
		// Each case sets the prefab path, the lightmap folder and the number of lightmaps to load;
		// for example, ID 3 uses the Hanshin paths and loads LightmapFar-0 to LightmapFar-2.
		switch(id) {
			// 中京競馬場
			case 0:
			prefabPath = "prefabs/tracks/trackChukyokeiba";
			lightmapPath = "lightmaps/Chukyokeiba";
			lightmaps = 4;
			break;
			
			// 福島競馬場
			case 1:
			prefabPath = "prefabs/tracks/trackFukushima";
			lightmapPath = "lightmaps/Fukushimakeiba";
			lightmaps = 4;
			break;
			
			// 函館競馬場
			case 2:
			prefabPath = "prefabs/tracks/trackHakodate";
			lightmapPath = "lightmaps/Hakodatekeiba";
			lightmaps = 4;
			break;
			
			// 阪神競馬場
			case 3:
			prefabPath = "prefabs/tracks/trackHanshin";
			lightmapPath = "lightmaps/Hanshinkeiba";
			lightmaps = 3;
			break;
			
			// 小倉競馬場
			case 4:
			prefabPath = "prefabs/tracks/trackKokura";
			lightmapPath = "lightmaps/Kokurakeiba";
			lightmaps = 4;
			break;
			
			// 京都競馬場
			case 5:
			prefabPath = "prefabs/tracks/trackKyoto";
			lightmapPath = "lightmaps/Kyotokeiba";
			lightmaps = 4;
			break;
			
			// 中山競馬場
			case 6:
			prefabPath = "prefabs/tracks/trackNakayama";
			lightmapPath = "lightmaps/Nakayamakeiba";
			lightmaps = 3;
			break;
			
			// 新潟競馬場
			case 7:
			prefabPath = "prefabs/tracks/trackNiigata";
			lightmapPath = "lightmaps/Niigatakeiba";
			lightmaps = 4;
			break;
			
			// 札幌競馬場
			case 8:
			prefabPath = "prefabs/tracks/trackSapporo";
			lightmapPath = "lightmaps/Sapporokeiba";
			lightmaps = 4;
			break;
			
			// 東京競馬場
			case 9:
			prefabPath = "prefabs/tracks/trackTokyo";
			lightmapPath = "lightmaps/Tokyokeiba";
			lightmaps = 4;
			break;
			
			// メイダン競馬場
			case 10:
			prefabPath = "prefabs/tracks/trackMeydan";
			lightmapPath = "lightmaps/Meydankeiba";
			lightmaps = 4;
			break;
			
			// ロンシャン競馬場
			case 11:
			prefabPath = "prefabs/tracks/trackLongchamp";
			lightmapPath = "lightmaps/Longchampkeiba";
			lightmaps = 4;
			break;
			
			// 船橋競馬場
			case 12:
			prefabPath = "LocalRacetrack/prefabs/trackHunabashi";
			lightmapPath = "LocalRacetrack/lightmaps/Hunabashikeiba";
			lightmaps = 4;
			break;
			
			// 大井競馬場
			case 13:
			prefabPath = "LocalRacetrack/prefabs/trackOimati";
			lightmapPath = "LocalRacetrack/lightmaps/Oikeiba";
			lightmaps = 4;
			break;
			
			// 大井競馬場(ナイター)
			case 14:
			prefabPath = "LocalRacetrack/prefabs/trackOimatiNight";
			lightmapPath = "LocalRacetrack/lightmaps/Oikeiba_night";
			lightmaps = 4;
			break;
			
			// 川崎競馬場
			case 15:
			prefabPath = "LocalRacetrack/prefabs/trackKawasaki";
			lightmapPath = "LocalRacetrack/lightmaps/Kawasakikeiba";
			lightmaps = 4;
			break;

			// 川崎競馬場(ナイター)
			case 16:
			prefabPath = "LocalRacetrack/prefabs/trackKawasakiNight";
			lightmapPath = "LocalRacetrack/lightmaps/Kawasakikeiba_night";
			lightmaps = 4;
			break;
			
			// 盛岡競馬場
			case 17:
			prefabPath = "LocalRacetrack/prefabs/trackMorioka";
			lightmapPath = "LocalRacetrack/lightmaps/Moriokakeiba";
			lightmaps = 4;
			break;
			
			// 浦和競馬場
			case 18:
			prefabPath = "LocalRacetrack/prefabs/trackUrawa";
			lightmapPath = "LocalRacetrack/lightmaps/Urawakeiba";
			lightmaps = 4;
			break;
			
			// ソウル競馬場
			case 19:
			prefabPath = "KoreanRacetrack/prefabs/trackSeoul";
			lightmapPath = "KoreanRacetrack/lightmaps/Seoulkeiba";
			lightmaps = 4;
			break;

			// 釜山競馬場
			case 20:
			prefabPath = "KoreanRacetrack/prefabs/trackPusan";
			lightmapPath = "KoreanRacetrack/lightmaps/Pusankeiba";
			lightmaps = 4;
			break;
			
			// 済州競馬場
			case 21:
			prefabPath = "KoreanRacetrack/prefabs/trackJeju";
			lightmapPath = "KoreanRacetrack/lightmaps/Jejukeiba";
			lightmaps = 4;
			break;
			
			// ソウル競馬場（ナイター）
			case 22:
			prefabPath = "KoreanRacetrack/prefabs/trackSeoulNight";
			lightmapPath = "KoreanRacetrack/lightmaps/SeoulkeibaNight";
			lightmaps = 4;
			break;

			// 釜山競馬場（ナイター）
			case 23:
			prefabPath = "KoreanRacetrack/prefabs/trackPusanNight";
			lightmapPath = "KoreanRacetrack/lightmaps/PusankeibaNight";
			lightmaps = 4;
			break;
			
			// 済州競馬場（ナイター）
			case 24:
			prefabPath = "KoreanRacetrack/prefabs/trackJejuNight";
			lightmapPath = "KoreanRacetrack/lightmaps/JejukeibaNight";
			lightmaps = 4;
			break;

			// サンタ・アニタ・パーク競馬場
			case 25:
			prefabPath = "OverseaRaceTrack/prefabs/trackSantaanita";
			lightmapPath = "OverseaRaceTrack/lightmaps/Santaanita";
			lightmaps = 4;
			break;
			
			// シャティン競馬場
			case 26:
			prefabPath = "OverseaRaceTrack/prefabs/trackShatin";
			lightmapPath = "OverseaRaceTrack/lightmaps/Shatin";
			lightmaps = 4;
			break;
			
			// アスコット競馬場
			case 27:
			prefabPath = "OverseaRaceTrack/prefabs/trackAscot";
			lightmapPath = "OverseaRaceTrack/lightmaps/Ascot";
			lightmaps = 4;
			break;
		}
		
		Debug.Log(prefabPath);
		trackObj = (GameObject)Instantiate(Resources.Load(prefabPath));
		// Resets the transform so the track has unit scale, zero position and no rotation.
		trackObj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		trackObj.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		trackObj.transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);

		// Only the first lightmaps entries are replaced, and assigning the array back to
		// LightmapSettings.lightmaps is what applies the new textures.
		LightmapData[] lightData = LightmapSettings.lightmaps;
		for (int i = 0;i < lightmaps; i++) {
			Debug.Log(lightmapPath + "/LightmapFar-" + i);
			// The path is the folder plus /LightmapFar-i, for example
			// lightmaps/Hanshinkeiba/LightmapFar-2, and the loaded texture becomes that entry's
			// color lightmap.
			lightData[i].lightmapColor = Resources.Load(lightmapPath + "/LightmapFar-" + i) as Texture2D;
		}
		LightmapSettings.lightmaps = lightData;
	}
}
