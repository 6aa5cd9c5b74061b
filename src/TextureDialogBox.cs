/*
 * Downloads each image in turn behind a loading indicator and keeps the ones that loaded. It
 * stacks them top to bottom under textureRoot, with optional separators, then scales the panel in
 * from zero. The close button runs a shrink tween once, and when that tween ends the dialog
 * destroys itself and invokes the callback passed to ShowsWithDownload. While it exists it holds
 * one count of DataManager's touch guard, taken in Start and given back in OnDestroy, and it
 * destroys the textures it created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テクスチャーの書かれたダイアログ.
/// サーバーから画像を落として縦に並べ(区切りスプライトを挟むこともできる)、閉じるボタンで閉じる.
/// 閉じ終わると ShowsWithDownload で渡したコールバックを呼ぶ.
/// </summary>
public class TextureDialogBox : MonoBehaviour
{
	// 拡縮演出をするパネル
	[SerializeField]
	protected GameObject panelObject;

	// 画像を並べる親
	[SerializeField]
	protected Transform textureRoot;

	// 画像の間に挟む区切り (複製して使う)
	[SerializeField]
	protected UISprite separaterSprite;

	// 閉じるボタン
	[SerializeField]
	protected UIButtonAction closeButtonAction;

	/// <summary>
	/// Read only inside LayoutTextures, so it must be set before the downloads finish to have any
	/// effect.
	/// </summary>
	private bool enableSeparaterSprite = false;
	private Action onFinished;
	/// <summary>
	/// Makes a second close press do nothing, so the shrink tween and the callback happen only
	/// once.
	/// </summary>
	private bool isClosing = false;
	/// <summary>
	/// The dialog owns these textures, and OnDestroy destroys each one.
	/// </summary>
	private List<Texture2D> textures = new List<Texture2D>();

	/// <summary>
	/// 画像の間に区切りを入れるか
	/// </summary>
	public bool EnableSeparaterSprite
	{
		set { this.enableSeparaterSprite = value; }
	}

	protected virtual void Awake()
	{
		this.closeButtonAction.OnInteractionButtonEvent += this.OnPushButtonClose;
		this.separaterSprite.gameObject.SetActive(false);
		// 画像が揃うまでは出さない
		this.panelObject.SetActive(false);
	}

	private void Start()
	{
		// 開いている間は下の画面を触らせない. OnDestroy で戻す
		++SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
	}

	private void OnDestroy()
	{
		// Instance creates a new GameObject when none is found, so the counter is not touched
		// while the application is quitting.
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			--SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount;
		}
		// 落として作ったテクスチャーはこのダイアログのもの
		foreach (Texture2D texture in this.textures)
		{
			Destroy(texture);
		}
	}

	/// <summary>
	/// 画像を落として表示する
	/// </summary>
	/// <param name="i_imageUrls">画像のURL. http で始まらなければリソースサーバーのパス</param>
	/// <param name="i_onFinished">閉じ終わった時のコールバック</param>
	public void ShowsWithDownload(string[] i_imageUrls, Action i_onFinished)
	{
		this.onFinished = i_onFinished;
		this.StartCoroutine(this.DownloadAndShow(i_imageUrls));
	}

	private IEnumerator DownloadAndShow(string[] i_imageUrls)
	{
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		foreach (string imageUrl in i_imageUrls)
		{
			// Any URL starting with "http", including "https", is used as it is; anything else is
			// resolved with getResourceUrl.
			string url = imageUrl.StartsWith("http") ? imageUrl : UtilityFunction.getResourceUrl(imageUrl);
			using (WWW www = new WWW(url))
			{
				yield return www;

				// A failed image is left out; the others are still shown.
				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.Log("TextureDialogBox download error : " + url + " " + www.error);
					continue;
				}
				// The 2x2 size is only a placeholder, because LoadImageIntoTexture resizes the
				// texture to the downloaded image.
				Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				this.textures.Add(texture);
			}
		}
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();

		// 一枚も無ければ、見せずに閉じたことにする
		if (this.textures.Count <= 0)
		{
			// With no usable image, the panel is never shown and the callback runs right away.
			this.Finish();
			yield break;
		}

		this.LayoutTextures();

		this.panelObject.SetActive(true);
		// Scale starts at zero so the 0.25 s tween grows the panel to full size.
		this.panelObject.transform.localScale = Vector3.zero;
		TweenScale.Begin(this.panelObject, 0.25f, Vector3.one);
	}

	/// <summary>
	/// 画像を上から順に並べ、全体を中央に寄せる
	/// </summary>
	private void LayoutTextures()
	{
		// y is the running bottom edge, counted down from 0; each piece is centred at y minus half
		// its height. Example: textures 100 and 60 high with a separator 10 high give centres -50,
		// -105 and -140, y ends at -170, and the root is moved to 85 so the stack is centred.
		float y = 0f;
		for (int i = 0; i < this.textures.Count; ++i)
		{
			if (i > 0 && this.enableSeparaterSprite)
			{
				// The separator's scale is read before copying and set again after reparenting,
				// because setting parent keeps the world scale and so changes localScale.
				Vector3 separaterScale = this.separaterSprite.transform.localScale;
				GameObject separater = (GameObject)Instantiate(this.separaterSprite.gameObject);
				separater.SetActive(true);
				separater.transform.parent = this.textureRoot;
				separater.transform.localScale = separaterScale;
				separater.transform.localPosition = new Vector3(0f, y - separaterScale.y / 2f, 0f);
				y -= separaterScale.y;
			}

			GameObject textureObject = new GameObject("Texture" + i);
			// Resetting the local transform here lets MakePixelPerfect size the widget from the
			// texture alone.
			textureObject.transform.SetParentNormalize(this.textureRoot);
			UITexture uiTexture = textureObject.AddComponent<UITexture>();
			uiTexture.shader = Shader.Find("Unlit/Transparent Colored");
			uiTexture.mainTexture = this.textures[i];
			// 画像の大きさのまま出す
			uiTexture.MakePixelPerfect();
			textureObject.transform.localPosition = new Vector3(0f, y - this.textures[i].height / 2f, 0f);
			y -= this.textures[i].height;
		}
		this.textureRoot.SetLocalPositionY(-y / 2f);
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	protected void OnPushButtonClose(GameObject i_buttonObject)
	{
		if (this.isClosing)
		{
			return;
		}
		this.isClosing = true;

		SoundManager.playSe(SoundManager.SE.CLOSE);
		TweenScale scale = TweenScale.Begin(this.panelObject, 0.25f, Vector3.zero);
		// The tween calls OnFinishedCloseTween on this object by name, so renaming that method
		// stops the close from finishing.
		scale.eventReceiver = this.gameObject;
		scale.callWhenFinished = "OnFinishedCloseTween";
	}

	private void OnFinishedCloseTween(TweenScale i_scale)
	{
		this.Finish();
	}

	private void Finish()
	{
		// Destroy takes effect at the end of the frame, so the callback below still runs on a live
		// object.
		Destroy(this.gameObject);
		this.ExecuteFinishedCallbackMethod();
	}

	/// <summary>
	/// ダイアログを終了させる時のコールバック
	/// </summary>
	protected virtual void ExecuteFinishedCallbackMethod()
	{
		if (this.onFinished != null)
		{
			this.onFinished();
		}
	}
}
