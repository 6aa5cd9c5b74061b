/*
 * Slides an object horizontally into its current local position, overshoots back by 40 units and
 * settles, driven by a per-frame state machine. Begin adds the component, records the resting spot
 * in pos1 and pos3 and the rebound spot in pos2, then moves the object 300 units off to the side
 * it comes from. Move1 accelerates toward pos1, Move2 moves at constant speed to pos2, Move3
 * returns more slowly to pos3, and End holds still. Each state snaps exactly onto its target once
 * within a tolerance, so per-frame steps never accumulate error.
 */
using UnityEngine;

public class ClashMove : MonoBehaviour
{
	enum STATE
	{
		STATE_MOVE1 = 0,
		STATE_MOVE2,
		STATE_MOVE3,
		STATE_END
	}
	
	private	Vector3		pos;
	private	Vector3		pos1;
	private	Vector3		pos2;
	private	Vector3		pos3;
	private	float		moveSpeed	= 0.0f; 
	private	bool		isGotoLeftMove;

	private	STATE		state		= STATE.STATE_MOVE1;
	
	float	addSpeed	= 0.0f;
	float	move2Speed	= 0.0f;
	float	move3Speed	= 0.0f;
		
	int		normalGra	= 0;
	int		flashGra	= 0;
			
	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnDestroy()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(state) {
		case STATE.STATE_MOVE1:
			State_Move1();
			break;
		case STATE.STATE_MOVE2:
			State_Move2();
			break;
		case STATE.STATE_MOVE3:
			State_Move3();     
			break;			
		case STATE.STATE_END:
			State_End ();
			break;
		}
	}
	
	/// <summary>
	/// Speed grows by addSpeed every frame before moving. For a left move from +300: speeds -10,
	/// -15 … -50 give offsets 290, 275, 255, 230, 200, 165, 125, 80, 30, and 30 falls inside the
	/// ±40 window on the ninth frame.
	/// </summary>
	void	State_Move1()
	{
		moveSpeed += addSpeed;
		pos = transform.localPosition;
		pos.x	+= moveSpeed; 
		transform.localPosition = pos;
		// The window is ±40 because steps reach 50; a window narrower than half a step could be
		// jumped over.
		if(pos1.x - 40.0f <= transform.localPosition.x && transform.localPosition.x <= pos1.x + 40.0f) {
			transform.localPosition = pos1;
			state = STATE.STATE_MOVE2;
		}
	}
	void	State_Move2()
	{
		// Constant 5 per frame covers the 40-unit rebound in exactly 8 frames.
		moveSpeed = move2Speed;
		pos = transform.localPosition;
		pos.x	+= moveSpeed; 
		transform.localPosition = pos;
		if(pos2.x - 5.0f <= transform.localPosition.x && transform.localPosition.x <= pos2.x + 5.0f) {
			transform.localPosition = pos2;
			state = STATE.STATE_MOVE3;
		}
	}
	
	void	State_Move3()
	{
		moveSpeed = move3Speed;
		pos = transform.localPosition;
		// Subtracts, so move3Speed has the opposite sign to move2Speed's direction. 40 units at 3
		// per frame reach 4 after 12 frames, inside the ±5 window.
		pos.x	-= moveSpeed; 
		transform.localPosition = pos;
		if(pos3.x - 5.0f <= transform.localPosition.x && transform.localPosition.x <= pos3.x + 5.0f) {
			transform.localPosition = pos3;
			state = STATE.STATE_END;
		}
	}
		
	void	State_End()
	{
		
	}
	
	static public void	  Begin(GameObject go, bool _isGotoLeftMove)
	{
		ClashMove	cm = go.AddComponent<ClashMove>(); 
		cm.pos1 = go.transform.localPosition;
		cm.pos2 = go.transform.localPosition;
		cm.pos3 = go.transform.localPosition;
		cm.pos = go.transform.localPosition;
		if(_isGotoLeftMove) {
			// Left move: enters from the right (+300), accelerating leftward, and rebounds 40 to
			// the right of the resting spot.
			cm.pos2.x = cm.pos2.x + 40.0f;
			cm.pos.x = cm.pos.x + 300.0f;
			go.transform.localPosition = cm.pos;
			cm.addSpeed	= -5.0f;
			cm.move2Speed	= 5.0f;
			cm.move3Speed	= 3.0f;
			cm.moveSpeed		= -5.0f;
		}
		else {
			// Right move mirrors every offset and speed sign.
			cm.pos2.x = cm.pos2.x - 40.0f;
			cm.pos.x = cm.pos.x - 300.0f;
			go.transform.localPosition = cm.pos;
			cm.addSpeed	= 5.0f;
			cm.move2Speed	= -5.0f;
			cm.move3Speed	= -3.0f;
			cm.moveSpeed		= 5.0f;
		}
		cm.state	= STATE.STATE_MOVE1;
		cm.isGotoLeftMove	= _isGotoLeftMove;
	}
}
