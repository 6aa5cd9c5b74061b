/*
 * Builds a partner's card icon on a UITexture by driving a gradation shader. Awake attaches that
 * shader to the texture's material. Either MakeIcon overload then prepares the main image, and
 * BulkSetShaderProperty binds the main, base, mask and frame textures, the top and bottom colours
 * and the image offset. Each build sizes the collider and widget from the frame texture times
 * iconScale. Clear drops the image and turns both colours white. All methods write into the one
 * material, so Awake must run before MakeIcon.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider ) )]
[RequireComponent( typeof( UIButton ) )]
[RequireComponent( typeof( UIButtonMessage ) )]
[RequireComponent( typeof( UIDragPanelContents ) )]
public class PartnerIcon : UIScrollItem {

	/// <summary>
	/// シェーダーパス.
	/// </summary>
	private const string SHADER_PATH = "Custom/Gradation Card";


	/// <summary>
	/// アイコンテクスチャ.
	/// </summary>
	[SerializeField]
	private UITexture iconTexture;

	/// <summary>
	/// ベーステクスチャ.
	/// </summary>
	[SerializeField]
	private Texture baseTexture;

	/// <summary>
	/// マスクテクスチャ.
	/// </summary>
	[SerializeField]
	private Texture maskTexture;

	/// <summary>
	/// フレームテクスチャ.
	/// </summary>
	[SerializeField]
	private Texture frameTexture;

	/// <summary>
	/// メインテクスチャ.
	/// </summary>
	private Texture2D mainTexture;

	/// <summary>
	/// アイコンのスケール.
	/// </summary>
	[SerializeField]
	private float iconScale = 1f;


	/// <summary>
	/// アイコンのサイズ.
	/// </summary>
	public Vector2 IconSize {
		// Resizes immediately, but the next MakeIcon recomputes the size from the frame texture
		// and overrides this value.
		set {
			this.ApplyIconSize( value );
		}
	}

	/// <summary>
	/// メインテクスチャ.
	/// </summary>
	public Texture2D MainTexture {
		get {
			// Null until a MakeIcon call and again after Clear. FramePartnerProfile copies its
			// portrait pixels from this texture.
			return this.mainTexture;
		}
	}

	protected void Awake() {
		base.Awake();

		Shader shader = Shader.Find( SHADER_PATH );

		if( this.iconTexture.material == null )
			this.iconTexture.material = new Material( shader );
		else
			this.iconTexture.material.shader = shader;
	}


	/// <summary>
	/// アイコンを生成する.
	/// </summary>
	/// <param name="i_spriteName">アトラス内スプライト名.</param>
	/// <param name="i_atlas">使用アトラスクラス.</param>
	/// <param name="i_offset">メインテクスチャの中心位置からの位置オフセット.</param>
	/// <param name="i_topColor">上の色.</param>
	/// <param name="i_bottomColor">下の色.</param>
	public void MakeIcon (
		string i_spriteName, UIAtlas i_atlas,
		Vector2 i_offset, Color i_topColor, Color i_bottomColor
	) {

		if( this.iconTexture == null )
			return;

		// 画像はLinearClampで使用するためブリードを2px付けておく.
		this.mainTexture = UtilityNGUI.ConvertSpriteToTexture2d( i_atlas, i_spriteName, 2f, 2f );
		this.mainTexture.wrapMode = TextureWrapMode.Clamp;

		this.BulkSetShaderProperty( i_topColor, i_bottomColor, i_offset );
	}

	/// <summary>
	/// アイコンを生成する.
	/// </summary>
	/// <param name="i_mainTexture">メインテクスチャ.</param>
	/// <param name="i_offset">メインテクスチャの中心位置からの位置オフセット.</param>
	/// <param name="i_topColor">上の色.</param>
	/// <param name="i_bottomColor">下の色.</param>
	public void MakeIcon( Texture2D i_mainTexture, Vector2 i_offset, Color i_topColor, Color i_bottomColor ) {

		if( this.iconTexture == null )
			return;

		// The first call allocates a texture matching the source's size and format. Later calls
		// reuse it and only resize it, so it keeps the format chosen on that first call.
		if( this.mainTexture == null )
			this.mainTexture = new Texture2D( i_mainTexture.width, i_mainTexture.height, i_mainTexture.format, false );
		else
			this.mainTexture.Resize( i_mainTexture.width, i_mainTexture.height );

		// 生成済みのテクスチャからピクセル情報を読み込んで反映.
		this.mainTexture.LoadRawTextureData( i_mainTexture.GetRawTextureData() );
		this.mainTexture.wrapMode = TextureWrapMode.Clamp;
		// Apply uploads the loaded bytes to the GPU. Without it, the material would keep sampling
		// the old pixels.
		this.mainTexture.Apply();

		this.BulkSetShaderProperty( i_topColor, i_bottomColor, i_offset );
	}

	/// <summary>
	/// アイコンの情報をクリア.
	/// </summary>
	public void Clear() {

		// メインテクスチャ.
		if( this.mainTexture != null )
			this.mainTexture = null;

		// 色.
		if( this.iconTexture != null && this.iconTexture.material != null ) {

			// mainTexture is null at this point, so the material's main texture is unset. The
			// other textures and the offset keep their last values.
			this.iconTexture.material.SetTexture( "_MainTex", this.mainTexture );

			// 白をかけると、何に掛けても同じになる.
			this.iconTexture.material.SetColor( "_BaseTopColor",	 Color.white );
			this.iconTexture.material.SetColor( "_BaseBottomColor",	 Color.white );
		}
	}

	/// <summary>
	/// シェーダーのPropertyを一括で設定.
	/// </summary>
	/// <param name="i_topColor">上の色.</param>
	/// <param name="i_bottomColor">下の色.</param>
	/// <param name="i_offset">メインテクスチャの中心位置からの位置オフセット.</param>
	private void BulkSetShaderProperty( Color i_topColor, Color i_bottomColor, Vector2 i_offset ) {

		// 各テクスチャはこの段階で設定する.
		this.iconTexture.material.SetTexture( "_MainTex", this.mainTexture );
		this.iconTexture.material.SetTexture( "_BaseTex", this.baseTexture );
		this.iconTexture.material.SetTexture( "_MaskTex", this.maskTexture );
		this.iconTexture.material.SetTexture( "_FrameTex", this.frameTexture );

		this.iconTexture.material.SetColor( "_BaseTopColor", i_topColor );
		this.iconTexture.material.SetColor( "_BaseBottomColor", i_bottomColor );

		this.iconTexture.material.SetVector( "_MainTexOffset", i_offset );

		// 現在の設定を反映.
		this.ApplyIconSize( new Vector2( this.frameTexture.width * this.iconScale, this.frameTexture.height * this.iconScale ) );
	}

	/// <summary>
	/// アイコンのサイズを変更.
	/// </summary>
	private void ApplyIconSize( Vector2 i_size ) {

		if( this.iconTexture == null )
			return;

		// コライダー、テクスチャのスケール共に反映し、シェーダーにもスケールを渡す.
		base.GetComponent<BoxCollider>().size = i_size;
		// The transform scale is set to the full pixel size. For example, a 128 by 160 frame with
		// iconScale 0.5 gives 64 by 80 for both the collider and the widget.
		this.iconTexture.transform.localScale = i_size;
		// The shader receives that same scale, read back from the transform just after it is set.
		this.iconTexture.material.SetVector( "_Scale", this.iconTexture.transform.localScale );
	}
}
