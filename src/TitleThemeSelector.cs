using System;
using UnityEngine;

/// <summary>
/// タイトル画面のテーマ(見た目)を切り替える.
/// テーマごとのルートオブジェクトを一つだけ表示し、そのテーマのスタートボタンを押すと Select で渡したコールバックを呼ぶ.
/// </summary>
public class TitleThemeSelector : MonoBehaviour
{
	/// <summary>
	/// テーマの種類 (サーバーからは数値で届く)
	/// </summary>
	public enum ThemeType
	{
		Default = 0,
		tutorial,
	}

	/// <summary>
	/// 一つのテーマ
	/// </summary>
	[Serializable]
	public class Theme
	{
		public ThemeType type;
		public GameObject root;				// テーマのルート
		public GameObject startButton;		// スタートボタン (UIButtonMessage 付き)
	}

	[SerializeField]
	private Theme[] themes = new Theme[0];

	// スタートボタンを押した時のコールバック
	private Action<GameObject> onPushButtonStart;

	/// <summary>
	/// そのテーマを持っているか
	/// </summary>
	public bool IsDefinedThemeType(ThemeType i_type)
	{
		return this.FindTheme(i_type) != null;
	}

	/// <summary>
	/// テーマを選んで表示する. 持っていないテーマなら全て非表示になる
	/// </summary>
	/// <param name="i_type">テーマ</param>
	/// <param name="i_onPushButtonStart">スタートボタンを押した時のコールバック</param>
	public void Select(ThemeType i_type, Action<GameObject> i_onPushButtonStart)
	{
		this.onPushButtonStart = i_onPushButtonStart;

		Theme selected = this.FindTheme(i_type);
		foreach (Theme theme in this.themes)
		{
			theme.root.SetActivateSafety(theme == selected);
		}

		if (selected != null)
		{
			UtilityNGUI.SetButtonMessageEvent(selected.startButton, this.gameObject, this.OnPushButtonThemeStart, UIButtonMessage.Trigger.OnClick);
		}
	}

	private Theme FindTheme(ThemeType i_type)
	{
		return Array.Find(this.themes, x => x.type == i_type);
	}

	/// <summary>
	/// スタートボタン押下 (LayerTitle と同じオブジェクトに付いても二重に呼ばれない名前にしてある)
	/// </summary>
	private void OnPushButtonThemeStart(GameObject i_buttonObject)
	{
		if (this.onPushButtonStart != null)
		{
			this.onPushButtonStart(i_buttonObject);
		}
	}
}
