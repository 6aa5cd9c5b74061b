/*
 * Describes mediated ad networks for the MoPub plugin. The base class turns a vendor name into an
 * adapter configuration class name and a mediation settings name. The Maio subclass also sets
 * Maio's test-ad mode from its constructor argument.
 */
using UnityEngine;

/// <summary>
/// MoPubの広告ネットワーク。
/// </summary>
public class MoPubExternalMediatedNetwork {
    public class MoPubAdapterPackage : MoPubBase.MediatedNetwork
    {
        protected MoPubAdapterPackage(string i_adVendor)
        {
            // For "Maio" this gives com.mopub.mobileads.MaioAdapterConfiguration, while
            // MediationSettingsClassName stays "Maio".
            AdapterConfigurationClassName = "com.mopub.mobileads." + i_adVendor + "AdapterConfiguration";
            MediationSettingsClassName = i_adVendor;
        }
        /// <summary>
        /// Only the first argument is forwarded; the second is not stored.
        /// </summary>
        protected MoPubAdapterPackage(string android, string ios) : this(android) {}
    }

	/// <summary>
	/// Maioを設定するクラス。
	/// </summary>
	public class AdapterMaio : MoPubAdapterPackage {
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name='i_isDevelopment'>開発フラグ。真の場合、テスト広告を配信する。</param>
		public AdapterMaio(bool i_isDevelopment = false) : base("Maio")
		{
			// テストの間はフラグを有効にしておく
            Maio.SetAdTestMode(i_isDevelopment);
		}
	}
}
