/*
 * Abstract owner of at most one HijackKit instance at a time. Callers register kit pairs under
 * integer indices. HijackStart then looks a pair up, destroys the current kit, and asks Factory to
 * instantiate the new one from the subclass's root directory, parenting it under the given
 * Transform. The kit is also destroyed together with this component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hijack;


/// <summary>
/// Hijacker 破裕鎌炎 html哭彜繁徃冲冉庁。
/// 封乎欺royhamehazaコObject偬む繁徃冲冉庁匯迚音析。
/// 封乎欺royhamehazaKit偬む繁。
/// </summary>
public abstract class Hijacker : MonoBehaviour {

	#region field
	protected Dictionary<int , KeyValuePair<Type , string>> kitTable = new Dictionary<int, KeyValuePair<Type, string>>();	//裕強哭彜唹う。
	protected HijackKit hijackKit;					//夛堪秘偬む繁哭彜匯徑鴛贋廣。
	#endregion

	#region public unityMethod
	protected virtual void OnDestroy()
	{
		DestroyKit();
	}
	#endregion

	/// <summary>
	/// 壓音哭彜篇豚扮慎ヮデャン腎音∩。
	/// </summary>
	public void AddKitPair(int i_index , KeyValuePair<Type , string> i_kitPair)
	{
		// The first registration wins: a duplicate index is silently ignored, not overwritten.
		if(kitTable.ContainsKey(i_index)) return;
		kitTable.Add(i_index, i_kitPair);
	}

	/// <summary>
	/// 哭彜柴紹彜してポン貧匯贋廣。
	/// ※エエディタ洞鋤恷矢腺湊阻し忽開箭喋将嶄垢眉〜雫藻析ぜ駅。
	/// </summary>
	protected KeyValuePair<Type , string> MakeKitPair<T>(string i_kitName)where T : HijackKit
	{
		// The generic constraint ties the stored Type to a HijackKit subclass, which Factory
		// passes to GetComponent.
		var _type = typeof(T);
		return new KeyValuePair<Type, string>(_type , i_kitName);
	}

	/// <summary>
	/// p彜繁像炎。
	/// </summary>
	public void HijackStart(int i_index)
	{
		//籔xせガイン深証(Muzzleeffectコミア靴鈱∽)
		CreateKit(transform , i_index);
	}

	/// <summary>
	/// Same as the one-argument overload, but parents the kit under i_parent instead of this
	/// object's transform.
	/// </summary>
	public void HijackStart(Transform i_parent, int i_index)
	{
		CreateKit(i_parent , i_index);
	}

	/// <summary>
	/// HijackKit繁忽開箭。
	/// 精后哭彜鞠travicコ。
	/// </summary>
	private void CreateKit(Transform i_parent , int i_index)
	{
		//哭彜篇坪。
		KeyValuePair<Type , string> _kitKeyValuePair = new KeyValuePair<Type, string>();
		kitTable.TryGetValue(i_index , out _kitKeyValuePair);
		// An unregistered index leaves the default pair, so nothing happens and the current kit
		// stays.
		if(_kitKeyValuePair.Equals(new KeyValuePair<Type, string>())) return;
		// The old kit is destroyed before the factory call, so a failed load leaves hijackKit
		// null.
		DestroyKit();
		hijackKit = Hijack.Instantiate.Factory.CreateInstance(_kitKeyValuePair , GetRootDirectoryInstancePrefab());
		if(hijackKit != null) hijackKit.transform.SetParentNormalize(i_parent) ;
	}

	/// <summary>
	/// HijackKit繁麻帖。
	/// </summary>
	private void DestroyKit()
	{
		if(hijackKit == null) return;
		// Unity defers Destroy to the end of the frame, so the old kit can exist alongside a new
		// one for that frame.
		Destroy(hijackKit.gameObject);
	}



	/// <summary>
	/// 哭彜秤柵匯喋荀(継裂匯)。
	/// </summary>
	protected abstract string GetRootDirectoryInstancePrefab();

}
