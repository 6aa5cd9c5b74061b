/*
 * Start subscribes to reload requests from the menu and sends the first town request only after
 * the facility data bank has loaded. After that, every reply goes through OnReceiveTown, which
 * applies the facilities, the partner and the menu. It then either pushes a first-time talk scene
 * or shows the server's dialog message. Scene activation and deactivation around pushed scenes
 * toggle facility clicks, and activation also reloads.
 */
using System;
using UnityEngine;

/// <summary>
/// 町レイヤー.
/// 施設のデータバンクを読み込んでから町の情報を取得し、施設・パートナー・メニューに反映する.
/// 他のシーンから戻った時とメニューから頼まれた時に取り直す.
/// </summary>
public class LayerTown : LayerBase
{
	/// <summary>
	/// Value of TalkId meaning there is no talk to show.
	/// </summary>
	private const int TALK_ID_INVALID = -1;

	[SerializeField]
	private TownLayerMenu menu = null;				// ヘッダー・サイドメニュー・パートナー
	[SerializeField]
	private TownLayerMapView mapView = null;		// 町マップ

	private void Start()
	{
		// Lets the menu ask the layer to reload the town info.
		this.menu.OnLayerTownConnectionRequestEvent += this.ConnectionStart;

		// 施設の見た目はデータバンクから作るので、先に読み込んでおく.
		this.mapView.MapObjectManager.LoadAssetDataBankFacility(x => this.ConnectionStart());
	}

	private void Update()
	{
		// The Android back button is ignored while any layer is loading.
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
		{
			return;
		}
		if (UtilityFunction.WhetherPushedAndroidBackbutton())
		{
			this.menu.OnPushButtonHome(null);
		}
	}

	/// <summary>
	/// SceneTown から. 上に積んだシーン (施設・会話など) から戻ったので情報を取り直す.
	/// </summary>
	private void OnSceneActivated()
	{
		// Clicks are re-enabled before the reload, undoing OnSceneDeactivated.
		this.mapView.MapObjectManager.FacilityManager.IgnoreClickAll(false);
		this.ConnectionStart();
	}

	/// <summary>
	/// SceneTown から. 上に別のシーンが積まれる間は施設を押せなくする.
	/// </summary>
	private void OnSceneDeactivated()
	{
		this.mapView.MapObjectManager.FacilityManager.IgnoreClickAll(true);
	}

	/// <summary>
	/// 町の情報を取得する.
	/// </summary>
	public void ConnectionStart()
	{
		HttpConnectionTown connection = new HttpConnectionTown();
		connection.initSendData();
		LayerConnection.ConnectionStart(connection, this.OnReceiveTown);
	}

	private void OnReceiveTown(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionTown connection = (HttpConnectionTown)i_connection;

		this.ApplyFacilities(connection.FacilityInfoJson);
		this.ApplyPartner(connection.PartnerInfoJson);

		// メニュー
		int secretaryMissionStep = (int)connection.SecretaryMissionArray[(int)FarmSecretaryManager.STEP.MAIN];
		this.menu.LeftSide.ApplyMission(connection.MissionInfo, this, secretaryMissionStep);
		this.menu.LeftSide.ApplyStageMission(connection.StageMissionInfoJson);
		this.menu.Header.ExplainImageUrls = connection.ExplainImageUrls;
		// The help button shows only when at least one explanation image URL exists; a null or
		// empty list hides it.
		this.menu.Header.ActivateHelpButton(connection.ExplainImageUrls != null && connection.ExplainImageUrls.Count > 0);

		// 初めて見る会話があれば会話シーンへ. 見たことはその場でサーバに伝える.
		if (connection.IsTutorial && connection.TalkId != TALK_ID_INVALID)
		{
			HttpConnectionTownContents.ConnectionTutorialTalkFinish talkFinish = new HttpConnectionTownContents.ConnectionTutorialTalkFinish();
			talkFinish.initSendData<ConnectionBase.SendParameterBase>(null);
			// The finish request is sent without a callback before leaving, and the return means
			// the dialog message is not shown in this case.
			LayerConnection.ConnectionStart(talkFinish, null);

			SingletonMonoBehaviour<DataManager>.Instance.characterTalkInfo.talk_id = connection.TalkId;
			// The talk scene is pushed over the town, and coming back to the town calls
			// OnSceneActivated, which reloads.
			SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneCharacterTalk", true, true, true);
			return;
		}

		if (!string.IsNullOrEmpty(connection.DialogMessage))
		{
			Dialog.start(this.gameObject, -1000f, Dialog.STYLE.OK, connection.DialogMessage);
		}
	}

	/// <summary>
	/// 施設ごとの行 (facility_id, lv, can_lv_up, pop_sprite, is_new) を反映する.
	/// 行の無い施設は出さない. Lv0 は建設前 (選べない見た目).
	/// </summary>
	private void ApplyFacilities(JSONObject i_facilityInfoJson)
	{
		TownMapObjectManager.FacilityObjectManager facilityManager = this.mapView.MapObjectManager.FacilityManager;
		foreach (TownFacilityAssetDataBank.FacilityId id in facilityManager.ManagedFacilityIds)
		{
			JSONObject rowJson = null;
			// For each managed facility, the first row whose facility_id matches is used, and
			// later rows with the same id are ignored; a null array gives every facility the
			// inactive look.
			for (int i = 0; i_facilityInfoJson != null && i < i_facilityInfoJson.Count; i++)
			{
				if (JsonUtility.getByJsonToStringWithParseInteger(i_facilityInfoJson[i], "facility_id", 0) == (int)id)
				{
					rowJson = i_facilityInfoJson[i];
					break;
				}
			}

			if (rowJson == null)
			{
				facilityManager.ApplyInactiveAppearance(id);
				continue;
			}

			// 0 is passed as the fallback, so a row without a usable lv gets the disabled look.
			int lv = JsonUtility.getByJsonToStringWithParseInteger(rowJson, "lv", 0);
			if (lv <= 0)
			{
				facilityManager.ApplyDisableAppearance(id);
			}
			else
			{
				facilityManager.ApplyLvAppearance(id, lv);
			}
			// Any value other than "0" counts as true; the "0" fallback makes a missing field
			// false.
			facilityManager.ApplyFacilityCanLvUpFlag(id, JsonUtility.getByJsonToString(rowJson, "can_lv_up", "0") != "0");
			facilityManager.ChangePopSprite(id,
				JsonUtility.getByJsonToStringWithParseInteger(rowJson, "pop_sprite", (int)TownMapObjectManager.FacilityObjectManager.E_POPSPRITE.NONE),
				JsonUtility.getByJsonToString(rowJson, "is_new", "0") != "0");
		}
	}

	/// <summary>
	/// 契約中のパートナー (partner_id, dress_id, portrait_index, favorability) を反映する.
	/// パートナー情報が無ければ未契約の見た目. パートナーを選んでいなければ (無効なID) 未選択の見た目で、選ぶ画面は開ける.
	/// </summary>
	private void ApplyPartner(JSONObject i_partnerInfoJson)
	{
		// A null or non-object value, such as an array, falls back to a default Parameter with the
		// unsubscribed layout.
		if (i_partnerInfoJson == null || i_partnerInfoJson.type != JSONObject.Type.OBJECT)
		{
			this.menu.ApplyToPartnerWithUnsubscriptionLayout(new TownPartnerObject.Parameter());
			return;
		}

		TownPartnerObject.Parameter parameter = new TownPartnerObject.Parameter(
			JsonUtility.getByJsonToStringWithParseInteger(i_partnerInfoJson, "partner_id", TownPartnerObject.PARTNER_ID_INVALID),
			JsonUtility.getByJsonToStringWithParseInteger(i_partnerInfoJson, "dress_id", 0),
			JsonUtility.getByJsonToStringWithParseInteger(i_partnerInfoJson, "portrait_index", 0),
			JsonUtility.getByJsonToStringWithParseInteger(i_partnerInfoJson, "favorability", 0));
		this.menu.ApplyToPartnerWithSubscriptionLayout(parameter);
	}
}
