/*
 * Roulette requests share the base HttpConnectionRoulette, whose virtual initSendData does
 * nothing. HttpConnectionRouletteGet and HttpConnectionRouletteSpin override it to set only the
 * roulette/get or roulette/spin URL, with no form data. Get fills display data: comments, banner
 * sprite, expiry text, starting angle and atlas key. Spin fills the hit angle, a message and the
 * item grade, and each property is written only by its own class's reciveResultData.
 */
using System.Collections;

/// <summary>
/// ルーレット関連
/// </summary>
public class HttpConnectionRoulette : HttpConnectionScriptBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	public virtual void initSendData()
	{
	}
}

/// <summary>
/// ルーレット情報取得
/// </summary>
public class HttpConnectionRouletteGet : HttpConnectionRoulette
{
	public string[] CharacterComment
	{
		get;
		private set;
	}

	public string BannerSpriteName
	{
		get;
		private set;
	}

	public string Expire
	{
		get;
		private set;
	}

	public float InitAngle
	{
		get;
		private set;
	}

	public string AtlasAssetKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void initSendData()
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "roulette/get"));
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		// The character_comment JSON is flattened to a string list and then copied into an array,
		// so CharacterComment does not share storage with that list.
		JSONObject characterCommentJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "character_comment");
		CharacterComment = JsonUtility.convertJsonToStringList(characterCommentJson).ToArray();
		BannerSpriteName = JsonUtility.getByHashtableToString(i_reciveData, "banner_sprite_name", string.Empty);
		Expire = JsonUtility.getByHashtableToString(i_reciveData, "expire", string.Empty);
		// init_angle is parsed as a float, with 0.0 as the default given to the helper.
		InitAngle = JsonUtility.getByHashtableToStringWithParseFloat(i_reciveData, "init_angle", 0.0f);
		AtlasAssetKey = JsonUtility.getByHashtableToString(i_reciveData, "atlas_asset_key", string.Empty);
		return true;
	}
}

/// <summary>
/// ルーレット回転
/// </summary>
public class HttpConnectionRouletteSpin : HttpConnectionRoulette
{
	/// <summary>
	/// 獲得アイテムグレード
	/// </summary>
	public enum ItemGrade
	{
		/// <summary>
		/// 無効
		/// </summary>
		Invalid = -1,

		/// <summary>
		/// 通常
		/// </summary>
		General = 0,

		/// <summary>
		/// 大当たり
		/// </summary>
		Jackpot = 1,
	}

	public float HitAngle
	{
		get;
		private set;
	}

	public string Comment
	{
		get;
		private set;
	}

	/// <summary>
	/// 獲得アイテムグレード
	/// </summary>
	public ItemGrade ResultItemGrade
	{
		get;
		private set;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void initSendData()
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "roulette/spin"));
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		// The helper is given -1.0 as its default here, whereas RouletteGet uses 0.0 for its
		// starting angle.
		HitAngle = JsonUtility.getByHashtableToStringWithParseFloat(i_reciveData, "hit_angle", -1.0f);
		Comment = JsonUtility.getByHashtableToString(i_reciveData, "item_get_message", string.Empty);
		// The integer is cast straight to ItemGrade, with Invalid (-1) as the default. C# does not
		// range-check the cast, so a value of 2 yields an unnamed ItemGrade rather than an error.
		ResultItemGrade = (ItemGrade)JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "item_grade", (int)ItemGrade.Invalid);
		return true;
	}
}
