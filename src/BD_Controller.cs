using System.Collections;
using UnityEngine;

/// <summary>
/// Posts the timed levels' times to their Google Play leaderboards.
/// </summary>
public class BD_Controller : MonoBehaviour
{
    public static BD_Controller init;

    void Awake()
    {
        init = this;
    }

    /// <summary>
    /// Submits the time in milliseconds to "leaderboard_easy", "leaderboard_medium" or
    /// "leaderboard_hard" when signed in.
    /// </summary>
    public IEnumerator PostScores(string _levelName, float _time)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            GooglePlayManager.Instance.SubmitScoreById("leaderboard_" + _levelName.ToLower(), (long)(_time * 1000));
        yield break;
    }
}
