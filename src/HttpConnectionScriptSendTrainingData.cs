/*
 * Submits one training action for a horse to training/index and unpacks a reply whose shape
 * depends on update_flag. With flag 1 it reads the player and opponent outfit colours, the
 * opponent horse's looks, each ability's percent before and after with the new rank ids, and
 * condition values. With flag 2 it reads whether an item was obtained and copies item_info into a
 * string hashtable. trainingFlag records which branch ran, and the fields of the other branch keep
 * whatever they held before.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class HttpConnectionScriptSendTrainingData : HttpConnectionScriptBase
{

	/// <summary>
	/// Backing field for the trainingFlag property. 0 means neither branch ran; otherwise it holds
	/// 1 or 2 from update_flag.
	/// </summary>
	public int _trainingFlag;

	public int playerUniformType;
    public int playerUniformColor;
    public int playerUniformPatternColor;
    public int playerUniformHelmetColor;

    public int playerHoodColor;
    public int playerShadowrollColor;
    public int playerBandageColor;

    public int opponentFriendFlag;
    public string opponentOwnerName;

    public int opponentUniformType;
    public int opponentUniformColor;
    public int opponentUniformPatternColor;
    public int opponentUniformHelmetColor;

    public int opponentHoodColor;
    public int opponentShadowrollColor;
    public int opponentBandageColor;

    public string opponentHorseName;

    public int opponentHairColor;
    public int opponentHeadWhitespot;
    public int opponentLegWhitespotFL;
    public int opponentLegWhitespotFR;
    public int opponentLegWhitespotBL;
    public int opponentLegWhitespotBR;

	public int beforeSpeedPercent;
    public int beforeStaminaPercent;
    public int beforeAcceleratePercent;
    /// <summary>
    /// Distance values are kept as text, unlike the other before and after values, which are parsed
    /// to int.
    /// </summary>
    public string beforeDistanceParam;
    public int beforeGatePercent;
    public int beforeTemperamentPercent;
    public int beforeSpiritPercent;

	public int afterSpeedRankId;
    public int afterStaminaRankId;
    public int afterAccelerateRankId;
    public int afterGateRankId;
    public int afterTemperamentRankId;
    public int afterSpiritRankId;

	public int afterSpeedPercent;
    public int afterStaminaPercent;
    public int afterAcceleratePercent;
    public string afterDistanceParam;
    public int afterGatePercent;
    public int afterTemperamentPercent;
    public int afterSpiritPercent;

    public int distanceNowAsItIs;
	public float paraTired;
    public int paraWeight;
    public int paraBestWeight;
	public int paraMentality;
    public int paraNentalityForce;
	public bool hasItem;
	/// <summary>
	/// Built only in the update_flag 2 branch. It stays null until such a reply arrives and is
	/// replaced by a new table each time.
	/// </summary>
	public Hashtable itemInfo;
	
	public bool initSendData(int trainingItem,int trainingRun, int trainingOrder, int trainingMyHorseId)
	{
		setUrl(UtilityFunction.makeURL("game", "training/index"));
		
		Hashtable sendForm = new Hashtable();
		sendForm.Add("item",trainingItem);
		sendForm.Add("run",trainingRun);
		sendForm.Add("order", trainingOrder);
		sendForm.Add("horse_id",trainingMyHorseId);
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Both results are reset before parsing, so a reply with any other update_flag leaves
		// trainingFlag at 0 and hasItem false.
		this.trainingFlag = 0;
		this.hasItem = false;
		// update_flag is URL-unescaped, then parsed. A value that is not an integer throws
		// FormatException before any other field changes.
		if(1 == int.Parse(WWW.UnEscapeURL(((JSONObject)reciveData["update_flag"]).str))){

			this.trainingFlag = 1;

			// Every key in this branch must exist. A missing key casts to null and .str throws
			// NullReferenceException, leaving the fields already assigned in this branch updated.
			this.playerUniformType = int.Parse(((JSONObject)reciveData["player_uniform_type"]).str);
			this.playerUniformColor = int.Parse(((JSONObject)reciveData["player_uniform_color"]).str);
			this.playerUniformPatternColor = int.Parse(((JSONObject)reciveData["player_uniform_pattern_color"]).str);
			this.playerUniformHelmetColor = int.Parse(((JSONObject)reciveData["player_uniform_helmet_color"]).str);
			this.playerHoodColor = int.Parse(((JSONObject)reciveData["player_hood_color"]).str);

			this.playerShadowrollColor = int.Parse(((JSONObject)reciveData["player_shadowroll_color"]).str);
			this.playerBandageColor = int.Parse(((JSONObject)reciveData["player_bandage_color"]).str);

			this.opponentFriendFlag = int.Parse(((JSONObject)reciveData["opponent_friend_flag"]).str);
			this.opponentOwnerName = ((JSONObject)reciveData["opponent_owner_name"]).str;

			this.opponentUniformType = int.Parse(((JSONObject)reciveData["opponent_uniform_type"]).str);
			this.opponentUniformColor = int.Parse(((JSONObject)reciveData["opponent_uniform_color"]).str);
			this.opponentUniformPatternColor = int.Parse(((JSONObject)reciveData["opponent_uniform_pattern_color"]).str);
			this.opponentUniformHelmetColor = int.Parse(((JSONObject)reciveData["opponent_uniform_helmet_color"]).str);

			this.opponentHoodColor = int.Parse(((JSONObject)reciveData["opponent_hood_color"]).str);
			this.opponentShadowrollColor = int.Parse(((JSONObject)reciveData["opponent_shadowroll_color"]).str);
			this.opponentBandageColor = int.Parse(((JSONObject)reciveData["opponent_bandage_color"]).str);

			// Names are kept as received, with no URL-unescaping, while the flag checks unescape
			// first.
			this.opponentHorseName = ((JSONObject)reciveData["opponent_horse_name"]).str;
			this.opponentHairColor = int.Parse(((JSONObject)reciveData["opponent_hair_color"]).str);
			this.opponentHeadWhitespot = int.Parse(((JSONObject)reciveData["opponent_head_whitespot"]).str);
			this.opponentLegWhitespotFL = int.Parse(((JSONObject)reciveData["opponent_leg_whitespot_fl"]).str);
			this.opponentLegWhitespotFR = int.Parse(((JSONObject)reciveData["opponent_leg_whitespot_fr"]).str);
			this.opponentLegWhitespotBL = int.Parse(((JSONObject)reciveData["opponent_leg_whitespot_bl"]).str);
			this.opponentLegWhitespotBR = int.Parse(((JSONObject)reciveData["opponent_leg_whitespot_br"]).str);

			// Each ability comes as a before percent here and an after percent plus a rank id
			// below. For speed, before_speed_percent, after_speed_rank_id and after_speed_percent
			// fill the three speed fields.
			this.beforeSpeedPercent = int.Parse(((JSONObject)reciveData["before_speed_percent"]).str);
			this.beforeStaminaPercent = int.Parse(((JSONObject)reciveData["before_stamina_percent"]).str);
			this.beforeAcceleratePercent = int.Parse(((JSONObject)reciveData["before_accelerate_percent"]).str);
			this.beforeDistanceParam = ((JSONObject)reciveData["before_distance_param"]).str;
			this.beforeGatePercent = int.Parse(((JSONObject)reciveData["before_gate_percent"]).str);
			this.beforeTemperamentPercent = int.Parse(((JSONObject)reciveData["before_temperament_percent"]).str);
			this.beforeSpiritPercent = int.Parse(((JSONObject)reciveData["before_spirit_percent"]).str);

			this.afterSpeedRankId = int.Parse(((JSONObject)reciveData["after_speed_rank_id"]).str);
			this.afterStaminaRankId = int.Parse(((JSONObject)reciveData["after_stamina_rank_id"]).str);
			this.afterAccelerateRankId = int.Parse(((JSONObject)reciveData["after_accelerate_rank_id"]).str);
			this.afterGateRankId = int.Parse(((JSONObject)reciveData["after_gate_rank_id"]).str);
			this.afterTemperamentRankId = int.Parse(((JSONObject)reciveData["after_temperament_rank_id"]).str);
			this.afterSpiritRankId = int.Parse(((JSONObject)reciveData["after_spirit_rank_id"]).str);

			this.afterSpeedPercent = int.Parse(((JSONObject)reciveData["after_speed_percent"]).str);
			this.afterStaminaPercent = int.Parse(((JSONObject)reciveData["after_stamina_percent"]).str);
			this.afterAcceleratePercent = int.Parse(((JSONObject)reciveData["after_accelerate_percent"]).str);
			this.afterDistanceParam = ((JSONObject)reciveData["after_distance_param"]).str;
			this.afterGatePercent = int.Parse(((JSONObject)reciveData["after_gate_percent"]).str);
			this.afterTemperamentPercent = int.Parse(((JSONObject)reciveData["after_temperament_percent"]).str);
			this.afterSpiritPercent = int.Parse(((JSONObject)reciveData["after_spirit_percent"]).str);

			// Tiredness is the only fractional value. It is parsed with the invariant culture, so
			// the decimal separator is a dot regardless of the device locale.
			this.paraTired = float.Parse(((JSONObject)reciveData["para_tired"]).str, CultureInfo.InvariantCulture);
			this.paraWeight = int.Parse(((JSONObject)reciveData["para_weight"]).str);
			this.paraBestWeight = int.Parse(((JSONObject)reciveData["para_best_weight"]).str);
			this.paraMentality = int.Parse(((JSONObject)reciveData["para_mentality"]).str);
			// The reply key para_mentality_force fills paraNentalityForce.
			this.paraNentalityForce = int.Parse(((JSONObject)reciveData["para_mentality_force"]).str);
			
		}else if(2 == int.Parse(WWW.UnEscapeURL(((JSONObject)reciveData["update_flag"]).str))){
			this.trainingFlag =2;
			// hasItem becomes true only for 1; the item table is filled even when hasItem stays
			// false.
			if(1 == int.Parse(WWW.UnEscapeURL(((JSONObject)reciveData["hasItem"]).str)))
				this.hasItem = true;
			itemInfo = new Hashtable();
			// item_info is re-parsed from its text form. keys and list run in parallel, and Add
			// throws on a repeated key.
			JSONObject json = new JSONObject(reciveData["item_info"].ToString(), -2, false, false);
			for(int i=0; i < json.list.Count; i++) {
				string key = json.keys[ i ];
				// Values are taken as .str without URL-unescaping, unlike the hall-of-fame and
				// invitation replies.
				string str = json.list[ i ].str;
				//文字列に変換
				itemInfo.Add(key, str);
			}
		}
			
		return true;
	}
	/// <summary>
	/// Plain wrapper over _trainingFlag. reciveResultData writes through it, and the public field
	/// can also be set directly.
	/// </summary>
	public int trainingFlag {
		get {
			return this._trainingFlag;
		}
		set {
			this._trainingFlag = value;
		}
	}
	
}
