// Jobs B8, B9, B11-B13: battle support, round end, battle tutorial, bot and slow motion, loaded through the host's builder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class BattleSupportTests : Harness
{
    /// <summary>
    /// Shared setup for B8, B12 and B13. It loads saved data and puts one of each of the four items
    /// in stock, which B8 spends down to zero. It zeroes the ad counter and seeds Unity's random
    /// generator with 1, so every run sees the same sequence. Then it loads Battle and waits a
    /// second.
    /// </summary>
    void Battle()
    {
        Core.LoadData();
        Core.myData.myItems = new[] { 1, 1, 1, 1 };
        Core.playCountAds = 0;
        UnityEngine.Random.InitState(1);
        Load("Battle");
        Do("wait 1");
    }

    // A touch on the top-down map at a world point.
    void Tap(Vector3 at)
    {
        // The world point goes through the top-down camera, so a Tap is meant for when that view
        // is up, as after Place's wait. Began and ended at the same screen point make a tap with
        // no drag.
        Vector3 p = CameraController.init.getTopDownCam().WorldToScreenPoint(at);
        Do("touch " + p.x + " " + p.y + " began");
        Do("touch " + p.x + " " + p.y + " ended");
    }

    // A point on the tank's path, this far ahead of it.
    static Vector3 Ahead(Tank_Controller tank, float dist)
    {
        // corners[1] is the first corner after the start of the agent's path, and MoveTowards
        // never passes it. With the tank at z 0, the corner at z -20 and dist 15, the point is at
        // z -15; dist 30 gives the corner itself and dist 0 the tank's own position. A path with
        // fewer than two corners throws here.
        return Vector3.MoveTowards(tank.transform.position, tank.GetComponent<NavMeshAgent>().path.corners[1], dist);
    }

    // The tanks, the one nearest the targets first.
    static Tank_Controller[] Tanks() { return UnityEngine.Object.FindObjectsOfType<Tank_Controller>().OrderBy(t => t.transform.position.z).ToArray(); }

    // Damage numbers on the screen.
    static int Hits() { return UnityEngine.Object.FindObjectsOfType<Text>().Count(t => t.text.StartsWith(" -")); }

    // A support button, the flight to the top-down view and a touch on the map this far ahead of the tank.
    void Place(string button, Tank_Controller tank, float ahead)
    {
        Do("click " + button);
        // The 1.5 s wait covers the camera's flight to the top-down view, the same wait after
        // which B8 finds Controls hidden in mine mode. The final 0.5 s lets the placement act
        // before the caller checks.
        Do("wait 1.5");
        Tap(Ahead(tank, ahead));
        Do("wait 0.5");
    }

    [Fact]
    public void B8_AirStrike_Katusha_Mines_and_ally_tank_hit_tanks_count_and_cool_down()
    {
        Battle();
        Do("click MinesBtn");
        Do("wait 1.5");
        Assert.True(Player_Controller.init.mineMode);
        Assert.Null(Obj("Controls"));
        // A touch at (1200, 50) with no phase given leaves mine mode; 1.5 s later the camera has
        // stopped flying and Controls is back.
        Do("touch 1200 50");
        Do("wait 1.5");
        Assert.False(Player_Controller.init.mineMode || CameraController.init.fly);
        Assert.NotNull(Obj("Controls"));
        // The plane flies along z = -40: each strike waits for the leading tank there and stops it with a track hit.
        foreach (string support in new[] { "AirStrikeBtn", "KatushaBtn" })
        {
            while (Tanks()[0].transform.position.z > -36) Do("wait 0.5");
            // The leading tank now has z at or below -36. Ahead with distance 0 aims the strike at
            // the tank's own position. Hits is read first, so only damage numbers shown after the
            // strike, within the 11 s wait, can raise the count.
            Tanks()[0].HitRightTrack();
            int shown = Hits();
            Place(support, Tanks()[0], 0);
            Do("wait 11");
            Assert.True(Hits() > shown, support);
        }
        // The plane has flown its course and is back in its pool.
        Assert.Null(Obj("Aeroplane(Clone)"));
        // Just after its use the Katusha button is not interactable; the checks at the end follow
        // the AirStrike button through its fill and back to interactable.
        Assert.False(Obj("KatushaBtn").GetComponent<Button>().interactable);
        // The last of Tanks() has the highest z. A mine placed on the tank itself (ahead 0) is
        // refused with the cantSpawnMine message, yet the next tap, 15 ahead on the same path,
        // places one.
        Tank_Controller next = Tanks().Last();
        Place("MinesBtn", next, 0);
        Assert.Contains(Localization.getLocalizedString("cantSpawnMine"), Program.Screen());
        Tap(Ahead(next, 15));
        int kills = int.Parse(Shown("KillsText"));
        Assert.NotNull(Obj("Mine(Clone)"));
        // In 8 s the tank reaches the mine: the mine is gone and the kill count shown is above the
        // value read when it was placed.
        Do("wait 8");
        Assert.Null(Obj("Mine(Clone)"));
        Assert.True(int.Parse(Shown("KillsText")) > kills);
        Do("click TankBtn");
        // The ally set down where it drives to goes on shooting from there.
        T34_Controller ally = Find<T34_Controller>();
        ally.transform.position = ally.GetComponent<NavMeshAgent>().path.corners[1];
        Do("wait 30");
        // Mines, air strike, Katusha and ally tank have each spent the single item Battle gave, so
        // all four counts read 0, and the ally has scored kills of its own (killedByTanks).
        Assert.Equal("0 0 0 0", string.Join(" ", Shown("ItemCount0"), Shown("ItemCount1"), Shown("ItemCount2"), Shown("ItemCount3")));
        Assert.True(Player_Controller.init.killedByTanks > 0);
        // The AirStrike fill between 0.7 and 1 shows a cool-down not yet over; 10 s later the
        // button is interactable again.
        Assert.InRange(Obj("AirStrikeBtn").GetComponent<Image>().fillAmount, 0.7f, 1);
        Do("wait 10");
        Assert.True(Obj("AirStrikeBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void B9_End_panel_stats_level_up_money_saved_restart_menu_and_4th_round_ad()
    {
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, null, null, null);
        Load("Loading");
        Do("wait 2");
        // The ad counter starts at 2. After this round's end and the restart it reads 4, and
        // ending again then going to the menu logs exactly one ad video and leaves it at 0.
        Core.playCountAds = 2;
        UnityEngine.Random.InitState(1);
        Load("Battle");
        Do("wait 1");
        // Two shots and one hit give the 50.0 % accuracy checked below; one destroyed tank gives
        // the single kill.
        Player_Controller.init.shootCount = 2;
        Player_Controller.init.hitCount = 1;
        Do("call Tank_Controller DestroyTank");
        Do("call GUI_Controller EndRoundAndGetReward");
        Do("wait 1");
        Assert.Equal("50.0 %", Shown("Accuracy"));
        Assert.Equal("1  金币", Shown("Kills"));
        Assert.Equal("0.0  分钟", Shown("Minutes"));
        Assert.Equal("等级: 2", Shown("Level"));
        Assert.Equal("x1", Shown("BoxText"));
        Assert.Equal("金币 -  60", Shown("Money"));
        Assert.EndsWith(" / 400", Shown("ExpProgress"));
        // Reloading shows what the round end saved: 60 money, one box, one free point for gun 0,
        // and achievement 16 still false.
        Core.LoadData();
        Assert.False(Core.myData.achivementsBase[16]);
        Assert.Equal(60, Core.myData.myMoney);
        Assert.Equal(1, Core.myData.myBoxes);
        Assert.Equal(1, Core.myData.myGunsFreePoints[0]);
        Assert.Equal("经验   " + Core.myData.myGunsProgress[0], Shown("Exp"));
        // Console output is captured until the return to the menu, so the ad lines written there
        // can be counted.
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        Do("click RestartBtn");
        Do("wait 1");
        Assert.Equal(4, Core.playCountAds);
        Assert.Null(Obj("EndGameMenu"));
        Do("call GUI_Controller EndRoundAndGetReward");
        Do("click MenuBtn");
        Do("wait 1");
        Console.SetOut(stdout);
        Assert.Equal(0, Core.playCountAds);
        // Split yields one more part than there are matches: text holding the phrase twice splits
        // into three parts. Here the count is one, so exactly one ad video was shown.
        Assert.Equal(1, log.ToString().Split("Advertisement: showing ad video").Length - 1);
        // The menu button leads to the Hungar scene.
        Assert.Equal("Hungar", Engine.ActiveScene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void B11_Battle_tutorial_dialogs_with_wheels_or_joystick_then_Tut_2_and_spawning(bool joystick)
    {
        // Tut 1 starts the battle tutorial. Controller 1 picks the joystick and 0 the wheels; only
        // the wheels run goes through the steps inside the if.
        PlayerPrefs.SetInt("Tut", 1);
        PlayerPrefs.SetInt("Controller", joystick ? 1 : 0);
        Core.LoadData();
        Load("Battle");
        Do("wait 4");
        Assert.Equal(Localization.getLocalizedString("game_dialog_1"), Shown("DialogText"));
        Do("click NextStageBtn");
        Do("wait 3");
        if (!joystick)
        {
            Assert.NotNull(Obj("Window7"));
            // There is one drag at x 200 and one at x 1000. Each begins at (x, 250) and is held
            // with 31 moves at x + 90, then gets 3 s to react. After both drags the tutorial shows
            // game_dialog_4.
            foreach (int x in new[] { 200, 1000 })
            {
                Do("touch " + x + " 250 began");
                for (int i = 0; i < 31; i++) Do("touch " + (x + 90) + " 250 moved");
                Do("wait 3");
            }
            Assert.Equal(Localization.getLocalizedString("game_dialog_4"), Shown("DialogText"));
            Do("click NextStageBtn");
            Do("wait 3");
            // After the next dialog, NextStage is called directly to move on to the stage both
            // runs share.
            Do("call Tutorial NextStage");
            Do("wait 3");
        }
        // Both runs meet at game_dialog_6 with Window11 shown.
        Assert.Equal(Localization.getLocalizedString("game_dialog_6"), Shown("DialogText"));
        Assert.NotNull(Obj("Window11"));
        // Jumping to stage 26 finishes the tutorial: 5 s later Tut is saved as 2, the tutorial
        // canvas is gone and spawning has started.
        Do("call Tutorial TutStage 26");
        Do("wait 5");
        Assert.Equal(2, PlayerPrefs.GetInt("Tut"));
        Assert.Null(Obj("TutCanvas"));
        Assert.True(Spawner_Controller.instant.gameStarted);
    }

    [Fact]
    public void B12_Bot_shoots_closest_tanks_at_10x_time_PPaused_RResume()
    {
        Battle();
        // The bot's shot can reach a tank in the frame it is taken from the pool, before its Start.
        Tank_Controller fresh = SpawnTank(3);
        // GetDmg acts on the tank before its first frame, and 1000 damage leaves it dead before
        // the bot is turned on.
        fresh.GetDmg(1000, Vector3.one, false);
        Assert.True(fresh.death);
        Do("bot");
        Do("wait 3");
        // The bot runs the game at 10x, and within 3 s it has more than three hits and more than
        // two kills.
        Assert.Equal(10, Time.timeScale);
        Assert.True(Player_Controller.init.hitCount > 3);
        Assert.True(int.Parse(Shown("KillsText")) > 2);
        Do("call Bot_AutoAttack PPaused");
        Assert.Equal(1, Time.timeScale);
        // With PPaused back at normal speed, a 2.1 s wait gives exactly one shot. After RResume
        // the same wait gives at least ten, the tenfold rate.
        float shots = Player_Controller.init.shootCount;
        Do("wait 2.1");
        Assert.Equal(shots + 1, (float)Player_Controller.init.shootCount);
        Do("call Bot_AutoAttack RResume");
        Assert.Equal(10, Time.timeScale);
        Do("wait 2.1");
        Assert.True(Player_Controller.init.shootCount >= shots + 10);
    }

    [Fact]
    public void B13_ShowSlowMotionCamera_drops_time_to_002_then_eases_back_to_1()
    {
        Battle();
        Transform tank = Find<Tank_Controller>().transform;
        Find<SlowMotionCamera>().ShowSlowMotionCamera(tank);
        Assert.NotNull(Obj("SlowMotionWindow"));
        // The slow-motion camera sits about 5.83 from the tank, checked to two decimals.
        Assert.Equal(5.83f, Vector3.Distance(Obj("SlowMotionCamera").transform.position, tank.position), 2);
        Assert.Equal(0.02f, Time.timeScale);
        // fixedDeltaTime follows the time scale: 0.02 × 0.02 = 0.0004 here, and at the end 0.02 ×
        // 1 = 0.02.
        Assert.Equal(0.0004f, Time.fixedDeltaTime, 6);
        // Slow motion holds through 1.4 s of waiting. By 2.0 s the window is gone and the time
        // scale is easing back, between 0.3 and 0.7; by 2.6 s it is 1 again.
        Do("wait 1.4");
        Assert.Equal(0.02f, Time.timeScale);
        Assert.NotNull(Obj("SlowMotionWindow"));
        Do("wait 0.6");
        Assert.Null(Obj("SlowMotionWindow"));
        Assert.InRange(Time.timeScale, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 6);
        Assert.Null(Obj("SlowMotionWindow"));
    }
}
