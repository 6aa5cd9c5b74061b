/*
 * Turns a horse's status record, either a ready StatusData or a JSON object converted field by
 * field, into NGUI labels and sprites on a status panel. Apply stores the record and switches the
 * status widgets on. It then writes text to labels and maps ids to sprite names through small
 * converter methods before setting each sprite. The ApplyToSprite helpers skip unassigned sprites
 * and empty values, and leave a sprite untouched when its converter yields an empty name. Reset
 * stores an empty record and hides the widgets, and Reapply redraws from whatever record is
 * currently stored.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// 競走馬のステータス情報を取得したJSONを元にステータスを生成する
/// </summary>
public class HorseStatusVisualizer : MonoBehaviour
{
	/// <summary>
	/// ワードボリュームとして使われる数値での不正値、表記不要時などに使う
	/// </summary>
	private const int INVALID_VALUE = -1;

	/// <summary>
	/// 実績アイコン最大所持数
	/// </summary>
	public const int ACHIEVE_ICON_MAX_NUM = 5;

	[SerializeField] private UILabel						nameLabel		= null;
	[SerializeField] private UILabel						ageLabel		= null;
	[SerializeField] private UISprite						raritySprite	= null;
	[SerializeField] private UISprite						lifeRankSprite	= null;
	[SerializeField] private UILabel						sexLabel		= null;
	[SerializeField] private UILabel						hairColorLabel	= null;
	[SerializeField] private UISprite						hairColorSprite	= null;
	[SerializeField] private UILabel						breedingCountLabel = null;
	[SerializeField] private UILabel						phylesisLabel	= null;
	[SerializeField] private UILabel						growthLabel		= null;
	[SerializeField] private UILabel						dirtLabel		= null;
	[SerializeField] private UISprite						speedSprite		= null;
	[SerializeField] private UISprite						staminaSprite	= null;
	[SerializeField] private UISprite						accelerateSprite = null;
	[SerializeField] private UISprite						spiritSprite	= null;
	[SerializeField] private UISprite						temperamentSprite = null;
	[SerializeField] private UILabel						distanceLabel	= null;
	[SerializeField] private UISprite						powerSprite		= null;
	[SerializeField] private UISprite						dexteritySprite	= null;
	[SerializeField] private UISprite						explodeSprite	= null;
	[SerializeField] private UISprite						growthDurationSprite = null;
	/// <summary>
	/// Achievement icon slots, filled in list order from achieveIconIdArray; Apply hides any slot
	/// that has no id.
	/// </summary>
	[SerializeField] private List<UISprite>					achieveIcons	= null;
	[SerializeField] private UISprite						measureSprite	= null;
	[SerializeField] private UILabel						awakeningLevelLabel = null;
	[SerializeField] private UISprite						awakeningLevelSprite = null;
	[SerializeField] private UISprite						iconFrameSprite = null;
	[SerializeField] private List<FrameAbility>				frameAbilityArray = null;
	/// <summary>
	/// Multiplier applied to a sprite's transform scale right after MakePixelPerfect, each time a
	/// sprite name is set; 1.0 keeps the pixel-perfect size and 0.5 halves both axes.
	/// </summary>
	[SerializeField] private float							iconScalingFactor	= 1.0f;

	/// <summary>
	/// Apply hides this when soulLevel is empty or "0", and otherwise shows soul_level_N.
	/// </summary>
	[SerializeField] private UISprite						soulLevelSprite	= null;

	/// <summary>
	/// 支援G画像設定.
	/// </summary>
	public enum AbilityIconType : int
	{
		NotExist = 0,						//支援Gなし表示用
		Exist,								//支援Gあり表示用
		NotOpen,
		/// <summary>
		/// Value 3; Apply compares abilityIconType against it to decide on the decorated frame.
		/// </summary>
		LevelMax							//支援G最終レベル時表示用
	}

	/// <summary>
	/// ステータス情報構造体
	/// </summary>
	public class StatusData
	{
		/// <summary>
		/// horseId and measureFlag are parsed to int during conversion; measureFlag stays 0 when
		/// its key is missing, which hides measureSprite.
		/// </summary>
		public int	   horseId						= 0;
		public int	   measureFlag					= 0;
		/// <summary>
		/// The string fields hold values as read from JSON; an empty string means absent, and a
		/// sprite update then skips that widget, which keeps its previous sprite.
		/// </summary>
		public string  name							= string.Empty;
		public string  age							= string.Empty;
		public string  rarity						= string.Empty;
		public string  lifeRank						= string.Empty;
		public string  sex							= string.Empty;
		public string  hairColor					= string.Empty;
		public string  headWhitespot				= string.Empty;
		public string  legWhitespotFl				= string.Empty;
		public string  legWhitespotFr				= string.Empty;
		public string  legWhitespotBl				= string.Empty;
		public string  legWhitespotBr				= string.Empty;
		public string  breedingCount				= string.Empty;
		public string  rankPhylesis					= string.Empty;
		public string  rankGrowth					= string.Empty;
		public string  rankDirt						= string.Empty;
		public string  rankSpeed					= string.Empty;
		public string  rankStamina					= string.Empty;
		public string  rankAccelerate				= string.Empty;
		public string  rankSpirit					= string.Empty;
		public string  rankTeperament				= string.Empty;
		public string  rankDistance					= string.Empty;
		public string  rankPower					= string.Empty;
		public string  rankDexterity				= string.Empty;
		public string  rankExplode					= string.Empty;
		public string  rankGrowthDuration			= string.Empty;
		/// <summary>
		/// Achievement icon ids in display order; only as many as there are achieveIcons slots are
		/// shown.
		/// </summary>
		public List<int> achieveIconIdArray			= new List<int>();
		public string  awakeningLevel				= string.Empty;
		public string  abilityIconType				= string.Empty;
		/// <summary>
		/// Filled by ConvertJsonToStatusData and passed by reference to FrameAbility.ApplyToList in
		/// Apply.
		/// </summary>
		public List<AbilityVisualizer.AbilityInformation> abilityInformationList = new List<AbilityVisualizer.AbilityInformation>();

		public string  soulLevel					= string.Empty;
	}
	private StatusData		statusData;

	public StatusData		Status					{ get { return statusData; } }
	/// <summary>
	/// Parses awakeningLevel on demand and gives 0 for an empty string, so "5" yields 5. It reads
	/// through Status, so a record must already be stored by Apply or Reset.
	/// </summary>
	public int				AwakeningLevelValue		{ get { return string.IsNullOrEmpty(Status.awakeningLevel) ? 0 : int.Parse(Status.awakeningLevel); } }
	public UISprite			HairColorSprite			{ get { return hairColorSprite; } }

	void Start()
	{
	}

	/// <summary>
	/// データのリセット
	/// </summary>
	public void Reset()
	{
		// A fresh record has every string empty and every list empty.
		statusData = new StatusData();
		ActivateStatuses(false);
	}

	/// <summary>
	/// UIのリセット
	/// </summary>
	public void Reapply()
	{
		// Runs the full Apply pass again on the record stored by the last Apply or Reset.
		Apply(statusData);
	}

	/// <summary>
	/// データの更新
	/// </summary>
	/// <param name="i_statusData">ステータス情報構造体</param>
	public void Apply(StatusData i_statusData)
	{
		// The record is stored before drawing so that Status, AwakeningLevelValue and Reapply see
		// it.
		statusData = i_statusData;
		// Everything is switched on first, and the later steps then hide achievement slots without
		// ids and the soul level sprite when it has no value, so this order must stay.
		ActivateStatuses(true);
		ApplyToLabel(nameLabel, statusData.name);
		// The age text gets the 歳 suffix, so "3" becomes "3歳".
		ApplyToLabel(ageLabel, statusData.age + "歳");
		ApplyToSprite(raritySprite,		statusData.rarity,		v => ConvertIdToRaritySpriteName(v));
		ApplyToSprite(lifeRankSprite,	statusData.lifeRank,	v => ConvertIdToLifeRankSpriteName(v));
		// sex is parsed and used as an index into UtilityProject.SexString; when sex is empty the
		// label keeps its old text.
		if (!string.IsNullOrEmpty(statusData.sex))
		{
			ApplyToLabel(sexLabel, UtilityProject.SexString[(int.Parse(statusData.sex))]);
		}
		// hairColor is parsed with no empty check here, so it must hold an integer.
		ApplyToLabel(hairColorLabel,	UtilityProject.getHorseHairColor(int.Parse(statusData.hairColor)));
		ApplyToSprite(hairColorSprite,	statusData.hairColor,	v => ConvertIdToHairColorSpriteName(v));
		// The remaining breeding count gets the 残り prefix, so "2" becomes "残り2".
		ApplyToLabel(breedingCountLabel, "残り" + statusData.breedingCount);
		// Phylesis, growth, dirt and distance ranks are shown as plain text, while the other ranks
		// go through ConvertIdToStatusSpriteName.
		ApplyToLabel(phylesisLabel,		statusData.rankPhylesis);
		ApplyToLabel(growthLabel,		statusData.rankGrowth);
		ApplyToLabel(dirtLabel,			statusData.rankDirt);
		ApplyToSprite(speedSprite,		statusData.rankSpeed,		v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(staminaSprite,	statusData.rankStamina,		v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(accelerateSprite,	statusData.rankAccelerate,	v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(spiritSprite,		statusData.rankSpirit,		v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(temperamentSprite,statusData.rankTeperament,	v => ConvertIdToStatusSpriteName(v));
		ApplyToLabel(distanceLabel,		statusData.rankDistance);
		ApplyToSprite(powerSprite,		statusData.rankPower,		v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(dexteritySprite,	statusData.rankDexterity,	v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(explodeSprite,	statusData.rankExplode,		v => ConvertIdToStatusSpriteName(v));
		ApplyToSprite(growthDurationSprite, statusData.rankGrowthDuration, v => ConvertIdToStatusSpriteName(v));

		// iconIndex carries over between the two loops: the first fills slots while ids remain,
		// and the second hides the rest. With 5 slots and 2 ids, slots 0 and 1 get sprites and
		// slots 2 to 4 are hidden; with no ids, all 5 are hidden.
		int iconIndex = 0;
		if (statusData.achieveIconIdArray				!= null &&
			statusData.achieveIconIdArray.Count			> 0		&&
			achieveIcons									!= null &&
			achieveIcons.Count								> 0		)
		{
			for (; iconIndex < achieveIcons.Count; iconIndex++)
			{
				if (iconIndex >= statusData.achieveIconIdArray.Count)
				{
					break;
				}
				ApplyToSprite(achieveIcons[iconIndex], statusData.achieveIconIdArray[iconIndex].ToString(), v => ConvertIdToAchieveIconSpriteName(v));
			}
		}
		// This loop runs even when the first one was skipped, so achieveIcons must be assigned.
		for (; iconIndex < achieveIcons.Count; iconIndex++)
		{
			UtilityNGUI.ActivateWidgetObject(achieveIcons[iconIndex], false);
		}
		// measureSprite is shown only when measureFlag is exactly 1.
		ChangeSpriteActivate(measureSprite, statusData.measureFlag);
		ApplyToLabel(awakeningLevelLabel, statusData.awakeningLevel);
		// The awakening sprite name is text_level_N, taken from the same awakeningLevel string as
		// the label.
		ApplyToSprite(awakeningLevelSprite, statusData.awakeningLevel, v => ConvertLevelValueToLevelSpriteName(v));
		string iconType = statusData.abilityIconType;
		// The decorated frame is chosen only when the icon type is LevelMax (3) and rarity is 53,
		// the id the rank table maps to SSPlus, so type "3" becomes "3_decoration". rarity is
		// parsed only after the first two conditions pass, so it must be numeric whenever the icon
		// type is 3.
		if (! string.IsNullOrEmpty(statusData.abilityIconType) && int.Parse(statusData.abilityIconType) == (int)AbilityIconType.LevelMax && int.Parse(statusData.rarity) == 53)
		{ 
		    iconType += "_decoration";      
		}
		// This uses the string overload of ApplyToSprite, because the value may carry the
		// _decoration suffix and could not be parsed as an int.
		ApplyToSprite(iconFrameSprite, iconType, v => ConvertIdToIconFrameSpriteName(v));
		// The ability list is handed over by reference together with the serialized frame list.
		FrameAbility.ApplyToList(ref frameAbilityArray, ref statusData.abilityInformationList);

		/// 支援G.
		if (statusData.soulLevel == string.Empty ||
		    statusData.soulLevel == "0")
		{
			// An empty or "0" soul level hides the sprite instead of showing soul_level_0.
			if (soulLevelSprite != null)
			{
				soulLevelSprite.gameObject.SetActivateSafety(false);
			}
		}
		else
		{
			ApplyToSprite(soulLevelSprite, statusData.soulLevel, v => ConvertSoulLevelValueToLevelSpriteName(v));
		}
	}

	/// <summary>
	/// データの更新(距離適性、脚質適性を別のAPIから持ってくる競争馬一覧画面のために存在)
	/// </summary>
	/// <param name="i_json">JSONObject型変数のポインタ</param>
	public void Apply(ref JSONObject i_json)
	{
		// Converts the JSON first, then draws the result through the StatusData overload.
		Apply(ConvertJsonToStatusData(ref i_json));
	}

	/// <summary>
	/// ステータス情報表示を切り替える
	/// </summary>
	/// <param name="i_activate">アクティブ</param>
	public void ActivateStatuses(bool i_activate)
	{
		// Toggles the main labels and sprites; measureSprite, iconFrameSprite and the frame
		// abilities are not toggled here and are driven only by Apply.
		UtilityNGUI.ActivateWidgetObject(nameLabel,			i_activate);
		UtilityNGUI.ActivateWidgetObject(ageLabel,			i_activate);
		UtilityNGUI.ActivateWidgetObject(raritySprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(lifeRankSprite,	i_activate);
		UtilityNGUI.ActivateWidgetObject(sexLabel,			i_activate);
		UtilityNGUI.ActivateWidgetObject(hairColorLabel,	i_activate);
		UtilityNGUI.ActivateWidgetObject(hairColorSprite,	i_activate);
		UtilityNGUI.ActivateWidgetObject(breedingCountLabel, i_activate);
		UtilityNGUI.ActivateWidgetObject(phylesisLabel,		i_activate);
		UtilityNGUI.ActivateWidgetObject(growthLabel,		i_activate);
		UtilityNGUI.ActivateWidgetObject(dirtLabel,			i_activate);
		UtilityNGUI.ActivateWidgetObject(speedSprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(staminaSprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(accelerateSprite,	i_activate);
		UtilityNGUI.ActivateWidgetObject(spiritSprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(temperamentSprite,	i_activate);
		UtilityNGUI.ActivateWidgetObject(distanceLabel,		i_activate);
		UtilityNGUI.ActivateWidgetObject(powerSprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(dexteritySprite,	i_activate);
		UtilityNGUI.ActivateWidgetObject(explodeSprite,		i_activate);
		UtilityNGUI.ActivateWidgetObject(growthDurationSprite, i_activate);

		// Every slot is toggled whether or not it has an id, and Apply then hides the unused ones.
		if (achieveIcons != null && achieveIcons.Count > 0)
		{
			foreach (UISprite sprite in achieveIcons)
			{
				UtilityNGUI.ActivateWidgetObject(sprite, i_activate);
			}
		}
		UtilityNGUI.ActivateWidgetObject(awakeningLevelLabel,	i_activate);
		UtilityNGUI.ActivateWidgetObject(awakeningLevelSprite,	i_activate);

		// The soul level sprite is switched on here, and Apply hides it again when the soul level
		// is empty or "0".
		UtilityNGUI.ActivateWidgetObject(soulLevelSprite,		i_activate);
	}

	/// <summary>
	/// Jsonをステータスデータ構造体に変換する
	/// </summary>
	/// <param name="i_json">JSONObject型</param>
	/// <returns>ステータス情報構造体</returns>
	public StatusData ConvertJsonToStatusData(ref JSONObject i_json)
	{
		// Missing keys come back as string.Empty, which the later steps read as absent.
		StatusData ret = new StatusData();
		// horse_id is parsed directly, so the JSON must contain it as an integer, while most other
		// fields stay strings.
		ret.horseId								= int.Parse(JsonUtility.getByJsonToString(i_json, "horse_id", string.Empty));
		ret.name								= JsonUtility.getByJsonToString(i_json, "name", string.Empty);
		ret.age									= JsonUtility.getByJsonToString(i_json, "age", string.Empty);
		// The rank_class key feeds rarity, which Apply shows through ConvertIdToRaritySpriteName.
		ret.rarity								= JsonUtility.getByJsonToString(i_json, "rank_class", string.Empty);
		ret.lifeRank							= JsonUtility.getByJsonToString(i_json, "life_rank", string.Empty);
		ret.rankPhylesis						= JsonUtility.getByJsonToString(i_json, "phylesis", string.Empty);
		ret.sex									= JsonUtility.getByJsonToString(i_json, "sex", string.Empty);
		ret.hairColor							= JsonUtility.getByJsonToString(i_json, "hair_color", string.Empty);
		ret.headWhitespot						= JsonUtility.getByJsonToString(i_json, "head_whitespot", string.Empty);
		ret.legWhitespotFl						= JsonUtility.getByJsonToString(i_json, "leg_whitespot_fl", string.Empty);
		ret.legWhitespotFr						= JsonUtility.getByJsonToString(i_json, "leg_whitespot_fr", string.Empty);
		ret.legWhitespotBl						= JsonUtility.getByJsonToString(i_json, "leg_whitespot_bl", string.Empty);
		ret.legWhitespotBr						= JsonUtility.getByJsonToString(i_json, "leg_whitespot_br", string.Empty);
		ret.breedingCount						= JsonUtility.getByJsonToString(i_json, "breeding_count", string.Empty);
		ret.rankGrowth							= JsonUtility.getByJsonToString(i_json, "rank_growth", string.Empty);
		ret.rankDirt							= JsonUtility.getByJsonToString(i_json, "rank_dirt", string.Empty);
		ret.rankSpeed							= JsonUtility.getByJsonToString(i_json, "rank_speed", string.Empty);
		ret.rankStamina							= JsonUtility.getByJsonToString(i_json, "rank_stamina", string.Empty);
		ret.rankAccelerate						= JsonUtility.getByJsonToString(i_json, "rank_accelerate", string.Empty);
		ret.rankSpirit							= JsonUtility.getByJsonToString(i_json, "rank_spirit", string.Empty);
		ret.rankTeperament						= JsonUtility.getByJsonToString(i_json, "rank_temperament", string.Empty);
		ret.rankDistance						= JsonUtility.getByJsonToString(i_json, "rank_distance", string.Empty);
		ret.rankPower							= JsonUtility.getByJsonToString(i_json, "rank_power", string.Empty);
		ret.rankDexterity						= JsonUtility.getByJsonToString(i_json, "rank_dexterity", string.Empty);
		ret.rankExplode							= JsonUtility.getByJsonToString(i_json, "rank_explode", string.Empty);
		ret.rankGrowthDuration					= JsonUtility.getByJsonToString(i_json, "rank_growth_duration", string.Empty);
		JSONObject achieveJson					= JsonUtility.getByJsonToJSONObject(i_json, "achieve_icon_array");
		if (achieveJson != null)
		{
			for (int i = 0; i < achieveJson.Count; i++)
			{
				// Each entry's numeric value is cast to int, which drops any fraction, so 12.0
				// gives 12.
				ret.achieveIconIdArray.Add((int)achieveJson.list[i].n);
			}
		}
		// measure_flag is parsed only when present and otherwise stays 0.
		string measureFlag						= JsonUtility.getByJsonToString(i_json, "measure_flag", string.Empty);
		if (!string.IsNullOrEmpty(measureFlag))
		{
			ret.measureFlag						= int.Parse(measureFlag);
		}
		ret.awakeningLevel						= JsonUtility.getByJsonToString(i_json, "awakening_level", string.Empty);
		ret.abilityIconType						= JsonUtility.getByJsonToString(i_json, "ability_icon_type", string.Empty);
		// A missing icon type falls back to NotExist ("0"), so the frame sprite still receives
		// FarmIconFrame_0.
		if (ret.abilityIconType == string.Empty)
		{
			ret.abilityIconType = ((int)AbilityIconType.NotExist).ToString();
		}
		JSONObject abilityJson					= JsonUtility.getByJsonToJSONObject(i_json, "ability_array");
		if (abilityJson != null)
		{
			for (int index = 0; index < abilityJson.Count; index++)
			{
				JSONObject abilityInformationJson = abilityJson[index];
				// Null entries are skipped, but index still advances, so each AbilityInformation
				// gets its original position in ability_array. For example, if entry 1 is null,
				// entries 0 and 2 keep indices 0 and 2.
				if (abilityInformationJson == null)
				{
					continue;
				}
				AbilityVisualizer.AbilityInformation addAbilityInformation = new AbilityVisualizer.AbilityInformation();
				addAbilityInformation.Apply(index, abilityInformationJson);
				ret.abilityInformationList.Add(addAbilityInformation);
			}
		}

		// Apply treats an empty soul_level the same as "0" and hides the sprite.
		ret.soulLevel							= JsonUtility.getByJsonToString(i_json, "soul_level", string.Empty);

		return ret;
	}

	/// <summary>
	/// UILabelの更新
	/// </summary>
	/// <param name="i_label">更新するUILabel</param>
	/// <param name="i_text">更新予定メッセージ</param>
	private void ApplyToLabel(UILabel i_label, string i_text)
	{
		// Unassigned labels are ignored, so a layout may leave out any label.
		if (i_label == null)
		{
			return;
		}
		i_label.text = i_text;
	}

	/// <summary>
	/// UISpriteの更新(IDとスプライトを同期させるよう)
	/// </summary>
	/// <param name="i_sprite">更新するUISprite</param>
	/// <param name="i_valueString">対象のメッセージ(最終的にはintにキャストされる)</param>
	/// <param name="i_convertLogic">ID(int)からスプライト名(string)を返すメソッド</param>
	/// <param name="i_intValueFlag">引数が整数値にキャストすべき値かどうか</param>
	private void ApplyToSprite(UISprite i_sprite, string i_valueString, Func<int, string> i_convertLogic, bool i_intValueFlag = true)
	{
		// An empty value leaves the sprite untouched, and any other value must be an integer for
		// int.Parse.
		if (i_sprite == null || i_valueString == string.Empty)
		{
			return;
		}
		string nextSpriteName					= i_convertLogic(int.Parse(i_valueString));
		// An unknown id makes the converter return string.Empty, so the sprite keeps its old name
		// and scale; for example, rank "99" changes nothing.
		if (nextSpriteName						!= string.Empty)
		{
			i_sprite.spriteName					= nextSpriteName;
			// MakePixelPerfect sizes the sprite to its new image, and only then does
			// iconScalingFactor multiply both axes of the transform scale.
			i_sprite.MakePixelPerfect();
			i_sprite.transform.SetScaleX(i_sprite.transform.localScale.x * iconScalingFactor);
			i_sprite.transform.SetScaleY(i_sprite.transform.localScale.y * iconScalingFactor);
		}
	}

	/// <summary>
	/// UISpriteの更新(IDとスプライトを同期させるよう)
	/// </summary>
	/// <param name="i_sprite">更新するUISprite</param>
	/// <param name="i_valueString">対象のメッセージ</param>
	/// <param name="i_convertLogic">文字列からスプライト名(string)を返すメソッド</param>
	/// <param name="i_intValueFlag">引数が整数値にキャストすべき値かどうか</param>
	private void ApplyToSprite(UISprite i_sprite, string i_valueString, Func<string, string> i_convertLogic, bool i_intValueFlag = true)
	{
		// Same flow as the int overload, but the raw string goes to the converter, which suits
		// values with suffixes.
		if (i_sprite == null || i_valueString == string.Empty)
		{
			return;
		}
		string nextSpriteName					= i_convertLogic(i_valueString);
		if (nextSpriteName						!= string.Empty)
		{
			i_sprite.spriteName					= nextSpriteName;
			i_sprite.MakePixelPerfect();
			i_sprite.transform.SetScaleX(i_sprite.transform.localScale.x * iconScalingFactor);
			i_sprite.transform.SetScaleY(i_sprite.transform.localScale.y * iconScalingFactor);
		}
	}

	/// <summary>
	/// UISpriteの使用状態を変更
	/// </summary>
	/// <param name="i_sprite">更新するUISprite</param>
	/// <param name="activate_flag">値</param>
	private void ChangeSpriteActivate(UISprite i_sprite, int activate_flag)
	{
		if (i_sprite == null)
		{
			return;
		}
		// Any value other than 1, including 0 or 2, hides the sprite.
		bool flg		= false;
		if (activate_flag == 1)
		{
			flg			= true;
		}
		UtilityNGUI.ActivateWidgetObject(i_sprite, flg);
	}

	/// <summary>
	/// ステータス情報に表示するスプライト名を作成する
	/// </summary>
	/// <param name="i_id">呼び出し側で保証してくれよ</param>
	/// <returns>スプライト名(失敗時はstring.Empty)</returns>
	private string ConvertIdToStatusSpriteName(int i_id)
	{
		// Builds FarmStatusRank plus a grade suffix taken from the switch, so 41 gives
		// FarmStatusRankAPlus, 52 gives FarmStatusRankSS and 0 gives FarmStatusRankP. Any id
		// outside the listed cases returns string.Empty.
		string resultSpriteName					= "FarmStatusRank";
		switch (i_id)
		{
		case 40:
			resultSpriteName					+= "A"; break;
		case 42:
			resultSpriteName					+= "AA"; break;
		case 41:
			resultSpriteName					+= "APlus"; break;
		case 30:
			resultSpriteName					+= "B"; break;
		case 31:
			resultSpriteName					+= "BPlus"; break;
		case 20:
			resultSpriteName					+= "C"; break;
		case 21:
			resultSpriteName					+= "CPlus"; break;
		case 10:
			resultSpriteName					+= "D"; break;
		case 11:
			resultSpriteName					+= "DPlus"; break;
		case 50:
			resultSpriteName					+= "S"; break;
		case 51:
			resultSpriteName					+= "SPlus"; break;
		case 52:
			resultSpriteName					+= "SS"; break;
		case 53:
			resultSpriteName					+= "SSPlus"; break;
		case 60:
			resultSpriteName					+= "SSS"; break;
		case 0:
			resultSpriteName					+= "P"; break;
		default:
			return								string.Empty;
		}
		return resultSpriteName;
	}

	/// <summary>
	/// 種別を示すスプライト名を返す
	/// </summary>
	/// <param name="i_id"></param>
	/// <returns></returns>
	private string ConvertIdToRaritySpriteName(int i_id)
	{
		string ret								= ConvertIdToStatusSpriteName(i_id);
		// Reuses the rank table and appends Icon, so 50 gives FarmStatusRankSIcon; an unknown id
		// stays empty and the sprite is left alone.
		return ret != string.Empty ? ret + "Icon" : string.Empty;
	}

	/// <summary>
	/// 寿命ランクを示すスプライト名を返す
	/// </summary>
	/// <param name="i_id"></param>
	/// <returns></returns>
	private string ConvertIdToLifeRankSpriteName(int i_id)
	{
		// The helper's result is used as is; an empty result leaves lifeRankSprite unchanged.
		return UtilityProject.getClassSpriteName(i_id);
	}

	/// <summary>
	/// 毛色を示すスプライト名を返す
	/// </summary>
	/// <param name="i_id"></param>
	/// <returns></returns>
	private string ConvertIdToHairColorSpriteName(int i_id)
	{
		// For example, 2 gives FarmIconHorse2_a.
		return "FarmIconHorse" + i_id.ToString() +"_a";
	}

	/// <summary>
	/// 実績アイコンを示すスプライト名を返す
	/// </summary>
	/// <param name="i_id"></param>
	/// <returns></returns>
	private string ConvertIdToAchieveIconSpriteName(int i_id)
	{
		// For example, 7 gives breed_trophy_7.
		return "breed_trophy_" + i_id.ToString();
	}

	/// <summary>
	/// 飾り枠を示すスプライト名を返す
	/// </summary>
	/// <param name="i_string"></param>
	/// <returns></returns>
	private string ConvertIdToIconFrameSpriteName(string i_string)
	{
		// The string is appended unchanged, so "3_decoration" gives FarmIconFrame_3_decoration.
		return "FarmIconFrame_" + i_string;
	}

	/// <summary>
	/// 玉を示すスプライト名を返す
	/// </summary>
	/// <param name="i_level"></param>
	/// <returns></returns>
	private string ConvertLevelValueToLevelSpriteName(int i_level)
	{
		// For example, 4 gives text_level_4.
		return "text_level_" + i_level.ToString();
	}

	/// <summary>
	/// ソウルレベル画像を返す.
	/// </summary>
	/// <param name="i_level"></param>
	/// <returns></returns>
	private string ConvertSoulLevelValueToLevelSpriteName(int i_level)
	{
		// For example, 2 gives soul_level_2.
		return "soul_level_" + i_level.ToString();
	}
}
