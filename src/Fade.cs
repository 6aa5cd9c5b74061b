/*
 * Fades a full-screen overlay colour toward a target colour and can call a named method on a
 * GameObject when the fade ends. The static entry points find the Fade on the
 * "Camera(2D)/Camera(GUI)" object, store the callback and call startFade, which sets a per-second
 * colour step. Each repaint adds that step until the alpha gap fits within one step, then snaps to
 * the target and fires the callback. The colour goes to a 1x1 texture and to the Background sprite
 * of a dummy button object that is shown while fading.
 */
using UnityEngine;

/// <summary>
/// Fade gui class.
/// </summary>
public class Fade : MonoBehaviour {

	// Screen fading vars
	private float	            FadeTime;
	private Color               TargetColor = new Color(0, 0, 0, 0);
	private Texture2D           FadeTexture;
	private GUIStyle            BackgroundStyle = new GUIStyle();
	private Color               CurrentScreenOverlayColor = new Color(0, 0, 0, 0);
	private Color               DeltaColor = new Color(0, 0, 0, 0);
	private const int           FadeGUIDepth = -999;

	private GameObject          ButtonDummy;
    private GameObject          background;
    private static Fade         FadeScript;

	private GameObject          CallBackTarget;
    private string              CallBackFunc = "";

	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public static void outStart(Color color , float time, GameObject target = null , string func = "") {

		// フェード時間取得
		Fade SceneFade = Instance();
        SceneFade.CallBackTarget = target;
		SceneFade.CallBackFunc   = func;
		Instance().startFade(color , time);
	}

	/// <summary>
	/// フェードイン開始
	/// </summary>
	public static void inStart() {
		// Fades back to the last target colour with alpha 0, over the last fade time, with no
		// callback. For example, after outStart(black, 0.5) this fades to (0,0,0,0) over 0.5
		// seconds.
		Fade SceneFade = Instance();

		// 透明化
		Color Colorx = new Color(SceneFade.TargetColor.r , SceneFade.TargetColor.g , SceneFade.TargetColor.b , 0);

		// フェード時間取得
		float Timex = SceneFade.FadeTime;

		inStart(Colorx , Timex);
	}

	/// <summary>
	/// フェードイン開始
	/// </summary>
	public static void inStart(Color color , float time, GameObject target = null , string func = "") {
		Fade SceneFade = Instance();
		SceneFade.CallBackTarget = target;
		SceneFade.CallBackFunc   = func;
		Instance().startFade(color , time);
	}

	/// <summary>
	/// フェード中かの確認
	/// </summary>
	/// <returns><c>true</c>, フェード中  <c>false</c> フェード中ではない</returns>
	public static bool isFade()
	{
		Fade SceneFade = Instance();
		// Any alpha above zero counts as fading, so a screen held fully covered after a fade-out
		// also reports true.
		if( SceneFade.CurrentScreenOverlayColor.a > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns>インスタンス</returns>
	private static Fade Instance() {

		// The instance is found once by its object path and cached in the static field, and later
		// calls reuse it.
		if( FadeScript == null )
		{
			GameObject go = GameObject.Find( "Camera(2D)/Camera(GUI)" );
			FadeScript = go.GetComponent<Fade>();
		}

		return FadeScript;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {
		this.FadeTexture = new Texture2D( 1, 1 );
		this.BackgroundStyle.normal.background = this.FadeTexture;

        ButtonDummy = GameObject.Find("Camera(2D)/Camera(GUI)/Button(Dummy)");
        if (ButtonDummy != null)
        {
            background = ButtonDummy.transform.Find("Background").gameObject;
			background.transform.localScale = new Vector3(2048f, 2048f, 1f);
			if (ButtonDummy != null)
            {
                ButtonDummy.SetActive(false);
            }
        }
	}

	/// <summary>
	/// 常時描画
	/// </summary>
	void OnGUI() {

		// The colour advances only on Repaint, because OnGUI can run several times per frame. It
		// advances only while the colour still differs from the target.
		if( Event.current.type == EventType.Repaint && (CurrentScreenOverlayColor != TargetColor) ) 	// フェード中
        {

			// Only alpha is compared, and the fade completes when the remaining alpha gap is no
			// larger than this frame's step. For example, alpha 0.98 heading to 1 with
			// DeltaColor.a 2 and deltaTime 0.016 gives a step of 0.032, so the colour snaps to the
			// target.
			if(Mathf.Abs( CurrentScreenOverlayColor.a - TargetColor.a ) <= Mathf.Abs( this.DeltaColor.a * Time.deltaTime ) )
			{	// フェード完了

				CurrentScreenOverlayColor = TargetColor;
				this.setScreenOverlayColor( CurrentScreenOverlayColor );
				this.DeltaColor = new Color( 0, 0, 0, 0 );
	            // The dummy button object is hidden only when the fade ends at alpha 0.1 or less,
	            // so it stays active after a fade to an opaque colour.
	            if(CurrentScreenOverlayColor.a <= 0.1)
	            {
                    ButtonDummy.SetActive(false);
                }
                // The callback runs only when a non-empty method name was stored. SendMessage
                // looks that name up on CallBackTarget.
                if(CallBackFunc != null && CallBackFunc.CompareTo("") != 0)
                {
                    // 関数実行
                    CallBackTarget.SendMessage(CallBackFunc);
                }
			}
			else
			{
				this.setScreenOverlayColor(CurrentScreenOverlayColor + DeltaColor * Time.deltaTime);
			}
		}
		// The sprite colour is pushed on every GUI event while any alpha remains, not only on
		// repaint.
		if( CurrentScreenOverlayColor.a > 0 )
		{
			NGUISupport.changeSpriteColor(background , CurrentScreenOverlayColor);
		}
	}

	/// <summary>
	/// フェードカラーセット
	/// </summary>
	/// <param name="newScreenOverlayColor">セットカラー.</param>
	private void setScreenOverlayColor(Color newScreenOverlayColor) {
		this.CurrentScreenOverlayColor = newScreenOverlayColor;
		this.FadeTexture.SetPixel( 0, 0, this.CurrentScreenOverlayColor );
		this.FadeTexture.Apply();
	}

	/// <summary>
	/// フェード処理開始
	/// </summary>
	/// <param name="color"> フェード先の色.</param>
	/// <param name="time"> フェードにかかる時間.</param>
	private void startFade(Color color , float time) {

		// フェード時間設定
		this.FadeTime = time;
		this.TargetColor = color;

		// フェード時間が測定不能な場合
		if(time <= 0)
		{
			// A time of zero or less applies the colour at once and fires the callback
			// immediately, which also avoids dividing by zero below.
			setScreenOverlayColor(color);
			ButtonDummy.SetActive(false);
            if(CallBackFunc != null && CallBackFunc.CompareTo("") != 0)
            {
                // 関数実行
                CallBackTarget.SendMessage(CallBackFunc);
            }
            return;
		}

		// DeltaColor is the change per second. For example, going from clear (0,0,0,0) to black
		// (0,0,0,1) over 0.5 seconds gives an alpha step of 2 per second.
		DeltaColor = ( TargetColor - CurrentScreenOverlayColor ) / time;
        ButtonDummy.SetActive(true);
	}
}
