/*
 * Drives a mission entrance button from an entrance state. ApplyByEntranceState records the state,
 * swaps the button sprite from the state table and optionally starts the sign-post effect. Launch
 * later reads the same recorded state and either opens a web view page or, when launching is not
 * allowed, shows a comment window with that state's messages. Awake hides the sign post until a
 * state is applied.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stage mission launcher.
/// </summary>
public class StageMissionLauncher : MonoBehaviour
{
	/// <summary>
	/// 入口の状態.
	/// </summary>
	public enum EntranceState : int
	{
		None = -1,
		BeforeOpen,
		Open,
		Complete,
	}
	
	/// <summary>
	/// 入口の情報.
	/// </summary>
	public class EntranceInformation
	{
		private string spriteName = string.Empty;
		private bool canLaunch = false;
		
		public EntranceInformation(string i_spriteName, bool i_canLaunch)
		{
			spriteName = i_spriteName;
			canLaunch = i_canLaunch;
		}
		
		public string SpriteName
		{
			get{ return this.spriteName; }
		}
		public bool CanLaunch
		{
			get{ return this.canLaunch; }
		}
	}
	
	/// <summary>
	/// None has no entry, so lookups for it return null.
	/// </summary>
	private Dictionary<EntranceState, EntranceInformation> entanceInformationTable = new Dictionary<EntranceState, EntranceInformation>()
	{		
        { EntranceState.BeforeOpen , new EntranceInformation("btn_home_biginnermission_comingsoon", false) },
        { EntranceState.Open  , new EntranceInformation("btn_home_biginnermission", true) },
        { EntranceState.Complete , new EntranceInformation("btn_home_complete", true) },
    };
	
	/// <summary>
	/// エントランスメッセージ.
	/// </summary>
	private Dictionary<EntranceState, string[]> entranceMessage = new Dictionary<EntranceState, string[]>()
	{
		{ EntranceState.BeforeOpen, new string[]{ "近日公開予定！お楽しみに！"} },
	};
		
	[SerializeField]
	private UISprite launchButtonSprite;
	
	[SerializeField]
	private SignPostUIEffect signPost;
	
	private EntranceState currentEntranceState = EntranceState.None;
	
	// 公開前かどうか
	public bool IsBeforeOpen
	{
		get
		{
			return currentEntranceState == EntranceState.BeforeOpen;
		}
	}
	
	private void Awake()
	{
		signPost.gameObject.SetActivateSafety(false);
	}
	
	public void ApplyByEntranceState(EntranceState i_entanceState, bool i_enableSign)
	{
		currentEntranceState = i_entanceState;
		
		// The result is used without a null check, so callers must pass a state present in the
		// table, not None.
		var entrance = GetCurrentEntranceInformation();
		UtilityNGUI.ApplySprite(launchButtonSprite, entrance.SpriteName, false);
		
		signPost.gameObject.SetActivateSafety(i_enableSign);
		if(i_enableSign)
		{
			signPost.SignStart();
			
			if(launchButtonSprite != null)
			{
				signPost.ApplySignWaveSprite(launchButtonSprite);
			}
		}
	}
	
	public void Launch()
	{
		var entrance = GetCurrentEntranceInformation();
		if(entrance == null)
		{
			return;
		}
		
		// BeforeOpen is the only state with CanLaunch false; Open and Complete both open the page.
		if(entrance.CanLaunch)
		{
			webView.Launch("sceneWebView", "指南所", "stage_mission/index", true, true, true);
		}
		else
		{
			CreateCommentWindow(currentEntranceState);
		}
	}
	
	private Comment CreateCommentWindow(EntranceState i_entranceState)
	{
		string[] messageTable = null;
		// Only BeforeOpen has messages, so other states return null without showing a window.
		if(!entranceMessage.TryGetValue(i_entranceState, out messageTable))
		{
			return null;
		}
		
		var obj = Comment.start(transform.parent.gameObject, -100f, messageTable, string.Empty, true);
		// The world X and Y are zeroed first, then the local Y is set to 480, which overrides the
		// world Y just set.
		obj.transform.SetPositionX(0f);
		obj.transform.SetPositionY(0f);
		obj.transform.SetLocalPositionY(480f);
		return obj.GetComponent<Comment>();
	}
	
	private EntranceInformation GetCurrentEntranceInformation()
	{
		EntranceInformation entrance = null;
		if(!entanceInformationTable.TryGetValue(currentEntranceState, out entrance))
		{
			return null;
		}
		return entrance;
	}
}
