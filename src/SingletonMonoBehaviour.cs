/*
 * Gives lazy access to one component of type T: it is looked up in the scene on first use and
 * created on a new GameObject if none is found.
 */
using UnityEngine;

/// <summary>
/// シーン中に一つだけ存在する MonoBehaviour の基底クラス
/// 
/// Instance はシーン中にあるものを探して返す。無ければ T の名前の GameObject を作って付ける。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's == treats a destroyed object as null, so a destroyed instance is looked up
			// or created again.
			if (instance == null)
			{
				Object[] objects = FindObjectsOfType(typeof(T));
				if (objects.Length > 0)
				{
					// When several exist, whichever is first in the returned array is kept.
					instance = (T)objects[0];
				}
				else
				{
					GameObject singletonObject = new GameObject(typeof(T).Name);
					instance = singletonObject.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
