/*
 * Runs an AI tank on a NavMesh that switches between driving a path and engaging other tanks.
 * CheckEnemyAndAttack polls the spawner for the closest tank and, given range and a clear line of
 * sight, sets target and shooting. Update then holds the tank still, aims the turret and gun, and
 * fires through ShootAnimation and MoveShell. StopShooting sends the tank back to driving when
 * range or sight is lost. The target and shooting fields are shared by Update, the coroutines and
 * GetDmg. GetDmg can also start an engagement, and at zero hp it spawns a wreck and returns the
 * tank to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class T34_Controller : MonoBehaviour
{
    public int dmg;
    public float hp;
    public float maxHP;

    public float shootSpeed;
    public float shootDist;


    public float moveSpeed;
    public float maxSpeed;
    public float scopeSpeed;
    public float minTurnAngle;
    public float turnSpeed;
    float angleTurn;
    float delayTimer;

    public bool shooting;


    [SerializeField] Renderer leftTrack, rightTrack;
    [SerializeField] GameObject myShootFX;
    [SerializeField] LayerMask myMask;
    [SerializeField] Transform gun, top;
    Transform target;

    Quaternion targetRot;
    NavMeshPath myPath;
    NavMeshAgent myAgent;
    float shootTimer;

    /// <summary>
    /// Update reads myAgent, which is assigned only here, so Init must run before the first Update
    /// of each use.
    /// </summary>
    public void Init(Vector3 _tPos)
    {
        // Clears coroutines left from an earlier use, so Rotate and CheckEnemyAndAttack are not
        // running twice.
        StopAllCoroutines();
        shooting = false;
        target = null;
         shootTimer = 0;
        hp = maxHP;
        myAgent = GetComponent<NavMeshAgent>();
        myAgent.enabled = true;
        StartCoroutine(CheckEnemyAndAttack());
        StartCoroutine(Rotate());
        myAgent.speed = moveSpeed;
        NewPathCalculate(_tPos);
    }

    /// <summary>
    /// Tilts the hull to the ground under it and rechecks once a second until hp drops to zero or
    /// below.
    /// </summary>
    IEnumerator Rotate()
    {
        while (hp > 0)
        {
            RaycastHit hit;
            // With no ground within 1 unit below, the hull is levelled as on flat ground.
            if (!Physics.Raycast(transform.position, Vector3.down, out hit, 1f))
                hit.normal = Vector3.up;

            // This keeps the hull's heading while making it perpendicular to the normal. On flat
            // ground with right (1,0,0), Cross((0,1,0),(-1,0,0)) gives forward (0,0,1).
            Vector3 tempOrig = Vector3.Cross(hit.normal, -transform.right);
            Quaternion tempRot = Quaternion.LookRotation(tempOrig, hit.normal);

            while (Quaternion.Angle(transform.rotation, tempRot) > 3f)
            {
                // The fraction is deltaTime, so at 60 fps each frame closes about 1/60 of the
                // remaining gap, and the loop stops within 3 degrees.
                transform.rotation = Quaternion.LerpUnclamped(transform.rotation, tempRot, Time.deltaTime);
                yield return null;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void NewPathCalculate(Vector3 _target)
    {
        myPath = new NavMeshPath();
        myAgent.CalculatePath(_target, myPath);
        myAgent.SetPath(myPath);
    }

    void Update()
    {
        // Driving needs at least two corners, because it steers toward corners[1]; shooting does not.
        if (!shooting && myAgent.path.corners.Length < 2)
            return;

        if (shooting)
        {
            // A speed of zero keeps the agent in place for the whole engagement.
            myAgent.speed = 0;

            shootTimer += Time.deltaTime;
            delayTimer += Time.deltaTime;
            if (target == null)
            {
                StopShooting();
                return;
            }
            // Range and sight are rechecked only every 2 seconds. The driving branch resets
            // delayTimer, so the first check comes 2 seconds after shooting starts.
            if (delayTimer > 2)
            {
                if (Vector3.Distance(transform.position, target.position) > shootDist)
                {
                    StopShooting();
                    return;
                }


                RaycastHit hit;
                // The line starts 2 units in front of the turret and ends 0.3 above the target.
                // The engagement continues only if the first hit is tagged Tank, TankTop or Track;
                // any other hit, or no hit, ends it.
                if (Physics.Linecast(top.transform.position + top.transform.forward * 2, target.position + Vector3.up * 0.3f, out hit, myMask))
                {
                    if (hit.collider.tag == "Tank" || hit.collider.tag == "TankTop" || hit.collider.tag == "Track")
                    {

                    }
                    else
                    {
                        StopShooting();
                        return;
                    }
                }
                else
                {
                    StopShooting();
                    return;
                }
                delayTimer = 0;

            }
            if (target != null)
            {
                Quaternion newRotation = Quaternion.LookRotation(target.position + Vector3.up - gun.position);
                gun.rotation = Quaternion.Slerp(gun.rotation, newRotation, scopeSpeed * Time.deltaTime);

                // dir points from the target to the gun, so a gun aimed straight at the target
                // gives an angle of 180. Below 177 means it is more than 3 degrees off, and aiming
                // continues.
                Vector3 dir = gun.position - target.position;
                float angle = Vector3.Angle(dir, gun.forward);

                if (angle < 177f)
                {
                    Vector3 tPos = target.position + Vector3.up;
                    newRotation = Quaternion.LookRotation(tPos - gun.position);
                    gun.rotation = Quaternion.Slerp(gun.rotation, newRotation, scopeSpeed * Time.deltaTime);

                    if (top != null)
                    {
                        // The gun keeps only its local pitch. The yaw is turned by top, using a
                        // target point lowered to the turret's own height.
                        Vector3 angles = gun.localEulerAngles;
                        angles.y = 0;
                        angles.z = 0;
                        gun.localEulerAngles = angles;

                        tPos = target.position + Vector3.up;
                        tPos.y = top.position.y;
                        newRotation = Quaternion.LookRotation(tPos - top.position);

                        top.rotation = Quaternion.Slerp(top.rotation, newRotation, scopeSpeed * Time.deltaTime);
                    }
                    dir = gun.position - target.position;
                    angle = Vector3.Angle(dir, gun.forward);

                }
                else
                {
                    // shootTimer keeps counting while the gun aims, so a shot fires in the first
                    // aligned frame once shootSpeed has passed.
                    if (shootTimer > shootSpeed)
                    {
                        StartCoroutine(ShootAnimation());
                        shootTimer = 0;
                    }
                }
            }
            else
            {
                StopShooting();
                return;
            }
        }
        else
        {
            // corners[1] is the next point the agent heads for. Both vectors are flattened, so
            // slopes do not add to the angle.
            Vector3 toCorner = myAgent.path.corners[1] - transform.position;
            toCorner.y = 0;
            Vector3 forward = transform.forward;
            forward.y = 0;
            angleTurn = Vector3.Angle(toCorner, forward);
            angleTurn = Mathf.Clamp(angleTurn, 0, 90);
            delayTimer = 0;

            // For a turn wider than minTurnAngle, the tank almost stops and turns on the spot,
            // scrolling its two tracks in opposite directions.
            if (angleTurn > minTurnAngle)
            {
                moveSpeed = 0.01f;
                targetRot = Quaternion.LookRotation(myAgent.path.corners[1] - transform.position, Vector3.up);
                transform.rotation = Quaternion.SlerpUnclamped(transform.rotation, targetRot, Time.deltaTime * turnSpeed);
                myAgent.speed = moveSpeed;
                if (leftTrack != null)
                {
                    leftTrack.material.mainTextureOffset += Vector2.up * turnSpeed * 0.02f;
                    rightTrack.material.mainTextureOffset -= Vector2.up * turnSpeed * 0.02f;
                }
            }
            else
            {
                // Speed drops with the angle. With maxSpeed 5, minTurnAngle 30 and an angle of 15,
                // the speed is 4.5 plus deltaTime. Since the angle is at most minTurnAngle here,
                // the speed never falls more than 1 below maxSpeed.
                moveSpeed = maxSpeed - angleTurn / minTurnAngle;
                moveSpeed += Time.deltaTime;
                myAgent.speed = moveSpeed;
                leftTrack.material.mainTextureOffset += Vector2.up * moveSpeed * 0.01f;
                rightTrack.material.mainTextureOffset += Vector2.up * moveSpeed * 0.01f;
            }
        }
    }

    /// <summary>
    /// Waits 2 seconds, then checks every 3 seconds. It stops once target is set, either by its own
    /// break or by GetDmg.
    /// </summary>
    IEnumerator CheckEnemyAndAttack()
    {
        yield return new WaitForSeconds(2f);
        while (target == null)
        {
            Transform t = Spawner_Controller.instant.GetClossestTank(transform.position);
            if (t != null)
            {
                if (t.gameObject.activeSelf && Vector3.Distance(transform.position, t.position) < shootDist)
                {
                    RaycastHit hit;


                    if (Physics.Linecast(top.transform.position + top.transform.forward * 2, t.position + Vector3.up * 0.3f, out hit, myMask))
                    {
                        if (hit.collider.tag == "Tank" || hit.collider.tag == "TankTop" || hit.collider.tag == "Track")
                        {
                            target = t;
                            shooting = true;
                            myAgent.speed = 0;
                            break;
                        }
                    }
                }
            }

            yield return new WaitForSeconds(3f);
        }
    }
    /// <summary>
    /// Clears the engagement, sends the tank to a random spawner position and restarts the enemy
    /// search.
    /// </summary>
    void StopShooting()
    {
        target = null;
        shooting = false;
        NewPathCalculate(Spawner_Controller.instant.GetRandomExtraPosition());
        StartCoroutine(CheckEnemyAndAttack());
    }

    /// <summary>
    /// Aims at a point scattered up to 1.5 units around the target, pushed 1 unit past it along the
    /// shot and 1 unit up. n takes its value from the tag of the first collider hit, and
    /// ShootHitObtacles later uses it as a pool index.
    /// </summary>
    IEnumerator ShootAnimation()
    {
        myShootFX.SetActive(true);

        Vector3 dir = target.position - myShootFX.transform.position;
        Vector3 posPlus = target.position + Random.insideUnitSphere * 1.5f + dir.normalized + Vector3.up;
        bool hitTop = false;

        RaycastHit hit;
        int n = 0;


        if (Physics.Linecast(myShootFX.transform.position, posPlus, out hit, myMask))
        {
            if (hit.collider.tag == "Tank")
            {
                n = 103;
                hitTop = false;
            }
            else if (hit.collider.tag == "TankTop")
            {
                n = 103;
                hitTop = true;
            }
            else if (hit.collider.tag == "Track")
            {
                n = 105;
            }
            else if (hit.collider.tag == "Ground")
            {
                n = 104;
            }

            else if (hit.collider.tag == "Sand")
            {
                n = 117;
            }
            else if (hit.collider.tag == "Stone")
            {
                n = 116;
            }
        }
        float dist = Vector3.Distance(target.position, gun.position);
        // This matches the 200 units per second of MoveShell, so effects wait for the shell to
        // land. At 100 units the delay is 0.5 seconds.
        float delay = dist / 200f;
        if (n > 0)
        {
            StartCoroutine(MoveShell(hit.point));
        }
        else
        {
            // When no tagged collider is hit, the shell flies to a point 2 units above the target,
            // shifted sideways at random.
            StartCoroutine(MoveShell(target.position + Vector3.up * 2 + Vector3.right * Random.Range(-1f, 1f)));
        }
        yield return new WaitForSeconds(delay);
        myShootFX.SetActive(false);


        if (n == 103)
        {
            if ((bool)hit.collider.transform.root.GetComponent<Tank_Controller>())
            {
                // Damage is scaled by 0.9 to 1.2 and truncated, so a dmg of 50 gives 45 to 60. A
                // true result from GetDmgByTank ends the engagement.
                int dmgPeople = (int)(dmg * Random.Range(0.9f, 1.2f));
                if (hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmgByTank(dmgPeople, hit.point, transform, hitTop))
                {
                    StopShooting();
                }
            }
        }
        if (n == 105)
        {
            // The track closer to the hit point is chosen, measured against the root's position
            // moved one unit to its right or to its left.
            if (Vector3.Distance(hit.point, hit.collider.transform.root.position + hit.collider.transform.root.right) < Vector3.Distance(hit.point, hit.collider.transform.root.position - hit.collider.transform.root.right))
            {
                hit.collider.transform.root.GetComponent<Tank_Controller>().HitRightTrack();
            }
            else
            {
                hit.collider.transform.root.GetComponent<Tank_Controller>().HitLeftTrack();
            }
        }
        if (n > 0)
        {
            ShootHitObtacles(hit.point, Quaternion.LookRotation(-hit.normal), n);
        }
    }

    /// <summary>
    /// Moves a pooled shell to targetPosition at 200 units per second. MoveTowards lands exactly on
    /// the point, so the loop ends.
    /// </summary>
    IEnumerator MoveShell(Vector3 targetPosition)
    {
        GameObject go = FastPoolManager.GetPool(305).FastInstantiate();
        go.transform.position = myShootFX.transform.position;

        while (go.transform.position != targetPosition)
        {
            go.transform.position = Vector3.MoveTowards(go.transform.position, targetPosition, Time.deltaTime * 200);
            yield return null;
        }
        // The trail is cleared before the shell goes back to the pool, so its next use does not
        // draw a streak from here.
        go.GetComponent<TrailRenderer>().Clear();
        FastPoolManager.GetPool(305).FastDestroy(go);
    }
    void ShootHitObtacles(Vector3 _pos, Quaternion _angle, int _n)
    {
        GameObject go = FastPoolManager.GetPool(_n).FastInstantiate();
        go.transform.position = _pos;
        go.transform.rotation = _angle;
    }    
    /// <summary>
    /// A roll of Random.value above 0.95 (about 5%) doubles the damage. The method returns false
    /// while hp stays above zero. It starts an engagement with _t only when the tank is idle and
    /// the player is within shootDist.
    /// </summary>
    public bool GetDmg(float _dmg, Vector3 _hitPoint, bool hitTop, Transform _t)
    {
        bool ifCrit = Random.value > 0.95f;
        if (ifCrit)
        {
            _dmg *= 2;
        }
        hp -= _dmg;
        GUI_Controller.init.ShowDmgPanel(_dmg, transform.position + Vector3.up * 3.5f,ifCrit);
        if (hp > 0)
        {
            if (!shooting)
            {
                if (target == null && Vector3.Distance(transform.position, Player_Controller.init.transform.position) < shootDist)
                {

                    target = _t;
                    myAgent.speed = 0;
                    shooting = true;
                }
            }
            return false;
        }


        // At zero hp, it spawns objects from pools 68 and 104 at the tank's position and clears
        // the spawner's t34 reference.
        GameObject go = FastPoolManager.GetPool(68).FastInstantiate();
        Spawner_Controller.instant.t34 = null;
        GameObject horObject = FastPoolManager.GetPool(104).FastInstantiate();
        horObject.transform.position = transform.position;
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        // Half the time the x scale is negated, mirroring the spawned object.
        if (Random.Range(0f, 1) > 0.5f)
        {
            Vector3 scale = go.transform.localScale;
            scale.x = scale.x * -1;
            go.transform.localScale = scale;
        }


        // Returns this tank to its pool and flags the spawner to recalculate paths. The true
        // result tells the caller this tank is gone.
        FastPoolManager.GetPool((int)FastPoolManager.PoolName.t34).FastDestroy(gameObject);
        Spawner_Controller.instant.recalculattePath = true;


        return true;
    }
}
