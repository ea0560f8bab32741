/*
 * Runs a timed barrage of pooled rockets from above this object toward random points around it.
 * InitKatusha starts the sequence; after a delay, sixteen rockets are aimed one by one, and each
 * that has a line-cast hit is flown to its target by its own AnimateShoot coroutine. Water hits
 * spawn one pooled effect, while other hits pass the impact point and 300 to the spawner's
 * KatushaAttack and spawn a scaled effect pair. The spawner's EndKatushaShoots is called once the
 * last rockets have had time to land.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Katusha_Controller : MonoBehaviour
{
    [SerializeField] private LayerMask myMask;

    public void InitKatusha()
    {
        StartCoroutine(AnimateKatushaShoots());
    }

    private IEnumerator AnimateKatushaShoots()
    {
        yield return new WaitForSeconds(5);
        for (var i = 0; i < 16; i++)
        {
            var rocket = FastPoolManager.GetPool(306).FastInstantiate();
            // Every rocket starts 100 units above and 200 units behind this object.
            rocket.transform.position = transform.position + Vector3.up * 100 + Vector3.back * 200;
            // Targets fall within a 25-unit sphere around this object, with height forced to world
            // y -10.
            var fin = transform.position + Random.insideUnitSphere * 25;
            fin.y = -10;
            Debug.DrawLine(transform.position + Vector3.up * 100, fin, Color.green, 1);
            RaycastHit hit;
            if (Physics.Linecast(transform.position + Vector3.up * 100, fin, out hit, myMask))
                if (hit.collider.tag == "Tree" || hit.collider.tag == "Tank" || hit.collider.tag == "TankTop")
                {
                    rocket.transform.LookAt(hit.point);
                    // Tree and tank hits aim the rocket at the collider's parent position instead
                    // of the exact hit point.
                    StartCoroutine(AnimateShoot(rocket.transform, hit.collider.transform.parent.transform.position,
                        Quaternion.LookRotation(-hit.normal), false));
                }
                else if (hit.collider.tag == "Water")
                {
                    StartCoroutine(AnimateShoot(rocket.transform, hit.point, Quaternion.LookRotation(-hit.normal), true));
                }
                else
                {
                    rocket.transform.LookAt(hit.point);
                    StartCoroutine(AnimateShoot(rocket.transform, hit.point, Quaternion.LookRotation(-hit.normal), false));
                }
            yield return new WaitForSeconds(0.2f);
        }

        // With this object near y 0, a flight covers roughly sqrt(200² + 110²) ≈ 228 units, about
        // 2.3 s at 100 units/s, so 4 s leaves margin for the final rocket.
        yield return new WaitForSeconds(4);
        Spawner_Controller.instant.EndKatushaShoots();
    }

    private IEnumerator AnimateShoot(Transform _rocket, Vector3 _pos, Quaternion _rot, bool water)
    {
        // MoveTowards lands exactly on the target once within one step, so this equality check
        // ends the loop.
        while (_rocket.position != _pos)
        {
            _rocket.position = Vector3.MoveTowards(_rocket.position, _pos, Time.deltaTime * 100);
            yield return null;
        }

        // After the loop the rocket sits at _pos, so the position read below is the impact point.
        FastPoolManager.GetPool(306).FastDestroy(_rocket.gameObject);
        if (water)
        {
            var par = FastPoolManager.GetPool(110).FastInstantiate();
            par.transform.rotation = _rot;
            par.transform.position = _pos;
        }
        else
        {
            Spawner_Controller.instant.KatushaAttack(_rocket.position, 300);
            var bomb = FastPoolManager.GetPool(501).FastInstantiate();
            bomb.transform.localScale = Vector3.one * 5;
            bomb.transform.rotation = _rot;
            var par = FastPoolManager.GetPool(101).FastInstantiate().transform;
            var pos = _rocket.position;
            bomb.transform.position = pos;
            par.position = pos;
            // Forward faces along the inverted surface normal, so subtracting it lifts the effect
            // 0.2 units off the surface.
            bomb.transform.position -= bomb.transform.forward * 0.2f;
        }
    }
}
