/*
 * Flies a homing projectile. While seeking, each physics tick speeds it toward the Player-tagged
 * object, capped at maxSpeed, and a circle cast along the coming move decides whether it explodes
 * against a hazard block. seekTime ends seeking after seekTimeout and expires the projectile three
 * seconds later. killProjectile hides the projectile, spawns the explosion and schedules cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileController : MonoBehaviour {

	//Private References
	private _GC _GC;
	private _AC _AC;
	private GameObject playerTarget;
	private Vector3 velocity;

	public float maxSpeed;
	public float accelleration;
	public float seekTimeout;
	private bool seeking;

	//Layers the projectile collides with
	public LayerMask collisionMask;

	public GameObject projectileExplosion;

	private bool isActive;
	/// <summary>
	/// Hits are ignored while this counts down from 5, one per fixed update.
	/// </summary>
	private int immunityFrames;
	private int scriptRegistryNumber;

	private LevelController levelController;
	private GameObject particleObject;


	// Use this for initialization
	void Start () {
		this._GC = _GC.instance;
		this._AC = _AC.instance;
		isActive = true;
		seeking = true;
		immunityFrames = 5;

		playerTarget = GameObject.FindGameObjectWithTag("Player");
		levelController = GameObject.Find("GameController").GetComponent<LevelController>();

		ParticleSystem tempPS = GetComponentInChildren<ParticleSystem>();
		// Advances the trail by a random 0 to 499 seconds so each projectile's particles start in
		// a different state.
		tempPS.Simulate(Random.Range(0,500), true, true);
		tempPS.Play();


		if (_GC.instance && _GC.instance.colorBlindMode) {
			tempPS.GetComponent<Renderer>().material = this._GC.CB_blackParticle;
		}

		StartCoroutine("seekTime");
	}

	void FixedUpdate () {
		if (isActive && levelController.gameActive) {

			if (seeking) {
				// Adds a random push between accelleration and twice that value each tick; for
				// example, 0.01 adds 0.01 to 0.02 toward the player.
				velocity += Vector3.Normalize(playerTarget.transform.position - transform.position) * (accelleration + Random.Range(0, accelleration));
			}
			velocity = Vector3.ClampMagnitude(velocity, maxSpeed);
			velocity.z = 0;
			// The 0.4-radius circle sweeps exactly the distance of this tick's move.
			RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.4f, velocity, velocity.magnitude, collisionMask);
			if (hit && immunityFrames == 0) {
				HazardBlock tempBlock = hit.transform.GetComponent<HazardBlock>();
				// Gray or black blocks, or any block more than half opaque, stop it; fainter
				// colored blocks are passed through.
				if (tempBlock.hazardColorString == "gray" || tempBlock.hazardColorString == "black" || tempBlock.blockAlpha.a > 0.5f) {
					isActive = false;
					killProjectile(hit.point);
				}
			}
			transform.Translate(velocity);
		}
		if (immunityFrames > 0) {
			immunityFrames--;
		}
	}

	public void killProjectile(Vector2 hitPoint) {
		isActive = false;
		ParticleSystem.EmissionModule emissionModule = GetComponentInChildren<ParticleSystem>().emission;

		GetComponentInChildren<MeshRenderer>().enabled = false;
		GetComponentInChildren<CircleCollider2D>().enabled = false;
		emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
		var explosionObject = Instantiate(projectileExplosion, hitPoint, Quaternion.identity);
		explosionObject.transform.parent = transform.parent;
		if (_GC.instance && _GC.instance.colorBlindMode) {
			explosionObject.GetComponentInChildren<ParticleSystem>().GetComponent<Renderer>().material = this._GC.CB_blackParticle;
		}
		_AC.playSound(_AC.projectileExplode);
		Destroy(explosionObject, 2);
		// The object outlives the 2-second explosion by 2 more seconds, giving emitted trail
		// particles time to fade.
		Destroy(gameObject, 4);
	}

	IEnumerator seekTime () {
		yield return new WaitForSeconds(seekTimeout);
		seeking = false;
		yield return new WaitForSeconds(3);
		// A projectile already stopped by a hit skips this timed expiry.
		if (isActive)
			StartCoroutine("killProjectile", new Vector2(transform.position.x,transform.position.y));
	}
}
