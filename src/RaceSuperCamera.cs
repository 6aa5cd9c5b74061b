/*
 * Keeps a race camera orbiting its target. Each update aims the camera at the target, advances the
 * orbit-movement state and copies the resulting pose onto nakedCamera. The orbit point is derived
 * from the target's yaw plus stickyOrbit, at stickyDistance and stickyHeight. The moveOrbitStart
 * overloads ease the camera toward that point, moveOrbitStartWithJump snaps it there once, and
 * disableMoveOrbit stops any movement.
 */
using UnityEngine;

public class RaceSuperCamera : SuperCamera
{
		private MOVE_ORBIT_STATE moveOrbitState;
		private float moveTargetStickyDistance;
		private float moveTargetStickyHeight;
		/// <summary>
		/// MOVE stays set until disableMoveOrbit is called, while JUMP lasts for a single moveOrbit
		/// call.
		/// </summary>
		private enum MOVE_ORBIT_STATE
		{
				NONE,
				MOVE,
				JUMP
		}
	
	public override void updateMoveAndLookAt()
	{

		if (targetObject != null) {

			if (this.snapToView == false) {
				lookToView();
			}
			else {

				Vector3 rpos = this.targetObject.position;
				Vector3 pos = new Vector3(rpos.x , this.targetObject.position.y , this.targetObject.position.z);

				pos = calculateLookAtOffset(pos);
				gameObject.transform.LookAt(pos);
			}

			moveOrbit();
			
		}
		
		// Runs even when there is no target, so nakedCamera still mirrors the current pose.
		nakedCamera.transform.rotation = gameObject.transform.rotation;
		nakedCamera.transform.position = gameObject.transform.position;

	}

	void moveOrbit(){
		if(targetObject == null){
				return;
		}
		switch (moveOrbitState) {
		case MOVE_ORBIT_STATE.NONE :
				break;
		case MOVE_ORBIT_STATE.MOVE :
				// Covers 10% of the remaining gap on each call, so the camera keeps easing after a
				// moving target for as long as MOVE is set.
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,calculateOrbitNewPosition(), 0.1f);
				break;
		case MOVE_ORBIT_STATE.JUMP :
				gameObject.transform.position = calculateOrbitNewPosition();
				moveOrbitState = MOVE_ORBIT_STATE.NONE;
				break;
		}
	}
	void initTween(){
		moveTargetStickyDistance = 0f;
		moveTargetStickyHeight = 0f;
	}

	//カメラの移動を無視したいときに使う
	public void disableMoveOrbit(){
		initTween();
		moveOrbitState = MOVE_ORBIT_STATE.NONE;
	}

	Vector3 calculateOrbitNewPosition(){
	
			// With yaw 0, stickyOrbit 0 and stickyDistance 5, sin gives an x offset of 0 and cos
			// gives a z offset of 5, so the camera sits 5 units along world +z from the target,
			// stickyHeight above it.
			float radian = (targetObject.transform.eulerAngles.y + stickyOrbit) * Mathf.Deg2Rad;
					
			float xpos = targetObject.transform.position.x + stickyDistance *Mathf.Sin(radian);
			float zpos = targetObject.transform.position.z + stickyDistance *Mathf.Cos(radian);
			float ypos = stickyHeight + targetObject.transform.position.y;	
				
			return new Vector3(xpos,ypos,zpos);	
	}

	public void moveOrbitStart(){
		initTween();
		moveOrbitState = MOVE_ORBIT_STATE.MOVE;
		this.moveOrbit();
	}

	
	
	//パラメータを指定する時に使う
	public void moveOrbitStart(float i_distance ,float i_height){
		moveTargetStickyDistance = i_distance;
		// Reads targetObject without a null check, so a target must already be assigned when this
		// overload is called.
		moveTargetStickyHeight = i_height + targetObject.transform.localPosition.y;
		this.moveOrbitState = MOVE_ORBIT_STATE.MOVE;
		this.moveOrbit();
	}
	public void moveOrbitStartWithJump(){
		this.moveOrbitState = MOVE_ORBIT_STATE.JUMP;
		this.moveOrbit();
	}
	

	
	public bool isMoveOrbit(){
		return !(this.moveOrbitState == MOVE_ORBIT_STATE.NONE);
	}

}
