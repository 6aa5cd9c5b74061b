/*
 * A ScriptableObject that maps each facility id to an Appearance, which sets up an NGUI sprite for
 * a given level or for the disabled state and can add a looping level animation. Callers go
 * through ApplyLvAppearance or ApplyDisableAppearance. These find the Appearance with a matching
 * id and do nothing when none exists. Each apply step checks its atlas, sprite name and sprite
 * lookup before touching the target, so missing data leaves the sprite as it was. Release unloads
 * the sprite material of the base atlas of every Appearance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Town facility asset data bank.
/// </summary>
public class TownFacilityAssetDataBank : ScriptableObject
{
	/// <summary>
	/// The facility asset data bank key format.
	/// </summary>
	private const string FACILITY_ASSETDATABANK_KEY_FORMAT = "databank_facility";

	/// <summary>
	/// FacilityId
	/// </summary>
	public enum FacilityId
	{
		None,

		News,

		Track,

		Lobi,

		Trophy,

		HallOfFame,

		VSRaceTower,

		ChampionShipCommendation,

		Anniversary,
	}

	/// <summary>
	/// Appearance.
	/// </summary>
	[System.Serializable]
	public class Appearance
	{
		[System.Serializable]
		public class LvAnimateData
		{
			[SerializeField]
			private float offsetX;

			[SerializeField]
			private float offsetY;

			[SerializeField]
			private float intervalTime;

			[SerializeField]
			private List<string> animateSpriteList = new List<string>();

			public float OffsetX
			{
				get { return this.offsetX; }
			}

			public float OffsetY
			{
				get { return this.offsetY; }
			}

			public float IntervalTime
			{
				get { return this.intervalTime; }
			}

			public List<string> AnimateSpriteList
			{
				get { return this.animateSpriteList; }
			}
		}

		[SerializeField]
		private UIAtlas atlas;

		[SerializeField]
		private UIAtlas animateAtlas;

		/// <summary>
		/// FacilityId.
		/// </summary>
		[SerializeField]
		private FacilityId id = FacilityId.News;

		/// <summary>
		/// Disable sprite name.
		/// </summary>
		[SerializeField]
		private string disableSpriteName = string.Empty;

		/// <summary>
		/// Lv sprite names.
		/// </summary>
		[SerializeField]
		private List<string> lvSpriteNames = new List<string>();

		[SerializeField]
		private List<LvAnimateData> lvAnimateDataList = new List<LvAnimateData>();

		public FacilityId Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// The base sprite is set first and the animation second. The two steps are independent, so
		/// a missing base atlas or sprite name does not stop the animation from being applied.
		/// </summary>
		public void LvApply( UISprite i_sprite, NGUISpriteAnimator i_livelyAnimator, int i_lv )
		{
			LvApplyBase( i_sprite, i_lv );
			LvApplyLivelyAnimation( i_livelyAnimator, i_lv );
		}

		private void LvApplyBase( UISprite i_sprite, int i_lv )
		{
			if( this.atlas == null )
				return;

			string name = GetLvSpriteName( i_lv );
			if( string.IsNullOrEmpty( name ) )
				return;

			// Looking the name up in the atlas first means a bad list entry leaves the sprite
			// unchanged instead of pointing it at a sprite the atlas does not contain.
			if( this.atlas.GetSprite( name ) == null )
				return;

			i_sprite.atlas = this.atlas;
			i_sprite.spriteName = name;
			i_sprite.MakePixelPerfect();
		}

		private void LvApplyLivelyAnimation( NGUISpriteAnimator i_livelyAnimator, int i_lv )
		{
			if( this.animateAtlas == null )
				return;

			if( i_livelyAnimator == null )
				return;

			if( i_livelyAnimator.Sprite == null )
				return;

			NGUISpriteAnimator.AnimationSet animationSet = i_livelyAnimator.CurrentAnimationSet;
			if( animationSet == null )
				return;

			LvAnimateData lvAnimateData = GetLvAnimateData( i_lv );
			if( lvAnimateData == null )
				return;

			// Only the animator sprite's atlas changes here. Its offset, frame interval and frame
			// names come from this level's entry, and looping is always switched on.
			i_livelyAnimator.Sprite.atlas = this.animateAtlas;

			i_livelyAnimator.transform.SetLocalPositionX( lvAnimateData.OffsetX );
			i_livelyAnimator.transform.SetLocalPositionY( lvAnimateData.OffsetY );

			animationSet.intervalTime = lvAnimateData.IntervalTime;
			// The animation set gets the asset's list reference, not a copy, so any later edit to
			// one list is seen through the other.
			animationSet.spriteNameList = lvAnimateData.AnimateSpriteList;
			animationSet.isLoop = true;
		}

		/// <summary>
		/// Disables the apply.
		/// </summary>
		/// <param name="i_sprite">I sprite.</param>
		public void DisableApply( UISprite i_sprite )
		{
			if( this.atlas == null )
				return;

			if( string.IsNullOrEmpty( this.disableSpriteName ) )
				return;

			if( this.atlas.GetSprite( this.disableSpriteName ) == null )
				return;

			i_sprite.atlas = this.atlas;
			i_sprite.spriteName = this.disableSpriteName;
			i_sprite.MakePixelPerfect();
		}

		/// <summary>
		/// Out-of-range levels fall back to the first name. With three names, level 2 gives the
		/// third, while level 5 or -1 gives the first. An empty list gives an empty string, which
		/// LvApplyBase treats as nothing to apply.
		/// </summary>
		public string GetLvSpriteName( int i_lv )
		{
			if( this.lvSpriteNames.Count == 0 )
				return string.Empty;

			if( i_lv < 0 || this.lvSpriteNames.Count <= i_lv )
				return this.lvSpriteNames [ 0 ];

			return this.lvSpriteNames [ i_lv ];
		}

		/// <summary>
		/// Unlike GetLvSpriteName, an out-of-range level has no fallback and gives null, so
		/// LvApplyLivelyAnimation leaves the animator untouched for that level.
		/// </summary>
		public LvAnimateData GetLvAnimateData( int i_lv )
		{
			if( this.lvAnimateDataList.Count == 0 )
				return null;

			if( i_lv < 0 || this.lvAnimateDataList.Count <= i_lv )
				return null;

			return this.lvAnimateDataList [ i_lv ];
		}

		public void ReleaseAtlas()
		{
			if( this.atlas == null )
				return;

			// Only the base atlas's material is unloaded; animateAtlas is not touched here.
			Resources.UnloadAsset( this.atlas.spriteMaterial );
		}
	}

	/// <summary>
	/// The appearance list.
	/// </summary>
	[SerializeField]
	private List<Appearance> appearanceList = new List<Appearance>();

	/// <summary>
	/// Make asset key.
	/// </summary>
	public static string MakeAssetKey()
	{
		// The constant contains no placeholders and no arguments are passed with it.
		return UtilityFunction.BuildStringAsFormat( FACILITY_ASSETDATABANK_KEY_FORMAT );
	}

	/// <summary>
	/// Apply "Lv Sprite".
	/// </summary>
	/// <param name="i_id">FacilityId.</param>
	/// <param name="i_sprite">Sprite.</param>
	/// <param name="i_spriteAnimator">Sprite animator.</param>
	/// <param name="i_lv">Level.</param>
	public void ApplyLvAppearance( FacilityId i_id, UISprite i_sprite, NGUISpriteAnimator i_spriteAnimator, int i_lv )
	{
		// List.Find returns the first match, so a later Appearance that repeats the same id is
		// never used by any of the lookups in this class.
		Appearance appearance = this.appearanceList.Find( x => x.Id == i_id );
		if( appearance == null )
			return;

		appearance.LvApply( i_sprite, i_spriteAnimator, i_lv );
	}

	public void ApplyDisableAppearance( FacilityId i_id, UISprite i_sprite )
	{
		Appearance appearance = this.appearanceList.Find( x => x.Id == i_id );
		if( appearance == null )
			return;

		appearance.DisableApply( i_sprite );
	}

	/// <summary>
	/// Find the appearance.
	/// </summary>
	/// <param name="i_id">FacilityId.</param>
	public Appearance FindAppearance( FacilityId i_id )
	{
		return this.appearanceList.Find( x => x.Id == i_id );
	}

	/// <summary>
	/// This instance is released.
	/// </summary>
	public void Release()
	{
		if( this.appearanceList == null )
			return;

		this.appearanceList.ForEach(x => x.ReleaseAtlas() );
		return;
	}
}
