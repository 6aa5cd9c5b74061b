/*
 * Fits a 640x960 design layout to the screen, working in design units. Each LateUpdate, unless
 * locked, it sets the orthographic size and CameraScale from the ratio of design size to screen
 * size. It then computes how far the extra height beyond 960, capped at 1400, reaches above and
 * below. Registered top and bottom anchor objects are moved to that offset, adjusted by the status
 * bar or bottom safe-area height. Static helpers find the instance on the "Camera(2D)/Camera(GUI)"
 * object and expose touch state, scaled touch positions and bar heights that are set from outside.
 * When tablet support is off, OnGUI draws black frame bars around the design area.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 解像度サポートクラス.
/// </summary>
public class ResolutionSupport : MonoBehaviour {

	/// <summary>
	/// Reference layout size in design units; the camera scale and the slide values are measured
	/// against these.
	/// </summary>
	public const float DEFAULT_WIDTH = 640;
	public const float DEFAULT_HEIGHT = 960;
    /// <summary>
    /// dispHeight is capped at this value, so on very tall screens the height beyond it adds no
    /// further slide.
    /// </summary>
    public const float LIMIT_HEIGHT = 1400; // この値以上は上下端をカットしない

	public bool tabletSupport = false;	// タブレット対応するかどうか
	public bool updateLock = false;	// アップデートをロックしているかどうか
	/// <summary>
	/// While updateLock is set, LateUpdate skips the layout pass only once updateLockWait is 0. A
	/// positive wait lets the pass keep running and counts down by one each LateUpdate.
	/// </summary>
	public int updateLockWait = 0;	// アップデートロックの待ち

	private static ResolutionSupport Script;

	/// <summary>
	/// Half of the extra design-unit height beyond 960, recomputed by changeCameraScaleAndAnchor.
	/// </summary>
	public float SlideCount; // スライドカウント
    public float AnchorUpSlideValue { get; private set; } // アンカー上スライド値
    public float AnchorBottomSlideValue { get; private set; } // アンカー下スライド値
    private float statusBarHeight; // ステータスバー幅
    private float safeAreaTopHeight; // セーフエリア上高さ
    private float safeAreaBottomHeight; // セーフエリア下高さ

    private Texture2D FrameTexture;	// ウィンドウ外描画用のフレームテクスチャ
	private const int FrameGUIDepth = -1000;	// フレームのGUI深度

	/// <summary>
	/// Each list holds GameObjects that are repositioned on every layout pass. The entry methods
	/// check Contains first, so the same object is never stored twice.
	/// </summary>
	private System.Collections.ArrayList AnchorUpList = new System.Collections.ArrayList(); // 上アンカーを使用するオブジェクト
	private System.Collections.ArrayList AnchorBottomList = new System.Collections.ArrayList(); // 下アンカーを使用するオブジェクト

    // カメラスケール
    // たとえばユニット1/120と仮定して、640x960の場合、表示は指定した座標は解像度に依存しないため、
    // ここで計算された座標x=640×１/120=5.333333となる
    // 逆を返した場合はいわゆる座標を変えるとサイズに影響が出る
    // 例えばこの場合はサイズ変えないで座標を変えるような感じ
    public float CameraScale = 1.0f;

	// タッチが解除されたかどうか
	bool touchStateFlag;
	/// <summary>
	/// Set by LateUpdate when the previous frame was touched and this one is not. It holds until
	/// the next LateUpdate, so callers in between see the release.
	/// </summary>
	bool touchReleaseFlag;

	/// <summary>
	/// ステータスバーを隠す、表示する
	/// </summary>
	/// <param name="i_flag">バーを隠す場合true</param>
	public static void statusbarHidden(bool i_flag)
	{
	}

	/// <summary>
	/// スライドカウントを返す.
	/// </summary>
	public static float getSlideCount()
	{
		ResolutionSupport res = Instance();
		return res.SlideCount;
	}

    /// <summary>
    /// アンカー上追加
    /// </summary>
    /// <param name="obj">対象オブジェクト</param>
    /// <param name="duplicateParentCheck">親のオブジェクトが既に登録済みかを確認するか</param>
	/// <remarks>■ duplicateParentCheckについて
	///  例 C_player_object(子)
	///  　 〜 chara_object
	///  　 　 〜 cbody_object
	///  　 　 　 〜 witch_object
	///  　 　 　 　 〜 Gimmick_24_10_1_object(MOrange)
	///  　 　 　 　 　 〜 downArea_24_10_1_object
	///  　 　 　 　 　 　 〜 firelongdown_3_object
	///  　 　 　 　 　 　 〜 fl3_cover_01_object(親)
	///  　 　 　 　 　 　 　 〜 fl3_up_in_obj [fl3_up_in](Script1)
	///  　 　 　 　 　 　 　 〜 fl3_up_out_obj [fl3_up_out](Script1)
	///  「C_player_object」を登録すると、 〜以下の子オブジェクトにもResolutionSupport.entryAnchorUpで登録できてしまう。
	///  これを防ぐため、一度登録したら以下全ての子オブジェクトを登録されないようにしたかった。
	///  しかし、子＜＜親、も同様に動いてほしい。
	///  例）「fl3_cover_01_object」を登録した後「C_player_object」を登録したい
	///  	 	 〜fl3_up_in_obj、　〜fl3_up_out_objの親が登録済み。
	///  	 	 →今回の変更では、ここで 〜fl3_up_in_objと〜fl3_up_out_objから親「C_player_object」の確認
	///  	 	 (この場合「fl3_cover_01_object」、　〜「fl3_up_in_obj [fl3_up_in]」, 〜「fl3_up_out_obj [fl3_up_out]」)
	///  	 	 をループで確認。
	///  
	///  　 　 　 　 　 　 〜 fl3_up_mae_sabu_warp_obj [fl3_up_in_srt](Script1)
	///  　 　 　 　 　 　 〜 fl3_up_sita_mae_warp_obj [fl3_up_out_srt](Script1)
	///  　 　 　 　 　 　 〜 fl3_01 (Script1)
	///  　 　 　 　 　 　 〜 fl3_02 (Script1)
	///  　 　 　 　 　 　 〜 fl3_start_line_obj(Script1)
	///  　 　 　 　 　 　 〜 fl3_copy_rect01_obj
	///  </remarks>	
	public static void entryAnchorUp(GameObject obj, bool duplicateParentCheck = false) {
        if (obj == null)
		{
			return;
		}
		ResolutionSupport res = Instance();
		if ( res.AnchorUpList.Contains(obj) )
		{
			return;
		}
		
		// With duplicateParentCheck, the object is skipped if any ancestor returned by
		// UtilityFunction.getParents is already registered. Each ancestor's name is logged along
		// the way.
		if (duplicateParentCheck)
		{	// 親のオブジェクトが登録済みなら処理終わり
			var parentsList = UtilityFunction.getParents(obj);

			foreach (var parent in parentsList)
			{
				Debug.Log(parent.name);
				if (res.AnchorUpList.Contains(parent))
				{
					return;
				}
			}
		}

		res.AnchorUpList.Add( obj );	// 登録

		// The object is placed at the current slide at once instead of waiting for the next
		// LateUpdate. Its local x and z are set to 0.
		obj.transform.localPosition = new Vector3( 0 , res.AnchorUpSlideValue , 0 );
	}

    /// <summary>
    /// アンカー下追加
    /// </summary>
    /// <param name="obj">対象オブジェクト</param>
    /// <param name="duplicateParentCheck">親のオブジェクトが既に登録済みかを確認するか一度加算したら最後まで影響する</param>
	/// <remarks>■ duplicateParentCheckについて<see cref="entryAnchorUp"/></remarks>
	public static void entryAnchorBottom(GameObject obj, bool duplicateParentCheck = false) {
        if (obj == null)
		{
			return;
		}
		ResolutionSupport res = Instance();
		if ( res.AnchorBottomList.Contains(obj) )
		{
			return;
		}

		if (duplicateParentCheck)
		{	// 親のオブジェクトが登録済みなら処理終わり
			var parentsList = UtilityFunction.getParents(obj);

			foreach(var parent in parentsList)
			{
				Debug.Log(parent.name);
				if (res.AnchorBottomList.Contains(parent))
				{
					return;
				}
			}
		}
		res.AnchorBottomList.Add( obj );
		// Like the top anchor, except the object uses the bottom slide value.
		obj.transform.localPosition = new Vector3( 0 , res.AnchorBottomSlideValue , 0 );
	}
	
    /// <summary>
    /// アンカー上追加解除
    /// </summary>
    /// <param name="obj">対象オブジェクト</param>
	public static void clearAnchorUp(GameObject obj)
	{
        if (obj == null)
		{
			return;
		}
		ResolutionSupport res = Instance();
		// Removing an object that is not registered leaves the list unchanged.
		res.AnchorUpList.Remove(obj);
	}
	
    /// <summary>
    /// アンカー下追加解除
    /// </summary>
    /// <param name="obj">対象オブジェクト</param>
    public static void clearAnchorBottom(GameObject obj)
	{
        if (obj == null)
		{
			return;
		}
		ResolutionSupport res = Instance();
		res.AnchorBottomList.Remove(obj);
	}
	
	/// <summary>
	/// アンカー登録解除をすべて行う.
    /// シーン遷移時のチェック忘れによるバグ対策
	/// </summary>
	public static void clearAnchorAll()
	{
		ResolutionSupport res = Instance();
		// Empties both anchor lists in one call.
		res.AnchorUpList.Clear();
		res.AnchorBottomList.Clear();
	}
	
	/// <summary>
	/// タッチしているか調べる
	/// </summary>
	/// <returns><c>true</c>, タッチしていたら, <c>false</c> 以外ならこちら,</returns>
	public static bool checkTouch() {
		bool ret = false;
		// A touch or a held left mouse button both count.
		if( Input.touchCount > 0 )
		{
			ret = true;
		}
		if( Input.GetMouseButton(0) )
		{
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// タッチが解除されたかどうか.
	/// </summary>
	/// <returns><c>true</c>, タッチしていた場合　<c>false</c> それ以外.</returns>
	public static bool checkTouchRelease() {
		ResolutionSupport res = Instance();
		// Returns the flag computed in LateUpdate, not a fresh input check.
		return res.touchReleaseFlag;
	}

	/// <summary>
	/// タッチポジションを取得する　そのまま
	/// </summary>
	/// <returns>タッチポジションが入っているが、タッチしていない場合は0がはいるようにしている.</returns>
	public static Vector2 getTouchPos() {
		ResolutionSupport res = Instance();
		Vector2 touchPos = new Vector2( 0 , 0 );
		bool flag = false;

        if (Input.touchCount > 0)
        {
            touchPos = Input.GetTouch(0).position;
            flag = true;
        }

        // When both are present, the mouse position overwrites the touch position.
        if (Input.GetMouseButton(0))
        {
            touchPos = Input.mousePosition;
            flag = true;
        }

        if (flag)
        {
            // Only real input is scaled into design units; with no input the result stays (0,0).
            touchPos *= res.CameraScale;
        }

		return touchPos;
	}

	/// <summary>
	/// タッチポジションを取得する　上アンカー用
	/// </summary>
	/// <returns>タッチポジションが入っているが、タッチしていない場合は0がはいるようにしている.</returns>
	public static Vector2 getTouchPosUp() {
		ResolutionSupport res = Instance();
		Vector2 touchPos = getTouchPos();
        // Adds SlideCount, so with a slide of 213 a touch at y 100 reads as 313 for top-anchored
        // content.
        touchPos.y += res.SlideCount;
		return touchPos;
    }

	/// <summary>
	/// タッチポジションを取得する　下アンカー用
	/// </summary>
	/// <returns>タッチポジションが入っているが、タッチしていない場合は0がはいるようにしている.</returns>
	public static Vector2 getTouchPosBottom() {
		Vector2 touchPos = getTouchPos();
		return touchPos;
	}

	/// <summary>
	/// ステータスバーの高さを取得
	/// </summary>
	/// <returns>ステータスバーの高さ</returns>
	public static float getStatusBarHeight() {
		ResolutionSupport res = Instance();

		float ret = 0;
        // Outside the iPhone player this returns 0. For example, on an iPhone with status 40, safe
        // top 88 and CameraScale 0.5, it returns 88 × 0.5 = 44.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			// セーフエリアがステータスバーの表示高さより大きい時はセーフエリアを優先する
			// ※　0.0.1初期は余白を含めて取得できていた為、その対策を実施。
			//  　　開発ディスプレイで不具合となったため、余白が取れるように変更。
			ret = res.statusBarHeight < res.safeAreaTopHeight ? res.safeAreaTopHeight : res.statusBarHeight;
			ret *= res.CameraScale;
        }
        return ret;
	}

    /// <summary>
    /// ボトムバーの高さを取得
    /// </summary>
    /// <returns>ボトムバーの高さ</returns>
    public static float getBottomBarHeight()
    {
        ResolutionSupport res = Instance();

        float ret = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Like the status bar height, this is nonzero only on the iPhone player and is scaled
            // into design units.
            ret = res.safeAreaBottomHeight;
            ret *= res.CameraScale;
        }
        return ret;
    }

	/// <summary>
	/// ステータスバーの高さをプラグインとともに設定
	/// </summary>
	/// <param name="height">高さ</param>
	public static void setStatusBarHeight(float height)
	{
		ResolutionSupport res = Instance();
		res.statusBarHeight = height;
	}

    /// <summary>
    /// セーフエリア上の高さをプラグインとともに設定
    /// </summary>
    /// <param name="height">高さ</param>
    public static void setSafeAreaTopHeight(float height)
    {
        ResolutionSupport res = Instance();
        res.safeAreaTopHeight = height;
    }

    /// <summary>
    /// セーフエリア下の高さをプラグインとともに設定
    /// </summary>
    /// <param name="height">高さ</param>
    public static void setSafeAreaBottomHeight(float height)
    {
        ResolutionSupport res = Instance();
        res.safeAreaBottomHeight = height;
    }

    // インスタンス取得
    public static ResolutionSupport Instance() {
		// The instance is cached only after a successful find. If the object is missing, this
		// returns null and searches again on the next call.
		if( Script == null )
		{
			GameObject go = GameObject.Find( "Camera(2D)/Camera(GUI)" );
			if( go )
			{
				Script = go.GetComponent<ResolutionSupport>();
			}
		}
		return Script;
	}

	void Awake() {
		// フレーム用のテクスチャを設定
		FrameTexture = new Texture2D( 1, 1, TextureFormat.ARGB32, false );
		// Opaque black 1x1 texture that OnGUI stretches into the frame bars.
		FrameTexture.SetPixel( 0, 0, new Color(0f, 0f, 0f, 1f));
		FrameTexture.Apply();
	}

	// 常時描画
	void LateUpdate() {
		// アップデートスルーかどうか
		bool updateThrough = false;

		// アップデートが止まっている場合で、ウェイト状態でない
		if( this.updateLock && this.updateLockWait == 0 )
		{
			// アップデートスルーで実行
			updateThrough = true;
		}

		// アップデートを通す場合
		if( updateThrough == false )
		{
			// 解像度サポート実行
			this.changeCameraScaleAndAnchor();
		}

		// ウェイト中なら減らす
		if( 0 < this.updateLockWait )
		{
			// The wait counts down even while no lock is set.
			this.updateLockWait--;
		}

		touchReleaseFlag = false;
		// A release is detected by comparing the previous frame's touch state with the current
		// one, so it is true only on a touched-to-untouched change.
		if( touchStateFlag && !checkTouch() )
		{
			touchReleaseFlag = true;
		}

		touchStateFlag = checkTouch();
	}

	/// <summary>
	/// カメラスケールとアンカーの変更
	/// </summary>
	public void changeCameraScaleAndAnchor() {
		// 一度カメラスケールアップデートをしておく
		this.UpdateCameraScale();

		// Screen height expressed in units where the width is 640. For example, 1080x2340 gives
		// 640/1080×2340 ≈ 1386.7, which leaves a slide of (1386.7−960)/2 ≈ 213.3.
		float dispHeight = DEFAULT_WIDTH / Screen.width * Screen.height;
		if (dispHeight > LIMIT_HEIGHT) {
			dispHeight = LIMIT_HEIGHT;
		}

        // 上下スライド数算出
		float slideCnt = (dispHeight - DEFAULT_HEIGHT) / 2;
		// タブレット対応がオフの場合
		if (!this.tabletSupport && slideCnt < 0) {
			// Without tablet support, shorter screens get no negative slide. For example, 768x1024
			// gives 853.3 and a slide of −53.3, which is clamped to 0.
			slideCnt = 0;
		}
		this.SlideCount = slideCnt;

		float statusHeight = ResolutionSupport.getStatusBarHeight();
		float bottomHeight = ResolutionSupport.getBottomBarHeight();
		// Top anchors move up by the slide and down by the status bar, and bottom anchors move
		// down by the slide and up by the bottom bar. For example, 213.3 − 44 = 169.3.
		this.AnchorUpSlideValue = this.SlideCount - statusHeight;
		this.AnchorBottomSlideValue = (-this.SlideCount) + bottomHeight;

		// 上アンカー用のスライド値で通知
		foreach (GameObject obj in this.AnchorUpList)
		{
			// Every registered object is repositioned on each pass, so later slide changes reach
			// them.
			obj.transform.localPosition = new Vector3(0 , this.AnchorUpSlideValue , 0);
		}

		// 下アンカー用のスライド値で通知
		foreach (GameObject obj in this.AnchorBottomList)
		{
			obj.transform.localPosition = new Vector3(0 , this.AnchorBottomSlideValue , 0);
		}
	}

	/// <summary>
	/// Changes the tablet support.
	/// </summary>
	/// <param name="tabletSupportFlag">Tablet support flag.</param>
	/// <param name="isTranslucent">画面半透明にするかどうか</param>
	public void changeTabletSupport( bool tabletSupportFlag, bool isTranslucent = false)
    {
		ResolutionSupport res = Instance();
		res.tabletSupport = tabletSupportFlag;

        // Recomputes the camera scale straight away instead of waiting for the next LateUpdate
        // pass.
        UpdateCameraScale();
    }

    /// <summary>
    /// カメラの表示スケール更新
    /// </summary>
	private void UpdateCameraScale() {

		// 一度カメラスケールアップデートをしておく
		float scaleRateWidth  = DEFAULT_WIDTH  / Screen.width;
		float scaleRateHeight = DEFAULT_HEIGHT / Screen.height;
		// With tablet support the width ratio is always used.
		float baseScaleRate = scaleRateWidth;

		// 一度カメラスケールアップデートをしておく
		if( this.tabletSupport == false )
		{
            // 高さのスケールが小さければ小さい方を
            if (scaleRateWidth > scaleRateHeight )
            {
                baseScaleRate = scaleRateWidth;
            }
            else
            {	// 幅のスケールが小さければ小さい方を
                // Without tablet support the larger ratio wins, which is the more limiting screen
                // dimension. For example, 1080x2340 gives 0.593 against 0.410, so 0.593 is used,
                // and 768x1024 gives 0.833 against 0.938, so 0.938 is used.
                baseScaleRate = scaleRateHeight;
            }
        }

        Camera cameraC = gameObject.GetComponent<Camera>();
        // Requires a Camera component on this same GameObject.
        cameraC.orthographicSize = baseScaleRate;

        // スケール記事
        CameraScale = baseScaleRate;
	}

	void OnGUI() {
		// 基本枠表示
		if( this.tabletSupport == false )
		{
            GUI.depth = FrameGUIDepth;

            float w = Screen.width / 2f;
            float h = Screen.height / 2f;

            // Half the design width and half the height limit, converted to screen pixels. For
            // example, at 768x1024 with scale 0.9375 the half width is 341.3 against a half screen
            // of 384, which leaves side bars about 42.7 pixels wide.
            float width  = DEFAULT_WIDTH  / 2 / CameraScale;
            float height = LIMIT_HEIGHT / 2 / CameraScale;
            // Gaps under one pixel are not drawn, and the side bars are drawn only on Repaint
            // events.
            if (w - width >= 1 && Event.current.type.Equals(EventType.Repaint))
            {
                GUI.DrawTexture(new Rect(0, 0, w - width, Screen.height), FrameTexture, ScaleMode.StretchToFill, false);
                GUI.DrawTexture(new Rect(w + width, 0, Screen.width, Screen.height), FrameTexture, ScaleMode.StretchToFill, false);
            }
			// Top and bottom bars appear only when the screen is taller than 1400 design units at
			// the current scale.
			if( h - height >= 1)
			{
                GUI.DrawTexture(new Rect(0, 0, Screen.width, h - height), FrameTexture, ScaleMode.StretchToFill, false);
                GUI.DrawTexture(new Rect(0, h + height, Screen.width, Screen.height), FrameTexture, ScaleMode.StretchToFill, false);
			}
        }
	}

	/// <summary>
	///  Debug
	/// </summary>
	void OnDrawGizmos() {
		// エディタ時はサイズを無理やり表示させる / ビルド時は消す
		if( !Application.isPlaying )
		{
			// Outlines the 640x960 design area around the origin in the editor when not playing.
			Gizmos.DrawWireCube( Vector3.zero , new Vector2( DEFAULT_WIDTH , DEFAULT_HEIGHT ) );
		}
	}
}
