using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : EngineTest
{
	// A Tokyo turf scene as RaceManager finds it: the course points under courseTokyo and N horses under
	// "horses", each with its model and jockey; RaceManager is added last, as the race scene holds it.
	private static RaceManager BuildRace(int horseCount)
	{
		GameObject course = new GameObject("courseTokyo");
		GameObject main = new GameObject("tokyoGrassMain");
		main.transform.parent = course.transform;
		for (int i = 0; i < 120; i++)
		{
			GameObject point = new GameObject("p" + i);
			point.transform.parent = main.transform;
			float a = i * Mathf.PI * 2f / 120f;
			point.transform.position = new Vector3(Mathf.Cos(a) * 300f, 0f, Mathf.Sin(a) * 150f);
		}
		main.AddComponent<VectorCourse>();
		GameObject horses = new GameObject("horses");
		for (int i = 0; i < horseCount; i++)
		{
			GameObject horse = new GameObject("raceHorse" + i);
			horse.transform.parent = horses.transform;
			GameObject model = new GameObject("horseModel");
			model.transform.parent = horse.transform;
			GameObject jockey = new GameObject("horseJockey");
			jockey.transform.parent = model.transform;
			jockey.AddComponent<Animation>();
			jockey.AddComponent<RaceHorseAnimation>();
			horse.AddComponent<RaceHorse>();
		}
		return horses.AddComponent<RaceManager>();
	}

	private static OneRaceHorseData Horse(int number, int speed, int badTrack)
	{
		OneRaceHorseData h = new OneRaceHorseData();
		h.name = "horse" + number;
		h.number = number;
		h.speed = speed;
		h.accelerate = 600;
		h.stamina = 900;
		h.distance = 500;
		h.temperament = 500;
		h.spirit = 500;
		h.gate = 1000;
		h.fr = h.stalker = h.sotp = h.offer = 600;
		h.running_style = RaceUtility.RUNNING_STYLE_STALKER;
		h.best_weight = h.weight = 480;
		h.good_distance = 7;
		h.mentality = 5;
		h.tired = 100;
		h.bad_track = badTrack;
		h.jockey_excite_invalidity = true;
		return h;
	}

	private static OneRaceData Race(int grassCondition, params OneRaceHorseData[] horses)
	{
		OneRaceData data = new OneRaceData();
		data.raceData = new OneRaceRaceData();
		data.raceData.calcRaceBaseTextVersion = "8";
		data.raceData.racetrack_id = 4;
		data.raceData.ground = 0;
		data.raceData.distance = 2400;
		data.raceData.grass_condition = grassCondition;
		data.horseDataList = new ArrayList(horses);
		return data;
	}

	private static RaceManager FastBurn(OneRaceData data, int seed)
	{
		RaceManager manager = BuildRace(data.horseDataList.Count);
		MyRand.getInstance().setSeed(seed);
		manager.settingOneRaceData(data);
		manager.FastBurn(data);
		return manager;
	}

	// RaceManager's fast pass runs the whole race: every horse finishes with its own rank, and with one
	// running style and equal stamina the finish order is the order of speed.
	[Fact]
	public void FastBurnRanksEveryHorseInTheOrderOfSpeed()
	{
		OneRaceData data = Race(0, Horse(0, 350, 5), Horse(1, 850, 5), Horse(2, 100, 5), Horse(3, 600, 5));

		RaceManager manager = FastBurn(data, 1234);

		Assert.Equal(new[] { 1, 3, 0, 2 }, manager.raceHorses.resultRanking);
		Assert.Equal(manager.raceHorses.resultRanking, manager.raceHorses.ranking);
		Assert.Equal(new[] { 3, 1, 4, 2 }, manager.raceHorses.horses.Select(h => h.fastBurnRanking));
	}

	// A full field after a smaller race: RaceManager is made while the count is still the last race's,
	// and its ability counts take the new race's count, so the fast pass runs and ranks all twelve.
	[Fact]
	public void AFullFieldAfterASmallerRaceRanksEveryHorse()
	{
		RaceUtility.HORSE_AMOUNT = 4;
		OneRaceData data = Race(0, Enumerable.Range(0, 12).Select(i => Horse(i, 300 + i * 40, 5)).ToArray());

		RaceManager manager = FastBurn(data, 7);

		Assert.Equal(12, manager.abilityInvocation.Length);
		Assert.Equal(Enumerable.Range(0, 12), manager.raceHorses.resultRanking.OrderBy(n => n));
	}

	private static float FinishTime(RaceManager manager, int number)
	{
		return manager.raceHorses.finishTime[System.Array.IndexOf(manager.raceHorses.resultRanking, number)];
	}

	// The going's rule: on heavy turf (不良) a horse without bad-track aptitude loses speed and one with
	// full aptitude keeps its time, so the race that the first won on good turf goes to the second.
	[Fact]
	public void HeavyGoingSlowsOnlyTheHorseWithoutBadTrackAptitude()
	{
		float[] timeA = new float[2];
		float[] timeB = new float[2];
		int[] winner = new int[2];
		for (int run = 0; run < 2; run++)
		{
			PlayerLoop.Reset();
			OneRaceData data = Race(run * 3, Horse(0, 700, 0), Horse(1, 700, 10), Horse(2, 300, 10), Horse(3, 300, 10));
			RaceManager manager = FastBurn(data, 99);
			timeA[run] = FinishTime(manager, 0);
			timeB[run] = FinishTime(manager, 1);
			winner[run] = manager.raceHorses.resultRanking[0];
		}

		Assert.Equal(timeB[0], timeB[1]);
		Assert.True(timeA[1] > timeA[0] + 0.5f);
		Assert.Equal(new[] { 0, 1 }, winner);
	}

	// The shipped calcRaceBase file, read for a version that has no file of its own, fills RaceUtility's
	// tables in order from the first value to the last.
	[Fact]
	public void LoadCalcRaceBaseFillsTheTablesFromTheShippedFile()
	{
		new LoadCalcRaceBase().getCalcRaceBaseXml("17");

		Assert.Equal(2000, RaceUtility.goodDistance[5]);
		Assert.Equal(80, RaceUtility.gateTime[9, 0]);
		Assert.Equal(12f, RaceUtility.minusTrack[3, 0]);
		Assert.Equal(100, RaceUtility.HI_EXCITEMENT);
		Assert.Equal(1.03f, RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE);
		Assert.Equal(new[] { 3f, 2.7f, 2.4f, 2.1f, 1.8f, 1.5f, 1.2f, 0.9f, 0.6f, 0.3f, 0f }, RaceUtility.westernTurfSpeedRate);
		Assert.Equal(new[] { 4f, 3.6f, 3.2f, 2.8f, 2.4f, 2f, 1.6f, 1.2f, 0.8f, 0.4f, 0f }, RaceUtility.westernTurfStaminaRate);

		// A device whose culture writes a decimal comma reads the file's decimal points the same.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			new LoadCalcRaceBase().getCalcRaceBaseXml("18");
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(1.03f, RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE);
		Assert.Equal(new[] { 3f, 2.7f, 2.4f, 2.1f, 1.8f, 1.5f, 1.2f, 0.9f, 0.6f, 0.3f, 0f }, RaceUtility.westernTurfSpeedRate);
	}
}
