using System;
using UnityEngine;

/// <summary>
/// 訴求ダイアログ用の小さなブラウザのシーンクラス.
/// 今のシーンの上に積まれ、閉じる(ポップされる)と OnDestroyEvent を呼ぶ.
/// </summary>
public class SceneMinusculeWebView : SceneBase
{
	// 破棄処理.
	private event Action onDestroyEvent = null;
	// 破棄処理.
	public event Action OnDestroyEvent { add{ this.onDestroyEvent += value; } remove{ this.onDestroyEvent -= value; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		this.pushLayer(Define.LAYER_FOLDER_WEB_VIEW + Define.LAYER_NAME_MINUSCULE_WEB_VIEW, true);
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// アプリ終了時は後に続く処理を起こさない
		if (!ApplicationDetector.IsApplicationQuitting && this.onDestroyEvent != null)
		{
			this.onDestroyEvent();
		}
	}
}
