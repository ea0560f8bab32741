// Job T1: a timed level, loaded through the host's builder and driven by typed commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays a timed level end to end through the harness: it loads data and the level, checks that the
/// tank stays still until a screen touch starts the countdown, then adds bonus time and stalls the
/// tank with a track hit. It finishes by destroying five targets and checks that the end menu, the
/// stored best time and the submitted leaderboard score all agree.
/// </summary>
public class TimeLevelTests : Harness
{
    [Fact]
    public void T1_Touch_starts_countdown_kills_end_with_best_time_and_score()
    {
        Core.LoadData();
        Load("TimeHard");
        Do("wait 1");
        Tank_Controller tank = Find<Tank_Controller>();
        Vector3 start = tank.transform.position;
        Do("wait 1");
        // Until the touch the tank must not move.
        Assert.Equal(start, tank.transform.position);
        Do("touch 640 360");
        Do("wait 5");
        Assert.NotEqual(start, tank.transform.position);
        Assert.Equal("0/5", Shown("TargetsText"));
        float t = float.Parse(Shown("TimerText").Split(' ')[0]);
        Assert.InRange(t, 0.5f, 2.5f);
        Do("call TimeLevelController AddTime 5");
        Assert.Equal("+5.0秒", Shown("ExtraSeconds"));
        Do("wait 0.1");
        // After one short wait, AddTime 5 must have raised the timer by at least five seconds.
        Assert.True(float.Parse(Shown("TimerText").Split(' ')[0]) >= t + 5);
        Do("call Tank_Controller HitRightTrack");
        Vector3 stopped = tank.transform.position;
        Do("wait 11.5");
        // After the right-track hit the tank stays put for 11.5 seconds but moves again within one
        // more second.
        Assert.Equal(stopped, tank.transform.position);
        Do("wait 1");
        Assert.NotEqual(stopped, tank.transform.position);
        Do("call Tank_Controller DestroyTank");
        Assert.Equal("1/5", Shown("TargetsText"));
        for (int i = 0; i < 4; i++) Do("call Tank_Controller DestroyTank");
        Do("wait 1.5");
        Assert.True(GameObject.Find("EndTimeMenu").activeSelf);
        float best = PlayerPrefs.GetFloat("TimeLevel2");
        Assert.Equal(Shown("TimerText"), best.ToString("0.0") + " 秒");
        Assert.Equal("用时: " + best.ToString("0.0") + " 秒", Shown("TimeText"));
        Assert.Equal("最佳: " + best.ToString("0.0") + " 秒", Shown("BestTimeText"));
        string score = GooglePlayManager.Instance.calls.Single(c => c.StartsWith("SubmitScoreById leaderboard_hard "));
        // The score is the best time in milliseconds, so 12.3 seconds gives about 12300, and ±1
        // allows for float rounding.
        Assert.InRange(long.Parse(score.Split(' ')[2]), best * 1000 - 1, best * 1000 + 1);
    }
}
