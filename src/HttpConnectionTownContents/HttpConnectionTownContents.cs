/*
 * Client requests for the town sub-features: finishing a tutorial talk, listing and choosing
 * partners, fetching a partner comment, facility popups and level-ups, and changing a partner's
 * dress. Every class derives from ConnectionBase, so a caller runs initSendData with the matching
 * SendParameter, which sets the URL from getModuleUrl and has addForm copy the parameter fields
 * into the form. After the response, reciveResultData parses it into the class's properties. The
 * three facility popup classes share ConnectionLvUpFacilityLayer, whose helpers turn the
 * "current", "next" and "condition" objects into buff descriptions and a mission list.
 */
using System.Collections;
using System.Collections.Generic;

namespace HttpConnectionTownContents
{
    /// <summary>
    /// チュートリアル会話終了
    /// </summary>
    public class ConnectionTutorialTalkFinish : ConnectionBase
    {
        /// <summary>
        /// Module path joined under "game" by ConnectionBase.initSendData; the form stays empty
        /// because addForm is not overridden.
        /// </summary>
        public override string getModuleUrl()
        {
            return "town/TutorialTalkFinish";
        }

        #region 受信

        /// <summary>
        /// The response body is not read and the result is always true.
        /// </summary>
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            return true;
        }

        #endregion
    }

	/// <summary>
	/// パートナー一覧
	/// </summary>
	public class ConnectionPartnerLayer : ConnectionBase
	{
		/// <summary>
		/// One partner row from partner_info. DressId and Favorability have public setters, so they
		/// can be changed after parsing; the other values are fixed by the constructor.
		/// </summary>
		public class ReceivedPartnerData
		{
			/// <summary>
			/// Stores the parsed values as given; the list and dictionary are kept by reference,
			/// not copied.
			/// </summary>
			public ReceivedPartnerData(int i_partnerId, int i_dressId, int i_storyLv, int i_favorability, string i_buffDescription, List<int> i_storyReleaseConditions, Dictionary<int, int> i_dressConditions)
			{
				PartnerId = i_partnerId;
				DressId = i_dressId;
				StoryLv = i_storyLv;
				Favorability = i_favorability;
				BuffDescription = i_buffDescription;
				StoryReleaseConditions = i_storyReleaseConditions;
				DressConditions = i_dressConditions;
			}
			/// <summary>
			/// パートナーID
			/// </summary>
			public int PartnerId{get; private set;}

			/// <summary>
			/// ドレスID
			/// </summary>
			public int DressId{get;set;}

			/// <summary>
			/// ストーリーレベル
			/// </summary>
			public int StoryLv{get; private set;}

			/// <summary>
			/// 親密度
			/// </summary>
			public int Favorability{get;set;}

			/// <summary>
			/// バフ効果
			/// </summary>
			public string BuffDescription{get; private set;}

			/// <summary>
			/// ストーリー解放条件
			/// </summary>
			public List<int> StoryReleaseConditions{get; private set;}

			/// <summary>
			/// ドレス着替え条件
			/// </summary>
			public Dictionary<int, int> DressConditions{get; private set;}

			/// <summary>
			/// A dress's state in dress_conditions: 0 not owned, 1 owned, as in TownPartnerObject.DressState.
			/// </summary>
			public enum DressState
			{
				NotGet,
				GetCheck,
			}
		}
		/// <summary>
		/// Replaced by a new list on each reciveResultData call, so it is null until the first
		/// response is parsed.
		/// </summary>
		public List<ReceivedPartnerData> ReceivedPartnerDataList {get; private set;}

		#region ゲッター
		public override string getModuleUrl()
		{
			return "town/LayerPartner";
		}
		#endregion

		#region 受信
		public override bool reciveResultData (Hashtable i_reciveData)
		{
			ReceivedPartnerDataList = new List<ReceivedPartnerData>();
			JSONObject partnerInfoJson = (JSONObject)i_reciveData ["partner_info"];
			// A missing partner_info leaves the list empty but still reports success.
			if (partnerInfoJson != null) {
				for (int count = 0; count < partnerInfoJson.Count; count++) {
					JSONObject partnerInfoRowJson = partnerInfoJson [count];
					//パートナーID
					int partnerId = JsonUtility.getByJsonToStringWithParseInteger(partnerInfoRowJson, "partner_id", 0);
					//ドレスID
					int dressId = JsonUtility.getByJsonToStringWithParseInteger (partnerInfoRowJson, "dress_id", 0);
					//ストーリーレベル
					int storyLv = JsonUtility.getByJsonToStringWithParseInteger(partnerInfoRowJson, "story_lv", 0);
					//親密度
					int favorability = JsonUtility.getByJsonToStringWithParseInteger(partnerInfoRowJson, "favorability", 0);
					//バフ効果
					string buffDescription = JsonUtility.getByJsonToString(partnerInfoRowJson, "buff_description", string.Empty);
					//ストーリー解放条件
					List<int> storyReleaseConditions = JsonUtility.getByJsonToStringListWithParseInteger (partnerInfoRowJson, "story_release_conditions");
					//ドレス着替え条件
					JSONObject dressConditionsJson = JsonUtility.getByJsonToJSONObject(partnerInfoRowJson, "dress_conditions");
					// Maps dress_id to state for each entry of dress_conditions, for example
					// [{dress_id:"3",state:"1"},{dress_id:"5",state:"0"}] becomes {3:1, 5:0}. A
					// row without dress_conditions keeps an empty dictionary rather than null.
					Dictionary<int, int> dressConditions = new Dictionary<int, int>();
					if (dressConditionsJson != null) {
						for (int index = 0; index < dressConditionsJson.Count; index++) {
							// Dictionary.Add throws ArgumentException if two entries share a
							// dress_id; entries missing dress_id all map to key 0, so a second
							// such entry also throws.
							dressConditions.Add (JsonUtility.getByJsonToStringWithParseInteger(dressConditionsJson[index], "dress_id", 0), JsonUtility.getByJsonToStringWithParseInteger(dressConditionsJson[index], "state", 0));
						}
					}
					
					ReceivedPartnerData receivedPartnerData = new ReceivedPartnerData(partnerId, dressId, storyLv, favorability, buffDescription, storyReleaseConditions, dressConditions);
					// Rows keep the server's array order.
					this.ReceivedPartnerDataList.Add(receivedPartnerData);
				}
			}
			return true;
		}
		#endregion
	}

    /// <summary>
    /// パートナー選択
    /// </summary>
    public class ConnectionPartnerDecide : ConnectionBase
    {
		/// <summary>
		/// Both ids default to TownPartnerObject.PARTNER_ID_INVALID, so an unset field is sent as
		/// that value.
		/// </summary>
		public class SendParameter : ConnectionBase.SendParameterBase
        {
            public int partnerId = TownPartnerObject.PARTNER_ID_INVALID;
            public int prevPartnerId = TownPartnerObject.PARTNER_ID_INVALID;
        }

        /// <summary>
        /// 変更前パートナーの親密値
        /// </summary>
        public int PrevPartnerFavorability { get; private set; }

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/PartnerDecide";
        }
        #endregion

        #region 送信
        /// <summary>
        /// initSendData must be given a ConnectionPartnerDecide.SendParameter: the cast below
        /// throws InvalidCastException for any other SendParameterBase type.
        /// </summary>
        protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
		{
			// ConnectionBase.addForm adds nothing, so the form is still empty when the two keys
			// are added.
			base.addForm (i_form, i_parameter);
			ConnectionPartnerDecide.SendParameter parameter = (ConnectionPartnerDecide.SendParameter)i_parameter;
            // Hashtable.Add throws on a duplicate key; the form is a new table built in
            // initSendData, so each key is added once.
            i_form.Add("partner_id", parameter.partnerId);
            i_form.Add("prev_partner_id", parameter.prevPartnerId);
        }
        #endregion

		#region 受信
		public override bool reciveResultData(Hashtable i_reciveData)
        {
            // Falls back to 0 when prev_partner_favorability is absent.
            this.PrevPartnerFavorability = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "prev_partner_favorability", 0);
            return true;
        }
        #endregion
    }

    /// <summary>
    /// パートナーコメント
    /// </summary>
    public class ConnectionPartnerComment : ConnectionBase
    {
		/// <summary>
		/// partnerId defaults to TownPartnerObject.PARTNER_ID_INVALID when the caller leaves it
		/// unset.
		/// </summary>
		public class SendParameter : ConnectionBase.SendParameterBase
        {
            public int partnerId = TownPartnerObject.PARTNER_ID_INVALID;
        }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get; private set; }

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/GetPartnerComment";
        }
        #endregion

        #region 送信
        protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
		{
			base.addForm (i_form, i_parameter);
			// Same precondition as ConnectionPartnerDecide: the parameter must be this class's
			// SendParameter or the cast throws InvalidCastException.
			ConnectionPartnerComment.SendParameter parameter = (ConnectionPartnerComment.SendParameter)i_parameter;
            i_form.Add("partner_id", parameter.partnerId);
        }
        #endregion

        #region 受信
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            // Comment is an empty string rather than null when the response has no comment.
            this.Comment = JsonUtility.getByHashtableToString(i_reciveData, "comment", string.Empty);
            return true;
        }
        #endregion
    }

    #region 施設見本
    /// <summary>
    /// 施設ポップアップレイヤー接続クラスの基礎
    /// </summary>
    public class ConnectionLvUpFacilityLayer : ConnectionBase
    {
        /// <summary>
        /// Read-only pair built by MakeBuffDescriptData: Name comes from the "name" field and
        /// Description from the "effect" field.
        /// </summary>
        public class BuffDescriptData
        {
            private string name = string.Empty;
            private string description = string.Empty;

            public BuffDescriptData(string i_name, string i_description)
            {
                this.name = i_name;
                this.description = i_description;
            }

            public string Name
            {
                get
                {
                    return this.name;
                }
            }

            public string Description
            {
                get
                {
                    return this.description;
                }
            }
        }

        /// <summary>
        /// Protected so each popup subclass fills them in its own reciveResultData; they stay null
        /// until then.
        /// </summary>
        protected List<TownContentsNextLVLayer.MissionData> missionList;
        protected BuffDescriptData currentBuffDescriptData;
        protected BuffDescriptData nextBuffDescriptData;

        public List<TownContentsNextLVLayer.MissionData> MissionList
        {
            get
            {
                return this.missionList;
            }
        }

        public BuffDescriptData CurrentBuffDescriptData
        {
            get
            {
                return this.currentBuffDescriptData;
            }
        }

        public BuffDescriptData NextBuffDescriptData
        {
            get
            {
                return this.nextBuffDescriptData;
            }
        }

        /// <summary>
        /// Empty here; each popup subclass returns its own module path.
        /// </summary>
        public override string getModuleUrl()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns null, not an empty list, when the condition object is absent; otherwise one
        /// MissionData per element, in order. Example: [{condition:"Clear 5
        /// stages",currentNum:"2",needNum:"5"}] gives a single MissionData("Clear 5 stages", 2, 5);
        /// missing numbers become 0 and a missing condition an empty string.
        /// </summary>
        protected List<TownContentsNextLVLayer.MissionData> MakeMissionDataList(JSONObject i_missionDataJson)
        {
            if (i_missionDataJson == null)
            {
                return null;
            }
            List<TownContentsNextLVLayer.MissionData> missionData = new List<TownContentsNextLVLayer.MissionData>();
            for (int index = 0; index < i_missionDataJson.Count; index++)
            {
                JSONObject missionDataForIndexJson = i_missionDataJson[index];
                string missionnName = JsonUtility.getByJsonToString(missionDataForIndexJson, "condition", string.Empty);
                int currentNum = JsonUtility.getByJsonToStringWithParseInteger(missionDataForIndexJson, "currentNum", 0);
                int needNum = JsonUtility.getByJsonToStringWithParseInteger(missionDataForIndexJson, "needNum", 0);
                missionData.Add(new TownContentsNextLVLayer.MissionData(missionnName, currentNum, needNum));
            }
            return missionData;
        }

        /// <summary>
        /// Returns null when the object is absent, so CurrentBuffDescriptData or
        /// NextBuffDescriptData can be null after parsing.
        /// </summary>
        protected BuffDescriptData MakeBuffDescriptData(JSONObject i_buffDescriptDataJson)
        {
            if (i_buffDescriptDataJson == null)
            {
                return null;
            }
            string name = JsonUtility.getByJsonToString(i_buffDescriptDataJson, "name", string.Empty);
            string description = JsonUtility.getByJsonToString(i_buffDescriptDataJson, "effect", string.Empty);
            return new BuffDescriptData(name, description);
        }
    }

    /// <summary>
    /// トロフィー施設ポップアップレイヤー
    /// </summary>
    public class ConnectionTrophyLayer : ConnectionLvUpFacilityLayer
    {

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/LayerFacilityTrophy";
        }
        #endregion

        #region 受信
        /// <summary>
        /// Parses the current and next buffs and the condition list with the shared helpers; each
        /// result is null when its key is absent, and success is always reported.
        /// </summary>
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            JSONObject currentBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "current");
            JSONObject nextBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "next");
            JSONObject missionDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "condition");

            //バフ説明文作成
            this.currentBuffDescriptData = MakeBuffDescriptData(currentBuffDescriptDataJson);
            this.nextBuffDescriptData = MakeBuffDescriptData(nextBuffDescriptDataJson);
            //解放条件作成
            this.missionList = MakeMissionDataList(missionDataJson);
            return true;
        }
        #endregion
    }
    /// <summary>
    /// 殿堂施設ポップアップレイヤー
    /// </summary>
    public class ConnectionHallOfFameLayer : ConnectionLvUpFacilityLayer
    {

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/LayerFacilityHallOfFame";
        }
        #endregion

        #region 受信
        /// <summary>
        /// Same parsing as ConnectionTrophyLayer; only the module path differs.
        /// </summary>
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            JSONObject currentBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "current");
            JSONObject nextBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "next");
            JSONObject missionDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "condition");

            //バフ説明文作成
            this.currentBuffDescriptData = MakeBuffDescriptData(currentBuffDescriptDataJson);
            this.nextBuffDescriptData = MakeBuffDescriptData(nextBuffDescriptDataJson);
            //解放条件作成
            this.missionList = MakeMissionDataList(missionDataJson);
            return true;
        }
        #endregion
    }
    /// <summary>
    /// VSタワー施設ポップアップレイヤー
    /// </summary>
    public class ConnectionVSTowerLayer : ConnectionLvUpFacilityLayer
    {

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/LayerFacilityVSTower";
        }
        #endregion

        #region 受信
        /// <summary>
        /// Same parsing as ConnectionTrophyLayer; only the module path differs.
        /// </summary>
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            JSONObject currentBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "current");
            JSONObject nextBuffDescriptDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "next");
            JSONObject missionDataJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "condition");

            //バフ説明文作成
            this.currentBuffDescriptData = MakeBuffDescriptData(currentBuffDescriptDataJson);
            this.nextBuffDescriptData = MakeBuffDescriptData(nextBuffDescriptDataJson);
            //解放条件作成
            this.missionList = MakeMissionDataList(missionDataJson);
            return true;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// 施設のレベルアップ関係
    /// </summary>
    public class ConnectionFacilityLvUp : ConnectionBase
    {
		/// <summary>
		/// facilityId defaults to -1 and lv to 0 when left unset.
		/// </summary>
		public class SendParameter : ConnectionBase.SendParameterBase
        {
            public int facilityId = -1;
            public int lv;
        }

        /// <summary>
        /// 現在のレベル
        /// （次のレベル）
        /// </summary>
        public int CurrentLv { get; private set; }

        /// <summary>
        /// レベルアップ後のバフ
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// レベルアップできるか
        /// </summary>
        public bool CanLvUp { get; private set; }

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/FacilityLvUp";
        }
        #endregion

        #region 送信
        protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
		{
			base.addForm (i_form, i_parameter);
			// The parameter must be a ConnectionFacilityLvUp.SendParameter, or the cast throws
			// InvalidCastException.
			ConnectionFacilityLvUp.SendParameter parameter = (ConnectionFacilityLvUp.SendParameter)i_parameter;
            i_form.Add("facility_id", parameter.facilityId);
            i_form.Add("lv", parameter.lv);
        }
        #endregion


		#region 受信
		public override bool reciveResultData(Hashtable i_reciveData)
        {
            // All three values come from the nested lv_up_info object, not from the top level of
            // the response.
            JSONObject lvUpInfo = (JSONObject)i_reciveData["lv_up_info"];
            this.CurrentLv = JsonUtility.getByJsonToStringWithParseInteger(lvUpInfo, "current_lv", 0);
            this.Description = JsonUtility.getByJsonToString(lvUpInfo, "effect", string.Empty);
            // CanLvUp is false only for the exact string "0"; "1", any other value, and a missing
            // key (default empty string) all give true.
            this.CanLvUp = JsonUtility.getByJsonToString(lvUpInfo, "can_lv_up", string.Empty) == "0" ? false : true;

            return true;
        }
        #endregion
    }


    /// <summary>
    /// パートナーのドレス変更
    /// </summary>
    public class ConnectionChangePartnerDress : ConnectionBase
    {
		/// <summary>
		/// Both ids default to -1 when left unset.
		/// </summary>
		public class SendParameter : ConnectionBase.SendParameterBase
        {
            public int partnerId = -1;
            public int dressId = -1;
        }

        #region ゲッター
        public override string getModuleUrl()
        {
            return "town/changePartnerDress";
        }
        #endregion

        #region 送信
        protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
		{
			base.addForm (i_form, i_parameter);
			// The parameter must be a ConnectionChangePartnerDress.SendParameter, or the cast
			// throws InvalidCastException.
			ConnectionChangePartnerDress.SendParameter parameter = (ConnectionChangePartnerDress.SendParameter)i_parameter;
            i_form.Add("partner_id", parameter.partnerId);
            i_form.Add("dress_id", parameter.dressId);
        }
        #endregion


        #region 受信
        /// <summary>
        /// The response is not read; the dress change is always reported as success.
        /// </summary>
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            return true;
        }
        #endregion
    }
}
