/*
 * Fires homing projectiles when it has line of sight to the player. Another script calls
 * GCFixedUpdate, which raycasts toward the Player-tagged object and starts fireProjectile when the
 * player is what the ray finds and no shot is in progress. The lockOn flag is held from the start
 * of fireProjectile until fireInterval after launch. forceFire starts a shot without either check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretController : MonoBehaviour {

	//Public References
	public float fireInterval;
	public float awareDistance;
	public GameObject projectileObject;

	//Layers checked for line of sight
	public LayerMask collisionMask;

	//Private References
	private GameObject playerTarget;
	private bool lockOn;
	private RaycastHit2D hit; //Used during line of sight check
	private Animator turretAnim;
	private _AC _AC;
	private _GC _GC;

	// Use this for initialization
	void Start () {
		this._AC = _AC.instance;
		this._GC = _GC.instance;
		playerTarget = GameObject.FindGameObjectWithTag("Player");
		turretAnim = transform.GetComponent<Animator>();
		lockOn = false;
	}
	
	public void GCFixedUpdate () {
		Vector3 checkPosition = Vector3.Normalize(playerTarget.transform.position - transform.position);

		int i = 0;
		// Up to 20 casts: each half-transparent colored block in the way is told to run
		// removeCollider and the cast repeats, while a miss, the player, an Enemy-named object or
		// any other block ends the search.
		for (; i < 20; i++) {
			hit = Physics2D.Raycast(transform.position, checkPosition, awareDistance, collisionMask);
			// A miss leaves distance at 0, and that is tested before hit.transform is read.
			if (hit.distance == 0 || hit.transform.name == "PlayerObject(Clone)" || hit.transform.name.StartsWith("Enemy")) break;
			HazardBlock tempBlock = hit.transform.GetComponent<HazardBlock>();
			if (tempBlock == null || tempBlock.hazardColorString == "gray" || tempBlock.hazardColorString == "black" || tempBlock.blockAlpha.a != 0.5f) break;
			tempBlock.StartCoroutine("removeCollider", 1);
		}
		if (i > 10) Debug.LogError (transform.name + " says: You messed up");
		if (hit.distance != 0 && hit.transform.name == "PlayerObject(Clone)" && !lockOn) {
			_AC.playSound(_AC.turretTarget);
			StartCoroutine("fireProjectile");
		}
	}

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = new Color (1, 0, 0, 0.5f);
		// Editor preview of the detection range when the turret is selected.
		Gizmos.DrawSphere (transform.position, awareDistance);
	}

	IEnumerator fireProjectile () {
		lockOn = true;
		turretAnim.SetTrigger("turretFire");
		// 0.75-second wind-up between the animation trigger and the launch.
		yield return new WaitForSeconds(0.75f);
		_AC.playSound(_AC.turretFire);
		_GC.cameraShake = 0.08f;
		var temp = Instantiate(projectileObject, transform.position, Quaternion.identity);
		// The projectile seeks for fireInterval, as long as the turret waits before it can lock on
		// again.
		temp.GetComponent<ProjectileController>().seekTimeout = fireInterval;
		temp.transform.parent = GameObject.Find("GameController").transform;

		yield return new WaitForSeconds(fireInterval);
		lockOn = false;
	}

	public void forceFire () {
		_AC.playSound(_AC.turretTarget);
		StartCoroutine("fireProjectile");
	}
}
