/*
 * Extends the countdown item so that reaching the deadline unlocks it instead of destroying it.
 * Initialize runs the base setup, then replaces the base tick state with a lock or unlock state
 * depending on whether the deadline has already passed. The lock state refreshes the countdown
 * each frame and moves to unlock at expiry. Each state's Begin plays the sprite animation set
 * found by its tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SideMenuItemTimeUnlock : SideMenuItemLimitedEdition
{
	/// <summary>
	/// アニメーションタグ情報.
	/// </summary>
	public enum AnimationTag
	{
		Lock = 0,
		Unlock,
	}
	
	/// <summary>
	/// アニメーションセットインデックス.
	/// </summary>
	[Serializable]
	public class AnimationSet
	{
		public AnimationTag tag;
		public int setIndex;
	}

	[SerializeField]
	private NGUISpriteAnimator spriteAnimator;
	
	[SerializeField]
	private List<AnimationSet> animationSetTable = new List<AnimationSet>();
	
	/// <summary>
	/// 解除時のメッセージ.
	/// 解除時にアイコンスプライト変更を行う場合、一瞬だけ解除されたメッセージが表示されても
	/// 良いなら目玉アイコンを作って割り振る。
	/// </summary>
	/// <value>The unlocked message.</value>
	public string UnlockedMessage {
		private get ;
		set ;
	}
	
	public SideMenuItemTimeUnlock()
	{
		this.UnlockedMessage = string.Empty;
	}
	
	public virtual void Initialize(DateTime i_timeLimitDate, string i_unlockMessage, string i_connectiveRestText = "")
	{
		base.Initialize(i_timeLimitDate, i_connectiveRestText);
		// The message is set after base.Initialize has already written the label, so an item
		// already past its deadline first shows the earlier message or the default; State_Unlock's
		// Begin writes the label again.
		this.UnlockedMessage = i_unlockMessage;
		
		if(!IsOverRestTime())
		{
			this.stateMachine.SetState(this.State_Lock);
		}
		else
		{
			this.stateMachine.SetState(this.State_Unlock);
		}
	}
	
	protected override string GetRestTimeText()
	{
		if(!IsOverRestTime())
		{
			return base.GetRestTimeText();
		}
		else
		{
			// An unset or empty message falls back to "受取可能".
			return (string.IsNullOrEmpty(UnlockedMessage)) ? "受取可能" : UnlockedMessage;
		}
	}

    /// <summary>
    /// 指定したアニメーションセットのデータを検索。
    /// </summary>
    /// <param name="i_tag">アニメーションタグ。</param>
    /// <returns>アニメーションセットのデータ。</returns>
    private AnimationSet FindAnimationSet(AnimationTag i_tag)
    {
        // Find returns the first matching entry; callers read setIndex without a null check, so
        // the table needs an entry for each tag used.
        return this.animationSetTable.Find(x => x.tag == i_tag);
    }

    /// <summary>
    /// ロック状態の情報。
    /// </summary>
	private void State_Lock()
	{
        this.stateMachine.Begin = () =>
        {
            // アニメーション設定.
            spriteAnimator.PlayAniation(this.FindAnimationSet(AnimationTag.Lock).setIndex);
        };
		this.stateMachine.Update = () =>
		{
			this.UpdateRestTime();
			
			if(this.IsOverRestTime())
			{
				this.stateMachine.SetState(this.State_Unlock);
			}
		};
	}
	
	/// <summary>
	/// 解除状態の情報。
	/// </summary>
	private void State_Unlock()
	{
        this.stateMachine.Begin = () =>
        {
            // アニメーション再生.
            this.UpdateRestTime();
            spriteAnimator.PlayAniation(this.FindAnimationSet(AnimationTag.Unlock).setIndex);
        };
	}
}
