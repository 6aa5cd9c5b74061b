/// <summary>
/// ウィナーズサークルに表示する勝ち馬とレースの情報
/// </summary>
public class WinnersCircleDataCommon
{
	/// <summary>
	/// The race name, rank and racetrack come from the race data; every other field comes from the
	/// horse data.
	/// </summary>
	public string raceName;
	public int raceRank;
	public int racetrackId;
	public string horseName;
	public string ownerName;
	public string jockeyName;
	public int jockeyID;
	public int sex;
	public int age;
	public int winCount;
	public int raceTotalCount;
	/// <summary>獲得賞金（万）</summary>
	public int money;

	/// <summary>
	/// Values are copied once here, so later changes to either source object do not show in this
	/// data.
	/// </summary>
	public WinnersCircleDataCommon(OneRaceHorseData i_horseData, OneRaceRaceData i_raceData)
	{
		this.raceName = i_raceData.name;
		this.raceRank = i_raceData.rank;
		this.racetrackId = i_raceData.racetrack_id;
		this.horseName = i_horseData.name;
		this.ownerName = i_horseData.owner_name;
		this.jockeyName = i_horseData.jockey_full_name;
		this.jockeyID = i_horseData.jockey_id;
		this.sex = i_horseData.sex;
		this.age = i_horseData.age;
		// race_win_count and race_count together give the win record, such as 3 wins in 10 races.
		this.winCount = i_horseData.race_win_count;
		this.raceTotalCount = i_horseData.race_count;
		this.money = i_horseData.all_money;
	}
}
