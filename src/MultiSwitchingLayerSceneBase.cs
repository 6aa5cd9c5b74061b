/*
 * Adds to MultiLayerSwitcher the step of registering each added layer with the scene through
 * addLayer. It also gives shorthands for switching layers and for enabling the back and close
 * buttons together.
 */
using UnityEngine;

/// <summary>
/// 複数のレイヤーを左右に切り替えて見せるシーンの基底クラス
/// 
/// レイヤーの追加と切り替えは MultiLayerSwitcher が行う。
/// </summary>
public class MultiSwitchingLayerSceneBase : MultiLayerSwitcher
{
	/// <summary>
	/// 対象のレイヤをAddする. シーンのレイヤーとして積み、レイヤーから親シーンを参照できるようにしておく.
	/// </summary>
	public new GameObject AddLayer(string i_prefabPath)
	{
		GameObject layerObject = base.AddLayer(i_prefabPath);
		// When the base returns null, nothing is registered and null is passed back to the caller.
		if (layerObject != null)
		{
			this.addLayer(layerObject);
		}
		return layerObject;
	}

	/// <summary>
	/// 履歴に残してスライドで切り替える
	/// </summary>
	public void SwitchLayer(string i_layerName)
	{
		this.SwitchLayer(i_layerName, true, false);
	}

	/// <summary>
	/// 戻るボタンと閉じるボタンの有効・無効
	/// </summary>
	public void EnableBackAndCloseButton(bool i_enable, bool i_immediate)
	{
		this.EnableBackButton(i_enable, i_immediate);
		this.enableCloseButton(i_enable, i_immediate);
	}

	/// <summary>
	/// 閉じるボタン：このシーンを閉じて前のシーンに戻る
	/// </summary>
	protected virtual void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE);
		SceneManager.Instance.changeScenePopWithEnable(true, true, true);
	}
}
