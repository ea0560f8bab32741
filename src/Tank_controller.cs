/*
 * Drives one enemy tank: spawning from a pool, scaling its stats by level, moving along a NavMesh
 * path, aiming and firing, taking damage, burning, repairing its tracks, and dying with its score,
 * quest and achievement bookkeeping. A spawner calls InstantiateTank, which scales the stats once,
 * sets the destination and starts the Rotate and CheckEnemyAndAttack coroutines. Update then runs
 * a small state machine of move, stay and attack, and SwitchState is the only place the state
 * changes. Shots are resolved in ShootAnimation by a line cast, and the first collider it meets
 * decides the effect and whether the player or the T34 takes damage. Hits arrive through GetDmg,
 * GetDmgByTank, the fire coroutine and the track callbacks, and each fatal path returns the object
 * to a FastPoolManager pool and stops all coroutines. When timeLevel is set, Update and
 * SwitchState do nothing, and movement comes from a DOTweenPath that track hits pause and resume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections.Generic;

using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class Tank_Controller : MonoBehaviour {

	/// <summary>
	/// When set, Update and SwitchState return at once, Start builds the HP bar, and track hits
	/// pause a DOTweenPath instead of starting a repair. A dead tank is then reported to
	/// TimeLevelController and is not removed from the spawner.
	/// </summary>
	public bool timeLevel;
	SaveDataClass mySDC;

	/// <summary>
	/// Update has no branch for repair, so a tank in that state is driven only by the Repair
	/// coroutine.
	/// </summary>
	private enum TankState{stay, move, rotate, attack, repair}
	private enum TankType{motocycle, standart, artillery}
	private enum shellTupe {bullet, smallShell, mediumSHell, bigShell, bomb}

	/// <summary>
	/// ID picks the shell pool, the wreck pool (ID + 60), the pool the tank returns to on death and
	/// the tankKilledByTypes slot ID - 1, so it must be at least 1.
	/// </summary>
	[SerializeField] private int ID;
	[SerializeField] private int tankLevel;

	/// <summary>
	/// InstantiateTank raises these serialized stats once, according to tankLevel and myTankType.
	/// </summary>
	[SerializeField] private int maxHP=10;
	[SerializeField] private int baseArmor=30;
	[SerializeField] private int shootDistance=40;

	[SerializeField] private float dmg=10;
	[SerializeField] private float maxSpeed=1;
	[SerializeField] private float scopeSpeed=0.1f;
	[SerializeField] private float turnSpeed=0.1f;
	[SerializeField] private float acceleration=0.1f;
	[SerializeField] private float shootDelay=3f;

	[SerializeField] private Transform gun;
	[SerializeField] private Transform top;
	[SerializeField] private Renderer leftTrack;
	[SerializeField] private Renderer rightTrack;
	[SerializeField] private Transform bodyLOD0, bodyLOD1;

	[SerializeField] private Transform target;
	/// <summary>
	/// Reset to baseArmor on spawn and lowered by BreakArmor, never below 0.
	/// </summary>
	[SerializeField] private int armor;
	private bool inFire=false;
	private int hp;

	/// <summary>
	/// The attack, stay and move branches of Update all share delayTimer. SwitchState resets it
	/// only when entering stay, so attack and move can start with time left over from the previous
	/// state.
	/// </summary>
	private float delayTimer;
	/// <summary>
	/// Update measures the heading error only every 2 seconds, so angleTurn keeps the last value
	/// between frames.
	/// </summary>
	private float angleTurn;
	private float shootTimer;

	[SerializeField] private Transform toplivnibak, boeucladka;

	[SerializeField] private Transform guiPosition;
	private Image myHPImg;
	[SerializeField] private GameObject shootFX;

	[SerializeField] private LayerMask myMask;

	[SerializeField] private NavMeshAgent myAgent;
	/// <summary>
	/// NewPathCalculate fills this, and Repair also saves the agent's path here while the agent is
	/// disabled, then gives it back afterwards.
	/// </summary>
	private NavMeshPath myPath;
	/// <summary>
	/// The agent and obstacle are kept from running together: Repair turns the obstacle on only
	/// while the agent is off, and Update turns the obstacle off whenever both are on.
	/// </summary>
	private NavMeshObstacle myObtacle;
	private Quaternion targetRot;

	[SerializeField] private TankType myTankType;
	[SerializeField] private shellTupe myShellType;
	private GUI_Controller guiCon;
	private WorldCanvas_Controller wordCon;
	private TankState myTankState = TankState.move;
	private Vector3 moveToPosition;

	private Coroutine attackCor;
	/// <summary>
	/// myCor holds the running Repair so a second track hit can stop it. fireCor holds the running
	/// TankInFire so a new fire replaces the old one instead of stacking.
	/// </summary>
	private Coroutine myCor;
	private Coroutine fireCor;
	private bool levelApplied;
	/// <summary>
	/// Heading error in degrees above which the tank nearly stops and pivots. Below it, the error
	/// only lowers the speed.
	/// </summary>
	[SerializeField] private int minTurnAngle;

	/// <summary>
	/// Set by KillTankData and at the end of GetDmg. Once it is set, GetDmg and KillTankData return
	/// without doing anything.
	/// </summary>
	public bool death;

	/// <summary>
	/// Returns ID unchanged.
	/// </summary>
	public int GetTankPower()
	{
		return ID;
	}

	/// <summary>
	/// Start builds the HP bar only for time-level tanks. Other tanks get their bar, and their
	/// scaled stats, from InstantiateTank.
	/// </summary>
	void Start()
	{
		mySDC = Core.myData;
		armor = baseArmor;
		hp = maxHP;
		if(timeLevel)
		{
			guiCon = GUI_Controller.init;
			wordCon = WorldCanvas_Controller.Instance;
			if(wordCon!=null){
				myHPImg = wordCon.AddTank(guiPosition).GetComponent<Image>();
			}
		}
	}
	/// <summary>
	/// Draws the toplivnibak zone in red and the boeucladka zone in yellow, each with the radius
	/// GetDmg tests against: the transform's lossyScale.x.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1,0,0);
		Gizmos.DrawWireSphere(toplivnibak.position, toplivnibak.lossyScale.x);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(boeucladka.position, boeucladka.lossyScale.x);
	}

	/// <summary>
	/// Readies a tank taken from a pool: it resets HP, armor, death, target and turret, points the
	/// agent at _target, and starts the slope and target-search coroutines. The agent starts at
	/// speed 0, and the move branch of Update raises it once a path with a next corner exists.
	/// </summary>
	public void InstantiateTank(Vector3 _target)
	{
		Debug.Log("Inited Tank");
		mySDC = Core.myData;
		// The obstacle is turned off so that it is not enabled at the same time as the agent
		// turned on below.
		if(myObtacle==null){
			myObtacle = GetComponent<NavMeshObstacle>();
		}
		if(myObtacle!=null){
			myObtacle.enabled = false;
		}
		armor = baseArmor;
		guiCon = GUI_Controller.init;
		wordCon = WorldCanvas_Controller.Instance;
		if(wordCon!=null){
			myHPImg = wordCon.AddTank(guiPosition).GetComponent<Image>();
		}
		hp = maxHP;
		moveToPosition = _target;
		if(myAgent!=null){
			if (!myAgent.enabled) {
				myAgent.enabled = true;
			}
			myAgent.speed = 0f;
			// The angular speed is derived from scopeSpeed, so the default 0.1 gives 5 degrees per
			// second.
			myAgent.angularSpeed = 50f * scopeSpeed;
		}
		// The level scales the serialized stats once; a tank reused from its pool keeps them.
		if(!levelApplied)
		switch(myTankType)
		{
		// Each type has its own divisors, and a smaller divisor gives a larger gain per level.
		case TankType.motocycle:
			maxHP+=(maxHP/20)*tankLevel;
			baseArmor+=(baseArmor/40)*tankLevel;
			shootDistance+=(shootDistance/30)*tankLevel;
			dmg+=(dmg/20)*tankLevel;
			maxSpeed+=(maxSpeed/10)*tankLevel;
			acceleration+=(acceleration/10)*tankLevel;
			scopeSpeed+=(scopeSpeed/20)*tankLevel;
			turnSpeed+=(turnSpeed/10)*tankLevel;
			shootDelay-=(shootDelay/20)*tankLevel;
			break;
		case TankType.standart:
			// Integer stats gain only in whole steps. A standard maxHP of 200 at level 2 gains
			// (200/20)*2 = 20, while the default maxHP of 10 gains 10/20 = 0. Float stats scale
			// exactly: dmg 10 at level 2 becomes 10 + 0.5*2 = 11, and shootDelay 3 drops to 3 -
			// 0.15*2 = 2.7.
			maxHP+=(maxHP/20)*tankLevel;
			baseArmor+=(baseArmor/20)*tankLevel;
			shootDistance+=(shootDistance/20)*tankLevel;
			dmg+=(dmg/20)*tankLevel;
			maxSpeed+=(maxSpeed/20)*tankLevel;
			acceleration+=(acceleration/20)*tankLevel;
			scopeSpeed+=(scopeSpeed/20)*tankLevel;
			turnSpeed+=(turnSpeed/20)*tankLevel;
			shootDelay-=(shootDelay/20)*tankLevel;
			break;
		case TankType.artillery:
			maxHP+=(maxHP/40)*tankLevel;
			baseArmor+=(baseArmor/40)*tankLevel;
			shootDistance+=(shootDistance/20)*tankLevel;
			dmg+=(dmg/10)*tankLevel;
			maxSpeed+=(maxSpeed/30)*tankLevel;
			acceleration+=(acceleration/30)*tankLevel;
			scopeSpeed+=(scopeSpeed/20)*tankLevel;
			turnSpeed+=(turnSpeed/30)*tankLevel;
			shootDelay-=(shootDelay/20)*tankLevel;
			break;
		}
		levelApplied = true;
		// HP and armor are reset again after scaling so that they start at the raised maxima.
		hp = maxHP;
		armor = baseArmor;
		death = false;
		target = null;
		if(top!=null){
			top.localEulerAngles = Vector3.zero;
		}
		if(gun!=null){
			gun.localEulerAngles = Vector3.zero;
		}
		myAgent.SetDestination(moveToPosition);
		SwitchState (TankState.move);
		StartCoroutine(Rotate());
		StartCoroutine(CheckEnemyAndAttack());
	}

	/// <summary>
	/// Only the motocycle type returns false.
	/// </summary>
	public bool CanBreakTrees()
	{
		if(myTankType == TankType.motocycle)
			return false;
		else {
			return true;	}
	}

	public Transform GetGUIPoin(){
		return guiPosition;
	}

	/// <summary>
	/// Falls back to the tank's own transform when no toplivnibak point is assigned.
	/// </summary>
	public Transform GetBuckPoint()
	{
		if(toplivnibak!=null){
			return toplivnibak;
		}else{
			return transform;
		}
	}

	public int GetArmor(){
		return armor;
	}

	/// <summary>
	/// Both track renderers must be assigned, and a new array is built on each call.
	/// </summary>
	public GameObject[] GetTracks(){
		return new GameObject[2] {leftTrack.gameObject, rightTrack.gameObject};
	}

	/// <summary>
	/// Replaces the HP bar image, which the damage paths fill and later return to the canvas pool.
	/// </summary>
	public void SetImg(Image _img)
	{
		myHPImg = _img;
	}

	/// <summary>
	/// Builds a fresh path to the stored moveToPosition and hands it to the agent. It does nothing
	/// for a dead tank, a tank that is not in the move state, or an inactive agent.
	/// </summary>
	public void NewPathCalculate(Vector3 _target)
	{
		if (hp <= 0) {
			return;
		}
		if (myTankState != TankState.move) {
			return;
		}
		if(myTankState != TankState.move){
			SwitchState (TankState.move);
		}
		if(myAgent.isActiveAndEnabled){
			myPath = new NavMeshPath();
			myAgent.CalculatePath(moveToPosition, myPath);
			myAgent.SetPath (myPath);
		}
	}
	/// <summary>
	/// After a 2 s delay, looks for a target every 4 s until one is set. Standard and artillery
	/// tanks prefer the T34 while it is active; motocycles, and any tank when there is no active
	/// T34, take the player. The coroutine ends once it takes a target, so StopShooting has to
	/// start it again.
	/// </summary>
	IEnumerator CheckEnemyAndAttack()
	{
		yield return new WaitForSeconds(2);
		while(target==null)
		{
			Transform newTarget = null;
			if(Spawner_Controller.instant.t34!=null && Spawner_Controller.instant.t34.activeSelf){
				if(myTankType == TankType.standart || myTankType == TankType.artillery){

					newTarget = Spawner_Controller.instant.t34.transform;
				}else{
					newTarget = Player_Controller.init.transform;
				}
			}else{
				newTarget = Player_Controller.init.transform;
			}
			if(newTarget!=null && newTarget.gameObject.activeSelf)
			{
				// Artillery also needs a clear line of sight, while the other types engage on
				// range alone.
				if(myTankType == TankType.artillery)
				{
					RaycastHit hit;
					// The line of sight is checked against the new target's head height.
					if((Vector3.Distance(transform.position, newTarget.position) < shootDistance) && (!Physics.Linecast(top.transform.position+top.transform.forward+Vector3.up, newTarget.position+Vector3.up*1.7f, out hit, myMask))){
						SwitchState(TankState.attack);
						target = newTarget;
						myAgent.speed =0;
						break;
					}
				}else{
					if((Vector3.Distance(transform.position, newTarget.position) < shootDistance)){
						SwitchState(TankState.attack);
						target = newTarget;
						myAgent.speed = 0;
						break;
					}
				}
			}
			yield return new WaitForSeconds(4);
		}
	}
	/// <summary>
	/// Every second, samples the ground normal under the tank and eases bodyLOD0, with bodyLOD1
	/// copying it, toward a rotation that keeps the current heading but lies on that slope. Each
	/// easing stops within 3 degrees, and the loop runs until hp reaches zero.
	/// </summary>
	IEnumerator Rotate()
	{
		RaycastHit hit;
		while (hp > 0) {
		// If nothing lies within 1 unit below, the hull is levelled as on flat ground.
		if (!Physics.Raycast (transform.position, Vector3.down, out hit, 1f))
			hit.normal = Vector3.up;
		// Crossing the normal with the left vector gives a forward direction that lies in the
		// ground plane and keeps the hull's heading. On flat ground, up crossed with -right is the
		// world forward of the tank.
		Vector3 vecForward = Vector3.Cross (hit.normal, -transform.right);
		Quaternion newRot = Quaternion.LookRotation (vecForward, hit.normal);
		while (Quaternion.Angle(bodyLOD0.rotation, newRot) > 3f) {
			// Using deltaTime as the blend factor closes a fixed fraction of the remaining gap
			// each frame, so the tilt slows as it nears the target.
			bodyLOD0.rotation = Quaternion.LerpUnclamped (bodyLOD0.rotation, newRot, Time.deltaTime);
			if (bodyLOD1 != null) {
				bodyLOD1.rotation  = bodyLOD0.rotation;
			}
			yield return null;
		}
		yield return new WaitForSeconds (1);
		}
			
	}

	/// <summary>
	/// The per-frame state machine for tanks that are not on a time level. In attack, the gun and
	/// top track the target and fire; in stay, the tank waits 10 s before trying to move; in move,
	/// speed and heading follow the next path corner.
	/// </summary>
	void Update () {
        if (timeLevel)
        {
            return;
        }
		// Catches a tank whose hp reached zero without being marked dead and sends it through the
		// death handling in GetDmg.
		if (!death) {
			if (hp <= 0) {
				DestroyTank ();
			}
		}
		if(myAgent.enabled && myObtacle.enabled){
			myObtacle.enabled = false;
		}
		if(myTankState == TankState.attack)
		{
			shootTimer += Time.deltaTime;
			delayTimer += Time.deltaTime;
			// Every 2 seconds the attack is dropped if the target is out of range or the view of
			// it is blocked. Without a target the check below drops the attack.
			if (delayTimer > 2 && target != null) {
				if(Vector3.Distance(transform.position, target.position) > shootDistance){
					StopShooting ();
					return;
				}
				RaycastHit hit;
				if (Physics.Linecast(top.transform.position+top.transform.forward+Vector3.up, target.position+Vector3.up*1.7f, out hit, myMask)) {
					StopShooting ();
					return;
				}
				delayTimer = 0;
			}
			if(target!=null)
			{
				// The gun is first turned toward the target's origin, and then, in the branch
				// below, toward a point 1 unit higher.
				Quaternion newRot = Quaternion.LookRotation(target.position - gun.transform.position);
				gun.transform.rotation = Quaternion.Slerp(gun.transform.rotation, newRot, scopeSpeed * Time.deltaTime);
				// targetVec points from the target to the gun, so the angle is near 180 when the
				// gun faces the target. Below 178 degrees the gun is still turning; once it is
				// within 2 degrees, it fires when shootTimer passes shootDelay. With shootDelay 3,
				// a gun already on target fires about every 3 s.
				Vector3 targetVec = gun.transform.position - target.transform.position;
				float angle = Vector3.Angle(targetVec, gun.transform.forward);
				if(angle < 178)
				{
					Vector3 targetPos = target.position+Vector3.up;
					newRot = Quaternion.LookRotation(targetPos - gun.transform.position);
					gun.transform.rotation = Quaternion.Slerp(gun.transform.rotation, newRot, scopeSpeed * Time.deltaTime);
					if(top!=null)
					{
						// Only the gun's pitch is kept, and yaw and roll are zeroed so that the
						// top does the horizontal turn.
						Vector3 gunLocalEul = gun.localEulerAngles;
						gunLocalEul.y = 0;
						gunLocalEul.z = 0;
						gun.localEulerAngles = gunLocalEul;
						// The aim point is flattened to the top's height so that the top turns
						// only about the vertical axis.
						targetPos.y = top.position.y;
						newRot = Quaternion.LookRotation(targetPos - top.transform.position);
						top.transform.rotation = Quaternion.Slerp(top.transform.rotation, newRot, scopeSpeed * Time.deltaTime);
					}
					targetVec = gun.transform.position - target.transform.position;
					angle = Vector3.Angle(targetVec, gun.transform.forward);
				}
				else if(shootTimer > shootDelay)
				{
					shootTimer = 0;
					StartCoroutine(ShootAnimation());
				}
			}else{
				StopShooting();
			}
		}
		else if (myTankState == TankState.stay) 
		{
			// After 10 seconds in the stay state the tank tries to move again.
			delayTimer += Time.deltaTime;
			if (delayTimer >= 10) {
				SwitchState (TankState.move);
				delayTimer = 0;
			}
		} 
		else if(myTankState == TankState.move)
		{
			if (!myAgent.isActiveAndEnabled) {
				return;
			}
			// Without a path of at least two corners there is no next waypoint, so the tank
			// switches to stay and waits 10 seconds.
			if(myAgent.path == null || myAgent.path.corners.Length<2){
				SwitchState (TankState.stay);
				return;
			}
			delayTimer += Time.deltaTime;
			if(delayTimer > 2){
				// corners[1] is the next waypoint after the agent's position. With minTurnAngle
				// 20, a measured 35 degrees makes the tank crawl at 0.01 and pivot toward the
				// waypoint, while 10 degrees keeps it driving.
				Vector3 targetVec = myAgent.path.corners[1]-transform.position;
				targetVec.y = 0;
				Vector3 myFrw = transform.forward;
				myFrw.y = 0;
				angleTurn = Vector3.Angle(targetVec, myFrw);
				angleTurn = Mathf.Clamp(angleTurn, 0, 90);
				delayTimer = 0;
				if(angleTurn > minTurnAngle)
				{
					myAgent.speed = 0.01f;
					Vector3 pos = myAgent.path.corners[1];
					targetRot = Quaternion.LookRotation(pos - transform.position, Vector3.up);
				}
			}
			// While the tank pivots, the tracks scroll in opposite directions, and the block below
			// adds the forward scroll for both.
			if(angleTurn > minTurnAngle){
				transform.rotation = Quaternion.SlerpUnclamped(transform.rotation, targetRot, Time.deltaTime*turnSpeed);
				if(leftTrack!=null)
				{
					leftTrack.material.mainTextureOffset += Vector2.up*turnSpeed*0.02f;
					rightTrack.material.mainTextureOffset -= Vector2.up*turnSpeed*0.02f;
				}
			}else{
				// Speed falls as the heading error grows. With maxSpeed 1, minTurnAngle 20 and a
				// 10-degree error, the speed is 1 - 0.5 = 0.5, plus deltaTime*acceleration, then
				// clamped to 0.1..maxSpeed.
				float setSpeed = maxSpeed - (angleTurn/minTurnAngle);
				setSpeed += Time.deltaTime*acceleration;
				setSpeed = Mathf.Clamp(setSpeed, 0.1f, maxSpeed);
				myAgent.speed = setSpeed;
			}
			if(leftTrack!=null)
			{
				leftTrack.material.mainTextureOffset += Vector2.up*myAgent.speed*0.02f;
				rightTrack.material.mainTextureOffset += Vector2.up*myAgent.speed*0.02f;
			}
		}
	}
	/// <summary>
	/// Runs one pass of the same heading check as Update, but pivots in a loop until the blend step
	/// reaches 0.7, and then ends. It reads corners[1], so the agent needs a path with at least two
	/// corners.
	/// </summary>
	IEnumerator RotateToPath()
	{
		while(true){
			Vector3 targetVec = myAgent.path.corners[1]-transform.position;
			targetVec.y = 0;
			Vector3 myFrw = transform.forward;
			myFrw.y = 0;
			float angleTurn = Vector3.Angle(targetVec, myFrw);
			angleTurn = Mathf.Clamp(angleTurn, 0, 90);
			if(angleTurn > minTurnAngle)
			{
				myAgent.speed = 0.01f;
				Vector3 pos = myAgent.path.corners[1];
				Quaternion targetRot = Quaternion.LookRotation(pos - transform.position, Vector3.up);
				float step = 0;
				while (step < 0.7f) {
					transform.rotation = Quaternion.SlerpUnclamped(transform.rotation, targetRot, step);
					yield return null;
					step+=Time.deltaTime * turnSpeed;
				}
			}else{
				float setSpeed = maxSpeed - (angleTurn/minTurnAngle);
				setSpeed = Mathf.Clamp(setSpeed, 0.1f, maxSpeed);
				myAgent.speed = setSpeed;
			}
			break;
		}
	}

	/// <summary>
	/// Sets the state and runs its entry actions. Entering stay resets delayTimer, and entering
	/// move builds a path if the agent has none. Entering attack stops the agent only if the
	/// line-of-sight test passes, and otherwise falls back to move. Time-level tanks never change
	/// state.
	/// </summary>
	void SwitchState(TankState _ts)
	{
        if (timeLevel)
        {
            return;
        }
		myTankState = _ts;
		switch(myTankState)
		{
		case TankState.stay:
			delayTimer = 0;
			break;
		case TankState.move:
			if(!myAgent.hasPath){
				NewPathCalculate(moveToPosition);
			}
			break;
		case TankState.attack:
			shootTimer = 0;
			RaycastHit hit;
			// The line always ends 0.7 units above the player's position, and attack is kept only
			// if the first collider on it is tagged Player or T34.
			if (Physics.Linecast(top.transform.position+top.transform.forward, Player_Controller.init.transform.position+Vector3.up*0.7f, out hit, myMask)) {
				if (hit.collider.tag == "Player" || hit.collider.tag == "T34") {
					if(wordCon!=null){
						wordCon.StartAttackIcon (this);
					}
				} else {
					SwitchState (TankState.move);
					return;
				}
			} else {
				SwitchState (TankState.move);
				return;
			}
			myAgent.speed = 0;
			break;
		case TankState.repair:
			break;
		}
	}

	/// <summary>
	/// Takes a shell from the pool chosen by ID (one pool for ID 1, another for every other ID) and
	/// moves it at 200 units per second from the muzzle to targetPosition. It then clears the trail
	/// so that a reused shell starts without an old streak, and returns it. MoveTowards lands
	/// exactly on the target, so the loop ends.
	/// </summary>
	IEnumerator MoveShell(Vector3 targetPosition)
	{
		int n = 0;
		if (ID == 1) {
			n = 304;
		} else {
			n = 305;
		}
		GameObject shell = FastPoolManager.GetPool (n).FastInstantiate ();
		shell.transform.position = shootFX.transform.position;
		while (shell.transform.position != targetPosition) {
			shell.transform.position = Vector3.MoveTowards (shell.transform.position, targetPosition, Time.deltaTime*200F);
			yield return null;
		}
		shell.GetComponent<TrailRenderer>().Clear();
		FastPoolManager.GetPool (n).FastDestroy (shell);
	}
	/// <summary>
	/// Performs the same flight as MoveShell.
	/// </summary>
	IEnumerator MoveShellMiss(Vector3 targetPosition)
	{
		int n = 0;
		if (ID == 1) {
			n = 304;
		} else {
			n = 305;
		}
		GameObject shell = FastPoolManager.GetPool (n).FastInstantiate ();
		shell.transform.position = shootFX.transform.position;
		while (shell.transform.position != targetPosition) {
			shell.transform.position = Vector3.MoveTowards (shell.transform.position, targetPosition, Time.deltaTime*200F);
			yield return null;
		}
		shell.GetComponent<TrailRenderer>().Clear();
		FastPoolManager.GetPool (n).FastDestroy (shell);
	}

	/// <summary>
	/// Drops the target, restarts the target search and returns to move.
	/// </summary>
	void StopShooting()
	{
		target = null;
		StartCoroutine(CheckEnemyAndAttack());
		SwitchState (TankState.move);
	}
	/// <summary>
	/// Recoil: moves the tank 0.1 units back along the turret's facing in about 1/15 s, then eases
	/// it back to where it was over about a second.
	/// </summary>
	IEnumerator ShootMovement()
	{
		Vector3 myPos = transform.position;
		Vector3 targetpos = transform.position-top.forward*0.1f;
		float speed = 0;
		while (speed < 1) {
			transform.position = Vector3.Lerp (transform.position, targetpos, speed);
			Debug.Log (transform.position);
			yield return null;
			speed += Time.deltaTime*15;
		}
		speed = 0;
		while (speed < 1) {
			transform.position = Vector3.Lerp (transform.position, myPos, speed);
			yield return null;
			speed += Time.deltaTime;
		}
	}
	/// <summary>
	/// One shot: it shows the muzzle effect, casts a line to a scattered aim point, flies a shell,
	/// waits for the flight time, then applies damage and spawns the impact effect. A target that
	/// has been deactivated ends the attack instead.
	/// </summary>
	IEnumerator ShootAnimation()
	{
		if (target != null && !target.gameObject.activeSelf)
		{
			StopShooting();
			yield break;
		}
			shootFX.SetActive (true);
			Vector3 offset = target.position - shootFX.transform.position;
			// The aim point is scattered within 1.5 units of the target, then pushed 1 unit past
			// it along the firing line and 1 unit up.
			Vector3 posHit = target.position + (Random.insideUnitSphere*1.5f) + offset.normalized+Vector3.up;
			int obtacleType = 0;
			RaycastHit hit;
			// The first collider on the cast decides obtacleType. Player or T34 give 113 for
			// bullets and 103 for shells, Ground gives 112 or 104, and Sand and Stone have their
			// own values. Wheel or any other tag leaves 0. Only 103 and 113 deal damage, and any
			// positive value also picks the pool for the impact effect.
			if (Physics.Linecast (shootFX.transform.position, posHit, out hit, myMask)) {
				if (hit.collider.tag == "Player" || hit.collider.tag == "T34") {
					switch (myShellType) {
					case shellTupe.bullet:
						obtacleType = 113;
						break;
					case shellTupe.smallShell:
						obtacleType = 103;
						break;
					case shellTupe.mediumSHell:
						obtacleType = 103;
						break;
					case shellTupe.bigShell:
						obtacleType = 103;
						break;
					case shellTupe.bomb:
						obtacleType = 103;
						break;
					}
				} else if (hit.collider.tag == "Wheel") {
				} else if (hit.collider.tag == "Ground") {
					switch (myShellType) {
					case shellTupe.bullet:
						obtacleType = 112;
						break;
					case shellTupe.smallShell:
						obtacleType = 104;
						break;
					case shellTupe.mediumSHell:
						obtacleType = 104;
						break;
					case shellTupe.bigShell:
						obtacleType = 104;
						break;
					case shellTupe.bomb:
						obtacleType = 104;
						break;
					}
				} else if (hit.collider.tag == "Sand") {
					obtacleType = 117;
				} else if (hit.collider.tag == "Stone") {
					obtacleType = 116;
				}
			}
			float distanceToTarget = Vector3.Distance (target.transform.position, gun.transform.position);
			// The wait matches MoveShell's speed of 200 units per second, so a target 100 units
			// away is damaged after 0.5 s.
			float timeToHit = distanceToTarget / 200;
			if (obtacleType > 0) {
				StartCoroutine (MoveShell (hit.point));
			} else {
				// With no usable hit, the shell flies to 2 units above the target, shifted -1 or 0
				// units along x, because the integer Random.Range excludes its upper bound.
				StartCoroutine (MoveShell (target.position+Vector3.up*2+Vector3.right*Random.Range(-1, 1)));
			}
			yield return new WaitForSeconds(timeToHit);
			shootFX.SetActive (false);
			if (obtacleType == 103 || obtacleType == 113) {
				// hit is read after the wait, so a collider destroyed in the meantime is not
				// guarded against.
				if(hit.collider.tag == "T34")
				{
					// When GetDmg on the T34 returns true, the attack ends without an impact
					// effect.
					if(hit.collider.transform.GetComponent<T34_Controller>().GetDmg(dmg, hit.point, false, transform))
					{
						StopShooting();
						yield break;
					}
				}
				else {
					hit.collider.transform.root.GetComponent<Player_Controller>().GetHit (dmg);
				}
			}
			if (obtacleType > 0) {
				ShootHitObtacles (hit.point, Quaternion.LookRotation (-hit.normal), obtacleType);
			}
	}
	/// <summary>
	/// Places a pooled effect from pool _n at the hit point, facing into the surface.
	/// </summary>
	void ShootHitObtacles(Vector3 _pos, Quaternion _angle, int _n)
	{
		GameObject hitEff = FastPoolManager.GetPool(_n).FastInstantiate();
		hitEff.transform.position = _pos;
		hitEff.transform.rotation = _angle;
	}

	/// <summary>
	/// Track repair. It counts the tank in tankStay, checks the stopped-tank achievements, and
	/// swings the hull by 20 degrees per unit of agent speed. It then swaps the agent for an
	/// obstacle for _t seconds, flags the spawner to recalculate paths, and restores the saved path
	/// at speed 0.1. With speed 0.5, a right-track hit turns the hull 10 degrees right.
	/// </summary>
	IEnumerator Repair(float _t, bool _right)
	{
		Player_Controller.init.tankStay++;
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			if (!mySDC.achivementsBase [3]) {
				if (((int)Player_Controller.init.tankStay) == 5) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_stop_them");
					mySDC.achivementsBase[3] = true;
				}
			}
			if (!mySDC.achivementsBase [9]) {
				if (((int)Player_Controller.init.tankStay) == 7) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_you_shall_not_pass");
					mySDC.achivementsBase[9] = true;
				}
			}
		}
		SwitchState (TankState.repair);
		float newRot = transform.localEulerAngles.y;
		if (_right) {
			newRot += myAgent.speed*20;
		} else {
			newRot -= myAgent.speed*20;
		}
		myAgent.speed = 0;
		float speed = 0;
		while (speed < 0.7f) {
			Vector3 newAngle = transform.localEulerAngles;
			newAngle.y = Mathf.LerpAngle (newAngle.y, newRot, speed);
			transform.localEulerAngles = newAngle;
			yield return null;
			speed+=Time.deltaTime*1.5f;
		}
		myAgent.enabled = false;
		myPath = myAgent.path;
		myObtacle.enabled = true;
		// The 0.2 s gaps keep the agent and the obstacle from being enabled at the same time.
		yield return new WaitForSeconds (0.2f);
		Spawner_Controller.instant.recalculattePath = true;
		yield return new WaitForSeconds (_t);
		myObtacle.enabled = false;
		yield return new WaitForSeconds (0.2f);
		myAgent.enabled = true;
		myAgent.path = myPath;
		myAgent.speed = 0.1f;
		Spawner_Controller.instant.recalculattePath = true;
		// Decremented when the repair finishes, or by the track hit that stops it early.
		Player_Controller.init.tankStay--;
		myCor = null;
		SwitchState (TankState.move);
	}

	/// <summary>
	/// Burns for at most 40 ticks of 0.4 s, which is 16 s. Once more than 20 ticks have passed,
	/// each tick first has a 5% chance to put the fire out; otherwise GetDmgByFire is applied. The
	/// fire effect is parented to the tank at the hit point and returned to its pool on either
	/// exit.
	/// </summary>
	IEnumerator TankInFire(Vector3 _pos)
	{
		inFire = true;
		// tankInFire counts burning tanks. A tank that dies burning releases the fire and its
		// count itself.
		Player_Controller.init.tankInFire++;
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			if (!mySDC.achivementsBase [13]) {
				if (((int)Player_Controller.init.tankInFire) == 2) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_burnt");
					mySDC.achivementsBase[13] = true;
				}
			}
			if (!mySDC.achivementsBase [14]) {
				if (((int)Player_Controller.init.tankInFire) == 3) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_pyromancer");
					mySDC.achivementsBase[14] = true;
				}
			}
		}
		GameObject fireChild = FastPoolManager.GetPool(111).FastInstantiate ();
		fireChild.transform.localScale = Vector3.one;
		fireChild.transform.SetParent (transform);
		fireChild.transform.position = _pos;
		int fireTicks = 0;
		while (fireTicks < 40) {
			yield return new WaitForSeconds (0.4f);
			if (fireTicks > 20) {
				bool stopFElement = Random.Range (0.0f, 1f) > 0.95f;
				if(stopFElement) {
					inFire = false;
					Debug.Log ("Ogon' Potushen");
					Player_Controller.init.tankInFire--;
					FastPoolManager.GetPool(111).FastDestroy(fireChild);
					yield break;
				}
			}
			GetDmgByFire ();
			fireTicks++;
		}
		inFire = false;
		Player_Controller.init.tankInFire--;
		FastPoolManager.GetPool(111).FastDestroy(fireChild);
	}

	/// <summary>
	/// Lowers armor without going below 0 and shows the amount, so guiCon must already be set.
	/// </summary>
	public void BreakArmor(int _amount)
	{
		armor-=_amount;
		if(armor<0){
			armor = 0;
		}
		guiCon.ShowBreakArmorPanel(_amount, transform.position + Vector3.up*3.5f);
	}

	/// <summary>
	/// Applies a hit at _hitPoint. A hit inside the toplivnibak radius has a 20% chance to start a
	/// fire, a hit inside the boeucladka radius has a 20% chance to kill outright, and any hit has
	/// a 10% chance to deal double. It returns true only when this hit kills the tank, after the
	/// wreck is placed, the tank is returned to its pool and its coroutines are stopped.
	/// </summary>
	public bool GetDmg(int _dmg, Vector3 _hitPoint, bool hitTop)
	{
		if (death) {
			return false;
		}
		string textMassage = string.Empty;
		bool destroyTank = false;
		if (toplivnibak != null) {
			if (Vector3.Distance (toplivnibak.position, _hitPoint) < toplivnibak.lossyScale.x) {
				// Random.Range(0, 10) yields 0 to 9, so > 7 passes only for 8 or 9, a 20% chance.
				if (UnityEngine.Random.Range (0, 10) > 7) {
					if (fireCor != null) {
						StopCoroutine (fireCor);
					}
					fireCor = StartCoroutine (TankInFire (_hitPoint));
					textMassage = Localization.getLocalizedString ("inFire");
				}
			}
		}
		if (boeucladka != null) {
			if (Vector3.Distance (boeucladka.position, _hitPoint) < boeucladka.lossyScale.x) {
				if (UnityEngine.Random.Range (0, 10) > 7) {
					KillTankData ();
					GameObject boom = FastPoolManager.GetPool (118).FastInstantiate ();
					if (top != null) {
						boom.transform.position = top.position;
					} else {
						boom.transform.position = transform.position + Vector3.up * 0.5f;
					}
					// hitBoeukladka counts consecutive detonations, and a hit that misses the zone
					// or fails the roll resets it to 0.
					Player_Controller.init.hitBoeukladka++;
					if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
						if (!mySDC.achivementsBase [15]) {
							if (((int)Player_Controller.init.hitBoeukladka) == 2) {
								GooglePlayManager.Instance.UnlockAchievement ("achievement_exploder");
								mySDC.achivementsBase[15] = true;
							}
						}
					}
					// Setting _dmg to hp makes the hit fatal, and a crit can still double the
					// amount shown.
					_dmg = hp;
					destroyTank = true;
					textMassage = Localization.getLocalizedString ("boeuk");
				} else {
					Player_Controller.init.hitBoeukladka = 0;
				}
			} else {
				Player_Controller.init.hitBoeukladka = 0;
			}
		}
		bool crit = UnityEngine.Random.value>0.9f;
		if (crit) {		
			_dmg *= 2;
		}
		hp-=_dmg;
		// destroyTank forces the critical look on the damage panel.
		if (destroyTank) {
			crit = true;
		}
		if(guiCon!=null){
			guiCon.AddDmg (_dmg);
			guiCon.ShowDmgPanel(_dmg, transform.position+Vector3.up*3.5f, crit);
		}
		if(hp>0)
		{
			if(myHPImg!=null){
				myHPImg.fillAmount = (float)hp/(float)maxHP;
				myHPImg.gameObject.SetActive(true);
			}
			// Random.Range(0, 10) > 5 passes for 6 to 9. A surviving tank within shootDistance of
			// the player therefore tries to attack 40% of the time.
			if (UnityEngine.Random.Range (0, 10) > 5) {
				if (Vector3.Distance (transform.position, Player_Controller.init.transform.position) < shootDistance) {
					SwitchState (TankState.attack);
				}
			}
			return false;
		}
		// StopAllCoroutines below cuts TankInFire short before its own cleanup can run, so the
		// fire effect and its count are released here.
		if (inFire) {
			GameObject fireEff = transform.GetComponentInChildren<FireMark>().gameObject;
			FastPoolManager.GetPool (111).FastDestroy (fireEff);
			inFire = false;
			Player_Controller.init.tankInFire--;
		}
		// The boeucladka branch may already have called this, and the death guard in KillTankData
		// keeps the kill from being counted twice.
		KillTankData ();
        	if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			if (hitTop) {
				if (!mySDC.achivementsBase [11]) {
					if (Vector3.Distance (transform.position, Player_Controller.init.transform.position) >= 250f) {
						GooglePlayManager.Instance.UnlockAchievement ("achievement_elite_sniper");
						mySDC.achivementsBase[11] = true;
					}
				}
			} else {
				if (!mySDC.achivementsBase [10]) {
					if (Vector3.Distance (transform.position, Player_Controller.init.transform.position) >= 250f) {
						GooglePlayManager.Instance.UnlockAchievement ("achievement_sniper");
						mySDC.achivementsBase[10] = true;
					}
				}
			}
		}
		StartCoroutine (AchivementCheck ());
		if (guiCon == null) {
			guiCon = GUI_Controller.init;
		}
		guiCon.AddTankToDestr ((int)Player_Controller.init.tankKilledOverAll);
		if (wordCon == null) {
			wordCon = WorldCanvas_Controller.Instance;
		}
		wordCon.RemoveTank (guiPosition);
		// The wreck comes from pool ID + 60 and is mirrored on x half of the time.
		GameObject destroyedTank = FastPoolManager.GetPool (ID + 60).FastInstantiate ();
		GameObject explBlack = FastPoolManager.GetPool (104).FastInstantiate ();
		explBlack.transform.position = transform.position;
		destroyedTank.transform.position = transform.position;
		destroyedTank.transform.rotation = bodyLOD0.rotation;
		if (UnityEngine.Random.Range (0.0f, 1.0f) > 0.5f) {
			Vector3 sc = destroyedTank.transform.localScale;
			sc.x *= -1;
			destroyedTank.transform.localScale = sc;
		}
		if (myHPImg != null) {
			FastPoolManager.GetPool ((int)Core.eFast_members_ID.canvas_hp_activate).FastDestroy (myHPImg.gameObject);
		}
		if(!timeLevel){
			Spawner_Controller.instant.RemoveTank (this);
			Spawner_Controller.instant.recalculattePath = true;
		}
		if (textMassage == string.Empty) {
			textMassage = Localization.getLocalizedString ("destr");
		}
		if(myAgent!=null){
			myAgent.enabled = false;
		}
		// The tank returns to pool ID + tankLevel*5 when it is standard, and to ID + 40 for the
		// other two types. A standard tank with ID 3 at level 2 goes to pool 13.
		if (myTankType == TankType.standart) {
			FastPoolManager.GetPool (ID + (tankLevel*5)).FastDestroy (gameObject);
		}
		if (myTankType == TankType.motocycle) {
			FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
		}
		if(myTankType == TankType.artillery){
			FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
		}
		guiCon.ShowMassage (textMassage);
		if (timeLevel) {
			if(GetComponent<DG.Tweening.DOTweenPath>() !=null)
			GetComponent<DG.Tweening.DOTweenPath> ().DOPause ();
		}
		// Ends every coroutine this component started, including Rotate, the target search, fire
		// and repair.
		StopAllCoroutines ();
		death = true;
		return true;
	}

	/// <summary>
	/// Each tick deals maxHP / 100 in integer division, doubled 10% of the time. maxHP 500 gives 5
	/// or 10, while maxHP below 100 gives 0. On a kill it runs the same death steps as GetDmg,
	/// without the message, the explosion or the mirroring.
	/// </summary>
	void GetDmgByFire()
	{
		bool crit = UnityEngine.Random.value>0.9f;
		int damage = maxHP / 100;
		if (crit) {		
			damage = damage * 2;
		}
		hp-=damage;
		guiCon.ShowDmgPanel(damage, transform.position+Vector3.up*3.5f, crit);
		if(hp>0)
		{
			myHPImg.fillAmount = (float)hp/(float)maxHP;
			myHPImg.gameObject.SetActive(true);
		}else
		{
			if (inFire) {
				GameObject fireEff = transform.GetComponentInChildren<FireMark>().gameObject;
				FastPoolManager.GetPool (111).FastDestroy (fireEff);
				inFire = false;
				Player_Controller.init.tankInFire--;
			}
			KillTankData ();
			StartCoroutine (AchivementCheck ());
			guiCon.AddTankToDestr ((int)Player_Controller.init.tankKilledOverAll);
			if(wordCon!=null){
				wordCon.RemoveTank (guiPosition);
			}
			GameObject destroyedTank = FastPoolManager.GetPool (ID + 60).FastInstantiate ();
			destroyedTank.transform.position = transform.position;
			destroyedTank.transform.rotation = bodyLOD0.rotation;
			FastPoolManager.GetPool ((int)Core.eFast_members_ID.canvas_hp_activate).FastDestroy (myHPImg.gameObject);
			if(!timeLevel){
				Spawner_Controller.instant.RemoveTank (this);
				Spawner_Controller.instant.recalculattePath = true;
			}
			myAgent.enabled = false;
			if (myTankType == TankType.standart) {
				FastPoolManager.GetPool (ID + (tankLevel*5)).FastDestroy (gameObject);
			}
			if (myTankType == TankType.motocycle) {
				FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
			}
			if(myTankType == TankType.artillery){
				FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
			}
			if (timeLevel) {
				GetComponent<DG.Tweening.DOTweenPath> ().DOPause ();
			}
			StopAllCoroutines ();
		}
	}

	/// <summary>
	/// Records a kill once per tank life. It raises the global and per-type kill counters, notifies
	/// TimeLevelController on time levels, and advances matching quests among the five active
	/// slots, reporting any quest that has reached its count. A killMoto quest advances only when
	/// ID is 1.
	/// </summary>
	void KillTankData()
	{
		if (death) {
			return;
		}
		death = true;
		Player_Controller.init.tankKilledOverAll++;
		Player_Controller.init.tankKilledByTypes[ID-1]++;
		if(timeLevel){
			TimeLevelController.init.UPdTanks ();
		}
		for(int i = 0; i<5;i++)
		{
			if(mySDC.myActiveQuests[i]!=null){
				switch(mySDC.myActiveQuests[i].myQType)
				{
				case Quest.TypeQuest.killTanksPerGame:
					mySDC.myActiveQuests[i].progress++;
					break;
				case Quest.TypeQuest.killTanksAll:
				case Quest.TypeQuest.killInRow:
					mySDC.myActiveQuests[i].progress++;
					break;
				case Quest.TypeQuest.killEliteTank:
					if(tankLevel >= 1)
					{
						mySDC.myActiveQuests[i].progress++;
					}
					break;
				case Quest.TypeQuest.killMoto:
					if(ID == 1)
					{
						mySDC.myActiveQuests[i].progress++;
					}
					break;
				case Quest.TypeQuest.killArtillery:
					if(ID == 7)
					{
						mySDC.myActiveQuests[i].progress++;
					}
					break;
				}
				if(mySDC.myActiveQuests[i].progress>=mySDC.myActiveQuests[i].count)
				{
					if(guiCon!=null){
						guiCon.CompliteQuest(mySDC.myActiveQuests[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// When Google Play is connected, checks the kill-streak and total-kill thresholds one at a
	/// time, 0.1 s apart, unlocking each achievement once and marking it in mySDC. Each check needs
	/// its counter to equal the threshold exactly.
	/// </summary>
	IEnumerator AchivementCheck()
	{
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			if (!mySDC.achivementsBase [1]) {
				if (((int) Player_Controller.init.killRow) == 7) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_successful_series");
					mySDC.achivementsBase[1] = true;
				}
			}
			yield return new WaitForSeconds (0.1f);
			if (!mySDC.achivementsBase [5]) {
				if (((int)Player_Controller.init.killRow) == 12) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_very_successful_series");
					mySDC.achivementsBase[5] = true;
				}
			}
			yield return new WaitForSeconds (0.1f);
			if (!mySDC.achivementsBase [6]) {
				if (((int)Player_Controller.init.killRow) == 15) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_super_successful_series");
					mySDC.achivementsBase[6] = true;
				}
			}
			yield return new WaitForSeconds (0.1f);
			if (!mySDC.achivementsBase [0]) {
				if (((int)Player_Controller.init.tankKilledOverAll) == 20) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_defender");
					mySDC.achivementsBase[0] = true;
				}
			}
			yield return new WaitForSeconds (0.1f);
			if (!mySDC.achivementsBase [4]) {
				if (((int)Player_Controller.init.tankKilledOverAll) == 50) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_hero");
					mySDC.achivementsBase[4] = true;
				}
			}
			yield return new WaitForSeconds (0.1f);
			if (!mySDC.achivementsBase [8]) {
				if (((int)Player_Controller.init.tankKilledOverAll) == 200) {
					GooglePlayManager.Instance.UnlockAchievement ("achievement_the_great_hero");
					mySDC.achivementsBase[8] = true;
				}
			}
		}
		yield return new WaitForSeconds (0.1f);
	}

	public float TankMovingSpeed()
	{
		return myAgent.speed;
	}

	/// <summary>
	/// Damage from another tank: a 5% crit chance, no zone checks and no KillTankData. Such a kill
	/// counts in killedByTanks and not in the player's kill counters or quests. A surviving tank
	/// that is not already attacking turns on an attacker within range, but takes it as target only
	/// when the attacker has no Tank_Controller.
	/// </summary>
	public bool GetDmgByTank(int _dmg, Vector3 _hitPoint, Transform _t, bool hitTop)
	{
		bool crit = UnityEngine.Random.value>0.95f;
		if (crit) {		
			_dmg *= 2;
		}
		hp-=_dmg;
		if(guiCon!=null){
			guiCon.AddDmg (_dmg);
			guiCon.ShowDmgPanel(_dmg, transform.position+Vector3.up*3.5f, crit);
		}
		if(hp>0)
		{
			myHPImg.fillAmount = (float)hp/(float)maxHP;
			myHPImg.gameObject.SetActive(true);
			if(myTankState != TankState.attack && Vector3.Distance(transform.position, _t.position) < shootDistance)
			{
				{
					SwitchState (TankState.attack);
					// The comparison uses Unity's object-to-bool conversion, so a missing
					// component compares equal to false.
					if(_t.GetComponent<Tank_Controller>()==false){
						target = _t;
					}
				}
			}

			return false;
		}
		if (inFire) {
			GameObject fireEff = transform.GetComponentInChildren<FireMark>().gameObject;
			FastPoolManager.GetPool (111).FastDestroy (fireEff);
			inFire = false;
			Player_Controller.init.tankInFire--;
		}
		Player_Controller.init.killedByTanks++;
		if(guiCon!=null){
			guiCon.AddTankToDestr ((int)Player_Controller.init.tankKilledOverAll);
		}
		if(wordCon!=null){
			wordCon.RemoveTank (guiPosition);
		}
		GameObject destroyedTank = FastPoolManager.GetPool (ID + 60).FastInstantiate ();
		GameObject explBlack = FastPoolManager.GetPool (104).FastInstantiate ();
		explBlack.transform.position = transform.position;
		destroyedTank.transform.position = transform.position;
		destroyedTank.transform.rotation = bodyLOD0.rotation;
		if (UnityEngine.Random.Range (0.0f, 1.0f) > 0.5f) {
			Vector3 sc = destroyedTank.transform.localScale;
			sc.x *= -1;
			destroyedTank.transform.localScale = sc;
		}
		FastPoolManager.GetPool ((int)Core.eFast_members_ID.canvas_hp_activate).FastDestroy (myHPImg.gameObject);
		if(!timeLevel){
			Spawner_Controller.instant.RemoveTank (this);
			Spawner_Controller.instant.recalculattePath = true;
		}
		myAgent.enabled = false;
		if (myTankType == TankType.standart) {
			FastPoolManager.GetPool (ID + (tankLevel*5)).FastDestroy (gameObject);
		}
		if (myTankType == TankType.motocycle) {
			FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
		}
		if(myTankType == TankType.artillery){
			FastPoolManager.GetPool (ID + 40).FastDestroy (gameObject);
		}
		StopAllCoroutines ();
		return true;
	}

	#region CallBacks
	public bool AttackState(){
		if (myTankState == TankState.attack) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes the tank without scoring: it drops the HP bar and returns the tank to pool ID, not
	/// to the per-type pool used on death.
	/// </summary>
	public void SilentDestroy()
	{
		if(wordCon!=null){
			wordCon.RemoveTank (guiPosition);
		}
		FastPoolManager.GetPool ((int)Core.eFast_members_ID.canvas_hp_activate).FastDestroy (myHPImg.gameObject);
		FastPoolManager.GetPool (ID).FastDestroy (gameObject);
		StopAllCoroutines ();
	}

	/// <summary>
	/// Stops the coroutines and destroys the GameObject instead of returning it to a pool.
	/// </summary>
	public void DesableTank()
	{
		StopAllCoroutines ();
		Destroy (gameObject);
		SwitchState (TankState.stay);
	}

	/// <summary>
	/// Enters attack only if the line-of-sight test in SwitchState passes.
	/// </summary>
	public void GetAggro()
	{
		SwitchState(TankState.attack);
	}
	/// <summary>
	/// Restarts the fire at the toplivnibak point, replacing any fire already running.
	/// </summary>
	public void HitBak()
	{
		if (fireCor != null) {
			StopCoroutine(fireCor);
		}
		fireCor = StartCoroutine(TankInFire (toplivnibak.position));
	}
	/// <summary>
	/// Passes Vector3.zero as the hit point, so the zone rolls apply only if a zone lies within its
	/// radius of the world origin. The full maxHP makes the hit fatal whether or not it crits.
	/// </summary>
	public void DestroyTank()
	{
		GetDmg (maxHP, Vector3.zero, false);
	}

	/// <summary>
	/// Deals a twentieth of maxHP, for example 10 for maxHP 200.
	/// </summary>
	public void HitTank()
	{
		GetDmg (maxHP/20, Vector3.zero, false);
	}

	/// <summary>
	/// On time levels, pauses the path tween for 12 s. Otherwise it stops any running repair and
	/// releases that repair's tankStay count before a new 10 s repair starts, and advances each
	/// active breakTracks quest by one.
	/// </summary>
	public void HitRightTrack()
	{
		if(timeLevel){
			GetComponent<DG.Tweening.DOTweenPath> ().DOPause ();
			Invoke ("ReturnToMoving", 12);
		}else{
			if(myCor!=null)
			{
				StopCoroutine(myCor);
				Player_Controller.init.tankStay--;
			}
			myCor = StartCoroutine(Repair (10f, true));
			for(int i = 0; i<5;i++)
			{
				if(mySDC.myActiveQuests[i]!=null){
					if(mySDC.myActiveQuests[i].myQType == Quest.TypeQuest.breakTracks)
					{
						mySDC.myActiveQuests[i].progress++;
						if(mySDC.myActiveQuests[i].progress>=mySDC.myActiveQuests[i].count)
						{
							if(guiCon!=null){
								guiCon.CompliteQuest(mySDC.myActiveQuests[i]);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Mirrors HitRightTrack, with the hull swung the other way.
	/// </summary>
	public void HitLeftTrack()
	{
		if(timeLevel){
			GetComponent<DG.Tweening.DOTweenPath> ().DOPause ();
			Invoke ("ReturnToMoving", 12);
		}else{
			if(myCor!=null)
			{
				StopCoroutine(myCor);
				Player_Controller.init.tankStay--;
			}
			myCor = StartCoroutine(Repair (10f, false));
			for(int i = 0; i<5;i++)
			{
				if(mySDC.myActiveQuests[i]!=null){
					if(mySDC.myActiveQuests[i].myQType == Quest.TypeQuest.breakTracks)
					{
						mySDC.myActiveQuests[i].progress++;
						if(mySDC.myActiveQuests[i].progress>=mySDC.myActiveQuests[i].count)
						{
							if(guiCon!=null){
								guiCon.CompliteQuest(mySDC.myActiveQuests[i]);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Resumes the path tween paused by a track hit.
	/// </summary>
	void ReturnToMoving()
	{
		GetComponent<DG.Tweening.DOTweenPath> ().DOPlay ();
	}

	#endregion
}
