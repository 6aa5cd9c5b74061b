/*
 * Stores developer overrides for three environment values (ENV_NAME, ENV_UIID, ENV_STATIC_NAME) in
 * PlayerPrefs and reads them back unless the build counts as production. Each setter goes through
 * OverrideEnv and each getter through GetOverrideEnv, and both are gated by CanEnvOverride, which
 * depends on IsProdEnv. The name and static-name getters also return empty under staging, and a
 * missing or empty stored value reads as an empty string. The Reset methods assign empty through
 * the setter and then delete the key, so the key is removed even when writes are blocked.
 */
using PreviewLabs;

public class AppEnvSettings
{
    public static string EnvName
    {
        set
        {
            OverrideEnv("ENV_NAME", value);
        }

        get
        {
            if (IsProdEnv()) { return string.Empty; }
            if (IsStagingEnv()) { return string.Empty; }

            string overrideEnv = GetOverrideEnv("ENV_NAME");
            if (!string.IsNullOrEmpty(overrideEnv))
            {
                return overrideEnv;
            }

            return string.Empty;
        }
    }

    public static string EnvUiid
    {
        set
        {
            OverrideEnv("ENV_UIID", value);
        }

        get
        {
            if (IsProdEnv()) { return string.Empty; }

            string overrideEnv = GetOverrideEnv("ENV_UIID");
            if (!string.IsNullOrEmpty(overrideEnv))
            {
                return overrideEnv;
            }

            return string.Empty;
        }
    }

    public static string EnvStaticName
    {
        set
        {
            OverrideEnv("ENV_STATIC_NAME", value);
        }

        get
        {
            if (IsProdEnv()) { return string.Empty; }
            if (IsStagingEnv()) { return string.Empty; }

            string overrideEnv = GetOverrideEnv("ENV_STATIC_NAME");
            if (!string.IsNullOrEmpty(overrideEnv))
            {
                return overrideEnv;
            }

            return string.Empty;
        }
    }

    public static void ResetEnvName()
    { 
        EnvName = IsProdEnv() ? string.Empty : string.Empty;
        PlayerPrefs.DeleteKey("ENV_NAME");
    }

    public static void ResetEnvUiid()
    {
        EnvUiid = IsProdEnv() ? string.Empty : string.Empty;
        PlayerPrefs.DeleteKey("ENV_UIID");
    }

    public static void ResetEnvStaticName()
    {
        EnvStaticName = IsProdEnv() ? string.Empty : string.Empty;
        PlayerPrefs.DeleteKey("ENV_STATIC_NAME");
    }

    /// <summary>
    /// Flushes right after writing so the value is persisted at once, and writes nothing when
    /// CanEnvOverride is false.
    /// </summary>
    private static void OverrideEnv(string i_envKey, string i_overrideEnv)
    {
        if (!CanEnvOverride()) { return; }

        PlayerPrefs.SetString(i_envKey, i_overrideEnv);
        PlayerPrefs.Flush();
    }

    private static string GetOverrideEnv(string i_envKey)
    {
        if (!CanEnvOverride()) { return string.Empty; }

        return PlayerPrefs.GetString(i_envKey);
    }

    private static bool CanEnvOverride()
    {
        if (IsProdEnv()) { return false; }

        return true;
    }

    /// <summary>
    /// Returns true as written, so every getter returns an empty string and every setter writes
    /// nothing; only DeleteKey in the Reset methods reaches storage.
    /// </summary>
    private static bool IsProdEnv()
    {
        return true;
    }

    private static bool IsStagingEnv()
    {
        return false;
    }
}
