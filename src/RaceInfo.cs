/*
 * Fills the child labels top, down and right with the track name, the race rank and name, and the
 * length, ground type and condition, all turned into text through RaceUtility.
 */
using UnityEngine;

/// <summary>The RaceInfo class.</summary>
public class RaceInfo : MonoBehaviour {
    #region Public Methods
    public void init(int condition, int course, int trackLength, string raceName, int rank, int round, int ground) {
        string condition2 = string.Empty;
        string course2 = string.Empty;
        string trackLength2 = string.Empty;
        string raceRank = string.Empty;
        string trackType = string.Empty;

        condition2 = "(" + RaceUtility.getStringFromCondition(condition) + ")";
        course2 = RaceUtility.getStringFromTrackId(course) + "競馬場";
        trackLength2 = trackLength.ToString() + "m";
        // The rank text is shown only for ids 6 to 12 inclusive; otherwise down begins with a
        // space.
        if (rank >= 6 && rank <= 12) {
            raceRank = RaceUtility.getStringFromRankId(rank);
        }
        trackType = RaceUtility.getStringFromTrackType(ground);

        string top = course2;
        string down = raceRank + " " + raceName;
        string right = trackLength2 + " " + trackType + " " + condition2;
        
        // label
        base.transform.Find("top").GetComponent<UILabel>().text = top;
        base.transform.Find("down").GetComponent<UILabel>().text = down;
        base.transform.Find("right").GetComponent<UILabel>().text = right;
    }
    #endregion
}
