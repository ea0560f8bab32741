/*
 * Drops the game to slow motion around a target for a moment, then eases time back to normal.
 * ShowSlowMotionCamera places this camera 5 units behind and 3 above the target, shows guiWindow,
 * sets slowMotion, and schedules StopSlow. Update calls SlowMotionFunc every frame. While
 * slowMotion is set, SlowMotionFunc holds the time scale at slowdownFactor; once it is cleared, it
 * raises the time scale back toward 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SlowMotionCamera : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static SlowMotionCamera init;

    [SerializeField] GameObject guiWindow;
    bool slowMotion = false;
    float angleCam;
    Transform targetTank;
    float slowdownFactor = 0.02f;        // Scaling factor for time


    private void Start()
    {
        init = this;
    }

    public void ShowSlowMotionCamera(Transform _targe)
    {
        targetTank = _targe;

        transform.position = targetTank.position - transform.forward * 5f + Vector3.up * 3f;
        transform.LookAt(targetTank.position);
        guiWindow.SetActive(true);
        slowMotion = true;
        SlowMotionFunc();
        // Invoke counts scaled time, so at a time scale of 0.02 the 0.03 seconds last about 1.5
        // real seconds.
        Invoke("StopSlow", 0.03f);
    }



    void Update()
    {
        SlowMotionFunc();

    }
    void StopSlow()
    {
        slowMotion = false;
        guiWindow.SetActive(false);
    }
    void SlowMotionFunc()
    {
        if (slowMotion)
        {
            if (Time.timeScale > slowdownFactor)
            {
                Time.timeScale = slowdownFactor;
                Time.fixedDeltaTime = Time.timeScale * .02f;
            }
        }
        else
        {
            // A paused game (time scale 0) is left paused; only slow motion is eased back.
            if (Time.timeScale < 1 && Time.timeScale > 0)
            {
                // Unscaled delta makes the rise 1 per real second, so going from 0.02 back to 1
                // takes about 0.98 seconds.
                Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1, Time.unscaledDeltaTime);
                Time.fixedDeltaTime = Time.timeScale * .02f;
            }
        }
    }
}
