// Jobs G21 and B1-B7, B10: the endless battle, loaded through the host's builder and driven by typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Harness
{
    /// <summary>
    /// Shared setup. The callback edits the loaded save data before Battle loads, so the scene
    /// starts from those values. The static AudioListener.volume keeps its value from test to test
    /// in the process, so it is put back to 1 here. The seed fixes the random rolls; tests that
    /// need other rolls reseed later.
    /// </summary>
    void Start(Action<SaveDataClass> setup = null, int seed = 1)
    {
        Core.LoadData();
        Core.playCountAds = 0;
        AudioListener.volume = 1;
        setup?.Invoke(Core.myData);
        UnityEngine.Random.InitState(seed);
        Load("Battle");
        Do("wait 1");
    }

    static string Screen() { return Program.Screen(); }

    // The player turns and raises the gun toward a point (with the shell's drop), then lets it settle.
    void Aim(Vector3 at)
    {
        // d runs from 1.2 above GunPos to the target.
        Vector3 d = at - (BattleScene.GunPos + Vector3.up * 1.2f);
        // The drop allowance grows with the square of the horizontal distance: 5 × (dist / 200)²,
        // which is 1.25 at 100 and 5 at 200.
        float dist = new Vector2(d.x, d.z).magnitude, drop = 5 * (dist / 200) * (dist / 200);
        // The side angle is sent in units of 30° and the elevation in units of 10°. A target
        // straight ahead at 100 and level with the muzzle gives side 0 and up atan(1.25 / 100) ≈
        // 0.72°, sent as about 0.072. InvariantCulture writes a dot as the decimal sign on any
        // machine.
        Do("call Player_Controller MoveGunSide " + (Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg / 30).ToString(CultureInfo.InvariantCulture));
        Do("call Player_Controller MoveGunUp " + (Mathf.Atan2(d.y + drop, dist) * Mathf.Rad2Deg / 10).ToString(CultureInfo.InvariantCulture));
        Do("wait 1");
    }

    [Fact]
    public void G21_LoadLevelFunc_in_garage_loads_Battle()
    {
        Core.LoadData();
        Load("Hungar");
        // From the garage the start button is clicked, then LoadLevelFunc is called directly. A
        // second later Battle is active and has a spawner.
        Do("click StartBtn");
        Do("call LoadLevel LoadLevelFunc");
        Do("wait 1");
        Assert.Equal("Battle", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Find<Spawner_Controller>());
    }

    [Fact]
    public void B1_Round_start_places_upgraded_gun_counts_and_moving_tanks()
    {
        Start(d =>
        {
            d.currentGun = 1;
            d.myGunsUpgrades[1, 4] = 4;
            d.myGunsUpgrades[1, 6] = 10;
            d.myGunsAmmo[1, 2] = 5;
            d.myItems[3] = 2;
        });
        // With these settings the gun placed is number 1, at GunPos. Its HP text reads 780 and the
        // scope slider's minimum is 25. The counts for shell 2 and item 3 show the 5 and 2 set
        // above.
        Gun_Controller gun = Find<Gun_Controller>();
        Assert.Equal(1, (int)gun.ID);
        Assert.Equal(BattleScene.GunPos, gun.transform.position);
        Assert.Equal("780", Obj("HpText").GetComponent<Text>().text);
        Assert.Equal(25, Obj("ScopeSlider").GetComponent<Slider>().minValue);
        Assert.Equal("5", Obj("Count2").GetComponent<Text>().text);
        Assert.Equal("2", Obj("ItemCount3").GetComponent<Text>().text);
        Tank_Controller tank = Find<Tank_Controller>();
        // corners[1] is the first corner the tank heads for, and 5 s must bring it more than 5
        // closer to it.
        Vector3 target = tank.GetComponent<UnityEngine.AI.NavMeshAgent>().path.corners[1];
        float before = Vector3.Distance(tank.transform.position, target);
        Do("wait 5");
        Assert.True(Vector3.Distance(tank.transform.position, target) < before - 5);
        // A tank that lost its path stays, then sets out again.
        tank.GetComponent<UnityEngine.AI.NavMeshAgent>().path = new UnityEngine.AI.NavMeshPath();
        Vector3 stopped = tank.transform.position;
        Do("wait 12");
        Assert.True(Vector3.Distance(tank.transform.position, stopped) > 3);
        // A level 6 tank near the gun takes it as target; reused from its pool it has the same stats and does so again.
        Tank_Controller Near()
        {
            // The tank is placed 30 in front of the gun along z and given 3 s to react.
            Tank_Controller t = SpawnTank(36);
            t.transform.position = BattleScene.GunPos + new Vector3(0, 0, 30);
            Do("wait 3");
            Assert.True(t.AttackState());
            return t;
        }
        Tank_Controller elite = Near();
        int armor = elite.GetArmor();
        // 10000 damage kills it. A second later Near takes a tank from the pool again; Same proves
        // it is this instance, and its armor is as before.
        elite.GetDmg(10000, Vector3.one, false);
        Do("wait 1");
        Assert.Same(elite, Near());
        Assert.Equal(armor, elite.GetArmor());
    }

    [Fact]
    public void B2_Aim_and_shoot_hits_tank_tree_and_ground()
    {
        Start();
        Tank_Controller tank = Find<Tank_Controller>();
        Aim(tank.transform.position + Vector3.up);
        Do("click ShootBtn");
        // Right after the shot the button's fill is 0, and a second later it is between 0.2 and
        // 0.6.
        Assert.Equal(0, Obj("ShootBtn").GetComponent<Image>().fillAmount);
        Do("wait 1");
        Assert.InRange(Obj("ShootBtn").GetComponent<Image>().fillAmount, 0.2f, 0.6f);
        Assert.Equal(1f, (float)Player_Controller.init.hitCount);
        Assert.Contains(" -", Screen());
        // The first Image whose name starts with Icon500 must be partly filled, neither empty nor
        // full.
        Image bar = UnityEngine.Object.FindObjectsOfType<Image>().First(i => i.name.StartsWith("Icon500"));
        Assert.InRange(bar.fillAmount, 0.01f, 0.99f);
        Tree_Controller tree = Find<Tree_Controller>();
        Do("wait 2");
        // The shot at the tree is aimed 4 above its base. It kills the tree, which then has a
        // Rigidbody.
        Aim(tree.transform.position + Vector3.up * 4);
        Do("click ShootBtn");
        Do("wait 1");
        Assert.True(tree.death);
        Assert.NotNull(tree.GetComponent<Rigidbody>());
        Do("wait 2");
        // MoveGunUp -1 lowers the gun, so the third shot lands in the ground and leaves a
        // GroundMark.
        Do("call Player_Controller MoveGunUp -1");
        Do("wait 1");
        Do("click ShootBtn");
        Do("wait 1");
        Assert.NotNull(Obj("GroundMark(Clone)"));
        // 33 matches one hit in three shots, 1 / 3 as a whole percent. Of the tank, tree and
        // ground shots, only the tank shot counts as a hit.
        Assert.Equal(33, Player_Controller.init.GetAccuruty());
    }

    [Fact]
    public void B3_SwitchShellType_needs_ammo_switches_spends_and_falls_back()
    {
        Start(d => d.myGunsAmmo[0, 1] = 1);
        // Type 2 has no ammo, so no Mark2 appears. The first call for type 1, which has the one
        // shell set above, shows Mark1 while the icon still shows Shell0. A second call for it
        // changes the icon to Shell1.
        Do("call GUI_Controller SwitchShellType 2");
        Assert.Null(Obj("Mark2"));
        Do("call GUI_Controller SwitchShellType 1");
        Assert.NotNull(Obj("Mark1"));
        Assert.Equal("Shell0", Obj("ShootIcon").GetComponent<Image>().sprite.name);
        Do("call GUI_Controller SwitchShellType 1");
        Assert.Equal("Shell1", Obj("ShootIcon").GetComponent<Image>().sprite.name);
        Do("wait 4");
        // The shot spends the only type 1 shell, in the UI and in the save data. The gun then
        // falls back to type 0, with Mark0 shown and Mark1 gone.
        Do("click ShootBtn");
        Assert.Equal("0", Obj("Count1").GetComponent<Text>().text);
        Assert.Equal(0, Core.myData.myGunsAmmo[0, 1]);
        Assert.Equal("Shell0", Obj("ShootIcon").GetComponent<Image>().sprite.name);
        Assert.NotNull(Obj("Mark0"));
        Assert.Null(Obj("Mark1"));
    }

    [Fact]
    public void B4_Scope_button_tweens_into_scope_view_and_ChangeZoom()
    {
        Start();
        // After the 1 s tween the scope view has field of view 30 and the camera is parented to
        // the shoot point. ChangeZoom sets the field of view at once, without a wait. Leaving the
        // scope restores 60 and unparents the camera.
        Do("click ScopeBtn");
        Do("wait 1");
        Assert.True(CameraController.init.scoped);
        Assert.NotNull(Obj("Scope"));
        Assert.Equal(30, Camera.main.fieldOfView);
        Assert.Same(Player_Controller.init.shootPoint, Camera.main.transform.parent);
        Do("call GUI_Controller ChangeZoom 20");
        Assert.Equal(20, Camera.main.fieldOfView);
        Do("click ScopeBtn");
        Do("wait 1");
        Assert.False(CameraController.init.scoped);
        Assert.Null(Obj("Scope"));
        Assert.Equal(60, Camera.main.fieldOfView);
        Assert.Null(Camera.main.transform.parent);
    }

    [Fact]
    public void B5_Kill_counts_quest_wreck_message_fire_ammo_rack_achievement()
    {
        Start(d =>
        {
            // Both quests need one kill, and their rewards of 7 and 3 make the 10 gold checked
            // after the kill; both are then removed.
            d.myActiveQuests[0] = new Quest { myQType = Quest.TypeQuest.killTanksPerGame, count = 1, reward = 7 };
            d.myActiveQuests[1] = new Quest { myQType = Quest.TypeQuest.killInRow, count = 1, reward = 3 };
        });
        Tank_Controller tank = Find<Tank_Controller>();
        // Damage 1000 makes the first shot a kill, and killRow 6 puts that kill into the streak
        // behind the successful series achievement.
        Gun_Controller.init.dmg = 1000;
        Player_Controller.init.killRow = 6;
        Aim(tank.transform.position + Vector3.up);
        Do("click ShootBtn");
        Do("wait 1");
        Assert.True(tank.death);
        Assert.Equal("1", Obj("KillsText").GetComponent<Text>().text);
        // tankKilledByTypes is indexed by tank power minus 1.
        Assert.Equal(1, (int)Player_Controller.init.tankKilledByTypes[tank.GetTankPower() - 1]);
        Assert.Contains("坦克被摧毁!", Screen());
        Assert.NotNull(Find<DeathTank_Controller>());
        Assert.Equal(10, Core.myData.myGold);
        Assert.Null(Core.myData.myActiveQuests[0]);
        Assert.Null(Core.myData.myActiveQuests[1]);
        Assert.Contains("UnlockAchievement achievement_successful_series", GooglePlayManager.Instance.calls);
        Do("wait 20");
        // After 20 s more tanks are out, and the checks below use the first three found.
        Tank_Controller[] tanks = UnityEngine.Object.FindObjectsOfType<Tank_Controller>();
        // Where a shot from the gun toward a part lands on the tank's front or side.
        Vector3 HitToward(Tank_Controller t, string part)
        {
            Physics.Linecast(Player_Controller.init.shootPoint.position, t.transform.Find(part).position, out RaycastHit hit);
            return hit.point;
        }
        // Reseeding just before each hit makes the random rolls inside GetDmg repeat. With seed 6
        // the 1000-damage fuel-tank hit sets the tank on fire; with seed 8 a 1-damage ammo-rack
        // hit destroys it.
        UnityEngine.Random.InitState(6);
        tanks[0].GetDmg(1000, HitToward(tanks[0], "Body/FuelTank"), false);
        Assert.Contains("坦克起火了!", Screen());
        UnityEngine.Random.InitState(8);
        tanks[1].GetDmg(1, HitToward(tanks[1], "Body/Top/AmmoRack"), false);
        Assert.True(tanks[1].death);
        Assert.Contains("弹药架被引爆了!", Screen());
        // A fire that starts during a track repair leaves the repair to finish.
        tanks[2].HitRightTrack();
        // The track hit comes a second before the fire. 11 s later the agent is enabled again and
        // tankStay is 0: the repair finished though the tank burned.
        Do("wait 1");
        UnityEngine.Random.InitState(6);
        tanks[2].GetDmg(1, HitToward(tanks[2], "Body/FuelTank"), false);
        Assert.Equal(1, (int)Player_Controller.init.tankInFire);
        Do("wait 11");
        Assert.True(tanks[2].GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        Assert.Equal(0, (int)Player_Controller.init.tankStay);
    }

    [Fact]
    public void B6_Tank_in_range_shoots_player_and_zero_hp_ends_round()
    {
        Start(d =>
        {
            d.myActiveQuests[0] = new Quest { myQType = Quest.TypeQuest.playGame, count = 1, reward = 3 };
            // Only the playGame quest completes. After the round gold is 3 and that quest is gone,
            // while the killInRow quest, at 2 of 5 before, has progress 0.
            d.myActiveQuests[1] = new Quest { myQType = Quest.TypeQuest.killInRow, count = 5, progress = 2, reward = 4 };
        });
        // Out of range but in sight, a tank set to attack without a target drops the attack.
        Tank_Controller tank = Find<Tank_Controller>();
        // At 70 from the gun, GetAggro is called 75 times 0.03 s apart, about 2.25 s. Half a
        // second later the tank is no longer attacking.
        tank.transform.position = BattleScene.GunPos + new Vector3(0, 0, 70);
        for (int i = 0; i < 75; i++)
        {
            tank.GetAggro();
            Do("wait 0.03");
        }
        Do("wait 0.5");
        Assert.False(tank.AttackState());
        // Over 45 s the tanks wear HP below 500. With HP set to 1, the next 20 s take it to 0 or
        // below, which opens the end menu and stops spawning.
        Do("wait 45");
        Assert.True(int.Parse(Obj("HpText").GetComponent<Text>().text) < 500);
        Gun_Controller.init.hp = 1;
        Do("wait 20");
        Assert.True(int.Parse(Obj("HpText").GetComponent<Text>().text) <= 0);
        Assert.NotNull(Obj("EndGameMenu"));
        Assert.False(Spawner_Controller.instant.gameStarted);
        // Reloading reads back what the round end saved.
        Core.LoadData();
        Assert.Equal(3, Core.myData.myGold);
        Assert.Null(Core.myData.myActiveQuests[0]);
        Assert.Equal(0, (int)Core.myData.myActiveQuests[1].progress);
    }

    [Fact]
    public void B7_Tank_reaching_a_target_ends_round_after_message()
    {
        Start();
        Tank_Controller tank = Find<Tank_Controller>();
        // Set straight on its target corner, the tank ends the round between 10 and 14 s later.
        // First the breakthrough message appears, then the end menu with the game over text.
        tank.transform.position = tank.GetComponent<UnityEngine.AI.NavMeshAgent>().path.corners[1];
        Do("wait 10");
        Assert.Null(Obj("EndGameMenu"));
        Do("wait 4");
        Assert.Contains("敌人突破了防线!", Screen());
        Assert.NotNull(Obj("EndGameMenu"));
        Assert.Contains("游戏结束", Screen());
    }

    [Fact]
    public void B10_GamePause_and_VolumeOnOff()
    {
        Start();
        // ResumeBtn with no pause open leaves no PauseMenu.
        Do("click ResumeBtn");
        Assert.Null(Obj("PauseMenu"));
        Do("click PauseBtn");
        Do("wait 1");
        Assert.NotNull(Obj("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        // Setting isOn to false invokes onValueChanged, since the toggle starts on and fires only
        // on a change; after that AudioListener.volume is 0.
        Find<Toggle>().isOn = false;
        Assert.Equal(0, AudioListener.volume);
        // After a restart the menu is opened again, and VolumeOnOff true brings the volume back to
        // 1. ResumeBtn then closes the menu and sets timeScale back to 1.
        Do("call GUI_Controller RestartRound");
        Do("wait 1");
        Do("click PauseBtn");
        Do("call GUI_Controller VolumeOnOff true");
        Assert.Equal(1, AudioListener.volume);
        Do("click ResumeBtn");
        Assert.Null(Obj("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
    }
}
