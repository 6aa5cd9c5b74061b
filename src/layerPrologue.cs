/*
 * Plays a scripted prologue line by line through a typewriter label, then moves to the settings
 * scene. Update calls whatever state method executionFunction holds. The state methods and the
 * touch and skip handlers advance the flow by replacing that delegate. Lines come from
 * talkArrayList through a queue filled once in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プロローグシーンレイヤー.
/// </summary>
public class layerPrologue : MonoBehaviour
{

    /// <summary>
    /// Each entry is name,text: Split(',') yields an empty speaker name at index 0 and the text at
    /// index 1, so any further ASCII comma would cut the text. The bracketed hex codes are NGUI
    /// colour tags.
    /// </summary>
    ArrayList talkArrayList = new ArrayList () {",競馬―。",
       ",紀元前に端を発するこの競技は、最速を追い求めんと、",
       ",時代を越え受け継がれてきた、人馬競走の祭典である。",
       ",現代競馬はランク別に整理され、下位ランクのレースを勝ち上がった優秀な人馬のみが、",
       ",Grade-Ⅰ…通称[FFFF00]GⅠ[FFFFFF]と呼ばれる最高峰のランクに挑むことが許される。",
       ",その覇権争いの遥か先",
       ",世界中の名馬が集う聖地こそが、\n[FFFF00]「凱旋門賞」[FFFFFF]。",
       ",このレースに勝利した者は「時代の英雄」の称号をほしいままにする。",
       ",そして今日ー、",
       ",縁あって、私はオーナーの立場から",
		",この戦いの舞台に身を投じることになったのである…！"};

    #region Member Field

    [SerializeField]
	private GameObject panelAnchorUp;
	[SerializeField]
	private NGUILabelTypewriter textTypewriter;
	[SerializeField]
	private UILabel characterNameLabel;
	[SerializeField]
	private GameObject nextTextEffectObject;	//クリックを促すエフェクト.

	private System.Action executionFunction;
	private Queue eventDataQueue;	//データキュー.

	#endregion

	#region LifeCycle Methods

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start ()
	{
		ResolutionSupport.entryAnchorUp(panelAnchorUp, false);

		//データキュー.
		eventDataQueue = new Queue();
		foreach(string str in talkArrayList){
			eventDataQueue.Enqueue (str);
		}

		executionFunction = new System.Action (State_TalkStart);
	}

	/// <summary>
	/// アクティブ化.
	/// </summary>
	private void OnSceneActivated ()
	{
		ResolutionSupport.Instance ().changeTabletSupport (false, false);
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	private void OnDestroy ()
	{
		ResolutionSupport.clearAnchorUp(panelAnchorUp);
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update ()
	{
		if (executionFunction != null) {
			executionFunction ();
		}
	}

	#endregion

	#region State Methods

	private void State_TalkStart ()
	{
		State_TalkNextStart ();
	}

	private void State_TalkIdle ()
	{
		//キャラクターの喋りが終わったらクリックを促す.
		if (nextTextEffectObject.activeSelf == false && textTypewriter.IsCompleteDisplayText == true) {
			nextTextEffectObject.SetActive (true);
		}
	}

	private void State_TalkNextStart ()
	{
		nextTextEffectObject.SetActive (false);
		//data取得.
		if (0 < eventDataQueue.Count) {
			string str = (string)eventDataQueue.Dequeue ();
			string[] str2 = str.Split (',');
			
			characterNameLabel.text = str2 [0];
			textTypewriter.SetText (str2 [1], null);
			executionFunction = new System.Action(State_TalkIdle);
		} else {
			executionFunction = new System.Action(State_TalkAllFinish);
		}
	}

	private void State_TalkAllFinish ()
	{
		// Switches to an idle state before requesting the scene change, so the request is made
		// only once.
		executionFunction = State_TalkAllFinishIdle;

		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush ("sceneSetting", true, true, true, 0.2f);
	}

	private void State_TalkAllFinishIdle ()
	{
	}

	#endregion


	#region Member Methods

	/// <summary>
	/// タッチイベント.
	/// </summary>
	public void touchEvent ()
	{
		// Delegates compare equal when they wrap the same method on the same instance, so taps
		// advance only while idle and other states ignore them.
		if (executionFunction == new System.Action(State_TalkIdle)) {
			executionFunction = new System.Action(State_TalkNextStart);
			SoundManager.playSe(SoundManager.SE.WHIP, 0.5f);
		} 
	}

	/// <summary>
	/// スキップボタン.
	/// </summary>
	public void OnPushSkipButton ()
	{
		// Skipping jumps straight to the finish state and drops any queued lines.
		executionFunction = new System.Action(State_TalkAllFinish);
	}

	#endregion
}
