/*
 * Swings the cap transform about its local X axis over roughly one second. OpenBox and the two
 * context-menu methods all start that swing coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmmoBox : MonoBehaviour
{
    [SerializeField] Transform cap;

    public void OpenBox(bool _open)
    {
        if (_open)
        {
            StartCoroutine(OpenAnimation(0));
        }
        else
        {
            StartCoroutine(OpenAnimation(90.0f));
        }

    }

    IEnumerator OpenAnimation(float _angle)
    {
        Vector3 newRot;
        newRot = cap.localEulerAngles;
        float t= 0;
        while(t < 1)
        {
            // Each frame lerps from the already-moved angle toward the target as t grows, so the
            // swing speeds up and settles near the target as t nears 1.
            newRot.x = Mathf.LerpAngle(newRot.x, _angle, t);
            cap.localEulerAngles = newRot;
            t += Time.deltaTime;
            yield return null;
        }
    }


    [ContextMenu("Open")]
    public void Op()
    {
        OpenBox(true);
    }
    [ContextMenu("Close")]
    public void Cl()
    {
        OpenBox(false);
    }
}
