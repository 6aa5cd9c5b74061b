using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 展開UI
/// </summary>
public class UIRacePace : MonoBehaviour
{
	/// <summary>
	/// 展開IDと展開画像名のテーブル
	/// </summary>
	private readonly Dictionary<int, string> PaceSpriteNameTable = new Dictionary<int, string>() { { 0, "img_high_pace" }, { 1, "img_little_hith_pace" }, { 2, "img_middle_pace" }, { 3, "img_little_slow_pace" }, { 4, "img_slow_pace" } };

	/// <summary>
	/// 個性的な展開演出を表示できるオンラインレースタイプのリスト
	/// </summary>
	private readonly List<int> EnableOnlineRaceTypes = new List<int>() { 0, 1, 2, 3, 6, 9, 10 };

	/// <summary>
	/// 展開UIのスプライト
	/// </summary>
	[SerializeField]
	private UISprite paceSprite = null;

	/// <summary>
	/// 展開を表示中か
	/// </summary>
	public bool IsShowing { get; private set; }

	/// <summary>
	/// 展開をした演出が表示できるかどうか
	/// </summary>
	public bool CanShow { get { return raceType == 1 && this.EnableOnlineRaceTypes.Contains(onlineRaceType) && !IsShowing; } }

	/// <summary>
	/// レース種類
	/// </summary>
	private int raceType = 1;

	/// <summary>
	/// オンラインレースタイプ
	/// </summary>
	private int onlineRaceType;

	/// <summary>
	/// レースの距離
	/// </summary>
	private float raceDistance;

	/// <summary>
	/// 表示アニメーションのアルファ変更速度
	/// </summary>
	private const float AlphaSpeed = 1.5f;

	/// <summary>
	/// 初期化する
	/// </summary>
	private void Awake()
	{
		// The sprite stays hidden until Show runs.
		this.paceSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	/// <param name="i_raceType">レース種類</param>
	/// <param name="i_onlineRaceType">オンラインレースタイプ</param>
	/// <param name="i_raceDistance">レース距離</param>
	public void Initialize(int i_raceType, int i_onlineRaceType, float i_raceDistance)
	{
		this.raceType = i_raceType;
		this.onlineRaceType = i_onlineRaceType;
		this.raceDistance = i_raceDistance;
		this.paceSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// 展開の開始条件を満たしているか監視する
	/// </summary>
	/// <param name="i_currentDistance">対象者の現在位置</param>
	/// <param name="i_callback">開始条件を満たしていればコールバック</param>
	public void ObserveShowStartCondition(float i_currentDistance, Action i_callback)
	{
		// Only race type 1 with an online type from the list is shown, and only while nothing is
		// showing yet.
		if (!this.CanShow)
		{
			return;
		}

		bool isSatisfy = false;
		// Example: for a 1600 m race the pace shows at 800 m; for a race of 1800 m or more it
		// always shows at 1000 m.
		if(this.raceDistance >= 1800)
		{
			// 1800m以上なら1000m地点まで到達していれば開始
			isSatisfy = i_currentDistance >= 1000;
		}
		else
		{
			// 1800m未満なら半分まで到達していれば開始
			isSatisfy = i_currentDistance >= this.raceDistance / 2;
		}

		if (isSatisfy && i_callback != null)
		{
			i_callback();
		}
	}

	/// <summary>
	/// 指定した展開を演出する
	/// </summary>
	/// <param name="i_paceId">展開の種類ID</param>
	public void Show(int i_paceId)
	{
		if (!this.CanShow)
		{
			return;
		}

		// Show can be reached from both the commentary event and the distance check; IsShowing,
		// set inside the coroutine, is what stops it from starting again.
		StartCoroutine(ShowProcess(i_paceId));
	}

	/// <summary>
	/// 表示を行う
	/// </summary>
	/// <param name="i_paceId">展開の種類ID</param>
	private IEnumerator ShowProcess(int i_paceId)
	{
		string spriteName = string.Empty;
		// A pace ID outside 0 to 4 shows nothing, and IsShowing stays false.
		if (!this.PaceSpriteNameTable.TryGetValue(i_paceId, out spriteName))
		{
			// 展開がなければここまで
			yield break;
		}

		this.paceSprite.gameObject.SetActive(true);
		UtilityNGUI.ApplySprite(this.paceSprite, spriteName, true);

		BezierTransformer transformer = this.paceSprite.GetComponent<BezierTransformer>();

		// モーション開始
		transformer.StartTransform((Action)null);
		// IsShowing is never set back to false, so the pace is shown at most once for this
		// component.
		this.IsShowing = true;

		while (!transformer.IsTransformFinished())
		{
			// At 1.5 times the Bezier period, the alpha reaches 1 when the period is about 0.67.
			this.paceSprite.alpha = Mathf.Clamp01(transformer.Period * AlphaSpeed);
			yield return null;
		}
	}
}
