/// <summary>
/// Carries the finish times, ranking, split times, track conditions and calculation version string
/// that the result board displays.
/// </summary>
public class BoardDataCommon{

	// データ
	public float[] finishTime;
	public int[] ranking;
	public float time4F = 0;
	public float time3F = 0;
	public int raceNumber = 0;

    //コースコンディション
    public int conditionGrass = 0;
    public int conditionDirt = 0;

    // 計算処理のバージョン.
    public string calcRaceBaseTextVersion;
}
