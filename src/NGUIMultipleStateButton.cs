using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One button with several states (e.g. decide / remove): each state has its own look (an object
/// shown only in that state) and label, and a click calls the callback of the current state.
/// </summary>
[Serializable]
public class NGUIMultipleStateButton
{
	[Serializable]
	public class State
	{
		/// <summary>この状態の時だけ表示するオブジェクト</summary>
		public GameObject stateObject = null;
		/// <summary>この状態の文言ラベル</summary>
		public UILabel label = null;

		[NonSerialized]
		public string defaultText = null;
		[NonSerialized]
		public Action<GameObject> callback = null;
	}

	/// <summary>ボタン本体(UIButton とコライダーを持つ)</summary>
	public GameObject gameObject = null;

	[SerializeField]
	private List<State> stateList = new List<State>();

	private int stateIndex = 0;
	private bool isListening = false;

	/// <summary>
	/// 現在の状態. 状態ごとの表示を切り替える.
	/// </summary>
	public int StateIndex
	{
		get { return this.stateIndex; }
		set
		{
			this.stateIndex = value;
			for (int i = 0; i < this.stateList.Count; i++)
			{
				if (this.stateList[i].stateObject != null)
				{
					this.stateList[i].stateObject.SetActive(i == value);
				}
			}
		}
	}

	/// <summary>
	/// ボタンの有効状態
	/// </summary>
	public bool IsEnabled
	{
		set { UtilityNGUI.EnableUIButton(this.gameObject, value, true); }
	}

	/// <summary>
	/// 状態ごとの押下時コールバックを設定する
	/// </summary>
	public void SetButtonCallback(int i_stateIndex, Action<GameObject> i_callback)
	{
		this.stateList[i_stateIndex].callback = i_callback;
		if (!this.isListening)
		{
			UIEventListener.Get(this.gameObject).onClick += this.OnClick;
			this.isListening = true;
		}
	}

	/// <summary>
	/// 状態の文言を変える. 元の文言は ResetToDefaultStateText で戻せる.
	/// </summary>
	public void SetStateText(int i_stateIndex, string i_text)
	{
		State state = this.stateList[i_stateIndex];
		if (state.label == null)
		{
			return;
		}
		if (state.defaultText == null)
		{
			state.defaultText = state.label.text;
		}
		state.label.text = i_text;
	}

	public void ResetToDefaultStateText(int i_stateIndex)
	{
		State state = this.stateList[i_stateIndex];
		if (state.label != null && state.defaultText != null)
		{
			state.label.text = state.defaultText;
		}
	}

	private void OnClick(GameObject i_buttonObject)
	{
		Action<GameObject> callback = this.stateList[this.stateIndex].callback;
		if (callback != null)
		{
			callback(i_buttonObject);
		}
	}
}
