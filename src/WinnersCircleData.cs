/// <summary>
/// Plain value carrying race, horse, owner and jockey names with numeric record fields.
/// </summary>
public struct WinnersCircleData
{
	public string raceTitle;
	public string horseName;
	public string ownerName;
	public string jockeyName;
	public int jockeyID;
	public int sex;
	public int age;
	public int winCount;
	public int loseCount;
	public int money;
	public int raceTotalCount;
}
