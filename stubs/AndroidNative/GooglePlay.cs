// Stand-in for Android Native plug-in (Google Play): GooglePlayManager, GooglePlusAPI, GooglePlayConnection; records and logs what is asked, always signed in.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public enum GPConnectionState
{
    STATE_CONNECTED,
    STATE_DISCONNECTED
}

public static class GooglePlayConnection
{
    /// <summary>
    /// Always connected in this stub, so PostScores always submits. The plug-in reports the real
    /// sign-in state.
    /// </summary>
    public static GPConnectionState State { get { return GPConnectionState.STATE_CONNECTED; } }
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public List<string> calls = new List<string>();

    void Record(string call)
    {
        calls.Add(call);
        Debug.Log("GooglePlay: " + call);
    }

    public void RetrieveDeviceGoogleAccounts() { Record("RetrieveDeviceGoogleAccounts"); }
    public void LoadToken() { Record("LoadToken"); }
    public void UnlockAchievement(string achievementId) { Record("UnlockAchievement " + achievementId); }
    public void SubmitScoreById(string leaderboardId, long score) { Record("SubmitScoreById " + leaderboardId + " " + score); }
}

public class GooglePlusAPI : Singleton<GooglePlusAPI>
{
    public List<string> calls = new List<string>();

    public void ClearDefaultAccount()
    {
        calls.Add("ClearDefaultAccount");
        Debug.Log("GooglePlus: ClearDefaultAccount");
    }
}
