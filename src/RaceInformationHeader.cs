/*
 * Builds and drives the race header UI. The static factory loads the prefab and returns its
 * component. Initialize stores the race data and manager, hooks the gate, replay and
 * pace-commentary events, fills the name labels, and sets up the progress, pace and physical-state
 * widgets. Update then feeds live race state to those widgets every frame. Initialize must run
 * before the first Update, because Update reads raceData and raceManager without null checks. The
 * nested types split out the text labels, the progress widgets and a button wrapper.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// レース情報ヘッダー.
/// </summary>
public class RaceInformationHeader : MonoBehaviour
{
	/// <summary>レース情報.</summary>
	[SerializeField]
	private RaceInformationLabels informationLabels = new RaceInformationLabels();

	/// <summary>レース進行状況.</summary>
	[SerializeField]
	private RaceProgressUI progressUI = new RaceProgressUI();

	/// <summary>展開UI.</summary>
	[SerializeField]
	private UIRacePace paceUI = null;

	/// <summary>状態UI.</summary>
	[SerializeField]
	private UIPhysicalState physicalStateUI = null;

	/// <summary>レースデータ.</summary>
	protected OneRaceRaceData raceData;

	/// <summary>レースマネージャ.</summary>
	protected RaceManager raceManager;

	/// <summary>
	/// レース情報ヘッダーが使用しているプレハブ名に基づいて、レース情報ヘッダーのインスタンスを生成する.
	/// </summary>
	/// <returns>レース情報ヘッダーのインスタンス.</returns>
	/// <param name="i_prefabName">レース情報ヘッダーが使用しているプレハブ名.</param>
	/// <param name="i_parent">各変更設定をあわせる基準となる Transform.</param>
	public static RaceInformationHeader Instantiate(string i_prefabName, Transform i_parent)
	{
		// The prefab name is appended to a fixed Resources folder, so i_prefabName is a path
		// relative to prefabs/race/raceSceneObjects.
		string prefabFilePath = string.Format("prefabs/race/raceSceneObjects/{0}", i_prefabName);
		GameObject raceInformationHeader = i_parent.gameObject.InstantiateWithoutClone(Resources.Load(prefabFilePath));
		raceInformationHeader.transform.SetParentNormalize(i_parent);
		// Callers get the header component from the new object's root; it is null when that root
		// carries no RaceInformationHeader.
		return raceInformationHeader.GetComponent<RaceInformationHeader>();
	}

	/// <summary>
	/// レース情報ヘッダーを初期化する.
	/// </summary>
	/// <param name="i_raceData">レースデータ.</param>
	/// <param name="i_raceManager">レースマネージャーのインスタンス.</param>
	public virtual void Initialize(OneRaceData i_raceData, RaceManager i_raceManager)
	{
		raceData = i_raceData.raceData;
		raceManager = i_raceManager;
		// Each Initialize call adds these handlers again, so a second call on the same manager
		// makes each event invoke them twice.
		raceManager.OnStartGateEvent += OnStartGateEvent;
		raceManager.OnStartReplayEvent += OnStartReplayEvent;
		// The commentary event and the distance check in Update both lead to ShowStartPace;
		// UIRacePace.Show returns early whenever CanShow is false, including while the pace is
		// already showing.
		raceManager.raceCommentary.OnShowStartPaceCommentEvent += ShowStartPace;

		// The rank prefix is shown only for rank values 6 to 12 inclusive; rank 5 or 13 gives an
		// empty Rank, so MakeMainText prints the race name alone.
		bool shouldShowRank = 6 <= raceData.rank && raceData.rank <= 12;
		this.informationLabels.Apply(new RaceInformationLabels.RaceData{
			Rank = shouldShowRank ? raceData.GetRaceRankString() : string.Empty,
			RaceName = raceData.name,
			TrackFullname = raceData.GetTrackFullname(),
			CourseDistance = raceData.GetRacingCourseDistanceString(),
			Ground = raceData.GetGroundTypeShortString(),
			Condition = raceData.GetGroundConditionString()
		});

		// The whole OneRaceData is passed, not just raceData, because the ranking widget needs the
		// horse list count and the player's index.
		this.progressUI.Initialize(i_raceData, raceManager.inverse);

		// Race type, online race type and distance later decide in UIRacePace whether the start
		// pace can be shown and at which distance.
		this.paceUI.Initialize(raceData.race_type, raceData.online_race_type, raceData.distance);
		this.physicalStateUI.Initialize();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected virtual void Update()
	{
		// Progress is updated every frame, whatever the data version.
		this.progressUI.Update(raceManager);

		// The pace and physical-state widgets are driven only when calcRaceBaseTextVersion parses
		// to 8 or more; int.Parse throws if that string is not an integer.
		if (int.Parse(raceData.calcRaceBaseTextVersion) >= 8)
		{
			// The leading horse's distance is passed, so the pace display triggers on the race
			// leader's progress rather than the player's.
			this.paceUI.ObserveShowStartCondition(raceManager.raceHorses.leadingHorse.distanceTravelled, ShowStartPace);
			// UpdateState returns at once when the player horse is null.
			this.physicalStateUI.UpdateState(raceManager.raceHorses.playerRaceHorse);
		}
	}

	/// <summary>
	/// ゲートが開くとき.
	/// </summary>
	protected virtual void OnStartGateEvent()
	{
	}

	/// <summary>
	/// リピートレース開始.
	/// </summary>
	protected virtual void OnStartReplayEvent()
	{
		// Deactivating the header stops Unity from calling Update, so no further progress, pace or
		// state updates happen during the replay.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 序盤の展開を表示する
	/// </summary>
	private void ShowStartPace()
	{
		// The pace ID comes from raceData.racePace; UIRacePace maps IDs 0 to 4 to sprites and
		// shows nothing for any other value.
		paceUI.Show(raceData.racePace);
	}

	/// <summary>
	/// レース情報ヘッダーのテキスト部分.
	/// </summary>
	[System.Serializable]
	public class RaceInformationLabels
	{
		/// <summary>メインレベルのテキスト.</summary>
		[SerializeField]
		private UILabel main;

		/// <summary>サブレベルのテキスト.</summary>
		[SerializeField]
		private UILabel sub;

		/// <summary>
		/// レース情報を設定する.
		/// </summary>
		/// <param name="i_raceData">レースデータ.</param>
		public void Apply(RaceData i_raceData)
		{
			this.main.text = MakeMainText(i_raceData);
			this.sub.text = MakeSubText(i_raceData);
		}

		/// <summary>
		/// 表示するメインのテキストを作製する.
		/// </summary>
		/// <returns>表示するメインのテキスト.</returns>
		/// <param name="i_raceData">レースデータ.</param>
		private string MakeMainText(RaceData i_raceData)
		{
			// Rank and race name are joined by one space only when Rank is not empty; Rank "R" and
			// RaceName "N" become "R N".
			return i_raceData.Rank != string.Empty ? string.Format("{0} {1}", i_raceData.Rank, i_raceData.RaceName) : i_raceData.RaceName;
		}

		/// <summary>
		/// 表示するサブのテキストを作製する.
		/// </summary>
		/// <returns>表示するサブのテキスト.</returns>
		/// <param name="i_raceData">レースデータ.</param>
		private string MakeSubText(RaceData i_raceData)
		{
			// The format places single spaces between parts and puts the condition in parentheses
			// directly after the ground; "T", "D", "G", "C" become "T D G(C)".
			return string.Format("{0} {1} {2}({3})",
				i_raceData.TrackFullname,
				i_raceData.CourseDistance,
				i_raceData.Ground,
				i_raceData.Condition);
		}

		/// <summary>
		/// A plain carrier filled by RaceInformationHeader.Initialize; any property left null is
		/// formatted as empty text by string.Format.
		/// </summary>
		public class RaceData
		{
			/// <summary>
			/// 階級表記。
			/// </summary>
			public string Rank { get; set; }

			/// <summary>
			/// 発走レース名。
			/// </summary>
			public string RaceName { get; set; }

			/// <summary>
			/// トラックフルネーム。
			/// </summary>
			public string TrackFullname { get; set; }

			/// <summary>
			/// 競馬場表示。
			/// </summary>
			public string CourseDistance { get; set; }

			/// <summary>
			/// 競馬場種別。
			/// </summary>
			public string Ground { get; set; }

			/// <summary>
			/// 競馬場状態。
			/// </summary>
			public string Condition { get; set; }
		}
	}

	/// <summary>
	/// レース進行状況.
	/// </summary>
	[System.Serializable]
	public class RaceProgressUI
	{
		/// <summary>順位.</summary>
		[SerializeField]
		private UIRaceProgressRanking ranking = null;

		/// <summary>到着進捗.</summary>
		[SerializeField]
		private UIRaceProgressArrival arrival = null;

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="i_raceData">レースデータ.</param>
		/// <param name="i_isReverse">反転するか.</param>
		public void Initialize(OneRaceData i_raceData, bool i_isReverse)
		{
			this.ranking.Initialize(i_raceData.horseDataList.Count, i_isReverse);
			this.arrival.Initialize(i_isReverse);
			// This must follow ranking.Initialize, because the index is checked against the cap
			// icons that Initialize creates; before that the list is empty and the player icon
			// would be hidden.
			this.ranking.AssociatePlayer(i_raceData.FindPlayerHorseDataIndex());
		}

		/// <summary>
		/// 更新.
		/// </summary>
		/// <param name="i_raceManager">レースマネージャーのインスタンス.</param>
		public void Update(RaceManager i_raceManager)
		{
			// A count above zero marks an ability as active; the resulting array keeps the
			// per-horse indexing of abilityInvocation.
			var abilityInvocations = i_raceManager.abilityInvocation.Select(x => x > 0).ToArray();
			this.ranking.UpdateProgress(i_raceManager.ranking, abilityInvocations, i_raceManager.raceHorses.Seriai);
			// Arrival progress follows the leading horse, measured against the full course length.
			float currentDistance = i_raceManager.raceHorses.leadingHorse.distanceTravelled;
			float arrivalDistance = i_raceManager.courseLength;
			this.arrival.UpdateProgress(currentDistance, arrivalDistance);
		}
	}

	/// <summary>
	/// 展開演出ボタン.
	/// </summary>
	[System.Serializable]
	public class Button
	{
		/// <summary>スプライト.</summary>
		[SerializeField]
		protected UISprite sprite = null;

		/// <summary>ボタンの機能.</summary>
		[SerializeField]
		protected UIButtonAction action = null;

		/// <summary>ボタンが使われたときに発生するイベント.</summary>
		public event System.Action<GameObject> OnPushEvent
		{
			// Subscribers go straight onto the wrapped UIButtonAction's event, so the action field
			// must be set before a handler is added.
			add { action.OnInteractionButtonEvent += value; }
			remove { action.OnInteractionButtonEvent -= value; }
		}

		/// <summary>
		/// 有効・無効を設定する.
		/// </summary>
		/// <param name="i_activate">true で有効、false で無効.</param>
		public void Activate(bool i_activate)
		{
			// Only the action's GameObject is toggled; the sprite is left as it is.
			action.gameObject.SetActive(i_activate);
		}
	}
}
