/*
 * Runs an endless tank round. Start places the active gun, snaps spawn points onto the NavMesh and
 * allocates a fixed number of tank slots; Update then drives separate timers that spawn tanks and
 * periodically check mines, obstacle contact, pushes against the t34 unit, arrival at targets and
 * path refreshes. Tanks are held in the tanks array, where null marks a free slot: spawning fills
 * the first free slot, RemoveTank clears one and DestroyAllTanks drops the whole array. Mines use
 * a 10-slot array the same way. The strike methods apply distance-scaled damage to tanks and knock
 * back nearby obstacles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Spawner_Controller : MonoBehaviour
{
    private const string LEADERBOARD_NAME = "leaderboard_destroyed_tanks";
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this spawner through it only after this
    /// object's Awake has run.
    /// </summary>
    public static Spawner_Controller instant { get; private set; }
    [SerializeField] Transform gunPosition;
    /// <summary>
    /// Spawn points. Start moves each onto the NavMesh if one lies within 10 units, and each spawn
    /// picks the least crowded point.
    /// </summary>
    [SerializeField] Transform[] extraPoints;
    /// <summary>
    /// Destinations for tank paths. A tank within 5 units of any of them ends the round, and
    /// CreateT34 places the t34 on a random one.
    /// </summary>
    [SerializeField] Transform[] targets;
    /// <summary>
    /// Seconds between spawns. Each SpawnTank call lowers it by 0.1 and clamps it to 3..20, so a
    /// start of 10 reaches 3 after 70 spawns.
    /// </summary>
    [SerializeField] float delayTankSpawn;
    [SerializeField] GameObject grass;
    /// <summary>
    /// Each timer adds Time.deltaTime in Update and is reset after its check runs, so each check
    /// runs on its own interval rather than every frame.
    /// </summary>
    float checkTreeTimer;
    float checkMinesTimer;
    float checkPushTimer;
    float checkTanksFInished;
    float checkSpawnTImer;
    float delayTimer;
    /// <summary>
    /// Consumed by CheckDelay at most once every 4 seconds.
    /// </summary>
    public bool recalculattePath;
    /// <summary>
    /// Chooses whether obstacles get HitTree or HitLight in every check and strike below.
    /// </summary>
    [SerializeField] ObtaclesType curObtacles;
    /// <summary>
    /// Only CreateT34 sets it. CheckPush and HaveActiveTanks read it.
    /// </summary>
    public GameObject t34;

    /// <summary>
    /// Incremented when GetDmg returns true in BombAttack and KatushaAttack, and zeroed by
    /// EndAirAttack and EndKatushaShoots.
    /// </summary>
    int destroyedTanksByAirStrike;
    int destroyedTanksByKatusha;
    enum ObtaclesType
    {
        tree,
        lamps
    }
    Transform[] mines = new Transform[10];

    /// <summary>
    /// Fixes the length of tanks in Start, so a change after Start does not resize the array.
    /// SpawnTankByID also compares the live count against it.
    /// </summary>
    public int count;

    Tank_Controller[] tanks;
    /// <summary>
    /// Collected once in Start, so obstacles that appear later are never checked.
    /// </summary>
    Tree_Controller[] trees;
    /// <summary>
    /// Start already sets this, so the spawn timer runs from the first frame.
    /// </summary>
    public bool gameStarted;

    public void CreateT34()
    {
        // The unit comes from the pool, starts at a random target, and is initialised with a
        // random spawn point's position.
        t34 = FastPoolManager.GetPool((int)FastPoolManager.PoolName.t34).FastInstantiate(null);
        t34.transform.position = targets[Random.Range(0, targets.Length)].position;
        t34.GetComponent<T34_Controller>().Init(extraPoints[Random.Range(0, extraPoints.Length)].position);
    }

    private void Awake()
    {
        instant = this;
    }
    private void Start()
    {
        GUI_Controller.init.LoadEndLessLevel();
        tanks = new Tank_Controller[count];
        Core.playCountAds++;
        
        GameObject go = FastPoolManager.GetPool(Core.GetActiveGun()+1000).FastInstantiate(null);
        go.transform.position = gunPosition.position;
        go.transform.rotation = gunPosition.rotation;
        gameStarted = true;
        // Starting the timer at the full delay makes the first Update exceed it under the strict >
        // test, so the first tank spawns on the first frame.
        checkSpawnTImer = delayTankSpawn;
        trees = FindObjectsOfType<Tree_Controller>();
        for(int i=0; i < extraPoints.Length; i++)
        {
            NavMeshHit hit = new NavMeshHit();
            // A point with no NavMesh within 10 units keeps its position. The red debug line shows
            // each snapped point for 3 seconds.
            if (NavMesh.SamplePosition(extraPoints[i].position, out hit, 10f, NavMesh.AllAreas))
            {
                Debug.DrawLine(extraPoints[i].position, extraPoints[i].position + Vector3.up*10f, Color.red, 3f);
                extraPoints[i].position = hit.position;
            }
        }
        if(Core.myData.settings.GraphicQuality == 0)
        {
            grass.SetActive(false);
        }
       
    }
    void CheckMines()
    {
        // At most one mine goes off per call, because the method returns after the first hit.
        // Other tanks touching mines wait for the next 1.5 s check.
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && tanks[i].gameObject.activeSelf)
            {
                for (int k = 0; k < mines.Length; k++)
                {
                    // The trigger distance scales with each tank's agent radius; a radius of 2
                    // triggers within 3 units.
                    if(mines[k]!=null && Vector3.Distance( tanks[i].transform.position , mines[k].position) < tanks[i].GetComponent<NavMeshAgent>().radius * 1.5f)
                    {
                        FastPoolManager.GetPool((int)FastPoolManager.PoolName.Mine).FastDestroy(mines[k].gameObject);
                        RemoveMine(k);
                        tanks[i].DestroyTank();
                        checkMinesTimer = 0;
                        return;
                    }
                }
            }
        }
    }
    void CheckTrees()
    {
        for(int i =0; i < tanks.Length; i++)
        {
            // Only tanks that can break trees flatten obstacles. Every obstacle within 2 units is
            // hit along the tank-to-obstacle direction, scaled to length 5.
            if (tanks[i] != null && tanks[i].gameObject.activeSelf && tanks[i].CanBreakTrees())
            {
                for (int j = 0; j < trees.Length; j++)
                {
                    if (Vector3.Distance(tanks[i].transform.position , trees[j].transform.position) < 2f)
                    {
                        Vector3 dir = trees[j].transform.position - tanks[i].transform.position;
                        if(curObtacles == ObtaclesType.tree)
                        {
                            trees[j].HitTree(dir.normalized * 5, tanks[i].transform.position);
                        } 
                        if(curObtacles == ObtaclesType.lamps)
                        {
                            trees[j].HitLight(dir.normalized * 5, tanks[i].transform.position);
                        }
                    }
                }
            }
        }
    }
    void CheckPush()
    {
        if (t34 != null)
        {
            for (int i = 0; i < tanks.Length; i++)
            {
                // Tanks within 4 agent radii of the t34 interact with it. A radius of 1.5 gives a
                // 6-unit reach.
                if (tanks[i] != null && tanks[i].gameObject.activeSelf && Vector3.Distance(tanks[i].transform.position, t34.transform.position) < 4f * tanks[i].GetComponent<NavMeshAgent>().radius)
                {
                    if (tanks[i].CanBreakTrees())
                    {
                        // Only power 2 to 6 trades damage: power 4 deals 20 to the t34 and the
                        // tank takes 20. Breakers with other powers are left untouched.
                        if (tanks[i].GetTankPower() > 1 && tanks[i].GetTankPower() < 7)
                        {
                            int dmg = 5 * tanks[i].GetTankPower();
                            t34.GetComponent<T34_Controller>().GetDmg(dmg, tanks[i].transform.position, false, tanks[i].transform);  //this dmg
                            tanks[i].GetDmg(20, t34.transform.position, false);           //that dmg
                        }
                    }
                    else
                    {
                        // Tanks that cannot break trees take a flat 50 on contact.
                        tanks[i].GetDmg(50, t34.transform.position, false);
                    }

                }
            }
        }
    }
    void CheckFinished()
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && tanks[i].gameObject.activeSelf)
            {
                for (int j = 0; j < targets.Length; j++)
                {
                    if (Vector3.Distance(tanks[i].transform.position, targets[j].position) < 5)
                    {
                        StartCoroutine(ShowEndGameByOboshliMassage());
                        // Setting i past the end together with break leaves both loops, so one
                        // call starts at most one end-game coroutine.
                        i = tanks.Length;
                        break;
                    }
                }
            }
        }
    }

    void CheckDelay()
    {
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && tanks[i].gameObject.activeSelf )
            {
                // Each active tank with an enabled agent gets a fresh random target, but only
                // while the flag is set.
                if (tanks[i].GetComponent<NavMeshAgent>().isActiveAndEnabled && recalculattePath)
                {
                    tanks[i].NewPathCalculate(targets[Random.Range(0, targets.Length)].position);
                }
            }
        }
        // The flag clears once every live tank has had its new path.
        recalculattePath = false;
    }
    // Update is called once per frame
    void Update()
    {
        // The checks run in a fixed order each frame: spawn first, then mines every 1.5 s,
        // obstacles every 2 s, pushes every 2.5 s, finish every 3 s and paths every 4 s.
        if (!gameStarted ) return;
        checkTreeTimer += Time.deltaTime;
        checkMinesTimer += Time.deltaTime;
        checkPushTimer += Time.deltaTime;
        checkTanksFInished += Time.deltaTime;
        checkSpawnTImer += Time.deltaTime;
        delayTimer += Time.deltaTime;
        if (checkSpawnTImer > delayTankSpawn)
        {
            SpawnTank();
            checkSpawnTImer = 0;
        }

        if (checkMinesTimer > 1.5f)
        {
            CheckMines();
            checkMinesTimer = 0;
        }

        if(checkTreeTimer > 2 )
        {
            CheckTrees();
            checkTreeTimer = 0;
        }
        if(checkPushTimer > 2.5f )
        {
            CheckPush();
            checkPushTimer = 0;
        }
        if (checkTanksFInished > 3f)
        {
            CheckFinished();
            checkTanksFInished = 0;
        }
        if(delayTimer > 4)
        {
            CheckDelay();
            delayTimer = 0;
            
        }

    }

    public Vector3 GetRandomExtraPosition()
    {
        return extraPoints[Random.Range(0, extraPoints.Length)].position;
    }

    public bool CanSpawnMineThere(Vector3 _pos)
    {
        bool canSpawn = true;

        // Any non-null slot counts, active or not. One tank within 10 units blocks the spot.
        for(int i =0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && Vector3.Distance(tanks[i].transform.position, _pos) < 10f)
            {
                canSpawn = false;
            }
        }

        return canSpawn;
    }

    public void submitScore(int _score)
    {
    }

    public void DestroyAllTanks()
    {
        // This also cancels a pending end-of-round message sequence, since it runs as a coroutine
        // on this component.
        StopAllCoroutines();

        if (tanks != null && tanks.Length != 0)
        {
            for (int i = 0; i < tanks.Length; i++)
            {
                if (tanks[i] != null)
                {
                    tanks[i].DesableTank();
                }
            }
        }

        // The strike methods and GetClossestTank(Vector3) check for a null array, so they do
        // nothing after this.
        tanks = null;
    }



    IEnumerator ShowEndGameByOboshliMassage()
    {
        // The round ends 10 seconds after arrival is detected: the message shows after 8 s, then
        // the reward screen after 2 s more.
        yield return new WaitForSeconds(8);
        GUI_Controller.init.ShowMassage(Localization.getLocalizedString("oboshli"));
        yield return new WaitForSeconds(2);
        GUI_Controller.init.EndRoundAndGetReward();
    }

    public Tank_Controller GetClossestTank()
    {
        if (!gameStarted) return null;
        // Only tanks closer than 1000 units to the gun count. Inactive pooled objects still in a
        // slot are included, and null is returned when none qualify.
        float dist = 1000;
        Tank_Controller closest = null;
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && Vector3.Distance(tanks[i].transform.position, gunPosition.position) < dist)
            {
                dist = Vector3.Distance(tanks[i].transform.position, gunPosition.position);
                closest = tanks[i];
            }
        }

        return closest;
    }

    public Transform GetClossestTank(Vector3 _pos)
    {
        float dist = 1000;
        Transform closest = null;
        // Unlike the other overload, this guards against an empty or cleared array and returns the
        // nearest tank's transform.
        if(tanks == null || tanks.Length == 0)
        {
            return null;
        }
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] != null && Vector3.Distance(tanks[i].transform.position, _pos) < dist)
            {
                dist = Vector3.Distance(tanks[i].transform.position, _pos);
                closest = tanks[i].transform;
            }
        }

        return closest;
    }

    public void StartSpawnTanks()
    {
        gameStarted = true;
    }


    void SpawnTank()
    {
        
        // Gives the exclusive upper pool id for regular tanks. With 0 kills (0+17)/7 = 2, so
        // Random.Range(2,2) yields 2; with 11 kills (11+17)/7 = 4, so ids 2 or 3.
        int tank = (Player_Controller.init.tankKilledOverAll + 17) / 7 ;
        tank = Mathf.Clamp(tank, 1, 36);
        // 100 serves as the marker for no free slot.
        int freeSlot = 100;

        for(int i =0; i< tanks.Length; i++)
        {
            if(tanks[i] == null)
            {
                freeSlot = i;
                break;
            }
        }

        // spawn rare units
        if( freeSlot != 100)
        {
            // The max is exclusive, so rnd is 30..53. A rare unit spawns only when rnd equals one
            // of the two pool ids, so most calls skip this block.
            int rnd = Random.Range(30, 54);
            if(rnd ==  (int)FastPoolManager.PoolName.Artillery || rnd == (int)FastPoolManager.PoolName.moto)
            {
                // variantOffset picks a stronger variant pool id above the base id: (kills+7)/7,
                // clamped to 0..7, so 0 kills already gives 1.
                int variantOffset = (Player_Controller.init.tankKilledOverAll + 7) / 7;
                variantOffset = Mathf.Clamp(variantOffset, 0 , 7);
                if (rnd % 2 == 0) GUI_Controller.init.ShowMassage(Localization.getLocalizedString("artSpawn"));
                else GUI_Controller.init.ShowMassage(Localization.getLocalizedString("motoSpawn"));
                GameObject go = FastPoolManager.GetPool(rnd + variantOffset).FastInstantiate(null);
                // The unit is parked far above the map before it enters tanks, so the crowding
                // count below does not count it at any spawn point.
                go.transform.position = Vector3.up* 200;
                tanks[freeSlot] = go.GetComponent<Tank_Controller>();
                go.transform.parent = null;
                int pointIndex = Random.Range(0, extraPoints.Length);
                // Picks the first point with the fewest tanks within 15 units. Counts of [2,0,0]
                // choose index 1, since the test is a strict <.
                int tanksOnPoint = 100;
                for(int i =0; i < extraPoints.Length; i++)
                {
                    int thisPointCount = 0;
                    for (int j =0; j < tanks.Length; j++)
                    {
                        if(tanks[j] != null && Vector3.Distance(extraPoints[i].position, tanks[j].transform.position) < 15)
                        {
                            thisPointCount++;
                        }    
                    }
                    if (thisPointCount < tanksOnPoint)
                    {
                        tanksOnPoint = thisPointCount;
                        pointIndex = i;
                    }
                }
                
                Transform point = extraPoints[pointIndex];
                NavMeshHit hit = new NavMeshHit();
                // The rare unit searches only 5 units for the NavMesh; regular spawns use 100 and
                // SpawnTankByID uses 1000.
                if(NavMesh.SamplePosition(point.position, out hit, 5f, NavMesh.AllAreas))
                {
                    go.transform.rotation = point.rotation;
                    go.transform.position = hit.position;
                }

                // getRandomTarget ignores the position and returns a random target.
                Transform path = getRandomTarget(go.transform.position);
                go.GetComponent<Tank_Controller>().InstantiateTank( path.position);

            }
        }

        
     


        // The slot search runs again because the rare unit may have taken the first free slot, so
        // one call can add two units.
        freeSlot = 100;
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i] == null)
            {
                freeSlot = i;
                Debug.Log("tank spawn and " + freeSlot);
                break;
            }
        }
        if (freeSlot != 100)
        {
            // The pool id is random in 2..tank-1, so stronger pools open up as total kills grow.
            GameObject go = FastPoolManager.GetPool(Random.Range(2,tank)).FastInstantiate(null);
            tanks[freeSlot] = go.GetComponent<Tank_Controller>();
            go.transform.parent = null;
            int pointIndex = Random.Range(0, extraPoints.Length);
            int tanksOnPoint = 100;
            for (int i = 0; i < extraPoints.Length; i++)
            {
                int thisPointCount = 0;
                for (int j = 0; j < tanks.Length; j++)
                {
                    if (tanks[j] != null && Vector3.Distance(extraPoints[i].position, tanks[j].transform.position) < 15)
                    {
                        thisPointCount++;
                    }
                }
                if (thisPointCount < tanksOnPoint)
                {
                    tanksOnPoint = thisPointCount;
                    pointIndex = i;
                }
            }
            Transform point = extraPoints[pointIndex];
            NavMeshHit hit = new NavMeshHit();
            if (NavMesh.SamplePosition(point.position, out hit, 100f, NavMesh.AllAreas))
            {
                go.transform.rotation = point.rotation;
                go.transform.position = hit.position;
            }
            Transform path = getRandomTarget(go.transform.position);
            go.GetComponent<Tank_Controller>().InstantiateTank(path.position);
        }
        // Clamping also pulls an inspector value above 20 down to 20 after the first spawn.
        delayTankSpawn -= .1f;
        delayTankSpawn = Mathf.Clamp(delayTankSpawn, 3, 20);
    }

    public void SpawnTankByID(int _id)
    {
        // This is gated by the live count from the world canvas, not by free slots in tanks. If
        // these disagree, freeSlot stays 100 and indexing throws.
        if (WorldCanvas_Controller.Instance.GetLiveTanksCount() < count)
        {
            int freeSlot = 100;
            for (int i = 0; i < tanks.Length; i++)
            {
                if (tanks[i] == null)
                {
                    freeSlot = i;
                    break;
                }
            }
            // _id is used directly as the pool id, with no clamping by kill count.
            GameObject go = FastPoolManager.GetPool(_id).FastInstantiate(null);
            tanks[freeSlot] = go.GetComponent<Tank_Controller>();
            go.transform.parent = null;
            int pointIndex = Random.Range(0, extraPoints.Length);
            int tanksOnPoint = 100;
            for (int i = 0; i < extraPoints.Length; i++)
            {
                int thisPointCount = 0;
                for (int j = 0; j < tanks.Length; j++)
                {
                    if (tanks[j] != null && Vector3.Distance(extraPoints[i].position, tanks[j].transform.position) < 15)
                    {
                        thisPointCount++;
                    }
                }
                if (thisPointCount < tanksOnPoint)
                {
                    tanksOnPoint = thisPointCount;
                    pointIndex = i;
                }
            }
            Transform point = extraPoints[pointIndex];
            NavMeshHit hit = new NavMeshHit();
            if (NavMesh.SamplePosition(point.position, out hit, 1000, NavMesh.AllAreas))
            {
                go.transform.position = hit.position;
                go.transform.rotation = point.rotation;
            }
            Transform path = getRandomTarget(go.transform.position);
            go.GetComponent<Tank_Controller>().InstantiateTank(path.position);
        }
    }

    Transform getRandomTarget(Vector3 _tPos)
    {
       return targets[Random.Range(0, targets.Length)];
    }

    public void ShootFugas(Vector3 _pos, int _dmg)
    {
        for(int i =0; i < tanks.Length; i++)
        {
            if (tanks[i] != null)
            {
                // Tanks that cannot break trees get a wider radius, 7 instead of 4.
                float blastRadius = 4;
                if (!tanks[i].CanBreakTrees())
                {
                    blastRadius = 7;
                }
                float distanceBetwen = Vector3.Distance(tanks[i].transform.position, _pos);
                if (distanceBetwen < blastRadius)
                {
                    // Armor break grows as the tank nears the blast: radius 4 at distance 1.5
                    // gives (int)2.67 = 2, and anything beyond half the radius gives 1.
                    tanks[i].BreakArmor((int)(blastRadius/distanceBetwen));
                    // Damage falls linearly to 0 at the radius, e.g. 100 dmg at 2 of 4 units gives
                    // 50. _dmg/blastRadius is float division here.
                    int dmgAtDistance = _dmg - (int)(distanceBetwen * (_dmg / blastRadius));
                    tanks[i].GetDmg(dmgAtDistance, _pos, false);
                }
            }
        }
        for (int i = 0; i < trees.Length; i++)
        {
            // Obstacles within 3 units are pushed along the unnormalised offset from the blast, so
            // farther ones get a longer vector.
            if (Vector3.Distance(trees[i].transform.position, _pos) < 3)
            {
                if (curObtacles == ObtaclesType.tree)
                {
                    trees[i].HitTree(trees[i].transform.position - _pos, _pos);
                }
                else
                {
                    trees[i].HitLight(trees[i].transform.position - _pos, _pos);
                }
            }
        }
    }

    public void EndAirAttack()
    {
        destroyedTanksByAirStrike = 0;
    }
    public void EndKatushaShoots()
    {
        destroyedTanksByKatusha = 0;
    }

    public void BombAttack(Vector3 _pos, int _dmg)
    {
        if (tanks != null && tanks.Length != 0)
        {
            for (int i = 0; i < tanks.Length; i++)
            {
                if (tanks[i] != null)
                {
                    // Same falloff as ShootFugas with wider radii, 6 or 10. Damage 100 at distance
                    // 4 in radius 10 gives 100 - 40 = 60.
                    float blastRadius = 6;
                    if (!tanks[i].CanBreakTrees())
                    {
                        blastRadius = 10;
                    }
                    float distanceBetwen = Vector3.Distance(tanks[i].transform.position, _pos);
                    if (distanceBetwen < blastRadius)
                    {
                        int dmgAtDistance = _dmg - (int)(distanceBetwen * (_dmg / blastRadius));
                        // Only hits for which GetDmg returns true add to the air-strike tally.
                        if (tanks[i].GetDmg(dmgAtDistance, _pos, false))
                        {
                            destroyedTanksByAirStrike++;
                        }
                    }
                }
            }
        }
        if (trees != null && trees.Length != 0)
        {
            for (int i = 0; i < trees.Length; i++)
            {
                if (Vector3.Distance(trees[i].transform.position, _pos) < 4)
                {
                    if (curObtacles == ObtaclesType.tree)
                    {
                        trees[i].HitTree(trees[i].transform.position - _pos, _pos);
                    }
                    else
                    {
                        trees[i].HitLight(trees[i].transform.position - _pos, _pos);
                    }
                }
            }
        }
    }
    public void KatushaAttack(Vector3 _pos, int _dmg)
    {
        if (trees != null && trees.Length != 0)
        {
            for (int i = 0; i < trees.Length; i++)
            {
                // Obstacles are handled before tanks here, with a 7-unit reach.
                if (Vector3.Distance(trees[i].transform.position, _pos) <  7)
                {
                    if (curObtacles == ObtaclesType.tree)
                    {
                        trees[i].HitTree(trees[i].transform.position - _pos, _pos);
                    }
                    else
                    {
                        trees[i].HitLight(trees[i].transform.position - _pos, _pos);
                    }
                }
            }
        }
        if (tanks != null && tanks.Length != 0)
        {
            for (int i = 0; i < tanks.Length; i++)
            {
                if (tanks[i] != null)
                {
                    float distanceBetwen = Vector3.Distance(tanks[i].transform.position, _pos);
                    // Unlike the other strikes, the radius is 10 for every tank, whether or not it
                    // can break trees.
                    if (distanceBetwen < 10)
                    {
                        // Damage falls off linearly to 0 at distance 10, e.g. dmg 25 at distance 5
                        // gives 25-12 = 13.
                        int dmgAtDistance = _dmg - (int)(distanceBetwen * (_dmg / 10f));
                        if (tanks[i].GetDmg(dmgAtDistance, _pos, false))
                        {
                            destroyedTanksByKatusha++;
                        }
                    }
                }
            }
        }
    }

    public void AddMine(Transform _tr)
    {
        int freeSlot = 100;
        // Fills the first empty slot, so slots freed by RemoveMine are reused first.
        for (int i = 0; i < mines.Length; i++)
        {
            if (mines[i] == null)
            {
                freeSlot = i;
                break;
            }
        }
        // With all 10 slots full, freeSlot stays 100 and this throws.
        mines[freeSlot] = _tr;
    }  
    public void RemoveMine(int _num)
    {
        // CheckMines returns the mine object to its pool before clearing its slot here.
        mines[_num] = null;
    }


    public void RemoveTank(Tank_Controller _tank)
    {
        // Clears only the first slot holding this exact reference. A tank not in the array leaves
        // it unchanged, and the object itself is not disabled here.
        for(int i = 0; i < tanks.Length; i++)
        {
            if(tanks[i] == _tank)
            {
                tanks[i] = null;
                break;
            }
        }

    }

    public bool HaveActiveTanks()
    {
        // Reports only whether t34 is set, regardless of what the tanks array holds.
        return t34 != null ? true : false;
    }
}
