/*
 * Keeps a pool of reusable effect objects grouped by a string tag and animates the visible ones
 * frame by frame. createEffect instantiates hidden copies from Resources prefabs. playEffect takes
 * the first idle copy with a matching tag, attaches it to the given parent and shows it. Update
 * then advances the frame counter of each shown item and, for WAVE items, scales the item and
 * fades its NGUI sprite. Hidden copies are parked under this manager's own GameObject; stopEffect
 * hides every copy of a tag, and delete destroys copies and drops them from the pool.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// エフェクトマネージャー
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	/// <summary>
	/// エフェクト自体の制御系統
	/// </summary>
	public enum EFFECT_USE_SYSTEM
	{
		NGUI, PARTICLESYSTEM
	}

	/// <summary>
	/// エフェクトの種類
	/// </summary>
	public enum TYPE
	{
		WAVE, DUST
	}

	/// <summary>
	/// エフェクトの再生モード
	/// </summary>
	public enum MODE
	{
		PLAY, LOOP
	}

	/// <summary>
	/// エフェクトの格納情報
	/// </summary>
	public class Item
	{
		/// <summary>
		/// エフェクトの種類
		/// </summary>
		public TYPE type;

		/// <summary>
		/// アニメーション開始値
		/// </summary>
		public Vector3 start;

		/// <summary>
		/// アニメーション終了値
		/// </summary>
		public Vector3 goal;

		/// <summary>
		/// エフェクトオブジェクト
		/// </summary>
		public GameObject obj;

		/// <summary>
		/// スプライトオブジェクト
		/// </summary>
		public GameObject sprObj;

		/// <summary>
		/// 実行時間
		/// </summary>
		public int nowTime;

		/// <summary>
		/// 再生時間
		/// </summary>
		public int lifeTime;

		/// <summary>
		/// 再生モード
		/// </summary>
		public MODE mode;
		/// <summary>
		/// 識別用（エフェクトの始点オブジェクトを入れることが可）
		/// </summary>
		public string tag;

		/// <summary>
		/// 再生中フラグ
		/// </summary>
		public bool isShow;

		/// <summary>
		/// 再生中の制御系統
		/// </summary>
		public EFFECT_USE_SYSTEM useSystem;

		public void setMode(MODE mode)
		{
			this.mode = mode;
		}
	}

	private ArrayList itemList = new ArrayList();

	/// <summary>
	/// エフェクトの格納先を作る
	/// </summary>
	/// <param name="i_type"></param>
	/// <param name="i_tag"></param>
	/// <param name="i_useEffectStrageMax"></param>
	public void createEffect(TYPE i_type, string i_tag, int i_useEffectStrageMax = 1)
	{
		// Each call adds i_useEffectStrageMax more copies under the tag. playEffect never
		// instantiates, so the number of copies limits how many can play at once.
		for (int i = 0; i < i_useEffectStrageMax; i++)
		{
			this.itemList.Add(this.effectFactory(i_type, i_tag));
		}
	}

	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="i_parent"></param>
	/// <param name="i_position"></param>
	/// <param name="i_lifeTime"></param>
	public void playEffect(string i_tag, MODE i_mode, Transform i_parent, Vector3 i_position, float i_lifeTime)
	{
		// This overload uses scale 1 at both ends, so a WAVE played this way keeps unit scale and
		// only fades.
		this.playEffect(i_tag, i_mode, i_parent, i_position, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f), i_lifeTime);
	}
	public void playEffect(string i_tag, MODE i_mode, Transform i_parent, Vector3 i_position, Vector3 i_startValue, Vector3 i_goalValue, float i_lifeTime)
	{
		Item item = null;

		// If the tag was never created, or every copy of it is already showing, nothing plays and
		// no error is raised.
		foreach (Item i in this.itemList)
		{
			if (i.tag == i_tag && i.obj != null && !i.isShow)
			{
				item = i;
				break;
			}
		}

		if (item != null)
		{
			item.obj.transform.parent = i_parent;
			item.obj.transform.localPosition = i_position;
			item.mode = i_mode;
			item.start = i_startValue;
			item.goal = i_goalValue;
			item.nowTime = 0;
			// Seconds become a count of Update calls at 60 per second, truncated: 0.5 gives 30.
			// The real duration therefore depends on the frame rate.
			item.lifeTime = (int)(i_lifeTime * 60.0f);
			this.effectShow(item, true);
			// Applies the first step's scale and alpha at once and moves nowTime to 1. Because
			// Update walks the whole pool, every other shown item also advances one extra step.
			this.Update();
		}
	}

	/// <summary>
	/// 停止
	/// </summary>
	public void stopEffect(string i_tag)
	{
		foreach (Item item in this.itemList)
		{
			if (item.tag == i_tag && item.obj != null)
			{
				// effectShow then re-parents the copy under this manager, so it leaves the
				// caller's hierarchy and is not destroyed along with it.
				item.obj.transform.parent = null;
				this.effectShow(item, false);
			}
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="i_tag"></param>
	/// <param name="i_useEffectStrageMax"></param>
	public void delete(string i_tag, int i_useEffectStrageMax = 1)
	{
		ArrayList deleteArray = new ArrayList();
		int createNum = 0;

		if (this.itemList.Count > 0)
		{
			foreach (Item item in this.itemList)
			{
				// At most i_useEffectStrageMax matching items are taken, in pool order, so the
				// default deletes only the first copy of the tag.
				if (item.tag != i_tag) continue;
				deleteArray.Add(item);
				createNum++;
				if (createNum >= i_useEffectStrageMax) break;
			}

			// Removal happens in a second loop because changing an ArrayList inside its own
			// foreach throws InvalidOperationException.
			foreach (Item item in deleteArray)
			{
				this.itemList.Remove(item);
				UnityEngine.Object.Destroy(item.obj);
			}
		}
	}

	/// <summary>
	/// エフェクトの要素を作る
	/// </summary>
	/// <param name="i_type"></param>
	/// <returns></returns>
	private Item effectFactory(TYPE i_type, string i_tag)
	{
		Item returnObj = new Item();
		returnObj.type = i_type;
		returnObj.tag = i_tag;

		// A type with no case leaves obj null. The item is still pooled, but playEffect and Update
		// skip it.
		switch (i_type)
		{
			case TYPE.WAVE:
				{
					returnObj.obj = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmDummy"));
					returnObj.sprObj = returnObj.obj.transform.Find("Sprite (CommonDummy)").gameObject;
					returnObj.useSystem = EFFECT_USE_SYSTEM.NGUI;
					break;
				}
			case TYPE.DUST:
				{
					returnObj.obj = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/Common/DustEffect"));
					returnObj.useSystem = EFFECT_USE_SYSTEM.PARTICLESYSTEM;
					break;
				}
		}
		if (returnObj.obj != null) this.effectShow(returnObj, false);
		return returnObj;
	}

	private void Update()
	{
		if (this.itemList.Count == 0) return;
		foreach (Item item in this.itemList)
		{
			if (item.obj == null || !item.isShow) continue;
			// advanceLifeCycle may hide the item, but this frame's interpolation still runs with
			// nowTime clamped to lifeTime, so a PLAY wave ends at goal scale with zero alpha.
			this.advanceLifeCycle(item);
			switch (item.type)
			{
				case TYPE.WAVE:
					// This is linear interpolation by elapsed fraction. With start.x 1, goal.x 3,
					// lifeTime 30 and nowTime 15, width = 1 + 2 * 15 / 30 = 2 and alpha = 0.8 -
					// 0.8 * 0.5 = 0.4.
					var width = item.start.x + (item.goal.x - item.start.x) * item.nowTime / item.lifeTime;
					var height = item.start.y + (item.goal.y - item.start.y) * item.nowTime / item.lifeTime;
					item.obj.transform.localScale = new Vector3(width, height, 1);
					var alpha = 0.8f - 0.8f * item.nowTime / item.lifeTime;
					var col = new Color(1, 1, 1, alpha);
					NGUISupport.changeSpriteColor(item.sprObj, col);
					break;

				case TYPE.DUST:
					break;

				default:
					break;
			}
		}
	}

	/// <summary>
	/// ライフサイクルを実行する
	/// </summary>
	/// <param name="i_item"></param>
	private void advanceLifeCycle(Item i_item)
	{
		i_item.nowTime++;

		switch (i_item.mode)
		{
			case MODE.PLAY:
				if (i_item.nowTime >= i_item.lifeTime)
				{
					i_item.nowTime = i_item.lifeTime;
					this.effectShow(i_item, false);
				}
				break;
			case MODE.LOOP:
				// LOOP wraps to 0 on the step that reaches lifeTime. That step draws the start
				// values again, so the goal values are never drawn.
				if (i_item.nowTime >= i_item.lifeTime)
				{
					i_item.nowTime = 0;
				}
				break;
		}
	}

	/// <summary>
	/// エフェクトオブジェクトの表示指示
	/// </summary>
	/// <param name="i_item"></param>
	/// <param name="i_showFlag"></param>
	private void effectShow(Item i_item, bool i_showFlag)
	{
		// Hiding always re-parents under this manager, so idle pooled copies stay owned by it.
		if (!i_showFlag) i_item.obj.transform.parent = base.gameObject.transform;
		if (i_item.obj != null) this.switchObjectEnale(i_item.obj, i_item.useSystem, i_showFlag);
		if (i_item.sprObj != null) this.switchObjectEnale(i_item.sprObj, i_item.useSystem, i_showFlag);
		i_item.isShow = i_showFlag;
	}

	/// <summary>
	/// オブジェクト切り替え
	/// </summary>
	/// <param name="i_gameObject"></param>
	/// <param name="i_useSystem"></param>
	/// <param name="i_enable"></param>
	private void switchObjectEnale(GameObject i_gameObject, EFFECT_USE_SYSTEM i_useSystem, bool i_enable)
	{
		if (i_gameObject.GetComponent<Renderer>() != null)
		{
			i_gameObject.GetComponent<Renderer>().enabled = i_enable;
		}

		// NGUI items are activated or deactivated as a whole. Particle items stay active: only
		// their renderer toggles, and the ParticleSystem is stopped or restarted from time 0.
		switch (i_useSystem)
		{
			case EFFECT_USE_SYSTEM.NGUI:
				NGUITools.SetActive(i_gameObject, i_enable);
				break;

			case EFFECT_USE_SYSTEM.PARTICLESYSTEM:
				var particle = i_gameObject.GetComponent<ParticleSystem>();
				if (particle != null)
				{
					if (i_enable)
					{
						particle.time = 0;
						particle.Play();
					}
					else
					{
						particle.Stop();
					}
				}
				break;
		}
	}
}
