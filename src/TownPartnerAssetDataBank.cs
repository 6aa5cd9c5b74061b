/*
 * A Unity ScriptableObject asset holding one partner's display data: emotion-tagged portrait
 * sprite names, profile text, two gradient colors, a default atlas and X position, per-dress atlas
 * overrides and an icon offset. Lookups fall back instead of failing. An unmatched emotion yields
 * the first portrait, an unknown dress id yields the default atlas or position, and an
 * out-of-range legacy index yields the first legacy name. The Apply methods resolve a sprite name
 * and an atlas, then pass them to UtilityNGUI.ApplySprite, returning early on a null sprite or an
 * empty name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// パートナー用アセットデータバンク.
/// </summary>
public class TownPartnerAssetDataBank : ScriptableObject {
	[Serializable]
	public class Portrait {
		public PartnerEmotionType emotionType;
		// 立ち絵のスプライト名.
		public string portraitName = string.Empty;
	}

	[Serializable]
	public class Profile {
		// 名前.
		[SerializeField]
		private string name = string.Empty;
		// 誕生日.
		[SerializeField]
		private string birthday = string.Empty;
		// 性格.
		[SerializeField]
		private string personality = string.Empty;
		// 趣味.
		[SerializeField]
		private string hobby = string.Empty;
		// プロフィールコメント.
		[SerializeField]
		private string comment = string.Empty;

		public string Name
		{
			get { return name; }
		}

		public string Birthday
		{
			get { return birthday; }
		}

		public string Personality
		{
			get { return personality; }
		}

		public string Hobby
		{
			get { return hobby; }
		}

		public string Comment
		{
			get { return comment; }
		}
	}

	/// <summary>
	/// 画像に使用する色.
	/// </summary>
	[Serializable]
	public class ImageColor {
		// 背景ぼかし画像のグラデーション色.
		[SerializeField]
		private Color gradationColor_0 = Color.white;
		[SerializeField]
		private Color gradationColor_1 = Color.white;
		public Color GradationColor_0 { get { return gradationColor_0; } }
		public Color GradationColor_1 { get { return gradationColor_1; } }
		// グラデーション色の中心色.
		public Color CenterColor { get {
				// Each channel is averaged, alpha included; for example, red (1,0,0,1) and blue
				// (0,0,1,1) give (0.5,0,0.5,1).
				float r = (gradationColor_0.r + gradationColor_1.r) / 2.0f;
				float g = (gradationColor_0.g + gradationColor_1.g) / 2.0f;
				float b = (gradationColor_0.b + gradationColor_1.b) / 2.0f;
				float a = (gradationColor_0.a + gradationColor_1.a) / 2.0f;
				Color result = new Color(r, g, b, a);
				return result;
			}}
	}

	[Serializable]
	public class DressAtlas {

		/// <summary>
		/// Matched against the dress id given to GetNowDressAtlas and GetNowDressPositionX, and the
		/// first entry with an equal key is used.
		/// </summary>
		[SerializeField]
		private int dressKey;
		// 着せ替え名.
		[SerializeField]
		private string dressName = string.Empty;
		// 着せ替え中のアトラス.
		[SerializeField]
		private UIAtlas atlas;
		// 着せ替え中の立ち絵画像のX位置.
		[SerializeField]
		private float positionX;

		public DressAtlas(int i_dressKey, string i_dressName, UIAtlas i_atlas, float i_positionX) {
			dressKey	= i_dressKey;
			dressName	= i_dressName;
			atlas		= i_atlas;
			positionX	= i_positionX;
		}

		public int DressKey {
			get {
				return dressKey;
			}
		}

		public string DressName {
			get {
				return dressName;
			}
		}

		public UIAtlas Atlas {
			get {
				return atlas;
			}
		}

		public float PositionX {
			get {
				return positionX;
			}
		}
	}

	public enum PartnerEmotionType
	{
		Normal = 0,
		Smile = 1,
		Sad = 2,
	}

	private const string PARTNER_ASSETDATABANK_KEY_FORMAT = "databank_partner_{0}";

	[SerializeField]
	private UIAtlas atlas;
	// X位置.
	[SerializeField]
	private float positionX;

	// プロフィールの画像に使う表情のリスト.
	[SerializeField]
	private List<Portrait> portraits = new List<Portrait>();

	// プロフィールの設定.
	[SerializeField]
	private Profile profile = new Profile();

	// 画像の設定.
	[SerializeField]
	private ImageColor imageColor = new ImageColor();

	// 着せ替え用に開放しているアトラスのリスト.
	[SerializeField]
	private List<DressAtlas> dressesAtlas = new List<DressAtlas>();

	// アイコンのオフセット.
	[SerializeField]
	private Vector2 iconOffset = new Vector2();

	// 以下、旧番の親愛度物語の為に残しているコード  ------------------------------------------
	// 立ち絵のスプライト名.
	[SerializeField]
	private List<string> portraitNames = new List<string>();
	// ストーリーIDs.
	[SerializeField]
	private List<int> storyIds = new List<int>();
	// 以上、旧番の親愛度物語の為に残しているコード ------------------------------------------

	public bool HasPortraits()
	{
		// Checks only the emotion-tagged list, not the legacy portraitNames.
		return portraits.Count > 0;
	}

	public static string MakeAssetKey(int i_partnerId)
	{
		// The partner id is passed together with PARTNER_ASSETDATABANK_KEY_FORMAT to
		// UtilityFunction.BuildStringAsFormat.
		string result = UtilityFunction.BuildStringAsFormat(PARTNER_ASSETDATABANK_KEY_FORMAT, i_partnerId);
		return result;
	}

	public Profile MyProfile { get { return profile; } }
	public ImageColor MyImageColor { get { return imageColor; } }
	public UIAtlas Atlas { get { return atlas; } }
	public float PositionX { get { return positionX; } }
	public List<DressAtlas> DressesAtlas { get { return dressesAtlas; } }
	public Vector2 IconOffset { get { return iconOffset; } }

	// iPhone5以下・サポートサーバーの向け
	public void ApplyPortraitForOldVersion(UISprite i_sprite, int i_index, int i_dressId, bool i_normalize = true)
	{
		if (i_sprite == null) {
			return;
		}

		string portraitName = GetPortraitNameForOldVersion(i_index);
		if (portraitName == string.Empty) {
			return;
		}

		// The legacy path takes its atlas from the current dress, while ApplyPortrait always uses
		// the default atlas.
		UtilityNGUI.ApplySprite(i_sprite, portraitName, i_normalize, GetNowDressAtlas(i_dressId));
	}

	public void ApplyPortrait(UISprite i_sprite, PartnerEmotionType type, bool i_normalize = true)
	{
		if (i_sprite == null) {
			return;
		}

		string portraitName = GetPortraitName(type);
		if (portraitName == string.Empty) {
			return;
		}

		UtilityNGUI.ApplySprite(i_sprite, portraitName, i_normalize, atlas);
	}

	// iPhone5以下・サポートサーバーの向け.
	public string GetPortraitNameForOldVersion(int i_index)
	{
		if (portraitNames.Count <= 0) {
			return string.Empty;
		}

		// A negative or too-large index falls back to the first name; for example, index 5 with
		// three names returns portraitNames[0].
		if (i_index < 0 || i_index >= portraitNames.Count) {
			return portraitNames[0];
		}

		return portraitNames[i_index];
	}

	// iPhone5以下・サポートサーバーの向け.
	public string GetIconNameForOldVersion(int i_index)
	{
		string portraitName = GetPortraitNameForOldVersion(i_index);

		if (portraitName == string.Empty) {
			return string.Empty;
		}

		// The icon sprite name is the portrait name with "_icon" appended, so a portrait named p01
		// gives p01_icon.
		string iconName = portraitName + "_icon";

		return iconName;
	}

	public string GetPortraitName(PartnerEmotionType type)
	{
		if (!HasPortraits()) {
			return string.Empty;
		}

		// The first entry with a matching emotion is returned. If none matches, for example when
		// Sad is asked but only Normal and Smile are listed, the first entry is used.
		foreach (Portrait portrait in portraits) {
			if (portrait.emotionType == type) {
				return portrait.portraitName;
			}
		}

		return portraits[0].portraitName;
	}

	// iPhone5以下・サポートサーバーの向け
	public bool TryGetStoryId(int i_storyIdsIndex, out int o_storyId)
	{
		// Set to 0 before the range check, so it holds 0 whenever false is returned.
		o_storyId = 0;

		if (i_storyIdsIndex < 0 || i_storyIdsIndex >= storyIds.Count) {
			return false;
		}

		o_storyId = storyIds[i_storyIdsIndex];

		return true;
	}

	public UIAtlas GetNowDressAtlas(int i_dressId)
	{
		// 着せかえ用のリストを検索し着せ替え中のアトラスを返す
		if (i_dressId == TownPartnerObject.DRESS_ID_DEFAULT) {
			return atlas;
		} else {
			DressAtlas dress = this.dressesAtlas.Find((DressAtlas dressMaster) => {
				return dressMaster.DressKey == i_dressId;
			});
			// An id with no matching dress entry gets the default atlas, the same as the default
			// dress id.
			return dress != null ? dress.Atlas : atlas;
		}
	}

	public float GetNowDressPositionX(int i_dressId)
	{
		// 着せかえ用のリストを検索し着せ替え中の立ち絵画像のX位置を返す
		if (i_dressId == TownPartnerObject.DRESS_ID_DEFAULT) {
			return positionX;
		} else {
			DressAtlas dress = this.dressesAtlas.Find((DressAtlas dressMaster) => {
				return dressMaster.DressKey == i_dressId;
			});
			// An unknown dress id falls back to the default X position.
			return dress != null ? dress.PositionX : positionX;
		}
	}
}
