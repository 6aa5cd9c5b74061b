/*
 * Holds one race's settings, read by init from a Hashtable whose values are JSONObjects, with each
 * value taken from its str text. Optional keys fall back to defaults: race_type, online_race_type
 * and friend_race_type to 0, calcRaceBaseTextVersion to "new", racePace to the constructor's 2.
 * Every other key is read directly, so a missing one throws. The constructor builds a fixed table
 * from friend_race_type to title and class texture names, and the remaining getters turn the
 * parsed ids into display strings, partly through RaceUtility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneRaceRaceData
{
	public int race_type;

	public int online_race_type;

	public int online_race_param;

	public int friend_race_type;

	public string calcRaceBaseTextVersion;

	public int open_id;

	public int race_id;

	public int date;

	public int number;

	public string name;

	public int rank;

	public int number_color;

	public int racetrack_id;

	public int ground;

	public int inout;

	public int distance;

	public int age_lower;

	public int age_apper;

	public int special_condition;

	public int money;

	public int weather;

	public int grass_condition;

	public int dirt_condition;

	public int aw_condition;

	public bool western_turf;

	public int last_straight;

	public int randSeed;

	public int skip_time;

	public bool skip_enable;

	public int racePace;

	/// <summary>
	/// Read-only outside the class through RaceMode; parsed by a JsonUtility helper with default 0.
	/// </summary>
	private int raceMode;

	public bool disableSkipButton;

	public bool disableChangeRunningStyle;

	/// <summary>
	/// Keys 0 to 3; other friend_race_type values get a fallback pair built on each call.
	/// </summary>
	private Dictionary<int, OneRaceRaceData.RaceTitleAndClassTexturePair> friendRaceTitleAndClassTexturePairTable;

	public int RaceMode
	{
		get
		{
			return this.raceMode;
		}
	}

	public bool IsRaceRankG1
	{
		get
		{
			// True only for rank values 8, 11 and 12.
			return this.rank == 8 || this.rank == 11 || this.rank == 12;
		}
	}

	public OneRaceRaceData()
	{
		// Default pace, kept whenever init finds no "race_pace" key.
		this.racePace = 2;
		Dictionary<int, OneRaceRaceData.RaceTitleAndClassTexturePair> dictionary = new Dictionary<int, OneRaceRaceData.RaceTitleAndClassTexturePair>();
		dictionary.Add(0, new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn3", "FarmStatusClassFree"));
		dictionary.Add(1, new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn2", "FarmStatusClassFriend"));
		dictionary.Add(2, new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn2", "FarmStatusClassId"));
		dictionary.Add(3, new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn2", "FarmStatusClassClub"));
		this.friendRaceTitleAndClassTexturePairTable = dictionary;
	}

	public void init(Hashtable list)
	{
		if (list.ContainsKey("race_type"))
		{
			this.race_type = int.Parse(((JSONObject)list["race_type"]).str);
		}
		else
		{
			this.race_type = 0;
		}
		if (list.ContainsKey("online_race_type"))
		{
			this.online_race_type = int.Parse(((JSONObject)list["online_race_type"]).str);
		}
		else
		{
			this.online_race_type = 0;
		}
		if (list.ContainsKey("friend_race_type"))
		{
			this.friend_race_type = int.Parse(((JSONObject)list["friend_race_type"]).str);
		}
		else
		{
			this.friend_race_type = 0;
		}
		if (list.ContainsKey("calcRaceBaseTextVersion"))
		{
			this.calcRaceBaseTextVersion = ((JSONObject)list["calcRaceBaseTextVersion"]).str;
		}
		else
		{
			this.calcRaceBaseTextVersion = "new";
		}
		this.open_id = int.Parse(((JSONObject)list["open_id"]).str);
		this.race_id = int.Parse(((JSONObject)list["race_id"]).str);
		this.date = int.Parse(((JSONObject)list["date"]).str);
		this.number = int.Parse(((JSONObject)list["number"]).str);
		this.name = WWW.UnEscapeURL(((JSONObject)list["name"]).str);
		this.rank = int.Parse(((JSONObject)list["rank"]).str);
		this.number_color = int.Parse(((JSONObject)list["number_color"]).str);
		this.racetrack_id = int.Parse(((JSONObject)list["racetrack_id"]).str);
		this.ground = int.Parse(((JSONObject)list["ground"]).str);
		// Reads the "course_inout" key, not "inout".
		this.inout = int.Parse(((JSONObject)list["course_inout"]).str);
		this.distance = int.Parse(((JSONObject)list["distance"]).str);
		this.age_lower = int.Parse(((JSONObject)list["age_lower"]).str);
		this.age_apper = int.Parse(((JSONObject)list["age_apper"]).str);
		this.special_condition = int.Parse(((JSONObject)list["special_condition"]).str);
		this.money = int.Parse(((JSONObject)list["money"]).str);
		this.weather = int.Parse(((JSONObject)list["weather"]).str);
		this.grass_condition = int.Parse(((JSONObject)list["grass_condition"]).str);
		this.dirt_condition = int.Parse(((JSONObject)list["dirt_condition"]).str);
		this.aw_condition = int.Parse(((JSONObject)list["aw_condition"]).str);
		this.randSeed = 0;
		// A missing key gives null from the Hashtable indexer, so randSeed stays 0.
		if (list["rand_seed"] != null)
		{
			this.randSeed = int.Parse(((JSONObject)list["rand_seed"]).str);
		}
		if (list.ContainsKey("race_pace"))
		{
			this.racePace = int.Parse(((JSONObject)list["race_pace"]).str);
		}
		this.raceMode = JsonUtility.getByHashtableToStringWithParseInteger(list, "race_mode", 0);
		this.skip_time = int.Parse(((JSONObject)list["skip_time"]).str);
		// Only ever set to true here; a later init without the key, or with a value other than
		// "1", keeps the earlier value.
		if (list.ContainsKey("skip_enable"))
		{
			if (((JSONObject)list["skip_enable"]).str == "1")
			{
				this.skip_enable = true;
			}
		}
		// A missing key casts null, which leaves disableSkipButton unchanged.
		JSONObject disableSkipButtonValue = (JSONObject)list["disable_skip_button"];
		if (disableSkipButtonValue != null && disableSkipButtonValue.str == "1")
		{
			this.disableSkipButton = true;
		}
		// Missing or empty gives false, "0" gives false, and any other text, such as "2", gives
		// true.
		string disableChangeRunningStyleValue = JsonUtility.getByHashtableToString(list, "disable_change_runningstyle", string.Empty);
		if (!string.IsNullOrEmpty(disableChangeRunningStyleValue))
		{
			this.disableChangeRunningStyle = (disableChangeRunningStyleValue != "0");
		}
		else
		{
			this.disableChangeRunningStyle = false;
		}
		this.western_turf = JsonUtility.getByHashtableToBool(list, "western_turf", false);
		this.last_straight = JsonUtility.getByHashtableToInteger(list, "last_straight", 0);
	}

	public OneRaceRaceData.RaceTitleAndClassTexturePair GetFriendRaceTitleAndClassTextureNamePair()
	{
		OneRaceRaceData.RaceTitleAndClassTexturePair result = null;
		// For keys 0 to 3 the stored instance is returned, so changes to its public fields carry
		// over to later calls.
		if (this.friendRaceTitleAndClassTexturePairTable.TryGetValue(this.friend_race_type, out result))
		{
			return result;
		}
		// An unknown type such as 7 gets the "race_name_jpn3" title with the friend class texture.
		return new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn3", "FarmStatusClassFriend");
	}

	public OneRaceRaceData.RaceTitleAndClassTexturePair GetAdventRaceTitleAndClassTextureNamePair()
	{
		return new OneRaceRaceData.RaceTitleAndClassTexturePair("race_name_jpn1", "FarmStatusClassLC");
	}

	public string GetRaceRankString()
	{
		return RaceUtility.getStringFromRankId(this.rank);
	}

	public string GetGroundTypeShortString()
	{
		// Only grounds 0, 1 and 2 have short names; any other value yields an empty string.
		switch (this.ground)
		{
		case 0:
			return "芝";
		case 1:
			return "ダ";
		case 2:
			return "AW";
		default:
			return string.Empty;
		}
	}

	public string GetRacingCourseString()
	{
		// Ground 1 with distance 1800 gives "ダ1800m"; an unknown ground gives just "1800m".
		return this.GetGroundTypeShortString() + this.GetRacingCourseDistanceString();
	}

	public string GetRacingCourseDistanceString()
	{
		return this.distance.ToString() + "m";
	}

	public string GetGroundConditionString()
	{
		int condition = 0;
		// The ground type picks which condition field applies; any other ground passes 0 to
		// RaceUtility.
		switch (this.ground)
		{
		case 0:
			condition = this.grass_condition;
			break;
		case 1:
			condition = this.dirt_condition;
			break;
		case 2:
			condition = this.aw_condition;
			break;
		}
		return RaceUtility.getStringFromCondition(condition);
	}

	public string GetTrackFullname()
	{
		// Appends a fixed racecourse suffix to the track name from RaceUtility.
		return RaceUtility.getStringFromTrackId(this.racetrack_id) + "競馬場";
	}

	/// <summary>
	/// Pairs a title texture name with a class texture name; both start as empty strings until the
	/// constructor sets them.
	/// </summary>
	public class RaceTitleAndClassTexturePair
	{
		public string titleTextureName = string.Empty;

		public string classTextureName = string.Empty;

		public RaceTitleAndClassTexturePair(string i_titleTextureName, string i_classTextureName)
		{
			this.titleTextureName = i_titleTextureName;
			this.classTextureName = i_classTextureName;
		}
	}
}
