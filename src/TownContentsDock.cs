/*
 * Shows a row of action buttons for a town object and removes itself after one is used. Initialize
 * destroys any items from an earlier call, creates the DockItem's prefabs under the transformer's
 * target, and spaces them centred by the widest item's width plus a margin. Tapping an item runs
 * that item's TownTouchActionBase action on the stored town object. Tapping an item or the
 * enlarged separate button calls HideToDestroy, which hides the dock and destroys its GameObject
 * once the hide transform finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TownContentsLayer;

/// <summary>
/// ObjectAligner is required because Initialize fetches it every time to lay out the items.
/// </summary>
[RequireComponent(typeof(ObjectAligner))]
public class TownContentsDock : UIDockWidget {

	[Serializable]
	public class DockItem {
		[SerializeField]
		[Path]
		List<string> itemPrefabPaths = new List<string>();
		
		/// <summary>
		/// Each path is converted to a Resources-relative path, loaded and instantiated in list
		/// order. Paths whose prefab fails to load or instantiate are skipped without error, so the
		/// result can be shorter than the path list, or empty. The optional callback sees each
		/// object right after it joins the result.
		/// </summary>
		public List<GameObject> CreateItems(Action<GameObject> i_createdAction = null) {
			var itemObjectList = new List<GameObject>();
            foreach (var itemPrefabPath in itemPrefabPaths) {
                // Resources/からのパスに変換する.
                var tmp_prefabPath = UtilityFunction.ConvertAbsoluteToResourcesPath(itemPrefabPath);

                // プレハブの読み込み.
                var tmp_prefab = Resources.Load<GameObject>(tmp_prefabPath);
                if (tmp_prefab == null) {
                    continue;
                }
                var itemsObject = GameObject.Instantiate(tmp_prefab
                ) as GameObject;
                if (itemsObject == null) {
                    continue;
                }

                itemObjectList.Add (itemsObject);

                if (i_createdAction != null) {
                    i_createdAction.Invoke(itemsObject);
                }
            }
			return itemObjectList;
		}
	}

	// 施設が見える中央に分離するためのボタン.
	[SerializeField]
	UIButtonMessage	separateButtonMessage;

	/// <summary>
	/// Fetched in Awake. It is non-looping, ping-pong and not auto-started, and its transformTarget
	/// is the parent of every created item.
	/// </summary>
	BezierTransformer		transformer;
	/// <summary>
	/// Set by Initialize and handed to the action of whichever item is pushed.
	/// </summary>
	TownObjectBase			actionObject;
	[SerializeField]
	float widthMarginToItem = 10f;

	/// <summary>
	/// Items created by the latest Initialize. The dock destroys them when Initialize runs again.
	/// </summary>
	List<GameObject>			itemObjectList = new List<GameObject> ();

	protected override void Awake()
	{
		transformer = GetComponent<BezierTransformer>();
		transformer.autoStart	= false;
		transformer.isLoop		= false;
		transformer.isPingPong  = true;
		
		if(separateButtonMessage != null) {
            // The button is scaled to 640 by 1400. A BoxCollider is added if missing so the
            // button's click can be hit.
            var htmpGameObject = separateButtonMessage.gameObject;
            var htmpBoxCollider = htmpGameObject.GetComponent<BoxCollider>();
            if (htmpBoxCollider == null) {
                htmpBoxCollider = htmpGameObject.AddComponent<BoxCollider>();
            }
            htmpGameObject.transform.SetScaleX(640f);
            htmpGameObject.transform.SetScaleY(1400f);
			// The handler name comes from a delegate rather than a string literal, so it stays
			// tied to OnPushSeperate.
			UtilityNGUI.SetButtonMessageEvent(separateButtonMessage, gameObject, (new Action(OnPushSeperate)).Method.Name, UIButtonMessage.Trigger.OnClick);
        }

		// The base Awake runs only after the transformer and button are set up.
		base.Awake ();
	}

	public void Initialize(TownObjectBase i_actionObject, DockItem i_item) {
		actionObject = i_actionObject;

		// Walking backwards lets RemoveAt run inside the loop without shifting indices that are
		// still to be visited.
		for (var i = itemObjectList.Count - 1; 0 <= i; i--) {
			Destroy(itemObjectList[i]);
			itemObjectList.RemoveAt(i);
		}

		i_item.CreateItems(
			delegate(GameObject itemObject) {
                UtilityNGUI.SetButtonMessageEvent(itemObject, gameObject, OnPushDockItem, UIButtonMessage.Trigger.OnClick);

				// Parenting under transformTarget makes the dock's transform animation move every
				// item together.
				itemObject.transform.SetParentNormalize(transformer.transformTarget);
				itemObjectList.Add(itemObject);
			});
            
		// With no items the width stays 0, so the spacing passed to the aligner is just
		// widthMarginToItem.
		float interval = 0;
		itemObjectList.ForEach (
			delegate(GameObject x) {
				var bound = NGUIMath.CalculateRelativeWidgetBounds(x.transform);
				interval = Mathf.Max(interval, bound.size.x);
			});
	
		var aligner = GetComponent<ObjectAligner>();
		aligner.Apply(itemObjectList, ObjectAligner.Align.Center, interval + widthMarginToItem);
	}
    
	void OnPushDockItem(GameObject i_object) {
        // The pushed item must carry a TownTouchActionBase.
        i_object.GetComponent<TownTouchActionBase>().Action(actionObject);

        HideToDestroy();
	}

	void OnPushSeperate() {
		HideToDestroy();
	}

	void HideToDestroy() {
		// The destroy handler is attached to OnFinishedHideTransformEvent, so the object goes away
		// only when the hide transform reports it has finished.
		Hide(0.2f);
		OnFinishedHideTransformEvent += delegate {
			Destroy(gameObject);
		};
	}
}
