/*
 * Holds one race's data and its horse list, parsed from the server's race record, and builds the
 * JSON payloads the race flow sends. Results computed during the race are merged into the horse
 * entries by number. getResultData serializes them for the server and records which hidden
 * parameter the player's horse reveals. GenerateJsonForResultBoard lays out the board by finishing
 * position. getResultData must run before the board strings are built, because it writes the
 * open_status_now that the board reads.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneRaceData
{
	public OneRaceRaceData raceData;

	public ArrayList horseDataList;

	/// <summary>
	/// Each element of horse_array is reparsed from its string form; fields with children are
	/// stored as JSONObject and leaves as their str, so a nested field stays a JSONObject while a
	/// plain one becomes a string.
	/// </summary>
	public void init(Hashtable reciveData)
	{
		this.raceData = new OneRaceRaceData();
		this.raceData.init(reciveData);
		this.horseDataList = new ArrayList();
		foreach (object current in ((JSONObject)reciveData["horse_array"]).list)
		{
			JSONObject jSONObject = new JSONObject(current.ToString(), -2, false, false);
			Hashtable hashtable = new Hashtable();
			for (int i = 0; i < jSONObject.Count; i++)
			{
				string key = jSONObject.keys[i];
				if (0 < jSONObject.list[i].Count)
				{
					JSONObject value = jSONObject.list[i];
					hashtable.Add(key, value);
				}
				else
				{
					string leafValue = jSONObject.list[i].str;
					hashtable.Add(key, leafValue);
				}
			}
			OneRaceHorseData oneRaceHorseData = new OneRaceHorseData();
			oneRaceHorseData.init(hashtable);
			this.horseDataList.Add(oneRaceHorseData);
		}
	}

	/// <summary>
	/// Returns the index of the first horse with mine_flg, or -1 when there is none or the list is
	/// null.
	/// </summary>
	public int FindPlayerHorseDataIndex()
	{
		if (this.horseDataList == null)
		{
			return -1;
		}
		return (from x in this.horseDataList.Cast<OneRaceHorseData>()
		select x).ToList<OneRaceHorseData>().FindIndex((OneRaceHorseData x) => x.mine_flg == true);
	}

	/// <summary>
	/// Returns the first horse with mine_flg, or null when there is none or the list is null.
	/// </summary>
	public OneRaceHorseData FindPlayerHorseData()
	{
		if (this.horseDataList == null)
		{
			return null;
		}
		return (from x in this.horseDataList.Cast<OneRaceHorseData>()
		select x).ToList<OneRaceHorseData>().Find((OneRaceHorseData x) => x.mine_flg == true);
	}

	/// <summary>
	/// allData is keyed by horse number, and each entry must hold every key read here; the casts
	/// unbox, so values must be stored as exactly int, float or string.
	/// </summary>
	public void addResultDataToOneRaceHorseData(Hashtable allData)
	{
		foreach (OneRaceHorseData oneRaceHorseData in this.horseDataList)
		{
			Hashtable hashtable = (Hashtable)allData[oneRaceHorseData.number];
			oneRaceHorseData.ranking = (int)hashtable["ranking"];
			oneRaceHorseData.time = (float)hashtable["time"];
			oneRaceHorseData.time3f = (float)hashtable["time3f"];
			oneRaceHorseData.time4f = (float)hashtable["time4f"];
			oneRaceHorseData.raceCommentNumber = (int)hashtable["raceCommentNumber"];
			oneRaceHorseData.raceCommentGateTime = (int)hashtable["raceCommentGateTime"];
			oneRaceHorseData.physicalState = (string)hashtable["racePhysicalState"];
		}
	}

	/// <summary>
	/// Changes only the player's horse with a matching id; a speed of 0 leaves the current speed
	/// untouched.
	/// </summary>
	public void addIndication(int horseId, int runningStyle, int speed)
	{
		foreach (OneRaceHorseData oneRaceHorseData in this.horseDataList)
		{
			if (oneRaceHorseData.horse_id == horseId && oneRaceHorseData.mine_flg)
			{
				oneRaceHorseData.running_style = runningStyle;
				if (speed != 0)
				{
					oneRaceHorseData.speed = speed;
				}
			}
		}
	}

	/// <summary>
	/// Builds an object keyed by horse number with string fields; as a side effect it stores the
	/// player horse's revealed parameter in open_status_now.
	/// </summary>
	public string getResultData()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		foreach (OneRaceHorseData oneRaceHorseData in this.horseDataList)
		{
			JSONObject horseJson = new JSONObject(JSONObject.Type.OBJECT);
			if (oneRaceHorseData.mine_flg)
			{
				horseJson.AddField("mine_flag", "1");
			}
			else
			{
				horseJson.AddField("mine_flag", "0");
			}
			horseJson.AddField("original_number", oneRaceHorseData.original_number.ToString());
			horseJson.AddField("horse_id", oneRaceHorseData.horse_id.ToString());
			horseJson.AddField("ranking", oneRaceHorseData.ranking.ToString());
			horseJson.AddField("running_style", oneRaceHorseData.running_style.ToString());
			horseJson.AddField("grass_condition", this.raceData.grass_condition);
			horseJson.AddField("dirt_condition", this.raceData.dirt_condition);
			horseJson.AddField("aw_condition", this.raceData.aw_condition);
			// Time is sent in floored hundredths: 72.349 seconds becomes 7234.
			int timeHundredths = (int)Mathf.Floor(oneRaceHorseData.time * 100f);
			horseJson.AddField("time", timeHundredths.ToString());
			horseJson.AddField("physical_state", oneRaceHorseData.physicalState);
			if (oneRaceHorseData.mine_flg)
			{
				int visibleParam = this.getVisibleParam(oneRaceHorseData);
				horseJson.AddField("open_status_param", visibleParam.ToString());
				oneRaceHorseData.open_status_now = visibleParam;
			}
			else
			{
				// Non-player horses send a numeric 0 here rather than a string.
				horseJson.AddField("open_status_param", 0);
			}
			jSONObject.AddField(oneRaceHorseData.number.ToString(), horseJson);
		}
		return jSONObject.Print(false);
	}

	/// <summary>
	/// Returns the first horse with ranking 0, or null if none has it.
	/// </summary>
	public OneRaceHorseData getWinenrHorse()
	{
		foreach (OneRaceHorseData oneRaceHorseData in this.horseDataList)
		{
			if (oneRaceHorseData.ranking == 0)
			{
				return oneRaceHorseData;
			}
		}
		return null;
	}

	/// <summary>
	/// Chooses which of the eleven parameters (0 to 10) to reveal. open_status is a comma list of
	/// already-open indices: null gives -1, an empty string leaves all closed, and more than eleven
	/// entries leaves both lists empty, so the result is 10. Closed parameters are tried before
	/// open ones, each in ascending order, and the first that checkVisibleParam accepts wins. For
	/// example, "1,2,4,5,6" on ground 0 gives closed 0,3,7,8,9,10: 0 fails on ground 0, 3 needs a
	/// non-zero grass_condition, and otherwise 7 is returned.
	/// </summary>
	public int getVisibleParam(OneRaceHorseData horse)
	{
		if (horse.open_status == null)
		{
			return -1;
		}
		string[] array = horse.open_status.Split(new char[]
		{
			","[0]
		});
		ArrayList closedParams = new ArrayList();
		ArrayList openParams = new ArrayList();
		if (array[0].CompareTo(string.Empty) == 0)
		{
			for (int i = 0; i < 11; i++)
			{
				closedParams.Add(i);
			}
		}
		else if (array.Length <= 11)
		{
			bool isOpen = false;
			for (int j = 0; j < 11; j++)
			{
				for (int k = 0; k < array.Length; k++)
				{
					if (int.Parse(array[k]) == j)
					{
						openParams.Add(j);
						isOpen = true;
						break;
					}
				}
				if (!isOpen)
				{
					closedParams.Add(j);
				}
				isOpen = false;
			}
		}
		closedParams.TrimToSize();
		openParams.TrimToSize();
		for (int l = 0; l < closedParams.Count; l++)
		{
			int visibleParam = this.checkVisibleParam(horse, (int)closedParams[l]);
			if (visibleParam != -1)
			{
				return visibleParam;
			}
		}
		for (int m = 0; m < openParams.Count; m++)
		{
			int visibleParam = this.checkVisibleParam(horse, (int)openParams[m]);
			if (visibleParam != -1)
			{
				return visibleParam;
			}
		}
		return 10;
	}

	/// <summary>
	/// Returns param if it applies to this race, else -1. Cases 3 and 9 split on whether the
	/// current ground's condition is zero, pairing ground 0 with grass, 1 with dirt and 2 with aw;
	/// 10 always applies.
	/// </summary>
	public int checkVisibleParam(OneRaceHorseData horse, int param)
	{
		switch (param)
		{
		case 0:
			if (this.raceData.ground == 1 || this.raceData.ground == 2)
			{
				return 0;
			}
			break;
		case 1:
			// Cases 1 and 2 share this range: from the table entry for good_distance up to that
			// entry plus twice horse.distance. An entry of 1600 with distance 100 accepts 1600 to
			// 1800.
			if ((int)RaceUtility.goodDistance[horse.good_distance] <= this.raceData.distance && this.raceData.distance <= (int)RaceUtility.goodDistance[horse.good_distance] + horse.distance * 2)
			{
				return 1;
			}
			break;
		case 2:
			if ((int)RaceUtility.goodDistance[horse.good_distance] <= this.raceData.distance && this.raceData.distance <= (int)RaceUtility.goodDistance[horse.good_distance] + horse.distance * 2)
			{
				return 2;
			}
			break;
		case 3:
			if ((this.raceData.ground == 1 && this.raceData.dirt_condition != 0) || (this.raceData.ground == 0 && this.raceData.grass_condition != 0) || (this.raceData.ground == 2 && this.raceData.aw_condition != 0))
			{
				return 3;
			}
			break;
		case 4:
			if (RaceUtility.IsSlopeTrack(this.raceData.racetrack_id))
			{
				return 4;
			}
			break;
		case 5:
			// Counterclockwise tracks reveal 5, except for the 1000 distance race on track 3.
			if (this.raceData.distance != 1000 || this.raceData.racetrack_id != 3)
			{
				if (RaceUtility.IsCounterClockwiseTrack(this.raceData.racetrack_id))
				{
					return 5;
				}
			}
			break;
		case 6:
			if (!RaceUtility.IsCounterClockwiseTrack(this.raceData.racetrack_id))
			{
				return 6;
			}
			break;
		case 7:
			if (this.raceData.ground == 0 || this.raceData.ground == 2)
			{
				return 7;
			}
			break;
		case 8:
			if (RaceUtility.IsSmallTurningTrack(this.raceData.racetrack_id))
			{
				return 8;
			}
			break;
		case 9:
			if ((this.raceData.ground == 1 && this.raceData.dirt_condition == 0) || (this.raceData.ground == 0 && this.raceData.grass_condition == 0) || (this.raceData.ground == 2 && this.raceData.aw_condition == 0))
			{
				return 9;
			}
			break;
		case 10:
			return 10;
		default:
			return -1;
		}
		return -1;
	}

	/// <summary>
	/// Adds the server's classUp and statusOpen and the player's comment numbers to the board JSON,
	/// then percent-encodes the printed text with Uri.EscapeDataString.
	/// </summary>
	public string GenerateEncryptStringForOfflineResultBoard(string i_classUp, string i_statusOpen)
	{
		JSONObject jSONObject = this.GenerateJsonForResultBoard();
		jSONObject.AddField("classUp", i_classUp);
		jSONObject.AddField("statusOpen", i_statusOpen);
		OneRaceHorseData oneRaceHorseData = this.FindPlayerHorseData();
		if (oneRaceHorseData != null)
		{
			jSONObject.AddField("raceCommentNumber", oneRaceHorseData.raceCommentNumber);
			jSONObject.AddField("raceCommentGateTime", oneRaceHorseData.raceCommentGateTime);
		}
		return Uri.EscapeDataString(jSONObject.Print(false));
	}

	public string GenerateEncryptStringForOnlineResultBoard()
	{
		JSONObject jSONObject = this.GenerateJsonForResultBoard();
		jSONObject.AddField("race_base_text_version", this.raceData.calcRaceBaseTextVersion);
		return Uri.EscapeDataString(jSONObject.Print(false));
	}

	/// <summary>
	/// Writes one set of keys per finishing position i, looked up by ranking; a position that no
	/// horse holds is skipped.
	/// </summary>
	private JSONObject GenerateJsonForResultBoard()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("open_id", this.raceData.open_id);
		jSONObject.AddField("race_id", this.raceData.race_id);
		jSONObject.AddField("raceName", this.raceData.name);
		jSONObject.AddField("race_pace", this.raceData.racePace);
		List<OneRaceHorseData> list = (from x in this.horseDataList.Cast<OneRaceHorseData>()
		select x).ToList<OneRaceHorseData>();
		float previousTime = 0f;
		for (int i = 0; i < list.Count; i++)
		{
			OneRaceHorseData oneRaceHorseData = list.Find((OneRaceHorseData x) => x.ranking == i);
			if (oneRaceHorseData != null)
			{
				jSONObject.AddField("horse_id_" + i, oneRaceHorseData.horse_id);
				jSONObject.AddField("original_number_" + i, oneRaceHorseData.original_number);
				jSONObject.AddField("ranking_" + i, oneRaceHorseData.ranking);
				jSONObject.AddField("mine_" + i, oneRaceHorseData.mine_flg);
				jSONObject.AddField("name_" + i, oneRaceHorseData.name);
				// Helmet colour uses the 1-based number and the field size, followed by an
				// underscore and that number.
				jSONObject.AddField("color_" + i, UtilityFunction.getHelmetColor(oneRaceHorseData.number + 1, list.Count) + "_" + (oneRaceHorseData.number + 1));
				// Board time is truncated to tenths, unlike the hundredths sent by getResultData.
				jSONObject.AddField("time_" + i, (int)(oneRaceHorseData.time * 10f));
				jSONObject.AddField("open_param_" + i, oneRaceHorseData.open_status_now);
				jSONObject.AddField("open_param_value_" + i, this.getCloseParameter(oneRaceHorseData.open_status_now, oneRaceHorseData));
				jSONObject.AddField("jockey_id_" + i, oneRaceHorseData.jockey_id);
				jSONObject.AddField("running_style_" + i, oneRaceHorseData.running_style);
				jSONObject.AddField("physical_state_" + i, oneRaceHorseData.physicalState);
				// Margin is the gap in floored hundredths from the previous placed horse, never
				// negative. previousTime starts at 0, so the winner's margin uses its full time. A
				// winner at 71.25 followed by 71.5 gives (7150 - 7125) / 100 = 0.25.
				float time = Mathf.Max((Mathf.Floor(oneRaceHorseData.time * 100f) - Mathf.Floor(previousTime * 100f)) / 100f, 0f);
				jSONObject.AddField("margin_" + i, RaceResultBoardCommon.getMargin(time, 1));
				previousTime = oneRaceHorseData.time;
			}
		}
		return jSONObject;
	}

	/// <summary>
	/// Maps the revealed parameter to the horse value shown with it: 0 and 7 both return dirt, 1
	/// and 2 good_distance, 3 and 9 bad_track, and 10 or anything else, including -1, returns 0.
	/// </summary>
	private int getCloseParameter(int open_status_now, OneRaceHorseData horse)
	{
		switch (open_status_now)
		{
		case 0:
			return horse.dirt;
		case 1:
		case 2:
			return horse.good_distance;
		case 3:
			return horse.bad_track;
		case 4:
			return horse.slope;
		case 5:
			return horse.anti_clockwise;
		case 6:
			return horse.clockwise;
		case 7:
			return horse.dirt;
		case 8:
			return horse.small_turning_circle;
		case 9:
			return horse.bad_track;
		case 10:
			return 0;
		default:
			return 0;
		}
	}
}
