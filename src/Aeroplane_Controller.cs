/*
 * Flies a pooled aeroplane over a target point, bombs it and returns the plane to the pool. Init
 * starts ActivateAeroplane, which aims the plane, waits five seconds, fades the engine sound in
 * and moves the plane to endPos. Near the target it starts ActivateBombs and fades the sound out.
 * ActivateBombs drops each bomb through BombFly and then calls Spawner_Controller.EndAirAttack.
 * BombFly spawns a wave or an explosion and puts the bomb back on the plane.
 */
using System.Collections;
using UnityEngine;

public class Aeroplane_Controller : MonoBehaviour
{
    [SerializeField] private Transform[] bombs;
    public bool aBombs;
    [SerializeField] private float speed = 5;

    public void Init(Vector3 _pos)
    {
        StartCoroutine(ActivateAeroplane(_pos));
    }

    private void Update()
    {
        // Once the plane passes x = -100 it is returned to the pool here, even if its flight has
        // not finished.
        if (this.transform.position.x < -100)
        {
            FastPoolManager.GetPool(PoolObjectsID.AIR).FastDestroy(this.gameObject);
            return;
        }


        // Setting aBombs starts one bomb run. The flag is cleared at once, so each set gives a
        // single run.
        if (aBombs == true)
        {
            StartCoroutine(ActivateBombs());
            aBombs = false;
        }
    }

    IEnumerator ActivateAeroplane(Vector3 _pos)
    {
        // The target's height is forced to 47 before aiming, so LookAt and the 55-unit check use
        // that height rather than the given point's.
        _pos.y = 47;
        this.transform.LookAt(_pos);
        // Turning -90 degrees about y makes transform.right point along the old forward axis,
        // toward the target. The flight and the bomb linecasts use right as the direction of
        // travel.
        this.transform.eulerAngles += Vector3.up * -90;
        
        // The flight ends 300 units on from the start, along the line over the target.
        Vector3 endPos = this.transform.position + this.transform.right * 300;
        
        var overTarget = false;
        Debug.DrawRay(this.transform.position, this.transform.right * 400, Color.green, 10000);
        yield return new WaitForSeconds(5);
        StartCoroutine(VolumeControll(0.1f));
        // Each frame moves speed * deltaTime toward endPos and lands on it at the end.
        while (Vector3.Distance(this.transform.position, endPos) > 0.1f)
        {
            // The overTarget check makes the bomb run and the fade to zero start once, on the
            // first frame within 55 units of the target.
            if (Vector3.Distance(this.transform.position, _pos) <= 55 && overTarget == false)
            {
                StartCoroutine(ActivateBombs());
                StartCoroutine(VolumeControll(0));
                overTarget = true;
            }

            if (overTarget == true)
            {
                // After the drop the plane rolls slowly about world z, at one degree per second.
                this.transform.Rotate(Vector3.forward * Time.deltaTime, Space.World);
            }

            this.transform.position = Vector3.MoveTowards(this.transform.position, endPos, Time.deltaTime * speed);
            yield return null;
        }
        FastPoolManager.GetPool(PoolObjectsID.AIR).FastDestroy(this.gameObject);
    }

    IEnumerator VolumeControll(float _next)
    {
        AudioSource _as = GetComponent<AudioSource>();
        _as.Play();
        var time = 0f;

        while (time < 1)
        {
            // Each step moves the volume a fraction `time` of the way to _next. Time gains only
            // one frame's deltaTime per 0.1 s wait, so at 60 fps the fade takes about 60 steps, or
            // roughly six seconds.
            _as.volume = Mathf.Lerp(_as.volume, _next, time);
            yield return new WaitForSeconds(0.1f);
            time += Time.deltaTime;
        }
    }

    IEnumerator ActivateBombs()
    {
        for (int i = 0; i < bombs.Length; i++)
        {
            RaycastHit hit;
            // The aim point is 50 units ahead along right, cast 200 units straight down.
            if (Physics.Linecast(this.transform.position + this.transform.right * 50,
                this.transform.position + Vector3.down * 200 + this.transform.right * 50, out hit))
            {
                Debug.DrawLine(this.transform.position + this.transform.right * 50, hit.point, Color.cyan, 3);
                // Only Water changes the result. Every other tag, listed or not, gets a ground
                // explosion.
                if (hit.collider.tag == "Tree" || hit.collider.tag == "Tank" || hit.collider.tag == "TankTop")
                {
                    StartCoroutine(BombFly(bombs[i].transform, hit, false));
                }
                else if (hit.collider.tag == "Water")
                {
                    StartCoroutine(BombFly(bombs[i].transform, hit, true));
                }
                else
                {
                    StartCoroutine(BombFly(bombs[i].transform, hit, false));
                }
            }


            // Bombs go out 0.25 s apart from the plane's current position, so their hits spread
            // along the path. A missed linecast skips that bomb but still waits.
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(4);
        Spawner_Controller.instant.EndAirAttack();
    }


    IEnumerator BombFly(Transform _bombTr, RaycastHit _hit, bool water)
    {
        var speed = 6.5f;
        // The bomb is detached so the plane's movement no longer carries it.
        _bombTr.parent = null;

        while (Vector3.Distance(_bombTr.position, _hit.point) > 0.3f)
        {
            // Speed starts at 6.5 and grows by 5 per second, so after 2 s it is 16.5.
            speed += Time.deltaTime * 5;
            _bombTr.position = Vector3.MoveTowards(_bombTr.position, _hit.point, Time.deltaTime * speed);
            _bombTr.Rotate(Vector3.back * Time.deltaTime * 15, Space.World);
            yield return null;
        }


        if (water)
        {
            GameObject wave = FastPoolManager.GetPool(110).FastInstantiate();
            wave.transform.rotation = Quaternion.LookRotation(-_hit.normal);
            wave.transform.Rotate(Vector3.up * 180);
            wave.transform.position = _bombTr.position;
        }
        else
        {
            Spawner_Controller.instant.BombAttack(_bombTr.position, 200);
            GameObject bomb = FastPoolManager.GetPool(101).FastInstantiate();
            GameObject bombEffect = FastPoolManager.GetPool(501).FastInstantiate();

            bomb.transform.position = bombEffect.transform.position = _bombTr.position;
            bombEffect.transform.rotation = Quaternion.LookRotation(-_hit.normal);
            // The effect faces into the surface and is pulled back 0.35 units toward the side the
            // bomb came from.
            bombEffect.transform.position -= bombEffect.transform.forward * 0.35f;
        }


        // The bomb is re-parented at the plane's origin with zero rotation, so a later run can
        // drop it again.
        _bombTr.transform.SetParent(transform);
        _bombTr.transform.localPosition = Vector3.zero;
        _bombTr.transform.localEulerAngles = Vector3.zero;
    }
}
