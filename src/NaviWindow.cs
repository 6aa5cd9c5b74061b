/*
 * Shows a paged message window with a character face, a blinking next-page cursor and an optional
 * callback. setText loads one or more pages, changeLabel draws a page and decides whether the
 * cursor blinks and the button shows, pushButton moves to the next page and notifies the caller,
 * and Update blinks the cursor while later pages remain.
 */
using UnityEngine;

public class NaviWindow : MonoBehaviour {
    #region 定数・列挙子

    /// <summary>
    /// Frames counted between cursor toggles while waiting on a page.
    /// </summary>
    private const int CURSOR_COUNT_TIME = 10;

    #endregion

    #region 変数

    private string[] Comment;
    /// <summary>
    /// Target and FuncName are set by setCallBack; FuncName is sent to Target on each button press.
    /// </summary>
    private GameObject Target;
    /// <summary>
    /// コールバック先で呼ぶ関数名
    /// </summary>
    private string FuncName;

    private int NowPage;
    private bool WaitFlag;

    // Cursor変数
    private int CursorCount;
    private GameObject CursorObject;
    private bool CursorFlag;

    private GameObject ButtonObject;

    #endregion

    /// <summary>
    /// Awake needs children with these exact names under this transform.
    /// </summary>
    void Awake ( ) {

        Comment = new string[3];
        WaitFlag = false;

        CursorFlag = false;
        CursorObject = this.transform.Find ( "Sprite (CommonMessageCursor)" ).gameObject;
        CursorObject.SetActive ( false );

        ButtonObject = this.transform.Find ( "Button" ).gameObject;
    }

    void Start ( ) {

        CursorFlag = false;
    }

    void Update ( ) {

        if ( WaitFlag ) {
            CursorCount++;
            // The count restarts at 0, so with a limit of 10 the cursor flips on every eleventh
            // frame.
            if ( CursorCount > CURSOR_COUNT_TIME ) {
                CursorCount = 0;
                if ( CursorFlag ) {
                    CursorObject.SetActive ( false );
                }
                else {
                    CursorObject.SetActive ( true );
                }
                CursorFlag = !CursorFlag;
            }
        }
    }

    public void pushButton ( ) {

        Debug.Log ( "navi window   push button" );
        // The page advances first; past the last page nothing is redrawn.
        NowPage++;
        if ( NowPage < Comment.Length ) {
            changeLabel ( Comment , NowPage );
        }

        //  コール元に通知
        if ( FuncName != null && FuncName.CompareTo ( string.Empty ) != 0 ) {

            Debug.Log ( "navi window   call back = " + FuncName );
            Target.SendMessage ( FuncName );

        }

        //  クローズ
        if ( FuncName != null && FuncName.CompareTo ( string.Empty ) != 0 ) {
            // With a callback the cursor hides one press past the last page; for 3 pages that is
            // the third press, NowPage 3.
            if ( NowPage == Comment.Length ) {
                CursorObject.SetActive ( false );
            }
        }
        else if ( NowPage == Comment.Length - 1 ) {
            CursorObject.SetActive ( false );
        }

    }

    /// <summary>
    /// メッセージ設定
    /// </summary>
    /// <param name="str"></param>
    public void setText ( string str ) {

        // A single string becomes a one-page array, so page 0 is the last page and the cursor does
        // not blink.
        Comment = new string[1];
        Comment[ 0 ] = str;
        NowPage = 0;

        changeLabel ( Comment , 0 );
    }

    /// <summary>
    /// メッセージ設定
    /// </summary>
    /// <param name="str"></param>
    public void setText ( string[] str ) {

        Comment = str;
        NowPage = 0;

        changeLabel ( Comment , 0 );
    }

    /// <summary>
    /// コール先設定
    /// ウインドウ閉じるときに呼ぶ
    /// </summary>
    /// <param name="inTarget"></param>
    public void setCallBack ( GameObject inTarget , string inFuncName ) {

        Target = inTarget;
        FuncName = inFuncName;
    }

    public void setFace ( string faceName ) {

        // The face is swapped by sprite name and resized to the sprite's pixel size.
        GameObject FaceObj = this.transform.Find ( "Sprite(CommentChara)" ).gameObject;
        UISprite sprite = FaceObj.GetComponent<UISprite>();
        sprite.spriteName = faceName;
        sprite.MakePixelPerfect ( );


    }

    private void changeLabel ( string[] str , int page ) {

        GameObject LabelObj = this.transform.Find ( "Label(Comment)" ).gameObject;
        UILabel label = LabelObj.GetComponent<UILabel>();
        label.text = str[ page ];

        // Earlier pages blink the cursor and show the button; the last page shows the cursor
        // steadily and hides the button.
        if ( page < str.Length - 1 ) {
            WaitFlag = true;
            CursorCount = 0;
            CursorObject.SetActive ( true );
            CursorFlag = true;
            ButtonObject.SetActive ( true );
        }
        else {
            WaitFlag = false;
            CursorObject.SetActive ( true );
            CursorFlag = true;
            ButtonObject.SetActive ( false );
        }
    }
}
