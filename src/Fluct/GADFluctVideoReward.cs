using Fluct;


namespace Fluct {
	/// <summary>
	/// 広告利用者プロフィールの性別
	/// </summary>
	public enum Gender {
		/// <summary>
		/// The numeric values are sent as the ad profile gender.
		/// </summary>
		unknown = 0,
		male = 1,
		female = 2,
	}
}

namespace VideoAd.Platform {
	/// <summary>
	/// 動画広告のSSP ID
	/// </summary>
	public enum SspId {
		/// <summary>
		/// None marks that no SSP is selected.
		/// </summary>
		None = -1, // SSP IDなし
		Mopub = 0, // MoPub
		Fluct = 1, // Fluct

	}
}
