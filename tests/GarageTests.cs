// Jobs G1, G2 and G20: the garage (`Hungar`) opening, the daily reward and leaving.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : Harness
{
    [Fact]
    public void G1_Garage_shows_saved_gun_counters_marks_then_orbits_and_starts_tutorial()
    {
        // currentGun 1 with guns {1,1,0,0} should mark gun 1 as selected and gun 2 as not bought.
        Core.myData = new SaveDataClass { myMoney = 12345, myGold = 67, myBoxes = 3, currentGun = 1, guns = new[] { 1, 1, 0, 0 } };
        Core.rewardSystemLoaded = true;
        Load("Hungar");
        Do("wait 1");
        Hungar_Camera cam = Find<Hungar_Camera>();
        Assert.Equal(1, (int)cam.currentGun.ID);
        Assert.Equal(new[] { "12,345", "67", "3" }, new[] { Shown("MoneyTxt"), Shown("GoldTxt"), Shown("BoxTxt") });
        Assert.NotNull(GameObject.Find("Gun1/SelectedMark"));
        Assert.Null(GameObject.Find("Gun0/SelectedMark"));
        Assert.NotNull(GameObject.Find("Gun2/NotBuyedMark"));
        Assert.Null(GameObject.Find("Gun1/NotBuyedMark"));
        // The tutorial is at stage 0 at first and reaches 1 after 6 more seconds; the camera then
        // orbits, moving more than 0.1 in 2 s.
        Assert.Equal(0, Tutorial.init.stage);
        Do("wait 6");
        Assert.Equal(1, Tutorial.init.stage);
        Vector3 p = cam.transform.position;
        Do("wait 2");
        Assert.True(Vector3.Distance(p, cam.transform.position) > 0.1f);
        Assert.Null(GameObject.Find("OutsideBoxes"));
    }

    [Fact]
    public void G2_Daily_reward_on_first_day_next_day_and_same_day()
    {
        int today = DateTime.Now.DayOfYear, year = DateTime.Now.Year;
        Core.myData = new SaveDataClass { myGold = 100 };
        // With rewardSystemLoaded false the daily reward runs: the first day gives 5 gold and
        // stores H as today + 1.
        Core.rewardSystemLoaded = false;
        Load("Hungar");
        Do("wait 2");
        Assert.NotNull(GameObject.Find("RewardPanel"));
        Assert.Equal(105, Core.myData.myGold);
        Assert.Equal(today + 1, PlayerPrefs.GetInt("H"));

        // The save's Y/H say the last reward was yesterday, the streak was 2.
        PlayerPrefs.SetInt("H", today);
        // With a streak of 2, the next day's reward lifts gold from 105 to 125 and leaves three
        // active quests.
        Core.myData.dayCountPlay = 2;
        Core.rewardSystemLoaded = false;
        Load("Hungar");
        Do("wait 3");
        Assert.Equal(125, Core.myData.myGold);
        Assert.Equal(3, Core.myData.myActiveQuests.Count(q => q != null));

        // A second load on the same day gives nothing: no panel and gold stays 125, Y holds the
        // year and the saved streak is 3.
        Core.rewardSystemLoaded = false;
        Load("Hungar");
        Do("wait 3");
        Assert.Null(GameObject.Find("RewardPanel"));
        Assert.Equal(125, Core.myData.myGold);
        Assert.Equal(year, PlayerPrefs.GetInt("Y"));
        Core.LoadData();
        Assert.Equal(3, Core.myData.dayCountPlay);
    }

    [Fact]
    public void G20_Exit_saves_and_quits_back_key_closes_exit_panel_home_and_quit_save()
    {
        string save = Path.Combine(dataPath, "data.dat");
        Core.myData = new SaveDataClass();
        Core.rewardSystemLoaded = true;
        Load("Hungar");
        Do("wait 1");
        // Each money value is set just before a different exit path, so each assert shows which
        // path wrote the save.
        Core.myData.myMoney = 111;
        Do("key Home");
        Assert.Contains("\"myMoney\":111,", File.ReadAllText(save));
        // Escape with no exit panel open does nothing; after ExitBtn opens the panel, Escape
        // closes it.
        Do("key Escape");
        Assert.Null(GameObject.Find("ExitPanel"));
        Do("click ExitBtn");
        Do("key Escape");
        Assert.Null(GameObject.Find("ExitPanel"));
        Core.myData.myMoney = 222;
        // Exit saves and asks the engine to quit; the host's quit command saves as well.
        Do("call Hungar_Camera Exit");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("\"myMoney\":222,", File.ReadAllText(save));
        Core.myData.myMoney = 333;
        Do("quit");
        Assert.Contains("\"myMoney\":333,", File.ReadAllText(save));
    }
}
