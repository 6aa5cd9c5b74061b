/// <summary>
/// Maps integer track ids to two kinds of name: an asset bundle key, read by indexing the static
/// array, and a course prefab resource path, built by the switch. Both use the same id order, so
/// the array position of a track's key equals the id of its path case. Day and night variants of a
/// track have separate ids and keys but share one course path.
/// </summary>
public class TrackConstants
{
    /// <summary>
    /// Indexed directly by track id, so a read with an id outside 0 to 32 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] trackAssetBundleKeyName = { "trackSapporo", "trackHakodate", "trackFukushima", "trackNiigata", "trackTokyo", "trackNakayama", "trackChukyo", "trackKyoto", "trackHanshin", "trackKokura", "", "trackMeydan", "trackLongchamp", "trackHunabashi", "trackOimati", "trackOimatiNight", "trackKawasaki", "trackKawasakiNight", "trackMorioka", "trackUrawa", "trackSeoul", "trackPusan", "trackJeju", "trackSeoulNight", "trackPusanNight", "trackJejuNight", "trackSantaanita", "trackShatin", "trackAscot", "trackMonbetsu",  "trackMonbetsuNight", "trackEpsom", "trackGulfstreamPark"};

    public static string GetCourseResourcePath(int i_trackId)
    {
        // The course suffix is appended with no separator, e.g. id 4 gives
        // "prefabs/race/courses/courseTokyo".
        string pathFormat = "prefabs/race/courses/course";

        switch (i_trackId)
        {
            // Cases are not in id order, and paired ids such as 14 and 15, or 20 and 23, return
            // the same path.
            case 6: return pathFormat + "Chukyo";
            case 2: return pathFormat + "Fukushima";
            case 1: return pathFormat + "Hakodate";
            case 8: return pathFormat + "Hanshin";
            case 9: return pathFormat + "Kokura";
            case 7: return pathFormat + "Kyoto";
            case 5: return pathFormat + "Nakayama";
            case 3: return pathFormat + "Niigata";
            case 0: return pathFormat + "Sapporo";
            case 4: return pathFormat + "Tokyo";
            case 11: return pathFormat + "Meydan";
            case 12: return pathFormat + "Longchamp";
            case 13: return pathFormat + "Funabashi";
            case 14: return pathFormat + "Oi";
            case 15: return pathFormat + "Oi";
            case 16: return pathFormat + "Kawasaki";
            case 17: return pathFormat + "Kawasaki";
            case 18: return pathFormat + "Morioka";
            case 19: return pathFormat + "Urawa";
            case 20: return pathFormat + "Seoul";
            case 21: return pathFormat + "Pusan";
            case 22: return pathFormat + "jeju";
            case 23: return pathFormat + "Seoul";
            case 24: return pathFormat + "Pusan";
            case 25: return pathFormat + "jeju";
            case 26: return pathFormat + "santaanita";
            case 27: return pathFormat + "Shatin";
            case 28: return pathFormat + "Ascot";
            case 29: return pathFormat + "Monbetsu";
            case 30: return pathFormat + "Monbetsu";
            case 31: return pathFormat + "Epsom";
            case 32: return pathFormat + "GulfstreamPark";
        }

        // Any id without a case, including 10 and negatives, falls through to an empty string, so
        // callers must check for it before loading.
        return string.Empty;
    }
}
