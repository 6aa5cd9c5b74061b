/*
 * Holds the video ad SSPs keyed by their remote-config name, tracks which one is current and
 * fronts them to callers. SetTargetPlatform picks the current SSP, falling back to its passback
 * target when that SSP is not available. Show first sends a log of the remote-config and passback
 * names, then shows the current SSP's ad once that request answers. RunPassback, handed to each
 * SSP at Initialize, switches the current SSP by id and calls Show again, so the log names both
 * the configured SSP and the one actually used.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using VideoAd.View;
using VideoAd.Platform;

/// <summary>
/// ビデオアドマネージャー.
/// </summary>
public class VideoAdManager : SingletonMonoBehaviour<VideoAdManager>
{
	private Dictionary<string, VideoAdSSP> sspDictionary;
	private VideoAdSSP currentSsp;
	string remoteConfigSspName;
	string passbackSspName;

	public VideoAdManager() : base()
	{
		sspDictionary = new Dictionary<string, VideoAdSSP> ()
		{ 
			{ "ssp_branch_mopub", new VideoAdSSPMoPub ()},
			{ "ssp_branch_fluct", new VideoAdSSPFluct()}
		};

		remoteConfigSspName = string.Empty;
		passbackSspName = string.Empty;
	}

	/// <summary>
	/// Initialize
	/// </summary>
	public void Initialize()
	{
		// Each SSP receives this manager and RunPassback, its route for redirecting playback to
		// another SSP by id.
		sspDictionary.Values.ToList().ForEach(x => x.Initialize(this, RunPassback));
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		if(currentSsp != null)
		{
			currentSsp.Update();
		}
	}

	/// <summary>
	/// ビューを作る.
	/// </summary>
	/// <param name="i_parameter">パラメータ.</param>
	public void CreateView<T> (AdViewContents.ViewParameter i_parameter) where T : AdViewContents, new ()
	{
		var viewContents = new T ();
		viewContents.CreateView (i_parameter);

		// Every SSP shares the one new view instance, and both logged names are reset for the next
		// selection.
		sspDictionary.Values.ToList ().ForEach (x => x.ViewContents = viewContents);

		remoteConfigSspName = string.Empty;
		passbackSspName = string.Empty;
	}

	/// <summary>
	/// ビデオアドを表示する.
	/// マネージャーが管轄している次のSSPの広告表示も担当する.
	/// </summary>
	public void Show()
	{
		if(currentSsp == null)
		{
			return;
		}

		HttpConnectionVideoAdGachaSspLog sspLogSender = new HttpConnectionVideoAdGachaSspLog ();
		var optionalPatameter = new HttpConnectionVideoAdGachaSspLog.SendOptionalParameter ();
		optionalPatameter.RemoteCongigSspName = remoteConfigSspName;
		optionalPatameter.PassbackSspName = passbackSspName;

		sspLogSender.initSendData (NeighUtilityPlugin.getIDFA (), optionalPatameter);

		LayerConnection.ConnectionStart (sspLogSender, (i_receive) => 
		{
			// currentSsp is read when the log request answers, so a passback made in between
			// decides which SSP is shown.
			currentSsp.Show ();
		});
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		sspDictionary.Values.ToList().ForEach(x => x.OnDestroy());
	}

	/// <summary>
	/// ターゲットプラットフォームを設定.
	/// </summary>
	/// <param name="i_remoteConfigPlatformName">Remote config platform name.</param>
	public void SetTargetPlatform(string i_remoteConfigPlatformName)
	{
		VideoAdSSP findSsp = GetSsp (i_remoteConfigPlatformName);

		// 存在しないIdを渡された時.
		if(findSsp == null)
		{
			return;
		}

		// ターゲットプラットフォーム利用不可の時.
		if(findSsp.IsAvailable == false)
		{
			// If the passback id matches no SSP, findSsp is null here, currentSsp becomes null,
			// and Show then returns without doing anything.
			findSsp = FindSsp (findSsp.GetSspIdToPassback ());
		}

		remoteConfigSspName = i_remoteConfigPlatformName;
		currentSsp = findSsp;
	}

	/// <summary>
	/// SspIdからSSPを探して返す.
	/// </summary>
	/// <returns>The ssp.</returns>
	/// <param name="i_mediationId">Mediation identifier.</param>
	private VideoAdSSP FindSsp(SspId i_mediationId)
	{
		if(sspDictionary.Count <= 0)
		{
			return null;
		}

		return sspDictionary.Values.ToList().Find(x => x.SspId == i_mediationId);
	}

	/// <summary>
	/// SSPの取得.
	/// </summary>
	/// <returns>The ssp.</returns>
	/// <param name="i_key">I key.</param>
	private VideoAdSSP GetSsp(string i_key)
	{
		VideoAdSSP getValue = null;
		sspDictionary.TryGetValue (i_key, out getValue);

		return getValue;
	}

	/// <summary>
	/// SSPの取得.
	/// </summary>
	/// <returns>The ssp.</returns>
	/// <param name="i_index">I index.</param>
	private VideoAdSSP GetSsp(int i_index)
	{
		if(sspDictionary.Count <= 0)
		{
			return null;
		}

		// Indexes follow the dictionary's enumeration order, and an index past the end gives null.
		var sspList = sspDictionary.Values.ToList();
		if(i_index >= sspList.Count)
		{
			return null;
		}

		return sspList[i_index];
	}

	/// <summary>
	/// パスバックを実行する.
	/// </summary>
	/// <param name="i_toPassbackSsp">Passback ssp identifier.</param>
	private void RunPassback(SspId i_toPassbackSsp)
	{
		var findSsp = FindSsp (i_toPassbackSsp);

		// 存在しないIdを渡された時.
		if(findSsp == null)
		{
			return;
		}

		Debug.LogFormat ("VideoAdManager : RunPassback to {0}", i_toPassbackSsp);

		// The key of the first entry whose SspId matches becomes the logged passback name, while
		// remoteConfigSspName keeps the configured key.
		passbackSspName = sspDictionary.ToList ().Find (x => { return x.Value.SspId == findSsp.SspId; }).Key;

		currentSsp = findSsp;
		Show ();
	}
}
