/*
 * Switches between registered layer objects by sliding them along x. Each layer gets a
 * BezierTransformer and is parked at the outside x. SwitchLayer starts a coroutine that slides the
 * active layer out and unfocuses it. It then focuses the next layer, waits until it is ready,
 * slides it in to x 0, disables widgets on every other layer and raises the finished event. Names
 * of layers left are pushed onto a history stack, so BackLayer can return without pushing again.
 * The back button shows only while that history is non-empty and is disabled during a switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// レイヤ切り替え機能
/// 
/// レイヤのインスタンスは
/// プレハブであればObject.Instantiate
/// シーン上オブジェクトの場合直接Inspectorからアタッチしていることを想定し、
/// FindLayerObject等のメソッドにインスタンスを生成したい文字列のPrefab名を渡す
/// </summary>
public class MultiLayerSwitcher : SceneBase
{
	public  float DefaultSwitchTime { get { return this.DEFAULT_SWITCH_TIME; } }
	/// <summary>
	/// Awake copies this into OutsideFixedPositionX, which parking and both slides read afterwards.
	/// </summary>
	private float OUTSIDE_FIXED_POSITION_X = 680.0f;
	/// <summary>
	/// Slide duration passed to the transformers; an immediate switch passes 0 instead.
	/// </summary>
	private float DEFAULT_SWITCH_TIME = 0.3f;
	
	public  float OutsideFixedPositionX { get; set; }
	public GameObject ActiveLayerObject { get; private set; }
	
	[SerializeField] private List<GameObject> layerObjectList = new List<GameObject>();
	[SerializeField] private GameObject backLayerButtonObject;
	public GameObject BackLayerButtonObject {
		get { return this.backLayerButtonObject; }
		set { this.backLayerButtonObject = value; }
	}
	
	/// <summary>
	/// Names of layers left, most recent on top; BackLayer pops from it.
	/// </summary>
	private Stack<string> switchLayerHistory = new Stack<string>();
	
	public event Action OnSwitchStartedEvent {
		add { this.onSwitchStartedEvent += value; }
		remove { this.onSwitchStartedEvent -= value; }
	}
	private event Action onSwitchStartedEvent;
	
	public event Action OnSwitchFinishedEvent {
		add { this.onSwitchFinishedEvent += value; }
		remove { this.onSwitchFinishedEvent -= value; }
	}
	private event Action onSwitchFinishedEvent;
	
	public event Action<GameObject> OnPushButtonBackLayer {
		add
        {
            // Subscriptions are dropped when there is no button object or no UIButtonAction on it.
            // The handler is attached to the button's own event, not stored here.
            if (this.backLayerButtonObject == null) return;
            var button = this.backLayerButtonObject.GetComponent<UIButtonAction>();
            if (button == null) return;
            button.OnInteractionButtonEvent += value;
        }
		remove
        {
            if (this.backLayerButtonObject == null) return;
            var button = this.backLayerButtonObject.GetComponent<UIButtonAction>();
            if (button == null) return;
            button.OnInteractionButtonEvent -= value;
        }
	}
	
	protected virtual void Awake()
	{
		this.OutsideFixedPositionX = this.OUTSIDE_FIXED_POSITION_X;
        // Layers assigned in the Inspector get their transformer here; later layers go through
        // AddLayer.
        layerObjectList.ForEach(x => InitializeAddedLayer(x));
    }
	
	protected virtual void Start()
	{
		// レイヤ切り替え開始直後には戻るボタン操作を受け付けないようにする
		this.onSwitchStartedEvent += () => {
			// The back button is disabled when a switch starts and re-enabled when it finishes.
			this.EnableBackButton(false, true);
		};
		
		this.onSwitchFinishedEvent += () => {
			this.EnableBackButton(true, true);
		};
	}
	
	/// <summary>
	/// 対象のレイヤをAddする
	/// </summary>
	/// <param name="i_prefabPath"></param>
	public GameObject AddLayer(string i_prefabPath)
	{
		var newObject = this.CreateLayer(i_prefabPath);
		if(newObject == null) return null;
		
		// Instantiated objects carry a "(Clone)" suffix in their name, so the duplicate check and
		// later lookups use that name. A name already registered makes this return null.
		if(this.FindLayerObject(newObject.name) != null) return null;
		
		this.InitializeAddedLayer(newObject);
		this.layerObjectList.Add(newObject);
		
		return newObject;
	}
	
	public GameObject AddLayer(GameObject i_layerObject)
	{
		if(this.FindLayerObject(i_layerObject.name) != null) return null;
		
		this.InitializeAddedLayer(i_layerObject);
		this.layerObjectList.Add(i_layerObject);
		
		return i_layerObject;
	}
	
	private void InitializeAddedLayer(GameObject i_layerObject)
	{
		var transformer = i_layerObject.AddComponent<BezierTransformer>();
		transformer.transformTarget 	      = i_layerObject.transform;
		transformer.isLoop 				      = false;
		transformer.autoStart 			      = false;
		transformer.directionType 		      = BezierTransformer.DIRECTION_TYPE.X;
		transformer.transformType 		      = BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION;
		transformer.pointX.point_0        	  = this.OutsideFixedPositionX;
		// Both the transformer's start point and the real position are set to the outside x, so
		// the layer begins parked there.
		i_layerObject.transform.SetLocalPositionX(this.OutsideFixedPositionX);
	}
	
	private GameObject CreateLayer(string i_layerName)
	{
		var layer = UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/" + i_layerName)) as GameObject;
		if(layer == null) return null;
		
		layer.transform.SetParentNormalize(this.transform);
		
		return layer;
	}
	
	/// <summary>
	/// 前のレイヤに進む
	/// </summary>
	public void AdvanceLayer(string i_layerName, bool i_appendHistory = true, bool i_immediately = false)
	{
		this.SwitchLayer(i_layerName, i_appendHistory, i_immediately);
	}
	
	/// <summary>
	/// 後のレイヤに戻る
	/// </summary>
	public void BackLayer(bool i_immediately = false)
	{
		if(this.switchLayerHistory.Count <= 0) return;
		
		// The popped name is switched to without pushing, so going back does not grow the history.
		this.SwitchLayer(this.switchLayerHistory.Pop(), false, i_immediately);
	}
	
	private class SwitchLayerPhaseData
	{
		public string nextLayerName = string.Empty;
		public bool   appendHistory = true;
		public bool   immediately;
	}
	
	public void SwitchLayer(string i_layerName, bool i_appendHistory, bool i_immediately)
	{
		var data = new SwitchLayerPhaseData();
		data.nextLayerName = i_layerName;
		data.appendHistory = i_appendHistory;
		data.immediately   = i_immediately;
		
		StartCoroutine(this.SwitchLayerPhase(data));
	}
	
	/// <summary>
	/// 指定されたレイヤ名を持つオブジェクトを返す
	/// </summary>
	public GameObject FindLayerObject(string i_layerName)
	{
		// Compares exact object names and returns the first match, or null.
		return this.layerObjectList.Find(x => x.name == i_layerName);
	}
	
	public GameObject FindLayerObject<T>() where T : LayerBase
	{
		return this.layerObjectList.Find(x => x.GetComponent<T>() != null);
	}
	
	public T FindLayerComponent<T>() where T : LayerBase
	{
		var layerObject = this.FindLayerObject<T>();
		if(layerObject == null) return null;
		
		return layerObject.GetComponent<T>();
	}
	
	public List<T> FindLayerComponents<T>() where T : LayerBase
	{
		// Holds one entry per layer, with null where a layer lacks T; the list is not filtered.
		var componentList = this.layerObjectList.Select(x => x.GetComponent<T>()).ToList();
		
		return componentList;
	}
	
	private IEnumerator SwitchLayerPhase(SwitchLayerPhaseData i_data)
	{
		BezierTransformer activeLayerTransformer = null;
		// Captured before any yield, so the layer being left can be unfocused after its slide.
		var activeLayer = this.ActiveLayerObject == null
			? null
			: this.ActiveLayerObject.GetComponent<LayerBase>();
		
		var transformTime = 0.0f;
		if(!i_data.immediately)
		{
			transformTime = this.DEFAULT_SWITCH_TIME;
		}
		
		var nextLayerObject = this.FindLayerObject(i_data.nextLayerName);
		// An unknown name ends the switch before any event fires or the history changes.
		if(nextLayerObject == null) yield break;
		
		if(this.onSwitchStartedEvent != null) this.onSwitchStartedEvent();
		
		// Example: switching from A to B pushes "A"; BackLayer later pops "A" and switches with
		// appendHistory false.
		if(i_data.appendHistory && 
		   	this.ActiveLayerObject != null)
		{
			this.switchLayerHistory.Push(this.ActiveLayerObject.name);
		}
		
		if(this.backLayerButtonObject != null)
		{
			// Visibility follows the history count after this switch's push, before any sliding.
			this.backLayerButtonObject.SetActive(this.switchLayerHistory.Count <= 0 ? false : true);
		}
		
		if(this.ActiveLayerObject != null)
		{
			activeLayerTransformer 				  = this.ActiveLayerObject.GetComponent<BezierTransformer>();
			// The leaving layer slides from x 0 to the outside x; with immediately set, the
			// duration is 0.
			activeLayerTransformer.pointX.point_0 = 0.0f;
			activeLayerTransformer.pointX.point_1 = this.OutsideFixedPositionX;
			activeLayerTransformer.pointX.point_2 = this.OutsideFixedPositionX;
			activeLayerTransformer.StartTransform(transformTime, true);
			while(!activeLayerTransformer.IsTransformFinished())
			{
				yield return null;
			}
		}
		
		
		if(activeLayer != null) activeLayer.onUnfocus();
		this.ActiveLayerObject = nextLayerObject;
	    // The next layer's widgets are enabled before focus and the slide-in, so it is visible
	    // while moving.
	    UtilityNGUI.EnableInUIWidgets(this.ActiveLayerObject, true);
		
		activeLayer = this.ActiveLayerObject.GetComponent<LayerBase>();
		activeLayer.onFocus();
		// Waits as many frames as the layer needs to report IsReadyFocus.
		while(!activeLayer.IsReadyFocus)
		{
			yield return null;
		}
				
		activeLayerTransformer 		          = this.ActiveLayerObject.GetComponent<BezierTransformer>();
		activeLayerTransformer.pointX.point_0 = this.OutsideFixedPositionX;
		activeLayerTransformer.pointX.point_1 = 0.0f;
		activeLayerTransformer.pointX.point_2 = 0.0f;
		activeLayerTransformer.StartTransform(transformTime, true);
		while(!activeLayerTransformer.IsTransformFinished())
		{
			yield return null;
		}

        // Widgets of every other layer are disabled only after the new layer has finished sliding
        // in.
        foreach(var layerObject in this.layerObjectList)
        {
            if(layerObject == this.ActiveLayerObject) continue;
            UtilityNGUI.EnableInUIWidgets(layerObject, false);
        }
		
        activeLayer.OnFinishedSwitchLayer();

        if(this.onSwitchFinishedEvent != null) this.onSwitchFinishedEvent();
		
		yield return null;
	}
	
	public void EnableBackButton(bool i_enable, bool i_immediate)
	{
		UtilityNGUI.EnableUIButton(this.backLayerButtonObject, i_enable, i_immediate);
	}
	
	public void DeleteLayerHistory()
	{
		// Replaces the history with an empty stack; the back button's visibility is updated on the
		// next switch.
		this.switchLayerHistory = new Stack<string>();
	}
}
