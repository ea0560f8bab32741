// The endless battle `Battle` (Spawner_Controller); its parts are public so the timed levels can reuse them.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the endless battle scene. All pools are registered first. Surfaces comes before Spawner,
/// which keeps the grass it returns. Gui comes before the slow-motion camera, whose window hangs
/// under the GUI canvas.
/// </summary>
public static class BattleScene
{
    /// <summary>The gun's place: the battlefield lies ahead (+z); the air strike's line is z = -40.</summary>
    public static readonly Vector3 GunPos = new Vector3(60, 0, -120);

    public static void Build()
    {
        GunPools();
        TankPools();
        SupportPools();
        EffectPools();
        CanvasPools();
        GameObject grass = Surfaces();
        // Before the camera: Spawner_Controller.Start places the gun that CameraController.Start looks for.
        Spawner(grass);
        // Main camera 4 up and 8 behind the gun: (60,0,-120) + (0,4,-8) = (60,4,-128). This is the
        // same offset as the gun's CamPoint. The top-down camera starts at (60,90,-50) and is
        // bounded to x 0..120 and z -110..10.
        CameraRig(GunPos + new Vector3(0, 4, -8), new Vector3(60, 90, -50), 0, 120, -110, 10);
        WorldCanvas();
        GUI_Controller gui = Gui();
        TutorialCanvas();
        Camera slow = Comp<Camera>(O("SlowMotionCamera", null, 60, 5, -60));
        // The slow-motion window starts inactive under the GUI canvas, so Gui must already have
        // run.
        B.Set(slow.gameObject.AddComponent<SlowMotionCamera>(), "guiWindow", Ui("SlowMotionWindow", gui.transform, false));
        // The ammo box sits 2 right of and 1 behind the gun position (62,0,-121).
        GameObject ammo = Mesh("AmmoBox", null, 62, 0, -121);
        B.Set(Comp<AmmoBox>(ammo), "cap", Mesh("Cap", ammo.transform, 0, 0.5f, 0).transform);
    }

    /// <summary>Bot_AutoAttack plays the round by itself (the host adds it only when asked).</summary>
    public static Bot_AutoAttack AddBot()
    {
        Bot_AutoAttack bot = new GameObject("Bot").AddComponent<Bot_AutoAttack>();
        // LayerMask -1 has every bit set, so the bot's mask covers all layers.
        B.Set(bot, "mask", (LayerMask)(-1));
        return bot;
    }

    // ---- small helpers ----
    static GameObject O(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        // Also used with a null parent, where the local position is the world position.
        GameObject go = B.Obj(name, parent, active);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Comp<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static GameObject Ui(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        // The RectTransform is added after the position is set; B.Obj is called without its ui
        // flag here.
        GameObject go = O(name, parent, x, y, 0, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "") { return B.Text(name, parent, text); }

    static Image Img(string name, Transform parent, bool active = true) { return B.Image(name, parent, active); }

    static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button b = B.Button(name, parent, onClick, active);
        // B.Button adds no graphic. This Image is the one Gui reads back through
        // GetComponent<Image>() for shootBtnImg and itemsImages.
        b.gameObject.AddComponent<Image>().sprite = B.Sprite(name);
        return b;
    }

    static BoxCollider Box(GameObject go, string tag, Vector3 center, Vector3 size)
    {
        // Unity throws if the tag is not defined in the project's tag list. Every tag used here
        // (Ground, Sand, Water, Stone, Tree, Light, Tank, TankTop, Track, T34, Player) must exist.
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static GameObject Mesh(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = O(name, parent, x, y, z);
        // Each object gets its own new Material named after it, never a shared one.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
        return go;
    }

    /// <summary>
    /// Every id is registered once. The ranges of GunPools, TankPools, SupportPools, EffectPools
    /// and CanvasPools must not overlap.
    /// </summary>
    static void Pool(int id, GameObject prefab) { FastPoolManager.GetPool(id, prefab, true); }

    // ---- the battlefield ----
    /// <summary>Ground, sand, stone, water, trees (Tree_Controller) and lamps (Light) as tagged colliders; sky; returns the grass.</summary>
    public static GameObject Surfaces()
    {
        Comp<Light>(O("Directional Light", null, 0, 50, 0)).transform.rotation = Quaternion.Euler(50, -30, 0);
        // A 400 x 400 box centred at y -0.5 with height 1 puts the walkable top face at y 0.
        Box(O("Ground", null, 60, -0.5f, -50), "Ground", Vector3.zero, new Vector3(400, 1, 400));
        // Sand (top at 0.01) and water (top at 0.02) rise just above the ground's face at 0, so
        // their tagged colliders are the ones hit there.
        Box(O("Sand", null, 105, -0.24f, -70), "Sand", Vector3.zero, new Vector3(20, 0.5f, 16));
        Box(O("Water", null, 15, -0.23f, -55), "Water", Vector3.zero, new Vector3(24, 0.5f, 18));
        Transform rocks = O("Rocks", null).transform;
        foreach (Vector3 p in new[] { new Vector3(112, 1, -95), new Vector3(8, 1, -20) })
            Box(O("Rock", rocks, p.x, p.y, p.z), "Stone", Vector3.zero, new Vector3(4, 2, 4));
        Transform trees = O("Trees", null).transform;
        foreach (Vector3 p in new[] { new Vector3(40, 0, -75), new Vector3(85, 0, -50), new Vector3(30, 0, -20), new Vector3(100, 0, -30), new Vector3(20, 0, -95) })
        {
            GameObject tree = Mesh("Tree", trees, p.x, p.y, p.z);
            Comp<Tree_Controller>(tree);
            Comp<AudioSource>(tree);
            // The tag belongs to the object, so the crown sphere also reports "Tree". The trunk
            // box, spanning y 0..8, is built disabled; only the sphere collides at first.
            Box(tree, "Tree", new Vector3(0, 4, 0), new Vector3(1, 8, 1)).enabled = false;
            var crown = tree.AddComponent<SphereCollider>();
            crown.center = new Vector3(0, 4, 0);
            crown.radius = 2;
        }
        Transform lamps = O("Lamps", null).transform;
        foreach (float x in new[] { 35f, 85f })
        {
            // Lamps reuse Tree_Controller and carry a Light. Their 6-high box (y 0..6) is enabled
            // from the start.
            GameObject lamp = Mesh("Lamp", lamps, x, 0, -105);
            Comp<Tree_Controller>(lamp);
            Comp<Light>(lamp);
            Box(lamp, "Light", new Vector3(0, 3, 0), new Vector3(0.4f, 6, 0.4f));
        }
        GameObject sky = Mesh("Sky", null, 60, 0, -50);
        B.Set(Comp<Sky_Controll>(sky), "speed", 0.0001f);
        // The grass gets no collider and no tag; it is only handed to Spawner.
        return Mesh("Grass", null, 60, 0, -50);
    }

    /// <summary>Spawner_Controller: gun position, spawn points ahead, targets behind the gun.</summary>
    public static Spawner_Controller Spawner(GameObject grass)
    {
        var sc = Comp<Spawner_Controller>(O("Spawner", null));
        // The Spawner sits at the origin, so this child's local GunPos is also its world position.
        Transform gun = O("GunPosition", sc.transform, GunPos.x, GunPos.y, GunPos.z).transform;
        B.Set(sc, "gunPosition", gun);
        B.Set(sc, "extraPoints", B.Many(5, i =>
        {
            // x = 60 ± 20 * ((i+1)/2) with integer division, + for even i. This gives x 60, 40,
            // 80, 20, 100. The first point is at z 0, the rest at z 10.
            Transform t = O("SpawnPoint" + i, sc.transform, 60 + (i % 2 == 0 ? 1 : -1) * 20 * ((i + 1) / 2), 0, i == 0 ? 0 : 10).transform;
            // Turned 180° to face -z, toward the gun at z -120.
            t.rotation = Quaternion.Euler(0, 180, 0);
            return t;
        }));
        // Targets at x 40 and 80, z -130: 10 behind the gun line.
        B.Set(sc, "targets", B.Many(2, i => O("Target" + i, sc.transform, 40 + 40 * i, 0, -130).transform));
        B.Set(sc, "delayTankSpawn", 10f);
        B.Set(sc, "grass", grass);
        sc.count = 6;
        return sc;
    }

    /// <summary>The main camera with CameraController and the top-down camera (TopDownCamera_Controller) with its bounds.</summary>
    public static CameraController CameraRig(Vector3 mainPos, Vector3 topPos, float minX, float maxX, float minZ, float maxZ)
    {
        GameObject main = O("Main Camera", null, mainPos.x, mainPos.y, mainPos.z);
        main.tag = "MainCamera";
        Camera mainCam = Comp<Camera>(main);
        Comp<AudioListener>(main);
        var cc = Comp<CameraController>(main);
        GameObject top = O("TopDownCamera", null, topPos.x, topPos.y, topPos.z, false);
        // Pitched 90° so it looks straight down. It starts inactive.
        top.transform.rotation = Quaternion.Euler(90, 0, 0);
        Camera topCam = Comp<Camera>(top);
        var td = Comp<TopDownCamera_Controller>(top);
        td.minPosX = minX;
        td.maxPosX = maxX;
        td.minPosZ = minZ;
        td.maxPosZ = maxZ;
        B.Set(cc, "speed", 5f);
        // skyPos is the top-down camera's start position.
        B.Set(cc, "skyPos", topPos);
        B.Set(cc, "mainCam", mainCam);
        B.Set(cc, "topDownCam", topCam);
        return cc;
    }

    public static WorldCanvas_Controller WorldCanvas()
    {
        GameObject wc = O("WorldCanvas", null);
        Comp<Canvas>(wc);
        // A world-space damage text (DmgText_Controller grows it from nothing to 0.2).
        Text dmg = Txt("DmgText", wc.transform);
        dmg.transform.localScale = Vector3.zero;
        Comp<DmgText_Controller>(dmg.gameObject);
        return Comp<WorldCanvas_Controller>(wc);
    }

    // ---- the player's guns and shell ----
    // The garage's gun table (HungarScene): name, price, damage, HP, reload, zoom, penetration.
    static readonly string[] gunName = { "45毫米炮", "ZIS-2", "ZIS-3", "BS-3" };
    /// <summary>
    /// Parallel tables indexed by gun 0..3. Gun(n) outside 0..3 throws. The values equal those
    /// HungarScene.World passes to its Gun.
    /// </summary>
    static readonly int[] gunPrice = { 0, 20000, 50000, 120000 }, gunDmg = { 100, 140, 180, 260 }, gunHP = { 500, 650, 800, 1000 }, gunPen = { 20, 30, 40, 50 };
    static readonly float[] gunRS = { 2.5f, 2.8f, 3f, 3.5f }, gunZoom = { 40, 35, 30, 25 };

    /// <summary>Gun n (0..3) as a prefab: Player_Controller, Gun_Controller, BakeToOnce, Animation, SphereCollider (tag Player), shells, shoot and scope points.</summary>
    public static GameObject Gun(int n)
    {
        GameObject root = B.Prefab("Gun" + n);
        root.tag = "Player";
        var pc = Comp<Player_Controller>(root);
        var gc = Comp<Gun_Controller>(root);
        var bake = Comp<BakeToOnce>(root);
        Comp<Animation>(root);
        var sphere = Comp<SphereCollider>(root);
        sphere.center = new Vector3(0, 0.5f, 0);
        sphere.radius = 1f;
        gc.gName = gunName[n];
        gc.ID = n;
        gc.price = gunPrice[n];
        gc.baseDmg = gunDmg[n];
        gc.baseHP = gunHP[n];
        gc.baseRS = gunRS[n];
        gc.baseZoom = gunZoom[n];
        gc.basePenChance = gunPen[n];
        // Five skin prices in steps of 20 + 10n. For n = 2: 0, 40, 80, 120, 160, the same list
        // HungarScene.World gives gun 2.
        gc.skinPrices = B.Many(5, i => (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(i * (20 + 10 * n)));
        gc.myIcon = B.Sprite("GunIcon" + n);
        GameObject body = Mesh("Body", root.transform, 0, 0.5f, 0);
        Transform r1 = O("Rotator1", root.transform, -0.8f, 0.8f, -0.5f).transform, r2 = O("Rotator2", root.transform, 0.8f, 0.8f, -0.5f).transform;
        Transform gun = O("Gun", root.transform, 0, 1.2f, 0).transform;
        GameObject barrel = Mesh("Barrel", gun, 0, 0, 1.5f);
        Transform shoot = O("ShootPoint", gun, 0, 0, 3).transform;
        // Pitched 90° so the point's local up runs along the barrel (+z of Gun).
        shoot.localRotation = Quaternion.Euler(90, 0, 0);
        pc.shootPoint = shoot;
        pc.scopePos = O("ScopePos", gun, 0.4f, 0.3f, 0.3f).transform;
        // (0,4,-8), the same offset Build uses for the main camera.
        pc.camPoint = O("CamPoint", root.transform, 0, 4, -8).transform;
        Transform shellStart = O("ShellStart", gun, 0, 0, -1).transform;
        B.Set(pc, "gun", gun);
        B.Set(pc, "rotator_1", r1);
        B.Set(pc, "rotator_2", r2);
        B.Set(pc, "shellStartPoint", shellStart);
        // Five shell objects, all stacked at ShellStart, one behind the gun pivot.
        B.Set(pc, "shellGOs", B.Many(5, i => Mesh("ShellGO" + i, shellStart, 0, 0, 0)));
        GameObject baker = O("MeshBaker", root.transform);
        B.Set(bake, "myMB", Comp<MB3_MeshBaker>(baker));
        B.Set(bake, "bakeParts", new[] { body, barrel });
        // Five skins, one per skin price.
        B.Set(bake, "mySkins", B.Many(5, i => new Material { name = "Gun" + n + "Skin" + i }));
        B.Set(bake, "shadow", true);
        B.Set(bake, "resultToParent", true);
        return root;
    }

    /// <summary>Pools 1000..1003 (the guns) and 200 (the player's shell: Shell_Controller with TrailRenderer).</summary>
    public static void GunPools()
    {
        // Gun n goes into pool 1000 + n: 1000..1003.
        for (int i = 0; i < 4; i++) Pool(1000 + i, Gun(i));
        GameObject shell = B.Prefab("Shell");
        Comp<TrailRenderer>(shell);
        B.Set(Comp<Shell_Controller>(shell), "myMask", (LayerMask)(-1));
        Pool(200, shell);
    }

    // ---- enemy tanks ----
    /// <summary>
    /// A tank prefab: Tank_Controller (type 0 moto, 1 standard, 2 artillery) with gun, top, tracks, body, fuel tank and ammo rack
    /// spheres, GUI point and shoot effect; NavMeshAgent, NavMeshObstacle; colliders tagged Tank, TankTop and Track.
    /// </summary>
    public static GameObject Tank(int id, int level, int type)
    {
        GameObject root = B.Prefab("Tank" + id + "_" + level);
        var tc = Comp<Tank_Controller>(root);
        var agent = Comp<NavMeshAgent>(root);
        agent.radius = 2;
        // A fresh tank starts with only its NavMeshAgent active; the obstacle is built disabled.
        Comp<NavMeshObstacle>(root).enabled = false;
        GameObject body = Mesh("Body", root.transform, 0, 0, 0);
        // Hull box 3 x 1.6 x 6 centred 1 up, spanning y 0.2..1.8.
        Box(body, "Tank", new Vector3(0, 1, 0), new Vector3(3, 1.6f, 6));
        GameObject top = Mesh("Top", body.transform, 0, 2.2f, 0);
        Box(top, "TankTop", Vector3.zero, new Vector3(2.4f, 0.8f, 2.6f));
        Transform gun = Mesh("Gun", top.transform, 0, 0, 1).transform;
        // The muzzle flash starts inactive, 3 ahead of the gun.
        GameObject fx = O("ShootFX", gun, 0, 0, 3, false);
        Comp<Light>(fx);
        Renderer[] tracks = B.Many(2, i =>
        {
            GameObject t = Mesh(i == 0 ? "TrackL" : "TrackR", body.transform, i == 0 ? -1.8f : 1.8f, 0, 0);
            Box(t, "Track", new Vector3(0, 0.5f, 0), new Vector3(0.6f, 0.8f, 6));
            return t.GetComponent<Renderer>();
        });
        Transform fuel = O("FuelTank", body.transform, 1.2f, 1, 2.6f).transform, ammo = O("AmmoRack", top.transform, -0.5f, 0, 1).transform;
        fuel.localScale = Vector3.one * 0.9f;
        ammo.localScale = Vector3.one * 0.7f;
        GameObject marks = O("TrackMarks", root.transform);
        Comp<LineRenderer>(marks);
        Comp<Track_Controller>(marks);
        // Indexed by type: 0 moto, 1 standard, 2 artillery. Standard tanks take HP, armour and
        // speed from the id formulas below instead.
        int[] hp = { 40, 0, 150 }, armor = { 0, 0, 10 }, dist = { 50, 60, 120 };
        float[] speed = { 6, 0, 1.5f };
        B.Set(tc, "ID", id);
        // tankLevel is stored, but no stat set here depends on it.
        B.Set(tc, "tankLevel", level);
        // Standard HP is 60 + 30·id: id 2 → 120, id 6 → 240. Moto 40, artillery 150.
        B.Set(tc, "maxHP", type == 1 ? 60 + 30 * id : hp[type]);
        // Standard armour is 5·(id − 1): id 2 → 5, id 6 → 25.
        B.Set(tc, "baseArmor", type == 1 ? 5 * (id - 1) : armor[type]);
        B.Set(tc, "shootDistance", dist[type]);
        // Artillery 40. Others 5 + 5·id: moto (id 1) → 10, id 6 → 35.
        B.Set(tc, "dmg", type == 2 ? 40f : 5f + 5 * id);
        // Standard speed is 3.5 − 0.3·id: id 2 → 2.9, id 6 → 1.7. Moto 6, artillery 1.5.
        B.Set(tc, "maxSpeed", type == 1 ? 3.5f - 0.3f * id : speed[type]);
        B.Set(tc, "scopeSpeed", 1.5f);
        B.Set(tc, "turnSpeed", 1f);
        B.Set(tc, "acceleration", 0.5f);
        B.Set(tc, "shootDelay", 4f);
        B.Set(tc, "minTurnAngle", 20);
        B.Set(tc, "gun", gun);
        B.Set(tc, "top", top.transform);
        B.Set(tc, "leftTrack", tracks[0]);
        B.Set(tc, "rightTrack", tracks[1]);
        B.Set(tc, "bodyLOD0", body.transform);
        B.Set(tc, "toplivnibak", fuel);
        B.Set(tc, "boeucladka", ammo);
        B.Set(tc, "guiPosition", O("GuiPoint", root.transform, 0, 4, 0).transform);
        B.Set(tc, "shootFX", fx);
        B.Set(tc, "myMask", (LayerMask)(-1));
        B.Set(tc, "myAgent", agent);
        B.Set(tc, "myTankType", type);
        // Moto 0, artillery 4. Standard ids 2–3 → 1, ids 4–5 → 2, id 6 → 3.
        B.Set(tc, "myShellType", type == 0 ? 0 : type == 2 ? 4 : id < 4 ? 1 : id < 6 ? 2 : 3);
        return root;
    }

    /// <summary>A wreck for pool id: DeathTank_Controller with its NavMeshObstacle.</summary>
    public static GameObject Wreck(int id)
    {
        GameObject root = B.Prefab("Wreck" + id);
        root.AddComponent<MeshRenderer>();
        var dt = Comp<DeathTank_Controller>(root);
        var obst = Comp<NavMeshObstacle>(root);
        // The obstacle starts disabled; the controller gets it through myObst.
        obst.enabled = false;
        B.Set(dt, "myObst", obst);
        B.Set(dt, "deathTimer", 10f);
        // The wreck's ID is its pool id (61..68).
        B.Set(dt, "ID", id);
        return root;
    }

    /// <summary>
    /// Standard tanks ID 2..6 at tankLevel 0..6 in pools ID + 5 * tankLevel (2..36); moto (ID 1) in 41..45 and artillery (ID 7)
    /// in 46..53 (level = pool - base); wrecks ID + 60 (61..68, 68 the ally's); enemy shells 304 (moto) and 305.
    /// </summary>
    public static void TankPools()
    {
        for (int level = 0; level <= 6; level++)
            for (int id = 2; id <= 6; id++) Pool(id + 5 * level, Tank(id, level, 1));
        // Pools 41..45 hold the moto at levels 0..4. Pools 46..53 hold artillery (id 7) at levels
        // 0..7.
        for (int p = 41; p <= 53; p++) Pool(p, p < 46 ? Tank(1, p - 41, 0) : Tank(7, p - 46, 2));
        for (int id = 61; id <= 68; id++) Pool(id, Wreck(id));
        foreach (int id in new[] { 304, 305 })
        {
            GameObject shell = B.Prefab("EnemyShell" + id);
            Comp<TrailRenderer>(shell);
            Pool(id, shell);
        }
    }

    /// <summary>Support: the plane 1500 (Aeroplane_Controller, bombs), Katusha 1501 and its rockets 306, the ally T34 1502, mines 1503.</summary>
    public static void SupportPools()
    {
        GameObject plane = B.Prefab("Aeroplane");
        Comp<AudioSource>(plane);
        var ac = Comp<Aeroplane_Controller>(plane);
        B.Set(ac, "bombs", B.Many(4, i => Mesh("Bomb" + i, plane.transform, 0, 0, 0).transform));
        B.Set(ac, "speed", 25f);
        Pool(PoolObjectsID.AIR, plane);
        GameObject katusha = B.Prefab("Katusha");
        B.Set(Comp<Katusha_Controller>(katusha), "myMask", (LayerMask)(-1));
        Pool(PoolObjectsID.KATUSHA, katusha);
        GameObject rocket = B.Prefab("Rocket");
        Comp<TrailRenderer>(rocket);
        Pool(306, rocket);
        GameObject t34 = B.Prefab("T34");
        Box(t34, "T34", new Vector3(0, 0.8f, 0), new Vector3(3, 1.6f, 6));
        Comp<NavMeshAgent>(t34).radius = 2;
        var t = Comp<T34_Controller>(t34);
        t.dmg = 60;
        // HP starts full at 400.
        t.maxHP = t.hp = 400;
        t.shootSpeed = 3;
        t.shootDist = 80;
        // The ally starts at full speed, 3.
        t.moveSpeed = t.maxSpeed = 3;
        t.scopeSpeed = 1.5f;
        t.minTurnAngle = 20;
        t.turnSpeed = 1;
        Transform top = Mesh("Top", t34.transform, 0, 2.2f, 0).transform, gun = Mesh("Gun", top, 0, 0, 1).transform;
        GameObject fx = O("ShootFX", gun, 0, 0, 3, false);
        Comp<Light>(fx);
        B.Set(t, "leftTrack", Mesh("TrackL", t34.transform, -1.8f, 0.5f, 0).GetComponent<Renderer>());
        B.Set(t, "rightTrack", Mesh("TrackR", t34.transform, 1.8f, 0.5f, 0).GetComponent<Renderer>());
        B.Set(t, "myShootFX", fx);
        B.Set(t, "myMask", (LayerMask)(-1));
        B.Set(t, "gun", gun);
        B.Set(t, "top", top);
        Pool((int)FastPoolManager.PoolName.t34, t34);
        GameObject mine = B.Prefab("Mine");
        mine.AddComponent<MeshRenderer>();
        Pool(PoolObjectsID.MINE, mine);
    }

    /// <summary>Effects 101..118 (explosions with Explosion_Controller, muzzle flashes with LightControll, fire with FireMark and WFX_LightFlicker) and the ground mark 501.</summary>
    public static void EffectPools()
    {
        for (int id = 101; id <= 118; id++)
        {
            GameObject fx = B.Prefab("Effect" + id);
            Comp<AudioSource>(fx);
            // Only these ids get a controller. The other eleven of 101..118 are a bare
            // AudioSource.
            if (id == 101 || id == 103 || id == 104 || id == 118)
            {
                var ex = Comp<Explosion_Controller>(fx);
                B.Set(ex, "myLight", Comp<Light>(fx));
                // Explosion 118 gets twice the light amount of the others (4 against 2).
                B.Set(ex, "amountLight", id == 118 ? 4f : 2f);
            }
            else if (id == 108 || id == 114)
            {
                Comp<Light>(fx);
                Comp<LightControll>(fx);
            }
            else if (id == 111)
            {
                Comp<FireMark>(fx);
                Comp<Light>(fx);
                Comp<WFX_LightFlicker>(fx);
            }
            Pool(id, fx);
        }
        GameObject mark = B.Prefab("GroundMark");
        mark.AddComponent<MeshRenderer>();
        Pool(501, mark);
    }

    /// <summary>World canvas pools (HP bar 500, attack 502 and repair 503 icons) and GUI pools (message 504, damage 505, armour damage 506).</summary>
    public static void CanvasPools()
    {
        foreach (int id in new[] { (int)Core.eFast_members_ID.canvas_hp_activate, (int)Core.eFast_members_ID.attack_icon, (int)Core.eFast_members_ID.repear_icon })
        {
            GameObject icon = B.Prefab("Icon" + id);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>().sprite = B.Sprite("Icon" + id);
            Pool(id, icon);
        }
        GameObject msg = B.Prefab("Message");
        msg.AddComponent<RectTransform>();
        Txt("Text", msg.transform);
        Pool(PoolObjectsID.MSG, msg);
        GameObject dmg = B.Prefab("DmgNumber");
        Comp<Animation>(dmg);
        Txt("Text", dmg.transform);
        Pool(PoolObjectsID.DMG, dmg);
        GameObject armor = B.Prefab("ArmorDmg");
        var anim = Comp<Animation>(armor);
        Txt("Text", armor.transform);
        var hm = Comp<HitModule>(armor);
        B.Set(hm, "modules", B.Many(4, i => Img("Module" + i, armor.transform, false).gameObject));
        B.Set(hm, "myAnim", anim);
        Pool(PoolObjectsID.DMGARMOR, armor);
    }

    // ---- the GUI ----
    /// <summary>
    /// The GUI canvas with GUI_Controller and every field it reads: simulator and arcade controls (shoot, scope, wheels), shell marks
    /// and counts, items, scope slider, pause menu, end menus (EndGamePanel_Controller, EndGameTime_Controller), messages, quest panel.
    /// </summary>
    public static GUI_Controller Gui()
    {
        GameObject canvas = Ui("GUI", null);
        Comp<Canvas>(canvas);
        var gui = Comp<GUI_Controller>(canvas);
        Transform c = canvas.transform;
        GameObject endless = Ui("EndlessHUD", c);
        B.Set(gui, "endlessGO", endless);
        B.Set(gui, "hpText", Txt("HpText", endless.transform));
        B.Set(gui, "tanksDestrTxt", Txt("KillsText", endless.transform, "0"));
        // This is the endless battle: its HUD starts shown and the timed HUD hidden.
        GameObject time = Ui("TimeHUD", c, false);
        B.Set(gui, "timeGO", time);
        B.Set(gui, "targetsHaveDoTxt", Txt("TargetsText", time.transform));
        B.Set(gui, "timerTimeLevel", Txt("TimerText", time.transform));
        GameObject start = Txt("StartTimerText", time.transform).gameObject;
        start.SetActive(false);
        B.Set(gui, "startTimerTxt", start.GetComponent<Text>());
        GameObject extra = Txt("ExtraSeconds", time.transform).gameObject;
        extra.SetActive(false);
        B.Set(gui, "extraSeconds", extra);

        GameObject controls = Ui("Controls", c);
        B.Set(gui, "controls", controls);
        // Both control sets start hidden.
        GameObject sim = Ui("SimControls", controls.transform, false), arc = Ui("ArcadeControls", controls.transform, false);
        B.Set(gui, "simCon", sim);
        B.Set(gui, "arcCon", arc);
        Sprite[] shellSprites = B.Many(4, i => B.Sprite("Shell" + i));
        B.Set(gui, "shellSprites", shellSprites);
        // The simulator set gets no suffix and the arcade set gets "Arcade". GUI_Controller must
        // have shootBtn/shootBtnArcade and so on, or B.Set throws.
        foreach (bool arcade in new[] { false, true })
        {
            string s = arcade ? "Arcade" : "";
            Transform p = (arcade ? arc : sim).transform;
            Button shoot = Btn("ShootBtn" + s, p, null);
            B.Set(gui, "shootBtn" + s, shoot);
            B.Set(gui, "shootBtnImg" + s, shoot.GetComponent<Image>());
            Image icon = Img("ShootIcon" + s, shoot.transform);
            icon.sprite = shellSprites[0];
            B.Set(gui, "shootBtnIcon" + s, icon);
            B.Set(gui, "scopeBtn" + s, Btn("ScopeBtn" + s, p, null));
        }
        foreach (bool upDown in new[] { false, true })
        {
            GameObject w = Ui(upDown ? "WheelRight" : "WheelLeft", sim.transform, true, upDown ? 1000 : 200, 250);
            w.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
            Comp<Image>(w).sprite = B.Sprite("Wheel");
            Comp<SteeringWheel>(w).upDown = upDown;
        }
        Transform shells = Ui("Shells", controls.transform).transform;
        B.Set(gui, "shellMarks", B.Many(4, i =>
        {
            // Each Btn becomes child i of Shells, so GetChild(i) is that button. Only mark 0
            // starts active, so the first shell type starts marked. i is the lambda's own
            // parameter, so every button keeps its own value.
            Btn("Shell" + i + "Btn", shells, () => GUI_Controller.init.SwitchShellType(i));
            return Img("Mark" + i, shells.GetChild(i), i == 0).gameObject;
        }));
        // Relies on the four shell buttons being Shells' only children, in order.
        B.Set(gui, "shellCountText", B.Many(4, i => Txt("Count" + i, shells.GetChild(i))));
        Transform items = Ui("Items", controls.transform).transform;
        // Order must match itemNames and the item count texts: air strike, tank, Katusha, mines.
        UnityAction[] itemCalls = { () => GUI_Controller.init.AirStrike(), () => GUI_Controller.init.Tank(), () => GUI_Controller.init.Katusha(), () => GUI_Controller.init.Mines() };
        string[] itemNames = { "AirStrikeBtn", "TankBtn", "KatushaBtn", "MinesBtn" };
        B.Set(gui, "itemsBtns", B.Many(4, i => Btn(itemNames[i], items, itemCalls[i])));
        B.Set(gui, "itemsImages", B.Many(4, i => items.GetChild(i).GetComponent<Image>()));
        B.Set(gui, "itemsCount", B.Many(4, i => Txt("ItemCount" + i, items.GetChild(i))));
        Btn("PauseBtn", controls.transform, () => GUI_Controller.init.GamePause(true));
        // Range 3..40, starting at the top, 40. The listener is attached afterwards, so this start
        // value calls no ChangeZoom.
        Slider slider = B.Slider("ScopeSlider", controls.transform, 3, 40, 40);
        Comp<Animation>(slider.gameObject);
        slider.onValueChanged.AddListener(v => GUI_Controller.init.ChangeZoom(v));
        B.Set(gui, "myScopeSlider", slider);
        B.Set(gui, "sidePanelAnim", Comp<Animation>(Ui("SidePanel", controls.transform)));
        B.Set(gui, "leftPanelAnim", Comp<Animation>(Ui("LeftPanel", controls.transform)));

        B.Set(gui, "scope", Img("Scope", c, false).gameObject);
        B.Set(gui, "dmgPanel", Img("DmgPanel", c, false).gameObject);
        B.Set(gui, "msgTransform", Ui("Messages", c, true, 640, 500).transform);
        GameObject quest = Img("QuestPanel", c, false).gameObject;
        Comp<Animation>(quest);
        Txt("QuestText", quest.transform);
        B.Set(gui, "questComplitePanel", quest);
        // GUI_Controller.Start hides the pause menu's second button and first text and labels the cancel button, which
        // it can only find while both are active: they are active in the scene until their first use.
        GameObject pause = Img("PauseMenu", c).gameObject;
        // Keep PauseHint the first Text and PauseAdBtn the second button under the menu;
        // GUI_Controller.Start goes by that order.
        Txt("PauseHint", pause.transform, "");
        Btn("ResumeBtn", pause.transform, () => GUI_Controller.init.GamePause(false));
        Btn("PauseAdBtn", pause.transform, () => GUI_Controller.init.ShowAdWithReward());
        Btn("PauseRestartBtn", pause.transform, () => GUI_Controller.init.RestartRound());
        Btn("PauseMenuBtn", pause.transform, () => GUI_Controller.init.GoMainMenu());
        // Starts on. The listener is added after, so no VolumeOnOff fires at build.
        Toggle sound = B.Toggle("SoundToggle", pause.transform, true);
        sound.onValueChanged.AddListener(v => GUI_Controller.init.VolumeOnOff(v));
        B.Set(gui, "pauseMenu", pause);
        B.Set(gui, "pauseSoundToggle", sound);
        Button back = Btn("BackFromTopBtn", c, null);
        back.transform.localPosition = new Vector3(1160, 50, 0);
        Txt("Text", back.transform);
        B.Set(gui, "backFromTopBtn", back.gameObject);
        B.Set(gui, "endGameMenu", EndMenu(c));
        GameObject endTime = Img("EndTimeMenu", c, false).gameObject;
        var egt = Comp<EndGameTime_Controller>(endTime);
        B.Set(egt, "timeTxt", Txt("TimeText", endTime.transform));
        B.Set(egt, "bestTimeTxt", Txt("BestTimeText", endTime.transform));
        Btn("TimeRestartBtn", endTime.transform, () => GUI_Controller.init.RestartRound());
        Btn("TimeMenuBtn", endTime.transform, () => GUI_Controller.init.GoMainMenu());
        B.Set(gui, "endTimeMenu", endTime);
        return gui;
    }

    // The end panel: Activate hides Images 23..25 (the rewarded-ad button) of the 26 under it, in hierarchy order.
    static GameObject EndMenu(Transform c)
    {
        GameObject end = Img("EndGameMenu", c, false).gameObject;
        var ep = Comp<EndGamePanel_Controller>(end);
        Transform t = end.transform, rows = Ui("Rows", t).transform;
        B.Set(ep, "animatedElements", B.Many(7, i =>
        {
            Image row = Img("Row" + i, rows);
            Img("TankIcon" + i, row.transform);
            return Comp<Animation>(row.gameObject);
        }));
        // The rows are Rows' only children, so GetChild(i) is row i.
        B.Set(ep, "TankCountTxt", B.Many(7, i => Txt("TankCount" + i, rows.GetChild(i))));
        B.Set(ep, "expirienceBar", Img("ExpBar", Img("ExpBarBack", t).transform));
        Image box = Img("BoxPanel", t);
        Comp<Animation>(box.gameObject);
        B.Set(ep, "boxTxt", Txt("BoxText", box.transform));
        Btn("RestartBtn", t, () => GUI_Controller.init.RestartRound());
        Btn("MenuBtn", t, () => GUI_Controller.init.GoMainMenu());
        // statsTxt order is fixed by this list: eight texts, index 0 Accuracy to 7 Money.
        string[] stats = { "Accuracy", "Kills", "Minutes", "Level", "NextLevel", "ExpProgress", "Exp", "Money" };
        B.Set(ep, "statsTxt", B.Many(8, i => Txt(stats[i], t)));
        for (int i = 0; i < 3; i++) Img("StatIcon" + i, t);
        B.Set(ep, "topText", Txt("TopText", t));
        // Counting the panel's own Image as 0, the ad button and its icon and glow are Images
        // 23..25. Any Image added before them shifts that count, so they must stay last.
        Button ad = Btn("AdBtn", t, () => GUI_Controller.init.ShowAdWithReward());
        Img("AdIcon", ad.transform);
        Img("AdGlow", ad.transform);
        B.Set(ep, "rewVideo", Txt("RewVideoText", ad.transform));
        return end;
    }

    /// <summary>The battle tutorial: Tutorial with TutCanvas_Controller (helper with Dialog_Controller, 16 windows, 4 panels, next and skip buttons).</summary>
    public static Tutorial TutorialCanvas()
    {
        var tut = Comp<Tutorial>(O("Tutorial", null));
        GameObject canvas = Ui("TutCanvas", null);
        Comp<Canvas>(canvas);
        var tc = Comp<TutCanvas_Controller>(canvas);
        Transform c = canvas.transform;
        B.Set(tut, "tutCanvas", canvas);
        B.Set(tc, "windows", B.Many(16, i => Img("Window" + i, c, false).gameObject));
        B.Set(tc, "panels", B.Many(4, i => Img("Panel" + i, c, false).gameObject));
        // Next and skip start hidden.
        tc.nextStageBtn = Btn("NextStageBtn", c, () => Tutorial.init.NextStage(), false).gameObject;
        tc.skipBtn = Btn("SkipBtn", c, () => Tutorial.init.EndTutorial(), false).gameObject;
        tc.helper = Img("Helper", c, false).gameObject;
        Comp<Animation>(tc.helper);
        tc.dCon = Comp<Dialog_Controller>(tc.helper);
        Image bubble = Img("DialogBubble", tc.helper.transform);
        B.Set(tc.dCon, "dialogTr", bubble.transform);
        B.Set(tc.dCon, "dialogTxt", Txt("DialogText", bubble.transform));
        B.Set(tc.dCon, "nextStageBtn", tc.nextStageBtn);
        return tut;
    }
}
