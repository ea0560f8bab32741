/*
 * Runs an automatic shooter at accelerated game time. It waits until a Player_Controller exists,
 * caches its shoot point and switches off the player's colliders. Every `delay` seconds of game
 * time it counts a shot and linecasts from the shoot point to the closest tank's back point. A
 * tank hit is counted and damaged, and a tree hit is knocked over. Two inspector buttons switch
 * between normal and accelerated time.
 */
using UnityEngine;

public class Bot_AutoAttack : MonoBehaviour
{

    [SerializeField]private LayerMask mask;

    private Transform gunTR;
    private Spawner_Controller sC;

    private float timer;
    [SerializeField]private float delay = 2f;
    [SerializeField]private int dmg = 100;

    /// <summary>
    /// Written to Time.timeScale in Start and RResume. Because the timer uses scaled deltaTime, 10
    /// with a delay of 2 fires about every 0.2 real seconds.
    /// </summary>
    [SerializeField]private int timeAccselerate = 10;

    void Start()
    {
        Time.timeScale = timeAccselerate;
        sC = FindObjectOfType<Spawner_Controller>();
    }



    void Update()
    {
        // The frame that finds the player only caches the shoot point and disables colliders, then
        // returns, so shooting starts on the next frame.
        if (gunTR == null)
        {
            // No player yet, or no longer: nothing to aim.
            if (FindObjectOfType<Player_Controller>() == null)
                return;
            gunTR = FindObjectOfType<Player_Controller>().shootPoint;
            var tr = FindObjectOfType<Player_Controller>().transform;
            // Disabled colliders are left out of physics queries, so the player's own colliders
            // can't take the linecast below.
            Collider[] colls = tr.GetComponentsInChildren<Collider>();
            foreach (var c in colls)
            {
                c.enabled = false;
            }
            return;
        }

        timer += Time.deltaTime;


        if (timer > delay)
        {
            // The timer resets to zero instead of subtracting delay, so any overshoot past delay
            // is dropped. The shot is counted even when no tank exists or nothing is hit.
            timer = 0;
            Player_Controller.init.shootCount++;

            if (sC.GetClossestTank() != null)
            {
                Tank_Controller _tank = sC.GetClossestTank();

                if (_tank != null)
                {
                    Debug.DrawLine(gunTR.position, _tank.GetBuckPoint().position, Color.green, 1f);

                    RaycastHit hit;
                    // Only the first collider on `mask` counts. A tank tag scores and damages, a
                    // tree tag falls using the gun's forward direction, and any other tag absorbs
                    // the shot.
                    if (Physics.Linecast(gunTR.position, _tank.GetBuckPoint().position, out hit, mask))
                    {
                        if (hit.collider.tag == "Tank" || hit.collider.tag == "TankTop")
                        {
                            Player_Controller.init.hitCount++;
                            _tank.GetDmg(dmg, Vector3.one, false);
                        }

                        if (hit.collider.tag == "Tree")
                        {
                            hit.collider.GetComponent<Tree_Controller>().HitTree(gunTR.forward, hit.point);
                        }
                    }
                }  
            }
        }
    }


    [EasyButtons.Button]
    public void PPaused()
    {
        // Restores real-time speed without stopping the game; RResume reapplies the multiplier.
        Time.timeScale = 1;
    }

    [EasyButtons.Button]
    public void RResume()
    {
        Time.timeScale = timeAccselerate;
    }
}
