/*
 * Forwards each click it receives to a target object, by default its own parent, as a
 * RedirectedOnClick message carrying the object passed to OnClick.
 */
using UnityEngine;

/// <summary>
/// UIButtonMessage置くだけで動かない子供に代わり親にメッセージ
/// </summary>
public class NGUIButtonMessageObserver : MonoBehaviour {
	
	private GameObject parent;
	public GameObject Parent {
		set { parent = value; }
	}

	// Use this for initialization
	void Start () {
		if(parent == null) { parent = gameObject.transform.parent.gameObject; } //親が指定されなかったら親に置くとみなして処理する
	}
	
	private void OnClick(GameObject i_object) {
		if(parent == null) { return; } //親がいない場合は何もしない
		parent.SendMessage("RedirectedOnClick", i_object); //RedirectedOnClick話者を受け取る人
	}
}
