/*
 * Moves a pooled shell along a ballistic path in FixedUpdate and resolves what it strikes.
 * InstantiateShell must run first to set damage, penetration, type and velocity and to activate
 * the shell. MoveBullet then steps the position each physics tick, and CheckHit raycasts the
 * segment just travelled. A hit is dispatched on the collider's tag: tanks go through an armor and
 * penetration roll, tracks may lose a track, and most other tags pick an impact effect and reset
 * the player's kill streak. The shell then usually fades its trail and returns to pool 200.
 */
using System.Collections;
using UnityEngine;

public class Shell_Controller : MonoBehaviour {
	private int dmg;
	private int penetra;
	private Vector3 currentVelocity;
	private Vector3 currentPosition;
	private Vector3 newPosition;
	private Vector3 newVelocity;
	private bool activeShell;
	private Material myMat;
	private TrailRenderer myTR;
	private bool used; //Т.К. выстрел обрабатывается в фиксед апдейте 
	[SerializeField] private LayerMask myMask;

	private ShellType myShell;

	private enum ShellState { NoState, Penetrate, Deflect, Hit }
	/// <summary>
	/// The int passed to InstantiateShell is cast to this enum, so 0 is Shell, 1 Fugas, 2
	/// SubCaliber and 3 Comulative. The order must not change.
	/// </summary>
	private enum ShellType { Shell, Fugas, SubCaliber, Comulative }


	public void InstantiateShell(int _d, Vector3 _direction, int _shellT, int _pen) {
		myShell = (ShellType)_shellT;

		//TrailRenderer
		if (myTR == null) {
			myTR = GetComponent<TrailRenderer>();
		}
		if (myMat == null) {
			myMat = myTR.material;
		}
		// Resets the trail alpha to 0.15, because DestroyBullet fades it on the cached material
		// before the object goes back to the pool.
		Color c = Color.white;
		c.a = 0.15f;
		myMat.SetColor("_TintColor", c);

		dmg = _d;
		penetra = _pen;

		currentPosition = transform.position;
		newPosition = newVelocity = Vector3.zero;
		currentVelocity = _direction;
		activeShell = true;
	}


	private void FixedUpdate() {

		if (activeShell) {
			MoveBullet();
		}
	}

	private void OnEnable() {
		used = false;
	}

	private void CheckHit(bool ignoreGlass) {
		if (used) {
			return;
		}
		// The ray covers exactly the segment from the last position to the next one, so a fast
		// shell cannot skip past thin colliders between ticks.
		Vector3 velocity = (newPosition - currentPosition).normalized;
		float distance = Vector3.Distance(newPosition, currentPosition);

		if (Physics.Raycast(currentPosition, velocity, out RaycastHit hit, distance, myMask)) {

			int id = 0;
			// Keeps the launch damage for the effect call, because the penetration branches
			// overwrite the dmg field with a randomized value.
			int dmgValue = dmg;

			// Angle between the surface normal and the shell's incoming direction reflected about
			// it. Larger values mean a shallower strike, which lowers penetration and can cause a
			// deflect.
			Vector3 refletTransform = Vector3.Reflect(hit.point - transform.position, hit.normal);

			float angle = Vector3.Angle(hit.normal, refletTransform);

			string tag = hit.collider.tag;

			switch (tag) {
				case "Tank":
				case "TankTop":
					Player_Controller.init.killRow++;
					Player_Controller.init.hitCount++;
					bool tankTop = hit.collider.tag == "TankTop";
					// When the tank's timeLevel flag is set, the armor roll is skipped: full
					// damage, a 103 effect and an immediate return to the pool without the trail
					// fade.
					if (hit.collider.transform.root.GetComponent<Tank_Controller>().timeLevel) {
						hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmg(dmg, hit.point, tankTop);
						ShowExplosion(hit, 103, dmgValue);
						myTR.Clear();
						FastPoolManager.GetPool(200).FastDestroy(gameObject);
						return;
					}
					// Armor is halved below when the hit point is at least as close to the
					// collider's rear (position - forward) as to its front.
					int tankArmor = hit.collider.transform.root.GetComponent<Tank_Controller>().GetArmor();

					//Корректирует точку для аррива информации о туче урона
					transform.position = hit.point;

					//Удар во внешнюю часть бронетанка!!!
					if (Vector3.Distance(hit.collider.transform.position + hit.collider.transform.forward, hit.point)
						>= Vector3.Distance(hit.collider.transform.position - hit.collider.transform.forward, hit.point))
						tankArmor = tankArmor / 2;

					ShellState s;
					// Each shell type rolls with its own effective penetration. For a base of 90
					// with integer division, Shell uses 90, Fugas 90 - 30 = 60, SubCaliber 90 + 22
					// = 112 and Comulative 90 + 30 = 120.
					switch (myShell) {
						case ShellType.Shell:
						s = GetShellStateHitTank(angle, this.penetra, tankArmor);
							switch (s) {
								case ShellState.Penetrate:
									id = 103;
									// Random.Range with ints excludes the upper bound, so for dmg
									// 50 this adds -5 to 4.
									dmg = dmg + UnityEngine.Random.Range(-(dmg / 10), dmg / 10);
									hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmg(dmg, hit.point, tankTop);
									break;
								case ShellState.Deflect:
									id = 107;
									// A deflect hands the shell to physics: the impulse along the
									// reflected direction makes it ricochet, and DestroyBullet
									// later removes this Rigidbody before pooling.
									Rigidbody rb_1 = gameObject.AddComponent<Rigidbody>();
									rb_1.AddForce(refletTransform * 10, ForceMode.Impulse);
									break;
								case ShellState.Hit:
									hit.collider.transform.root.GetComponent<Tank_Controller>().BreakArmor(dmg / 10);
									id = 106;
									break;
							}
							break;
						case ShellType.Fugas:
						s = GetShellStateHitTank(angle, this.penetra - this.penetra / 3, tankArmor);
							switch (s) {
								case ShellState.Penetrate:
									id = 103;
									// Only the random spread is doubled, so for dmg 50 the result
									// ranges from 40 to 58.
									int fugasDmg = dmg + UnityEngine.Random.Range(-(dmg / 10), dmg / 10) * 2;
									hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmg(fugasDmg, hit.point, tankTop);
									//разрушает броню сильнее
									hit.collider.transform.root.GetComponent<Tank_Controller>().BreakArmor(dmg / 3);
									break;
								case ShellState.Deflect:
									// A fugas that fails to penetrate still explodes at the impact
									// point through the spawner. The deflect case sets no effect
									// id.
									Spawner_Controller.instant.ShootFugas(hit.point, dmg);
									break;
								case ShellState.Hit:
									Spawner_Controller.instant.ShootFugas(hit.point, dmg);
									id = 106;
									break;
							}
							break;
						case ShellType.SubCaliber:
						s = GetShellStateHitTank(angle, this.penetra + this.penetra / 4, tankArmor);
							switch (s) {
								case ShellState.Penetrate:
									id = 103;
									dmg = dmg + UnityEngine.Random.Range(-(dmg / 10), dmg / 10);
									hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmg(dmg, hit.point, tankTop);
									break;
								case ShellState.Deflect:
									id = 107;
									Rigidbody rb_1 = gameObject.AddComponent<Rigidbody>();
									rb_1.AddForce(refletTransform * 10, ForceMode.Impulse);
									break;
								case ShellState.Hit:
									hit.collider.transform.root.GetComponent<Tank_Controller>().BreakArmor(dmg / 10);
									id = 106;
									break;
							}
							break;
						case ShellType.Comulative:
						s = GetShellStateHitTank(angle, this.penetra + this.penetra / 3, tankArmor);
							switch (s) {
								case ShellState.Penetrate:
									id = 103;
									// Cumulative damage is always raised: for dmg 50 it adds 5 to
									// 9.
									dmg = dmg + UnityEngine.Random.Range(+dmg / 10, dmg / 5);
									hit.collider.transform.root.GetComponent<Tank_Controller>().GetDmg(dmg, hit.point, tankTop);
									break;
								case ShellState.Deflect:
									id = 107;
									Rigidbody rb_1 = gameObject.AddComponent<Rigidbody>();
									rb_1.AddForce(refletTransform * 10, ForceMode.Impulse);
									break;
								case ShellState.Hit:
									hit.collider.transform.root.GetComponent<Tank_Controller>().BreakArmor(tankArmor / 10);
									id = 106;
									break;
							}
							break;
					}

					break;
				case "Track":
					Player_Controller.init.killRow++;
					Player_Controller.init.hitCount++;
					switch (myShell) {
						case ShellType.Shell:
						case ShellType.SubCaliber:
						case ShellType.Comulative:
							id = 105;
							// Non-fugas shells disable a track with a 75 percent chance; fugas
							// always does.
							if (UnityEngine.Random.Range(0f, 1f) > 0.25f) {
								WorldCanvas_Controller.Instance.AddRepairIcon(hit.collider.transform.root.gameObject);
								// The side hit is whichever of the root's +right and -right points
								// lies closer to the hit.
								if (Vector3.Distance(hit.point, hit.collider.transform.root.position + hit.collider.transform.root.right)
									< Vector3.Distance(hit.point, hit.collider.transform.root.position - hit.collider.transform.root.right)) {
									hit.collider.transform.root.GetComponent<Tank_Controller>().HitRightTrack();
								}
								else {
									hit.collider.transform.root.GetComponent<Tank_Controller>().HitLeftTrack();
								}
							}
							break;
						case ShellType.Fugas:
							id = 103;
							WorldCanvas_Controller.Instance.AddRepairIcon(hit.collider.transform.root.gameObject);
							if (Vector3.Distance(hit.point, hit.collider.transform.root.position + hit.collider.transform.root.right)
								< Vector3.Distance(hit.point, hit.collider.transform.root.position - hit.collider.transform.root.right)) {
								hit.collider.transform.root.GetComponent<Tank_Controller>().HitRightTrack();
							}
							else {
								hit.collider.transform.root.GetComponent<Tank_Controller>().HitLeftTrack();
							}
							break;

					}
					break;
				case "Ground":
					// A miss onto ground, sand, blocks, water, houses, wood, bricks or stone
					// resets the kill streak. Tank and track hits extend it, and trees and lights
					// leave it unchanged.
					Player_Controller.init.killRow = 0;
					//Ground
					id = 104;
					GameObject effect = FastPoolManager.GetPool(501, null).FastInstantiate(null);
					effect.transform.rotation = Quaternion.LookRotation(-hit.normal);
					// The effect faces into the surface, so stepping back along its forward lifts
					// it 0.1 off the hit point.
					effect.transform.position = hit.point - effect.transform.forward * 0.1f;
					break;
				case "Sand":
					Player_Controller.init.killRow = 0;
					id = 117;
					break;
				case "Block":
					Player_Controller.init.killRow = 0;
					id = 104;
					break;
				case "Tree":
					id = 115;
					Vector3 forceT = hit.collider.transform.position - transform.position;
					hit.collider.GetComponent<Tree_Controller>().HitTree(forceT.normalized * 10, hit.point);
					break;
				case "Light":
					id = 107; // Scratch
					Vector3 forceP = hit.collider.transform.position - transform.position;
					hit.collider.GetComponent<Tree_Controller>().HitLight(forceP.normalized * 10, hit.point);
					break;
				case "Water":
					Player_Controller.init.killRow = 0;
					id = 110;
					break;
				case "House":
					Player_Controller.init.killRow = 0;
					id = 110;
					break;
				case "Wood":
					Player_Controller.init.killRow = 0;
					id = 109;
					break;
				case "Bricks":
					Player_Controller.init.killRow = 0;
					id = 102;
					break;
				case "Stone":
					Player_Controller.init.killRow = 0;
					id = 116;
					break;
				default:
					break;
			}

			// Marks the shell so no further hit is processed before the pool reuses it; OnEnable
			// clears the flag.
			used = true;
			if (id > 0) ShowExplosion(hit, id, dmgValue);
			StartCoroutine(DestroyBullet());
		}
		else {
			// A shell that falls below y = -10 without hitting anything is also faded out and
			// returned to the pool.
			if (transform.position.y < -10) {
				StartCoroutine(DestroyBullet());
			}
		}

	}

	private ShellState GetShellStateHitTank(float _angle, int _penetrationShell, int _tankArmor) {
		Debug.Log("_penetrationShell " + _penetrationShell);
		//бронебоойность на его калибре 
		float shellPenetrationValue = (float)_penetrationShell;
		Debug.Log("mPen " + shellPenetrationValue);
		// Worked roll: penetration 100, a random bonus of 45 (range 30 to 60) and angle 30 give
		// 100 + 45 - 15 = 130. Armor 120 then penetrates, since 120 - 130 < 0.
		float pen = shellPenetrationValue + (UnityEngine.Random.Range(shellPenetrationValue * 0.3f, shellPenetrationValue * 0.6f)) - _angle * 0.5f;
		Debug.Log("pen " + pen);
		// Above 55 degrees plus the gun's HardAngle upgrade, even a penetrating roll deflects
		// unless armor is 0. A failed roll is always a plain Hit, whatever the angle.
		ShellState myState;
		//Вшиты коэфициенты зависящие от бронепробитбя снаряда
		if (_angle > 55 + Core.myData.myGunsUpgrades[Core.myData.currentGun, (int)UpgradesType.HardAngle] && _tankArmor - pen < 0) {
			//Деплект при броне равной или меньшей бьющему снаяду
			if (_tankArmor == 0) {
				myState = ShellState.Penetrate; //0 tank armor can't deflect
			}
			else {
				GUI_Controller.init.ShowMassage("炮弹被弹开了");
				myState = ShellState.Deflect;
			}
		}
		else if (_tankArmor - pen < 0) {
			myState = ShellState.Penetrate;
		}
		else {
			GUI_Controller.init.ShowMassage("装甲没有破损");
			myState = ShellState.Hit;
		}
		GUI_Controller.init.HitInfoShow(_angle, myState.ToString());
		return myState;
	}
	IEnumerator DestroyBullet() {
		// сначала фейдим трейл:
		activeShell = false;
		Color c = myMat.GetColor("_TintColor");
		// Fades the trail alpha from 0.15 in steps of 0.02 every 0.1 s, about eight steps, then
		// waits another second before pooling.
		for (float f = 0.15f; f > 0; f -= 0.02f) {
			c.a = f;
			myMat.SetColor("_TintColor", c);
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1f);
		if (GetComponent<Rigidbody>()) {
			Destroy(GetComponent<Rigidbody>());
		}
		myTR.Clear();
		FastPoolManager.GetPool(200).FastDestroy(gameObject);
	}

	void DelayDestroyShell() {
		myTR.Clear();
		FastPoolManager.GetPool(200).FastDestroy(gameObject);
	}

	void ShowExplosion(RaycastHit hit, int id, int _dmg) {
		GameObject effect = FastPoolManager.GetPool(id, null).FastInstantiate(null);
		// The effect faces along the normal and sits 0.01 out from the surface.
		effect.transform.rotation = Quaternion.LookRotation(hit.normal);
		effect.transform.position = hit.point + effect.transform.forward * 0.01f;
	}

	void MoveBullet() {
		float fixedDeltaTime = Time.fixedDeltaTime;
		Vector3 gravity = Vector3.down * 10;
		// Semi-implicit Euler with gravity 10: at fixedDeltaTime 0.02, a velocity of (0, 0, 100)
		// becomes (0, -0.2, 100) and the shell moves by (0, -0.004, 2).
		newVelocity = currentVelocity + fixedDeltaTime * gravity;
		newPosition = currentPosition + fixedDeltaTime * newVelocity;
		// CheckHit runs before the step is committed, so it sees both the old and the new
		// position.
		CheckHit(false);
		currentPosition = newPosition;
		currentVelocity = newVelocity;
		transform.position = currentPosition;
	}
}
