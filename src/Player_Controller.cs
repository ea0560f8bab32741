/*
 * Drives the player's gun: aiming, firing, shell switching with a reload timer, top-down placement
 * of air strikes, mines and katushas, taking damage and end-of-round quest updates. Awake
 * publishes the instance through init. Start reads saved settings and either sets up aiming or,
 * when Hungar_Camera.init exists, leaves only a sphere collider and disables itself. Each Update
 * advances the reload timer, handles top-down touches, reads stick input in one control mode and
 * eases the gun toward the shared angle target, which MoveGunSide and MoveGunUp also write.
 * GunShoot spawns a pooled projectile, spends ammo and restarts the reload, while coroutines
 * animate the shell visuals.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
public class Player_Controller : MonoBehaviour
{
    public Transform scopePos;
    public Transform shootPoint;
    [SerializeField]
    Transform gun;
    [SerializeField]
    Transform rotator_1;
    [SerializeField]
    Transform rotator_2;
    [SerializeField]
    Transform shellStartPoint;
    [SerializeField]
    int wheelDefend = 2;
    [SerializeField]
    GameObject[] shellGOs; 
    public Transform camPoint;
	int[] wheelLives;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened Player_Controller.
	/// </summary>
	public static Player_Controller init{get; private set;}
	int shellSpeed = 200;
    Animation anim;
    Gun_Controller myGC;
    CameraController camCon;
	TopDownCamera_Controller tdCamCon;
    int currentShell;
    int nextShell;
    /// <summary>
    /// Target local Euler angles for the gun, with x as pitch and y as yaw; stick input and
    /// MoveGunSide/MoveGunUp write it, and GunControlls eases the gun toward it.
    /// </summary>
    Vector3 angle;
    Vector3 startPos;
    /// <summary>
    /// Seconds elapsed in the current reload; Update compares it with myGC.reloadSpeed and shows
    /// the ratio on the shoot button fill.
    /// </summary>
    float rTimer;
	float sense;

    #region StreetConfilct
    public ObscuredFloat penetrateChance;
    #endregion
    #region Variables
    bool air;
    bool reloading;
    bool paused;
	/// <summary>
	/// Set when a top-down touch begins and cleared by a drag, so only a tap that ends without
	/// panning places a target.
	/// </summary>
	bool readyToSpawn;
	public bool airStrikeMode;
	public bool mineMode;
	public bool katushaMod;
    /// <summary>
    /// Maximum random deviation per axis, in degrees, for each projectile.
    /// </summary>
    public ObscuredFloat rand;
    public GameObject myMesh;
	Coroutine myReloadCor;
	SaveDataClass myCoreData;
	/// <summary>
	/// True when the saved "Controller" preference is below 1, including the default 0 when unset;
	/// then the settings sensitivity is used and Update skips stick aiming.
	/// </summary>
	bool controllsType;
    #endregion

    #region CoreProperty
    public ObscuredFloat shootCount;
    public ObscuredFloat hitCount;
    public ObscuredInt tankKilledOverAll;
    public ObscuredInt[] tankKilledByTypes; 
    public ObscuredFloat timeLived;
    public ObscuredInt killRow;
    public ObscuredInt tankStay;
    public ObscuredInt tankInFire;
    public ObscuredInt hitBoeukladka;
    public ObscuredInt killedByTanks;

    #endregion

    /// <summary>
    /// Hits as a whole percentage of shots, e.g. 3 hits from 4 shots gives 75; zero shots or zero
    /// hits return 0 before dividing, and the clamp keeps the result within 0 to 100.
    /// </summary>
    public int GetAccuruty()
    {
        if (shootCount <= 0f)
            return 0;
        
        if (hitCount <= 0f)
            return 0;
        
        
        return (int)Mathf.Clamp((hitCount / shootCount) * 100f, 0f, 100f);
    }
		
    void Awake()
	{
        init = this;
	}

    void Start()
    {
        
		myCoreData = Core.myData;
        controllsType = PlayerPrefs.GetInt("Controller") < 1;


		if (controllsType)
			sense = myCoreData.settings.contollerSense;
		else
			sense = PlayerPrefs.GetFloat("Sense_Arcade");
		
		
        tankKilledByTypes = new ObscuredInt[7];
        wheelLives = new int[] { wheelDefend, wheelDefend };
        anim = GetComponent<Animation>();
        myGC = GetComponent<Gun_Controller>();

        // With Hungar_Camera present, all child colliders are turned off, the sphere collider is
        // turned back on, and disabling the component stops Update and skips the aiming setup
        // below.
        if (Hungar_Camera.init != null)
        {
            foreach (var coll in GetComponentsInChildren<Collider>())
            {
                coll.enabled = false;
            }

            GetComponent<SphereCollider>().enabled = true;
            enabled = false;
            return;
        }
        FindObjectOfType<CameraController>().LoadTarget(shootPoint);
        // Example: an upgrade value of 5 in slot 7 gives 0.2 - 0.05 = 0.15 degrees of spread.
        rand = 0.2f - (myCoreData.myGunsUpgrades[myCoreData.currentGun,7] / 100f);
        camCon = FindObjectOfType<CameraController>();
		tdCamCon = camCon.getTopDownCam().GetComponent<TopDownCamera_Controller>();
        angle = gun.localEulerAngles;
    }

	void TopDownControll()
	{
		// Only runs while a placement mode is active, and only the first touch is read.
		if (airStrikeMode || mineMode || katushaMod)
		{
			if (Input.touchCount <= 0)
				return;
			
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				// Touching the bottom-right corner (right quarter, lowest 15 percent, screen y
				// counted from the bottom) cancels placement, restores the interface and gun
				// camera, and clears every mode flag.
				if (Input.touches[0].position.x > Screen.width * 0.75f && Input.touches[0].position.y < Screen.height * 0.15f)
				{
					print("Death Point");
					GUI_Controller.init.ReturnInterface();
					camCon.ReturnToGun();
					tdCamCon.ResetCam();
					katushaMod = mineMode = airStrikeMode = readyToSpawn = false;
					return;
				}

				startPos = Input.touches[0].position;
				readyToSpawn = true;
			}
			if (Input.touches[0].phase == TouchPhase.Moved)
			{
				if (Input.touches[0].position.x > Screen.width * 0.75f && Input.touches[0].position.y < Screen.height * 0.15f)
				{
					print("Death Point");
					GUI_Controller.init.ReturnInterface();
					camCon.ReturnToGun();
					tdCamCon.ResetCam();
					katushaMod = mineMode = airStrikeMode = readyToSpawn = false;
					return;
				}

				// A drag over 5 pixels in a frame pans the top-down camera against the finger,
				// clamped to the camera's bounds, and cancels the pending placement.
				if (Mathf.Abs(Input.touches[0].deltaPosition.magnitude) > 5)
				{
					camCon.getTopDownCam().transform.Translate((Vector3)Input.touches[0].deltaPosition * Time.deltaTime * -3f);
					var campPOs = camCon.getTopDownCam().transform.position;
					campPOs.x = Mathf.Clamp(campPOs.x, tdCamCon.minPosX, tdCamCon.maxPosX);
					campPOs.z = Mathf.Clamp(campPOs.z, tdCamCon.minPosZ, tdCamCon.maxPosZ);
					camCon.getTopDownCam().transform.position = campPOs;
					readyToSpawn = false;
				}
			}
			if (Input.touches[0].phase == TouchPhase.Ended)
			{

				// On release the cancel zone is only the lowest 10 percent of the height, narrower
				// than the 15 percent used on Began and Moved.
				if (Input.touches[0].position.x > Screen.width * 0.75f && Input.touches[0].position.y < Screen.height * 0.1f)
				{
					print("Death Point");
					GUI_Controller.init.ReturnInterface();
					camCon.ReturnToGun();
					tdCamCon.ResetCam();
					katushaMod = mineMode = airStrikeMode = readyToSpawn = false;
					return;
				}

				if (readyToSpawn)
				{
					// If the ray from the top-down camera hits nothing, the mode stays active so
					// another tap can try again.
					Ray ray = camCon.getTopDownCam().ScreenPointToRay(Input.touches[0].position);
					RaycastHit hit;
					if (airStrikeMode)
					{
						if (Physics.Raycast(ray, out hit))
						{
							GUI_Controller.init.AirSrrikeAttack(hit.point);
							airStrikeMode = false;
							camCon.ReturnToGun();
							tdCamCon.ResetCam();

						}
					}
					else if (mineMode)
					{
						if (Physics.Raycast(ray, out hit))
						{
							// A rejected mine point shows a message and keeps mineMode on, so
							// another spot can be picked.
							if (Spawner_Controller.instant.CanSpawnMineThere(hit.point))
							{
								GUI_Controller.init.SpawnMines(hit.point);
								mineMode = false;
								camCon.ReturnToGun();
								tdCamCon.ResetCam();
							}

							else
							{
								GUI_Controller.init.ShowMassage(Localization.getLocalizedString("cantSpawnMine"));
							}
						}
					}

					else if (katushaMod)
					{
						if (Physics.Raycast(ray, out hit))
						{
							GUI_Controller.init.SpawnKatusha(hit.point);
							katushaMod = false;
							camCon.ReturnToGun();
							tdCamCon.ResetCam();
						}
					}

					readyToSpawn = false;
				}
			}
		}
	}

    void Update()
    {
        
        	
        // Returning here keeps timeLived from growing while paused, on top of Pause setting
        // timeScale to 0.
        if (paused)
            return;

        timeLived += Time.deltaTime;

        // The timer advances only while below reloadSpeed, and the reload ends on the frame that
        // pushes it past; with reloadSpeed 2 at 60 fps that is about frame 121.
        if (reloading && rTimer < myGC.reloadSpeed)
        {
            rTimer += Time.deltaTime;
            GUI_Controller.init.getShootBtnImg().fillAmount = rTimer / myGC.reloadSpeed;
            if (rTimer > myGC.reloadSpeed)
            {
                anim.Play("Reload");
                reloading = false;

            }
        }

		TopDownControll();


        #region StreetConflict

        // Stick axes are scaled by sense, and the rotator knobs are turned by the angle times 100
        // before the angle is clamped to ±10 pitch and ±30 yaw.
        if (!controllsType)
        {
            angle.y += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * sense;
            angle.x -= UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") * sense;


            Vector3 ang_1 = rotator_1.localEulerAngles;
            ang_1.z = angle.y * -100f;
            rotator_1.localEulerAngles = ang_1;

            Vector3 ang_2 = rotator_2.localEulerAngles;
            ang_2.z = angle.x * 100f;
            rotator_2.localEulerAngles = ang_2;

            if (angle.x < -10f)
                angle.x = -10f;
            if (angle.x > 10f)
                angle.x = 10f;
            if (angle.y < -30f)
                angle.y = -30f;
            if (angle.y > 30f)
                angle.y = 30f;

        }
        #endregion
        GunControlls();
    }

    void GunControlls()
    {
        Vector3 ang = gun.localEulerAngles;
        // LerpAngle takes the shorter way round, so 359 heading to -1 does not spin; at 100 fps
        // the factor closes about 7 percent of the gap per frame.
        ang.x = Mathf.LerpAngle(ang.x, angle.x, Time.deltaTime * 7f);
        ang.y = Mathf.LerpAngle(ang.y, angle.y, Time.deltaTime * 7f);
        gun.localEulerAngles = ang;
    }

    public void Pause(bool _on)
    {
        paused = _on;
        if (paused)
            Time.timeScale = 0f;
        else Time.timeScale = 1f;
    }

    void ShellOut()
    {
        shellGOs[0].transform.position = shellStartPoint.position;
        shellGOs[0].transform.rotation = shellStartPoint.rotation;
        foreach (var shell in shellGOs)
            shell.SetActive(false);
        shellGOs[0].SetActive(true);
        shellGOs[1].SetActive(true);
        // Stops every coroutine on this component, including an earlier shell move or SwitchShell
        // sequence, before the ejection motion starts.
        StopAllCoroutines();
        StartCoroutine(moveShell());
    }

    void ShellIn(int _n, float _t)
    {
        
        foreach (var shell in shellGOs)
            shell.SetActive(false);
        shellGOs[0].SetActive(true);
        shellGOs[1].SetActive(true);
        // Index 0 is the moving shell object and index 1 is always shown. The shell type _n
        // selects an extra visual, offset by one as elsewhere.
        shellGOs[_n + 1].SetActive(true);
        // The incoming shell starts 5 units below the start point along its up axis.
        shellGOs[0].transform.position = shellStartPoint.position + shellStartPoint.up * -5f;
        shellGOs[0].transform.rotation = shellStartPoint.rotation;

        StopAllCoroutines();
        StartCoroutine(MoveShellToGun(_t));
    }

    IEnumerator MoveShellToGun(float _t)
    {
        float t = 0f;
        while (t < _t)
        {
            // Elapsed time t is the lerp fraction, so the shell snaps home once t reaches 1; a _t
            // below 1 can leave it short.
            shellGOs[0].transform.position = Vector3.Lerp(shellGOs[0].transform.position, shellStartPoint.position, t);
            yield return null;
            t += Time.deltaTime;
        }
    }

    public void MoveGunSide(float _a)
    {

        angle.y = _a * 30f;
        Vector3 ang = rotator_1.localEulerAngles;
        ang.z = _a * -1000f;
        rotator_1.localEulerAngles = ang;

    }

    public void MoveGunUp(float _a)
    {
        angle.x = _a * -10f;
        Vector3 ang = rotator_2.localEulerAngles;
        ang.z = _a * -1000f;
        rotator_2.localEulerAngles = ang;
    }

    public void SwitchShell(int _n)
    {
        // Type 0 never consumes ammo, so it is always selectable; other types need a positive
        // count for this gun.
        if (myCoreData.myGunsAmmo[myGC.ID, _n] > 0 || _n == 0)
        {
            GUI_Controller.init.NextShellMark(_n);

            // The first press of a new type only marks it as next; pressing the same type again
            // with no reload running starts a reload that loads it.
            if (nextShell != _n)
            {
                nextShell = _n;
            }
            else
            {
                if (reloading)
                    return;
                if (nextShell == _n)
                {
                    reloading = true;
                    rTimer = 0f;
                    GUI_Controller.init.UpdateShellIcon(_n);
                    anim.Play("SwitchShell");
                    StartCoroutine(SwitchShell());
                }
            }
        }
    }

    /// <summary>
    /// Ejects the current shell visual, then after reloadSpeed minus 0.5 seconds loads nextShell
    /// through ShellIn and makes it current.
    /// </summary>
    IEnumerator SwitchShell()
    {
        shellGOs[0].transform.position = shellStartPoint.position;
        shellGOs[0].transform.rotation = shellStartPoint.rotation;
        foreach (var shell in shellGOs)
            shell.SetActive(false);
        shellGOs[0].SetActive(true);
        shellGOs[1].SetActive(true);
        shellGOs[currentShell + 1].SetActive(true);

        StartCoroutine(moveShell());

        yield return new WaitForSeconds(myGC.reloadSpeed - 0.5f);

        ShellIn(nextShell, (float)myGC.reloadSpeed);
        currentShell = nextShell;
    }

    IEnumerator moveShell()
    {
        float t = 0f;
        // Runs for half a second, dropping the shell along its own down axis and slightly along
        // world down; the distance depends on the frame count.
        while (t < 0.5f)
        {
            shellGOs[0].transform.Translate(Vector3.down / 10f, Space.Self);
            shellGOs[0].transform.Translate(Vector3.down / 50f, Space.World);
            yield return null;
            t += Time.deltaTime;
        }
        
    }


    public void GunShoot()
    {
        // Every accepted press counts as a shot for GetAccuruty, whether it hits or not.
        if (reloading)
            return;

        shootCount += 1;

        // Unscoped shots play ejection, muzzle flash and the shell sequence; scoped shots only
        // take an object from pool 114.
        if (!camCon.scoped)
        {
            ShellOut();

            GameObject flash = FastPoolManager.GetPool(108).FastInstantiate();
            flash.transform.position = shootPoint.position;
            flash.transform.rotation = shootPoint.rotation;
            flash.transform.Rotate(Vector3.right * -90f);
            flash.transform.localScale = shootPoint.localScale;
            anim.Play("Shoot");
            StartCoroutine(SwitchShell());
        }
        else
        {
            FastPoolManager.GetPool(114).FastInstantiate();
        }


        GameObject shell = FastPoolManager.GetPool(200).FastInstantiate();
        shell.transform.position = shootPoint.position;
        // Each axis gets its own random offset between -rand and rand degrees.
        shell.transform.rotation = shootPoint.rotation * Quaternion.Euler(Random.Range(-rand, rand), Random.Range(-rand, rand), Random.Range(-rand, rand));
        shell.transform.localScale = shootPoint.localScale;
        shell.GetComponent<Shell_Controller>().InstantiateShell(myGC.dmg, (float)shellSpeed * shell.transform.up, currentShell, myGC.penetrateChance);
        // Ammo is spent after the projectile has taken currentShell; type 0 is never decremented.
        if (currentShell > 0)
        {
            myCoreData.myGunsAmmo[myGC.ID, currentShell]--;
            GUI_Controller.init.UpdateShellCount(currentShell);
        }
        reloading = true;
        rTimer = 0f;


        // An exhausted queued type falls back to 0. Reloading is already true in both branches, so
        // SwitchShell here only refreshes the next-shell mark.
        if (myCoreData.myGunsAmmo[myGC.ID, nextShell] <= 0)
        {
            nextShell = 0;
            currentShell = nextShell;
            SwitchShell(0);
            GUI_Controller.init.getShootBtnImg().fillAmount = 0f;
            GUI_Controller.init.UpdateShellIcon(nextShell);

        }
        else
        {
            currentShell = nextShell;
            SwitchShell(nextShell);
            GUI_Controller.init.getShootBtnImg().fillAmount = 0f;
            GUI_Controller.init.UpdateShellIcon(nextShell);
        }
    }

    public void GunScope()
    {
        if (air)
            return;

        StartCoroutine(camCon.Scope(false, 0));
    }

    public Transform GetShootPoint()
    {
        return shootPoint;
    }

    public void GetHit(float _amount)
    {

        // Damage is truncated to int, so 2.9 costs 2 hp.
        myGC.hp -= (int)_amount;
        GUI_Controller.init.HitPlayerChangeHp(myGC.hp);
        // On death the spawner stops, the overall kill count is submitted and the round ends; then
        // the first five quest slots are checked.
        if (myGC.hp <= 0)
        {
            Spawner_Controller.instant.gameStarted = false;
			Spawner_Controller.instant.submitScore(tankKilledOverAll);
            GUI_Controller.init.EndRoundAndGetReward();

            for (int i = 0; i < 5; i++)
            {
                if (myCoreData.myActiveQuests[i] != null)
                {
                    // Kill-streak quests restart at 0, while play-game quests gain one and
                    // complete once progress reaches their count.
                    if (myCoreData.myActiveQuests[i].myQType == Quest.TypeQuest.killInRow)
                    {
                        myCoreData.myActiveQuests[i].progress = 0;
                    }
                    if (myCoreData.myActiveQuests[i].myQType == Quest.TypeQuest.playGame)
                    {
                        myCoreData.myActiveQuests[i].progress += 1;
                        if (myCoreData.myActiveQuests[i].progress >= myCoreData.myActiveQuests[i].count)
                        {
                            GUI_Controller.init.CompliteQuest(myCoreData.myActiveQuests[i]);
                        }
                    }
                }
            }

        }

    }


    void OnApplicationQuit()
    {
        // Saves on quit so session changes, such as ammo spent in GunShoot, are written.
        Core.SaveData();
    }


    public void HitRghtWheel()
    {

    }

    public void HitLeftWheel()
    {

    }



}
