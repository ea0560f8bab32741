// Jobs G12-G19: the garage's settings, language, rating, sharing, ads, purchases, Google Play and navigation.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageServicesTests : Harness
{
    /// <summary>
    /// Same set-up as Open in GarageEconomyTests: the daily reward is skipped and start-up gets one
    /// second.
    /// </summary>
    void Garage(SaveDataClass data)
    {
        Core.myData = data;
        Core.rewardSystemLoaded = true;
        Load("Hungar");
        Do("wait 1");
    }

    /// <summary>
    /// Console.Out goes to a StringWriter while the commands run and is restored in finally, so a
    /// command that throws cannot leave output captured.
    /// </summary>
    static string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { foreach (string c in commands) Program.Command(c); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void G12_Settings_load_on_open_save_on_Changed_and_apply_after_restart()
    {
        var data = new SaveDataClass();
        // A stored sense of 6 must show as "2.0" on opening, which proves the panel loads the
        // save.
        data.settings.contollerSense = 6;
        Garage(data);
        Do("click SettingsBtn");
        Assert.Equal("灵敏度: 2.0", Shown("SenseTxt"));
        Assert.Null(GameObject.Find("Languages"));
        Assert.Null(GameObject.Find("RetriveToken"));
        // Each Change<X> call sets a value and its matching Chenged/Changed call saves it; the
        // names are spelled as the controller's methods.
        foreach (string c in new[] { "ControllerSize 0.5", "ControllerSizeChenged", "ControllerColor 0.4", "ControllerColorChenged",
            "ControllerSense 9", "ControllerSenseChenged", "ControllerSenseArcade 0.5", "ControllerSenseChengedArcade",
            "Volume 0.3", "ValumeChanged", "Graphic 2.7", "GraphicChanged" })
            Do("call Settings_Controller Change" + c);
        Do("click ArcadeToggle");
        Do("click LandscapeRight");
        GameObject ring = GameObject.Find("LeftRing");
        // Size 0.5 gives the ring a 200 by 200 sizeDelta, the same 200 saved as controllersScale;
        // colour 0.4 becomes the ring image's alpha.
        Assert.Equal(new Vector2(200, 200), ring.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(0.4f, ring.GetComponentInChildren<Image>().color.a);
        Assert.Equal(new[] { "灵敏度: 3.0", "灵敏度: 5.0" }, new[] { Shown("SenseTxt"), Shown("SensArcadeTxt") });
        // The volume change plays the sample exactly once.
        Assert.Equal(1, GameObject.Find("VolumeSample").GetComponent<AudioSource>().playCount);
        // The arcade toggle and arcade sense are kept in PlayerPrefs, not in the save's settings.
        Assert.Equal((1, 0.5f), (PlayerPrefs.GetInt("Controller"), PlayerPrefs.GetFloat("Sense_Arcade")));
        // Closing and reopening settings reloads the changed values and must log no exception.
        Assert.DoesNotContain("Exception", Logged("click SettingsClose", "click SettingsBtn"));
        Core.LoadData();
        GameSettings s = Core.myData.settings;
        // Graphic 2.7 is saved as quality 2, and LandscapeRight as orientation 3.
        Assert.Equal((200f, 0.4f, 9f, 0.3f, 2, 3), (s.controllersScale, s.controllersColor, s.contollerSense, s.Volume, s.GraphicQuality, s.ScreenOrientation));

        // Resetting the engine and loading from disk acts as a restart, so Loading must apply the
        // saved volume, quality and orientation.
        Engine.Reset();
        Scenes.Register();
        Core.myData = null;
        Load("Loading");
        Do("wait 3");
        Do("click AllowBtn");
        Do("wait 3");
        Assert.Equal((0.3f, 2, ScreenOrientation.LandscapeRight), (AudioListener.volume, QualitySettings.GetQualityLevel(), Screen.orientation));
    }

    [Fact]
    public void G13_SelectLanguage_relabels_garage_from_Lacolizator_and_Localization()
    {
        Garage(new SaveDataClass());
        Do("click SettingsBtn");
        // The labels are overwritten first, so the asserts can only pass if SelectLanguage
        // rewrites them.
        GameObject.Find("StartBtn/Label").GetComponent<Text>().text = "Start";
        GameObject.Find("CloudHint").GetComponent<Text>().text = "Cloud";
        Do("call Hungar_Camera SelectLanguage en");
        Assert.Equal("开始战斗", Shown("StartBtn/Label"));
        Assert.Equal("云存档需要登录 Google Play 游戏", Shown("CloudHint"));
        // The language is set both in Localization and in the save's settings.
        Assert.Equal("en", Localization.langCode);
        Assert.Equal("en", Core.myData.settings.languageSelected);
    }

    [Fact]
    public void G14_RateApp_stars_Later_Never_and_Rate_save_rated()
    {
        Garage(new SaveDataClass());
        Do("click RateUsBtn");
        Do("click Star3");
        Toggle[] stars = Find<RateApp_Controller>().GetComponentsInChildren<Toggle>();
        // Star3 lights the first four toggles, so stars are numbered from 0.
        Assert.Equal(new[] { true, true, true, true, false }, stars.Select(t => t.isOn));
        // Later closes the panel without setting rated; Never and Rate both save rated as true, as
        // the reloads show.
        Do("click LaterBtn");
        Assert.Null(GameObject.Find("RateAppPanel"));
        Assert.False(Core.myData.settings.rated);
        Do("click RateUsBtn");
        Do("click NeverBtn");
        Assert.Null(GameObject.Find("RateAppPanel"));
        Core.LoadData();
        Assert.True(Core.myData.settings.rated);
        // rated is cleared in memory before the Rate path, so the last reload proves Rate saved
        // it.
        Core.myData.settings.rated = false;
        Do("click RateUsBtn");
        Do("click Star1");
        Do("click RateBtn");
        Core.LoadData();
        Assert.True(Core.myData.settings.rated);
    }

    [Fact]
    public void G15_Share_hides_extras_on_Start_shares_through_device_counts_and_gives_WhatsApp_gold()
    {
        // The share list is static and outlives a test, so it is cleared first.
        AndroidSocialGate.shares.Clear();
        Garage(new SaveDataClass { myGold = 10 });
        GameObject panel = GameObject.Find("SharePanel");
        // On Start the panel keeps only the Info and two bonus texts, and five images.
        Assert.Equal(new[] { "Info", "Bonus20", "Bonus21" }, panel.GetComponentsInChildren<Text>().Select(t => t.name));
        Assert.Equal(5, panel.GetComponentsInChildren<Image>().Length);
        foreach (string net in new[] { "Instagram", "Twitter", "GooglePlus", "Facebook", "WhatsApp" }) Do("click Share" + net);
        Do("wait 1");
        // Each share is found by its first bracketed tag, or the plain word Google+.
        Assert.Equal(new[] { "[insta]", "[twi]", "Google+", "[facebook.katana]", "[whatsapp]" },
            AndroidSocialGate.shares.Select(s => s.Split(' ').First(w => w.StartsWith("[") || w == "Google+")));
        // The first round of five shares raises gold from 10 to 35.
        Assert.Equal("35", Shown("GoldTxt"));
        Do("click ShareWhatsApp");
        Do("click ShareInstagram");
        Do("wait 1");
        Core.LoadData();
        // shareInfo counts shares per network in the click order above: Instagram and WhatsApp
        // twice, the rest once; the second round adds 5 gold, to 40.
        Assert.Equal(new[] { 2, 1, 1, 1, 2 }, Core.myData.shareInfo);
        Assert.Equal(40, (int)Core.myData.myGold);
    }

    [Fact]
    public void G16_Rewarded_ads_give_two_gold_or_a_new_mission_and_save()
    {
        // Permission is granted beforehand, so Loading goes straight to the garage with a fresh
        // save that has no quests.
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, null, null, null);
        Load("Loading");
        Do("wait 2");
        int gold = (int)Core.myData.myGold;
        Assert.Equal("", Shown("Quest0/Description"));
        Do("click GoldShopBtn");
        Do("click AdGold");
        // Six ad clicks end with five active missions, so slot 4 is filled; the gold ad adds 2.
        for (int i = 0; i < 6; i++) Do("click QuestAdBtn0");
        Do("wait 1");
        Assert.Equal((gold + 2).ToString(), Shown("GoldTxt"));
        Assert.NotEqual("", Shown("Quest4/Description"));
        Core.LoadData();
        Assert.Equal(gold + 2, (int)Core.myData.myGold);
        Assert.Equal(5, Core.myData.myActiveQuests.Count(q => q != null));
    }

    [Fact]
    public void G17_AddGold_after_paid_purchase_and_ErrorBuy_message()
    {
        Garage(new SaveDataClass { myGold = 7 });
        // AddGold 40 gives 7 + 40 = 47; the Buy40Gold purchase fails here and logs the failure
        // message.
        string log = Logged("call Bill_Controller AddGold 40", "wait 1", "click GoldPlus", "click Buy40Gold");
        Assert.Equal("47", Shown("GoldTxt"));
        Assert.Contains("购买结果: 购买成功，获得 40 金条", log);
        Assert.Contains("购买结果: 购买失败，请稍后再试。", log);
        Core.LoadData();
        Assert.Equal(47, (int)Core.myData.myGold);
    }

    [Fact]
    public void G18_Google_Play_sign_in_calls_and_cloud_save_restores_money()
    {
        Garage(new SaveDataClass { myMoney = 500 });
        // The fakes record their calls, so the asserts check which sign-in calls were made and in
        // what order.
        Do("call Hungar_Camera GetAccs");
        Do("call Hungar_Camera clearDefaultAccount");
        Do("call Hungar_Camera RetrieveToken");
        Assert.Equal(new[] { "RetrieveDeviceGoogleAccounts", "LoadToken" }, GooglePlayManager.Instance.calls);
        Assert.Equal(new[] { "ClearDefaultAccount" }, GooglePlusAPI.Instance.calls);
        Do("click SettingsBtn");
        Do("click CloudSaveBtn");
        // The cloud save holds 500; money is then changed to 9999 and saved locally, so the
        // restore must bring back 500.
        Core.myData.myMoney = 9999;
        Core.SaveData();
        Assert.Contains("SavedGames: 存档: save_", Logged("click RestoreBtn"));
        Do("click LoadBtn");
        Do("wait 1");
        Assert.Equal("500", Shown("MoneyTxt"));
        Assert.Equal(500, (int)Core.myData.myMoney);
    }

    [Fact]
    public void G19_Navigation_side_panels_tank_preview_drag_orbit_house_gift_and_ResetTutorial()
    {
        // Tut is set before loading; ResetTutorial later sets it to 0.
        PlayerPrefs.SetInt("Tut", 2);
        Garage(new SaveDataClass());
        Do("wait 7");
        Camera cam = Find<Hungar_Camera>().GetComponent<Camera>();
        Do("click EnemiesBtn");
        Do("wait 4");
        // EnemiesBtn moves the camera to Position4 within 4 s.
        Assert.True(Vector3.Distance(cam.transform.position, GameObject.Find("Position4").transform.position) < 0.05f);
        Do("click Tank3");
        // Previewing an enemy spawns one HungarTank_Controller and hides MeshBaker-mesh; going
        // back removes the tank and shows the mesh again.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<HungarTank_Controller>());
        Assert.Null(GameObject.Find("MeshBaker-mesh"));
        Do("click EnemiesBack");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<HungarTank_Controller>());
        Assert.NotNull(GameObject.Find("MeshBaker-mesh"));
        Do("click RightPanelToggle");
        Do("click LeftPanelToggle");
        Assert.Equal("SidePanleClose", GameObject.Find("RightSidePanel").GetComponent<Animation>().lastPlayed);
        Assert.Equal("LeftPanelClose", GameObject.Find("LeftSidePanel").GetComponent<Animation>().lastPlayed);
        Do("wait 6");
        // The camera position is flattened to the ground plane, so a 100-pixel drag is measured as
        // about 30 degrees of orbit.
        Vector3 p = cam.WorldToScreenPoint(new Vector3(2.5f, 0, 0.5f)), before = Vector3.Scale(cam.transform.position, new Vector3(1, 0, 1));
        Do("touch " + (int)p.x + " " + (int)p.y);
        Do("touch " + ((int)p.x + 100) + " " + (int)p.y + " moved");
        Assert.InRange(Vector3.Angle(before, Vector3.Scale(cam.transform.position, new Vector3(1, 0, 1))), 29.5f, 30.5f);
        Do("call GUIPanel_Controller GoTOModule 2");
        Do("wait 4");
        Transform house = GameObject.Find("House").transform;
        p = cam.WorldToScreenPoint(house.position);
        Do("touch " + (int)p.x + " " + (int)p.y);
        Do("wait 1");
        // Touching the house gives the gift: money 10,000, gold 50, boxes 3; the house rises to y
        // 2, its collider is turned off and GettedGift is stored.
        Assert.Equal(new[] { "10,000", "50", "3" }, new[] { Shown("MoneyTxt"), Shown("GoldTxt"), Shown("BoxTxt") });
        Assert.Equal(2f, house.position.y, 3);
        Assert.False(house.GetComponent<BoxCollider>().enabled);
        Assert.Equal("Getted", PlayerPrefs.GetString("GettedGift"));
        Core.LoadData();
        Assert.Equal((10000, 50, 3), ((int)Core.myData.myMoney, (int)Core.myData.myGold, (int)Core.myData.myBoxes));
        Do("call Hungar_Camera ResetTutorial");
        Assert.Equal(0, PlayerPrefs.GetInt("Tut"));
    }
}
