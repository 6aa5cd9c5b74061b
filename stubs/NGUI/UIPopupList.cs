// Stand-in for NGUI (not in the repository, not served by a registry): UIPopupList, a drop-down choice; keeps its items and selection, opens a "Drop-down List" of item labels beside itself on a click, closes when deselected, and tells its receiver of a new selection.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens a child "Drop-down List" of item labels on a click, highlights the item under the pointer,
/// sets selection on an item press and closes the list on deselection. The item labels are given no
/// font and are sized by the fixed glyph widths of UIFont.Measure, unlike NGUI, whose popup list
/// has a font field that it assigns to each item label.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	const float Padding = 4f;
	const float AnimationTime = 0.15f;

	public UIAtlas atlas;
	public string backgroundSprite;
	public string highlightSprite;
	public Color textColor = Color.white;
	public Color highlightColor = new Color(0.6f, 1f, 0.2f, 1f);
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelectedItem;
	GameObject mChild;
	UISprite mHighlight;

	public string selection
	{
		get { return this.mSelectedItem; }
		set
		{
			if (this.mSelectedItem == value)
			{
				return;
			}
			this.mSelectedItem = value;
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
			{
				this.eventReceiver.SendMessage(this.functionName, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// Opens the list of items below the popup, or closes it when open.
	void OnClick()
	{
		if (!this.enabled)
		{
			return;
		}
		if (this.mChild != null)
		{
			this.OnSelect(false);
			return;
		}
		if (this.items.Count == 0)
		{
			return;
		}
		Transform parent = this.transform.parent != null ? this.transform.parent : this.transform;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(parent, this.transform);
		this.mChild = new GameObject("Drop-down List");
		this.mChild.layer = this.gameObject.layer;
		Transform t = this.mChild.transform;
		t.parent = parent;
		t.localPosition = new Vector3(b.min.x, b.min.y, this.transform.localPosition.z);
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;

		UISprite background = NGUITools.AddSprite(this.mChild, this.atlas, this.backgroundSprite);
		background.pivot = UIWidget.Pivot.TopLeft;
		this.mHighlight = NGUITools.AddSprite(this.mChild, this.atlas, this.highlightSprite);
		this.mHighlight.pivot = UIWidget.Pivot.TopLeft;

		UILabel shown = this.GetComponentInChildren<UILabel>();
		float lineHeight = shown != null ? shown.cachedTransform.localScale.y : 24f;
		float width = Mathf.Max(b.size.x - Padding * 2f, 0f);
		float y = -Padding;
		List<UILabel> labels = new List<UILabel>();
		foreach (string item in this.items)
		{
			UILabel label = NGUITools.AddWidget<UILabel>(this.mChild);
			label.pivot = UIWidget.Pivot.TopLeft;
			label.text = item;
			label.cachedTransform.localScale = new Vector3(lineHeight, lineHeight, 1f);
			Vector3 pos = new Vector3(Padding, y, -1f);
			// Items slide down from the top and fade in.
			label.cachedTransform.localPosition = new Vector3(Padding, -Padding, -1f);
			TweenPosition.Begin(label.gameObject, AnimationTime, pos).method = UITweener.Method.EaseOut;
			label.color = new Color(this.textColor.r, this.textColor.g, this.textColor.b, 0f);
			TweenColor.Begin(label.gameObject, AnimationTime, this.textColor).method = UITweener.Method.EaseOut;
			UIEventListener listener = UIEventListener.Get(label.gameObject);
			listener.parameter = item;
			listener.onHover = this.OnItemHover;
			listener.onPress = this.OnItemPress;
			width = Mathf.Max(width, label.relativeSize.x * lineHeight);
			y -= lineHeight + Padding;
			labels.Add(label);
		}
		foreach (UILabel label in labels)
		{
			BoxCollider box = label.gameObject.AddComponent<BoxCollider>();
			box.center = new Vector3(width * 0.5f / lineHeight, -0.5f, 0f);
			box.size = new Vector3(width / lineHeight, 1f, 1f);
		}
		background.cachedTransform.localScale = new Vector3(width + Padding * 2f, -y, 1f);
		this.mHighlight.cachedTransform.localScale = new Vector3(width + Padding * 2f, lineHeight + Padding, 1f);
		this.mHighlight.cachedTransform.localPosition = new Vector3(0f, -Padding * 0.5f, -0.5f);
		TweenPosition.Begin(this.mHighlight.gameObject, AnimationTime, this.mHighlight.cachedTransform.localPosition);
		UILabel selected = labels.Find(x => x.text == this.mSelectedItem);
		if (selected != null)
		{
			this.Highlight(selected.gameObject);
		}
	}

	// Closes the list when the popup loses the selection.
	void OnSelect(bool isSelected)
	{
		if (!isSelected && this.mChild != null)
		{
			Destroy(this.mChild);
			this.mChild = null;
			this.mHighlight = null;
		}
	}

	void Highlight(GameObject item)
	{
		if (this.mHighlight == null)
		{
			return;
		}
		Vector3 pos = item.transform.localPosition;
		this.mHighlight.cachedTransform.localPosition = new Vector3(0f, pos.y + Padding * 0.5f, this.mHighlight.cachedTransform.localPosition.z);
	}

	void OnItemHover(GameObject go, bool isOver)
	{
		if (isOver)
		{
			this.Highlight(go);
		}
	}

	void OnItemPress(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			this.selection = go.GetComponent<UIEventListener>().parameter as string;
			this.OnSelect(false);
		}
	}
}
