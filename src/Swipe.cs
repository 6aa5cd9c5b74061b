/*
 * Drags this object horizontally with a finger and, when idle and fixFlag is set, eases it toward
 * the nearest multiple of fixInterval a few units per frame. Update switches on touchFlag: idle
 * waits for a touch whose y lies strictly between touchLimmitUp and touchLimmitBottom, then
 * records the start point and the panel's x. While dragging, x is set to that saved x plus the
 * horizontal distance moved, until release. Touch coordinates come from ResolutionSupport, chosen
 * by anchor, and isSwipe tells callers a drag from a tap.
 */
using UnityEngine;

public class Swipe : MonoBehaviour {

	public enum Anchor{
		UP,
		CENTER,
		BOTTOM
	};
	private bool		touchFlag;
	private Vector2		startPos;
	private Vector2		lastPos;
	private float		panelPosX;
	public Anchor		anchor=Anchor.CENTER;
	public float		touchLimmitUp=0.0f;
	public float		touchLimmitBottom=960.0f;
	public float		fixInterval=640.0f;	//1パネルの大きさ
	public int			itemCount=2;		//パネルの数
	public bool			fixFlag=false;		//パネルを整列させるかの判定

	void Start () {

	}

	void Update () {
		if(!touchFlag){
			if(ResolutionSupport.checkTouch()){
				Vector2 touchPos=getTouchPosition();

				if(touchLimmitUp < touchPos.y && touchPos.y < touchLimmitBottom){
					touchFlag =true;
					startPos=touchPos;
					lastPos=touchPos;
					panelPosX=transform.localPosition.x;
				}
			}else{
				if(fixFlag){//自動整列
					panelMove();
				}
			}
		}else{
			if(ResolutionSupport.checkTouch()){
				Vector2 touchPos=getTouchPosition();
				lastPos = touchPos;
				Vector2 distance=new Vector2(lastPos.x - startPos.x,lastPos.y - startPos.y);
				Vector2 pos = transform.localPosition;
				// Only x follows the finger, so vertical movement is ignored.
				pos.x=panelPosX + distance.x;
				transform.localPosition=pos;
			}else{
				touchFlag = false;
			}
		}
	}
	//外部からスワイプ中かどうか取得
	public bool isSwipe(){
		bool ret=false;
		if(touchFlag){
			// Motion under 4 units still counts as a tap, so buttons under the panel can react.
			if(Mathf.Abs(lastPos.x - startPos.x) >= 4){
				ret = true;
			}
		}
		return ret;
	}

	//アンカーから座標取得
	private Vector2 getTouchPosition(){
		Vector2 touchPos = new Vector2(0.0f,0.0f);
		switch(anchor){
			case Anchor.UP:
				touchPos = ResolutionSupport.getTouchPosUp();
				break;
			case Anchor.CENTER:
				touchPos = ResolutionSupport.getTouchPos();
				break;
			case Anchor.BOTTOM:
				touchPos = ResolutionSupport.getTouchPosBottom();
				break;
		}	
		return touchPos;
	}
				
	//パネルの整列
	private void panelMove(){

		Vector3 pos = transform.localPosition;

		// C# % keeps the sign of the dividend: with x=-700 and interval 640, mod is -60, and its
		// absolute value 60 is under 320, so x steps +4 toward -640.
		float mod = pos.x % fixInterval;
		float fix = 0.0f;

		// An x within 1 unit of a multiple, and not positive, counts as already aligned and is
		// left alone.
		if(mod<-1.0f ||1.0f<mod || 0.0f<pos.x){
			mod = Mathf.Abs(mod);

			//一定地点以上スワイプしたら
			if(0f < pos.x){
				// Past the first panel, x moves back 12 per frame, or snaps to 0 when within 12.
				if(12.0f < pos.x){
					fix = -12.0f;
				}else{
					fix = -pos.x;
				}
			}else if((itemCount - 1) * fixInterval < -pos.x){
				// With two panels of 640 and x=-700, 640+700 is above -12, so x moves +12 per
				// frame.
				if((itemCount - 1) * fixInterval -pos.x > -12.0f){
					fix = 12.0f;
				}else{
					fix = (itemCount - 1) * fixInterval + pos.x;
				}
			}else if(mod < fixInterval /2.0f){//左横スワイプ
				if( 4.0f < mod){
					fix = 4.0f;
				}else{
					fix = mod;
				}
			}else{//右横スワイプ
				if( 4.0f < fixInterval - mod){
					fix = -4.0f;
				}else{
					fix = -(fixInterval - mod);
				}
			}

			pos.x = pos.x + fix;
			transform.localPosition = pos;
		}
	}	
}
