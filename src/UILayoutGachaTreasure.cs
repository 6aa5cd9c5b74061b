/*
 * Treasure-box gacha layout that sets box states and runs a timed bonus-chance countdown, both
 * read from the layout's extra JSON. On activation it restores or parses the remaining chance
 * seconds and picks the idle or working countdown state. It also sets each box sprite from the
 * JSON "box" list. Update runs the base update and then the countdown state machine. OnDisable
 * stamps the time so the countdown can be reduced by the time spent hidden, and the gacha request
 * reports whether the chance is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ui layout gacha treasure.
/// </summary>
public class UILayoutGachaTreasure : UILayoutGachaBase
{	
	private enum BoxState
	{
		Close = 0,// 未オープン.
		Open,// オープン済み.
	}
	[SerializeField]
	private GameObject doubleChanceRootObject;
	[SerializeField]
	private GameObject mainLayoutRootObject;
	[SerializeField]
	private List<GameObject> boxObjects = new List<GameObject>();
	[SerializeField]
	private UILabel doubleChanceCountdownLabel;
	
	private StateMachine doubleChanceStateMachine = new StateMachine();
	private double doubleChanceCount;
	/// <summary>
	/// Holds milliseconds from UtilityFunction.CurrentTimeMillis and stays zero until the first
	/// disable, which makes the elapsed-time correction zero.
	/// </summary>
	private long diactivatedTime;

	private Vector3 mainLayoutDefaultPosition = new Vector3 (0f, 0f, 0f);
	
	public List<GameObject> BoxObjects{
		get{ return boxObjects; }
	}
	public UILabel DoubleChanceCountdownLabel{
		get{ return doubleChanceCountdownLabel; }
	}
	
	protected new void Awake(){
		base.Awake();
		
		// 位置を初期化.
		if (mainLayoutRootObject != null) 
		{
			this.mainLayoutDefaultPosition = mainLayoutRootObject.transform.localPosition;
		}
	}
	
	protected new void Update(){
		base.Update();
		
		doubleChanceStateMachine.Execute();
	}

	protected new void OnDisable ()
	{
		this.diactivatedTime = UtilityFunction.CurrentTimeMillis ();
	}
	
	public override void ActivateWithParameterApply (GachaLayoutParameter i_parameter, UserInformations i_userInformations)
	{
		base.ActivateWithParameterApply (i_parameter, i_userInformations);
		
		if(ExtraDataJson != null)
		{	
			// 次回10倍チャンスの情報を取得.
			string chanceSecond;
			if(doubleChanceRootObject != null)
			{
				chanceSecond = JsonUtility.getByJsonToString(ExtraDataJson,"chance_second",string.Empty);
				// A running chance continues from the stored count minus the seconds spent
				// disabled, because Update does not run while the component is disabled. Otherwise
				// the count restarts from "chance_second", which must hold a number, since
				// double.Parse throws on the empty default. Example: 120 seconds left and 30.7
				// seconds disabled resumes at 90.
				doubleChanceCount = this.IsDoubleChanceTime() ? 
					                doubleChanceCount - this.CalculateDiffTimeDiactivateToActivate () : 
					                double.Parse (chanceSecond);

				if(!IsDoubleChanceTime()){
					ToCountDownIdle();
				}else{
					ToCountDownWorking();
				}
			}
			
			// BOX情報を取得/設定.
			List<int> box = JsonUtility.getByJsonToIntegerList(ExtraDataJson,"box");
			
			for(int i = 0; i < boxObjects.Count; i++)
			{
				// Boxes beyond the length of the JSON list keep their current sprite, and extra
				// JSON entries are ignored.
				if(box.Count <= i)
				{
					Debug.LogWarning("UILayoutGachaTreasure OnLayoutChanged : box-count was not match.");
					break;
				}
						
				BoxState state = (BoxState)box[i];
				ChangeBoxState(i, state);
			}
		}
	}
	
	/// <summary>
	/// 10倍チャンス中か？
	/// </summary>
	/// <returns></returns>
	private bool IsDoubleChanceTime ()
	{
		return doubleChanceCount > 0.0;
	}

	/// <summary>
	/// 非表示状態から再表示するまでの経過時間.
	/// </summary>
	/// <returns>The diff time diactivate to activate.</returns>
	private float CalculateDiffTimeDiactivateToActivate ()
	{
		if (this.diactivatedTime <= 0L) {
			return 0.0f;
		}
		// Integer division truncates to whole seconds before the float conversion, so 30700 ms
		// gives 30.
		return (UtilityFunction.CurrentTimeMillis () - this.diactivatedTime) / 1000L;
	}

	private void ChangeBoxState(int i_boxIndex, BoxState i_boxState)
	{
		if(	i_boxIndex < 0 || i_boxIndex >= boxObjects.Count)
		{
			return;
		}
		
		GameObject boxObject = boxObjects[i_boxIndex];
		UISprite boxSprite = boxObject.GetComponent<UISprite>();
		
		if(boxSprite == null){ return; }
		
		switch(i_boxState)
		{
		case BoxState.Close:	boxSprite.spriteName = "tresure_box_close";	break;
		case BoxState.Open:		boxSprite.spriteName = "tresure_box_open";	break;
		// Values other than Close and Open leave the sprite unchanged and skip MakePixelPerfect.
		default: return;
		}
		
		boxSprite.MakePixelPerfect();
	}
	
	#region StateMachine

	/// <summary>
	/// 状態. カウントダウン表示無し.
	/// </summary>
	private void ToCountDownIdle(){
		// The root is hidden here directly, so hiding does not depend on the state's Begin.
		ActivateWChanceRoot(false);
		doubleChanceStateMachine.SetState(State_CountDownIdle);
	}
	
	/// <summary>
	/// 状態. カウントダウン表示あり.
	/// </summary>
	private void ToCountDownWorking(){
		ActivateWChanceRoot(true);
		doubleChanceStateMachine.SetState(State_CountDownWorking);
	}
	
	private void State_CountDownIdle(){
		doubleChanceStateMachine.Begin = ()=>{
			ActivateWChanceRoot(false);
		};
	}
	
	private void State_CountDownWorking(){
		doubleChanceStateMachine.Begin = ()=>{ 
			ActivateWChanceRoot(true);
		};
		doubleChanceStateMachine.Update = ()=>{ 
			// カウントダウン.
			doubleChanceCount -= Time.deltaTime;
			if(doubleChanceCountdownLabel != null){
				doubleChanceCountdownLabel.text = UtilityFunction.ConvertSecToTimeFormat((float)doubleChanceCount);
			}
			
			// カウント終了.
			if(doubleChanceCount <= 0.0f){
				// Once the count reaches zero, IsDoubleChanceTime is false, so the next activation
				// reads a fresh value from the JSON.
				doubleChanceStateMachine.SetState(State_CountDownIdle);
			}
		};
	}
	
	#endregion
	
	private void ActivateWChanceRoot(bool i_activate)
	{
		if(doubleChanceRootObject == null) { return; }
		
		if (i_activate)
		{

			// メインレイアウトを元の位置へ戻す.
			this.mainLayoutRootObject.transform.localPosition = this.mainLayoutDefaultPosition;
		}
		else
		{
			// メインレイアウトを２倍ルート位置へセットしてから非アクティブにする.
			this.mainLayoutRootObject.transform.localPosition = doubleChanceRootObject.transform.localPosition;
		}
		doubleChanceRootObject.SetActive(i_activate);
	}
	
	protected override void AddFormToHttpConnectionGachaCast(HttpConnectionGachaCast i_httpConnectionGachaCast)
	{
		// Sends 1 while the remaining count is above zero, else 0.
		i_httpConnectionGachaCast.addForm<int>("sp_valid", IsDoubleChanceTime() ? 1 : 0);
	}
}
