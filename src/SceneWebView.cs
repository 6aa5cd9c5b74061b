/*
 * Hosts a web view layer as a scene. Awake pushes the layer and renames it, so that SceneActivated
 * and SceneInterrupted can find it by name. They forward sceneActivated or sceneInterrupted
 * messages to it, and activation also turns tablet support on.
 */
using UnityEngine;

/// <summary>
/// ブラウザ用シーンクラス.
/// </summary>
public class SceneWebView : SceneBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SceneWebView() {}
    
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		this.pushLayer("layerWebView/layerWebView", true);
		// The name must match the Find calls in the two handlers.
		this.getPeekLayer().name = "layerWebView";
		ResolutionSupport.Instance().changeTabletSupport(true);
	}
	
	/// <summary>
	/// シーンが有効化された.
	/// </summary>
	public override void SceneActivated()
	{
		Transform webView = this.gameObject.transform.Find("layerWebView");
		
		if (webView != null)
		{
			webView.gameObject.SendMessage("sceneActivated");
			ResolutionSupport.Instance().changeTabletSupport(true);
		}
		
	}
    
	/// <summary>
	/// シーンが割り込まれた.
	/// </summary>
	public override void SceneInterrupted()
	{
		Transform webView = this.gameObject.transform.Find("layerWebView");
		
		if (webView != null)
		{
			webView.gameObject.SendMessage("sceneInterrupted");
		}
		
	}
    
}
