/*
 * Shows one partner's profile on a detail frame. Awake first blanks it: every label gets a
 * placeholder, the icon is cleared and the favorability bar is set to zero. Callers then fill it
 * with three separate calls: ApplyToProfile for the texts and bar colour, ApplyToIcon for the
 * portrait, and ApplyToFavorability for the gauge. Because these calls are independent, one part
 * can be refreshed without the others, and ApplyToEmptyProfile returns the frame to its blank
 * state.
 */
using UnityEngine;

/// <summary>
/// パートナー詳細画面フレームクラス.
/// </summary>
public class FramePartnerProfile : UI2DLayoutItem {

	/// <summary>
	/// Upper bound of the favorability gauge and the total passed with every value.
	/// ApplyToFavorability clamps into 0..100, so 150 shows a full bar and -5 an empty one.
	/// </summary>
	public const int FAVORABILITY_WORKLOAD = 100;


	/// <summary>
	/// アイコンスプライト.
	/// </summary>
	[SerializeField]
	private PartnerIcon photoIcon;

	/// <summary>
	/// 名前ラベル.
	/// </summary>
	[SerializeField]
	private UILabel nameLabel;

	/// <summary>
	/// 誕生日ラベル.
	/// </summary>
	[SerializeField]
	private UILabel birthdayLabel;

	/// <summary>
	/// 性格ラベル.
	/// </summary>
	[SerializeField]
	private UILabel personalityLabel;

	/// <summary>
	/// 趣味ラベル.
	/// </summary>
	[SerializeField]
	private UILabel hobbyLabel;

	/// <summary>
	/// コメントラベル.
	/// </summary>
	[SerializeField]
	private UILabel commentLabel;

	/// <summary>
	/// 好感度プログレスバー.
	/// </summary>
	[SerializeField]
	private UIProgressBar favorabilityProgress;


	protected override void Awake() {
		base.Awake();
		this.ApplyToEmptyProfile();
	}


	/// <summary>
	/// 空のプロフィールを反映.
	/// </summary>
	public void ApplyToEmptyProfile() {

		this.photoIcon.Clear();
		this.ApplyToSpaceText( this.nameLabel );
		this.ApplyToSpaceText( this.birthdayLabel );
		this.ApplyToSpaceText( this.personalityLabel );
		this.ApplyToSpaceText( this.hobbyLabel );
		this.ApplyToSpaceText( this.commentLabel );
		// Zero out of the workload empties the gauge. The bar's foreground colour is not reset
		// here, so it keeps the colour from the last ApplyToProfile.
		this.favorabilityProgress.Works( 0, FAVORABILITY_WORKLOAD );
	}

	/// <summary>
	/// プロフィールを反映.
	/// </summary>
	public void ApplyToProfile( TownPartnerAssetDataBank.Profile i_profile, TownPartnerAssetDataBank.ImageColor i_imageColor ) {

		this.nameLabel.text        = i_profile.Name;
		this.birthdayLabel.text    = i_profile.Birthday;
		this.personalityLabel.text = i_profile.Personality;
		this.hobbyLabel.text       = i_profile.Hobby;
		this.commentLabel.text     = i_profile.Comment;
		// The bar tint uses the image colour's centre entry, while ApplyToIcon uses its two
		// gradation entries for the portrait.
		this.favorabilityProgress.ProgressForegroundColor = i_imageColor.CenterColor;
	}

	/// <summary>
	/// アイコンを反映.
	/// </summary>
	public void ApplyToIcon( PartnerIcon i_icon, Vector2 i_offset, TownPartnerAssetDataBank.ImageColor i_imageColor ) {

		this.photoIcon.MakeIcon( i_icon.MainTexture, i_offset, i_imageColor.GradationColor_0, i_imageColor.GradationColor_1 );
	}

	/// <summary>
	/// 好感度ゲージを反映.
	/// </summary>
	public void ApplyToFavorability( int i_value ) {

		this.favorabilityProgress.Works( Mathf.Clamp( i_value, 0, FAVORABILITY_WORKLOAD ), FAVORABILITY_WORKLOAD );
	}

	/// <summary>
	/// 空の文字を反映.
	/// </summary>
	private void ApplyToSpaceText( UILabel i_label ) {

		i_label.text = "- - -";
	}
}
