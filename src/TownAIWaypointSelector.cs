/*
 * Collects the WayPointNode components found on this object's direct children when Start runs, and
 * returns one of them at random; children without the component are dropped, and GetRandomNode
 * returns null until Start has filled the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TownAIWaypointSelector : MonoBehaviour {
	
	/** WayPoint 一覧。*/
	private List<WayPointNode> nodeList;
	
	/** コンストラクタ。*/
	public TownAIWaypointSelector(){

	}
	
	/** 子オブジェクトのセットアップ。子オブジェクトに WayPoint を持つ設定を前提とする。*/
	private void Start() {
		
		// 子オブジェクトから WayPoint を get(ポイントは子オブジェクトに設定)
		List<GameObject> selectedChildrenList = UtilityFunction.getChildrenWithoutGrandchild(this.gameObject);
		nodeList = selectedChildrenList.Select(x => x.GetComponent<WayPointNode>()).ToList();
		nodeList.RemoveAll(x => x == null);
	}
	
	/** ランダムポイント決定。*/
	public WayPointNode GetRandomNode() {
		if(nodeList == null){
			return null;
		}
		// With int arguments Random.Range excludes the upper bound, so the index falls between 0
		// and Count - 1.
		int index = UnityEngine.Random.Range(0, nodeList.Count);
		WayPointNode selectedNode = nodeList[index];
		return selectedNode;
	}
}
