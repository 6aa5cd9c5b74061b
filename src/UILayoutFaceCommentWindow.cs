using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's face beside a comment window. The comments are typed one after another, the next
/// one commentInterval seconds after the last finished; OnFinishedCommentEvent is raised once the
/// last comment is fully shown.
/// </summary>
public class UILayoutFaceCommentWindow : MonoBehaviour
{
	/// <summary>
	/// 表情(faceSpriteNames の順)
	/// </summary>
	public enum FaceType
	{
		Type0,
	}

	[SerializeField]
	private UISprite faceSprite = null;

	/// <summary>表情ごとのスプライト名</summary>
	[SerializeField]
	private List<string> faceSpriteNames = new List<string>();

	[SerializeField]
	private NGUILabelTypewriter commentTypewriter = null;

	/// <summary>次のコメントまでの時間(秒)</summary>
	[SerializeField]
	private float commentInterval = 2f;

	private string[] comments = new string[0];
	private int commentIndex = 0;
	private float waitTime = -1f;

	/// <summary>全コメントを表示し終えた時</summary>
	public event Action OnFinishedCommentEvent;

	public void SetFace(FaceType i_faceType)
	{
		int index = (int)i_faceType;
		if (this.faceSprite != null && index < this.faceSpriteNames.Count)
		{
			this.faceSprite.spriteName = this.faceSpriteNames[index];
		}
	}

	public void SetComment(string i_comment)
	{
		this.SetComment(new string[] { i_comment });
	}

	/// <summary>
	/// コメントを順に表示する
	/// </summary>
	public void SetComment(string[] i_comments)
	{
		this.comments = i_comments;
		this.commentIndex = 0;
		this.waitTime = -1f;
		this.ShowComment();
	}

	private void ShowComment()
	{
		this.commentTypewriter.SetText(this.comments[this.commentIndex], this.OnFinishedTyping);
	}

	private void OnFinishedTyping()
	{
		if (this.commentIndex + 1 < this.comments.Length)
		{
			this.waitTime = this.commentInterval;
			return;
		}
		if (this.OnFinishedCommentEvent != null)
		{
			this.OnFinishedCommentEvent();
		}
	}

	private void Update()
	{
		if (this.waitTime < 0f)
		{
			return;
		}
		this.waitTime -= Time.deltaTime;
		if (this.waitTime < 0f)
		{
			this.commentIndex++;
			this.ShowComment();
		}
	}
}
