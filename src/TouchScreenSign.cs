/*
 * Puts a full-screen touch layer from a Resources prefab under a parent and, after an optional
 * delay, shows a sign panel pinned to the screen bottom. Awake finds or creates the Anchor(Bottom)
 * child, moves the panel under it and registers it with ResolutionSupport, which OnDestroy undoes.
 * It also sizes the collider and starts it disabled. StartSign picks the delay or show state, and
 * Update runs the state machine, whose state methods set Begin and Update delegates. A tap reaches
 * a callback only when StartSign was given one; the callback runs once and the layer then destroys
 * itself.
 */
using System;

using UnityEngine;


/// <summary>
/// 画面タッチを促す、レイヤー.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class TouchScreenSign : MonoBehaviour
{
	// 属性 -------------------------------------
	/// <summary>
	/// ステートマシン制御.
	/// </summary>
	private StateMachine stateMachine = new StateMachine();


	/// <summary>
	/// サインパネル.
	/// </summary>
	[SerializeField] private GameObject signPanelObject;
	
	
	/// <summary>
	/// 下画面固定的制御用オブジェクト.
	/// </summary>
	private GameObject anchorBottomObject = null;


	/// <summary>
	/// サインを表示するまでの時間計測.
	/// </summary>
	private TimeKeeper timeKeeper = null;


	/// <summary>
	/// サインを表示するまでの時間.
	/// </summary>
	private float signStartDelayTime = 0.0f;


	/// <summary>
	/// 画面にタッチが入された時のコールバック.
	/// </summary>
	private Action onTouchedCallback = null;


	// 公開メソッド -------------------------------------
	/// <summary>
	/// 生成.
	/// </summary>
	/// <returns>自身のクラス.</returns>
	/// <param name="i_parent">親になるゲームオブジェクト</param>
	public static TouchScreenSign Create(
		GameObject i_parent
	) {
		// Without a depth, the layer sits at local z 0.
		return Create(
			i_parent,
			0.0f
		);
	}

	/// <summary>
	/// 生成.
	/// </summary>
	/// <returns>自身のクラス.</returns>
	/// <param name="i_parent">親になるゲームオブジェクト</param>
	public static TouchScreenSign Create(
		GameObject i_parent,
		float	   i_z
	) {
		GameObject gameObject = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "prefabs/Common/CommonTouchScreen" ) ) as GameObject;
		gameObject.transform.SetParentNormalize( i_parent.transform );
		gameObject.transform.SetLocalPositionZ( i_z );
	
		// Returns the component on the prefab's root object, so the prefab must carry
		// TouchScreenSign.
		return gameObject.GetComponent<TouchScreenSign>();
	}
	
	
	// private -----------------------------------
	/// <summary>
	/// 起動.
	/// </summary>
	void Awake()
	{
		this.anchorBottomObject = UtilityFunction.findChildGameObject( this.gameObject, "Anchor(Bottom)" );
		if ( this.anchorBottomObject == null )
		{
			this.anchorBottomObject = new GameObject( "Anchor(Bottom)" );
			this.anchorBottomObject.transform.SetParentNormalize( this.transform );
		}
		
		if ( this.signPanelObject != null )
		{
			this.signPanelObject.transform.SetParentNormalize( this.anchorBottomObject.transform );
			this.signPanelObject.SetActive( false );
		}
		
		BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
		// Sized to cover the screen, 640 by 1400, and kept off so taps pass through until
		// StartSign supplies a callback.
		collider.size = new Vector3( 640.0f, 1400.0f );
		collider.enabled = false;
		
		// 下固定.
		ResolutionSupport.entryAnchorBottom( this.anchorBottomObject, true );
	}
	
	
	/// <summary>
	/// 開放.
	/// </summary>
	void OnDestroy()
	{
		if ( this.anchorBottomObject != null )
		{
			// 下固定解除.
			ResolutionSupport.clearAnchorBottom( this.anchorBottomObject );
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		this.stateMachine.Execute();
	}

	/// <summary>
	/// サイン開始.
	/// </summary>
	/// <param name="i_delay">開始までにかかる時間</param>
	/// <param name="i_onTouchedCallback">画面にタッチされた時のコールバック</param>
	public void StartSign(
			float i_delay = 0.0f,
			Action i_onTouchedCallback = null
	) {
		this.onTouchedCallback = i_onTouchedCallback;
		// Without a callback the collider stays as it was, so the sign shows but does not take
		// taps.
		if ( this.onTouchedCallback != null )
		{
			BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
			collider.enabled = true;
		}
		
		this.signStartDelayTime = i_delay;
		// A zero or negative delay shows the sign at once.
		if ( this.signStartDelayTime > 0.0f )
		{
			this.stateMachine.SetState( this.State_SignDelay, true );
		}
		else
		{
			this.stateMachine.SetState( this.State_Sign, true );
		}
	}


	/// <summary>
	/// 削除.
	/// </summary>
	public void Delete()
	{
		Destroy( this.gameObject );
	}

	/// <summary>
	/// クリック.
	/// </summary>
	void OnClick()
	{
		// Guards taps when the collider is still enabled from an earlier StartSign that had a
		// callback.
		if ( this.onTouchedCallback == null )
		{
			return;
		}
		
		this.onTouchedCallback();
		// Cleared before Delete because Destroy takes effect at frame end, so a second click in
		// the same frame does nothing.
		this.onTouchedCallback = null;
		this.Delete();
	}
	
	
	
	/// <summary>
	/// ステート:サインの表示までのディレイ処理.
	/// </summary>
	void State_SignDelay()
	{
		this.stateMachine.Begin = () => {
			this.signPanelObject.SetActive( false );
			// Reuses an existing TimeKeeper so repeated StartSign calls do not stack components.
			this.timeKeeper = this.gameObject.GetComponent<TimeKeeper>();
			if ( this.timeKeeper == null )
			{
				this.timeKeeper = this.gameObject.AddComponent<TimeKeeper>();
			}
			this.timeKeeper.MeasureStart( this.signStartDelayTime, false, null );
		};
		this.stateMachine.Update = () => {
			if ( this.timeKeeper.IsTimeLimit() == false ) {
				return;
			}
			this.stateMachine.SetState( this.State_Sign, true );
		};
	}
	
	/// <summary>
	/// ステート:サインの表示.
	/// </summary>
	void State_Sign()
	{
		// Only Begin is set, so once shown the sign stays until a tap or Delete removes it.
		this.stateMachine.Begin = () => {
			this.signPanelObject.SetActive( true );
		};
	}
}
