/*
 * Shows or hides a badge sprite through a three-state machine: None and Readed hide it, Unread
 * shows it. Unread and Readed switch the state, and each state method sets the machine's Begin
 * action to the matching BadgeActivate call. Update calls Execute every frame.
 */
using UnityEngine;
using System;

public class TabBadgeController : MonoBehaviour {
	[SerializeField] private UISprite badgeSprite;
	private StateMachine stateMachine = new StateMachine();

	void Awake(){
		// Starts in State_None, so the badge begins hidden.
		stateMachine.SetState(State_None, true);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		stateMachine.Execute();
	}

	private void Refresh(Action i_callback = null){
	}

	public void Unread()
	{
		stateMachine.SetState(State_Unread, true);
	}

	public void Readed()
	{
		stateMachine.SetState(State_Readed, true);
	}

	private void BadgeActivate(bool i_activate){
		// A missing sprite reference turns every state change into a no-op rather than an error.
		if(badgeSprite == null){
			return;
		}
		badgeSprite.gameObject.SetActive(i_activate);
	}

	#region private method
	private void State_None(){
		stateMachine.Begin = ()=>{
			BadgeActivate(false);
		};
	}

	private void State_Unread(){
		stateMachine.Begin = ()=>{
			BadgeActivate(true);
		};
	}

	private void State_Readed(){
		stateMachine.Begin = ()=>{
			BadgeActivate(false);
		};
	}
	#endregion
}
