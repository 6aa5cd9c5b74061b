/*
 * Shows a horse's breed effects as effect icons, skill icons, generation element sprites, inbreed
 * effect icons and a blood amount bar, and opens a description when an effect icon is held. Data
 * arrives either as a BreedEffectData or as JSON that ConvertJsonToBreedEffectData turns into one,
 * and Apply fills each list of UI slots in order, hiding surplus slots. A StateMachine, advanced
 * in LateUpdate, moves from Idle to a short hold interval, then to showing the description, then
 * to hiding it and back to Idle. Two static fields are shared by every instance so that, when
 * DescriptionOnlyPresence is on, one descriptor at a time can hold the open description.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ブリードエフェクトアイコン群の可視化
/// </summary>
public class BreedEffectVisualizer : MonoBehaviour
{
	private const float TIME_DESCRIPTION_SHOW = 0.2f;
	private const float TIME_DESCRIPTION_HIDE = 0.1f;
	/// <summary>
	/// The badBreedFlag value that IsBadBreed treats as a bad breed; any other value, including the
	/// default 0, is not.
	/// </summary>
	private const int BAD_BREED_COMMENT_FLAG = 2;

	// エフェクトアイコンSpriteのリスト
	[SerializeField]
	private List<UISprite> iconSpriteList = new List<UISprite>();
	// スキルアイコンのリスト
	[SerializeField]
	private List<HorseSkillIcon> skillIconList = new List<HorseSkillIcon>();
	// 世代エレメントSpriteのリスト
	[SerializeField]
	private List<UISprite> generationElementSpriteList = new List<UISprite>();
	// 近交効果アイコンのリスト
	[SerializeField]
	private List<HorseSkillIcon> inbreedEffectIconList = new List<HorseSkillIcon>();
	[SerializeField]
	private UISprite totalBloodAmountBarSprite;

	/// <summary>
	/// Overlay whose X scale is shrunk by ApplyBloodAmountSprite so that the bar shows in
	/// proportion to totalBloodAmount.
	/// </summary>
	[SerializeField]
	private UISprite totalBloodAmountBarLessSprite;
	// 説明表示クラス
	[SerializeField]
	private BreedEffectDescriptor descriptor;

	/// <summary>
	/// Local Y given to the descriptor when this visualizer sits below the top quarter of the
	/// viewport, which places the description above the icons.
	/// </summary>
	[SerializeField]
	private float descriptorPositionYOnTop;

	/// <summary>
	/// Local Y given to the descriptor when this visualizer sits in the top quarter of the viewport
	/// (viewport y of 0.75 or more).
	/// </summary>
	[SerializeField]
	private float descriptorPositionYOnBottom;

	// ブリードエフェクトの情報
	private BreedEffectData breedData = null;

	/// <summary>
	/// When true, the first instance to show a description stores its descriptor in
	/// onlyPresenceDescription, and the other instances skip showing until that description is
	/// hidden.
	/// </summary>
	private static bool descriptionOnlyPresenceFlag = false;

	/// <summary>
	/// Descriptor object of the instance that currently holds the shared description; hiding clears
	/// it.
	/// </summary>
	private static GameObject onlyPresenceDescription = null;

	private StateMachine stateMachine = new StateMachine();

	private TimeKeeper timeKeeper;

	private bool hideBehaviourHitAwayFlag = false;

	// ブリードエフェクトの情報
	public BreedEffectData BreedData
	{
		get { return this.breedData; }
	}

	public static bool
	DescriptionOnlyPresence
	{
		get { return descriptionOnlyPresenceFlag; }
		set
		{
			descriptionOnlyPresenceFlag = value;
			// The holder is cleared on every change, so a holder left over from before the switch
			// cannot block other instances.
			onlyPresenceDescription = null;
		}
	}

	/// <summary>
	/// When true, an open description is hidden as soon as the touch lands on a collider that is
	/// none of the effect icons.
	/// </summary>
	public bool
	HideBehaviourHitAway
	{
		set { this.hideBehaviourHitAwayFlag = value; }
	}

	private void Awake()
	{
		// The TimeKeeper is added in Awake so that it exists before Start enters Idle and the
		// interval state starts measuring.
		this.timeKeeper = this.gameObject.AddComponent<TimeKeeper>();
	}

	private void Start()
	{
		this.ResetView();

		// 初期化
		this.stateMachine.SetState(this.State_Idle, true);
	}

	private void
	LateUpdate()
	{
		// The state handlers use the descriptor, so without one the state machine is not advanced
		// at all.
		if (this.descriptor == null)
		{
			return;
		}

		this.stateMachine.Execute();
	}

	/// <summary>
	/// various reset process
	/// </summary>
	public void
	Reset()
	{
		// An empty BreedEffectData stands in for the data, so BreedData stays non-null after a
		// reset.
		this.breedData = new BreedEffectData();
		this.ResetView();
	}
	
	/// <summary>
	/// reset view only
	/// </summary>
	public void
	ResetView()
	{
		this.ActivateSpriteList(this.iconSpriteList, false);
		this.skillIconList.ForEach(x => x.gameObject.SetActivateSafety(false));

		this.ActivateSpriteList(this.generationElementSpriteList, false);

		this.inbreedEffectIconList.ForEach(x => x.gameObject.SetActivateSafety(false));
		// Restores the overlay's X scale to 160; the next Apply recomputes it from the sprite's
		// pixel-perfect size.
		this.totalBloodAmountBarLessSprite.transform.SetScaleX(160);
	}

	/// <summary>
	/// ブリードエフェクトを適用
	/// </summary>
	/// <param name="breedEffectData">Breed effect data.</param>
	public void
	Apply(BreedEffectData breedEffectData)
	{
		this.breedData = breedEffectData;
		// Only the effect icons get colliders (true), because only they are hit-tested in
		// State_ShowDescription; generation elements get none.
		this.ApplySpriteList(this.breedData.iconIdList, this.iconSpriteList, "breed_effect_", true);
		this.ApplyHorseSkillIconList(this.breedData.skillList, this.skillIconList);
		this.ApplySpriteList(this.breedData.generationElementIdList, this.generationElementSpriteList, "generation_element_", false);
		this.ApplyHorseSkillIconList(this.breedData.inbreedEffectList, this.inbreedEffectIconList);
		this.ApplyBloodAmountSprite();
	}

	/// <summary>
	/// 血の量に応じたGREENゲージのスプライトを適用
	/// GREENゲージの幅が赤ゲージと同じにして、血液量の割合に応じて白背景で隠す、という方法をとっている
	/// </summary>
	private void
	ApplyBloodAmountSprite()
	{
		if (this.totalBloodAmountBarLessSprite == null)
		{
			return;
		}

		// 一度ピクセルパーフェクトにして、大きさを調整してから白背景のサイズを調整する
		this.totalBloodAmountBarLessSprite.MakePixelPerfect();

		// The pixel-perfect width is kept in proportion to the missing blood. Example: a width of
		// 200 and totalBloodAmount 30 give 200 × 0.70 = 140, so 30% of the bar shows through; 100
		// gives 0, and 0 leaves the full width.
		float scaleX = this.totalBloodAmountBarLessSprite.cachedTransform.localScale.x * ((100f - this.breedData.totalBloodAmount) * 0.01f);
		this.totalBloodAmountBarLessSprite.transform.SetScaleX(scaleX);
	}

	/// <summary>
	/// スプライトをセットする
	/// </summary>
	/// <param name="i_idList">I identifier list.</param>
	/// <param name="i_spriteList">I sprite list.</param>
	/// <param name="i_useCollider">If set to <c>true</c> i_use collider.</param>
	/// <remarks>スプライトリストの数の方が多い場合、余読分は非表示にする</remarks>
	private void
	ApplySpriteList(List<int> i_idList, List<UISprite> i_spriteList, string spriteNameBase, bool i_useCollider)
	{
		// On null or empty input the method returns before the hiding loop, so the sprites keep
		// whatever state they already had.
		if (i_idList == null 
			|| i_spriteList == null 
			|| i_spriteList.Count <= 0)
		{
			return;
		}
		
		int i;

		// i is declared outside the loop so the second loop starts at the first unused sprite.
		// Example: 3 ids and 5 sprites set sprites 0–2 and hide 3–4; 6 ids and 5 sprites drop the
		// sixth id.
		for (i = 0; i < i_idList.Count; i++)
		{
			// スプライトの数より大きかったら弾く
			if (i >= i_spriteList.Count)
			{
				break;
			}

			// The sprite name is the prefix plus the id, e.g. "breed_effect_" and 12 give
			// "breed_effect_12"; MakePixelPerfect then resizes the widget to that sprite.
			i_spriteList[i].spriteName = spriteNameBase + i_idList[i];
			i_spriteList[i].MakePixelPerfect();
			UtilityNGUI.ActivateWidgetObject(i_spriteList[i], true);
			
			// 説明表示クラスが指定されていたら、BoxCollider使おうぜ
			if (this.descriptor != null)
			{
				// A collider is added only when a descriptor exists, so that UICamera can hit the
				// icon for the description lookup.
				if (i_useCollider)
				{
					// BoxCollider無ければ、作る
					BoxCollider col = i_spriteList[i].gameObject.GetComponent<BoxCollider>();

					if (col == null)
					{
						i_spriteList[i].gameObject.AddComponent<BoxCollider>();
					}
				}
			}
		}

		// スプライトリストの数が多いので、余読分非表示に
		for (; i < i_spriteList.Count; i++)
		{
			UtilityNGUI.ActivateWidgetObject(i_spriteList[i], false);
		}
	}
	
	/// <summary>
	/// IDリストとスプライトリストの結果を適用させる
	/// </summary>
	public void
	ApplyHorseSkillIconList(List<HorseSkillIcon.HorseSkill> i_skillList, List<HorseSkillIcon> i_skillIconList)
	{
		// The loop runs over the icon slots rather than the skills: a null or shorter skill list
		// leaves the remaining slots deactivated, and skills beyond the last slot are dropped.
		for (int index = 0; index < i_skillIconList.Count; index++)
		{
			// スプライトの数より大きかったら弾く
			if (i_skillList != null
				&& index < i_skillList.Count)
			{
				i_skillIconList[index].Apply(i_skillList[index]);
			}
			else
			{
				i_skillIconList[index].gameObject.SetActivateSafety(false);
			}
		}
	}

	/// <summary>
	/// JSON情報から適用
	/// </summary>
	/// <param name="i_json">I json.</param>
	public void
	Apply(JSONObject i_json)
	{
		this.Apply(this.ConvertJsonToBreedEffectData(i_json));
	}

	/// <summary>
	/// BreedEffectVisualizerを可視化するのに必要なデータの構築
	/// </summary>
	public BreedEffectData
	ConvertJsonToBreedEffectData(JSONObject i_json)
	{
		var breedEffectData = new BreedEffectData();

		if (i_json == null)
		{
			return breedEffectData;
		}

		// 環境適正：エフェクト
		JSONObject breedEffectJson = JsonUtility.getByJsonToJSONObject(i_json, "child_breed_effect");

		if (breedEffectJson != null)
		{
			// Both fields start out as the same list object; sortIconIdList is replaced below only
			// when the dictionary has entries.
			breedEffectData.iconIdList = breedEffectData.sortIconIdList = JsonUtility.convertJsonToIntegerList(breedEffectJson);

			// ソートした IDリストを作る
			var sortedKeyVals = breedEffectJson.ToDictionary();
			if (sortedKeyVals != null
					&& sortedKeyVals.Count > 0)
			{
				// The values are reordered by their keys and parsed with int.Parse, which throws
				// on a value that is not an integer string.
				breedEffectData.sortIconIdList = (from x in sortedKeyVals
				                                  orderby x.Key
				                                  select int.Parse(x.Value)).ToList();
			}
		}

		// 主席遺伝スキル
		breedEffectData.skillList = this.ConvertJsonToHorseSkillList(HorseSkillIcon.HorseSkill.TYPE.SKILL, JsonUtility.getByJsonToJSONObject(i_json, "sire_skill"));

		// 世代エレメント
		breedEffectData.generationElementIdList = JsonUtility.getByJsonToIntegerList(i_json, "generation_element");

		// 近交
		breedEffectData.inbreedEffectList = ConvertJsonToHorseSkillList(HorseSkillIcon.HorseSkill.TYPE.INBREED, JsonUtility.getByJsonToJSONObject(i_json, "inbreed_effect"));

		// 血の量
		breedEffectData.totalBloodAmount = float.Parse(JsonUtility.getByJsonToString(i_json, "total_blood_amount", "0"), System.Globalization.CultureInfo.InvariantCulture);
		// 適正度
		breedEffectData.breedEvaluation = int.Parse(JsonUtility.getByJsonToString(i_json, "evaluation", "0"));
		// 近交元の馬名
		breedEffectData.inbreedHorseName = JsonUtility.getByJsonToString(i_json, "inbreed_horse", string.Empty);

		// 不良配合フラグ
		breedEffectData.badBreedFlag = int.Parse(JsonUtility.getByJsonToString(i_json, "bad_breed_flag", "0"));

		return breedEffectData;
	}

	/// <summary>
	/// リスト中のオブジェクトのアクティブの状態を変更する
	/// </summary>
	/// <param name="i_spriteList">I sprite list.</param>
	/// <param name="i_activate">If set to <c>true</c> i_activate.</param>
	private void
	ActivateSpriteList(List<UISprite> i_spriteList, bool i_activate)
	{
		// 数量チェック
		if (i_spriteList == null
			|| i_spriteList.Count <= 0)
		{
			return;
		}

		foreach (var sprite in i_spriteList)
		{
			UtilityNGUI.ActivateWidgetObject(sprite, i_activate);
		}
	}

	private List<HorseSkillIcon.HorseSkill>
	ConvertJsonToHorseSkillList(HorseSkillIcon.HorseSkill.TYPE i_type, JSONObject i_json)
	{
		// On null input an empty list is returned rather than null, so Apply can always walk it.
		var returnList = new List<HorseSkillIcon.HorseSkill>();

		if (i_json == null)
		{
			return returnList;
		}

		// Each child of the JSON array becomes one HorseSkill tagged with the given type, keeping
		// the array's order.
		for (int i = 0; i < i_json.Count; i++)
		{
			var child = new HorseSkillIcon.HorseSkill(i_type, i_json[i]);

			returnList.Add(child);
		}

		return returnList;
	}

	/// <summary>
	/// タッチしているかどうか
	/// </summary>
	/// <returns></returns>
	private bool
	IsTouch()
	{
		// A touch must be active; mouse clicks do not count here.
		if (Input.touchCount <= 0)
		{
			return false;
		}

		// lastHit is NGUI's most recent raycast hit, which may be any collider, not just this
		// component's icons.
		if (UICamera.lastHit.collider == null || UICamera.lastHit.collider.gameObject == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 初期状態
	/// </summary>
	private void
	State_Idle()
	{
		// Polled every frame; the first touch over any collider starts the hold interval.
		this.stateMachine.Update = () =>
		{
			if (!this.IsTouch())
			{
				return;
			}

			this.stateMachine.SetState(this.State_ShowDescriptionInterval, true);
		};
	}

	/// <summary>
	/// 説明の表示タイミング調整
	/// </summary>
	private void
	State_ShowDescriptionInterval()
	{
		this.stateMachine.Begin = () =>
		{
			// The touch must be held for 0.05 of the TimeKeeper's measure before the description
			// opens; letting go earlier goes straight to the hide state.
			this.timeKeeper.MeasureStart(0.05f);
		};

		this.stateMachine.Update = () =>
		{
			if (!this.IsTouch())
			{
				this.stateMachine.SetState(this.State_HideDescription, true);
				return;
			}

			if (this.timeKeeper.IsTimeLimit())
			{
				this.stateMachine.SetState(this.State_ShowDescription, true);
			}
		};
	}

	/// <summary>
	/// 説明オープン
	/// </summary>
	private void
	State_ShowDescription()
	{
		this.stateMachine.Update = () =>
		{
			if (!this.IsTouch())
			{
				this.stateMachine.SetState(this.State_HideDescription, true);
				return;
			}

			// Another instance holds the shared description, so this one waits without showing
			// anything.
			if (onlyPresenceDescription != null && onlyPresenceDescription != this.descriptor.gameObject)
			{
				return;
			}

			int index;

			// Sprite index i was filled from iconIdList[i] by ApplySpriteList, so the matching
			// index also picks the id to describe.
			for (index = 0; index < this.iconSpriteList.Count; index++)
			{
				if (this.iconSpriteList[index].gameObject != UICamera.lastHit.collider.gameObject)
				{
					continue;
				}

				// A viewport y of 0.75 or more is the top quarter of the screen, where the
				// description is placed below; otherwise it goes above.
				if (UICamera.currentCamera.WorldToViewportPoint(this.transform.position).y >= 0.75f)
				{
					this.descriptor.transform.SetLocalPositionY(this.descriptorPositionYOnBottom);
				}
				else
				{
					this.descriptor.transform.SetLocalPositionY(this.descriptorPositionYOnTop);
				}

				// Show is called again on every frame the touch stays on the icon, with the id of
				// whichever icon is under it.
				this.descriptor.Show(this.breedData.iconIdList[index], TIME_DESCRIPTION_SHOW);
				if (descriptionOnlyPresenceFlag && onlyPresenceDescription == null)
				{
					onlyPresenceDescription = this.descriptor.gameObject;
				}
				break;
			}
			// index equals Count only when no icon matched the hit collider.
			if (hideBehaviourHitAwayFlag && index >= this.iconSpriteList.Count)
			{
				this.stateMachine.SetState(this.State_HideDescription, true);
			}
		};
	}

	/// <summary>
	/// 説明クローズ
	/// </summary>
	private void
	State_HideDescription()
	{
		// Everything happens in Begin: the shared holder is released, the descriptor is hidden and
		// the state returns straight to Idle.
		this.stateMachine.Begin = () =>
		{
			onlyPresenceDescription = null;
			this.descriptor.Hide(TIME_DESCRIPTION_HIDE);
			this.stateMachine.SetState(this.State_Idle, true);
		};
	}

	/// <summary>
	/// ブリードエフェクトの情報
	/// </summary>
	public class BreedEffectData
	{
		public float totalBloodAmount = 0.0f;		// 血の量			
		public List<int> iconIdList = new List<int>();			// エフェクトのリスト
		/// <summary>
		/// The effect ids ordered by their JSON keys; it is the same list object as iconIdList when
		/// the JSON gave no key/value pairs.
		/// </summary>
		public List<int> sortIconIdList = new List<int>();
		public List<HorseSkillIcon.HorseSkill> skillList = new List<HorseSkillIcon.HorseSkill>();				// スキルリスト
		public List<int> generationElementIdList = new List<int>();	// 世代エレメントIDリスト
		public List<HorseSkillIcon.HorseSkill> inbreedEffectList = new List<HorseSkillIcon.HorseSkill>();			// 近交効果リスト
		public int breedEvaluation = 0;				// 適正度
		public string inbreedHorseName = string.Empty;		// 近交元の馬名
		public int badBreedFlag = 0;					// 不良配合フラグ

		/// <summary>
		/// ブリードエフェクトを持っているかどうか
		/// </summary>
		/// <returns></returns>
		public bool
		HasAnythingBreedEffect()
		{
			return this.iconIdList.Count > 0;
		}

		public bool
		IsBadBreed()
		{
			return this.badBreedFlag == BAD_BREED_COMMENT_FLAG;
		}
	}
}
