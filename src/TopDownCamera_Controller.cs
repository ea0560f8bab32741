/*
 * Records the object's position on Start so that ResetCam can move it back there later.
 */
using UnityEngine;
using DG.Tweening;

public class TopDownCamera_Controller : MonoBehaviour {

    private Vector3 startPos;

    public float minPosX;
    public float minPosZ;
    public float maxPosX;
    public float maxPosZ;

    

    void Start () {
        startPos = transform.position;
    }
    public void ResetCam() {
        transform.position = startPos;
    }
}
