using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// UI：馬の状態.
/// </summary>
public class UIPhysicalState : MonoBehaviour
{
	/// <summary>画像フェードエフェクト.</summary>
	[SerializeField]
	private ImageFadeEffect stateImage;

	/// <summary>表示時に使用するフェード用マスクテクスチャ.</summary>
	[SerializeField]
	private Texture showFadeMaskTexture;

	/// <summary>非表示時に使用するフェード用マスクテクスチャ.</summary>
	[SerializeField]
	private Texture hideFadeMaskTexture;

	/// <summary>現在表示している状態の種類.</summary>
	private Type currentStateType = Type.Invalid;

	/// <summary>非表示時のフェード速度.</summary>
	private float HideFadeSpeed = 4f;

	/// <summary>表示時のフェード速度.</summary>
	private float ShowFadeSpeed = 2f;

	/// <summary>状態と馬テクスチャの組み合わせ.</summary>
	[SerializeField]
	private List<StateTexture> stateTextures = new List<StateTexture>();

	/// <summary>状態と状態判定処理の組み合わせ.</summary>
	private Dictionary<Type, System.Func<RaceHorse, bool>> conditions = new Dictionary<Type, System.Func<RaceHorse, bool>>();
	
	/// <summary>
	/// 状態の種類。
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// なし。
		/// </summary>
		Invalid = 0,

		/// <summary>
		/// スタミナなし。
		/// </summary>
		StaminaEmpty,

		/// <summary>
		/// 精神力なし。
		/// </summary>
		SpiritEmpty,

		/// <summary>
		/// SS後半緊迫の競り合い
		/// </summary>
		SuperSpurtMaxCompete,

		/// <summary>
		/// SS緊迫の競り合い
		/// </summary>
		SuperSpurtCompete,

		/// <summary>
		/// 緊迫の競り合い
		/// </summary>
		Compete,

		/// <summary>
		/// SS後半
		/// </summary>
		SuperSpurtMax,

		/// <summary>
		/// SS
		/// </summary>
		SuperSpurt,

		/// <summary>
		/// 追い込み
		/// </summary>
		Spurt
	}

	/// <summary>
	/// 状態を適用中か。
	/// </summary>
	public bool IsApplying { get; private set; }

	/// <summary>
	/// 初期化。
	/// </summary>
	private void Awake()
	{
		// The state image starts fully hidden, so the first fade-out ends at once.
		this.stateImage.Range = 0f;
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	public void Initialize()
	{
		// The table is cleared first, so calling Initialize again does not trip the duplicate-key
		// warning.
		this.conditions.Clear();

		// Find returns the first match in dictionary enumeration order, so the order of adding
		// works as a priority list: goal first, then stamina, spirit and then the spurt states.
		// The compete conditions are never added, so those states are never chosen.
		AddCondition(Type.Invalid, ConditionGoal);
		AddCondition(Type.StaminaEmpty, ConditionStaminaEmpty);
		AddCondition(Type.SpiritEmpty, ConditionSpiritEmpty);
		AddCondition(Type.SuperSpurtMax, ConditionSuperSpurtMax);
		AddCondition(Type.SuperSpurt, ConditionSuperSpurt);
		AddCondition(Type.Spurt, ConditionSpurt);
	}

	/// <summary>
	/// 状態を更新する。
	/// </summary>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	public void UpdateState(RaceHorse i_targetHorse)
	{
		if (i_targetHorse == null)
		{
			return;
		}

		bool isMatch = false;
		KeyValuePair<Type, System.Func<RaceHorse, bool>> matchCondition =
			this.conditions.ToList().Find(x => x.Value(i_targetHorse));
		// A match is detected by comparing against the default pair, which has a null function; no
		// match means the Invalid state is applied.
		isMatch = !matchCondition.Equals(default(KeyValuePair<Type, System.Func<RaceHorse, bool>>));
		ApplyState(!isMatch ? Type.Invalid : matchCondition.Key);
	}

	/// <summary>
	/// 状態判定を追加する。
	/// </summary>
	/// <param name="i_type">状態。</param>
	/// <param name="i_conditionMethod">状態判定条件判定メソッド。</param>
	private void AddCondition(Type i_type, System.Func<RaceHorse, bool> i_conditionMethod)
	{
		if (i_conditionMethod == null)
		{
			Debug.LogWarning("UIPhysicalState AddCondition : not added new state. i_conditionMethod is null.");
			return;
		}

		if (this.conditions.ContainsKey(i_type))
		{
			Debug.LogWarningFormat("UIPhysicalState AddCondition : not added new state. conditions ContainsKey.({0})", i_type);
			return;
		}

		this.conditions.Add(i_type, i_conditionMethod);
	}

	/// <summary>
	/// 状態を適用する。
	/// </summary>
	/// <param name="i_type">状態の種類。</param>
	private void ApplyState(Type i_type)
	{
		// While a fade is running, state changes are dropped instead of queued; the next
		// UpdateState call after the fade ends picks up the current state.
		if (IsApplying)
		{
			return;
		}

		StartCoroutine(ApplyStateProcess(i_type));
	}

	/// <summary>
	/// 状態を適用する処理。
	/// </summary>
	/// <returns>IEnumerator。</returns>
	/// <param name="i_type">状態の種類。</param>
	private System.Collections.IEnumerator ApplyStateProcess(Type i_type)
	{
		// Reapplying the state that is already showing does nothing, which stops it fading out and
		// back in every frame.
		if (this.currentStateType == i_type ||
			IsApplying)
		{
			yield break;
		}

		IsApplying = true;
		// The state is recorded before the fade, so an Invalid state, or one with no texture,
		// still counts as applied, and the same state does not try again.
		this.currentStateType = i_type;

		// マスクテクスチャ変更
		this.stateImage.UpdateMaskTexture(this.hideFadeMaskTexture);

		// テクスチャ消去
		while (this.stateImage.Range >= 0f)
		{
			// At 4 per second, the range goes from 1 to below 0 in about 0.25 s. The loop runs
			// until the range is below 0, not just equal to 0.
			this.stateImage.Range -= Time.deltaTime * this.HideFadeSpeed;
			yield return null;
		}

		// なしだったら終了
		if (this.currentStateType == Type.Invalid)
		{
			IsApplying = false;
			yield break;
		}

		// マスクテクスチャ変更
		this.stateImage.UpdateMaskTexture(this.showFadeMaskTexture);

		// リストからテクスチャ取得
		StateTexture stateTexture = this.stateTextures.Find(x => x.Type == i_type);

		// リストに存在しないなら終了
		if (stateTexture == null)
		{
			// With no texture set up for the state, the image is left hidden.
			IsApplying = false;
			yield break;
		}

		// テクスチャ変更
		this.stateImage.UpdateMainTexture(stateTexture.Texture, true);

		// テクスチャ表示
		while (this.stateImage.Range <= 1f)
		{
			// At 2 per second, the fade-in takes about 0.5 s and ends with the range slightly
			// above 1.
			this.stateImage.Range += Time.deltaTime * this.ShowFadeSpeed;
			yield return null;
		}

		// デバッグ文
		Debug.Log("Physical State Change Complete:" + currentStateType);

		IsApplying = false;
	}

	/// <summary>
	/// ゴールしているか。
	/// </summary>
	/// <returns>trueならゴールしている。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionGoal(RaceHorse i_targetHorse)
	{
		return i_targetHorse.isGoal();
	}

	/// <summary>
	/// スタミナが空になっているか。
	/// </summary>
	/// <returns>trueならスタミナが空。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionStaminaEmpty(RaceHorse i_targetHorse)
	{
		return i_targetHorse.isStaminaEmpty;
	}

	/// <summary>
	/// 闘争心が空になっているか。
	/// </summary>
	/// <returns>trueなら闘争心が空。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSpiritEmpty(RaceHorse i_targetHorse)
	{
		// The spirit condition is true when the horse has no competition spirit left.
		return !i_targetHorse.hasCompetitionSpirit;
	}

	/// <summary>
	/// SS後半でありかつ競り合い中か。
	/// </summary>
	/// <returns>trueならSS後半競り合い中。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSuperSpurtMaxAndCompete(RaceHorse i_targetHorse)
	{
		return ConditionSuperSpurtMax(i_targetHorse) && i_targetHorse.isCompetitionUI;
	}

	/// <summary>
	/// SS範囲でありかつ競り合い中か。
	/// </summary>
	/// <returns>trueならSS競り合い中。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSuperSpurtAndCompete(RaceHorse i_targetHorse)
	{
		return ConditionSuperSpurt(i_targetHorse) && i_targetHorse.isCompetitionUI;
	}

	/// <summary>
	/// 競り合い中か。
	/// </summary>
	/// <returns>trueなら競り合い中。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionCompete(RaceHorse i_targetHorse)
	{
		return i_targetHorse.isCompetitionUI;
	}

	/// <summary>
	/// SS後半範囲か。
	/// </summary>
	/// <returns>trueならSS後半。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSuperSpurtMax(RaceHorse i_targetHorse)
	{
		// Every super spurt state also needs the horse to be spurting, so SuperSpurtMax and
		// SuperSpurt are only reachable while isSpurting is true.
		return ConditionSpurt(i_targetHorse) && i_targetHorse.isSuperSpurtMaxRange;
	}

	/// <summary>
	/// SS範囲か。
	/// </summary>
	/// <returns>trueならSS。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSuperSpurt(RaceHorse i_targetHorse)
	{
		return ConditionSpurt(i_targetHorse) && i_targetHorse.isSuperSpurtRange;
	}

	/// <summary>
	/// 追い込み中か。
	/// </summary>
	/// <returns>trueなら追い込み中。</returns>
	/// <param name="i_targetHorse">対象のレース馬。</param>
	private bool ConditionSpurt(RaceHorse i_targetHorse)
	{
		return i_targetHorse.isSpurting;
	}

	/// <summary>
	/// 状態に関連する馬テクスチャ。
	/// </summary>
	[System.Serializable]
	public class StateTexture
	{
		/// <summary>
		/// 状態の種類。
		/// </summary>
		[SerializeField]
		private Type type = Type.Invalid;

		/// <summary>
		/// テクスチャ。
		/// </summary>
		[SerializeField]
		private Texture texture = null;

		public Type Type
		{
			get
			{
				return this.type;
			}
		}

		public Texture Texture
		{
			get
			{
				return this.texture;
			}
		}
	}
}
