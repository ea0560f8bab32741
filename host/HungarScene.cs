// The `Hungar` scene (garage): Hungar_Camera with its guns, positions and doors, the counters and panels, the
// tutorial canvas, the managers (RewardSystem, Lacolizator, Mission_Controller, GPS, billing) and pools 3000 (box)
// and the preview tanks.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the garage scene. Nearly every reference goes to Hungar_Camera through Set, so hc is
/// created before World and every later builder.
/// </summary>
public static class HungarScene
{
    // Preview tanks for ShowTank(id): battle tank ids 2..7, the moto (41) and the artillery (46).
    static readonly int[] previewTanks = { 2, 3, 4, 5, 6, 7, 41, 46 };
    /// <summary>
    /// Localized labels by index. Every L index must be below 84; the highest used is 83. Unused
    /// slots stay null.
    /// </summary>
    static Text[] labels;
    static Text[] buyLabels;
    static Hungar_Camera hc;
    static GUIPanel_Controller guiPanel;

    public static void Build()
    {
        // Static fields outlive a build, so both lists are reset each time.
        labels = new Text[84];
        buyLabels = new Text[0];

        GameObject cam = B.Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.At(0, 2, -35);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        Anim(cam, "Gun", "Box");
        // Set writes into hc, so this must precede World() and every builder below.
        hc = cam.AddComponent<Hungar_Camera>();
        World();

        GameObject canvasGo = B.Obj("Canvas");
        Set("myCanvas", canvasGo.AddComponent<Canvas>());
        Transform canvas = canvasGo.transform;
        Lacolizator lac = canvasGo.AddComponent<Lacolizator>();
        TopBar(canvas);
        GunUi(canvas);
        Modules(canvas);
        SidePanels(canvas);
        Shop(canvas);
        Boxes(canvas);
        Missions(canvas);
        Settings(canvas);
        DailyReward(canvas);
        TutorialCanvas();

        GameObject exit = B.Obj("ExitPanel", canvas, false);
        L(39, "Title", exit.transform);
        Btn("ExitYes", exit.transform, () => hc.Exit(), "是");
        Btn("ExitNo", exit.transform, () => exit.SetActive(false), "否");
        Set("exitPanel", exit);
        // Needs LeftSidePanel, which SidePanels made earlier.
        Btn("ExitBtn", canvas.Find("LeftSidePanel"), () => exit.SetActive(true), "退出");
        GameObject news = B.Obj("News", canvas, false);
        L(27, "Title", news.transform);
        Set("newsGO", news);
        Set("newsText", B.Text("NewsTxt", news.transform));
        Set("linkBtn", Btn("LinkBtn", news.transform, null, "链接", false));
        Set("boxesWithGifts", B.Obj("BoxesWithGifts", canvas, false));
        Set("massageGifts", B.Obj("MassageGifts", canvas, false));
        Text msg = B.Text("MsgTxt", canvas);
        msg.transform.localScale = Vector3.zero;
        Set("msgTxt", msg);
        hc.logText = B.Text("LogTxt", canvas);
        Set("Sense", 0.3f);

        // Both lists are handed over only after every L and BuyLabel call has run; labels added
        // later still land in the same array.
        B.Set(lac, "texts", labels);
        B.Set(lac, "buyBtns", buyLabels);
        B.Add<GPS_Controller>("GooglePlayServices");

        GameObject box = B.Prefab("GiftBox");
        Anim(box, "BoxOpen");
        box.AddComponent<BoxCollider>();
        MeshPart("BoxMesh", box.transform);
        FastPoolManager.GetPool(3000, box, true);
        // Each preview tank is pooled under its own id: 2..7, 41 and 46.
        foreach (int id in previewTanks) FastPoolManager.GetPool(id, PreviewTank(id), true);
    }

    // ---- the 3D garage ----
    static void World()
    {
        Transform target = B.Obj("CameraTarget").transform;
        target.position = new Vector3(0, 1, 0);
        Set("targetTR", target);
        Transform posRoot = B.Obj("Positions").transform;
        // Positions and rotations pair up by index; the count comes from pos.Length, so rot must
        // be at least as long.
        Vector3[] pos = { new Vector3(0, 2.5f, -6), new Vector3(-3.5f, 2, -3.4f), new Vector3(4, 2, -4), new Vector3(-4, 2, -4), new Vector3(0, 3, -9) };
        Vector3[] rot = { new Vector3(10, 0, 0), new Vector3(15, -90, 0), new Vector3(10, 45, 0), new Vector3(10, -45, 0), new Vector3(15, 0, 0) };
        Set("positions", B.Many(pos.Length, i =>
        {
            Transform t = B.Obj("Position" + i, posRoot).transform;
            t.position = pos[i];
            t.eulerAngles = rot[i];
            return t;
        }));
        Set("boxCameraPoint", B.Obj("BoxCameraPoint", posRoot).transform);

        GameObject gate = B.Obj("Gate");
        gate.At(0, 0, -25);
        AudioSource left = B.Add<AudioSource>("LeftDoor", gate.transform);
        left.transform.localPosition = new Vector3(1.5f, 0, 0);
        Transform right = B.Obj("RightDoor", gate.transform).transform;
        right.localPosition = new Vector3(-1.5f, 0, 0);
        Set("leftDoor", left.transform);
        Set("rightDoor", right);
        GameObject outside = B.Obj("OutsideBoxes");
        outside.At(4, 0, -32);
        // Crates at local x 0, 1.2 and 2.4.
        for (int i = 0; i < 3; i++) MeshPart("Crate" + i, outside.transform).transform.localPosition = new Vector3(i * 1.2f, 0, 0);
        Set("outsideBoxes", outside);

        GameObject house = B.Obj("House");
        house.tag = "House";
        house.At(6, 1.5f, 8);
        // Collider 4 x 3 x 4 about a centre 1.5 up: y 0..3.
        house.AddComponent<BoxCollider>().size = new Vector3(4, 3, 4);
        DOTweenAnimation tween = house.AddComponent<DOTweenAnimation>();
        tween.endValueV3 = new Vector3(0, 0.5f, 0);
        tween.duration = 0.5f;
        GameObject wheel = B.Obj("Turntable");
        wheel.tag = "Wheel";
        wheel.At(0, -0.1f, 0);
        // Centre at -0.1 with height 0.2 puts the turntable's top at y 0.
        wheel.AddComponent<BoxCollider>().size = new Vector3(6, 0.2f, 6);
        GameObject block = B.Obj("BlockCollider", null, false);
        block.AddComponent<BoxCollider>().size = new Vector3(20, 10, 1);
        Set("blockCollider", block);

        // The same stats and skin prices as BattleScene's gun tables; skin steps are 20, 30, 40,
        // 50.
        Set("myGuns", new[]
        {
            Gun(0, "45毫米炮", 0, 100, 500, 2.5f, 40, 20, new[] { 0, 20, 40, 60, 80 }),
            Gun(1, "ZIS-2", 20000, 140, 650, 2.8f, 35, 30, new[] { 0, 30, 60, 90, 120 }),
            Gun(2, "ZIS-3", 50000, 180, 800, 3.0f, 30, 40, new[] { 0, 40, 80, 120, 160 }),
            Gun(3, "BS-3", 120000, 260, 1000, 3.5f, 25, 50, new[] { 0, 50, 100, 150, 200 })
        });
    }

    static GameObject Gun(int id, string name, int price, int dmg, int hp, float reload, float zoom, int pen, int[] skinPrices)
    {
        GameObject go = B.Prefab("Gun_" + id);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.center = new Vector3(0, 1, 0);
        sphere.radius = 1.5f;
        Gun_Controller gc = go.AddComponent<Gun_Controller>();
        gc.gName = name;
        gc.ID = id;
        gc.price = price;
        gc.baseDmg = dmg;
        gc.baseHP = hp;
        gc.baseRS = reload;
        gc.baseZoom = zoom;
        gc.basePenChance = pen;
        // Current damage and HP start equal to the base values.
        gc.dmg = dmg;
        gc.hp = hp;
        gc.skinPrices = skinPrices.Select(p => (ObscuredInt)p).ToArray();
        gc.myIcon = B.Sprite("GunIcon" + id);
        go.AddComponent<Player_Controller>();
        MB3_MeshBaker baker = B.Add<MB3_MeshBaker>("MeshBaker", go.transform);
        BakeToOnce bake = go.AddComponent<BakeToOnce>();
        B.Set(bake, "myMB", baker);
        B.Set(bake, "bakeParts", new[] { "Carriage", "Shield", "Barrel", "Wheels" }.Select(p => MeshPart(p, go.transform)).ToArray());
        B.Set(bake, "mySkins", B.Many(5, i => new Material { name = "Gun" + id + "_Skin" + i }));
        B.Set(bake, "shadow", true);
        return go;
    }

    static GameObject PreviewTank(int id)
    {
        GameObject go = B.Prefab("PreviewTank_" + id);
        go.AddComponent<HungarTank_Controller>();
        BoxCollider hull = B.Add<BoxCollider>("Hull", go.transform);
        hull.center = new Vector3(0, 1, 0);
        // Ids above 40 (the moto 41 and artillery 46) get the small 1.5 x 1.5 x 3 hull; the rest
        // get 3 x 2 x 6.
        hull.size = id > 40 ? new Vector3(1.5f, 1.5f, 3) : new Vector3(3, 2, 6);
        MeshPart("Mesh", go.transform);
        return go;
    }

    static GameObject MeshPart(string name, Transform parent)
    {
        GameObject go = B.Obj(name, parent);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // ---- counters: goldTxt's fourth ancestor holds eight Texts; Start hides the eighth (the beta note) ----
    static void TopBar(Transform canvas)
    {
        Transform bar = B.Obj("TopBar", canvas).transform;
        Transform counters = B.Obj("Counters", bar).transform;
        string[] names = { "Money", "Gold", "Box" };
        for (int i = 0; i < 3; i++)
        {
            GameObject counter = B.Obj(names[i], counters);
            Animation anim = Anim(counter, "AnimateScale", "AnimateRotate");
            // The value text sits inside the icon, which makes TopBar its fourth ancestor.
            Text value = B.Text(names[i] + "Txt", B.Image(names[i] + "Icon", counter.transform).transform);
            Btn(names[i] + "Plus", counter.transform, null, "+");
            // Gives moneyAnimation, goldAnimation, boxAnimation and the matching …Txt fields.
            Set(names[i].ToLower() + "Animation", anim);
            Set(names[i].ToLower() + "Txt", value);
        }
        B.Text("Label", B.Obj("PlayerConn", bar).transform, "Google Play");
        // Must remain the eighth Text under TopBar: three values, three "+" labels, the connection
        // label, then this.
        B.Text("BetaTxt", bar, "beta");
    }

    // ---- gun selector, gun info panel, buy window ----
    static void GunUi(Transform canvas)
    {
        Transform selector = B.Obj("GunSelector", canvas).transform;
        Set("gunSelector", selector.gameObject);
        L(1, "Title", selector);
        L(23, "Hint", selector, "选择一门火炮");
        Set("arrows", new[] { B.Image("LeftArrow", selector), B.Image("RightArrow", selector) });
        Set("arrowColors", new[] { Color.white, new Color(0.4f, 0.4f, 0.4f, 1) });
        Transform guns = B.Obj("Guns", selector).transform;
        Set("gunBtnsPanel", guns);
        GameObject gunBtn = B.Prefab("GunBtn");
        gunBtn.AddComponent<Button>();
        Set("gunBtn", gunBtn);
        string[] names = { "45毫米炮", "ZIS-2", "ZIS-3", "BS-3" };
        Set("marks", B.Many(4, i =>
        {
            // i is the lambda's parameter, so each gun button keeps its own index.
            Button b = Btn("Gun" + i, guns, () => hc.SelectGun(i), names[i]);
            GunMark mark = b.gameObject.AddComponent<GunMark>();
            B.Set(mark, "selecedMark", B.Image("SelectedMark", b.transform, false).gameObject);
            B.Set(mark, "notBuyedMark", B.Image("NotBuyedMark", b.transform, false).gameObject);
            return mark;
        }));

        GameObject panel = B.Obj("GunPanel", canvas);
        guiPanel = panel.AddComponent<GUIPanel_Controller>();
        Set("myPanel", guiPanel);
        // Slots: 0 the title, 1–3 the rows, 4 the buttons, 5–7 the shell counters.
        Animation[] anims = new Animation[8];
        anims[0] = Anim(L(3, "Title", panel.transform, "火炮信息").gameObject, "AnimateScale");
        string[] rows = { "Name", "Dmg", "HP" };
        // Indices 0–2 are the row labels, 3–5 their values.
        Text[] texts = new Text[6];
        for (int i = 0; i < 3; i++)
        {
            GameObject row = B.Obj(rows[i] + "Row", panel.transform);
            anims[i + 1] = Anim(row, "AnimateScale");
            texts[i] = B.Text(rows[i] + "Lbl", row.transform);
            texts[i + 3] = B.Text(rows[i] + "Val", row.transform);
        }
        GameObject btns = B.Obj("Buttons", panel.transform);
        anims[4] = Anim(btns, "AnimateScale");
        Button buy = Btn("BuyBtn", btns.transform, () => hc.OpenBuyWindow(), "购买", false);
        BuyLabel(buy);
        Button select = Btn("SelectBtn", btns.transform, () => hc.SelectGun(), null, false);
        L(20, "Label", select.transform);
        RectTransform shells = Rect(B.Obj("Shells", panel.transform));
        shells.anchoredPosition = new Vector2(-500, -300);
        // The basic shell (∞) is no slot; shellTexts 0-2 show ammo columns 1-3 (animations 5-7).
        B.Text("Shell0", shells, "∞");
        Text[] shellTexts = B.Many(3, i =>
        {
            Text t = B.Text("Shell" + (i + 1), shells, "0");
            anims[5 + i] = Anim(t.gameObject, "AnimateScale");
            return t;
        });
        B.Set(guiPanel, "texts", texts);
        B.Set(guiPanel, "shellTexts", shellTexts);
        // bsc order: buy button, then select button.
        B.Set(guiPanel, "bsc", new[] { buy.gameObject, select.gameObject });
        B.Set(guiPanel, "animationElements", anims);

        GameObject window = B.Obj("BuyWindow", canvas, false);
        BuyPanel bp = window.AddComponent<BuyPanel>();
        B.Set(bp, "iconImg", B.Image("Icon", window.transform));
        B.Set(bp, "itemNameText", B.Text("ItemName", window.transform));
        B.Set(bp, "discriptionText", B.Text("Description", window.transform));
        BuyLabel(Btn("BuyOk", window.transform, () => hc.BuyGun(), "购买"));
        Btn("BuyCancel", window.transform, () => window.SetActive(false), "取消");
        Set("buyWindow", bp);
    }

    // ---- modules menu: upgrades, camouflage, ammunition ----
    static void Modules(Transform canvas)
    {
        GameObject menu = B.Obj("ModulsMenu", canvas, false);
        Set("modulsMenu", menu);
        L(22, "Title", menu.transform, "模块");
        GameObject updPanel = Upgrades(canvas);
        GameObject skinPanel = Camouflage(canvas);
        GameObject ammoPanel = Ammo(canvas);
        GameObject[] panels = { updPanel, skinPanel, ammoPanel };
        string[] names = { "UpdToggle", "SkinToggle", "AmmoToggle" };
        // Label indices for the upgrade, skin and ammo toggles, in that order.
        int[] label = { 16, 15, 14 };
        Toggle[] toggles = B.Many(3, i =>
        {
            Toggle t = B.Toggle(names[i], menu.transform);
            Rect(t.gameObject);
            L(label[i], "Label", t.transform);
            return t;
        });
        Group(toggles, (i, on) => panels[i].SetActive(on));
        Set("updToggle", toggles[0]);
        Set("skinToggle", toggles[1]);
        Set("amoToggle", toggles[2]);
        Set("myButtons", toggles);
        Button close = Btn("ModulsClose", menu.transform, () => hc.SelectGun(99));
        L(24, "Label", close.transform);
    }

    static GameObject Upgrades(Transform canvas)
    {
        // Active in the scene: UpgradesPanel hides itself in Awake.
        GameObject panel = B.Obj("UpgradesPanel", canvas);
        UpgradesPanel up = panel.AddComponent<UpgradesPanel>();
        Set("updatePanel", panel);
        Text top = L(2, "TopText", panel.transform);
        Anim(top.gameObject, "AnimateScale");
        B.Set(up, "topText", top);
        B.Set(up, "topLevel", B.Text("Level", panel.transform));
        Image bar = B.Image("ProgressBar", panel.transform);
        bar.fillAmount = 0;
        B.Set(up, "progressBar", bar);
        B.Set(up, "progressText", B.Text("ProgressText", panel.transform));
        GameObject circle = B.Image("FreePoints", panel.transform, false).gameObject;
        Anim(circle, "AnimateScale");
        B.Set(up, "freePointsCircle", circle);
        B.Set(up, "freePoints", B.Text("FreePointsTxt", circle.transform));
        B.Set(up, "mySkillNames", B.Many(8, i =>
        {
            GameObject row = B.Obj("Skill" + i, panel.transform);
            Anim(row, "AnimateScale");
            Text name = B.Text("Name", row.transform, i == 7 ? "精度" : "");
            Btn("UpgradeBtn" + i, row.transform, () => hc.UpgradeSkill(i), "升级");
            return name;
        }));
        return panel;
    }

    static GameObject Camouflage(Transform canvas)
    {
        GameObject panel = B.Obj("CamuflagePanel", canvas, false);
        Camuflage_Controller cc = panel.AddComponent<Camuflage_Controller>();
        L(17, "Title", panel.transform);
        L(21, "UseLbl", panel.transform);
        for (int k = 0; k < 5; k++)
            B.Set(cc, "tir" + k, B.Many(4, g => B.Sprite("Skin" + k + "_Gun" + g)));
        var btnTxt = new Text[5];
        var icons = new Image[5];
        var infos = new Text[5];
        B.Set(cc, "animElements", B.Many(5, i =>
        {
            Button b = Btn("Skin" + i, panel.transform, () => hc.SelectSkin(i));
            icons[i] = B.Image("Icon", b.transform);
            // Info labels take indices 4..8.
            infos[i] = L(4 + i, "Info", b.transform);
            btnTxt[i] = B.Text("BtnTxt", b.transform);
            return Anim(b.gameObject, "AnimateScale");
        }));
        B.Set(cc, "btnTxt", btnTxt);
        B.Set(cc, "icons", icons);
        B.Set(cc, "infoTexts", infos);
        cc.priceTxt = B.Text("PriceTxt", panel.transform);
        AdGold(panel.transform, 76);

        GameObject buySkin = B.Obj("BuySkinPanel", canvas, false);
        L(78, "Title", buySkin.transform);
        Set("buySkinPanel", buySkin);
        Set("skinBuyInfoText", B.Text("SkinBuyInfo", buySkin.transform));
        BuyLabel(Btn("BuySkinBtn", buySkin.transform, () => hc.BuySkin(), "购买"));
        Btn("BuySkinClose", buySkin.transform, () => hc.SelectSkin(99), "取消");
        return panel;
    }

    static GameObject Ammo(Transform canvas)
    {
        GameObject panel = B.Obj("AmmoPanel", canvas, false);
        Ammunition am = panel.AddComponent<Ammunition>();
        Set("ammoPanel", panel);
        B.Set(am, "topText", L(18, "Title", panel.transform));
        B.Set(am, "prices", new[] { 200, 300, 400 });
        // These six lists are parallel by row (0 fugas, 1 podkal, 2 comul). The field names must
        // match Ammunition's spelling exactly, or B.Set throws.
        string[] rows = { "Fugas", "Podkal", "Comul" };
        string[] fields = { "fugas", "podkal", "comul" };
        string[] buyFields = { "buyText", "buyPodkalText", "buyComulText" };
        string[] sliders = { "fugasSLider", "podkalSLider", "comullSLider" };
        UnityAction<float>[] select = { am.SelectFugasCount, am.SelectpodkalCount, am.SelectComulCount };
        UnityAction[] buy = { am.BuyFugas, am.BuyPodkal, am.BuyComul };
        Set("btnsRectPos", B.Many(3, i =>
        {
            GameObject row = B.Obj(rows[i], panel.transform);
            Slider s = B.Slider(rows[i] + "Slider", row.transform, 0, 100, 0);
            s.onValueChanged.AddListener(select[i]);
            B.Set(am, sliders[i], s);
            B.Set(am, fields[i] + "Info", B.Text("Info", row.transform));
            B.Set(am, fields[i] + "Count", B.Text("Count", row.transform));
            B.Set(am, buyFields[i], B.Text("Label", Btn("Buy" + rows[i], row.transform, buy[i]).transform));
            Button more = Btn("More" + i, row.transform, () => hc.OpenAmmoBuyWindow(i), "+");
            RectTransform r = Rect(more.gameObject);
            // The "+" buttons stack at x 400, y 100, 0, -100.
            r.anchoredPosition = new Vector2(400, 100 - 100 * i);
            return r;
        }));
        AdGold(panel.transform, 75);

        GameObject window = B.Obj("AmmoBuyWindow", canvas, false);
        Rect(window);
        AmmunitionPanel ap = window.AddComponent<AmmunitionPanel>();
        Set("ammoBuyWindow", window);
        B.Set(ap, "countTxt", B.Text("CountTxt", window.transform));
        B.Set(ap, "iconImg", B.Image("Icon", window.transform));
        B.Set(ap, "mySlider", B.Slider("CountSlider", window.transform, 0, 100, 0));
        B.Set(ap, "priceTexts", B.Many(3, i => B.Text("Price" + i, window.transform)));
        int[] counts = { 1, 10, 100 };
        // Buttons buy 1, 10 and 100; counts[i] is read through the lambda's own i.
        B.Set(ap, "element", B.Many(3, i => Anim(Btn("Buy" + counts[i], window.transform, () => ap.BuyAmmo(counts[i]), "x" + counts[i]).gameObject, "AnimateScale")));
        B.Set(ap, "animationGO", B.Image("FlyingShell", window.transform, false).gameObject);
        // Found by name under the gun panel, so GunUi must run before Modules.
        B.Set(ap, "targetRect", guiPanel.transform.Find("Shells"));
        B.Set(ap, "offBtn", Btn("AmmoBuyClose", window.transform, () => window.SetActive(false), "X"));
        return panel;
    }

    // ---- side panels: shop, missions, enemies, maps (right); settings, rating, share, gold, exit (left) ----
    static void SidePanels(Transform canvas)
    {
        GameObject right = B.Obj("RightSidePanel", canvas);
        Set("mySidePanel", right);
        Set("mySidePanelAnim", Anim(right, "SidePanleOpen", "SidePanleClose"));
        GameObject left = B.Obj("LeftSidePanel", canvas);
        Set("mySideLeftPanel", left);
        Set("myLeftSidePanel", Anim(left, "LeftPanelOpen", "LeftPanelClose"));
        // Both panels start open. The listeners are added after isOn is set, so nothing fires at
        // build.
        Toggle rt = B.Toggle("RightPanelToggle", canvas, true);
        rt.onValueChanged.AddListener(v => hc.ShowHideSidePanel(v));
        Toggle lt = B.Toggle("LeftPanelToggle", canvas, true);
        lt.onValueChanged.AddListener(v => hc.ShowHideSidePanelLeft(v));

        GameObject enemies = B.Obj("EnemiesPanel", canvas, false);
        // The foreach variable is fresh each pass, so each button keeps its own tank id.
        foreach (int id in previewTanks) Btn("Tank" + id, enemies.transform, () => hc.ShowTank(id), "T" + id);
        Btn("EnemiesBack", enemies.transform, () => { hc.ShowTank(100); enemies.SetActive(false); guiPanel.GoTOModule(0); }, "返回");
        L(9, "Label", Btn("EnemiesBtn", right.transform, () => { enemies.SetActive(true); guiPanel.GoTOModule(4); }).transform);

        GameObject maps = B.Obj("MapSelect", canvas, false);
        L(77, "Title", maps.transform);
        L(28, "Subtitle", maps.transform, "选择模式");
        Level(maps.transform, "EndlessBtn", "Battle", 10);
        L(25, "TimeTitle", maps.transform);
        Level(maps.transform, "TimeEasyBtn", "TimeEasy", -1);
        Level(maps.transform, "TimeMediumBtn", "TimeMedium", -1);
        Level(maps.transform, "TimeHardBtn", "TimeHard", -1);
        Btn("MapBack", maps.transform, () => maps.SetActive(false), "返回");
        L(0, "Label", Btn("StartBtn", canvas, () => maps.SetActive(true)).transform);
        L(26, "Label", Btn("TimeModeBtn", right.transform, () => maps.SetActive(true)).transform);

        GameObject rate = B.Obj("RateAppPanel", canvas, false);
        RateApp_Controller rc = rate.AddComponent<RateApp_Controller>();
        B.Text("Title", rate.transform, "给我们评分");
        B.Set(rc, "myStarTogles", B.Many(5, i => B.Toggle("On", Btn("Star" + i, rate.transform, () => rc.SwitchTogle(i)).transform)));
        B.Set(rc, "animaElements", new[]
        {
            Anim(Btn("RateBtn", rate.transform, () => rc.RateBtn(), "评分").gameObject, "AnimateScale"),
            Anim(Btn("NeverBtn", rate.transform, () => rc.NeverBtn(), "不再提示").gameObject, "AnimateScale"),
            Anim(Btn("LaterBtn", rate.transform, () => rc.LaterBtn(), "稍后").gameObject, "AnimateScale")
        });
        Set("rateAppPanel", rate);
        Btn("RateUsBtn", left.transform, () => rate.SetActive(true), "评分");

        // Share: Start keeps Text 0 (the info plate), sets Texts 20 and 21 and hides the other Texts; the five
        // network icons are Images 0..4, the perk icons (Images 5..33) are hidden.
        GameObject share = B.Obj("SharePanel", left.transform);
        Share_Controller sc = share.AddComponent<Share_Controller>();
        sc.shareTexture = new Texture2D(256, 256);
        B.Text("Info", share.transform, "分享游戏获得金条");
        string[] nets = { "Instagram", "Twitter", "GooglePlus", "Facebook", "WhatsApp" };
        // Many is used only for its side effect. Button i gets network i's sprite and calls
        // ShareByInt(i).
        B.Many(5, i => B.Button("Share" + nets[i], share.transform, () => sc.ShareByInt(i)).gameObject.AddComponent<Image>().sprite = B.Sprite(nets[i]));
        Transform bonus = B.Obj("Bonus", share.transform).transform;
        // Counting starts at 1 so Bonus n is Text n under the panel, after Info as Text 0.
        for (int i = 1; i < 22; i++) B.Text("Bonus" + i, bonus, "+5");
        for (int i = 5; i < 10; i++) B.Image("Perk" + i, bonus);
        B.Set(sc, "shareTexts", new Text[0]);
    }

    static void Level(Transform parent, string name, string scene, int label)
    {
        // A negative label shows the scene name as button text; otherwise the localized label
        // index is used.
        Button b = Btn(name, parent, null, label < 0 ? scene : null);
        LoadLevel level = b.gameObject.AddComponent<LoadLevel>();
        level.levelName = scene;
        b.onClick.AddListener(level.LoadLevelFunc);
        if (label >= 0) L(label, "Label", b.transform);
    }

    // ---- shop (items), gold shop (billing), money converter ----
    static void Shop(Transform canvas)
    {
        // Both side panels come from SidePanels, which must have run.
        Transform right = canvas.Find("RightSidePanel"), left = canvas.Find("LeftSidePanel");
        GameObject shop = B.Obj("ShopPanel", canvas, false);
        L(42, "Title", shop.transform);
        for (int i = 0; i < 5; i++)
        {
            GameObject item = B.Obj("Item" + i, shop.transform);
            // Descriptions use labels 43..47 and prices 48..52.
            L(43 + i, "Description", item.transform);
            L(48 + i, "Price", item.transform);
            // Copy needed: every closure would otherwise share i and, after the loop, all call
            // BuyItem(5).
            int n = i;
            BuyLabel(Btn("BuyItem" + i, item.transform, () => hc.BuyItem(n), "购买"));
        }
        Btn("ShopBack", shop.transform, () => { shop.SetActive(false); guiPanel.GoTOModule(0); }, "返回");
        AdGold(shop.transform, 72);
        L(19, "Label", Btn("ShopBtn", right, () => { shop.SetActive(true); guiPanel.GoTOModule(2); }).transform);

        // The store answers every purchase unpaid, so the gold packs end in ErrorBuy.
        Bill_Controller bill = B.Add<Bill_Controller>("Billing");
        GameObject gold = B.Obj("GoldShop", canvas, false);
        // Labels 11..13 follow the pack order.
        int[] packs = { 40, 100, 600 };
        for (int i = 0; i < 3; i++)
            L(11 + i, "Label", Btn("Buy" + packs[i] + "Gold", gold.transform, () => bill.ErrorBuy()).transform);
        AdGold(gold.transform, 71);
        Btn("GoldShopBack", gold.transform, () => gold.SetActive(false), "返回");
        Btn("GoldShopBtn", left, () => gold.SetActive(true), "金条");

        GameObject conv = B.Obj("ConvertPanel", canvas, false);
        ConverteMoney_Controller cm = conv.AddComponent<ConverteMoney_Controller>();
        L(53, "Title", conv.transform);
        Slider s = B.Slider("ConvertSlider", conv.transform, 0, 1, 0);
        s.onValueChanged.AddListener(cm.ChoiceCountGBToConvere);
        B.Set(cm, "mySlider", s);
        B.Set(cm, "goldTxt", B.Text("GoldTxt", conv.transform));
        B.Set(cm, "moneyTxt", B.Text("MoneyTxt", conv.transform));
        L(54, "Label", Btn("ConvertOk", conv.transform, cm.Converte).transform);
        L(55, "Label", Btn("ConvertBack", conv.transform, () => conv.SetActive(false)).transform);
        AdGold(conv.transform, 73);
        Btn("ConvertBtn", shop.transform, () => conv.SetActive(true), "兑换");
        // These paths are built from TopBar's counter names. Renaming a counter makes Find return
        // null and this line throw.
        canvas.Find("TopBar/Counters/Money/MoneyPlus").GetComponent<Button>().onClick.AddListener(() => conv.SetActive(true));
        canvas.Find("TopBar/Counters/Gold/GoldPlus").GetComponent<Button>().onClick.AddListener(() => gold.SetActive(true));
        canvas.Find("TopBar/Counters/Box/BoxPlus").GetComponent<Button>().onClick.AddListener(() => shop.SetActive(true));
    }

    // ---- loot boxes: the toggle switches the camera to the box, the reward window follows an opened box ----
    static void Boxes(Transform canvas)
    {
        GameObject panel = B.Obj("BoxesPanel", canvas, false);
        Toggle toggle = B.Toggle("BoxesToggle", canvas);
        toggle.onValueChanged.AddListener(v => { hc.SwitchCanToBoxe(v); panel.SetActive(v); });
        Set("myBoxesToggle", toggle);
        L(56, "Label", Btn("OpenBoxBtn", panel.transform, () => hc.OpenBoxBtn()).transform);
        // Setting isOn runs the toggle's listener, which switches the camera back and hides the
        // panel.
        L(57, "Label", Btn("BoxesBack", panel.transform, () => toggle.isOn = false).transform);
        AdGold(panel.transform, 74);

        GameObject window = B.Obj("BoxRewardWindow", canvas, false);
        BoxRewardWindow bw = window.AddComponent<BoxRewardWindow>();
        string[] kinds = { "Money", "Gold", "AirStrike", "Tank", "Katusha" };
        // 22 sprites: 0–4 the kinds, 5–20 Skin0..Skin15 (i = 12 → "Skin7"), 21 the mine.
        B.Set(bw, "mySprites", B.Many(22, i => B.Sprite(i < 5 ? kinds[i] : i < 21 ? "Skin" + (i - 5) : "Mine")));
        B.Set(bw, "myIcon", B.Image("Icon", window.transform));
        B.Set(bw, "infoTxt", B.Text("InfoTxt", window.transform));
        Btn("RewardOk", window.transform, () => { window.SetActive(false); hc.SpawnNewBox(); }, "好的");
        Set("rewardWindow", window);
    }

    // ---- missions: five quest slots and the quests they draw from ----
    static void Missions(Transform canvas)
    {
        GameObject panel = B.Obj("Missions", canvas);
        Mission_Controller mc = panel.AddComponent<Mission_Controller>();
        L(58, "Title", panel.transform);
        B.Set(mc, "myQuests", B.Many(5, i =>
        {
            GameObject slot = B.Obj("Quest" + i, panel.transform);
            Anim(slot, "OpenNewQuest", "CloseQuest");
            QuestGUI_Controller q = slot.AddComponent<QuestGUI_Controller>();
            B.Set(q, "icon", B.Image("Icon", slot.transform));
            B.Set(q, "description", B.Text("Description", slot.transform));
            B.Set(q, "rewartCount", B.Text("Reward", slot.transform));
            // Sprite names come from the TypeQuest member names for values 0..7.
            B.Set(q, "mySprites", B.Many(8, k => B.Sprite("Quest_" + (Quest.TypeQuest)k)));
            Image bar = B.Image("ProgressBar", slot.transform);
            bar.fillAmount = 0;
            B.Set(q, "progressBarImg", bar);
            B.Set(q, "progressBarTxt", B.Text("ProgressTxt", slot.transform));
            // Labels 79..83 are the highest indices in labels.
            L(79 + i, "Label", Btn("QuestAdBtn" + i, slot.transform, () => hc.ShowRewardedVideoAddQuest()).transform);
            return q;
        }));
        // One row per TypeQuest 0..7: {count, reward}. Row 1 asks for 50 and pays 15.
        int[,] quests = { { 10, 5 }, { 50, 15 }, { 3, 10 }, { 5, 5 }, { 3, 5 }, { 10, 5 }, { 5, 5 }, { 5, 10 } };
        B.Set(mc, "questsInList", B.Many(8, i => new Quest { myQType = (Quest.TypeQuest)i, count = quests[i, 0], progress = 0, reward = quests[i, 1] }));
        Btn("MissionsBtn", canvas.Find("RightSidePanel"), () => { mc.Activate(true); guiPanel.GoTOModule(3); }, "任务");
    }

    // ---- settings: controllers, sound, graphics, orientation, and the debug objects OnEnable hides by name ----
    static void Settings(Transform canvas)
    {
        GameObject panel = B.Obj("SettingsPanel", canvas, false);
        Transform p = panel.transform;
        Settings_Controller st = panel.AddComponent<Settings_Controller>();
        L(59, "Title", p);
        L(60, "ControllersLbl", p);
        L(61, "ColorLbl", p);
        L(62, "SizeLbl", p);
        L(63, "SoundLbl", p);
        L(64, "VolumeLbl", p);
        L(65, "GraphicsLbl", p);
        L(66, "GraphicLbl", p);
        Transform rings = B.Obj("Controllers", p).transform;
        B.Set(st, "myControllers", new[] { "LeftRing", "RightRing" }.Select(n =>
        {
            RectTransform r = Rect(B.Obj(n, rings));
            r.sizeDelta = new Vector2(150, 150);
            B.Image("Ring", r);
            return r;
        }).ToArray());
        B.Set(st, "colorSlider", SettingSlider("ColorSlider", p, 0, 1, st.ChangeControllerColor));
        B.Set(st, "sizeSlider", SettingSlider("SizeSlider", p, 0, 1, st.ChangeControllerSize));
        B.Set(st, "sensSlider", SettingSlider("SensSlider", p, 1, 9, st.ChangeControllerSense));
        B.Set(st, "sensArcadeSlider", SettingSlider("SensArcadeSlider", p, 0.05f, 1, st.ChangeControllerSenseArcade));
        B.Set(st, "senseText", B.Text("SenseTxt", p));
        B.Set(st, "sensArcadeTxt", B.Text("SensArcadeTxt", p));
        Toggle sim = B.Toggle("SimulatorToggle", p), arcade = B.Toggle("ArcadeToggle", p);
        // Only a toggle switching on calls the controller: index 0 the simulator, 1 the arcade.
        Group(new[] { sim, arcade }, (i, on) => { if (on && i == 0) st.SwitchToSimulator(); else if (on) st.SwitchToArcade(); });
        B.Set(st, "simTog", sim);
        B.Set(st, "acradeTog", arcade);
        B.Set(st, "myAS", B.Add<AudioSource>("VolumeSample", p));
        B.Set(st, "volumeSlider", SettingSlider("VolumeSlider", p, 0, 1, st.ChangeVolume));
        B.Set(st, "graphicSlider", SettingSlider("GraphicSlider", p, 0, 5, st.ChangeGraphic));
        string[] orient = { "Portrait", "PortraitUpsideDown", "LandscapeLeft", "LandscapeRight" };
        Toggle[] orientation = orient.Select(n => B.Toggle(n, p)).ToArray();
        // Index i follows orient's order: 0 Portrait … 3 LandscapeRight.
        Group(orientation, (i, on) => { if (on) st.SwitchScreenOrientatin(i); });
        B.Set(st, "myTogles", orientation);

        L(68, "Languages", p);
        Btn("ResetTutorial", p, () => hc.ResetTutorial());
        L(40, "Label", Btn("GPS", p, () => hc.CreateNewSnapshot()).transform);
        // Pairs of button name and language code, so the length must stay even.
        string[] langs = { "Rus", "ru", "Eng", "en", "Spa", "es", "Jap", "ja", "Kor", "ko" };
        for (int i = 0; i < langs.Length; i += 2)
        {
            // A fresh local each pass, so each button keeps its own code.
            string code = langs[i + 1];
            Btn(langs[i], p, () => hc.SelectLanguage(code), code);
        }
        Btn("GetAccs", p, () => hc.GetAccs(), "GetAccs");
        Btn("ClearAccs", p, () => hc.clearDefaultAccount(), "ClearAccs");
        L(70, "Label", Btn("Reset", p, () => hc.ResetTutorial()).transform);
        Btn("RetriveToken", p, () => hc.RetrieveToken(), "RetrieveToken");
        L(67, "Orient_Top_Txt", p);
        L(69, "reset_Txt", p);

        L(41, "CloudHint", p);
        Btn("CloudSaveBtn", p, () => hc.CreateNewSnapshot(), "保存");
        B.Set(st, "restoreBtn", Btn("RestoreBtn", p, () => hc.ShowSavedGamesUI(), ""));
        B.Set(st, "loadBtn", Btn("LoadBtn", p, () => hc.LoadSavedGames(), ""));
        B.Set(st, "restoreText", B.Text("RestoreTxt", p));
        Btn("SettingsClose", p, () => panel.SetActive(false), "返回");
        Btn("SettingsBtn", canvas.Find("LeftSidePanel"), () => panel.SetActive(true), "设置");
    }

    static Slider SettingSlider(string name, Transform parent, float min, float max, UnityAction<float> changed)
    {
        // Starts at the minimum. The listener is attached afterwards, so the start value calls
        // nothing.
        Slider s = B.Slider(name, parent, min, max, min);
        s.onValueChanged.AddListener(changed);
        return s;
    }

    // ---- daily reward: RewardSystem with its panel, the strip and 8 days ----
    static void DailyReward(Transform canvas)
    {
        GameObject go = B.Obj("DailyReward", canvas);
        RewardSystem rs = go.AddComponent<RewardSystem>();
        GameObject panel = B.Obj("RewardPanel", go.transform, false);
        Text title = L(29, "Title", panel.transform);
        Text desc = L(30, "Description", panel.transform);
        L(38, "YourReward", panel.transform);
        RectTransform strip = Rect(B.Obj("Days", panel.transform));
        B.Set(rs, "days", B.Many(8, i =>
        {
            GameObject day = B.Image("Day" + i, strip).gameObject;
            // Days 0–6 use labels 31..37. The eighth day is fixed text.
            if (i < 7) L(31 + i, "Label", day.transform);
            else B.Text("Label", day.transform, "7+");
            // +(i + 2)·5: day 0 shows +10, day 6 +40, the last +45.
            B.Text("Gold", day.transform, "+" + (i + 2) * 5);
            return Anim(day, "AnimateScale");
        }));
        B.Set(rs, "rewardPanel", panel);
        B.Set(rs, "rewards", B.Many(8, i => B.Sprite("DayReward" + i)));
        B.Set(rs, "animatedElements", new[] { Anim(title.gameObject, "AnimateScale"), Anim(desc.gameObject, "AnimateScale") });
        B.Set(rs, "panelToMove", strip);
        B.Set(rs, "delayAnimation", 0.2f);
        Btn("RewardClose", panel.transform, () => panel.SetActive(false), "好的");
    }

    // ---- tutorial: Tutorial and its canvas (helper with dialog, 16 hint windows, 4 cover panels) ----
    static void TutorialCanvas()
    {
        GameObject tc = B.Obj("TutCanvas");
        tc.AddComponent<Canvas>();
        TutCanvas_Controller tut = tc.AddComponent<TutCanvas_Controller>();
        Tutorial t = B.Add<Tutorial>("Tutorial");
        B.Set(t, "tutCanvas", tc);
        GameObject helper = B.Obj("Helper", tc.transform);
        Anim(helper, "Helper_GoIn", "Helper_GoOut", "Helper_Idle", "Helper_Talk", "Helper_Walk_Right", "Helper_Walk_Left");
        Dialog_Controller dc = helper.AddComponent<Dialog_Controller>();
        Transform bubble = B.Image("Bubble", helper.transform).transform;
        bubble.localScale = Vector3.zero;
        GameObject next = Btn("NextStageBtn", tc.transform, () => t.NextStage(), "下一步", false).gameObject;
        B.Set(dc, "dialogTr", bubble);
        B.Set(dc, "dialogTxt", B.Text("DialogTxt", bubble));
        B.Set(dc, "nextStageBtn", next);
        tut.dCon = dc;
        tut.helper = helper;
        tut.nextStageBtn = next;
        tut.skipBtn = Btn("SkipBtn", tc.transform, () => t.EndTutorial(), "跳过", false).gameObject;
        B.Set(tut, "windows", B.Many(16, i => B.Image("Window" + i, tc.transform, false).gameObject));
        B.Set(tut, "panels", B.Many(4, i => B.Image("Panel" + i, tc.transform, false).gameObject));
    }

    // ---- helpers ----
    static void Set(string field, object value) { B.Set(hc, field, value); }

    static Text L(int index, string name, Transform parent, string text = "")
    {
        Text t = B.Text(name, parent, text);
        labels[index] = t;
        return t;
    }

    static void BuyLabel(Button b)
    {
        // GetComponentInChildren(true) also searches inactive buttons. The first Text under a Btn
        // is its Label, since Background is an Image. Call order fixes the order of buyBtns.
        buyLabels = buyLabels.Append(b.GetComponentInChildren<Text>(true)).ToArray();
    }

    static Button Btn(string name, Transform parent, UnityAction onClick, string label = null, bool active = true)
    {
        Button b = B.Button(name, parent, onClick, active);
        // Background is always child 0, and the Label, when given, comes next.
        B.Image("Background", b.transform);
        if (label != null) B.Text("Label", b.transform, label);
        return b;
    }

    // The rewarded-ad button of a panel; Hungar_Camera.ShowRewardedVideo is its listener.
    static void AdGold(Transform parent, int label)
    {
        // Ad buttons use labels 71..76.
        L(label, "Label", Btn("AdGold", parent, () => hc.ShowRewardedVideo()).transform);
    }

    static Animation Anim(GameObject go, params string[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        // The first name becomes the default clip, an empty AnimationClip with that name. With no
        // names there is no clip.
        if (clips.Length > 0) a.clip = new AnimationClip { name = clips[0] };
        return a;
    }

    static RectTransform Rect(GameObject go) { return go.AddComponent<RectTransform>(); }

    // A toggle group: switching one on switches the others off.
    static void Group(Toggle[] toggles, Action<int, bool> changed)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            // Copy needed: the closures must not share the loop's i.
            int n = i;
            toggles[i].onValueChanged.AddListener(on =>
            {
                // Switching the others off runs their listeners with on false. Those only report
                // through changed, so the chain stops there.
                if (on) foreach (Toggle o in toggles) if (o != toggles[n]) o.isOn = false;
                changed(n, on);
            });
        }
    }
}
