/*
 * Shows banners side by side in a clipped panel that drags horizontally, one background width
 * apart, with one light per banner marking the shown one. Reception, or direct AddBanner calls,
 * supply banners from an asset bundle key, a texture plus JSON, or a texture plus action
 * parameter; the bundle path loads asynchronously and re-enters AddBanner. A state machine ticked
 * in Update holds the shown banner for stayTime and then slides to the next one, wrapping around
 * at the end. A drag switches to manual mode, which picks the nearest banner once dragging stops
 * and slides there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// スライドしてライトで教えて的なのが乗ってるバナー class.
/// </summary>
[RequireComponent(typeof(TimeKeeper))]
public class UISlideBanner : MonoBehaviour
{
	/// <summary>
	/// Binds to one UISlideBanner, routes its click action to the overridable OnClickAction here
	/// and forwards each Regist overload to AddBanner or ReleaseBanner; a null banner leaves it
	/// unbound.
	/// </summary>
	public class Reception
	{
		protected UISlideBanner slideBanner = null;

		public Reception(UISlideBanner i_slideBanner)
		{
			if(i_slideBanner == null)
			{
				return;
			}

			slideBanner = i_slideBanner;

			slideBanner.OnClickAction = OnClickAction;
		}

		public void Regist(JSONObject i_json)
		{
			slideBanner.AddBanner(
				GetAssetBundleKeyFromJson(i_json),
				i_json
			);
		}

		public void Regist(UnityEngine.Texture i_texture, JSONObject i_json)
		{
			slideBanner.AddBanner(i_texture, i_json);	
		}

		public void Regist(UnityEngine.Texture i_texture, UIBanner.ActionParameter i_parameter)
		{
			slideBanner.AddBanner(i_texture, i_parameter);
		}

		public void Unregist()
		{
			slideBanner.ReleaseBanner();
		}

		/// <summary>
		/// Override to read the bundle key from another field; by default it is the asset_name
		/// string, or empty if that is missing.
		/// </summary>
		protected virtual string GetAssetBundleKeyFromJson(JSONObject i_json)
		{
			return JsonUtility.getByJsonToString(i_json, "asset_name", string.Empty);
		}

		protected virtual void OnClickAction(UIBanner.ActionParameter i_actionParameter)
		{
		}
	}

	/// <summary>
	/// Fraction of a banner width that the leftover part of a drag must reach to count as one more
	/// banner; with a width of 600 the border is 120.
	/// </summary>
	private const float FILLRATE_SLIDE_ANCHOR = 0.2f;

	[SerializeField]
	private UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	[SerializeField]
	private UISprite background = null;

	[SerializeField]
	private Transform lightRoot = null;

	[SerializeField]
	private string bannerPrefabPath = string.Empty;

	[SerializeField]
	private string bannerLightPrefabPath = string.Empty;

	/// <summary>
	/// Seconds each automatic slide takes.
	/// </summary>
	[SerializeField]
	private float slideTime = 0.2f;

	/// <summary>
	/// Seconds a banner stays shown before the next one slides in.
	/// </summary>
	[SerializeField]
	private float stayTime = 5f;

	private UIDraggablePanel draggablePanel = null;

	private TimeKeeper timeKeeper = null;

	private UnityEngine.Object bannerPrefabResource = null;

	private UnityEngine.Object bannerLightPrefabResource = null;

	/// <summary>
	/// Index of the shown banner, shared by the lights, the click-action routing and the slide
	/// target; the modulo arithmetic in the states keeps it within 0..count-1.
	/// </summary>
	private int showIndex = 0;

	/// <summary>
	/// One page width, taken from the background's x scale: banner i sits at x = i * slideValue,
	/// and showing it means moving the panel to -i * slideValue.
	/// </summary>
	private float slideValue = 0;

	/// <summary>
	/// This list and bannerLightList grow and clear together, so index i of each refers to the same
	/// banner.
	/// </summary>
	private List<UIBanner> bannerList = new List<UIBanner>();
	
	private List<UIBannerLight> bannerLightList = new List<UIBannerLight>();

	private StateMachine stateMachine = new StateMachine();


	public bool IsBannerEmpty
	{
		get { return (this.bannerList.Count <= 0); }
	}

	/// <summary>
	/// Only settable from outside; AddBanner hands it to each new banner, and the stay state then
	/// routes it to the shown banner alone.
	/// </summary>
	public Action<UIBanner.ActionParameter> OnClickAction
	{
		private get;
		set;
	}

	//===================================================================
	/// <summary>
	/// Awake.
	/// </summary>
	//===================================================================
	protected virtual void Awake()
	{
		this.timeKeeper = base.GetComponent<TimeKeeper>();
		this.slideValue = this.background.transform.localScale.x;

		// Creates the draggable, clipping panel that parents every banner. Its clip window matches
		// the background size, its scale limits dragging to x, and momentum keeps it moving after
		// release.
		var pannelTransform = new GameObject("Pannel");
		pannelTransform.layer = this.gameObject.layer;
		pannelTransform.transform.SetParentNormalize(this.transform);

		this.draggablePanel = pannelTransform.AddComponent<UIDraggablePanel>();
		this.draggablePanel.panel.clipping = this.clipping;
		this.draggablePanel.panel.clipRange = new Vector4(
			0f, 0f, 
			this.background.transform.localScale.x, 
			this.background.transform.localScale.y
		);
			
		this.draggablePanel.scale = new Vector3(1f, 0f, 0f);
		this.draggablePanel.dragEffect = UIDraggablePanel.DragEffect.Momentum;
		
		// Each prefab is loaded once here and then instantiated for every banner and light.
		this.bannerPrefabResource = Resources.Load(this.bannerPrefabPath);
		this.bannerLightPrefabResource = Resources.Load(this.bannerLightPrefabPath);
	}

	//===================================================================
	/// <summary>
	/// Start.
	/// </summary>
	//===================================================================
	protected void Start()
	{
		// With no banners yet the component idles; the first AddBanner moves it to the stay state.
		if(this.IsBannerEmpty)
		{
			this.stateMachine.SetState(State_Idle);
		}
	}

	//===================================================================
	/// <summary>
	/// On destroy.
	/// </summary>
	//===================================================================
	protected virtual void OnDestroy()
	{
		this.bannerPrefabResource = null;
	}
	
	//===================================================================
	/// <summary>
	/// Update.
	/// </summary>
	//===================================================================
	protected virtual void Update()
	{
		this.stateMachine.Execute();
	}

	//===================================================================
	/// <summary>
	/// Adds the banner.
	/// </summary>
	/// <param name="i_assetBundleKey">.</param>
	/// <param name="i_json">.</param>
	//===================================================================
	public void AddBanner(string i_assetBundleKey, JSONObject i_json)
	{
		//ロードする
		SceneManager.Instance.nowLoadingStart();

		// The finished load is delivered by name to OnLoadedBannerAssetBundle on this object, with
		// the JSON carried under the Json key; the loading indicator started above is ended there.
		var callback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnLoadedBannerAssetBundle");

		callback.Parameter.Add("Json", i_json);

		AssetBundleManager.Instance.AssetLoad(i_assetBundleKey, callback);
	}

	//===================================================================
	/// <summary>
	/// Raises the loaded banner asset bundle event.
	/// </summary>
	/// <param name="i_parameter">.</param>
	//===================================================================
	private void OnLoadedBannerAssetBundle(Dictionary<string, object> i_parameter)
	{
		SceneManager.Instance.nowLoadingEnd();

		var bundle = (UnityEngine.AssetBundle)i_parameter["Asset"];
		// The first asset in the bundle is taken as the banner texture.
		var texture = bundle.LoadAsset(bundle.GetAllAssetNames()[0], typeof(Texture)) as Texture;
		texture.hideFlags = HideFlags.None;

		this.AddBanner(texture, (JSONObject)i_parameter["Json"]);
	}
	
	//===================================================================
	/// <summary>
	/// Adds the banner.
	/// </summary>
	/// <param name="i_texture">.</param>
	/// <param name="i_json">.</param>
	//===================================================================
	public void AddBanner(Texture i_texture, JSONObject i_json)
	{
		this.AddBanner(i_texture, JsonToActionParameter(i_json));
	}

	//===================================================================
	/// <summary>
	/// Adds the banner.
	/// </summary>
	/// <param name="i_texture">.</param>
	/// <param name="i_parameter">.</param>
	//===================================================================
	public void AddBanner(Texture i_texture, UIBanner.ActionParameter i_parameter)
	{
		// The first banner starts the stay cycle; later ones are appended without changing state.
		if(this.IsBannerEmpty)
		{
			this.stateMachine.SetState(this.State_Stay);
		}

		var banner = GameObjectExtension.InstantiateWithoutClone(
			this.gameObject,
			this.bannerPrefabResource
		);

		// Names get a 1-based suffix, so the third banner ends in _3.
		banner.name = banner.name + "_" + (this.bannerList.Count + 1);
		banner.transform.SetParentNormalize(this.draggablePanel.transform);
		// Removes the prefab's own UIPanel so the banner is drawn under the draggable panel
		// created in Awake.
		UnityEngine.Object.Destroy(banner.GetComponent<UIPanel>());

		var bg = new GameObject("Background");
		bg.AddComponent<UITexture>();
		bg.transform.SetParentNormalize(banner.transform);
		bg.transform.localScale = this.background.transform.localScale;
		
		var lightObject = GameObjectExtension.InstantiateWithoutClone(
        	this.gameObject,
        	this.bannerLightPrefabResource
		);
		
		lightObject.transform.SetParentNormalize(this.lightRoot);
		var light = lightObject.GetComponent<UIBannerLight>();
		light.Light = UIBannerLight.LightState.Off;

		// status set
		var uiBanner = banner.GetComponent<UIBanner>();
		uiBanner.OnClickAction = this.OnClickAction;
		uiBanner.Apply(i_texture, i_parameter);
		uiBanner.Size = bg.transform.localScale;
		uiBanner.ColideSize = bg.transform.localScale;
		// Banners are laid out to the right, one background width apart: with a width of 600 the
		// third one sits at x 1200.
		banner.transform.localPosition = 
			new Vector3(this.background.transform.localScale.x * this.bannerList.Count, 0, 0);

		this.bannerList.Add(uiBanner);
		this.bannerLightList.Add(light);

		// Re-lights the current index, so the new light stays off unless it belongs to the shown
		// banner.
		this.SwitchLight(this.showIndex);
	}
	
	//===================================================================
	/// <summary>
	/// Releases all banners and resets the panel position.
	/// </summary>
	//===================================================================
	public void ReleaseBanner()
	{
		// Resets the clip offset and both panel transforms to x 0 before clearing, so the next
		// first banner, placed at x 0, is in view.
		var clipRange = 
			this.draggablePanel.panel.clipRange;

		clipRange.x = 0f;
		this.draggablePanel.panel.clipRange = clipRange;

		this.draggablePanel.panel.cachedTransform.SetLocalPositionX(0f);
		this.draggablePanel.transform.SetLocalPositionX(0f);
		
		this.showIndex = 0;
		this.stateMachine.SetState(State_Idle);

		this.bannerList.ForEach(x => Destroy(x.gameObject));
		this.bannerList.Clear();
	
		this.bannerLightList.ForEach(x => Destroy(x.gameObject));
		this.bannerLightList.Clear();
	}

	//===================================================================
	/// <summary>
	/// Converts the json to an action parameter.
	/// </summary>
	/// <returns>The action parameter.</returns>
	/// <param name="i_json">.</param>
	//===================================================================
	protected virtual UIBanner.ActionParameter JsonToActionParameter(JSONObject i_json)
	{
		var parameter = new UIBanner.ActionParameter();
		parameter.title = JsonUtility.getByJsonToString(i_json, "title_name", string.Empty);
		parameter.url = JsonUtility.getByJsonToString(i_json, "url", string.Empty);
		parameter.queryJson = JsonUtility.getByJsonToJSONObject(i_json, "parameter");

		return parameter;
	}

	//===================================================================
	/// <summary>
	/// Determines if is drag any banner.
	/// </summary>
	//===================================================================
	private bool IsDragAnyBanner()
	{
		if(this.bannerList == null)
		{
			return false;
		}
		
		foreach(var item in this.bannerList)
		{
			if(item.IsDrag == false)
			{
				continue;
			}
			
			return true;
		}
		
		return false;
	}
	
	//===================================================================
	/// <summary>
	/// Switchs the light.
	/// </summary>
	/// <param name="i_index">.</param>
	//===================================================================
	private void SwitchLight(int i_index)
	{
		// Exactly one light is on when i_index is in range; an out-of-range index turns them all
		// off.
		for(var i=0; i<this.bannerLightList.Count; i++)
		{
			var light = this.bannerLightList[i];
			
			if(i == i_index)
			{
				light.Light = UIBannerLight.LightState.On;
			}
			else
			{
				light.Light = UIBannerLight.LightState.Off;
			}
		}
	}

	//===================================================================
	/// <summary>
	/// State_Idle.
	/// </summary>
	//===================================================================
	private void State_Idle()
	{
	}

	//===================================================================
	/// <summary>
	/// State_AutoSwitching.
	/// </summary>
	//===================================================================
	private void State_AutoSwitching()
	{
		// Start and target are captured when the state is entered, so showIndex must already hold
		// the destination. Example: width 600 and index 2 give a target of -1200; wrapping from
		// the last banner to 0 slides back across all of them.
		var panelTransform = this.draggablePanel.panel.cachedTransform;

		var advancedTime = 0f;
		var startX = panelTransform.localPosition.x;
		var targetX = (this.slideValue * this.showIndex) * -1f;

		this.stateMachine.Begin = () => 
		{
			// Clears the draggable panel's momentum before the scripted slide begins.
			this.draggablePanel.momentumAmount = 0f;
		};
		
		this.stateMachine.Update = () => 
		{
			if(this.IsBannerEmpty)
			{
				this.stateMachine.SetState(this.State_Idle);
				return;
			}

			advancedTime += Time.deltaTime;
			
			// Progress runs from 0 to 1 over slideTime, and the stay state resumes once it reaches
			// 1.
			var time = Mathf.Clamp01(advancedTime / this.slideTime);
			var pos = UtilityMathFunction.QuadraticBezier(startX, targetX, targetX, time);
			
			panelTransform.transform.SetLocalPositionX(pos);
			var clipRange = this.draggablePanel.panel.clipRange;
			// The clip offset is the negative of the panel offset, which keeps the clipped window
			// over the background while the panel moves.
			clipRange.x = -pos;
			this.draggablePanel.panel.clipRange = clipRange;

			if(time >= 1f)
			{
				this.stateMachine.SetState(this.State_Stay);
			}
		};
	}

	//===================================================================
	/// <summary>
	/// State_ManualSwitching.
	/// </summary>
	//===================================================================
	private void State_ManualSwitching()
	{	
		// The border is 20% of a width; basePoint is where the panel sat while the current banner
		// was shown.
		var border = this.slideValue * FILLRATE_SLIDE_ANCHOR;
		var basePoint = (this.slideValue * this.showIndex) * -1f;

		this.stateMachine.Update = () => 
		{
			if(this.IsBannerEmpty)
			{
				this.stateMachine.SetState(this.State_Idle);
				return;
			}

			// No target is chosen until no banner is being dragged.
			if(this.IsDragAnyBanner())
			{
				return;
			}

			var diff = 
				basePoint - this.draggablePanel.transform.localPosition.x;

			var distanceFromBasePoint = Mathf.Abs(diff);
			// Counts whole widths dragged, plus one if the remainder reaches the border. Example:
			// width 600, index 1 (base -600), panel at -780 gives diff 180 and floor 0, and 180 ≥
			// 120 adds one step for index 2; at -650 the remainder 50 falls short and the panel
			// slides back.
			var multiple = Mathf.FloorToInt(distanceFromBasePoint / this.slideValue);
			multiple = (
				distanceFromBasePoint % this.slideValue >= border) ? 
				multiple + 1 : multiple;

			// A positive diff means the panel moved left, toward later banners.
			if(diff > 0)
			{
				this.showIndex = (this.showIndex + multiple) % this.bannerList.Count;
			}
			else if(diff < 0)
			{
				// Adding the count before the second modulo keeps the index non-negative, because
				// C# % keeps the sign. Example: index 0, one step back and 3 banners give (-1 + 3)
				// % 3 = 2.
				this.showIndex = 
					((this.showIndex - multiple) % this.bannerList.Count + this.bannerList.Count) % this.bannerList.Count;
			}

			this.stateMachine.SetState(this.State_AutoSwitching);
		};

		this.stateMachine.End = () => 
		{
			// The lights follow the chosen index when this state ends.
			this.SwitchLight(this.showIndex);
		};
	}
	
	//===================================================================
	/// <summary>
	/// State_Stay.
	/// </summary>
	//===================================================================
	private void State_Stay()
	{
		this.stateMachine.Begin = () => 
		{
			// Only the shown banner gets the click action; the timer then counts stayTime.
			for(var i=0; i<this.bannerList.Count; i++)
			{
				var banner = this.bannerList[i];

				if(i == this.showIndex)
				{
					banner.OnClickAction = this.OnClickAction;
				}
				else
				{
					banner.OnClickAction = null;
				}
			}
		
			this.timeKeeper.MeasureStart(this.stayTime);
		};

		this.stateMachine.Update = () => 
		{
			if(this.IsBannerEmpty)
			{
				this.stateMachine.SetState(this.State_Idle);
				return;
			}

			if(!this.IsDragAnyBanner())
			{
				if(!this.timeKeeper.IsTimeLimit())
				{
					return;
				}

				// Advances with wrap-around: with 3 banners, index 2 goes to 0.
				this.showIndex = (this.showIndex + 1) % this.bannerList.Count;
				this.stateMachine.SetState(this.State_AutoSwitching);
			}
			else
			{
				// Any drag during the stay hands control to manual switching.
				this.stateMachine.SetState(this.State_ManualSwitching);
			}
		};

		this.stateMachine.End = () => 
		{
			// Clears every click action until the next stay gives one back to the shown banner.
			this.bannerList.ForEach(x => x.OnClickAction = null);
			this.SwitchLight(this.showIndex);
		};
	}
}
