/*
 * Scrolls one label sideways in a repeating cycle. It slides in fast from the start position,
 * holds, drifts out slowly by its own width, waits at the start, and begins again. setText
 * restarts the cycle and recomputes the width that the slide-out phase reads, so text should go
 * through it rather than straight onto the label. Each frame, Update advances one shared timer and
 * derives the label's x position from the current state. With moveFlag off, the label stays at the
 * resting position.
 */
using UnityEngine;

public class InfoWindow : MonoBehaviour {

    [SerializeField]
    private UISprite background;
    public  string   labelObjName = "NaviPanel/Label";
    public  int      textStartPosition = 310;        // テキスト開始位置
    public  int      textAreaLength    = 600;          // テキスト表示領域
    public  bool     moveFlag = true;            // テキストを動かすか
	
	
	// スライドアニメーションの定義
	private const float SLIDE_IN_SPEED  = 512.0f;
	private const float SLIDE_OUT_SPEED = 72.0f;
	private const float STOP_DISPLAY_TIME = 1.0f;
	private const float LOOP_SETUP_TIME   = 1.0f;
	private GameObject StrObj;
	private UILabel Label;
	private float LabelWidth;						// 文字列の横幅
	private float ElapsedTime = 0.0f;
	
	// 表示状態
	private enum eLabelScrollState{
		SlideIn = 0,							// スライドイン状態
		Stop,									// 停止状態
		SlideOut,								// スライドアウト状態
		LoopSetup,								// ループの仕込み
		NotScroll,
	};
	private eLabelScrollState LabelScrollState = eLabelScrollState.SlideIn;
	
	
	// Use this for initialization
	void Awake () {
		// Resolves the label child by path. setText, calcStringWidth and Update all rely on StrObj
		// and Label being found here.
		StrObj = gameObject.transform.Find(labelObjName).gameObject;
		Label = StrObj.GetComponent<UILabel>();
	}
    void OnDestroy()
    {
        UIPanel myPanel = gameObject.GetComponent<UIPanel>();
        if (myPanel != null)
        {
            myPanel.Refresh();
        }
    }

	public float Height {
		get {
            return background.transform.localScale.y;
        }
    }
	
	public void setText(string str)
	{
		ElapsedTime = 0.0f;
		if (moveFlag){
			LabelScrollState = eLabelScrollState.SlideIn;
		}
		else{
			LabelScrollState = eLabelScrollState.NotScroll;
		}
		Label.text = str;
		calcStringWidth();
	}
	
	public string getText()
	{
		return Label.text;
	}
	
	// 文字列の横幅を計算する
	private void calcStringWidth(){
		if (StrObj != null){
            // Width in parent space is the label's relative size times its x scale; for example,
            // 20 units at scale 24 gives 480.
            LabelWidth = Label.relativeSize.x * StrObj.transform.localScale.x;
        }
	}
	
	// Update is called once per frame
	void Update () {
		float posX = 0.0f;
		float moveX = 0.0f;
		
		ElapsedTime += Time.deltaTime;
		
		switch (LabelScrollState){
		case eLabelScrollState.SlideIn:
			{
				moveX = (float)(SLIDE_IN_SPEED * ElapsedTime);
				// Example: at speed 512 with an area of 600, moveX reaches 600 after about 1.17 s.
				// It is then clamped, so the label lands exactly at start minus area.
				if (textAreaLength <= moveX){
					moveX = textAreaLength;
					ElapsedTime = 0.0f;
					LabelScrollState = eLabelScrollState.Stop;
				}
				
				posX = textStartPosition - moveX;
			}
			break;
		case eLabelScrollState.Stop:
			{
				posX = textStartPosition - 1.0f * textAreaLength;
				if (STOP_DISPLAY_TIME < ElapsedTime){
					ElapsedTime = 0.0f;
					LabelScrollState = eLabelScrollState.SlideOut;
				}
			}
			break;
		case eLabelScrollState.SlideOut:
			{
				moveX = (float)(SLIDE_OUT_SPEED * ElapsedTime);
				// The slide-out ends once the label has moved its full width past the resting
				// point; at 72 units per second, a width of 480 takes about 6.7 s.
				if (LabelWidth <= moveX){
					ElapsedTime = 0.0f;
					LabelScrollState = eLabelScrollState.LoopSetup;
				}
				
				posX = textStartPosition - textAreaLength - moveX;
			}
			break;
		case eLabelScrollState.LoopSetup:
			{
				posX = textStartPosition;
				if (LOOP_SETUP_TIME < ElapsedTime){
					ElapsedTime = 0.0f;
					LabelScrollState = eLabelScrollState.SlideIn;
				}
			}
			break;
		case eLabelScrollState.NotScroll:
			{
				posX = textStartPosition + (-1) * textAreaLength;
			}
			break;
		}
		StrObj.transform.localPosition = new Vector3(posX, 0.0f, -1.0f);
    }	
}
