using System;

using UnityEngine;


/// <summary>
/// 領域タッチ.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButtonMessage))]
public class TouchArea : MonoBehaviour
{
	// 属性 -------------------------------------
	/// <summary>
	/// タッチされた時のイベント.
	/// </summary>
	public event Action OnPushTouchAreaEvent = () => { };
	
	// <summary>
	/// 領域の有効.
	/// </summary>
	public bool IsEnableArea { set { this.GetComponent<BoxCollider>().enabled = value; } }
	
	// <summary>
	/// 親..
	/// </summary>
	public Transform Parent { get; set; }


	// private -----------------------------------
	/// <summary>
	/// 起動.
	/// </summary>
	void Awake()
	{
		// Wires the required button component to call OnPushTouchArea on this object, so no
		// inspector setup is needed.
		UIButtonMessage button = this.GetComponent<UIButtonMessage>();
		button.target = this.gameObject;
		button.functionName = "OnPushTouchArea";
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		if (this.Parent == null) {
			return;
		}
		
		// Cancels the parent's offset each frame so the area stays at the parent's origin while
		// the parent scrolls.
		this.transform.localPosition = -this.Parent.localPosition;
	}


	/// <summary>
	/// 領域タッチ.
	/// </summary>
	void OnPushTouchArea()
	{
		// The event starts with an empty handler, so invoking it without subscribers is never a
		// null call.
		this.OnPushTouchAreaEvent();
	}
}
