/*
 * Caches AnimationClip assets loaded from Resources under a key chosen by the caller, so a
 * repeated Load with the same key returns the stored clip instead of loading again. On Start a
 * coroutine walks the preload table and loads one entry per frame. Unload drops the key from the
 * cache and then releases the asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animation読み込みクラス.
/// </summary>
public class AnimationBank : SingletonMonoBehaviour<AnimationBank> {
    /// <summary>
    /// Keys are the cache names and values are Resources paths without an extension; Preloading
    /// passes them to Load in the order path, name.
    /// </summary>
    private Dictionary<string, string> preloadTable = new Dictionary<string, string>()
	{
        { "horseJockeyGatein", "animations/horse/horseJockey/horseJockeyGatein" },
        { "horseJockeyRun", "animations/horse/horseJockey/horseJockeyRun" },
        { "horseJockeyKakari", "animations/horse/horseJockey/horseJockeyKakari" },
        { "horseJockeySpurt", "animations/horse/horseJockey/horseJockeySpurt" },
        { "horseJockeySpurtMutiFusha", "animations/horse/horseJockey/horseJockeySpurtMutiFusha" },
        { "horseJockeySpurtMutiHard", "animations/horse/horseJockey/horseJockeySpurtMutiHard" },
        { "horseJockeySpurtMutiNomal", "animations/horse/horseJockey/horseJockeySpurtMutiNomal" },
    };
    
	/// <summary>
	/// Filled by Load and emptied per key by Unload; a key is added only after a non-null clip has
	/// been loaded.
	/// </summary>
	private Dictionary<string, AnimationClip> managedAnimationClips;

	public AnimationBank()
	{
		// Created in the constructor so the dictionary exists before Start begins preloading.
		managedAnimationClips = new Dictionary<string, AnimationClip>();
	}

	private void Start()
	{
        StartCoroutine("Preloading");
	}

    private IEnumerator Preloading()
	{
        foreach (var pair in preloadTable)
        {
            Load(pair.Value, pair.Key);
            // Yielding after each entry spreads the loads over frames instead of doing them all in
            // the first frame.
            yield return null;
        }
    }

	/// <summary>
    /// 	AnimationClipをロード.
    /// </summary>
    /// <returns>ロードしたAnimationClip</returns>
    /// <param name="i_resourcePath">AnimationClipリソースのロードパス.</param>
	/// <param name="i_newName">ロードしたAnimationClipリソースを管理する際の新しい名前.</param>
	public AnimationClip Load(string i_resourcePath, string i_newName)
	{
		AnimationClip animationClip = null;

		// すでにマネージドキーが存在していたら返す.
		if (managedAnimationClips.TryGetValue(i_newName, out animationClip))
		{
			// The cached clip is returned even if i_resourcePath differs from the path it was
			// first loaded from, so each key should name one asset.
			return animationClip;
		}

		// ロード時はリソースパスから.
		animationClip = Resources.Load(i_resourcePath) as AnimationClip;
		// A missing asset, or an asset of another type, gives null here and nothing is cached, so
		// a later call tries the load again.
		if (animationClip == null)
		{
			return null;
		}

		// 管理対象に追加.
		managedAnimationClips.Add(i_newName, animationClip);

		Debug.Log("AnimationBank managed : " + i_newName);

		return animationClip;
	}

	/// <summary>
	/// 管理しているAnimationClip.
	/// </summary>
    /// <param name="i_newName">AnimationClipの管理キー.</param>
    public void Unload(string i_newName)
	{
		AnimationClip animationClip = null;
		// Unknown keys return quietly, so calling Unload twice for the same key does nothing the
		// second time.
		if (!managedAnimationClips.TryGetValue(i_newName, out animationClip))
		{
			return;
		}

		// リストから削除.
		managedAnimationClips.Remove(i_newName);

		// アンロード.
		Resources.UnloadAsset(animationClip);
    }
}
