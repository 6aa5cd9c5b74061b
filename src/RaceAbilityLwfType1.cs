/*
 * Plays a cut-in animation: it loads one replacement asset bundle per ability, swaps that asset's
 * textures in before play, and puts the rendered horse image into "horsearea". Readiness is
 * tracked through playableCondition. Flag 4 is added once every requested bundle has loaded or
 * been reported missing, or straight away when no cut-ins are given. Flag 2 is added when the
 * horse render arrives, and IsPlayableCondition needs both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceAbilityLwfType1 : RaceAbilityLwf
{
	private readonly Vector3 CameraPosition = new Vector3(0.22f, 1.6f, 2f);

	private readonly Vector3 CameraEuler = new Vector3(10f, 180f, 0f);

	private readonly float CameraSize = 1.2f;

	/// <summary>
	/// Keyed by ability id; filled by OnLoadedReplacementAsset and read by OnPreparePlay.
	/// </summary>
	private Dictionary<string, AbilityCutinReplacementAsset> replacementAssets = new Dictionary<string, AbilityCutinReplacementAsset>();

	protected override string LwfFilePath
	{
		get
		{
			return "type_1/ability";
		}
	}

	protected override Vector3 ViewPosition
	{
		get
		{
			return new Vector3(0f, 0f, -100f);
		}
	}

	private enum PlayableCondition
	{
		/// <summary>
		/// These values are the same numbers passed to playableCondition.Add elsewhere in this
		/// class.
		/// </summary>
		ChangeCutinTexture = 2,
		LoadedReplacementAsset = 4
	}

	protected override void OnCreate(List<RaceAbility.CutinInformation> i_cutinInformations)
	{
		if (i_cutinInformations.Count > 0)
		{
			LoadReplacementAsset(i_cutinInformations);
		}
		else
		{
			playableCondition.Add(4u);
		}
	}

	private void LoadReplacementAsset(List<RaceAbility.CutinInformation> i_cutinInformations)
	{
		// Holds pending keys. List.Remove drops one occurrence at a time, so two cut-ins with the
		// same ability id each need their own completion before the count reaches zero.
		List<string> loadedCounter = new List<string>();
		Action<string> onLoadFinished = delegate(string i_key)
		{
			loadedCounter.Remove(i_key);
			if (loadedCounter.Count == 0)
			{
				playableCondition.Add(4u);
			}
		};
		i_cutinInformations.ForEach(delegate(RaceAbility.CutinInformation x)
		{
			string text = "abilitycutinreplacementasset_type1_" + x.AbilityId;
			loadedCounter.Add(text);
			AssetBundleManager.LoadedCallback callback = SingletonMonoBehaviour<AssetBundleLoadHandler>.Instance.Register(OnLoadedReplacementAsset);
			// A key that is not in the bundle list still counts as finished, so a missing asset
			// does not block flag 4.
			callback.errorCallbackOfNotFoundInList = delegate(string i_key, Dictionary<string, object> i_parameter)
			{
				onLoadFinished(i_key);
			};
			callback.Parameter["AbilityId"] = x.AbilityId;
			callback.Parameter["Key"] = text;
			callback.Parameter["OnLoadFinished"] = onLoadFinished;
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(text, callback);
		});
	}

	protected override void OnPreparePlay(RaceAbility.CutinInformation i_cutinInformation)
	{
		if (replacementAssets.TryGetValue(i_cutinInformation.AbilityId, out AbilityCutinReplacementAsset value))
		{
			value.Replaces.ForEach(delegate(AbilityCutinReplacementAsset.ReplaceData x)
			{
				ChangeLwfTexture(x.SourceTexture, x.DestinateTextureName);
			});
		}
	}

	private void OnLoadedReplacementAsset(Dictionary<string, object> i_parameter)
	{
		AssetBundle assetBundle = i_parameter["Asset"] as AssetBundle;
		string text = i_parameter["AbilityId"] as string;
		string text2 = i_parameter["Key"] as string;
		Action<string> action = i_parameter["OnLoadFinished"] as Action<string>;
		// Only the bundle's first asset name is loaded.
		AbilityCutinReplacementAsset value = assetBundle.LoadAsset(assetBundle.GetAllAssetNames()[0]) as AbilityCutinReplacementAsset;
		// For a duplicate ability id the first loaded asset is kept, but completion is still
		// signalled.
		if (!replacementAssets.ContainsKey(text))
		{
			replacementAssets.Add(text, value);
		}
		action(text2);
	}

	public override void OnRenderingPrepare(RaceHorseCutInTextureRenderer.RenderingPrepareSupporter i_supporter)
	{
		i_supporter.CreateNewRenderTexture(368, 690);
		i_supporter.CameraSetting(CameraPosition, Quaternion.Euler(CameraEuler), CameraSize);
		i_supporter.HorsePosing("horseJockeyRun", 0.2f);
	}

	public override void OnCutinHorseRenderPostRender(Texture2D i_renderArtifact)
	{
		ChangeLwfTexture(i_renderArtifact, "horsearea");
		playableCondition.Add(2u);
	}

	public override bool IsPlayableCondition()
	{
		List<PlayableCondition> list = new List<PlayableCondition>
		{
			PlayableCondition.ChangeCutinTexture,
			PlayableCondition.LoadedReplacementAsset
		};
		// Returns false until both flags are on.
		return list.TrueForAll((PlayableCondition x) => playableCondition.IsOn((uint)x));
	}
}
