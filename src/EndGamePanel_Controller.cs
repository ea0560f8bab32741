/*
 * Ends a game round: it freezes spawning, plays the panel's intro, shows the round's statistics,
 * turns the round into experience and money for the current gun, and saves the result. Activate is
 * the single entry point and starts two coroutines. PanelAnimation reads the finished round from
 * Player_Controller.init and writes its results into Core.myData. Levels use a shared rule: level
 * i costs i*i*100 experience, so progress is counted in levels by subtracting those costs in turn.
 * Each level gained grants one box, shown by SpawnBoxes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SA.Common.Pattern;
using DG.Tweening;

public class EndGamePanel_Controller : MonoBehaviour
{
    [SerializeField]
    private Text[] TankCountTxt;
    [SerializeField]
    private Animation[] animatedElements;
    [SerializeField]
    private Image expirienceBar;
    [SerializeField]
    private Text[] statsTxt;
    [SerializeField]
    private Text boxTxt;
    [SerializeField]
    private Text topText;
    [SerializeField]
    private Text rewVideo;

    /// <summary>
    /// Runs both coroutines before DestroyAllTanks, and PanelAnimation reads only the player's
    /// counters, not the tanks.
    /// </summary>
    public void Activate()
    {
        topText.text = "游戏结束";
        rewVideo.text = "";
        Spawner_Controller.instant.gameStarted = false;
        GUI_Controller.init.ShowHideControlls(false);
        Image[] img = GetComponentsInChildren<Image>();
        // These three images are picked by their position in the GetComponentsInChildren order, so
        // reordering the panel's child hierarchy changes which images are hidden.
        img[23].gameObject.SetActive(false);
        img[24].gameObject.SetActive(false);
        img[25].gameObject.SetActive(false);
        StartCoroutine(PanelAnimation());
        StartCoroutine(PanelAnimationAnim());
        Spawner_Controller.instant.DestroyAllTanks();
    }

    /// <summary>
    /// The result is (seconds lived + kills * 50) * accuracy / 10; for example, 120 s, 4 kills and
    /// accuracy 50 give (120 + 200) * 50 / 10 = 1600.
    /// </summary>
    float CalculateExpirience()
    {
        float exps = (0 + Player_Controller.init.timeLived + (int)Player_Controller.init.tankKilledOverAll * 50) * 
            Player_Controller.init.GetAccuruty() / 10;
        if(exps < 0)
            Debug.LogError("OmG -Exp");
        return exps;
    }
    /// <summary>
    /// Kills of type i are worth (i+1)*30, so type 0 pays 30 and type 6 pays 210. The loop reads
    /// exactly seven entries of tankKilledByTypes.
    /// </summary>
    int CalculateMoney()
    {
        int money = 0;
        for (int i = 0; i < 7; i++)
        {
            money += (int)Player_Controller.init.tankKilledByTypes[i] * ((i+1)*30);
        }
        return money;
    }

    /// <summary>
    /// Starts each element's scale animation 0.1 s after the previous one, giving a staggered
    /// entrance.
    /// </summary>
    IEnumerator PanelAnimationAnim()
    {
        for (int i = 0; i < animatedElements.Length; i++)
        {
            animatedElements[i].Play("AnimateScale");
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator PanelAnimation()
    {
        for (int i = 0; i < TankCountTxt.Length; i++)
        {
          
            TankCountTxt[i].text = Player_Controller.init.tankKilledByTypes[i].ToString();
 
            yield return null;
        }
        SaveDataClass data = Core.myData;
        statsTxt[0].text = Player_Controller.init.GetAccuruty().ToString("0.0") + " %";
        statsTxt[1].text = Player_Controller.init.tankKilledOverAll.ToString("0") + "  金币";
        statsTxt[2].text = ((float) Player_Controller.init.timeLived / 60).ToString("0.0") + "  分钟";
        int expir = (int)CalculateExpirience();
        int expIter = 0;
        int expSum = data.myGunsProgress[data.currentGun];
        // Level 0 costs nothing, so the count starts at 1. For a progress of 550: i=0 leaves 550,
        // i=1 leaves 450, and i=2 leaves 50. At i=3, 50 is less than 900, so expIter is 3.
        for (int i = 0; i < 400; i++)
        {
            if (expSum >= i * i * 100)
                expSum -= i * i * 100;
            else break;
            expIter++;
        }
        // Experience is added first and the level is recounted afterwards. Boxes and free points
        // are then granted for each level crossed, and the data is saved at once.
        data.myGunsProgress[data.currentGun] += expir;
        int expSumAfter = data.myGunsProgress[data.currentGun];
        int expIterAfter = 0;
        for (int i = 0; i < 400; i++)
        {
            if (expSumAfter >= i * i * 100)
                expSumAfter -= i * i * 100;
            else break;
            expIterAfter++;
        }
        if (expIterAfter > expIter)
        {
            data.myBoxes += (expIterAfter - expIter);
            data.myGunsFreePoints[data.currentGun] += (expIterAfter - expIter);
            StartCoroutine(SpawnBoxes(expIterAfter - expIter));
            Core.SaveData();
        }
        else
            boxTxt.transform.parent.gameObject.SetActive(false);

        // Each flag is set only with its unlock, so an achievement not reached yet can unlock later.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            if (!data.achivementsBase[16])
            {
                if (expIterAfter >= 10)
                    GooglePlayManager.Instance.UnlockAchievement("achievement_veteran");
                data.achivementsBase[16] = expIterAfter >= 10;
            }

            if (!data.achivementsBase[17])
            {
                if (expIterAfter >= 20)
                    GooglePlayManager.Instance.UnlockAchievement("achievement_expert");
                data.achivementsBase[17] = expIterAfter >= 20;
            }

            if (!data.achivementsBase[18])
            {
                if (expIterAfter >= 50)
                    GooglePlayManager.Instance.UnlockAchievement("achievement_master");
                data.achivementsBase[18] = expIterAfter >= 50;
            }

            if (!data.achivementsBase[19])
            {
                if (expIterAfter >= 200)
                    GooglePlayManager.Instance.UnlockAchievement("achievement_legend");
                data.achivementsBase[19] = expIterAfter >= 200;
            }
        }
        

        statsTxt[3].text = "等级: " + expIterAfter;
        statsTxt[4].text = "等级: " + (expIterAfter + 1);
        statsTxt[6].text = "经验   " + expir.ToString("0");
        statsTxt[7].text = "金币 -  " + CalculateMoney().ToString("0");

        data.myMoney += CalculateMoney();

        // expSumAfter now holds the remainder toward the next level, and
        // expIterAfter*expIterAfter*100 is that level's cost. With the 550 example, the bar fills
        // toward 50 / 900 over about 0.7 s.
        float shownExp = 0, elapsed = 0;

        while (elapsed < 0.7f)
        {
            shownExp = Mathf.Lerp(shownExp, expSumAfter, elapsed);

            statsTxt[5].text = shownExp.ToString("0.0") + " / " + (float) (expIterAfter * expIterAfter * 100);
            expirienceBar.fillAmount = (shownExp) / (expIterAfter * expIterAfter * 100);
            elapsed += Time.deltaTime;
            yield return null;
        }
        // This second save also stores the money added above.
        Core.SaveData();
    }

   
    /// <summary>
    /// Shows the box badge, counts it up from x1 to x_count, and pulses it every 0.25 s.
    /// </summary>
    IEnumerator SpawnBoxes(int _count)
    {
        boxTxt.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < _count; i++)
        {
            boxTxt.text = "x" + (i+1);
            boxTxt.transform.parent.GetComponent<Animation>().Play("AnimateScale");
            yield return new WaitForSeconds(0.25f);
        }
    }



}
