/*
 * Base for town content layers that belong to a town object and load their data through a
 * connection of type T. Awake turns off pinch zoom globally, plays the Open scale animation and
 * wires the close button. Closing plays the Close animation and then destroys the layer, and
 * OnDestroy turns pinch zoom back on. Subclasses call StartContentsLayerGetConnection and receive
 * the typed result in OnCallbackContentsLayerGetConnection. AssociateTownObjectToLayer stores the
 * town object and passes it to OnAssociatedTownObjectToLayer. The animation presets are built in
 * the constructor and copied onto a transformer by ChangeScreenTransformer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using TownContentsLayer;

/// <summary>
/// The new() constraint lets StartContentsLayerGetConnection build a fresh T for each request.
/// </summary>
public class TownContentsLayerBase<T> : ScrollViewLayer, IAssociate where T : ConnectionBase, new()
{
	/// <summary>
	/// Set only through AssociateTownObjectToLayer.
	/// </summary>
	public TownObjectBase TownObject {
		get;
		private set;
	}
	[SerializeField]
	protected UIButtonMessage		closeButtonMessage;
	[SerializeField]
	protected BezierTransformer		transformer;

	/// <summary>
	/// Replaced by every StartContentsLayerGetConnection call, so it holds only the latest request.
	/// </summary>
	protected T contentsLayerGetConnection;

	public void AssociateTownObjectToLayer (TownObjectBase i_townObject)
	{
		TownObject = i_townObject;

		OnAssociatedTownObjectToLayer(i_townObject);
	}
	/// <summary>
	/// Hook for subclasses. It runs after TownObject is already set, and the base version does
	/// nothing.
	/// </summary>
	protected virtual void OnAssociatedTownObjectToLayer (TownObjectBase i_townObject) {}

	public enum ScreenTransformerState
	{
		Open,
		Close,
		ScreenOutToRight,
		ScreenInFromRight,
	}

	/// <summary>
	/// One animation preset: a transform type plus Bezier points for X and Y.
	/// </summary>
	public class TransformParameter
	{
		public BezierTransformer.TRANSFORM_TYPE transformType;
		public BezierTransformer.Point pointX = new BezierTransformer.Point();
		public BezierTransformer.Point pointY = new BezierTransformer.Point();

		public TransformParameter (BezierTransformer.TRANSFORM_TYPE transformType, BezierTransformer.Point pointX, BezierTransformer.Point pointY)
		{
			this.transformType = transformType;
			this.pointX = pointX;
			this.pointY = pointY;
		}
	}

	/// <summary>
	/// Filled in the constructor with exactly one entry for each ScreenTransformerState value, so
	/// lookups by state always find a preset.
	/// </summary>
	protected Dictionary<ScreenTransformerState, TransformParameter> layerMoveParameter;

	public TownContentsLayerBase() : base()
	{
		// Open and Close animate SCALE on both axes. The two screen moves use LOCAL_POSITION with
		// all-zero Y points, so they move only along X, between 0 and 700.
		var tmp_keyValue = new Dictionary<ScreenTransformerState, TransformParameter> ();
		tmp_keyValue.Add (ScreenTransformerState.Open,
		                  new TransformParameter (BezierTransformer.TRANSFORM_TYPE.SCALE
												, new BezierTransformer.Point (0.01f, 1f, 1f, 0)
												, new BezierTransformer.Point (0.01f, 1f, 1f, 0)));
		tmp_keyValue.Add (ScreenTransformerState.Close,
		                  new TransformParameter (BezierTransformer.TRANSFORM_TYPE.SCALE
												, new BezierTransformer.Point (1f, 1f, 0, 0)
		                                        , new BezierTransformer.Point (1f, 1f, 0, 0)));
		tmp_keyValue.Add (ScreenTransformerState.ScreenOutToRight,
		                   new TransformParameter (BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION
		                                        , new BezierTransformer.Point (0, 700, 700, 0)
		                                        , new BezierTransformer.Point (0, 0, 0, 0)));
		tmp_keyValue.Add (ScreenTransformerState.ScreenInFromRight,
		                   new TransformParameter (BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION
		                                        , new BezierTransformer.Point (700, 700, 0, 0)
		                                        , new BezierTransformer.Point (0, 0, 0, 0)));
		
		layerMoveParameter = tmp_keyValue;
	}

	protected override void Awake()
	{
		base.Awake ();
		
		// UIPinch.Disable is a static flag shared with anything else that sets it, including
		// TownFacilityLvUpEffect. OnDestroy clears it.
		UIPinch.Disable = true;
		
		// With autoStart off, the Open preset plays only because StartTransform is called here.
		if (transformer != null) {
			transformer.autoStart	= false;
			transformer.isPingPong 	= false;

			ChangeScreenTransformer (transformer, ScreenTransformerState.Open);
			transformer.StartTransform ();
		}
		
		// ボタン押下処理の登録
		UtilityNGUI.SetButtonMessageEvent (closeButtonMessage.gameObject, gameObject, OnPushButtonClose, UIButtonMessage.Trigger.OnClick);
	}

	// 初期化.
	protected override void Start()
	{
		base.Start ();

		// anchor objectの親を差し替える.
		if (anchorUpObject != null && transformer != null) {
			// Moving the anchor objects under the transformer makes them scale with the open and
			// close animations. This runs after base.Start.
			anchorUpObject.transform.SetParentNormalize (transformer.transform);
		}
		if (anchorBottomObject != null && transformer != null) {
			anchorBottomObject.transform.SetParentNormalize (transformer.transform);
		}
	}

	// 後始末.
	protected override void OnDestroy()
	{
		base.OnDestroy ();

		// Re-enables the pinch zoom that Awake disabled.
		UIPinch.Disable = false;
	}

	/**
	 *  ボタン押下時のコールバック
	 */
	protected override void OnPushButtonClose()
	{
		SoundManager.playSe (SoundManager.SE.CLOSE);

		Action tmp_callback = delegate {
			Destroy(this.gameObject);
		};

		if (transformer != null) {
			// クローズボタンを押せないように
			UtilityNGUI.EnableUIButtonsInChildren(gameObject, false, true);
			// Destruction is deferred until the Close transform reports completion, through
			// tmp_callback.
			ChangeScreenTransformer (transformer, ScreenTransformerState.Close);
			transformer.StartTransform (tmp_callback);
		} else {
			// Without a transformer there is no animation to wait for, so the layer is destroyed
			// at once.
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The parameter defaults to null and is passed to initSendData unchanged. The callback route
	/// ends in OnCallbackContentsLayerGetConnection.
	/// </summary>
	protected void StartContentsLayerGetConnection(ConnectionBase.SendParameterBase i_parameter = null) {
		contentsLayerGetConnection = new T ();

		contentsLayerGetConnection.initSendData (i_parameter);
		LayerConnection.ConnectionStart (contentsLayerGetConnection, this.ContentsLayerGetConnectionCallback);
	}
	
	void ContentsLayerGetConnectionCallback(HttpConnectionScriptBase i_connection) {
		// The `as` cast passes null to the override if the finished connection isn't a T.
		OnCallbackContentsLayerGetConnection (i_connection as T);
	}
	protected virtual void OnCallbackContentsLayerGetConnection (T i_connection) {
	}
	
	/// <summary>
	/// Works on the transformer that is passed in, not necessarily the field, and copies the
	/// transform type and the first three control points of each axis.
	/// </summary>
	protected void ChangeScreenTransformer (BezierTransformer transformer, ScreenTransformerState moveState)
	{
		transformer.transformType 	= layerMoveParameter [moveState].transformType;
		transformer.pointX.point_0	= layerMoveParameter [moveState].pointX.point_0;
		transformer.pointX.point_1	= layerMoveParameter [moveState].pointX.point_1;
		transformer.pointX.point_2	= layerMoveParameter [moveState].pointX.point_2;
		transformer.pointY.point_0	= layerMoveParameter [moveState].pointY.point_0;
		transformer.pointY.point_1	= layerMoveParameter [moveState].pointY.point_1;
		transformer.pointY.point_2	= layerMoveParameter [moveState].pointY.point_2;
	}
}
