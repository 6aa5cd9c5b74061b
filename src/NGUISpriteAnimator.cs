using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame animation of a sprite: shows the names of the current animation set one after another,
/// one name every intervalTime seconds. It plays set 0 from the start; a set that does not loop
/// stops on its last name and then calls the finish callback given to PlayAniation.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class NGUISpriteAnimator : MonoBehaviour
{
	[Serializable]
	public class AnimationSet
	{
		/// <summary>順に表示するスプライト名</summary>
		public List<string> spriteNameList = new List<string>();
		/// <summary>1コマの表示時間(秒)</summary>
		public float intervalTime = 0.1f;
		/// <summary>ループするか</summary>
		public bool isLoop = true;

		/// <summary>表示中のコマ</summary>
		public int Frame { get; set; }
	}

	[SerializeField]
	private List<AnimationSet> animationSetList = new List<AnimationSet>();

	private UISprite sprite = null;
	private int currentAnimationSetIndex = 0;
	private float elapsedTime = 0f;
	private bool isPlaying = true;
	private bool isPause = false;
	private Action onFinished = null;

	public UISprite Sprite
	{
		get
		{
			if (this.sprite == null)
			{
				this.sprite = this.GetComponent<UISprite>();
			}
			return this.sprite;
		}
	}

	public int CurrentAnimationSetIndex
	{
		get { return this.currentAnimationSetIndex; }
	}

	/// <summary>
	/// 再生中のアニメーションセット(無ければnull)
	/// </summary>
	public AnimationSet CurrentAnimationSet
	{
		get
		{
			if (this.currentAnimationSetIndex < 0 || this.animationSetList.Count <= this.currentAnimationSetIndex)
			{
				return null;
			}
			return this.animationSetList[this.currentAnimationSetIndex];
		}
	}

	public void AddAnimationSet(AnimationSet i_animationSet)
	{
		this.animationSetList.Add(i_animationSet);
	}

	public int GetSpriteCountInAnimationSet(int i_animationSetIndex)
	{
		AnimationSet animationSet = this.animationSetList[i_animationSetIndex];
		return animationSet.spriteNameList == null ? 0 : animationSet.spriteNameList.Count;
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	/// <param name="i_animationSetIndex">アニメーションセット</param>
	/// <param name="i_frame">開始コマ</param>
	/// <param name="i_onFinished">ループしないセットの終了時に呼ばれる</param>
	public void PlayAniation(int i_animationSetIndex, int i_frame = 0, Action i_onFinished = null)
	{
		this.currentAnimationSetIndex = i_animationSetIndex;
		this.elapsedTime = 0f;
		this.isPlaying = true;
		this.isPause = false;
		this.onFinished = i_onFinished;

		AnimationSet animationSet = this.CurrentAnimationSet;
		if (animationSet != null)
		{
			animationSet.Frame = i_frame;
			this.ApplySprite(animationSet);
		}
	}

	public void PauseAnimation(bool i_pause)
	{
		this.isPause = i_pause;
	}

	private void Update()
	{
		if (!this.isPlaying || this.isPause)
		{
			return;
		}

		AnimationSet animationSet = this.CurrentAnimationSet;
		if (animationSet == null || animationSet.spriteNameList == null || animationSet.spriteNameList.Count == 0)
		{
			return;
		}

		this.elapsedTime += Time.deltaTime;
		// A long frame advances several names at once, so the speed does not depend on the frame rate.
		while (animationSet.intervalTime > 0f && animationSet.intervalTime <= this.elapsedTime)
		{
			this.elapsedTime -= animationSet.intervalTime;
			if (animationSet.Frame + 1 < animationSet.spriteNameList.Count)
			{
				animationSet.Frame++;
			}
			else if (animationSet.isLoop)
			{
				animationSet.Frame = 0;
			}
			else
			{
				// 最終コマで停止して終了を通知
				this.isPlaying = false;
				this.ApplySprite(animationSet);
				Action finished = this.onFinished;
				this.onFinished = null;
				if (finished != null)
				{
					finished();
				}
				return;
			}
		}
		this.ApplySprite(animationSet);
	}

	private void ApplySprite(AnimationSet i_animationSet)
	{
		if (i_animationSet.spriteNameList == null || i_animationSet.spriteNameList.Count == 0)
		{
			return;
		}
		int frame = Mathf.Clamp(i_animationSet.Frame, 0, i_animationSet.spriteNameList.Count - 1);
		this.Sprite.spriteName = i_animationSet.spriteNameList[frame];
	}
}
