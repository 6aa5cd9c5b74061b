/*
 * Cross-fades a UITexture between images of a serialized list through a material built in Awake
 * from the "Custom/CrossFadeTexture" shader. Switch runs one coroutine that loads the current
 * image into _MainTex and the target into _BlendTex, ramps _Blend from 0 to 1 over the given
 * seconds, then records the target as current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// クロスブレンディングのテクスチャ画像表示.
public class UITextureCrossFader : MonoBehaviour
{
	[SerializeField]
	private UITexture mainTexture = null;

	[SerializeField]
	private List<Texture> images = new List<Texture>();

	private int currentImageIndex = 0;

	private Coroutine fadingProcess = null;

	private void Awake()
	{
		this.mainTexture.material = new Material(Shader.Find("Custom/CrossFadeTexture"));
	}

	public void Switch(int i_toIndex, float i_time)
	{
		if(this.fadingProcess != null)
		{
			// Only one fade writes the material at a time. An interrupted fade never updated
			// currentImageIndex, so the new fade starts from the previous settled image.
			this.StopCoroutine(this.fadingProcess);
			this.fadingProcess = null;
		}

		this.fadingProcess = this.StartCoroutine(Fading(i_toIndex, i_time));
	}

	private IEnumerator Fading(int i_toIndex, float i_time)
	{
		Material mainTextureMaterial = this.mainTexture.material;

		Texture currentTexture = this.GetImage(this.currentImageIndex);
		Texture nextTexture    = this.GetImage(i_toIndex);

		// An out-of-range current or target index yields null and ends the fade without touching
		// the material or the index.
		if((currentTexture == null) || (nextTexture == null))
		{
			yield break;
		}

		mainTextureMaterial.SetTexture("_MainTex",  currentTexture);
		mainTextureMaterial.SetTexture("_BlendTex", nextTexture);

		mainTextureMaterial.SetColor("_TintColor", this.mainTexture.color);
		// A time of zero or less skips the ramp and jumps straight to the target.
		if(i_time > 0.0f)
		{
			float time = 0.0f;
			float period = 0.0f;
			while(period < 1.0f)
			{
				time += Time.deltaTime;
				// For example, with i_time 0.5 and frames of 0.1 s, the blend goes 0.2, 0.4, 0.6,
				// 0.8, 1.0.
				period = Mathf.Clamp01(time / i_time);
				mainTextureMaterial.SetFloat("_Blend", period);
				yield return null;
			}
		}
		// Ensures an exact final value of 1.
		mainTextureMaterial.SetFloat("_Blend", 1.0f);
		this.currentImageIndex = i_toIndex;

		this.fadingProcess = null;
	}

	private Texture GetImage(int i_index)
	{
		if((i_index < 0) || (i_index >= this.images.Count))
		{
			return null;
		}

		return this.images[i_index];
	}
}
