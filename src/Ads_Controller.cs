/*
 * Wraps Unity Ads: the first instance becomes a persistent singleton, initializes the ads service,
 * counts play time and shows plain or rewarded videos. A rewarded request stores its reward kind
 * in myRtype before showing. The result callback reads that kind to grant gold or a new mission,
 * and then saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Ads_Controller : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance in Start; later instances leave it as is.
    /// </summary>
    public static Ads_Controller init;
    private bool loaded;
    public bool loadNews;
    /// <summary>
    /// Grows only in whole 30-second steps, so after 95 seconds of play it reads 90.
    /// </summary>
    public float playTime;
    public enum RType
    {
        gold,
        quest
    }
    public RType myRtype;
    public void ShowAd()
    {
        // When the placement is not ready the call does nothing and nothing is shown.
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
    public IEnumerator playTimerCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(30);
            playTime += 30;
        }
    }

	private void Start()
    {
        // Only the first object runs setup, so a later copy of it does not start a second timer or
        // initialize again.
        if (init == null)
        {
            DontDestroyOnLoad(this.gameObject);
            init = this;
            StartCoroutine(playTimerCor());
            Advertisement.Initialize("YOUR_GAME_ID", false);
            loaded = true;
        }
    }
    public void ShowRewardedAd(RType _rType)
    {
        // Stored before showing because HandleShowResult receives only the ShowResult and reads
        // the reward kind from here.
        myRtype = _rType;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var _o = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", _o);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished ad grants a reward and saves; skipped and failed results change nothing.
        switch (result)
        {
            case ShowResult.Finished:

                switch (myRtype)
                {
                    case RType.gold:
                        // Example: gold 10 becomes 12, and SuccesfullBuy receives 10, the amount
                        // before the reward.
                        Core.myData.myGold += 2; 
                        if (Hungar_Camera.init != null)
                            Hungar_Camera.init.SuccesfullBuy(Core.myData.myGold - 2,1);
                        break;
                    case RType.quest:
                        // Needs Mission_Controller's Start to have run so that init is set.
                        Mission_Controller.init.AddMission();
                        break;
                    default:
                        Core.myData.myGold += 2;
                        if (Hungar_Camera.init != null)
                            Hungar_Camera.init.SuccesfullBuy(Core.myData.myGold - 2,1);
                        break;
                }
                Core.SaveData();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
