using System.Collections;
using UnityEngine;

/// <summary>
/// 調教メニューの効果表.
/// スロットの組み合わせ (コース_単走併せ_強さ、例 "1_0_1") を trainingDataArray で行番号にし、
/// 行ごとに次の10列を持つ.
/// 0:スピード 1:スタミナ 2:瞬発力 3:距離 4:ゲート 5:気性 6:根性 (能力値の上がり幅)
/// 7:調子の変化 (0～3) 8:体重の変化 (kg) 9:疲労の増加 (0.1単位)
/// </summary>
public class TrainingSelectData : MonoBehaviour
{
	public const int COURSE_NUM = 6;		// 芝、ダート、ウッド、坂路、ゲート、プール
	public const int RUN_NUM = 2;			// 単走、併せ
	public const int STRENGTH_NUM = 3;		// 馬なり、強め、一杯
	public const int PARAM_NUM = 10;
	public const int ABILITY_PARAM_NUM = 7;	// 0～6列が能力値

	private const int PARAM_MENTALITY = 7;
	private const int PARAM_WEIGHT = 8;
	private const int PARAM_FATIGUE = 9;

	// 強め・単走での能力値の上がり幅 [コース, 能力]
	private static readonly int[,] COURSE_ABILITY = new int[COURSE_NUM, ABILITY_PARAM_NUM]
	{
		{ 12,  3,  6,  2,  0,  0,  2 },	// 芝: スピード
		{  6, 10,  3,  3,  0,  2,  2 },	// ダート: スタミナとスピード
		{  3, 12,  2,  6,  0,  2,  0 },	// ウッド: スタミナと距離
		{  4,  6, 12,  0,  0,  0,  4 },	// 坂路: 瞬発力
		{  0,  0,  2,  0, 14,  4,  0 },	// ゲート: ゲート
		{  0,  8,  0,  2,  0,  0,  2 },	// プール: スタミナ、疲れにくい
	};
	// 強さごとの倍率 (馬なり、強め、一杯)
	private static readonly float[] STRENGTH_RATE = new float[STRENGTH_NUM] { 0.5f, 1.0f, 1.5f };
	// 併せ馬の倍率
	private const float PARTNER_RATE = 1.2f;
	// 強さごとの疲労 (0.1単位)
	private static readonly int[] STRENGTH_FATIGUE = new int[STRENGTH_NUM] { 30, 60, 120 };

	// 矢印の大きさの境目 (上がり幅がこれ以上なら 中、大)
	private const int ARROW_MIDDLE = 8;
	private const int ARROW_LARGE = 15;

	// 能力名 (param_multiple のキー). 列の順
	private static readonly string[] ABILITY_KEYS = new string[ABILITY_PARAM_NUM] { "speed", "stamina", "accelerate", "distance", "gate", "temperament", "spirit" };

	public HorseBase.STATUS status;

	/// <summary>
	/// 成長のピークを過ぎた馬は能力値の上がり幅が半分になる.
	/// </summary>
	public bool attenuationFlag;

	/// <summary>
	/// スロットの組み合わせ → 行番号.
	/// </summary>
	public Hashtable trainingDataArray = new Hashtable();

	/// <summary>
	/// 能力値ごとの矢印 (0:なし 1:小 2:中 3:大) [行, 能力].
	/// </summary>
	public int[,] arrowArray = new int[COURSE_NUM * RUN_NUM * STRENGTH_NUM, ABILITY_PARAM_NUM];

	private int[,] paramArray = new int[COURSE_NUM * RUN_NUM * STRENGTH_NUM, PARAM_NUM];
	private float[] paramMultiple = new float[ABILITY_PARAM_NUM] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };

	private void Awake()
	{
		for (int course = 0; course < COURSE_NUM; course++)
		{
			for (int run = 0; run < RUN_NUM; run++)
			{
				for (int strength = 0; strength < STRENGTH_NUM; strength++)
				{
					int index = (course * RUN_NUM + run) * STRENGTH_NUM + strength;
					this.trainingDataArray[course + "_" + run + "_" + strength] = index;
				}
			}
		}
		this.MakeParamArray();
	}

	/// <summary>
	/// 行 i_index の i_param 列. i_attenuation なら能力値の上がり幅は半分.
	/// </summary>
	public int getParamArray(int i_index, int i_param, bool i_attenuation)
	{
		int value = this.paramArray[i_index, i_param];
		if (i_attenuation && i_param < ABILITY_PARAM_NUM)
		{
			value /= 2;
		}
		return value;
	}

	/// <summary>
	/// サーバの能力ごとの補正倍率 (例 {"speed":"1.2"}) を表に掛け直す. 無い能力は1倍.
	/// </summary>
	public void ApplyParamMultiple(JSONObject i_paramMultipleJson)
	{
		for (int i = 0; i < ABILITY_PARAM_NUM; i++)
		{
			this.paramMultiple[i] = JsonUtility.getByJsonToStringWithParseFloat(i_paramMultipleJson, ABILITY_KEYS[i], 1f);
		}
		this.MakeParamArray();
	}

	/// <summary>
	/// コースの上がり幅に強さ・併せ・補正倍率を掛けて表を作る.
	/// 調子は強いほど、体重は強いほど (ダート・ウッドはさらに) 変わり、疲労は強さで決まる. 併せは疲労が増え、気性・根性も伸びる.
	/// ゲートは疲れにくく体重も変わらず、プールは疲れにくく体重が落ちる.
	/// </summary>
	private void MakeParamArray()
	{
		for (int course = 0; course < COURSE_NUM; course++)
		{
			for (int run = 0; run < RUN_NUM; run++)
			{
				for (int strength = 0; strength < STRENGTH_NUM; strength++)
				{
					int index = (course * RUN_NUM + run) * STRENGTH_NUM + strength;
					float rate = STRENGTH_RATE[strength] * (run == 1 ? PARTNER_RATE : 1f);

					for (int param = 0; param < ABILITY_PARAM_NUM; param++)
					{
						int bonus = (run == 1 && (param == 5 || param == 6)) ? 2 : 0;
						int value = Mathf.FloorToInt((COURSE_ABILITY[course, param] * rate + bonus) * this.paramMultiple[param]);
						this.paramArray[index, param] = value;
						this.arrowArray[index, param] = (value <= 0) ? 0 : (value < ARROW_MIDDLE) ? 1 : (value < ARROW_LARGE) ? 2 : 3;
					}

					int mentality = Mathf.Min(strength + 1 + run, 3);
					int weight = -2 * strength;
					int fatigue = STRENGTH_FATIGUE[strength] + run * 20;
					if (course == 1 || course == 2)
					{
						weight = Mathf.Max(weight - 2, -6);
					}
					else if (course == 4)
					{
						mentality = 0;
						weight = 0;
						fatigue = 20;
					}
					else if (course == 5)
					{
						mentality = 1;
						weight = -2;
						fatigue = 10;
					}
					this.paramArray[index, PARAM_MENTALITY] = mentality;
					this.paramArray[index, PARAM_WEIGHT] = weight;
					this.paramArray[index, PARAM_FATIGUE] = fatigue;
				}
			}
		}
	}
}
