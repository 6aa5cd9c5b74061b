/*
 * Extension helpers for GameObject and Object: finding a child by path, null-tolerant activation
 * and destruction, instancing that keeps the original's name, collecting descendant components
 * minus an exclusion list, and destroying all children; the methods share no state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject の拡張メソッド
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// 子オブジェクトをパス("A/B")で探す. 無ければ null
	/// </summary>
	public static GameObject FindChildObject(this GameObject i_self, string i_path)
	{
		return UtilityFunction.findChildGameObject(i_self, i_path);
	}

	/// <summary>
	/// null でも呼べるアクティブ切り替え. 状態が変わる時だけ SetActive する
	/// </summary>
	public static void SetActivateSafety(this GameObject i_self, bool i_active)
	{
		// When activeSelf already matches, SetActive is skipped.
		if (i_self == null || i_self.activeSelf == i_active)
		{
			return;
		}
		i_self.SetActive(i_active);
	}

	/// <summary>
	/// 名前に "(Clone)" を付けずにインスタンスを作る
	/// </summary>
	public static GameObject InstantiateWithoutClone(this Object i_self, Object i_original)
	{
		// The as cast gives null when the original is not a GameObject, so only a GameObject
		// result gets its name restored.
		GameObject instance = Object.Instantiate(i_original) as GameObject;
		if (instance != null)
		{
			instance.name = i_original.name;
		}
		return instance;
	}

	/// <summary>
	/// 子孫のコンポーネントのうち、除外リストに無いものを集める
	/// </summary>
	public static List<T> FindExpectComponentInChildren<T>(this GameObject i_self, List<T> i_excludeList, bool i_includeInactive) where T : Component
	{
		List<T> components = i_self.findInChildren<T>(i_includeInactive);
		components.RemoveAll(x => i_excludeList.Contains(x));
		return components;
	}

	/// <summary>
	/// 子オブジェクトをすべて破棄する
	/// </summary>
	public static void DestroyChildren(this GameObject i_self)
	{
		// Walks from the last child down to index 0; with three children it destroys 2, 1, 0.
		for (int i = i_self.transform.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(i_self.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// null でも呼べる破棄
	/// </summary>
	public static void DestroySafety(this Component i_self, Object i_target)
	{
		// Unity's != also treats an already destroyed object as null.
		if (i_target != null)
		{
			Object.Destroy(i_target);
		}
	}
}
