// The save and the purchases that every garage and battle job rests on (src/Core.cs).
using Xunit;

public class CoreTests : Harness
{
    [Fact]
    public void Save_round_trip_keeps_arrays_and_quests()
    {
        // This test runs in the empty save folder that Harness creates, so LoadData has no
        // data.dat to read here; the next test shows that such data already owns gun 0.
        Core.LoadData();
        Core.myData.myMoney = 1234;
        Core.myData.myGunSkins[2, 3] = 2;
        Core.myData.myGunsUpgrades[1, 7] = 5;
        Core.myData.myActiveQuests[4] = new Quest { myQType = Quest.TypeQuest.killInRow, count = 5, progress = 2, reward = 3 };
        Core.SaveData();
        // With myData cleared, the asserts below can only pass on what LoadData reads back from
        // data.dat, not on the object that was just saved.
        Core.myData = null;
        Core.LoadData();
        Assert.Equal(1234, Core.myData.myMoney);
        Assert.Equal(2, Core.myData.myGunSkins[2, 3]);
        Assert.Equal(5, Core.myData.myGunsUpgrades[1, 7]);
        Assert.Equal(Quest.TypeQuest.killInRow, Core.myData.myActiveQuests[4].myQType);
        Assert.Equal(2, (int)Core.myData.myActiveQuests[4].progress);
        // Quest slots left empty stay null after the round trip rather than being filled with
        // default quests.
        Assert.Null(Core.myData.myActiveQuests[0]);
        // GetActiveSkin(2) returns 3 because myGunSkins[2, 3] holds 2, which G6 shows marks the
        // equipped skin (1 marks owned, 0 not owned).
        Assert.Equal(3, Core.GetActiveSkin(2));
    }

    [Fact]
    public void Buy_spends_only_when_there_is_enough()
    {
        Core.LoadData();
        Assert.Equal(1, Core.myData.guns[0]);
        Core.myData.myMoney = 100;
        Core.myData.myGold = 5;
        // Buy(101) with 100 must fail and leave all 100, so Buy(100) brings money to exactly 0; an
        // equal amount is enough, and BuyGold follows the same rule.
        Assert.False(Core.Buy(101));
        Assert.True(Core.Buy(100));
        Assert.Equal(0, Core.myData.myMoney);
        Assert.False(Core.BuyGold(6));
        Assert.True(Core.BuyGold(5));
        Assert.Equal(0, Core.myData.myGold);
    }
}
