/*
 * Textures a horse and jockey randomly, like RandomTex. The difference is that the saddle-number
 * texture comes from the parent object's name, and the saddle cloth and number set use different
 * resources.
 */
using System;
using UnityEngine;

public class RandomTex2 : MonoBehaviour
{
	public RandomTex2()
	{
	}

	private void Awake()
	{
		// The parent must be named "raceHorse" followed by digits: "raceHorse3" gives 3, then "03"
		// and horse_numberY_03. A missing parent throws NullReferenceException, and any other
		// name, including plain "raceHorse", makes int.Parse throw FormatException.
		string parentName = base.transform.parent.name;
		int horseNumber = int.Parse(parentName.Replace("raceHorse", string.Empty));
		// Child 0 must hold "HorseSkeleton2/Reference" and child 2 must hold "jockeySkeleton
		// 2/hips 2"; otherwise the Find chain throws.
		Transform horseRoot = base.transform.GetChild(0);
		Transform jockeyRoot = base.transform.GetChild(2);
		System.Random random = new System.Random();
		// Next(n) returns 0 to n-1, so after each increment an index is 1 to 12, 1 to 8 for body
		// and helmet, or 1 to 6 for the tops mark.
		int menkoIndex = random.Next(12);
		menkoIndex++;
		int shadowRollIndex = random.Next(12);
		shadowRollIndex++;
		int bandageIndex = random.Next(12);
		bandageIndex++;
		int skippedIndex = random.Next(12);
		skippedIndex++;
		int numberIndex = horseNumber;
		int bodyIndex = random.Next(8);
		bodyIndex++;
		int helmetIndex = random.Next(8);
		helmetIndex++;
		int topsIndex = random.Next(12);
		topsIndex++;
		int topsMarkIndex = random.Next(6);
		topsMarkIndex++;
		int topsMarkColourIndex = random.Next(12);
		topsMarkColourIndex++;
		// D2 pads to at least two digits, so 5 becomes "05" while 100 stays "100". The tops mark
		// uses D1.
		string menkoId = string.Format("{0:D2}", menkoIndex);
		string shadowRollId = string.Format("{0:D2}", shadowRollIndex);
		string bandageId = string.Format("{0:D2}", bandageIndex);
		string numberId = string.Format("{0:D2}", numberIndex);
		string bodyId = string.Format("{0:D2}", bodyIndex);
		string helmetId = string.Format("{0:D2}", helmetIndex);
		string topsId = string.Format("{0:D2}", topsIndex);
		string topsMarkId = string.Format("{0:D1}", topsMarkIndex);
		string topsMarkColourId = string.Format("{0:D2}", topsMarkColourIndex);
		// Resources.Load returns null when nothing exists at the path, and the as-cast gives null
		// for a non-texture asset.
		this.body = (Resources.Load("textures/horseAdult/body/Horse_body_" + bodyId) as Texture);
		this.leg = (Resources.Load("textures/horseAdult/mark/horse_mark_00000") as Texture);
		this.menko = (Resources.Load("textures/horseAdult/menko/horse_menko_" + menkoId) as Texture);
		this.shadowRoll = (Resources.Load("textures/horseAdult/shadowRoll/Horse_ShadowRoll_" + shadowRollId) as Texture);
		this.bandage = (Resources.Load("textures/horseAdult/vantage/horse_bandage_" + bandageId) as Texture);
		this.Saddlecloth = (Resources.Load("textures/horseAdult/zekken/horse_zekken_02") as Texture);
		this.number = (Resources.Load("textures/horseAdult/number/horse_numberY_" + numberId) as Texture);
		this.j1 = (Resources.Load("textures/jockey/jockey_helmet_" + helmetId) as Texture);
		this.j2 = (Resources.Load("textures/jockey/jockey_tops_" + topsId) as Texture);
		this.j3 = (Resources.Load("textures/jockey/jockey_topsmark_" + topsMarkId + "_" + topsMarkColourId) as Texture);
		Renderer horseRenderer = horseRoot.Find("HorseSkeleton2").Find("Reference").GetComponent<Renderer>();
		Renderer jockeyRenderer = jockeyRoot.Find("jockeySkeleton 2").Find("hips 2").GetComponent<Renderer>();
		// Reading materials gives this renderer its own material instances, so only this model
		// changes. The horse renderer needs four materials and the jockey renderer three.
		horseRenderer.materials[1].SetTexture("_MainTex", this.bandage);
		horseRenderer.materials[2].SetTexture("_MainTex", this.Saddlecloth);
		horseRenderer.materials[2].SetTexture("_DecalTex", this.number);
		horseRenderer.materials[3].SetTexture("_MainTex", this.body);
		horseRenderer.materials[3].SetTexture("_DecalTex", this.leg);
		horseRenderer.materials[0].SetTexture("_MainTex", this.menko);
		horseRenderer.materials[0].SetTexture("_DecalTex", this.shadowRoll);
		jockeyRenderer.materials[1].SetTexture("_MainTex", this.j1);
		jockeyRenderer.materials[2].SetTexture("_DecalTex", this.j3);
		jockeyRenderer.materials[2].SetTexture("_MainTex", this.j2);
	}

	private const string TEXTURE_DIRECTORY = "textures/horseAdult/";

	private const string TEXTURE_DIRECTORY2 = "textures/jockey/";

	private Texture body;

	private Texture leg;

	private Texture menko;

	private Texture shadowRoll;

	private Texture bandage;

	private Texture Saddlecloth;

	private Texture number;

	private Texture j1;

	private Texture j2;

	private Texture j3;

	private Texture j4;

	private const string TEXTURE_SKIN_ADULT_DARKCHESTNUT = "0";

	private const string TEXTURE_SKIN_ADULT_CHESTNUT = "1";

	private const string TEXTURE_SKIN_ADULT_BROWN = "2";

	private const string TEXTURE_SKIN_ADULT_BLACK = "3";

	private const string TEXTURE_SKIN_ADULT_BAY = "4";

	private const string TEXTURE_SKIN_ADULT_DARKBAY = "5";

	private const string TEXTURE_SKIN_ADULT_GRAY = "6";

	private const string TEXTURE_SKIN_ADULT_WHITE = "7";
}
