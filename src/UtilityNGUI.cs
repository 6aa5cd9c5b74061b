/*
 * Static helpers for NGUI widgets that set label text and scale, widget colour and alpha, button
 * state and click messages, and move widgets between panels. They also re-resolve material shaders
 * by name, cut single sprites out of an atlas into new textures, and stack lists of objects
 * vertically or horizontally by their measured widget bounds. The methods share no state; most
 * return silently on a null argument, and higher-level overloads resolve a component and pass it
 * to a lower-level overload that does the work. ConvertSpriteToTexture2d falls back to
 * ConvertAtlasTextureToReadableTexture2d when the atlas texture's pixels cannot be read directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UtilityNGUI {

	// キャッシュ
	private static System.Action<GameObject> _cacheNGUIButtonTouchCallHolderClickDelegate = null;
	private static System.Action<GameObject> _cacheNGUIButtonMessageClickDelegate = null;

	/*
	===========================================================================
	PUBLIC FUNCTIONS
	===========================================================================
	*/
	/// <summary>
	/// UILabelの文字列を設定する
	/// </summary>
	/// <param name="i_object"></param>
	/// <param name="i_text"></param>
	public static void SetTextToUILabel(GameObject i_object, string i_text) {
		if( i_object == null ) {
			return;
		}
		// A missing UILabel component yields null, which the overload below ignores.
		SetTextToUILabel(i_object.GetComponent<UILabel>(), i_text);
	}
	public static void SetTextToUILabel(UILabel i_label, string i_text) {
		if( i_label == null ) {
			return;
		}
		i_label.text = i_text;
	}

	/// <summary>
	/// UILabelのサイズを設定する
	/// </summary>
	/// <param name="i_object"></param>
	/// <param name="i_size"></param>
	public static void SetTextSizeToUILabel(GameObject i_object, float i_size) {
		if( i_object == null ) {
			return;
		}
		SetTextSizeToUILabel(i_object.GetComponent<UILabel>(), i_size);
	}
	public static void SetTextSizeToUILabel(UILabel i_label, float i_size) {
		if( i_label == null ) {
			return;
		}
		// The label's size is its transform scale: X and Y both take i_size, and Z stays 1 so
		// depth is unaffected.
		i_label.transform.localScale = new Vector3(i_size, i_size, 1f);
	}

	/// <summary>
	/// ラベルの再表示しきる行数を取得
	/// </summary>
	/// <param name="i_label"></param>
	/// <returns></returns>
	public static int CalculateLabelLineCount(UILabel i_label) {
		if( i_label == null || i_label.font == null ) {
			return 0;
		}
		// ラベルを改行して、その行数を返す
		var paragraph = i_label.font.WrapText(i_label.text, i_label.lineWidth, i_label.maxLineCount);
		var lines = paragraph.Split('\n');
		return lines.Length;
	}

	/// <summary>
	/// UIWidgetクラスのカラーを変更する
	/// </summary>
	/// <param name="i_widget"></param>
	/// <param name="i_color"></param>
	public static void SetUIWidgetColor(UIWidget i_widget, Color i_color) {
		if( i_widget != null ) {
			i_widget.color = i_color;
		}
	}

	/// <summary>
	/// GameObjectにアタッチされているUIWidgetクラスのカラーを変更する
	/// </summary>
	/// <param name="i_widgetObject"></param>
	/// <param name="i_color"></param>
	public static void SetUIWidgetsColor<T>(GameObject i_widgetObject, Color i_color) where T : UIWidget {
		// i_widgetObject must not be null. Every component of type T on this object is recoloured,
		// not just the first one.
		foreach( var widget in i_widgetObject.GetComponents<T>() ) {
			SetUIWidgetColor(widget, i_color);
		}
	}

	/// <summary>
	/// UIButtonMessageのイベントを登録
	/// </summary>
	/// <param name="i_senderObject"></param>
	/// <param name="i_target"></param>
	/// <param name="i_eventFunctionName"></param>
	/// <param name="i_trigger"></param>
	public static void SetButtonMessageEvent(this GameObject i_senderObject, GameObject i_target, string i_eventFunctionName, UIButtonMessage.Trigger i_trigger = UIButtonMessage.Trigger.OnClick) {
		if( i_senderObject == null ) {
			return;
		}
		SetButtonMessageEvent(i_senderObject.GetComponent<UIButtonMessage>(), i_target, i_eventFunctionName, i_trigger);
	}
	public static void SetButtonMessageEvent(this GameObject i_senderObject, GameObject i_target, System.Action i_function, UIButtonMessage.Trigger i_trigger = UIButtonMessage.Trigger.OnClick) {
		// Only the delegate's method name is stored, not its instance, so i_target itself must
		// have a method with that name.
		SetButtonMessageEvent(i_senderObject, i_target, i_function.Method.Name, i_trigger);
	}
	public static void SetButtonMessageEvent(GameObject i_senderObject, GameObject i_target, System.Action<GameObject> i_function, UIButtonMessage.Trigger i_trigger = UIButtonMessage.Trigger.OnClick) {
		SetButtonMessageEvent(i_senderObject, i_target, i_function.Method.Name, i_trigger);
	}
	/// <summary>
	/// Stores how a click message is sent: on i_trigger, the button sends functionName to target.
	/// Calling this again overwrites all three fields.
	/// </summary>
	public static void SetButtonMessageEvent(this UIButtonMessage i_uiButtonMessage, GameObject i_target, string i_eventFunctionName, UIButtonMessage.Trigger i_trigger = UIButtonMessage.Trigger.OnClick) {
		// The GameObject overloads can pass a null component here when there is no
		// UIButtonMessage; that case is skipped silently.
		if( i_uiButtonMessage == null || i_target == null ) {
			return;
		}
		i_uiButtonMessage.trigger	= i_trigger;
		i_uiButtonMessage.target	= i_target;
		i_uiButtonMessage.functionName = i_eventFunctionName;
	}

	/// <summary>
	/// 対象オブジェクトを表示をさせる
	/// </summary>
	/// <param name="i_widget"></param>
	/// <param name="i_activate"></param>
	public static void ActivateWidgetObject(UIWidget i_widget, bool i_activate) {
		if( i_widget == null ) {
			return;
		}
		i_widget.gameObject.SetActive(i_activate);
	}

	/// <summary>
	/// UIButtonの有効化・無効化
	/// </summary>
	/// <param name="i_buttonObject"></param>
	/// <param name="i_enable"></param>
	/// <param name="i_immediate"></param>
	public static void EnableUIButton(GameObject i_buttonObject, bool i_enable, bool i_immediate = false) {
		if( i_buttonObject == null ) {
			return;
		}
		var button = i_buttonObject.GetComponent<UIButton>();
		if( button == null ) {
			return;
		}
		// When the button is already in the requested state the method returns early, so
		// i_immediate has no effect and no colour update happens.
		if( button.isEnabled == i_enable ) {
			return;
		}
		// 有効化
		button.isEnabled = i_enable;
		// 即時反映
		if( i_immediate ) {
			// Passing true for the second argument snaps the button to its enabled or disabled
			// colour instead of tweening it.
			button.UpdateColor(i_enable, true);
		}
	}

	/// <summary>
	/// 子に含まれている全てのUIButtonを有効化・無効化
	/// </summary>
	/// <param name="i_root"></param>
	/// <param name="i_enable"></param>
	/// <param name="i_immediate"></param>
	public static void EnableUIButtonsInChildren(GameObject i_root, bool i_enable, bool i_immediate = false) {
		// Unlike EnableUIButton, this skips the null checks and the "already in this state" test,
		// so every button found is set, and recoloured if i_immediate is true.
		var buttons = i_root.findInChildren<UIButton>();
		foreach( var button in buttons ) {
			button.isEnabled = i_enable;
			// 即時反映
			if( i_immediate ) {
				button.UpdateColor(i_enable, true);
			}
		}
	}

	/// <summary>
	/// UIButtonを不活性カラーにする
	/// </summary>
	public static void SetUIButtonDisableColor(GameObject i_buttonObject) {
		if( i_buttonObject == null ) {
			return;
		}
		var button = i_buttonObject.GetComponent<UIButton>();
		if( button == null ) {
			return;
		}
		// Turns off the component itself rather than setting isEnabled, and sets hover to
		// disabledColor so hovering cannot tint it. The tweenTarget widget is painted grey
		// directly. SetUIButtonDefaultColor undoes these steps.
		button.enabled		= false;
		button.hover		= button.disabledColor;
		SetUIWidgetColor(button.tweenTarget.GetComponent<UIWidget>(), button.disabledColor);
	}

	/// <summary>
	/// UIButtonのカラーをデフォルト状態にする
	/// </summary>
	public static void SetUIButtonDefaultColor(GameObject i_buttonObject) {
		if( i_buttonObject == null ) {
			return;
		}
		var button = i_buttonObject.GetComponent<UIButton>();
		if( button == null ) {
			return;
		}
		button.enabled		= true;
		// Restores a white hover tint and paints the tweenTarget widget with defaultColor, undoing
		// SetUIButtonDisableColor.
		button.hover		= Color.white;
		SetUIWidgetColor(button.tweenTarget.GetComponent<UIWidget>(), button.defaultColor);
	}

	/// <summary>
	/// Panel内UIWidgetへのalpha値を適用する
	/// </summary>
	/// <param name="i_panels"></param>
	/// <param name="i_alpha"></param>
	public static void ApplyAlphaToWidgetInPanels(UIPanel[] i_panels, float i_alpha) {
		foreach( var panel in i_panels ) {
			ApplyAlphaToWidgetInPanel(panel, i_alpha);
		}
	}

	/// <summary>
	/// Panel内UIWidgetへのalpha値を適用する
	/// </summary>
	/// <param name="i_panel"></param>
	/// <param name="i_alpha"></param>
	public static void ApplyAlphaToWidgetInPanel(UIPanel i_panel, float i_alpha) {

		// alpha値クランプ
		i_alpha = Mathf.Clamp(i_alpha, 0f, 1f);

		// UIWidget全てにalpha値を適用する
		foreach(var widget in i_panel.widgets ) {
			// Alpha is clamped first, so an input of 1.3 is written as 1 and -0.2 as 0.
			widget.alpha = i_alpha;
		}
	}

	/// <summary>
	/// パネルの統合
	/// </summary>
	/// <param name="i_dest">統合先panel</param>
	/// <param name="i_source">統合元になるpanel</param>
	/// <param name="i_integrateTargets">統合対象</param>
	public static void IntegrateDependentPanel(UIPanel i_dest, UIPanel i_source, UIWidget[] i_integrateTargets) {

		if( (i_dest == null) || (i_source == null) ||
			(i_integrateTargets == null)					) {
			return;
		}

		// Each widget is added to i_dest before being removed from i_source. Widgets that are null
		// or have no material are skipped.
		foreach( var target in i_integrateTargets ) {
			// 存在確認
			if( target == null || target.material == null ) {
				continue;
			}
			// 統合
			i_dest.AddWidget(target);
			// 切り離し
			i_source.RemoveWidget(target);
		}
		// Both panels are refreshed once, after all the moves, so they rebuild their draw data a
		// single time rather than once per widget.
		i_dest.Refresh();
		i_source.Refresh();
	}

	/// <summary>
	/// 子階層以下のUIWidgetを有効化・無効化する
	/// </summary>
	/// <param name="i_root"></param>
	public static void EnableInUIWidgets(GameObject i_root, bool i_enable) {

		var WidgetList = i_root.findInChildren<UIWidget>();
		WidgetList.ForEach(x => {
			x.enabled = i_enable;
		});
	}

	/// <summary>
	/// 子階層以下のUISpriteのシェーダ再アタッチをする
	/// </summary>
	/// <param name="i_root"></param>
	public static void ReattachShaderInUISprites(GameObject i_root) {

		var Sprites = i_root.findInChildren<UISprite>(true);
		foreach(UISprite Sprite in Sprites) {
			if( Sprite.material == null ) {
				continue;
			}
			// Replaces the material's shader with whatever Shader.Find returns for the same name.
			// If no shader of that name is found, Find returns null.
			Sprite.material.shader = Shader.Find( Sprite.material.shader.name );
		}
	}

	/// <summary>
	/// 子階層以下のUILabelのシェーダ再アタッチをする
	/// </summary>
	/// <param name="i_root"></param>
	public static void ReattachShaderInUILabels(GameObject i_root) {

		var labels = i_root.findInChildren<UILabel>(true);
		foreach(UILabel label in labels) {
			if( label.material == null ) {
				continue;
			}
			label.material.shader = Shader.Find( label.material.shader.name );
		}
	}

	/// <summary>
	/// UIAtlasのシェーダ再アタッチをする
	/// </summary>
	/// <param name="i_atlas"></param>
	public static void ReattachShaderInUIAtlas(UIAtlas i_atlas) {

		if(i_atlas == null || i_atlas.spriteMaterial == null) {
			return;
		}
		i_atlas.spriteMaterial.shader = Shader.Find(i_atlas.spriteMaterial.shader.name);
	}

	/// <summary>
	/// UISpriteにスプライトを適用する
	/// </summary>
	public static void ApplySprite(this UISprite i_sprite, string i_spriteName, bool i_normalize = true) {
		// Passes a null atlas, so the sprite keeps its current atlas.
		ApplySprite(i_sprite, i_spriteName, i_normalize, null);
	}

	/// <summary>
	/// UILabel文字列設定
	/// </summary>
	/// <param name="i_label"></param>
	/// <param name="i_string"></param>
	public static void ApplyLabelText(UILabel i_label, string i_string) {

		if(i_label == null) {
			return;
		}
		i_label.text = i_string;
	}

	/// <summary>
	/// UISpriteにスプライトを適用する
	/// </summary>
	public static void ApplySprite(UISprite i_sprite, string i_spriteName, bool i_normalize, UIAtlas i_atlas) {
		if(i_sprite == null || string.IsNullOrEmpty(i_spriteName)) {
			return;
		}

		// アトラスの指定があれば上書き
		if( i_atlas != null && i_sprite.atlas != i_atlas ) {
			// The new atlas's material shader is re-resolved by name before the sprite switches to
			// that atlas.
			i_atlas.spriteMaterial.shader = Shader.Find(i_atlas.spriteMaterial.shader.name);
			i_sprite.atlas = i_atlas;
		}

		// 画像の指定
		i_sprite.spriteName = i_spriteName;

		// サイズをドット絵サイズにする
		if(i_normalize == true) {
			// MakePixelPerfect resizes the sprite to the pixel size of its image in the atlas.
			i_sprite.MakePixelPerfect();
		}
	}

	public static Texture2D ConvertUISpriteToTexture2d(UISprite i_sprite) {
		return ConvertSpriteToTexture2d(i_sprite.atlas, i_sprite.spriteName);
	}

	public static Texture2D ConvertUISpriteToTexture2d(UISprite i_sprite, float i_marginPixelWidth, float i_marginPixelHeight) {
		return ConvertSpriteToTexture2d(i_sprite.atlas, i_sprite.spriteName, i_marginPixelWidth, i_marginPixelHeight);
	}

	public static Texture2D ConvertSpriteToTexture2d(UIAtlas i_atlas, string i_spriteName) {
		return ConvertSpriteToTexture2d(i_atlas, i_spriteName, 0f, 0f);
	}

	/// <summary>
	/// スプライトをTexture2Dに変換する
	/// </summary>
	public static Texture2D ConvertSpriteToTexture2d(UIAtlas i_atlas, string i_spriteName, float i_marginPixelWidth, float i_marginPixelHeight) {
		UIAtlas.Sprite sprite = null;
		// Returns null when there is no atlas or the atlas has no sprite with that name. The
		// assignment inside the condition keeps the looked-up sprite for later use.
		if( i_atlas == null || (sprite = i_atlas.GetSprite(i_spriteName)) == null ) {
			return null;
		}

		// Texture2Dへ変換
		var baseTex			= i_atlas.texture as Texture2D;
		var baseTexWidth	= baseTex.width;
		var baseTexHeight	= baseTex.height;

		// 画像範囲をピクセル値に変換する
		var pixelOfTexRect		= NGUIMath.ConvertToTexCoords(sprite.outer, baseTexWidth, baseTexHeight);
		var texOffsetX			= baseTexWidth * pixelOfTexRect.x;
		var texOffsetY			= baseTexHeight * pixelOfTexRect.y;
		var texSizeX 			= baseTexWidth * pixelOfTexRect.width + i_marginPixelWidth;
		var texSizeY 			= baseTexHeight * pixelOfTexRect.height + i_marginPixelHeight;

		// 分離した画像情報を抜き出す
		Color[] Colors = null;
		try {
			// The int casts drop any fractions. Margins only widen the area read to the right and
			// upward, so the extra pixels come from the neighbouring parts of the atlas.
			Colors = baseTex.GetPixels((int)texOffsetX, (int)texOffsetY, (int)texSizeX, (int)texSizeY);
		}
		catch( Exception ) {
			// 読み込み可能なテクスチャを取得
			baseTex = ConvertAtlasTextureToReadableTexture2d(i_atlas);
			Colors = baseTex.GetPixels((int)texOffsetX, (int)texOffsetY, (int)texSizeX, (int)texSizeY);
			UnityEngine.Object.Destroy(baseTex);
		}

		// 新しく、分離した際の大きさのTexture2Dを作成
		var tex = new Texture2D((int)texSizeX, (int)texSizeY, TextureFormat.RGBA32, false);
		tex.SetPixels(Colors);
		tex.Apply();
		
		return tex;
	}

	/// <summary>
	/// AtlasのTextureを読み込み可能なTextureに変換 
	/// </summary>
	public static Texture2D ConvertAtlasTextureToReadableTexture2d(UIAtlas i_atlas) {

		var baseTex	= i_atlas.texture as Texture2D;
		var texWidth = baseTex.width;
		var texHeight = baseTex.height;

		// 描画バッファを作る
		RenderTexture renderTx = new RenderTexture(
			texWidth, texHeight, 0);
		// Blit copies the texture on the GPU, which works even when its pixels cannot be read on
		// the CPU.
		Graphics.Blit(baseTex, renderTx);

		// いったんシステムで使うアクティブな描画バッファが何かを変数に保存する。
		// Unity的にはUnity.Editor上でもゲーム画面上でも関係なく今かれてるのがActiveになるもの
		// 読み出し後は元に戻したい
		RenderTexture old = RenderTexture.active;

		//[RenderTexture.active=描画バッファの設定]に作った変数を登録する
		RenderTexture.active = renderTx;

		//Texture2Dでピクセルを作る
		var writable =
			new Texture2D(texWidth, texHeight,TextureFormat.RGBA32, false);

		// すでに設定しているActiveの領域の画素を指定して取ってくる
		writable.ReadPixels(new Rect(0, 0, texWidth, texHeight), 0, 0);
		// ReadPixels copies from the currently active render target, so RenderTexture.active has
		// to be set to renderTx before this call, and restored afterwards.
		writable.Apply();

		// RenderTextureを元に戻す
		RenderTexture.active = old;
		renderTx.Release();
		UnityEngine.Object.Destroy(renderTx);

		// The caller must destroy this texture. ConvertSpriteToTexture2d does so right after
		// reading it.
		return writable;
	}

	/// <summary>
	/// 垂直配置
	/// </summary>
	public static void PlacementVertical(List<GameObject> i_list, float i_interval) {

		if( i_list == null || i_list.Count <= 0 ) {
			return;
		}

		// First pass: measure each object's widget bounds and set its local Y to minus half its
		// height. For heights 10, 20, 30, the Y values are -5, -10, -15.
		var heightList = new List<float>();
		for( int i = 0; i < i_list.Count; i++ ) {
			// 先に設定されているTransform構造から、子オブジェクトを取得
			var obj = i_list[i];

			// 相対ウィジェットの境界が得る
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(obj.transform);

			// 求めた高さを記憶する
			heightList.Add(bounds.size.y);

			// 配置
			obj.transform.SetLocalPositionY(-heightList[i] / 2);
		}

		// 高さと指定された表示間隔を参照して、垂直方向に配置する
		float pos = 0f;
		// Second pass: starting with the second object, pos accumulates minus (previous height +
		// interval). With an interval of 5, pos is -15 and then -40. AddLocalPositionY applies
		// these to the -10 and -15 set earlier, giving -25 and -55.
		for( int i = 1; i < i_list.Count; i++ ) {
			// 先に設定されているTransform構造から、子オブジェクトを取得
			var obj = i_list[i];

			// 一つ前のオブジェクト分の高い位置を現在位置から減算する
			var height = heightList[i - 1];
			pos -= height + i_interval;

			// 位置を再配置する
			obj.transform.AddLocalPositionY(pos);
		}
	}

	/// <summary>
	/// 垂直（逆順）配置
	/// </summary>
	public static void PlacementVerticalReverse(List<GameObject> i_list, float i_interval) {
		// 垂直配置を行い
		PlacementVertical(i_list, i_interval);
		// Y座標を反転する
		i_list.ForEach( x => {
			// Negating each Y mirrors the column about 0, so the list grows upward instead of
			// downward.
			x.transform.SetLocalPositionY(-x.transform.localPosition.y);
		} );
	}

	/// <summary>
	/// 水平配置
	/// </summary>
	public static void PlacementHorizontal(List<GameObject> i_list, float i_interval) {

		if( i_list == null || i_list.Count <= 0 ) {
			return;
		}

		var widthList = new List<float>();
		// Same two-pass scheme as PlacementVertical, along X. Each object starts at half its
		// width, then is shifted by the running sum of the previous widths plus the interval. For
		// widths 10, 20 and an interval of 5, the second object gets 10 + 15 = 25.
		for( int i = 0; i < i_list.Count; i++ ) {
			// 先に設定されているTransform構影から、子オブジェクトを取得
			var obj = i_list[i];

			// 相対ウィジェットの境界が得る
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(obj.transform);

			// 求めた幅を記憶する
			widthList.Add(bounds.size.x);

			// 配置
			obj.transform.SetLocalPositionX(widthList[i] / 2);
		}

		// 幅と指定された表示間隔を参照して、水平方向に配置する
		float pos = 0f;
		for( int i = 1; i < i_list.Count; i++ ) {
			// 先に設定されているTransform構影から、子オブジェクトを取得
			var obj = i_list[i];

			// 一つ前のオブジェクト分の幅を現在位置に加算する
			var width = widthList[i - 1];
			pos += width + i_interval;

			// 位置を再配置する
			obj.transform.AddLocalPositionX(pos);
		}
	}

	/// <summary>
	/// 水平（逆順）配置
	/// </summary>
	public static void PlacementHorizontalReverse (List<GameObject> i_list, float i_interval) {
		// 水平配置を行い
		PlacementHorizontal(i_list, i_interval);
		// X座標を反転する
		i_list.ForEach( x => {
			// Negating X mirrors the row about 0, so the list runs leftward.
			x.transform.SetLocalPositionX(-x.transform.localPosition.x);
		} );
	}
}
