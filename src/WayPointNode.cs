/*
 * A route node: a WayPoint asks it, on arrival, where to go next, and a node with no next nodes
 * ends the route.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ウェイポイントの節点。
/// 次に向かう節点を持つ。複数あればその中からランダムに一つ、無ければここが経路の終点。
/// </summary>
public class WayPointNode : MonoBehaviour
{
	[SerializeField]
	private List<WayPointNode> nextNodes = new List<WayPointNode>();	//!< 次に向かう節点

	/// <summary>
	/// 次に向かう節点を取得する。終点なら null。
	/// </summary>
	public WayPointNode GetNextNode()
	{
		if (this.nextNodes.Count <= 0)
		{
			return null;
		}
		// Random.Range excludes its upper bound for ints, so every listed node is equally likely.
		return this.nextNodes[Random.Range(0, this.nextNodes.Count)];
	}
}
