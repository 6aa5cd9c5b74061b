/*
 * Drives a horse model's legacy Animation component and loads its body and mark textures from
 * asset bundles. Awake registers the configured clips, and in random mode Update picks another
 * permitted clip whenever nothing is playing. Texture loading is asynchronous: each of two phase
 * bits is set when its texture is applied or skipped. A one-shot callback fires once
 * IsLoadFinished reports both bits set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[RequireComponent(typeof(Animation))]
public class HorseViewer : MonoBehaviour
{
	[Serializable]
	public class AnimationInformation
	{
		public string name;
		public AnimationClip animationClip;
		public bool isLoop;
		/// <summary>
		/// Only entries with this set to true are candidates for PlayAnimationRandom.
		/// </summary>
		public bool ramdomPermition;

		public AnimationInformation()
		{
			name								= string.Empty;
			animationClip						= null;
			isLoop								= false;
			ramdomPermition						= true;
		}
	}

	private enum LoadTextureCompletePhase
	{
		/// <summary>
		/// Bit values 1 and 2, combined as 3 when checking that both textures are done.
		/// </summary>
		Body = 1 << 0,
		Mark = 1 << 1,
	}

	[SerializeField]		private SkinnedMeshRenderer				bodyRenderer					= null;
	[SerializeField]		private List<AnimationInformation>		animationInformations			= null;
	[SerializeField]		private bool							isRandomAnimation				= true;
	/// <summary>
	/// 順次変更可能性があるのでprivateにする
	/// </summary>
	private					Animation								animationScript					= null;

	/// <summary>
	/// Holds the LoadTextureCompletePhase bits; a texture's bit is removed when its load starts and
	/// added when it finishes or is skipped.
	/// </summary>
	private					Flag									loadTextureCompleteFlag			= new Flag();
	/// <summary>
	/// Set by LoadToSetBodyAndMarkTexture and cleared after it has been invoked once.
	/// </summary>
	private					Action									LoadFinishedCallback			= null;
	private																							Action<string> onPlayRandamAnimationEvent = null;

	public					bool									IsRandomAnimation				{ get { return isRandomAnimation; } }

	/// <summary>
	/// OnPlayRandamAnimationイベント
	/// </summary>
	public event Action<string> OnPlayRandamAnimation
	{
		add
		{
			onPlayRandamAnimationEvent		+= value;
		}
		remove
		{
			onPlayRandamAnimationEvent		-= value;
		}
	}

	private void Awake()
	{
		animationScript						= gameObject.GetComponent<Animation>();
		if(animationScript 					!= null)
		{
			for(int i = 0; i < animationInformations.Count; i++)
			{
				var information				= animationInformations[i];
				// The first entry becomes the default clip only when the component has none set.
				if(animationScript.clip		== null && i == 0)
				{
					animationScript.clip	= information.animationClip;
				}
				// Each entry is already in the list, so AddAnimation's name check stops it from
				// growing the list while it is iterated; it only sets the wrap mode and registers
				// the clip.
				AddAnimation(information);
			}
		}
		gameObject.AddComponent<HorseStepAnimationEventListener>();
	}

	private void Start()
	{
		// Plays only when the component is set to play automatically; random mode picks a clip,
		// and otherwise the first entry plays.
		if(animationScript.playAutomatically && animationInformations.Count > 0)
		{
			if(isRandomAnimation)
			{
				PlayAnimationRandom();
			}
			else
			{
				PlayAnimation(animationInformations[0].name);
			}
		}
	}

	private void Update()
	{
		// Clips registered as non-looping use WrapMode.Once and stop, which triggers the next
		// random pick here; a looping clip keeps playing and so is not replaced by this check.
		if(isRandomAnimation && ! animationScript.isPlaying)
		{
			PlayAnimationRandom();
		}
	}

	/// <summary>
	/// アニメーションを再生する
	/// PlayAnimationRandomを使用する際はすべてのアニメーションが登録済みである必要があるので
	/// Wrap指定が必要になる場合はこれで再度呼ぶ事
	/// </summary>
	/// <param name="i_animationName"></param>
	public void PlayAnimation(string i_animationName, float i_crossFadeTime = 0.0f)
	{
		if(animationScript != null)
		{
			// A cross-fade time of 0 switches to the clip at once.
			animationScript.CrossFade(i_animationName, i_crossFadeTime);
		}
	}

	/// <summary>
	/// アニメーションの追加
	/// </summary>
	/// <param name="i_animationInfomation"></param>
	public void AddAnimation(AnimationInformation i_animationInfomation)
	{
		// An entry whose name already exists is not added again, but its clip is still registered
		// under that name.
		if(animationInformations.Find(x => x.name == i_animationInfomation.name) == null)
		{
			animationInformations.Add(i_animationInfomation);
		}
		var animationClip					= i_animationInfomation.animationClip;
		var animationName					= i_animationInfomation.name;
		// Non-looping entries play once, which lets Update notice the end in random mode.
		animationClip.wrapMode				= ! i_animationInfomation.isLoop ? WrapMode.Once : WrapMode.Loop;
		animationScript.AddClip(
			i_animationInfomation.animationClip,
			i_animationInfomation.name);
	}

	/// <summary>
	/// アニメーションの除去
	/// </summary>
	/// <param name="i_name"></param>
	public void RemoveAnimation(string i_name)
	{
		var information						= animationInformations.Find(x => x.name == i_name);
		if(information == null)
		{
			return;
		}
		animationInformations.Remove(information);
		animationScript.RemoveClip(i_name);
	}

	/// <summary>
	/// 再生可能なアニメーションからランダムで再生。
	/// </summary>
	public void PlayAnimationRandom()
	{
        // Returns early when no entry allows random play, so nothing is played and no event fires.
        List<AnimationInformation> availableAnimations = animationInformations.Where(x => x.ramdomPermition == true).ToList();

		if (availableAnimations == null || availableAnimations.Count <= 0)
		{
			return;
		}

		// Range with int arguments excludes the upper bound, so the index runs from 0 to Count-1.
		int		random						= UnityEngine.Random.Range(0, availableAnimations.Count);
		string	animationName				= availableAnimations[random].name;
		// Switches with a 0.2 second cross-fade, then reports the chosen name to subscribers.
		PlayAnimation(animationName, 0.2f);

        if (onPlayRandamAnimationEvent != null)
        {
            onPlayRandamAnimationEvent(animationName);
        }
	}

	/// <summary>
	/// テクスチャのロードをして設定する
	/// 設定しない場合のキー設定は文字列の長さ0を指定
	/// </summary>
	/// <param name="i_bodyTextureAssetKey"></param>
	/// <param name="i_markTextureAssetKey"></param>
	public void LoadToSetBodyAndMarkTexture(string i_bodyTextureAssetKey, string i_markTextureAssetKey, Action i_loadFinishedCallback = null)
	{
		// Only keys that are passed in clear their bit; a skipped texture has its bit set so it
		// counts as already loaded.
		if(i_bodyTextureAssetKey != string.Empty)
		{
			loadTextureCompleteFlag.Remove((uint)LoadTextureCompletePhase.Body);
			// The handler is named by a string, so it must stay in step with the method name
			// below.
			AssetBundleManager.LoadedCallback callback	= new AssetBundleManager.LoadedCallback(gameObject, "OnLoadedHorseBodyTexture");
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(i_bodyTextureAssetKey, callback);
		}
		else
		{
			loadTextureCompleteFlag.Add((uint)LoadTextureCompletePhase.Body);
		}
		if(i_markTextureAssetKey != string.Empty)
		{
			loadTextureCompleteFlag.Remove((uint)LoadTextureCompletePhase.Mark);
			AssetBundleManager.LoadedCallback callback	= new AssetBundleManager.LoadedCallback(gameObject, "OnLoadedHorseMarkTexture");
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(i_markTextureAssetKey, callback);
		}
		else
		{
			loadTextureCompleteFlag.Add((uint)LoadTextureCompletePhase.Mark);
		}
		LoadFinishedCallback							= i_loadFinishedCallback;
		// Checked once here for the case where both keys were empty or both loads have already
		// finished; otherwise the load handlers trigger the callback.
		CallToLoadFinishedMethod();
	}

	/// <summary>
	/// LoadToSetBodyAndMarkTextureのロードが完了したかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsLoadFinished()
	{
		// Body | Mark gives 3, the value passed to IsOn.
		var loadCompleteValue				= ((uint)LoadTextureCompletePhase.Body | (uint)LoadTextureCompletePhase.Mark);
		var ret								= loadTextureCompleteFlag.IsOn(loadCompleteValue);
		return ret;
	}

	private void CallToLoadFinishedMethod()
	{
		// Does nothing until a callback is set and both phase bits are reported on; the callback
		// is cleared after one call, so later loads need a new one.
		if(LoadFinishedCallback == null || ! IsLoadFinished())
		{
			return;
		}
		LoadFinishedCallback.Invoke();
		LoadFinishedCallback				= null;
	}

	/// <summary>
	/// 馬本体テクスチャロードの監視処理
	/// </summary>
	/// <param name="i_object"></param>
	private void OnLoadedHorseBodyTexture(Dictionary<string, object> i_object)
	{
		AssetBundle						assetBundle = (AssetBundle)i_object["Asset"];
		// The bundle comes from the Asset entry; the texture found by searching it for Horse_body
		// goes into _MainTex of the renderer's first material.
		Texture 						setTexture = assetBundle.LoadAsset(UtilityFunction.FindAssetName(assetBundle, "Horse_body", true)) as Texture;
		bodyRenderer.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", setTexture);
		loadTextureCompleteFlag.Add((uint)LoadTextureCompletePhase.Body);
		CallToLoadFinishedMethod();
	}

	/// <summary>
	/// 馬マークテクスチャロードの監視処理
	/// </summary>
	/// <param name="i_object"></param>
	private void OnLoadedHorseMarkTexture(Dictionary<string, object> i_object)
	{
		AssetBundle						assetBundle = (AssetBundle)i_object["Asset"];
		Texture 						setTexture = assetBundle.LoadAsset(UtilityFunction.FindAssetName(assetBundle, "Horse_mark", true)) as Texture;
		// The mark texture goes into _DecalTex of that same first material.
		bodyRenderer.GetComponent<Renderer>().materials[0].SetTexture("_DecalTex", setTexture);
		loadTextureCompleteFlag.Add((uint)LoadTextureCompletePhase.Mark);
		CallToLoadFinishedMethod();
	}
}
