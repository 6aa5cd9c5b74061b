/*
 * Provides the scrollable, pinch-zoomable town map view. Awake hands this view to the facility and
 * enlivening managers. Start sets the base clipping area, derives the pinch zoom limits from the
 * map size against the screen, and sets the camera clip planes. While a pinch zoom is active,
 * LateUpdate rescales the clipping area to match it. Pinch begin and end switch the outline,
 * dragging and facility clicks off and back on.
 */
using UnityEngine;

[RequireComponent (typeof(UIPinch))]
[ExecuteInEditMode]
public class TownLayerMapView : UIScrollView
{
	[SerializeField]private Camera viewCamera = null;
	[SerializeField]private TownMapObjectManager mapObjectManager = null;
	[SerializeField]private UIDraggablePanel	 draggablePanel   = null;
	
	private UIPinch	pinch = null;
	
	/// <summary>
	/// Base clipping size that every later resize multiplies by the zoom scale. It stays zero until
	/// Start runs, so ResetView relies on Start having run first.
	/// </summary>
	private Vector2	defaultClippingAreaSize = Vector2.zero;
	public UIPinch Pinch
	{
		get { return this.pinch; }
	}
	public Transform MapRoot
	{
		get { return this.UIPanelScript.transform; }
	}
	public Vector2 MapSize
	{
		get { return this.mapObjectManager.MapSize; }
	}
	public Vector2 MapPivotSize
	{
		get { return this.mapObjectManager.MapPivotSize; }
	}
	public TownMapObjectManager MapObjectManager
	{
		get
		{
			return (this.mapObjectManager);
		}
	}
	public Camera ViewCamera
	{
		get { return this.viewCamera; }
	}
	protected override void Awake()
	{
		base.Awake();
		
		this.pinch = base.GetComponent<UIPinch>();
		this.mapObjectManager.FacilityManager.SetMapView(this);
		this.mapObjectManager.EnliveningManager.SetMapView(this);
	}
	private void Start()
	{
		// The clip height is the screen height times CameraScale, rounded down, and the width is
		// fixed at 640.
		float clipHeight = Mathf.Floor(Screen.height * ResolutionSupport.Instance().CameraScale);
		this.defaultClippingAreaSize = new Vector2(640f, clipHeight);
		SetClippingArea(Vector2.zero, this.defaultClippingAreaSize);
		
		float ratio = MapSize.x / MapSize.y;
		float floatScreenRatio = (float)Screen.width / (float)Screen.height;
		// If the map is narrower in aspect than the screen, the width limits the zoom; otherwise
		// the height does. Example: a 1280x1600 map (ratio 0.8) on a 4:3 tablet screen takes the
		// first branch.
		if(ResolutionSupport.Instance().tabletSupport && ratio < floatScreenRatio)
		{
			// タブレットかつ、アスペクト比から見てマップの横の方がはみ出る。
			float ajustScreenWidth = Screen.width * ResolutionSupport.Instance().CameraScale;
			// The maximum zoom fits the map width to the scaled screen width, and the minimum is
			// 80% of that. Example: map width 1280 and scaled width 640 give a maximum of 2 and a
			// minimum of 1.6.
			this.pinch.ZoomScaleMax = this.MapSize.x / ajustScreenWidth;
			this.pinch.ZoomScaleMin = this.pinch.ZoomScaleMax * 0.8f;
		}
		else
		{
			// 縦の方がはみ出る。
			float ajustScreenHeight = Screen.height * ResolutionSupport.Instance().CameraScale;
			this.pinch.ZoomScaleMax = this.MapSize.y / ajustScreenHeight;
			this.pinch.ZoomScaleMin = this.pinch.ZoomScaleMax * 0.8f;
		}
		this.pinch.ResetZoomToMax();
		this.pinch.OnPinchBeganEvent += this.OnPinchBegan;
		this.pinch.OnPinchEndEvent += this.OnPinchEnd;

		// The depth range is the map height plus one, scaled by the UIRoot's z scale when one is
		// found. Example: height 1599 and z scale 0.5 give 800, so the camera sees from -800 to
		// 800.
		float farClipPlane = this.MapSize.y + 1f;
		UIRoot uiRoot = UtilityFunction.findInParents<UIRoot>(this.transform);
		float nearClipPlane = uiRoot != null ? farClipPlane * uiRoot.transform.localScale.z : farClipPlane;
		this.viewCamera.nearClipPlane = -nearClipPlane;
		this.viewCamera.farClipPlane  = nearClipPlane;

		// Move clip panel
		this.FindOutlineObject().transform.SetLocalPositionZ(farClipPlane);
		// The view starts at maximum zoom, so the clipping area starts at its largest size.
		this.AdustClippingAreaSizeByZoomScale(this.pinch.ZoomScaleMax);
	}
	private void LateUpdate()
	{
		if(this.pinch.IsZoom())
		{
			this.AdustClippingAreaSizeByZoomScale(this.pinch.ZoomScale);
		}
	}
	private void OnDestroy()
	{
		// The handlers added in Start are removed here so the pinch component keeps no handlers on
		// a destroyed view.
		this.pinch.OnPinchBeganEvent -= this.OnPinchBegan;
		this.pinch.OnPinchEndEvent -= this.OnPinchEnd;
	}
	public void ResetView()
	{
		// The map objects and zoom are reset first, then the clipping is restored to the default
		// and rescaled to maximum zoom, and then the map root returns to the origin.
		this.mapObjectManager.ResetTownObjects();
		this.pinch.ResetZoomToMax();
		SetClippingArea(Vector2.zero, this.defaultClippingAreaSize);
		this.AdustClippingAreaSizeByZoomScale(this.pinch.ZoomScaleMax);
		this.MapRoot.localPosition = Vector3.zero;
	}
	private void AdustClippingAreaSizeByZoomScale(float i_zoomScale)
	{
		// Example: a 640x1136 default at zoom 1.5 gives 960x1704. RestrictWithinBounds then pulls
		// the content back inside the resized area.
		Vector2 clippingSize = new Vector2(this.defaultClippingAreaSize.x * i_zoomScale, this.defaultClippingAreaSize.y * i_zoomScale);
		this.SetClippingSize(clippingSize);
		this.draggablePanel.RestrictWithinBounds(true);
	}
	private void OnPinchBegan()
	{
		// During a pinch the outline is hidden, dragging is disabled and facility clicks are
		// ignored, so the gesture does not also drag the map or tap a facility. OnPinchEnd undoes
		// all three.
		this.FindOutlineObject().SetActive(false);
		this.draggablePanel.enabled = false;
		this.mapObjectManager.FacilityManager.IgnoreClickAll(true);
	}
	private void OnPinchEnd()
	{
		this.FindOutlineObject().SetActive(true);
		this.draggablePanel.enabled = true;
		this.mapObjectManager.FacilityManager.IgnoreClickAll(false);
	}
}
