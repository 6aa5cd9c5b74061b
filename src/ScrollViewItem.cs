/*
 * Component on each scroll view item; pushButton and pushItem take a pressed child object, look
 * among the objects under that child's parent for the index label, parse it into the owning
 * ScrollView's nPushIndex_, and forward the item root to it. The parent field is set by
 * ScrollView.createScrollViewItem.
 */
using UnityEngine;

public class ScrollViewItem : MonoBehaviour {

	public ScrollView parent;

	/// <summary>
	/// goItem must be a direct child of the item root, since the search starts at its parent and
	/// that parent is what gets forwarded. The loop breaks only after a successful forward;
	/// int.Parse throws if the label text is not an integer.
	/// </summary>
	public void pushButton(GameObject goItem) {
		Transform[] transforms = goItem.transform.parent.GetComponentsInChildren<Transform>();								// アイテムに含まれているコントロールを全件取得
		foreach(Transform transform in transforms) {
			if(transform.gameObject.name.Equals(ScrollView.OBJECT_NAME_INDEX)) {												// 指定したオブジェクト名と一致したとき
				UILabel label = transform.gameObject.GetComponent<UILabel>();													// ラベルを所持していれば
				if(label && parent){
					parent.nPushIndex_ = int.Parse(label.text);																	// 自身の識別番号を保存
					parent.pushButtonOnScrollViewItem(goItem.transform.parent.gameObject);										// 識別番号の伝播
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same as pushButton, but forwards through pushItemOnScrollViewItem.
	/// </summary>
	public void pushItem(GameObject goItem) {
		Transform[] transforms = goItem.transform.parent.GetComponentsInChildren<Transform>();								// アイテムに含まれているコントロールを全件取得
		foreach(Transform transform in transforms) {
			if(transform.gameObject.name.Equals(ScrollView.OBJECT_NAME_INDEX)) {												// 指定したオブジェクト名と一致したとき
				UILabel label = transform.gameObject.GetComponent<UILabel>();													// ラベルを所持していれば
				if(label && parent){
					parent.nPushIndex_ = int.Parse(label.text);																	// 自身の識別番号を保存
					parent.pushItemOnScrollViewItem(goItem.transform.parent.gameObject);										// 識別番号の伝播
					break;
				}
			}
		}
	}

}
