/*
 * Draws one cap icon per horse in a row, slides the icons into slots by race position, marks the
 * player's icon, and turns ability effects on and off. Initialize creates and lays out the icons
 * and records each slot's local position. Each frame, UpdateProgress sends each position's horse
 * icon toward that slot and steps the moves. Two controllers run the moves: the standard one
 * restarts an icon's move on every call, while the close-contest one lets a started move run to
 * its end. Each MoveComponent eases one Transform to its target over a fixed time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// UI：順位.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(ObjectAligner))]
public class UIRaceProgressRanking : MonoBehaviour
{
	/// <summary>キャップアイコン密集時の詰め間隔.</summary>
	private const float CapIconAlignMargin = 40.0f;

	/// <summary>キャップアイコン切り替え時間.</summary>
	private const float CapIconSwitchTime = 0.4f;

	/// <summary>キャップアイコンのセリア時切り替え時間.</summary>
	private const float CapIconSwitchTimeSeriai = 0.2f;

	/// <summary>プレイヤー用アイコンの表示位置.</summary>
	private readonly Vector3 PlayerIconPosition = new Vector3(0.0f, 24.0f, 0);

	/// <summary>順位アイコンの表示優先度の基準値.</summary>
	private const int RankingIconBasePriority = 50;

	/// <summary>各キャップアイコンの親.</summary>
	[SerializeField]
	private Transform capIconsRoot;

	/// <summary>プレイヤー用アイコン.</summary>
	[SerializeField]
	private UISprite playerIcon;

	/// <summary>キャップアイコンのリスト. 内側から順に格納されている。</summary>
	private List<RaceCapIcon> capIcons = new List<RaceCapIcon>();

	/// <summary>キャップアイコンの配置位置.</summary>
	private List<Vector3> capIconPlacementPosition = new List<Vector3>();

	/// <summary>通常用順位移動制御.</summary>
	private MoveControllerStandard moveControllerStandard = new MoveControllerStandard(CapIconSwitchTime);

	/// <summary>セリア用順位移動制御.</summary>
	private MoveControllerSeriai moveControllerSeriai = new MoveControllerSeriai(CapIconSwitchTimeSeriai);

	/// <summary>
	/// キャップアイコン１つ１つのスプライト名.
	/// </summary>
	private readonly Dictionary<int, string[]> CapSpriteNameTable = new Dictionary<int, string[]>{
		{ 12, new[] {
				"White1",
				"Black2",
				"Red3",
				"Blue4",
				"Yellow5",
				"Yellow6",
				"Green7",
				"Green8",
				"Orange9",
				"Orange10",
				"Pink11",
				"Pink12"}
		}};

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="i_capCount">表示する馬の数（キャップアイコンを表示する数）.</param>
	/// <param name="i_isInverse">反転するか.</param>
	public void Initialize(int i_capCount, bool i_isInverse)
	{
		// Every icon is cloned from this one prefab.
		Object prefab = Resources.Load("prefabs/race/raceSceneObjects/CapIcon");

		// List order is horse index order: icon i belongs to horse i. MoveRanking, AssociatePlayer
		// and ControllAbilityEffects all index the list this way.
		this.capIcons = new List<RaceCapIcon>();
		for (int i = 0; i < i_capCount; i++)
		{
			GameObject capIcon = Instantiate(prefab) as GameObject;
			// Names are numbered from 1, so the first icon is Cap_1.
			capIcon.name = string.Format("Cap_{0}", i + 1);
			capIcon.transform.SetParentNormalize(this.capIconsRoot);
			// Removing each clone's own UIPanel leaves the icons to a panel higher in the
			// hierarchy.
			Destroy(capIcon.GetComponent<UIPanel>());
			this.capIcons.Add(capIcon.GetComponent<RaceCapIcon>());
		}

		var capIconTransforms = this.capIcons.Select(x => x.transform).ToList();

		// Only a count of 12 has a name table; any other count makes this lookup throw
		// KeyNotFoundException.
		string[] capSpriteNames = this.CapSpriteNameTable[i_capCount];
		this.capIcons.Select((x, index) => new { Icon = x, SpriteName = capSpriteNames[index] })
			.ToList()
			.ForEach(x => x.Icon.Apply(x.SpriteName));

		// The aligner receives the icons in reverse order, but the slot positions below are read
		// back in the original order, so slot i is wherever the aligner placed icon i.
		var capIconGameObjects = capIconTransforms.Select(x => x.gameObject).Reverse().ToList();
		this.GetComponent<ObjectAligner>().Apply(capIconGameObjects, ObjectAligner.Align.Center, CapIconAlignMargin);
		// Positions are read before any flip; MoveRanking sends the icon of the horse at race
		// position i to slot i.
		this.capIconPlacementPosition = capIconTransforms.Select(x => x.localPosition).ToList();

		if (i_isInverse == true)
		{
			this.capIconsRoot.FlipX();
			capIconTransforms.ForEach(x => x.FlipX());
		}
	}

	/// <summary>
	/// プレイヤー用アイコンを表示する.
	/// </summary>
	/// <param name="i_index">順位.</param>
	public void AssociatePlayer(int i_index)
	{
		// A negative index, an index at or beyond the icon count, or a call before Initialize
		// hides the player marker.
		if (i_index < 0 || i_index >= this.capIcons.Count || this.capIcons.Count <= 0)
		{
			// 有効なインデックスでない -> プレイヤー用アイコンを非表示
			this.playerIcon.gameObject.SetActive(false);
			return;
		}

		// Parenting the marker to the player's icon makes it follow that icon as MoveRanking
		// slides it, offset by 24 units on y in the icon's local space.
		this.playerIcon.transform.SetParent(this.capIcons[i_index].transform);
		this.playerIcon.transform.localPosition = PlayerIconPosition;
	}

	/// <summary>
	/// 進捗を更新する.
	/// </summary>
	/// <param name="i_rankingData">順位のデータ.</param>
	/// <param name="i_isAbilityInvocations">能力発動中かどうかのデータ.</param>
	/// <param name="i_seriaiData">セリアかどうかのデータ.</param>
	public void UpdateProgress(int[] i_rankingData, bool[] i_isAbilityInvocations, bool[] i_seriaiData)
	{
		// Positions are moved first, then ability effects are toggled; the two steps read separate
		// arrays.
		MoveRanking(i_rankingData, i_seriaiData);
		ControllAbilityEffects(i_isAbilityInvocations);
	}

	/// <summary>
	/// 順位を移動する.
	/// </summary>
	/// <param name="i_rankingData">順位のデータ.</param>
	/// <param name="i_seriaiData">セリアかどうかのデータ.</param>
	private void MoveRanking(int[] i_rankingData, bool[] i_seriaiData)
	{
		// Loop index i is the race position and the slot number; entries beyond the icon count are
		// ignored.
		for (int i = 0; i < i_rankingData.Length; ++i)
		{
			if (i >= this.capIcons.Count)
			{
				break;
			}

			// The entry at position i is a horse index that picks the icon; it must lie in 0 to
			// Count-1, and i_seriaiData must be at least as long as the loop runs.
			int rank = i_rankingData[i];

			Transform moveTarget = this.capIcons[rank].transform;

			bool moveResult = false;

			// セリアの演出番手
			if (!i_seriaiData[i])
			{
				// 今の移動を破棄
				this.moveControllerStandard.Remove(moveTarget);

				// Because the old move was just removed, Add always succeeds here; on every frame
				// it starts a fresh move from the icon's current position with zero elapsed time.
				moveResult = this.moveControllerStandard.Add(moveTarget, this.capIconPlacementPosition[i]);
			}
			else
			{
				// There is no Remove before this Add, so an icon already in a close-contest move
				// is refused and keeps its current move. An icon whose slot is already the target
				// of another move is also refused.
				moveResult = this.moveControllerSeriai.Add(moveTarget, this.capIconPlacementPosition[i]);
			}

			// 移動するなら表示優先度を変更
			if (moveResult)
			{
				// A successful Add sets the priority from the position: position 0 gets 50 and
				// position 3 gets 47, so icons nearer the front get larger values.
				this.capIcons[rank].Priority = RankingIconBasePriority - i;
			}
		}

		// Both controllers step once per call, after all moves for this frame have been queued.
		this.moveControllerStandard.Update();
		this.moveControllerSeriai.Update();
	}

	/// <summary>
	/// 能力発動エフェクトの制御を行う.
	/// </summary>
	/// <param name="i_isAbilityInvocations">能力発動中かどうかのデータ.</param>
	private void ControllAbilityEffects(bool[] i_isAbilityInvocations)
	{
		// Index i here is the horse index, matching capIcons order, not the race position.
		for (int i = 0; i < i_isAbilityInvocations.Length; ++i)
		{
			if (i >= this.capIcons.Count)
			{
				break;
			}

			if (i_isAbilityInvocations[i] == true)
			{
				PlayAbilityEffect(i);
			}
			else
			{
				StopAbilityEffect(i);
			}
		}
	}

	/// <summary>
	/// エフェクトを再生する.
	/// </summary>
	/// <param name="i_index">場所.</param>
	private void PlayAbilityEffect(int i_index)
	{
		if (i_index < 0 || i_index >= this.capIcons.Count)
		{
			return;
		}

		RaceCapIcon targetRaceCapIcon = this.capIcons[i_index];

		// Starting only when the effect is not already playing keeps the per-frame call from
		// restarting it every frame.
		if (targetRaceCapIcon.IsPlayingAbilityEffect == true)
		{
			// 再生中 -> もう一度再生しない
			return;
		}

		targetRaceCapIcon.AbilityEffectStart();
	}

	/// <summary>
	/// エフェクトを停止する.
	/// </summary>
	/// <param name="i_index">場所.</param>
	private void StopAbilityEffect(int i_index)
	{
		if (i_index < 0 || i_index >= this.capIcons.Count)
		{
			return;
		}

		RaceCapIcon targetRaceCapIcon = this.capIcons[i_index];

		// Stopping only a playing effect keeps the per-frame call from stopping it again every
		// frame.
		if (targetRaceCapIcon.IsPlayingAbilityEffect == false)
		{
			// 停止中 -> 停止しない
			return;
		}

		targetRaceCapIcon.AbilityEffectStop();
	}

	/// <summary>
	/// 通常用の順位移動制御.
	/// </summary>
	public class MoveControllerStandard
	{
		/// <summary>アイコン移動時間.</summary>
		protected float moveTime = 0.0f;

		/// <summary>移動させる個数分の情報.</summary>
		protected List<MoveComponent> moveComponents = new List<MoveComponent>();

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="i_moveTIme">アイコン移動時間.</param>
		public MoveControllerStandard(float i_moveTIme)
		{
			// This time is given to every MoveComponent the controller creates.
			this.moveTime = i_moveTIme;
		}

		/// <summary>
		/// 移動させる Transform を追加する.
		/// </summary>
		/// <returns>成功 -> true / 失敗 -> false.</returns>
		/// <param name="i_moveTarget">移動させるTransform.</param>
		/// <param name="i_endPosition">移動先の位置.</param>
		public virtual bool Add(Transform i_moveTarget, Vector3 i_endPosition)
		{
			// Each Transform can have only one move; a second Add for the same target is refused
			// and returns false.
			if (FindMoveComponent(i_moveTarget) != null)
			{
				return false;
			}

			this.moveComponents.Add(new MoveComponent(i_moveTarget, i_endPosition, this.moveTime));
			return true;
		}

		/// <summary>
		/// 移動させる Transform を外す.
		/// </summary>
		/// <param name="i_moveTarget">移動させる Transform.</param>
		public virtual void Remove(Transform i_moveTarget)
		{
			MoveComponent findMovingTarget = FindMoveComponent(i_moveTarget);

			if (findMovingTarget == null)
			{
				return;
			}

			this.moveComponents.Remove(findMovingTarget);
		}

		/// <summary>
		/// 更新.
		/// </summary>
		public void Update()
		{
			// Walking backward lets finished moves be removed inside the loop without skipping the
			// next entry.
			for(int i = this.moveComponents.Count - 1; i >= 0;i--)
			{
				MoveComponent moveComponent = this.moveComponents[i];
				moveComponent.Move();

				if (moveComponent.IsMoveFinished)
				{
					// In the close-contest subclass, Remove drops only finished moves, which this
					// one is.
					Remove(moveComponent.Target);
				}
			}
		}

		/// <summary>
		/// 指定したTransformの MoveComponent を探す.
		/// </summary>
		/// <returns>MoveComponent.</returns>
		/// <param name="i_moveTarget">移動させるTransform.</param>
		protected MoveComponent FindMoveComponent(Transform i_moveTarget)
		{
			// Matches by Transform reference and returns null when nothing matches.
			return this.moveComponents.Find(x => x.Target == i_moveTarget);
		}
	}

	/// <summary>
	/// 競りあい用の順位の移動制御.
	/// </summary>
	public class MoveControllerSeriai : MoveControllerStandard
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="i_moveTime">移動時間.</param>
		public MoveControllerSeriai(float i_moveTime) : base(i_moveTime)
		{
		}

		/// <summary>
		/// 移動させる Transform を追加する.
		/// </summary>
		/// <returns>成功 -> true / 失敗 -> false.</returns>
		/// <param name="i_moveTarget">移動させるTransform.</param>
		/// <param name="i_endPosition">移動先の位置.</param>
		public override bool Add(Transform i_moveTarget, Vector3 i_endPosition)
		{
			if (FindMoveComponent(i_moveTarget) != null)
			{
				return false;
			}

			// 座標が近すぎる -> 追加しない
			if (this.moveComponents.Find(x => (x.EndPosition - i_endPosition).magnitude <= 0.01f) != null)
			{
				return false;
			}

			this.moveComponents.Add(new MoveComponent(i_moveTarget, i_endPosition, this.moveTime));
			return true;
		}

		/// <summary>
		/// 移動させる Transform を外す.
		/// </summary>
		/// <param name="i_moveTarget">移動させる Transform.</param>
		public override void Remove(Transform i_moveTarget)
		{
			MoveComponent findMovingTarget = FindMoveComponent(i_moveTarget);

			if (findMovingTarget == null)
			{
				return;
			}

			// An unfinished move is kept, so a close-contest move always runs until Move reports
			// it finished.
			if (findMovingTarget.IsMoveFinished == false)
			{
				return;
			}

			this.moveComponents.Remove(findMovingTarget);
		}
	}

	/// <summary>
	/// 移動媒体.
	/// </summary>
	public class MoveComponent
	{
		/// <summary>移動距離.</summary>
		private float moveMagnitude = 0.0f;

		/// <summary>移動対象.</summary>
		private Transform moveTarget = null;

		/// <summary>移動時間.</summary>
		protected float moveTime = 0;

		/// <summary>移動時の演出中断する下限値.</summary>
		private float MagnitudeThreshold = 0.1f;

		/// <summary>開始位置.</summary>
		protected Vector3 startPosition = Vector3.zero;

		/// <summary>終了位置.</summary>
		protected Vector3 endPosition = Vector3.zero;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="i_moveTarget">移動対象.</param>
		/// <param name="i_endPosition">終了位置.</param>
		/// <param name="i_moveTime">移動時間.</param>
		public MoveComponent(Transform i_moveTarget, Vector3 i_endPosition, float i_moveTime)
		{
			this.moveTarget = i_moveTarget;
			this.startPosition = i_moveTarget.localPosition;
			this.endPosition = i_endPosition;
			this.moveTime = i_moveTime;
			// The distance is fixed at creation, from the target's position at that moment.
			this.moveMagnitude = CalcurateMagnitude(this.startPosition, this.endPosition);
		}

		/// <summary>
		/// 移動対象.
		/// </summary>
		public Transform Target
		{
			get
			{
				return this.moveTarget;
			}
		}

		/// <summary>
		/// 終了位置.
		/// </summary>
		public Vector3 EndPosition
		{
			get
			{
				return this.endPosition;
			}
		}

		/// <summary>
		/// 移動が完了したかのフラグ.
		/// </summary>
		public bool IsMoveFinished { get; private set; }

		/// <summary>
		/// 移動経過時間.
		/// </summary>
		public float ElapsedTime { get; private set; }

		/// <summary>
		/// 2点間のベクトル距離を求める.
		/// </summary>
		/// <returns>求めた距離.</returns>
		/// <param name="i_vector1">終点.</param>
		/// <param name="i_vector2">始点.</param>
		private float CalcurateMagnitude(Vector3 i_vector1, Vector3 i_vector2)
		{
			return (i_vector1 - i_vector2).magnitude;
		}

		/// <summary>
		/// 移動させる.
		/// </summary>
		public void Move()
		{
			// A zero-length move is marked finished at once without touching the Transform.
			if (this.moveMagnitude <= 0)
			{
				// 距離が無いので移動済みにする
				IsMoveFinished = true;
				return;
			}

			Vector3 currentPosition = Vector3.zero;

			// 移動経過時間加算
			this.ElapsedTime += Time.deltaTime;

			// 経過時間を割合化
			float currentValue = this.ElapsedTime / this.moveTime;
			// currentValue is elapsed time over moveTime; with moveTime 0.4 and 0.1 s elapsed it
			// is 0.25. Each axis goes through QuadraticBezier with start, end, end and that ratio.
			currentPosition.x = UtilityMathFunction.QuadraticBezier(this.startPosition.x, this.endPosition.x, this.endPosition.x, currentValue);
			currentPosition.y = UtilityMathFunction.QuadraticBezier(this.startPosition.y, this.endPosition.y, this.endPosition.y, currentValue);
			currentPosition.z = UtilityMathFunction.QuadraticBezier(this.startPosition.z, this.endPosition.z, this.endPosition.z, currentValue);
			this.moveTarget.localPosition = currentPosition;

			// The move is finished once elapsed time reaches moveTime; the end position is then
			// set exactly so the icon lands on its slot.
			this.IsMoveFinished = Mathf.Clamp01(currentValue) >= 1.0f;

			if (IsMoveFinished)
			{
				// 位置を補正
				this.moveTarget.localPosition = this.endPosition;
			}
		}
	}
}
