/*
 * Opens a dock panel when its touch object is acted on. The panel prefab is loaded from Resources
 * once in Awake, and each Action instantiates a fresh copy under dockRoot, initializes it with the
 * touched object and the serialized dockItem, and shows it.
 */
using System;
using UnityEngine;
using ObjectBase = TownObjectBase;

public class TownTouchActionToDock : TownTouchActionBase
{
	[SerializeField]
	private Transform dockRoot = null;

	private UnityEngine.Object prefab = null;
	private readonly String PREFAB_PATH = "prefabs/town/contents/Dock/TownContentsDock";
	[SerializeField]
	private TownContentsDock.DockItem dockItem = new TownContentsDock.DockItem();

	protected override void Awake()
	{
		base.Awake();
		this.prefab = Resources.Load(PREFAB_PATH);
	}

	private void OnDestroy()
	{
		this.prefab = null;
	}

	public override void Action(ObjectBase i_actionObject)
	{
		GameObject instance = Instantiate(this.prefab) as GameObject;
		TownContentsDock contentsDock = instance.GetComponent<TownContentsDock>();	
		instance.transform.SetParentNormalize(this.dockRoot);
		contentsDock.Initialize(i_actionObject, this.dockItem);
		contentsDock.Show(0.2f);
	}
}
