/*
 * Makes a destroyed tank a nav obstacle for deathTimer seconds, then sinks it and returns it to
 * its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class DeathTank_Controller : MonoBehaviour {
    [SerializeField] NavMeshObstacle myObst;
    [SerializeField] float deathTimer;
    [SerializeField] int ID;

    float yDestroyPos;

	void OnEnable ()
    {
        StartCoroutine(DestroyDatTank());
	}

    IEnumerator DestroyDatTank()
    {
        yield return new WaitForSeconds(0.1f);
       
        // At 0.3 units per second, the 4-unit drop takes about 13 s.
        yDestroyPos = transform.position.y - 4f;
        myObst.enabled = true;
        yield return new WaitForSeconds(deathTimer);

        myObst.enabled = false;
        while (transform.position.y > yDestroyPos)
        {
            transform.position -= Vector3.up * Time.deltaTime * 0.3f;
            yield return null;
        }

        // ID must match the pool the wreck came from.
        FastPoolManager.GetPool(ID).FastDestroy(this.gameObject);
    }
}
