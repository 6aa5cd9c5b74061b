/*
 * Shows a large horse model in the farm dress-up view and moves it to whichever place is active.
 * Each Place owns a root object and a list of waypoint nodes, and all places share the one
 * HorseViewer and WayPoint held by this component. Awake initializes every registered place, which
 * hides its root. SwitchPlace then unapplies the old place, returns the waypoint to the world
 * transform, and applies the new place. Applying shows the new place's root and reparents the
 * waypoint under it. Update is forwarded each frame to the active place only.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmDressUpBigHorse : FarmDressUpEffectBase
{
	public class Place
	{
		[SerializeField] protected Transform root;

		protected HorseViewer bigHorseViewer;
		protected WayPoint    bigHorseWayPoint;

		[SerializeField] private float horseScale = 1.0f;
		[SerializeField] protected List<WayPointNode> bigHorseWaypointNodes = new List<WayPointNode>();

		/// <summary>
		/// Must run before Apply, since Apply and Unapply use the viewer and waypoint stored here.
		/// </summary>
		virtual public void Initialize(HorseViewer i_bigHorseViewer, WayPoint i_bigHorseWayPoint)
		{
			this.bigHorseViewer     = i_bigHorseViewer;
			this.bigHorseWayPoint   = i_bigHorseWayPoint;

			this.Activate(false);
		}

		virtual public void Apply(External i_external)
		{
			this.Activate(true);

			// Reparenting before scaling makes horseScale a local scale under this place's root; a
			// value of 2.0 doubles the horse relative to the root.
			this.bigHorseWayPoint.transform.SetParent(this.root);
			this.bigHorseWayPoint.transform.localScale = new Vector3(horseScale, horseScale, horseScale);
		}

		virtual public void Unapply()
		{
			this.Activate(false);
		}

		virtual public void Update()
		{
		}

		protected void Activate(bool i_activate)
		{
			// A place with no root assigned is never shown or hidden, but the rest of Apply and
			// Unapply still runs.
			if(this.root == null){ return; }
			this.root.gameObject.SetActive(i_activate);
		}
	}

	[System.Serializable]
	public class FarmPlace : Place
	{
		private FarmPlaceExternal external;

		override public void Apply(External i_external)
		{
			base.Apply(i_external);

			this.external = i_external as FarmPlaceExternal;

			// With no nodes, the waypoint keeps its current position and rotation; otherwise it is
			// aligned to the first node and reset onto it.
			if(this.bigHorseWaypointNodes.Count > 0){
				WayPointNode wayPointNode = this.bigHorseWaypointNodes[0];

				this.bigHorseWayPoint.transform.localRotation = wayPointNode.transform.localRotation;
				this.bigHorseWayPoint.Reset(wayPointNode);
			}
		
			this.bigHorseViewer.PlayAnimationRandom();
		}
	}

	[System.Serializable]
	public class StablesPlace : Place
	{
		private StablesPlaceExternal external;

		[SerializeField] private HorseViewer.AnimationInformation moveAnimation = new HorseViewer.AnimationInformation();

		override public void Apply(External i_external)
		{
			base.Apply(i_external);
		
			this.external = i_external as StablesPlaceExternal;

			this.bigHorseWayPoint.transform.SetParent(this.root);

			this.bigHorseViewer.AddAnimation(this.moveAnimation);
			// Apply adds these handlers and Unapply removes them, so every Apply must be matched
			// by one Unapply before the next Apply on this place.
			this.bigHorseViewer.OnPlayRandamAnimation += this.OnPlayRandamAnimationEvent;

			this.bigHorseWayPoint.OnFinishedInterporate += this.OnFinishedInterporateEvent;

			if(this.bigHorseWaypointNodes.Count > 0){
				WayPointNode wayPointNode = this.bigHorseWaypointNodes[0];

				this.bigHorseWayPoint.transform.localRotation = wayPointNode.transform.localRotation;
				this.bigHorseWayPoint.Reset(wayPointNode);
			}
		
			this.bigHorseViewer.PlayAnimationRandom();
		}

		override public void Unapply()
		{
			base.Unapply();

			this.bigHorseViewer.OnPlayRandamAnimation -= this.OnPlayRandamAnimationEvent;
			this.bigHorseWayPoint.OnFinishedInterporate -= this.OnFinishedInterporateEvent;

			this.bigHorseViewer.RemoveAnimation(this.moveAnimation.name);
		}

		override public void Update()
		{
			// A zero direction gives nothing to face, so the current heading is kept.
			if(Vector3.zero.Equals(this.bigHorseWayPoint.DirectionVector)){ return; }

			// RotateTowards limits the turn to FOWARD_TURN_SPEED radians per second. At 60 frames
			// per second that is 0.05 radians a frame, so the horse turns gradually instead of
			// snapping.
			Vector3 direction = Vector3.RotateTowards(this.bigHorseViewer.transform.forward, this.bigHorseWayPoint.DirectionVector, FOWARD_TURN_SPEED * Time.deltaTime, 0.0f);
			this.bigHorseViewer.transform.forward = direction;
		}

		private void OnPlayRandamAnimationEvent(string i_animationName)
		{
			// Movement starts only when the randomly chosen animation is the registered move
			// animation, so the waypoint travels while that animation plays.
			if(i_animationName != this.moveAnimation.name) return;

			this.bigHorseWayPoint.TransitionSettingToSpeedControl(MOVE_SPEED);
			this.bigHorseWayPoint.StartTransition();
		}

		private void OnFinishedInterporateEvent()
		{
			// Ending a move picks a fresh random animation and resets the waypoint. Together with
			// OnPlayRandamAnimationEvent, this forms a loop in which the horse alternates between
			// other animations and moves.
			this.bigHorseViewer.PlayAnimationRandom();
			this.bigHorseWayPoint.Reset();
		}
	}

	// status.
	private const float    FOWARD_TURN_SPEED = 3.0f;
	private const float    MOVE_SPEED        = 2.0f;
	
	// 変数.
	[SerializeField] private Transform         world;
	[SerializeField] private WayPoint          bigHorseWayPoint;
	[SerializeField] private HorseViewer       bigHorseViewer;

	[SerializeField] private FarmPlace         farm;
	[SerializeField] private StablesPlace      stables;

	private Dictionary<FarmDressUpDirector.PlaceType, Place> places   = new Dictionary<FarmDressUpDirector.PlaceType, Place>();
	private Place                                            currentPlace;

	protected override void Awake()
	{
		this.places.Add(FarmDressUpDirector.PlaceType.Farm   , this.farm);
		this.places.Add(FarmDressUpDirector.PlaceType.Stables, this.stables);

		// initialize.
		foreach(KeyValuePair<FarmDressUpDirector.PlaceType, Place> place in this.places){
			place.Value.Initialize(this.bigHorseViewer, this.bigHorseWayPoint);
		}

		this.bigHorseViewer.LoadToSetBodyAndMarkTexture("Horse_body_bandage_03_00", string.Empty, null);
	}

	protected override void Start()
	{
		// 実寸サイズ、後に実装予定の親のScaleの影響を受けないようにする対策.
		Vector3 scale = this.world.lossyScale;
		// Sets world's local scale to the inverse of its world scale. Example: with a parent scale
		// of 2 and a local scale of 1, lossyScale is 2, so local becomes 0.5 and the world scale
		// ends at 1.
		this.world.localScale = new Vector3(1.0f / scale.x, 1.0f / scale.y, 1.0f / scale.z);
	}

	protected override void Update()
	{
		if(this.currentPlace != null){
			this.currentPlace.Update();
		}
	}

	public override void SwitchPlace(FarmDressUpDirector.PlaceType i_placeType, FarmDressUpEffectBase.External i_external)
	{
		Place place = null;
		if(!this.places.TryGetValue(i_placeType, out place)){ return; }

		// Switching to the already active place does nothing, which also stops Apply from
		// subscribing its handlers a second time.
		if(this.currentPlace == place){ return; }

		if(this.currentPlace != null){
			this.currentPlace.Unapply();
			
			// ウェイポイントの親子関係を戻しておく.
			this.bigHorseWayPoint.transform.SetParent(this.world.transform);
		}

		this.currentPlace = place;
		this.currentPlace.Apply(i_external);
	}

}
