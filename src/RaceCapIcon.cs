/*
 * Shows a rider's cap icon with an ability overlay. Awake gives the overlay a looping alpha fade
 * and hides it. Apply sets both sprites from one name fragment and remembers the main sprite's
 * name. AbilityEffectStart shows the overlay over a plain cap, and AbilityEffectStop hides it and
 * puts the remembered sprite back, so Apply must run before the effect is stopped.
 */
using UnityEngine;

/// <summary>
/// 帽子アイコン
/// </summary>
public class RaceCapIcon: MonoBehaviour
{
	/// <summary>
	/// アビリティエフェクトのトゥイーン時間
	/// </summary>
	private const float AbilityEffectTweenDuration = 0.8f;

	/// <summary>
	/// 騎乗者の帽子アイコン
	/// </summary>
	[SerializeField]
	private UISprite main;

	/// <summary>
	/// アビリティ発動時の帽子アイコン
	/// </summary>
	[SerializeField]
	private UISprite ability;

	/// <summary>
	/// 差し替え前の画像名をとっておく
	/// </summary>
	private string mainSpriteNameCache = string.Empty;

	/// <summary>
	/// アビリティエフェクトが再生中かどうか
	/// </summary>
	public bool IsPlayingAbilityEffect
	{
		get
		{
			// The playing state is the overlay's activeSelf, so it ignores whether a parent is
			// active.
			return this.ability.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// プライオリティを設定する
	/// </summary>
	public int Priority
	{
		set
		{
			// Both sprites get the same depth value.
			this.ability.depth = this.main.depth = value;
		}
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	private void Awake()
	{
		this.SetupAbilityEffectTweener(this.ability);
		this.ability.gameObject.SetActive(false);
	}

	/// <summary>
	/// テクスチャを貼る
	/// </summary>
	/// <param name="i_spriteNameFragment"></param>
	public void Apply(string i_spriteNameFragment)
	{
		UtilityNGUI.ApplySprite(this.main, string.Format("RaceHelmet{0}", i_spriteNameFragment), true);
		UtilityNGUI.ApplySprite(this.ability, string.Format("AbilityHelmet{0}", i_spriteNameFragment), true);

		// Cached after ApplySprite, so AbilityEffectStop restores exactly the name that was
		// applied.
		mainSpriteNameCache = main.spriteName;
	}

	/// <summary>
	/// アビリティエフェクトを再生する
	/// </summary>
	public void AbilityEffectStart()
	{
		this.ability.gameObject.SetActive(true);
		UtilityNGUI.ApplySprite(this.main, "RaceHelmetPlane", true);
	}

	/// <summary>
	/// アビリティエフェクトを止める
	/// </summary>
	public void AbilityEffectStop()
	{
		this.ability.gameObject.SetActive(false);
		UtilityNGUI.ApplySprite(this.main, mainSpriteNameCache, true);
	}

	/// <summary>
	/// アビリティ用のトゥイーナーを設定する
	/// </summary>
	private void SetupAbilityEffectTweener(UISprite i_target)
	{
		TweenAlpha tweenAlpha = i_target.GetComponent<TweenAlpha>();
		if (tweenAlpha == null) tweenAlpha = i_target.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.method = UITweener.Method.Linear;
		// PingPong fades alpha from 0 to 1 and back, linearly, each leg taking 0.8 s with no
		// delay.
		tweenAlpha.style = UITweener.Style.PingPong;
		tweenAlpha.delay = 0.0f;
		tweenAlpha.duration = AbilityEffectTweenDuration;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;
	}
}
