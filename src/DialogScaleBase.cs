using UnityEngine;

/// <summary>
/// Panel を拡縮して開閉するダイアログの基底.
/// 開いている間はタッチガードを上げ、close で Panel を縮め、縮み終わったら破棄する.
/// </summary>
public class DialogScaleBase : MonoBehaviour
{
	private int scaleFlag = 0;

	/// <summary>
	/// 閉じている途中か
	/// </summary>
	protected bool isClosing
	{
		get { return this.scaleFlag == 2; }
	}

	protected void Start()
	{
		// OnDestroy で戻す
		++SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
	}

	protected void OnDestroy()
	{
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			--SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
		}
	}

	/// <summary>
	/// Panel を縮めて閉じる
	/// </summary>
	protected void close()
	{
		GameObject panel = this.transform.Find("Panel").gameObject;
		TweenScale scale = TweenScale.Begin(panel, 0.25f, Vector3.zero);
		scale.eventReceiver = this.gameObject;
		scale.callWhenFinished = "tweenScaleFinish";
		this.scaleFlag = 2;
	}

	/// <summary>
	/// 縮み終わって破棄した時
	/// </summary>
	protected virtual void closed()
	{
	}

	protected void tweenScaleFinish(TweenScale scale)
	{
		// 0 は開く演出の終わり: 等倍に戻す
		if (this.scaleFlag == 0)
		{
			TweenScale.Begin(scale.gameObject, 0.1f, Vector3.one);
			this.scaleFlag = 1;
		}
		if (this.scaleFlag == 2)
		{
			Destroy(this.gameObject);
			this.closed();
		}
	}
}
