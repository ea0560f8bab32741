// The timed levels `TimeEasy`, `TimeMedium`, `TimeHard` (TimeLevelController, levelID 0, 1, 2): target tanks on DOTween paths
// in front of the gun, with the battle's gun, effect and canvas pools, surfaces, camera rig and GUI (time HUD, end panel).
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using B = Build;

public static class TimeLevelScene
{
    public static void Easy() { Build(0); }

    public static void Medium() { Build(1); }

    public static void Hard() { Build(2); }

    // Per level: the target tanks' IDs and the seconds of one path loop.
    static readonly int[][] ids = { new[] { 2, 3, 4 }, new[] { 2, 3, 4, 5 }, new[] { 3, 4, 5, 6, 6 } };
    static readonly float[] loopTime = { 36, 24, 15 };

    static void Build(int level)
    {
        // First in the scene, so its Start spawns the gun before the camera's Start reads Gun_Controller.init.
        var tl = B.Add<TimeLevelController>("TimeLevelController");
        tl.levelID = (byte)level;
        Transform gunPos = B.Obj("GunPosition", tl.transform).transform;
        gunPos.position = BattleScene.GunPos;
        B.Set(tl, "gunPosition", gunPos);
        B.Add<BD_Controller>("BD_Controller");
        BattleScene.GunPools();
        // The tank pools a killed target returns to (ID + 5 * tankLevel) and the wreck pools (ID + 60).
        BattleScene.TankPools();
        BattleScene.EffectPools();
        BattleScene.CanvasPools();
        BattleScene.Surfaces();
        CameraController cc = BattleScene.CameraRig(BattleScene.GunPos + new Vector3(0, 4, -8), new Vector3(60, 90, -50), 0, 120, -110, 10);
        cc.gameObject.AddComponent<ScreenCapture>().ssName = "Screenshot_" + (level == 0 ? "TimeEasy" : level == 1 ? "TimeMedium" : "TimeHard");
        cc.gameObject.AddComponent<TakeScreen>();
        B.Add<ButtonsExample>("ButtonsExample");
        BattleScene.WorldCanvas();
        ContextWindow(BattleScene.Gui().transform);
        for (int i = 0; i < ids[level].Length; i++) Target(level, i);
    }

    // The level's info window (Context_Controller): its accept button closes it, decline goes back to the garage.
    static void ContextWindow(Transform gui)
    {
        GameObject w = B.Image("ContextWindow", gui).gameObject;
        var cc = w.AddComponent<Context_Controller>();
        cc.topText = B.Text("TopText", w.transform, "计时模式");
        cc.infoText = B.Text("InfoText", w.transform, "点击屏幕开始倒计时，尽快摧毁所有目标坦克!");
        cc.acceptBtn = B.Button("AcceptBtn", w.transform, () => w.SetActive(false));
        cc.aceptBtnTxt = B.Text("Label", cc.acceptBtn.transform, "好的");
        cc.declineBtnTxt = B.Text("Label", B.Button("DeclineBtn", w.transform, () => GUI_Controller.init.GoMainMenu()).transform, "返回车库");
    }

    // A target: the battle's standard tank (tankLevel 0) with timeLevel set, its agent off, crossing the gun's field of fire on a
    // DOTweenPath loop; the paths play from the start, in TimeHard only from the first touch. Roots, as shells find tanks by root.
    static void Target(int level, int i)
    {
        GameObject tank = Object.Instantiate(BattleScene.Tank(ids[level][i], 0, 1));
        tank.name = "Target" + i;
        float leg = 20 + 5 * level, dir = i % 2 == 0 ? 1 : -1;
        tank.transform.position = new Vector3(BattleScene.GunPos.x - dir * leg / 2, 0, -65 + 20 * i + 10 * level);
        tank.GetComponent<Tank_Controller>().timeLevel = true;
        tank.GetComponent<NavMeshAgent>().enabled = false;
        var path = tank.AddComponent<DOTweenPath>();
        path.waypoints.Add(tank.transform.position + new Vector3(leg * dir, 0, 0));
        path.waypoints.Add(tank.transform.position + new Vector3(leg * dir, 0, 8));
        path.waypoints.Add(tank.transform.position);
        path.duration = loopTime[level];
        path.loops = -1;
        path.autoPlay = level != 2;
    }
}
