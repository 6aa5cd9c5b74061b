/*
 * Shows an item's name, description and picture. ApplyStatus fills the two labels, and the
 * ApplyImage overloads forward to the nested Image. Image keeps a sprite or a texture widget on
 * its target object, removing the other kind before configuring its own.
 */
using System;
using UnityEngine;

/// <summary>
/// アイテム可視化コンポーネント
/// 共通の見た目を担当する
/// (e.g. 装飾アイテムのショップ/マイレッジカタログに表示される表示名とか画像とか)
/// </summary>
public class ItemVisualizer : MonoBehaviour
{
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private Image image = new Image();
	
	// [表示名や説明などのステータスを登録する]
	public void ApplyStatus(StatusData i_statusData) {
		UtilityNGUI.SetTextToUILabel(nameLabel,        i_statusData.Name);
		UtilityNGUI.SetTextToUILabel(descriptionLabel, i_statusData.Description);
	}
	
	// [スプライトとして画像を登録する]
	public void ApplyImage(UIAtlas i_atlas, string i_spriteName) {
		image.Apply(i_atlas, i_spriteName);
	}
	
	// [テクスチャとして画像を登録する]
	public void ApplyImage(Texture i_texture, string i_shaderPath = "Unlit/Texture") {
		image.Apply(i_texture, i_shaderPath);
	}
	
	// [ItemVisualizer上で必要なステータス]
	public class StatusData
	{
		public string Name { get; set; }
		public string Description { get; set; }
	}
	
	// [アイテムを表示する画像調整用のクラス]
	[Serializable]
	public class Image
	{
		[SerializeField] private GameObject imageObject;
		[SerializeField] private Vector2    imageSize = Vector2.zero;
		
		// [サイズ表示スプライトとして登録する]
		public void Apply(UIAtlas i_atlas, string i_spriteName) {
			// Returns without touching the object when the atlas is null or lacks the sprite, so
			// the previous image stays.
			if(i_atlas == null || i_atlas.GetSprite(i_spriteName) == null) return;
			
			// Destroy takes effect at the end of the frame, so the old widget still exists while
			// this call runs.
			Destroy(imageObject.GetComponent<UITexture>());
			UISprite sprite = imageObject.GetComponent<UISprite>();
			if(sprite == null) sprite = imageObject.AddComponent<UISprite>();
			sprite.atlas      = i_atlas;
			sprite.spriteName = i_spriteName;
		}
		
		// [テクスチャとして登録する]
		public void Apply(Texture i_texture, string i_shaderPath = "Unlit/Texture") {
			// A null texture is ignored, and the current image stays.
			if(i_texture == null) return;
			
			Destroy(imageObject.GetComponent<UISprite>());
			UITexture texture = imageObject.GetComponent<UITexture>();
			if(texture == null) texture = imageObject.AddComponent<UITexture>();
			texture.mainTexture  = i_texture;
			// The shader is looked up by name on every call, defaulting to "Unlit/Texture".
			texture.shader       = Shader.Find(i_shaderPath);
		}
	}
}
