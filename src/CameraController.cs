/*
 * Moves one camera between three poses: following an aim target, looking through a gun scope, and
 * flying to a top-down camera for special attack modes. Update turns toward the target only while
 * neither fly nor scoped is set, so the tweens control the transform in those states. CamFly and
 * Scope save oldPos and oldRot before they leave, and ReturnToGun and the unscope branch tween
 * back to them. The scoping flag stays set for each scope tween, and CamFly does nothing while it
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour {
    /// <summary>
    /// Static handle assigned in Start.
    /// </summary>
    public static CameraController init;
    [SerializeField] Transform myTarget;
    [SerializeField] float speed;
    [SerializeField] Vector3 skyPos;
    [SerializeField] Camera mainCam, topDownCam;

    Camera myCam;
    /// <summary>
    /// Pose to return to after scoping or a top-down flight.
    /// </summary>
    Vector3 startPos, oldPos;
    Quaternion oldRot;
    public bool scoped;
    /// <summary>
    /// True from the start of Scope until its tween ends; CamFly is blocked meanwhile.
    /// </summary>
    bool scoping;
    public bool fly;
    public float curScopeZoom;
    float distance;


    /// <summary>
    /// Returns topDownCam as soon as fly is set, even while the flight tween is still moving.
    /// </summary>
    public Camera GetCurCam()
    {
        if (fly)
            return topDownCam;
        else return mainCam;
    }

    public Camera getTopDownCam()
    {
        return topDownCam;
    }

    public void LoadTarget(Transform _tT)
    {
        myTarget = _tT;
    }


    void Start () {
        init = this;
        curScopeZoom = Gun_Controller.init.zoom;
        startPos = transform.position;
        oldPos = transform.position;
        oldRot = transform.rotation;
        myCam = GetComponent<Camera>();
        // Aims at the player's shoot point by default; LoadTarget replaces it.
        myTarget = FindObjectOfType<Player_Controller>().GetShootPoint();
    }

    public void MoveZoom(float value)
    {
        myCam.fieldOfView = value;
    }

    void Update () {

        if (fly)
            return;

        if (scoped)
            return;

        if (myTarget == null)
            return;

        Quaternion newRot = Quaternion.LookRotation(myTarget.position - transform.position);

        // speed*deltaTime is the fraction covered each frame, so the camera eases toward the
        // target instead of snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRot, speed * Time.deltaTime);
	}

    public void CamFly(int id)
    {
        if (scoping) return;

        fly = true;

        // When scoped, Scope unscopes first and then runs the flight.
        if (scoped)
        {
            StartCoroutine(Scope(true, id));
            return;
        }

        oldPos = transform.position;
        oldRot = transform.rotation;

        transform.DOMove(topDownCam.transform.position, 1f).OnComplete(() =>
        {
            SwitchCamsToTop(id);
        });
        transform.DORotateQuaternion(topDownCam.transform.rotation, 1f);
    }

    void SwitchCamsToTop(int id)
    {
        // Id 1 sets air-strike mode, 2 katusha mode and 3 mine mode; any other id only swaps the
        // cameras.
        switch (id)
        {
            case 1: Player_Controller.init.airStrikeMode = true;
                break;
            case 2: Player_Controller.init.katushaMod = true;
                break;
            case 3: Player_Controller.init.mineMode = true;
                break;
        }

        topDownCam.gameObject.SetActive(true);
        mainCam.gameObject.SetActive(false);
    }

    public void ReturnToGun()
    {
        topDownCam.gameObject.SetActive(false);
        mainCam.gameObject.SetActive(true);

        // fly stays true until this tween ends, which keeps Update from turning the camera during
        // the return.
        transform.DOMove(oldPos, 1f).OnComplete(SwitchCamsToMain);
        transform.DORotateQuaternion(oldRot, 1f);
    }

    void SwitchCamsToMain()
    {
        fly = false;
    }

    public IEnumerator Scope(bool andTop, int id)
    {
        scoping = true;
        scoped = !scoped;
        Debug.Log("Scoped: " + scoped);

        Transform endPos = Player_Controller.init.scopePos;

        if (scoped)
        {
            oldPos = transform.position;
            oldRot = transform.rotation;
            transform.DOMove(endPos.position, 0.5f).OnComplete(EndScopingToAim);
        }
        else
        {

            Player_Controller.init.myMesh.SetActive(!scoped);
            GUI_Controller.init.ShowHideScope(scoped);

            // Restores the unscoped lens and detaches the camera from the shoot point before
            // tweening back to oldPos.
            myCam.fieldOfView = 60;
            myCam.nearClipPlane = 0.05f;
            transform.position = endPos.position;
            transform.rotation = endPos.rotation;
            myCam.transform.parent = null;

            transform.DOMove(oldPos, 0.5f).OnComplete(EndScopingToStandart);
        }

        if (andTop)
        {
            // 0.55 s outlasts the 0.5 s unscope tween, so the flight starts from the restored
            // position.
            yield return new WaitForSeconds(0.55f);
            // Saved again so that ReturnToGun lands at the unscoped pose and not at the scope.
            oldPos = transform.position;
            oldRot = transform.rotation;
            transform.DOMove(topDownCam.transform.position, 1f).OnComplete(() =>
            {
                SwitchCamsToTop(id);
            });
            transform.DORotateQuaternion(topDownCam.transform.rotation, 1f);
        }
    }

    /// <summary>
    /// Runs when the scope tween ends. Parents the camera to the shoot point at a fixed local
    /// angle, 0.45 units along scopePos's up axis.
    /// </summary>
    void EndScopingToAim()
    {
        Player_Controller.init.myMesh.SetActive(!scoped);
        GUI_Controller.init.ShowHideScope(scoped);

        myCam.nearClipPlane = 1f;
        myCam.transform.SetParent(Player_Controller.init.shootPoint);
        myCam.transform.position = Player_Controller.init.scopePos.position;
        myCam.transform.localEulerAngles = new Vector3(-89.4f, 12.4f, -12.4f);
        myCam.transform.position += Player_Controller.init.scopePos.up * 0.45f;
        scoping = false;
    }

    void EndScopingToStandart()
    {
        scoping = false;
    }
}
