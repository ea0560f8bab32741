// Jobs L1-L3: the `Loading` scene (StartGame, Ads_Controller).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : Harness
{
    [Fact]
    public void L1_Start_waits_for_permission_loads_save_applies_settings_and_opens_garage()
    {
        // The save is written to disk and myData cleared, so Loading has to read it back.
        Core.myData = new SaveDataClass { myMoney = 777 };
        Core.myData.settings.Volume = 0.5f;
        Core.myData.settings.GraphicQuality = 1;
        Core.myData.settings.ScreenOrientation = 2;
        Core.SaveData();
        Core.myData = null;
        Load("Loading");
        // Without permission, Loading stays on its own scene after 3 s and shows the permission
        // window.
        Do("wait 3");
        Assert.Equal("Loading", Engine.ActiveScene);
        Assert.NotNull(GameObject.Find("PermissionWindow"));
        Image bar = GameObject.Find("LoadBar").GetComponent<Image>();
        // Allow closes the window; 3 s later the garage is open with the load bar full.
        Do("click AllowBtn");
        Assert.Null(GameObject.Find("PermissionWindow"));
        Do("wait 3");
        Assert.Equal("Hungar", Engine.ActiveScene);
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal(777, Core.myData.myMoney);
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // Orientation 2 gives LandscapeLeft; G12 shows that 3 gives LandscapeRight.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void L2_SelectLanguage_hides_panel_and_stores_language()
    {
        // Permission is granted beforehand; a fresh save shows LanguageSelect.
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, null, null, null);
        Load("Loading");
        Do("wait 0.1");
        Assert.NotNull(GameObject.Find("LanguageSelect"));
        Do("call StartGame SelectLanguage zh");
        Assert.Null(GameObject.Find("LanguageSelect"));
        Do("wait 2");
        // Exit saves, so the reload shows the stored language.
        Do("call Hungar_Camera Exit");
        Core.LoadData();
        Assert.Equal("zh", Core.myData.settings.languageSelected);
    }

    [Fact]
    public void L3_Ads_Controller_starts_once_survives_scene_load_and_counts_play_time()
    {
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, null, null, null);
        Load("Loading");
        Do("wait 2");
        Assert.Equal("Hungar", Engine.ActiveScene);
        Ads_Controller ads = Find<Ads_Controller>();
        // init is the one surviving instance after the move to the garage, and playTime counts
        // exactly the 30 s waited.
        Assert.Same(Ads_Controller.init, ads);
        Assert.Single(Object.FindObjectsOfType<Ads_Controller>());
        Do("wait 30");
        Assert.Equal(30f, ads.playTime);
    }
}
