/*
 * Serves as the base layer for offline race screens. On Awake it finds the up and bottom anchors,
 * registers them with ResolutionSupport and looks up the 3D and GUI cameras by tag. On destroy it
 * unregisters the anchors unless the application is quitting. Subclasses receive race data through
 * OnReceivedOneRaceData and call CloseLayer to notify subscribers of the public close event.
 */
using UnityEngine;
using System;

public class LayerOfflineRaceBase : LayerBase {

	protected Camera camera3d;
	protected Camera camera2d;
	protected GameObject anchorUp;
	protected GameObject anchorBottom;
	protected OneRaceData oneRaceData;
	
	public event Action OnCloseLayerEvent
	{
		add
		{
			this.onCloseLayerEvent += value;
		}
		remove
		{
			this.onCloseLayerEvent -= value;
		}
	}
	
	protected event Action onCloseLayerEvent;
	
	protected virtual void Awake()
	{		
		this.anchorUp = this.gameObject.FindChildObject("Anchor(Up)");
		this.anchorBottom = this.gameObject.FindChildObject("Anchor(Bottom)");
		
		ResolutionSupport.entryAnchorUp(this.anchorUp, false);
		ResolutionSupport.entryAnchorBottom(this.anchorBottom, false);
		
		// カメラ取得
		GameObject goCamera3d = GameObject.FindGameObjectWithTag("Camera(3D)");
		// The 3D camera is optional here; camera3d stays null when no object carries that tag.
		if(goCamera3d != null)
		{
			this.camera3d = goCamera3d.GetComponent<Camera>();
		}
		
		GameObject goCamera2d = GameObject.FindGameObjectWithTag("Camera(GUI)");
		
		this.camera2d = goCamera2d.GetComponent<Camera>();
	}
	
	protected virtual void OnDestroy() {
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp(this.anchorUp);
			ResolutionSupport.clearAnchorBottom(this.anchorBottom);
		}
	}
	
	public virtual void OnReceivedOneRaceData(OneRaceData i_oneRaceData)
	{
		this.oneRaceData = i_oneRaceData;
	}

	protected void CloseLayer()
	{
		if(this.onCloseLayerEvent != null)
		{
			this.onCloseLayerEvent();
		}
	}
}
