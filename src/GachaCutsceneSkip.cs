using PreviewLabs;

using UnityEngine;

/// <summary>
/// ガチャ：カットシーン省略（ログ表示）.
/// </summary>
public class GachaCutsceneSkip : MonoBehaviour {

	[SerializeField]
	private UICheckbox checkbox;

	private void Awake() {
		if(this.checkbox != null) {
			this.checkbox.onStateChange = this.OnCallbackCheckboxStateChanged;
			// Stored as 1 for skip and 0 otherwise; a missing key defaults to not skipping.
			if(PreviewLabs.PlayerPrefs.GetInt("GACHA_CUTSCENE_SKIP", 0) == 1) {
				this.checkbox.isChecked = true;
			}
		}
	}

	/// <summary>
	/// CB：チェックボックス状態変更
	/// </summary>
	/// <param name="i_isChecked">If set to <c>true</c> i_is checked.</param>
	private void OnCallbackCheckboxStateChanged(bool i_isChecked) {

		// チェックするかどうか.
		int isSkip = 0;
		// Written on every state change, including the initial isChecked set in Awake if the
		// checkbox fires its callback.
		if(i_isChecked == true) {
			isSkip = 1;
		}

		// SE鳴らす.
		SoundManager.playSe(SoundManager.SE.OK);

		// フラグ書き出し.
		PreviewLabs.PlayerPrefs.SetInt("GACHA_CUTSCENE_SKIP", isSkip);
	}
}
