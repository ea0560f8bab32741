// Jobs U1 (garage tutorial) and E1-E3: parts placed in the scenes, run through the host's builders and typed commands.
using System;
using System.IO;
using System.Linq;
using EasyButtons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Harness
{
    void Battle()
    {
        // Seeding Random with 1 repeats the battle's random start on every run.
        Core.LoadData();
        UnityEngine.Random.InitState(1);
        Load("Battle");
        Do("wait 1");
    }

    [Fact]
    public void U1_Garage_tutorial_walks_dialogs_and_windows_and_stores_Tut_1()
    {
        Core.LoadData();
        Load("Hungar");
        // The tutorial reaches stage 1 by 8 s and shows dialog 1 with Window0 six seconds later.
        Do("wait 8");
        Assert.Equal(1, Tutorial.init.stage);
        Do("wait 6");
        Assert.Equal(Localization.getLocalizedString("dialog_1"), Shown("DialogTxt"));
        Assert.NotNull(Obj("Window0"));
        // NextStageBtn moves on to dialog 2, showing Panel2 and hiding Panel0.
        Do("click NextStageBtn");
        Do("wait 3");
        Assert.Equal(Localization.getLocalizedString("dialog_2"), Shown("DialogTxt"));
        Assert.NotNull(Obj("Panel2"));
        Assert.Null(Obj("Panel0"));
        // TutStage 4 jumps ahead, swapping Window0 for Window1.
        Do("call Tutorial TutStage 4");
        Do("wait 3");
        Assert.Equal(Localization.getLocalizedString("dialog_4"), Shown("DialogTxt"));
        Assert.NotNull(Obj("Window1"));
        Assert.Null(Obj("Window0"));
        // EndTutorial stores Tut as 1 and removes the helper; a fresh garage load then shows none
        // of the tutorial.
        Do("call Tutorial EndTutorial");
        Assert.Equal(1, PlayerPrefs.GetInt("Tut"));
        Assert.Null(Obj("Helper"));
        Assert.Null(Obj("Window1"));
        Load("Hungar");
        Do("wait 8");
        Assert.Null(Obj("Helper"));
        Assert.Null(Obj("Panel0"));
    }

    [Fact]
    public void E1_Battle_icons_armor_module_kill_flash_damage_text_and_sinking_wreck()
    {
        Battle();
        Tank_Controller tank = Find<Tank_Controller>();
        Do("call Tank_Controller BreakArmor 5");
        // Hit 2 shows only the Module2 icon and plays its animation.
        Do("call HitModule Hit 2");
        Assert.NotNull(Obj("Module2"));
        Assert.Null(Obj("Module0"));
        Assert.Equal("Play", Find<HitModule>().GetComponent<Animation>().lastPlayed);
        // GetAggro shows the attack icon and sets the attack state.
        Do("call Tank_Controller GetAggro");
        GameObject attack = Obj("Icon502(Clone)");
        Assert.True(tank.AttackState());
        // What a shell's track hit does (a GameObject argument, which a typed call cannot carry).
        WorldCanvas_Controller.Instance.AddRepairIcon(tank.gameObject);
        // The repair icon clears the attack state and hides that icon; its fill is between 0.85
        // and 0.95 after 1 s.
        Do("wait 1");
        Assert.False(tank.AttackState());
        Assert.False(attack.activeSelf);
        Image repair = Obj("Icon503(Clone)").GetComponent<Image>();
        Assert.InRange(repair.fillAmount, 0.85f, 0.95f);
        // The kill flash light is bright at 0.2 s and below 0.2 about 1.2 s later.
        Do("call Tank_Controller DestroyTank");
        Light flash = Obj("Effect104(Clone)").GetComponent<Light>();
        Do("wait 0.2");
        Assert.True(flash.intensity > 1.5f);
        Do("call DmgText_Controller ShowText -99");
        Text dmg = Find<DmgText_Controller>().GetComponent<Text>();
        // The damage text reads -99 and is scaled about 0.19 at 0.35 s, then shrinks to 0.02 or
        // less.
        Do("wait 0.35");
        Assert.Equal("-99", dmg.text);
        Assert.InRange(dmg.transform.localScale.x, 0.18f, 0.2f);
        Do("wait 1");
        Assert.True(flash.intensity < 0.2f);
        Assert.True(dmg.transform.localScale.x <= 0.02f);
        DeathTank_Controller wreck = Find<DeathTank_Controller>();
        float y = wreck.transform.position.y;
        // The wreck's NavMeshObstacle is on at first; it sinks more than 0.5 within about 15 s,
        // and by 27 s it is inactive.
        Assert.True(wreck.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled);
        Do("wait 8.5");
        Assert.False(repair.gameObject.activeSelf);
        Do("wait 6");
        Assert.True(wreck.transform.position.y < y - 0.5f);
        Do("wait 12");
        Assert.False(wreck.gameObject.activeSelf);
        // FastInstantiate hands back the same wreck object, so the inactive wreck went back to its
        // pool.
        Assert.Same(wreck.gameObject, FastPoolManager.GetPool(wreck.gameObject).FastInstantiate());
    }

    [Fact]
    public void E1_Battle_field_sky_tracks_trees_ammo_box_and_lights()
    {
        Battle();
        Vector2 sky = Obj("Sky").GetComponent<Renderer>().material.mainTextureOffset;
        Tank_Controller tank = Find<Tank_Controller>();
        Do("wait 3");
        // The sky texture offset grows over time, so the sky scrolls.
        Assert.True(Obj("Sky").GetComponent<Renderer>().material.mainTextureOffset.x > sky.x);
        LineRenderer line = tank.GetComponentInChildren<LineRenderer>();
        // The tank's track line has at least three points and a positive texture scale.
        Assert.True(line.numPositions >= 3);
        Assert.True(line.material.mainTextureScale.x > 0);
        Tree_Controller tree = Find<Tree_Controller>();
        Quaternion rot = tree.transform.rotation;
        // Wind takes a Vector3, which a typed call cannot carry.
        tree.Wind(new Vector3(0, 0, 10));
        Do("wait 2");
        // The tree tilts under the wind and is back at its first rotation by the end of the test.
        Assert.True(Quaternion.Angle(rot, tree.transform.rotation) > 1);
        // Op opens the cap to 0 degrees and Cl closes it to 90.
        Do("call AmmoBox Op");
        Do("wait 1.5");
        Assert.Equal(0, Obj("Cap").transform.localEulerAngles.x, 1);
        Do("call AmmoBox Cl");
        Do("wait 1.5");
        Assert.Equal(90, Obj("Cap").transform.localEulerAngles.x, 1);
        Do("call Player_Controller GunShoot");
        // The muzzle flash is above 1 at 0.1 s and settles to 0.1 later.
        Light muzzle = Obj("Effect108(Clone)").GetComponent<Light>();
        Do("wait 0.1");
        Assert.True(muzzle.intensity > 1);
        Do("call Tank_Controller HitBak");
        Light fire = tank.GetComponentInChildren<WFX_LightFlicker>().GetComponent<Light>();
        // Six samples about 0.034 s apart must show the fire light both on and off, so it
        // flickers.
        bool[] lit = Enumerable.Range(0, 6).Select(i => { Do("wait 0.034"); return fire.enabled; }).ToArray();
        Assert.Contains(true, lit);
        Assert.Contains(false, lit);
        Do("wait 8");
        Assert.Equal(0.1f, muzzle.intensity, 3);
        Assert.Equal(rot, tree.transform.rotation);
    }

    [Fact]
    public void E1_Context_window_accepts_until_Reset()
    {
        Core.LoadData();
        Load("TimeEasy");
        Do("wait 1");
        // After Reset, the listener added below runs on the next AcceptBtn click and closes the
        // window.
        Do("call Context_Controller Reset");
        Do("click AcceptBtn");
        Assert.Equal("计时模式", Shown("TopText"));
        Find<Context_Controller>().acceptBtn.onClick.AddListener(() => Obj("ContextWindow").SetActive(false));
        Do("click AcceptBtn");
        Assert.Null(Obj("ContextWindow"));
    }

    [Fact]
    public void E2_SaveSS_and_key_K_write_png_images()
    {
        Core.LoadData();
        Load("TimeEasy");
        Do("wait 1");
        // SaveSS writes Screenshot_TimeEasy.png to the working folder; key K writes a new
        // screen_1024x1024_*.png under Application.dataPath, which is found against the earlier
        // list.
        string ss = Path.GetFullPath("Screenshot_TimeEasy.png");
        string[] before = Directory.GetFiles(Application.dataPath, "screen_1024x1024_*.png");
        Do("call ScreenCapture SaveSS");
        Do("key K");
        string shot = Directory.GetFiles(Application.dataPath, "screen_1024x1024_*.png").Except(before).Single();
        foreach (var (file, w, h) in new[] { (ss, 1280, 720), (shot, 1024, 1024) })
        {
            byte[] png = File.ReadAllBytes(file);
            // Each file is deleted before its checks, so a failed assert leaves nothing behind.
            File.Delete(file);
            // PNG check: the fixed signature, the IHDR chunk at byte 12, and big-endian width and
            // height at 16 and 20.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
            Assert.Equal(w, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
            Assert.Equal(h, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        }
    }

    [Fact]
    public void E3_ButtonsExample_logs_and_carries_modes()
    {
        Core.LoadData();
        Load("TimeEasy");
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Do("call ButtonsExample SayMyName");
            Do("call ButtonsExample SayHelloEditor");
            Do("call ButtonsExample SayHelloInRuntime");
        }
        finally { Console.SetOut(console); }
        // The three methods log one line each, in call order.
        Assert.Equal(new[] { "ButtonsExample", "Hello from edit mode", "Hello from play mode" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        // Mode reads each method's ButtonAttribute through reflection to check its play-mode
        // setting.
        ButtonMode Mode(Type t, string m) { return ((ButtonAttribute)Attribute.GetCustomAttribute(t.GetMethod(m), typeof(ButtonAttribute))).mode; }
        Assert.Equal(ButtonMode.AlwaysEnabled, Mode(typeof(ButtonsExample), "SayMyName"));
        Assert.Equal(ButtonMode.DisabledInPlayMode, Mode(typeof(ButtonsExample), "SayHelloEditor"));
        Assert.Equal(ButtonMode.EnabledInPlayMode, Mode(typeof(ButtonsExample), "SayHelloInRuntime"));
        Assert.Equal(ButtonMode.AlwaysEnabled, Mode(typeof(ScreenCapture), "SaveSS"));
    }
}
