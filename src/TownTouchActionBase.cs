/*
 * Base for components that share a GameObject with a TownTouchObject: Awake caches that object,
 * Action is a logging default for subclasses to override, and FindDependentScene searches the
 * parents for the owning SceneBase.
 */
using System;
using UnityEngine;

public class TownTouchActionBase : MonoBehaviour
{
	public TownTouchObject ActionObject { get; set; }

	protected virtual void Awake()
	{
		this.ActionObject = this.GetComponent<TownTouchObject>();
	}

	public virtual void Action(TownObjectBase i_actionObject)
	{
		Debug.Log("TownTouchActionBase Action called.");
	}

	/// <summary>依存しているシーンを見つける。</summary>
	public SceneBase FindDependentScene()
	{
		return UtilityFunction.findInParents<SceneBase>(this.transform);
	}
}
