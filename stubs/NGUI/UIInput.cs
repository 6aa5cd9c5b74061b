// Stand-in for NGUI (not in the repository, not served by a registry): UIInput, a text field over a label; while selected it shows a caret, takes typed characters and on Enter sends the text to its receiver.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string caratChar = "|";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	bool mSelected = false;

	public bool selected
	{
		get { return this.mSelected; }
		set
		{
			if (this.mSelected == value)
			{
				return;
			}
			string text = this.text;
			this.mSelected = value;
			this.Show(text);
		}
	}

	// The label's text without the caret.
	public string text
	{
		get
		{
			string s = this.label != null ? this.label.text : string.Empty;
			return this.mSelected && s.EndsWith(this.caratChar) ? s.Substring(0, s.Length - this.caratChar.Length) : s;
		}
		set
		{
			this.Show(value);
		}
	}

	void Show(string text)
	{
		if (this.label != null)
		{
			this.label.text = this.mSelected ? text + this.caratChar : text;
		}
	}

	void OnSelect(bool isSelected)
	{
		this.selected = isSelected;
	}

	void Update()
	{
		if (!this.mSelected || string.IsNullOrEmpty(Input.inputString))
		{
			return;
		}
		string text = this.text;
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			}
			else if (c == '\n' || c == '\r')
			{
				this.Show(text);
				this.selected = false;
				GameObject receiver = this.eventReceiver != null ? this.eventReceiver : this.gameObject;
				receiver.SendMessage(this.functionName, text, SendMessageOptions.DontRequireReceiver);
				return;
			}
			else
			{
				text += c;
			}
		}
		this.Show(text);
	}
}
