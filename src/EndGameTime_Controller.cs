using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end panel of a timed level: the time and the level's best time.
/// </summary>
public class EndGameTime_Controller : MonoBehaviour
{
    [SerializeField]
    private Text timeTxt, bestTimeTxt;

    /// <summary>
    /// Called before TimeLevelController stores a new best time, so this time counts for the
    /// best shown. A stored 0 means no best time yet.
    /// </summary>
    public void PushData(int _level, float _time)
    {
        float best = PlayerPrefs.GetFloat("TimeLevel" + _level);
        if (best <= 0 || _time < best)
            best = _time;
        timeTxt.text = "用时: " + _time.ToString("0.0") + " 秒";
        bestTimeTxt.text = "最佳: " + best.ToString("0.0") + " 秒";
    }
}
