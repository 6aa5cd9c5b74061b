/*
 * Owns the town map texture and two collections of map objects: touchable facilities and wandering
 * TownAIObjects. The MonoBehaviour forwards Awake and OnDestroy to both sub-managers, so facility
 * click events are wired and unwired with the component's lifetime. LoadAssetDataBankFacility
 * requests the facility data bank through AssetBundleManager. The named callback
 * OnLoadedAssetDataBankFacility hands the bank to the facility manager, which pushes it to every
 * facility, and then notifies the caller. Shared reset, map view and depth steps live in
 * ObjectManagerBase and its touch subclass, and they act on whole lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TouchObject = TownTouchObject;
using ObjectBase = TownObjectBase;

public class TownMapObjectManager : MonoBehaviour
{
	[SerializeField]
	private UITexture map = null;

	[SerializeField]
	private FacilityObjectManager facilityManager = new FacilityObjectManager();

	[SerializeField]
	private EnliveningObjectManager enliveningManager = new EnliveningObjectManager();

	public FacilityObjectManager FacilityManager
	{
		get
		{
			return this.facilityManager;
		}
	}

	public EnliveningObjectManager EnliveningManager
	{
		get
		{
			return this.enliveningManager;
		}
	}

	/// <summary>タウンマップの大きさを返す。</summary>
	public Vector2 MapSize
	{
		// The texture's local scale serves as the map size; the Vector2 conversion keeps only x
		// and y.
		get { return this.map.transform.localScale; }
	}

	/// <summary>タウンマップの中心点を返す。</summary>
	public Vector2 MapPivotSize
	{
		// Scales each axis by the texture's pivot offset: size (1000, 800) with offset (0.5, 0.5)
		// gives (500, 400).
		get
		{
			Vector2 mapSize = this.MapSize;
			return new Vector2(mapSize.x * this.map.pivotOffset.x, this.MapSize.y * this.map.pivotOffset.y);
		}
	}

	private void Awake()
	{
		this.facilityManager.Initialize();
		this.enliveningManager.Initialize();
	}

	private void Start()
	{
		if (this.map != null)
		{
			this.map.transform.SetLocalPositionZ(this.map.transform.localScale.y);
		}
	}

	private void OnDestroy()
	{
		this.facilityManager.Destroy();
		this.enliveningManager.Destroy();
	}

	public void ResetTownObjects()
	{
		this.facilityManager.Reset();
		this.enliveningManager.Reset();
	}

	/// <summary>
	/// The handler is named by its method name rather than passed as a delegate, together with this
	/// gameObject. The caller's callback rides along in the Parameter dictionary under "Notify".
	/// </summary>
	public void LoadAssetDataBankFacility(Action<TownFacilityAssetDataBank> i_callback)
	{
		var callback = new AssetBundleManager.LoadedCallback();
		callback.gameObject = this.gameObject;
		callback.Parameter.Add("Notify", i_callback);
		callback.function = new Action<Dictionary<String, object>>(this.OnLoadedAssetDataBankFacility).Method.Name;
		AssetBundleManager.Instance.AssetLoad(TownFacilityAssetDataBank.MakeAssetKey(), callback);
	}

	private void OnLoadedAssetDataBankFacility(Dictionary<String, object> i_parameter)
	{
		TownFacilityAssetDataBank assetDataBank = null;
		var assetBundle = (AssetBundle)i_parameter["Asset"];
		// The as-cast leaves assetDataBank null if the loaded object is not a
		// TownFacilityAssetDataBank, and that null still reaches SetDataBank and the notify
		// callback.
		assetDataBank = assetBundle.LoadAsset(UtilityFunction.FindAssetName(assetBundle, ".asset", true), typeof(TownFacilityAssetDataBank)) as TownFacilityAssetDataBank;
		this.facilityManager.SetDataBank(assetDataBank);
		var notify = (Action<TownFacilityAssetDataBank>)i_parameter["Notify"];
		// A null i_callback given to LoadAssetDataBankFacility is skipped here.
		if (notify != null)
		{
			notify(assetDataBank);
		}
	}

	/// <summary>
	/// Holds the inspector-assigned TownAIObject list. It overrides neither Initialize nor Destroy,
	/// so the calls from Awake and OnDestroy do nothing for it.
	/// </summary>
	[Serializable]
	public class EnliveningObjectManager : ObjectManagerBase
	{
		[SerializeField]
		private List<TownAIObject> enliveningObjectList = new List<TownAIObject>();

		public void Reset()
		{
			base.Reset<TownAIObject>(this.enliveningObjectList);
		}

		/// <summary>
		/// Assigns the view to every object first, then recomputes each sprite depth in a second
		/// pass over the list.
		/// </summary>
		public void SetMapView(TownLayerMapView i_mapView)
		{
			base.SetMapView<TownAIObject>(this.enliveningObjectList, i_mapView);
			base.ReplaceDepthToTownMap<TownAIObject>(this.enliveningObjectList);
		}
	}

	/// <summary>
	/// Facilities are looked up by FacilityId, and the Apply methods return silently for IDs with
	/// no matching object.
	/// </summary>
	[Serializable]
	public class FacilityObjectManager : TouchObjectManagerBase
	{
		public enum E_POPSPRITE
		{
			NONE										= 0,

			// Event
			EVENT_SESSION								= 1,		// イベント開催中
			NOTTHING									= 2,		// 非表示

			// SPRace
			SPRACE_ENTRY								= 11,		// スペースデビュー！エントリー受付中
			SPRACE_WINNER_EXPECT						= 12,		// スペースデビュー！当選発表前
			SPRACE_WINNER_DECIDED						= 13,		// スペースデビュー！当選発表後
			SPRACE_SESSION								= 14,		// スペースデビュー！開催中
			SPRACE_NEXTSTAGE							= 15,		// スペースデビュー！決勝進出
			SPRACE_RESULT_DECIDE						= 16,		// 予想レース結果
			SPRACE_START_WAITING						= 17,		// スタート待ち
			SPRACE_RESULT_UNCONFIRMED					= 18,		// 結果未確認
			SPRACE_EVENT_OPENED							= 19,		// 開催中
			SPRACE_IMPACT_STAKES						= 41,		// インパクトレース
			SPRACE_TOURNAMENT							= 42,		// トーナメント
			SPRACE_TEAM_TOURNAMENT						= 43,		// チーム戦

			// RealRace
			REALRACE_VOTE_START							= 21,		// 新規投票可能
			REALRACE_VOTE_RESULT_DECIDED				= 22,		// 結果発表しました
			REALRACE_VOTE_RESULT_DECIDE_WAIT			= 23,		// 結果発表待ち
			REALRACE_NEWS_FEATURE						= 31,		// 特集
			REALRACE_NEWS_NEW							= 32,		// NEW！

			// 映画お知らせ
			REALRACE_NEWS_MOVIE_RELEASE					= 33,		// 映画作品公開中
		}

		/// <summary>
		/// Every defined E_POPSPRITE value has an entry, so the indexer in ChangePopSprite cannot
		/// miss once IsDefined passes. NONE maps to null and NOTTHING to an empty string, which are
		/// distinct inputs to ChangePop. SPRACE_RESULT_DECIDE and REALRACE_VOTE_RESULT_DECIDED
		/// share one sprite name.
		/// </summary>
		private Dictionary<E_POPSPRITE, String> popSpriteTable = new Dictionary<E_POPSPRITE, string>()
		{
			{E_POPSPRITE.NONE,									null},
			{E_POPSPRITE.EVENT_SESSION,							"event_session"},
			{E_POPSPRITE.NOTTHING,								string.Empty},
			{E_POPSPRITE.SPRACE_ENTRY,							"sprace_entry"},
			{E_POPSPRITE.SPRACE_WINNER_EXPECT,					"sprace_winner_expect"},
			{E_POPSPRITE.SPRACE_WINNER_DECIDED,					"sprace_winner_decided"},
			{E_POPSPRITE.SPRACE_SESSION,						"sprace_session"},
			{E_POPSPRITE.SPRACE_NEXTSTAGE,						"sprace_nextstage"},
			{E_POPSPRITE.SPRACE_RESULT_DECIDE,					"race_result_decide"},
			{E_POPSPRITE.SPRACE_START_WAITING,					"sprace_start_waiting"},
			{E_POPSPRITE.SPRACE_RESULT_UNCONFIRMED,				"sprace_result_unconfirmed"},
			{E_POPSPRITE.SPRACE_EVENT_OPENED,					"sprace_event_opened"},
			{E_POPSPRITE.REALRACE_VOTE_START,					"realrace_vote_start"},
			{E_POPSPRITE.REALRACE_VOTE_RESULT_DECIDED,			"race_result_decide"},
			{E_POPSPRITE.REALRACE_VOTE_RESULT_DECIDE_WAIT,		"realrace_vote_result_decide_wait"},
			{E_POPSPRITE.REALRACE_NEWS_FEATURE,					"realrace_news_feature"},
			{E_POPSPRITE.REALRACE_NEWS_NEW,						"realrace_news_new"},
			{E_POPSPRITE.REALRACE_NEWS_MOVIE_RELEASE,			"realrace_news_movie_release"},
			{E_POPSPRITE.SPRACE_IMPACT_STAKES,					"sprace_impact_stakes"},
			{E_POPSPRITE.SPRACE_TOURNAMENT,						"sprace_tournament"},
			{E_POPSPRITE.SPRACE_TEAM_TOURNAMENT,				"sprace_team_tournament"},
		};

		[SerializeField]
		private List<TownFacilityObject> facilityObjectList = new List<TownFacilityObject>();

		/// <summary>
		/// Null until SetDataBank runs; Destroy releases it only when set.
		/// </summary>
		public TownFacilityAssetDataBank DataBank { get; private set; }
		/// <summary>
		/// Builds a new list on every read, in the order of facilityObjectList.
		/// </summary>
		public List<TownFacilityAssetDataBank.FacilityId> ManagedFacilityIds
		{
			get
			{
				return this.facilityObjectList.Select(x => x.FacilityId).ToList();
			}
		}

		/// <summary>
		/// Every facility starts inactive until an Apply call activates it. Each facility's click
		/// start and finish events are wired to the handlers that toggle click-ignoring on all
		/// facilities.
		/// </summary>
		public override void Initialize()
		{
			this.facilityObjectList.ForEach(x =>
			{
				x.Activate(false);
				x.OnClickActionStartEvent += this.OnClickActionStartEvent;
				x.OnClickActionFinishedEvent += this.OnClickActionFinishedEvent;
			});
		}

		/// <summary>
		/// Removes the same handlers Initialize added.
		/// </summary>
		public override void Destroy()
		{
			this.facilityObjectList.ForEach(x =>
			{
				x.OnClickActionStartEvent -= this.OnClickActionStartEvent;
				x.OnClickActionFinishedEvent -= this.OnClickActionFinishedEvent;
			});

			if (this.DataBank != null)
			{
				this.DataBank.Release();
			}
		}

		/// <summary>
		/// While one facility's click action runs, IgnoreClickAll(true) covers every facility,
		/// including the acting one; the finished event lifts it for all of them.
		/// </summary>
		private void OnClickActionStartEvent(ObjectBase i_actionObject)
		{
			this.IgnoreClickAll(true);
		}

		private void OnClickActionFinishedEvent(ObjectBase i_actionObject)
		{
			this.IgnoreClickAll(false);
		}

		public void IgnoreClickAll(Boolean i_flag)
		{
			base.IgnoreTouchObjectClickAll<TownFacilityObject>(this.facilityObjectList, i_flag);
		}

		private TownFacilityObject FindObject(String i_name)
		{
			return base.FindObject<TownFacilityObject>(this.facilityObjectList, i_name);
		}

		public TownFacilityObject FindObject(TownFacilityAssetDataBank.FacilityId i_id)
		{
			return this.facilityObjectList.Find(x => x.FacilityId == i_id);
		}

		public void Reset()
		{
			base.Reset<TownFacilityObject>(this.facilityObjectList);
		}

		public void SetMapView(TownLayerMapView i_mapView)
		{
			base.SetMapView<TownFacilityObject>(this.facilityObjectList, i_mapView);
			base.ReplaceDepthToTownMap<TownFacilityObject>(this.facilityObjectList);
		}

		/// <summary>
		/// Stores the bank and gives every listed facility the same reference.
		/// </summary>
		public void SetDataBank(TownFacilityAssetDataBank i_dataBank)
		{
			this.DataBank = i_dataBank;
			this.facilityObjectList.ForEach(x => x.DataBank = this.DataBank);
		}

		/// <summary>
		/// Activates the facility before applying the level look, so a facility left inactive by
		/// Initialize becomes active here.
		/// </summary>
		public void ApplyLvAppearance(TownFacilityAssetDataBank.FacilityId i_id, Int32 i_lv)
		{
			var targetObject = this.facilityObjectList.Find(x => x.FacilityId == i_id);
			if (targetObject == null)
			{
				return;
			}

			targetObject.Activate(true);
			targetObject.ApplyLvAppearance(i_lv);
		}

		public void ApplyDisableAppearance(TownFacilityAssetDataBank.FacilityId i_id)
		{
			var targetObject = this.facilityObjectList.Find(x => x.FacilityId == i_id);
			if (targetObject == null)
			{
				return;
			}

			targetObject.Activate(true);
			targetObject.ApplyDisableAppearance();
		}

		/// <summary>
		/// Only deactivates; no appearance is applied.
		/// </summary>
		public void ApplyInactiveAppearance(TownFacilityAssetDataBank.FacilityId i_id)
		{
			var targetObject = this.facilityObjectList.Find(x => x.FacilityId == i_id);
			if (targetObject == null)
			{
				return;
			}
			targetObject.Activate(false);
		}

		public void ApplyFacilityCanLvUpFlag(TownFacilityAssetDataBank.FacilityId i_id, Boolean i_canLvUp)
		{
			var targetObject = this.facilityObjectList.Find(x => x.FacilityId == i_id);
			if (targetObject == null)
			{
				return;
			}
			targetObject.CanLvUp = i_canLvUp;
		}

		/// <summary>
		/// 施設の吹き出しを変更する。
		/// </summary>
		public void ChangePopSprite(TownFacilityAssetDataBank.FacilityId i_id, Int32 i_enumNumber, Boolean i_isNew)
		{
			if (!Enum.IsDefined(typeof(E_POPSPRITE), i_enumNumber))
			{
				return;
			}

			var targetFacility = this.FindObject(i_id);
			if (targetFacility==null)
			{
				return ;
			}

			targetFacility.ChangePop(this.popSpriteTable[(E_POPSPRITE)i_enumNumber],i_isNew);
		}
	}

	/// <summary>
	/// Initialize and Destroy are empty hooks; the generic helpers apply one step to every element
	/// of a list, in list order.
	/// </summary>
	public class ObjectManagerBase
	{
		public virtual void Initialize()
		{
		}

		public virtual void Destroy()
		{
		}

		protected void Reset<T>(List<T> i_objects) where T : ObjectBase
		{
			i_objects.ForEach(x => x.Reset());
		}

		protected void SetMapView<T>(List<T> i_objects, TownLayerMapView i_mapView) where T : ObjectBase
		{
			i_objects.ForEach(x => x.MapView = i_mapView);
		}

		protected void ReplaceDepthToTownMap<T>(List<T> i_objects) where T : ObjectBase
		{
			for (Int32 count = 0; count < i_objects.Count; count++)
			{
				var target = i_objects[count];
				target.UpdateSpriteDepthOnMap();
			}
		}
	}

	/// <summary>
	/// Adds lookup by GameObject name, where List.Find returns the first match, and bulk
	/// click-ignoring for touchable objects.
	/// </summary>
	public class TouchObjectManagerBase : ObjectManagerBase
	{
		protected T FindObject<T>(List<T> i_objects, String i_name) where T : TouchObject
		{
			return i_objects.Find(x => x.gameObject.name == i_name);
		}

		protected void IgnoreTouchObjectClickAll<T>(List<T> i_objects, Boolean i_flag) where T : TouchObject
		{
			i_objects.ForEach(x => x.IgnoreClick(i_flag));
		}
	}
}
