/*
 * Builds one horse's entry for a single race from a Hashtable of string values, mostly parsed with
 * int.Parse or URL-unescaped. init must run before the other methods, since it fills every field
 * they read. Keys read without a ContainsKey check are required: a missing one gives a null string
 * and int.Parse throws, leaving the fields assigned before it already set. Keys behind ContainsKey
 * checks are optional and keep their previous values when absent. ApplyRunningStyle then lets the
 * chosen running style overwrite running_style and speed from a per-style table that init may have
 * loaded.
 */
using System.Globalization;
using System.Collections;
using System.Linq;
using UnityEngine;

public class OneRaceHorseData
{
	/// <summary>
	/// Set to 12 by init, not read from the table.
	/// </summary>
	public int ranking;

	/// <summary>
	/// Set to 30000 by init, as are time3f and time4f.
	/// </summary>
	public float time;

	public float time3f;

	public float time4f;

	public string physicalState;

	public int raceCommentNumber;

	public int raceCommentGateTime;

	public int pointerType;

	/// <summary>
	/// True only when the "mine_flg" value parses to 1.
	/// </summary>
	public bool mine_flg;

	public int original_number;

	public int number;

	public int horse_id;

	public string name;

	public int phylesis_id;

	public int sex;

	public int hair_color;

	public int head_whitespot;

	public int leg_whitespot_fl;

	public int leg_whitespot_fr;

	public int leg_whitespot_bl;

	public int leg_whitespot_br;

	public int generation;

	public int all_money;

	public int reception_money;

	public int running_style;

	public int age;

	public int race_count;

	public int race_win_count;

	public int race_win_combo;

	public int g1_win_count;

	public int mentality;

	public int tired;

	public int old_weight;

	public int weight;

	public int stamina;

	public int distance;

	public int speed;

	public int accelerate;

	public int spirit;

        public int temperament;

	public int gate;

	public int fr;

	public int stalker;

	public int sotp;

	public int offer;

	public int dirt;

	public int bad_track;

	public int small_turning_circle;

	public int anti_clockwise;

	public int clockwise;

	public int slope;

	public int best_weight;

	public int good_distance;

	public int growth_peak;

	public int growth_duration;

	public int health;

	/// <summary>
	/// Falls back to speed when the table has no "tutorial_speed" entry.
	/// </summary>
	public int tutorialSpeed;

	public string open_status;

	/// <summary>
	/// Set to -1 by every init call, independent of open_status.
	/// </summary>
	public int open_status_now;

	public int uniform_type;

	public int uniform_color;

	public int uniform_pattern_color;

	public int hood_color;

	public int shadowroll_color;

	public int bandage_color;

	public int jockey_id;

	public string jockey_full_name;

	public string jockey_short_name;

	public bool jockey_excite_invalidity;

	public string jockey_skill;

	public string owner_name;

	/// <summary>
	/// The ability fields below are optional and stay at their defaults (0 or null) when their keys
	/// are missing.
	/// </summary>
	public int abilityState;
        public float startDashSpeedAbility;
        public float spurtSpeedAbility;
        public float middleSpeedAbility;

        /// <summary>
        /// One value per element of the JSON array, parsed with the invariant culture so "1.5"
        /// reads the same on any device locale.
        /// </summary>
        public float[] startDashAccelAbility;
        public float[] spurtAccelAbility;

        public int startDashLengthAbility;
        public int spurtLengthAbility;

        public JSONObject abilityViewJson;

        /// <summary>
        /// Indexed by running style; ApplyRunningStyle reads it to choose the speed for a style.
        /// </summary>
        public int[] runningStylesSpeedMax;

        public float odds;

	public int oddsRanking;

	public OneRaceHorseData()
	{
	}

	/// <summary>
	/// Result and comment fields are set first, then the horse's stats are parsed in the order
	/// below.
	/// </summary>
	public void init(Hashtable list)
	{
		this.ranking = 12;
		this.time = 30000f;
		this.time3f = 30000f;
		this.time4f = 30000f;
		this.raceCommentNumber = 0;
		this.raceCommentGateTime = 0;
		// Any integer other than 1 gives false; a missing or non-numeric value throws here.
		if (int.Parse((string)list["mine_flg"]) == 1)
		{
			this.mine_flg = true;
		}
		else
		{
			this.mine_flg = false;
		}
		this.original_number = int.Parse((string)list["original_number"]);
		this.number = int.Parse((string)list["number"]);
		this.horse_id = int.Parse((string)list["horse_id"]);
		this.phylesis_id = int.Parse((string)list["phylesis_id"]);
		this.sex = int.Parse((string)list["sex"]);
		this.hair_color = int.Parse((string)list["hair_color"]);
		this.head_whitespot = int.Parse((string)list["head_whitespot"]);
		this.leg_whitespot_fl = int.Parse((string)list["leg_whitespot_fl"]);
		this.leg_whitespot_fr = int.Parse((string)list["leg_whitespot_fr"]);
		this.leg_whitespot_bl = int.Parse((string)list["leg_whitespot_bl"]);
		this.leg_whitespot_br = int.Parse((string)list["leg_whitespot_br"]);
		this.generation = int.Parse((string)list["generation"]);
		this.all_money = int.Parse((string)list["all_money"]);
		this.reception_money = int.Parse((string)list["reception_money"]);
		this.running_style = int.Parse((string)list["running_style"]);
		this.age = int.Parse((string)list["age"]);
		this.race_count = int.Parse((string)list["race_count"]);
		this.race_win_count = int.Parse((string)list["race_win_count"]);
		this.race_win_combo = int.Parse((string)list["race_win_combo"]);
		this.g1_win_count = int.Parse((string)list["g1_win_count"]);
		this.mentality = int.Parse((string)list["mentality"]);
		this.tired = int.Parse((string)list["tired"]);
		this.old_weight = int.Parse((string)list["old_weight"]);
		this.weight = int.Parse((string)list["weight"]);
		this.stamina = int.Parse((string)list["stamina"]);
		this.distance = int.Parse((string)list["distance"]);
		this.speed = int.Parse((string)list["speed"]);
		this.accelerate = int.Parse((string)list["accelerate"]);

		this.spirit = int.Parse((string)list["spirit"]);
            this.temperament = int.Parse((string)list["temperament"]);

            this.gate = int.Parse((string)list["gate"]);
		this.fr = int.Parse((string)list["fr"]);
		this.stalker = int.Parse((string)list["stalker"]);
		this.sotp = int.Parse((string)list["sotp"]);
		this.offer = int.Parse((string)list["offer"]);
		this.dirt = int.Parse((string)list["dirt"]);
		this.bad_track = int.Parse((string)list["bad_track"]);
		this.small_turning_circle = int.Parse((string)list["small_turning_circle"]);
		this.anti_clockwise = int.Parse((string)list["anti_clockwise"]);
		this.clockwise = int.Parse((string)list["clockwise"]);
		this.slope = int.Parse((string)list["slope"]);
		this.best_weight = int.Parse((string)list["best_weight"]);
		this.good_distance = int.Parse((string)list["good_distance"]);
		this.growth_peak = int.Parse((string)list["growth_peak"]);
		this.growth_duration = int.Parse((string)list["growth_duration"]);
		this.health = int.Parse((string)list["health"]);
		// Runs after speed is parsed, so a Hashtable with no "tutorial_speed" entry (the indexer
		// returns null) copies the parsed speed.
		this.tutorialSpeed = ((list["tutorial_speed"] == null) ? this.speed : int.Parse((string)list["tutorial_speed"]));
		this.open_status = WWW.UnEscapeURL((string)list["open_status"]);
		this.open_status_now = -1;
		this.name = WWW.UnEscapeURL((string)list["name"]);
		this.uniform_type = int.Parse((string)list["uniform_type"]);
		this.uniform_color = int.Parse((string)list["uniform_color"]);
		this.uniform_pattern_color = int.Parse((string)list["uniform_pattern_color"]);
		this.hood_color = int.Parse((string)list["hood_color"]);
		this.shadowroll_color = int.Parse((string)list["shadowroll_color"]);
		this.bandage_color = int.Parse((string)list["bandage_color"]);
		this.jockey_id = int.Parse((string)list["jockey_id"]);
		this.jockey_full_name = WWW.UnEscapeURL((string)list["jockey_full_name"]);
		this.jockey_short_name = WWW.UnEscapeURL((string)list["jockey_short_name"]);
		// True only for "1"; other integers give false.
		this.jockey_excite_invalidity = (int.Parse((string)list["jockey_excite_invalidity"]) == 1);
		this.owner_name = WWW.UnEscapeURL((string)list["owner_name"]);
            // Optional block: each key is read only when present, so calling init again on the
            // same object keeps the older value for any key that is missing.
            if (list.ContainsKey("ability_state")) 
            {
			this.abilityState = int.Parse((string)list["ability_state"]);
		}
            if (list.ContainsKey("start_dash_speed"))
            {
                this.startDashSpeedAbility = float.Parse((string)list["start_dash_speed"], CultureInfo.InvariantCulture);
            }
            if (list.ContainsKey("spurt_speed"))
            {
                this.spurtSpeedAbility = float.Parse((string)list["spurt_speed"], CultureInfo.InvariantCulture);
            }
            if (list.ContainsKey("middle_speed"))
            {
                this.middleSpeedAbility = float.Parse((string)list["middle_speed"], CultureInfo.InvariantCulture);
            }
            if (list.ContainsKey("start_dash_accel"))
            {
                var jsonObject = JsonUtility.getByHashtableToJSONObject(list, "start_dash_accel");
                // Each element is parsed with float.Parse in the invariant culture; one bad element
                // throws and leaves the array unset.
                this.startDashAccelAbility = JsonUtility.convertJsonToStringList(jsonObject).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            }
            if (list.ContainsKey("spurt_accel"))
            {
                var jsonObject = JsonUtility.getByHashtableToJSONObject(list, "spurt_accel");
                this.spurtAccelAbility = JsonUtility.convertJsonToStringList(jsonObject).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            }
            if (list.ContainsKey("start_dash_length"))
            {
                this.startDashLengthAbility = int.Parse((string)list["start_dash_length"]);
            }
            if (list.ContainsKey("spurt_length"))
            {
                this.spurtLengthAbility = int.Parse((string)list["spurt_length"]);
            }
            if (list.ContainsKey("ability_view_info"))
            {
                this.abilityViewJson = JsonUtility.getByHashtableToJSONObject(list, "ability_view_info");
            }
		if (list.ContainsKey("jockey_skill"))
		{
			this.jockey_skill = WWW.UnEscapeURL((string)list["jockey_skill"]);
		}
            if (list.ContainsKey("running_styles_speed_max"))
            {
			var jsonObject = JsonUtility.getByHashtableToJSONObject(list, "running_styles_speed_max");
                // Unlike the float arrays, these elements use int.Parse with the current culture;
                // the i-th element is the speed used for running style i.
                this.runningStylesSpeedMax = JsonUtility.convertJsonToStringList(jsonObject).Select(int.Parse).ToArray();
            }
            // Odds are reset to 0 on every init rather than read from the table.
            this.odds = 0f;
		this.oddsRanking = 0;
		// Required and parsed last, so a missing "pointerType" throws only after every other field
		// has been filled.
		this.pointerType = int.Parse((string)list["pointerType"]);
	}

	public string GetSexString()
	{
		// Any nonzero sex value returns the first character; only 0 returns the second.
		if (this.sex != 0)
		{
			return "牝";
		}
		return "牡";
	}

	public int GetNormalizedAge()
	{
		// The raw age goes through UtilityProject.getHorseAge with 0 as the second argument.
		return UtilityProject.getHorseAge(this.age, 0);
	}

	public string GetSexAndAgeString()
	{
		// Concatenates sex character, normalized age and age suffix; sex 1 with normalized age 3
		// gives "牝3歳".
		return this.GetSexString() + this.GetNormalizedAge().ToString() + "歳";
	}

	public void ApplyRunningStyle(int i_runningStyle)
	{
		// Without a per-style table nothing changes, and no error is logged.
		if (this.runningStylesSpeedMax == null)
		{
			return;
		}
		// An index past the table end logs an error and leaves running_style and speed unchanged.
		if (i_runningStyle >= this.runningStylesSpeedMax.Length)
		{
			UnityEngine.Debug.LogError("RunningStyle out of range");
			return;
		}
		// With a table [900, 950, 1000] and style 2, running_style becomes 2 and speed becomes
		// 1000.
		this.running_style = i_runningStyle;
		this.speed = this.runningStylesSpeedMax[i_runningStyle];
	}
}
