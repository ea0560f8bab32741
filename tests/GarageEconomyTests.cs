// Jobs G3-G11: the garage (`Hungar`) economy: guns, upgrades, skins, shop, ammo, boxes, converter, missions.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageEconomyTests : Harness
{
    /// <summary>
    /// Tests use a red Text colour on a counter as the only visible sign that a purchase was
    /// refused for lack of funds.
    /// </summary>
    static Color Tint(string name) { return GameObject.Find(name).GetComponent<Text>().color; }
    /// <summary>
    /// Reads data.dat as raw text, so asserts match serialized key order and spacing, such as
    /// "myMoney":2000,"myGold":5, and a change in field order breaks them.
    /// </summary>
    string Saved { get { return File.ReadAllText(Path.Combine(dataPath, "data.dat")); } }

    /// <summary>
    /// Setting rewardSystemLoaded to true keeps the daily reward from running and changing gold (G2
    /// sets it false to test that); the one-second wait lets the scene's start-up run.
    /// </summary>
    void Open(SaveDataClass data)
    {
        Core.myData = data;
        Core.rewardSystemLoaded = true;
        Load("Hungar");
        Do("wait 1");
    }

    [Fact]
    public void G3_SelectGun_shows_gun_locks_modules_closes_menu_and_saves_active_gun()
    {
        // guns {1,1,0,0} means guns 0 and 1 are owned and guns 2 and 3 are not.
        Open(new SaveDataClass { guns = new[] { 1, 1, 0, 0 } });
        Do("click Gun2");
        Assert.Equal("ZIS-3", Shown("NameVal"));
        // Picking an unowned gun shows BuyBtn and locks the upgrade toggle; selecting owned gun 1
        // below unlocks it again.
        Assert.NotNull(GameObject.Find("BuyBtn"));
        Assert.False(GameObject.Find("UpdToggle").GetComponent<Toggle>().interactable);
        Do("click ModulsClose");
        Assert.Null(GameObject.Find("ModulsMenu"));
        Do("call Hungar_Camera SelectGun 1");
        Assert.True(GameObject.Find("UpdToggle").GetComponent<Toggle>().interactable);
        Do("click SelectBtn");
        Assert.NotNull(GameObject.Find("Gun1/SelectedMark"));
        Assert.Null(GameObject.Find("Gun0/SelectedMark"));
        // Reloading from disk shows that SelectBtn saved currentGun, not only moved the mark.
        Core.LoadData();
        Assert.Equal(1, Core.myData.currentGun);
    }

    [Fact]
    public void G4_BuyGun_needs_previous_gun_and_money()
    {
        Open(new SaveDataClass { myMoney = 60000, guns = new[] { 1, 1, 0, 0 } });
        // Gun 3 is refused first because gun 2 is not owned yet, even though 60000 is enough
        // money.
        Do("call Hungar_Camera SelectGun 3");
        Do("click BuyBtn");
        Do("click BuyOk");
        Assert.Equal("请先购买上一门火炮!", Shown("MsgTxt"));
        Do("call Hungar_Camera SelectGun 2");
        Do("click BuyBtn");
        Assert.Equal("是否购买 ZIS-3 ，价格 50000?", Shown("BuyWindow/Description"));
        // Buying gun 2 for 50000 leaves 60000 - 50000 = 10,000, selects it at once and clears its
        // not-bought mark.
        Do("click BuyOk");
        // The 2.5 s wait lets the buy window close and the money counter finish before they are
        // read.
        Do("wait 2.5");
        Assert.Null(GameObject.Find("BuyWindow"));
        Assert.Equal("10,000", Shown("MoneyTxt"));
        Assert.NotNull(GameObject.Find("SelectBtn"));
        Assert.NotNull(GameObject.Find("Gun2/SelectedMark"));
        Assert.Null(GameObject.Find("Gun2/NotBuyedMark"));
        Assert.Contains("\"currentGun\":2,", Saved);
        Assert.Contains("\"guns\":[1,1,1,0]", Saved);
        // Gun 2 is now owned, so only money blocks gun 3: the counter turns red and myMoney stays
        // at 10000.
        Do("call Hungar_Camera SelectGun 3");
        Do("call Hungar_Camera OpenBuyWindow");
        Do("call Hungar_Camera BuyGun");
        Assert.Equal(Color.red, Tint("MoneyTxt"));
        Assert.Equal(10000, Core.myData.myMoney);
    }

    [Fact]
    public void G5_UpgradeSkill_spends_free_point_refuses_without_points_and_at_cap()
    {
        // One free point, skill 3 already at 20 (the cap, labelled as max level) and progress 150,
        // which the panel shows as "50 / 400".
        var data = new SaveDataClass();
        data.myGunsFreePoints[0] = 1;
        data.myGunsUpgrades[0, 3] = 20;
        data.myGunsProgress[0] = 150;
        Open(data);
        Do("call Hungar_Camera SelectGun 0");
        Do("click UpdToggle");
        Assert.Equal("1", Shown("FreePointsTxt"));
        Do("wait 1");
        Assert.Equal("50 / 400", Shown("ProgressText"));
        Assert.Equal("满级", Shown("UpgradeBtn3/Label"));
        // Spending the point lifts upgrade 0 from 0 to 1, updates the damage line, hides
        // FreePoints and saves a first row starting [1,0,0,20.
        Do("click UpgradeBtn0");
        Assert.Equal("伤害: 105±10%", Shown("Skill0/Name"));
        Assert.Null(GameObject.Find("FreePoints"));
        Assert.Contains("\"myGunsUpgrades\":[[1,0,0,20,", Saved);
        Do("click UpgradeBtn1");
        Assert.Equal("没有可用的技能点!", Shown("MsgTxt"));
        // A point is given back so the next refusal comes from the cap alone: skill 3 stays at 20
        // even with a point free.
        Core.myData.myGunsFreePoints[0] = 1;
        Do("call Hungar_Camera UpgradeSkill 3");
        Assert.Equal("该技能已达到上限!", Shown("MsgTxt"));
        Do("wait 0.5");
        // The refusal message is still near full scale half a second later, so it stays readable.
        Assert.True(GameObject.Find("MsgTxt").transform.localScale.x > 0.9f);
        Assert.Equal(20, Core.myData.myGunsUpgrades[0, 3]);
    }

    [Fact]
    public void G6_Skins_equip_owned_buy_for_gold_and_refuse_when_short()
    {
        var data = new SaveDataClass { myGold = 50 };
        // In myGunSkins, 2 is the equipped skin and 1 an owned one; the button labels follow those
        // states.
        data.myGunSkins[0, 0] = 2;
        data.myGunSkins[0, 1] = 1;
        Open(data);
        Do("call Hungar_Camera SelectGun 0");
        Do("wait 0.1");
        Do("click SkinToggle");
        Assert.Equal(new[] { "已装备", "选择", "购买" }, new[] { Shown("Skin0/BtnTxt"), Shown("Skin1/BtnTxt"), Shown("Skin2/BtnTxt") });
        Do("click Skin1");
        // Equipping skin 1 turns the earlier equipped skin 0 back into a plain selectable one.
        Assert.Equal(new[] { "选择", "已装备" }, new[] { Shown("Skin0/BtnTxt"), Shown("Skin1/BtnTxt") });
        Do("click Skin2");
        // Skin 2 costs 40 gold; buying it from 50 leaves 10, equips it and saves row [1,1,2,0,0],
        // with skin 1 back to owned.
        Assert.Equal("花费 40", Shown("SkinBuyInfo"));
        Do("click BuySkinBtn");
        Assert.Null(GameObject.Find("BuySkinPanel"));
        Assert.Equal("已装备", Shown("Skin2/BtnTxt"));
        Assert.Contains("\"myGold\":10,", Saved);
        Assert.Contains("\"myGunSkins\":[[1,1,2,0,0]", Saved);
        // With 10 gold left, skin 3 is refused: the gold counter turns red and the slot stays 0.
        Do("click Skin3");
        Do("click BuySkinBtn");
        Assert.Equal(Color.red, Tint("GoldTxt"));
        Assert.Equal(0, Core.myData.myGunSkins[0, 3]);
    }

    [Fact]
    public void G7_BuyItem_spends_money_or_gold_counts_item_and_animates_counter()
    {
        // Item 0 is paid in money and item 4 in gold: 3500 becomes 2000, 25 becomes 5, and item 4
        // also adds one box.
        Open(new SaveDataClass { myMoney = 3500, myGold = 25 });
        Do("click ShopBtn");
        Do("click BuyItem0");
        // The counter still shows the old value right after the click and a value in between 0.3 s
        // later, so it counts down instead of jumping.
        Assert.Equal("3,500", Shown("MoneyTxt"));
        Do("wait 0.3");
        int shown = int.Parse(Shown("MoneyTxt"), NumberStyles.AllowThousands);
        Assert.InRange(shown, 2001, 3499);
        Do("click BuyItem4");
        Do("wait 1");
        Assert.Equal(new[] { "2,000", "5", "1" }, new[] { Shown("MoneyTxt"), Shown("GoldTxt"), Shown("BoxTxt") });
        Assert.Contains("\"myMoney\":2000,\"myGold\":5,\"myBoxes\":1,", Saved);
        Assert.Contains("\"myItems\":[1,0,0,0]", Saved);
        // Item 2 with 2000 money is refused: red counter, and myItems[2] stays 0.
        Do("click BuyItem2");
        Assert.Equal(Color.red, Tint("MoneyTxt"));
        Assert.Equal(0, Core.myData.myItems[2]);
    }

    [Fact]
    public void G8_Ammo_window_and_ammunition_screen_buy_shells_for_the_gun()
    {
        // Gun 0 starts with 5 shells of type 1, and the test follows the money from 10000 through
        // each purchase.
        var data = new SaveDataClass { myMoney = 10000 };
        data.myGunsAmmo[0, 1] = 5;
        Open(data);
        Do("call Hungar_Camera SelectGun 0");
        Do("click AmmoToggle");
        Do("click More0");
        Assert.Equal(new[] { "200 R.", "2,000 R." }, new[] { Shown("Price0"), Shown("Price1") });
        // Buy10 adds 10 shells of type 1 (5 to 15) and costs the listed 2,000, leaving 8000.
        Do("click Buy10");
        Do("wait 1.5");
        Assert.Equal("15", Shown("Shells/Shell1"));
        Assert.Contains("\"myMoney\":8000,", Saved);
        // Setting the slider value runs its change handler, which rewrites the price label without
        // a click.
        GameObject.Find("PodkalSlider").GetComponent<Slider>().value = 2;
        Assert.Equal("花费  600", Shown("BuyPodkal/Label"));
        // After buying two Podkal shells for 600 the slider goes back to 0, so its label falls to
        // zero cost and money becomes 7400.
        Do("click BuyPodkal");
        Assert.Equal(new[] { "X2", "2", "花费  0" }, new[] { Shown("Podkal/Count"), Shown("Shells/Shell2"), Shown("BuyPodkal/Label") });
        Assert.Contains("\"myGunsAmmo\":[[0,15,2,0]", Saved);
        GameObject.Find("ComulSlider").GetComponent<Slider>().value = 0.5f;
        // At Comul slider 0.5 no shell is bought: money stays 7400 and slot 3 stays 0.
        Do("click BuyComul");
        Assert.Equal(7400, Core.myData.myMoney);
        Assert.Equal(0, Core.myData.myGunsAmmo[0, 3]);
    }

    [Fact]
    public void G9_Boxes_open_reward_duplicate_skin_to_gold_spawn_next_and_none_left()
    {
        var data = new SaveDataClass { myGold = 10, myBoxes = 2 };
        // All 20 skin slots (4 guns by 5 skins) are marked owned, so any skin the box rolls is a
        // duplicate.
        for (int i = 0; i < 20; i++) data.myGunSkins[i / 5, i % 5] = 1;
        Open(data);
        Do("click BoxesToggle");
        Assert.NotNull(GameObject.Find("GiftBox(Clone)"));
        // A seed whose first roll is a skin (86 < roll <= 90); every skin is owned, so a duplicate.
        int seed = Enumerable.Range(0, 1000).First(s => { Random.InitState(s); float r = Random.Range(0, 100f); return r > 86 && r <= 90; });
        // Re-seeding just before the click makes the box's first roll repeat the one found above.
        Random.InitState(seed);
        Do("click OpenBoxBtn");
        // The box count is saved as soon as the box opens, before any reward window appears.
        Assert.Contains("\"myBoxes\":1,", Saved);
        // The reward window is still absent at 2 s and shown by 3 s.
        Do("wait 2");
        Assert.Null(GameObject.Find("BoxRewardWindow"));
        Do("wait 1");
        Assert.Equal("伪装重复，换成20金条", Shown("BoxRewardWindow/InfoTxt"));
        Assert.StartsWith("Skin", GameObject.Find("BoxRewardWindow/Icon").GetComponent<Image>().sprite.name);
        // The duplicate skin is paid as 20 gold: 10 becomes 30.
        Assert.Contains("\"myGold\":30,", Saved);
        GameObject opened = GameObject.Find("GiftBox(Clone)");
        // Closing the reward replaces the opened box with a new GiftBox, since one box remains.
        Do("click RewardOk");
        Do("wait 0.1");
        Assert.NotEqual(opened, GameObject.Find("GiftBox(Clone)"));
        Assert.NotNull(GameObject.Find("GiftBox(Clone)"));
        Do("click BoxesToggle");
        Do("wait 0.1");
        Assert.Null(GameObject.Find("GiftBox(Clone)"));
        // With no boxes left, OpenBoxBtn gives nothing: no window after 3 s, and boxes and gold
        // stay the same.
        Core.myData.myBoxes = 0;
        Do("click BoxesToggle");
        Do("click OpenBoxBtn");
        Do("wait 3");
        Assert.Null(GameObject.Find("BoxRewardWindow"));
        Assert.Equal(0, Core.myData.myBoxes);
        Assert.Equal(30, Core.myData.myGold);
        // Leaving the box view while a box opens still gives its reward.
        Core.myData.myBoxes = 1;
        // Two toggles reopen the box view with one box; leaving it while the box opens must still
        // bring up the reward window.
        Do("click BoxesToggle");
        Do("click BoxesToggle");
        Do("click OpenBoxBtn");
        Do("click BoxesToggle");
        Do("wait 0.1");
        Assert.NotNull(GameObject.Find("BoxRewardWindow"));
    }

    [Fact]
    public void G10_Converter_previews_and_converts_gold_to_money()
    {
        Open(new SaveDataClass { myMoney = 1000, myGold = 10 });
        Do("click MoneyPlus");
        // Moving 3 gold gives a preview of 10 - 3 = 7 gold and 1000 + 3 × 2000 = 7,000 money.
        GameObject.Find("ConvertSlider").GetComponent<Slider>().value = 3;
        Assert.Equal(new[] { "7", "7,000" }, new[] { Shown("ConvertPanel/GoldTxt"), Shown("ConvertPanel/MoneyTxt") });
        Do("click ConvertOk");
        Do("wait 1");
        Assert.Equal(new[] { "7,000", "7" }, new[] { Shown("Counters/Money/MoneyIcon/MoneyTxt"), Shown("Counters/Gold/GoldIcon/GoldTxt") });
        // The slider is reset to 0 after converting, so a second click does not convert again.
        Assert.Equal(0f, GameObject.Find("ConvertSlider").GetComponent<Slider>().value);
        Assert.Contains("\"myMoney\":7000,\"myGold\":7,", Saved);
    }

    [Fact]
    public void G11_Missions_show_slots_add_and_remove()
    {
        var data = new SaveDataClass();
        // Only slot 0 holds a quest; the empty slots play CloseQuest.
        data.myActiveQuests[0] = new Quest { myQType = Quest.TypeQuest.killMoto, count = 5, progress = 2, reward = 5 };
        Open(data);
        Do("click MissionsBtn");
        Do("wait 1.2");
        Assert.Equal(new[] { "消灭摩托车: 5", "5", "2 / 5" }, new[] { Shown("Quest0/Description"), Shown("Quest0/Reward"), Shown("Quest0/ProgressTxt") });
        Animation slot(int i) => GameObject.Find("Quest" + i).GetComponent<Animation>();
        Assert.Equal("CloseQuest", slot(1).lastPlayed);
        // Two AddMission calls fill slots 1 and 2, slot 2 last.
        Do("call Mission_Controller AddMission");
        Do("call Mission_Controller AddMission");
        Assert.Equal("OpenNewQuest", slot(2).lastPlayed);
        Assert.NotEqual("", Shown("Quest2/Description"));
        // RemoveMission with no argument closes the last filled slot (2); with 0 it closes slot 0,
        // leaving only slot 1 filled.
        Do("call Mission_Controller RemoveMission");
        Assert.Equal("CloseQuest", slot(2).lastPlayed);
        Do("call Mission_Controller RemoveMission 0");
        Assert.Equal("CloseQuest", slot(0).lastPlayed);
        Assert.Equal(new[] { false, true, false }, Core.myData.myActiveQuests.Take(3).Select(q => q != null));
    }
}
