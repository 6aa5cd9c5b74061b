/*
 * Builds the starting gate for a race. setGate picks a gate prefab by track ID: the listed
 * international tracks get their own model, and every other ID falls back to the Japanese gate,
 * which then gets a per-track texture. The gate is placed beside the first horse and given an
 * opening clip, and openGate later finds that clip by rebuilding its name from the gate object's
 * name. destroyGate removes the whole object, gate included.
 */
using UnityEngine;

public class RaceGate : SuperGameObject
{
	private GameObject gateModel;

	/// <summary>
	/// Returns the chosen model name even when the prefab fails to load; in that case nothing is
	/// placed, and openGate only logs a warning.
	/// </summary>
	public string setGate(int raceTrackID, float gateAngle, RaceHorse horseZero)
	{
		string gateModelName;
		bool isJapan = false; 
		switch (raceTrackID)
		{
			//International tracks
			case (int)TRACK_ENUM.SANTA_ANITA:
				gateModelName = "gateSantaanita";
				break;
			case (int)TRACK_ENUM.SHA_TIN:
				gateModelName = "gateShatin";
				break;
			case (int)TRACK_ENUM.ASCOT:
				gateModelName = "gateAscot";
				break;
			case (int)TRACK_ENUM.MAYDAN:
				gateModelName = "gateMaydan";
				break;
			case (int)TRACK_ENUM.LONGCHAMP:
				gateModelName = "gateLongChamp";
				break;
			case (int)TRACK_ENUM.EPSOM:
				gateModelName = "gateEpsom";
				break;
			case (int)TRACK_ENUM.GULFSTREAM_PARK:
				gateModelName = "gateGulfstreamPark";
				break;
			default:
				gateModelName = "gateJapan";
				isJapan = true;
				break;
		}
		gateModel = Instantiate(Resources.Load("prefabs/race/raceSceneObjects/gates/" + gateModelName)) as GameObject;
		if (gateModel != null)
		{
			gateModel.name = gateModelName;
			gateModel.transform.parent = gameObject.transform;
			gateModel.transform.localScale = new Vector3(0.735f, 0.9f, 1f);
			// The gate copies the first horse's rotation, turned a further 90 degrees about y.
			gateModel.transform.eulerAngles = new Vector3(
				horseZero.gameObject.transform.eulerAngles.x,
				horseZero.gameObject.transform.eulerAngles.y + 90f,
				horseZero.gameObject.transform.eulerAngles.x);
			gateModel.transform.position = horseZero.gameObject.transform.position;
			if (horseZero.inverse)
			{
				// Translate moves along the gate's own rotated axes, so the 5.5 sideways offset
				// flips sign when the horse is inverse while the 1.5 offset stays the same.
				gateModel.transform.Translate(new Vector3(-5.5f, 0f, 1.5f));
			}
			else
			{
				gateModel.transform.Translate(new Vector3(5.5f, 0f, 1.5f));
			}
			
			// The clip is registered as the model name plus "Open", for example "gateJapanOpen".
			// This matches the name openGate plays only because the object was renamed to
			// gateModelName above.
			gateModel.transform.GetComponent<Animation>().AddClip(Resources.Load("animations/gate/" + gateModelName + "Open") as AnimationClip, gateModelName + "Open");

			// Load Textures based on racetrack
			if(isJapan)
			{
				string harnessRacetrack = string.Empty;
				// Maps the track ID to a texture suffix, and several night tracks share their day
				// track's suffix.
				switch (raceTrackID)
				{
					case (int)TRACK_ENUM.SAPPORO:
						harnessRacetrack = "sapporo";
						break;
					case (int)TRACK_ENUM.HAKODATE:
						harnessRacetrack = "hakodate";
						break;
					case (int)TRACK_ENUM.FUKUSHIMA:
						harnessRacetrack = "fukushima";
						break;
					case (int)TRACK_ENUM.NIIGATA:
						harnessRacetrack = "niigata";
						break;
					case (int)TRACK_ENUM.TOKYO:
						harnessRacetrack = "tokyo";
						break;
					case (int)TRACK_ENUM.NAKAYAMA:
						harnessRacetrack = "nakayama";
						break;
					case (int)TRACK_ENUM.CHUKYO:
						harnessRacetrack = "chukyo";
						break;
					case (int)TRACK_ENUM.KYOTO:
						harnessRacetrack = "kyoto";
						break;
					case (int)TRACK_ENUM.HANSHIN:
						harnessRacetrack = "hanshin";
						break;
					case (int)TRACK_ENUM.KOKURA:
						harnessRacetrack = "kokura";
						break;
					
					case (int)TRACK_ENUM.MORIOKA:
						harnessRacetrack = "morioka";
						break;
					
					case (int)TRACK_ENUM.KAWASAKI:
					case (int)TRACK_ENUM.KAWASAKI_NIGHT:
						harnessRacetrack = "kawasaki";
						break;
					
					case (int)TRACK_ENUM.FUNABASHI:
						harnessRacetrack = "hunabashi";
						break;
					
					case (int)TRACK_ENUM.OI:
					case (int)TRACK_ENUM.OI_NIGHT:
						harnessRacetrack = "oimati";
						break;
						
					case (int)TRACK_ENUM.URAWA:
						harnessRacetrack = "urawa";
						break;
					
					case (int)TRACK_ENUM.SEOUL:
					case (int)TRACK_ENUM.SEOUL_NIGHT:
						harnessRacetrack = "seoul";
						break;
					case (int)TRACK_ENUM.PUSAN:
					case (int)TRACK_ENUM.PUSAN_NIGHT:
						harnessRacetrack = "pusan";
						break;
					case (int)TRACK_ENUM.JEJU:
					case (int)TRACK_ENUM.JEJU_NIGHT:
						harnessRacetrack = "jeju";
						break;
					//International Tracks
					
					case (int)TRACK_ENUM.SANTA_ANITA:
						harnessRacetrack = "santaanita";
						break;
					case (int)TRACK_ENUM.SHA_TIN:
						harnessRacetrack = "shatin";
						break;
					case (int)TRACK_ENUM.ASCOT:
						harnessRacetrack = "ascot";
						break;
					case (int)TRACK_ENUM.MONBETSU:
					case (int)TRACK_ENUM.MONBETSU_NIGHT:
						harnessRacetrack = "monbetsu";
						break;
				}
				// The suffix completes the texture path, so TOKYO loads
				// "textures/gate/rt_gate03_tokyo".
				Texture gateTexture = Resources.Load("textures/gate/rt_gate03_" + harnessRacetrack) as Texture;
				Transform gateObj = gateModel.transform.Find("polySurface820");
				// Renderer.materials returns this renderer's own material instances, so the
				// texture change stays on this gate.
				gateObj.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", gateTexture);
			}
		}
		return gateModelName;

	}

	public void changeTexture()
	{

	}

	public void openGate()
	{
		if (gateModel != null)
		{
			// Plays the clip added in setGate, looked up by the gate object's name.
			gateModel.transform.GetComponent<Animation>().Play(gateModel.name + "Open");
		}
		else
		{
			Debug.LogWarning("(RaceGate : No animation played because there was no gate)");
		}
		// The gate sound plays even when there is no gate model.
		SoundManager.playSe(SoundManager.SE.GATE_OPEN, 1.0f);
	}

	public void destroyGate()
	{
		// Destroys this whole object, and with it the gate model parented under it.
		Destroy(gameObject);
	}
}
