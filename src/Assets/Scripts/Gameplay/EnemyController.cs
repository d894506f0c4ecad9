/*
 * Drives a walking enemy with four colored sides. Another script calls GCFixedUpdate once per
 * physics tick, and that method raycasts for ledges, walls and ground, applies gravity and moves
 * the enemy by writing its transform. Start builds one rotated sprite per side from the colors set
 * in the inspector and records those colors in sideColors. enemyDeath later reads that record to
 * tint one particle burst per side, then tears the enemy down. Clearing isAlive in enemyDeath is
 * what stops GCFixedUpdate from moving it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public enum EnemyColor {red, blue, yellow, green, black};

	public float enemySpeed = 0.25f;
	public float gravity = 0.9f;

	private _AC _AC;
	private _GC _GC;

	/// <summary>
	/// Shared by every enemy; each Start adds one.
	/// </summary>
	public static int enemyCount;

	private BoxCollider2D objectCollider;
	/// <summary>
	/// x is rebuilt every tick, but y carries the fall speed between ticks, and enemyDeath reuses
	/// the last value to drift the death particles.
	/// </summary>
	private Vector3 velocity;
	private GameObject[] enemySprites = new GameObject[4];
	private GameObject[] deathParticles = new GameObject[4];
	/// <summary>
	/// Color names per side, stored as top 0, right 1, bottom 2, left 3.
	/// </summary>
	private string[] sideColors = new string[4];
	private bool facingRight = true;
	private bool isAlive = true;
	//set to false after first collision check in "GCFixedUpdate"
	private bool justSpawned = true;

	public LayerMask collisionMask;

	public EnemyColor topColor;
	public EnemyColor rightColor;
	public EnemyColor bottomColor;
	public EnemyColor leftColor;

	public GameObject redSprite;
	public GameObject CBredSprite;
	public GameObject blueSprite;
	public GameObject CBblueSprite;
	public GameObject yellowSprite;
	public GameObject CByellowSprite;
	public GameObject greenSprite;
	public GameObject CBgreenSprite;
	public GameObject blackSprite;
	public GameObject whiteSprite;

	public GameObject deathParticleSystem;

	// Use this for initialization
	void Start () {
		this._GC = FindObjectOfType<_GC>();
		this._AC = _AC.instance;
		enemyCount++;
		objectCollider = GetComponent<BoxCollider2D>();
		loadEnemySprites();
	}

	/// <summary>
	/// Unity does not call this by name; it runs only when another script invokes it.
	/// </summary>
	public void GCFixedUpdate () {

		velocity.x = 0;

		if (isAlive) {

//			First check: if there's nothing under the enemy: turns it around
			Vector3 checkPosition = new Vector3(objectCollider.bounds.size.x/2+0.05f,0,0) *(facingRight? 1: -1);
			// Probes 1.1 units down from just past the leading edge, and turns at a ledge with no
			// ground there. This is skipped until the first landing, so an enemy spawned in the
			// air does not flip while falling.
			if (!Physics2D.Raycast(transform.position + checkPosition, Vector2.down, 1.1f, collisionMask) && !justSpawned) {
				facingRight = !facingRight;
			}

//			Second check: HORIZONTAL collision check
			Vector3 checkPosition2 = new Vector3(objectCollider.bounds.size.x/2+0.001f,0,0) *(facingRight? 1: -1);
			// The ray reaches only one step ahead. On a hit, the gap is stored as a positive x and
			// the direction flips. Facing right with a wall 0.1 away gives 0.1 + (-0.25) = -0.15
			// once the speed is added below.
			RaycastHit2D horizontalRaycastCheck = Physics2D.Raycast(transform.position + checkPosition2, Vector2.right * (facingRight ? 1: -1), enemySpeed, collisionMask);
			if (horizontalRaycastCheck) {
				velocity.x = horizontalRaycastCheck.distance;
				facingRight = !facingRight;
			}

//			Third check: VERTICAL collision check & applyGravity
			velocity.y -= gravity * Time.deltaTime;
			Vector3 checkPosition3 = new Vector3(0,objectCollider.bounds.size.y/2+0.001f,0);
			RaycastHit2D verticalRaycastCheck = Physics2D.Raycast(transform.position - checkPosition3, Vector2.down, Mathf.Abs(velocity.y), collisionMask);
			if (verticalRaycastCheck) {
				justSpawned = false;
				// The ray starts 0.001 below the collider bottom, so subtracting the half-height
				// leaves any hit closer than half the collider height negative, and the clamp
				// below turns that into 0 so the fall stops.
				velocity.y = verticalRaycastCheck.distance - checkPosition3.y;
				if (velocity.y < 0.001f) {
					velocity.y = 0;
				}
				HazardBlock tempObject = verticalRaycastCheck.transform.GetComponent<HazardBlock>();
				// On a moving block the whole velocity becomes the block's so the enemy rides
				// along, and walking speed is then added on top.
				if (tempObject.isMoving) {
					velocity = tempObject.currentVelocity;
				}
			}

//			Move the thing!
			velocity.x += enemySpeed * (facingRight? 1: -1);
			transform.position += velocity;
		}
	}

	void loadEnemySprites () {
		// Index i sets a z rotation of i*90 degrees and takes the sides in order top, left,
		// bottom, right, which is why sideColors is written at scattered slots.
		for (int i = 0; i < 4; i++) {
			string tempString;
			switch (i) {
			case 0:
				tempString = topColor.ToString();
				sideColors[0] = tempString;
				break;
			case 1:
				tempString = leftColor.ToString();
				sideColors[3] = tempString;
				break;
			case 2:
				tempString = bottomColor.ToString();
				sideColors[2] = tempString;
				break;
			case 3:
				tempString = rightColor.ToString();
				sideColors[1] = tempString;
				break;
			default:
				tempString = "black";
				break;
			}

			GameObject spriteObject;
			// Matches enum names as strings; colorblind sprites are used only when a _GC was found
			// and its colorBlindMode is set.
			switch (tempString) {
			case "black":
				spriteObject = blackSprite;
				break;
			case "red":
				if(_GC && _GC.colorBlindMode) {
					spriteObject = CBredSprite;
				}
				else {
					spriteObject = redSprite;
				}
				break;
			case "green":
				if(_GC && _GC.colorBlindMode) {
					spriteObject = CBgreenSprite;
				}
				else {
					spriteObject = greenSprite;
				}
				break;
			case "blue":
				if(_GC && _GC.colorBlindMode) {
					spriteObject = CBblueSprite;
				}
				else {
					spriteObject = blueSprite;
				}
				break;
			case "yellow":
				if(_GC && _GC.colorBlindMode) {
					spriteObject = CByellowSprite;
				}
				else {
					spriteObject = yellowSprite;
				}
				break;
			default:
				spriteObject = blackSprite;
				break;
			}

			enemySprites[i] = Instantiate(spriteObject);
			enemySprites[i].transform.parent = transform;
			// Each sprite is parented so it follows the enemy, and sits 0.02 below its center.
			enemySprites[i].transform.position = transform.position + Vector3.down * 0.02f;
			enemySprites[i].transform.eulerAngles = new Vector3(0,0, i*90);
		}
	}

	/// <summary>
	/// Run as a coroutine; it removes the sprites, collider and finally this component, but leaves
	/// the GameObject itself in place.
	/// </summary>
	public IEnumerator enemyDeath () {

		Rumble.start(0.2f, 0.3f, RumbleType.RESET, true);
		_AC.playEnemyDie();

		// White flash placed 0.1 toward negative z and removed after two fixed updates.
		GameObject tempGO = Instantiate(whiteSprite, transform.position - new Vector3(0,0,0.1f), Quaternion.identity);
		//Generate particles
		for (int i = 0; i < 4; i++) {
			deathParticles[i] = Instantiate(deathParticleSystem, transform.position, Quaternion.identity);
			deathParticles[i].transform.parent = transform;
			// Burst i takes the color in sideColors[i] and a rotation of (i-1)*90 degrees about x.
			deathParticles[i].transform.eulerAngles = new Vector3((i-1)*90, 90,0);
			Renderer tempRenderer = deathParticles[i].GetComponent<Renderer>();
			switch (sideColors[i]) {
			case "red":
				tempRenderer.material = _GC.redParticle;
				break;
			case "blue":
				tempRenderer.material = _GC.blueParticle;
				break;
			case "green":
				tempRenderer.material = _GC.greenParticle;
				break;
			case "yellow":
				tempRenderer.material = _GC.yellowParticle;
				break;
			case "black":
				tempRenderer.material = _GC.blackParticle;
				break;
			default:
				tempRenderer.material = _GC.redParticle;
				break;
			}
			Destroy(enemySprites[i]);
		}

		Destroy(GetComponent<BoxCollider2D>());
		// Stops GCFixedUpdate from moving the enemy any further.
		isAlive = false;

		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		Destroy(tempGO);

		for (int i = 0; i < 4; i++) {
			ParticleSystem.EmissionModule tempModule = deathParticles[i].GetComponent<ParticleSystem>().emission;
			// EmissionModule is a struct that writes through to its system, so a zero rate stops
			// new particles while the existing ones keep living.
			tempModule.rateOverTime = new ParticleSystem.MinMaxCurve(0);
		}

		float currentTime = Time.time;
		// For 2 seconds the bursts drift by the enemy's last velocity, which shrinks 5% after each
		// burst with a fixed-update wait between bursts; one pass over all four leaves about 0.81
		// of it.
		while (Time.time < currentTime + 2) {
			foreach (GameObject particleSystemObject in deathParticles) {
				particleSystemObject.transform.position += velocity;
				velocity *= 0.95f;
				yield return new WaitForFixedUpdate();
			}
		}

		foreach (GameObject particleSystemObject in deathParticles) {
			Destroy(particleSystemObject);
		}

		// Destroys only this script; the emptied GameObject remains.
		Destroy(this);
	}
}
