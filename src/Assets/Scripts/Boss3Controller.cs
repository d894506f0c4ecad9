/*
 * Runs a four-sided boss fight: the side colors set in the inspector pick the shield sprites, a
 * timed spawn sequence plays, and then an endless loop alternates between tracking the player's x
 * and dashing to fire three turrets. Outside code calls bossHit with a side name. That blanks the
 * side, takes one of four health points and starts bossGetHit, which pauses the boss and then
 * either restarts the attack loop or starts bossDeathAnimation. FixedUpdate and the coroutines
 * share followPlayer, spriteTighten and spriteOffsetMultiplier, which set how the boss moves and
 * how far the shield sprites spread. The boss is killed by the fourth hit, and the goal then drops
 * to y 3.5.
 */
using System.Collections;
using UnityEngine;

public class Boss3Controller : MonoBehaviour {
    #region Variables
    // Script References
    private _GC _GC;
    private _AC _AC;
    private _ACH _ACH;

	// Class Declarations
	public enum EnemyColor{
		red,
		blue,
		yellow,
		green,
		black
	};

    // Player Object
    private GameObject playerObject;

    // Condition Values
    private bool followPlayer;
    private Vector3 spawnPosition; // X and Z values ignored during fixedUpdate
    private bool bossAlive;   // Allows fixedUpdate() to run code

	// Boss Sides and Colors
	public EnemyColor topColor, rightColor, bottomColor, leftColor;

    // Current Sprite Objects
    public GameObject redSprite;
    public GameObject CBredSprite;

    public GameObject blueSprite;
    public GameObject CBblueSprite;

    public GameObject yellowSprite;
    public GameObject CByellowSprite;

    public GameObject greenSprite;
    public GameObject CBgreenSprite;

    public GameObject whiteSprite;
    /// <summary>
    /// Indexed 0 top, 1 left, 2 bottom, 3 right, the same order bossHit uses to hide a side.
    /// </summary>
    private GameObject[] enemySprites = new GameObject[4];

	// Sprite Positioning
	private GameObject spriteHomeGO;
	private Vector3 lastPosition;
    /// <summary>
    /// Base local offsets for the four sprites; FixedUpdate divides them by spriteOffsetMultiplier,
    /// so a larger multiplier pulls the sides inward (0.15 / 11 ≈ 0.014 at the end of a dash).
    /// </summary>
    private Vector3[] spriteOffset = new Vector3[4];
    private float spriteOffsetMultiplier;
	/// <summary>
	/// Filled clockwise (top, right, bottom, left), unlike the enemySprites order.
	/// </summary>
	private string[] sideColors = new string[4];
	private bool spriteTighten;

    // Turret objects
    public GameObject turretLeft;
    public GameObject turretRight;
    public GameObject turretTop;

    // Health and Point Values
    private int bossHealth;

    //PARTICLES
    public GameObject bossHitParticles;
    public GameObject bossChargeParticles;
    public GameObject bossDefeatParticles;
    public GameObject goalShine;
    #endregion
    #region Unity event function
    // instantiating important stuff
    void Start() {
        _GC = _GC.instance;
        _AC = _AC.instance;
        _ACH = _ACH.instance;

        // Private Objects
        playerObject = GameObject.FindGameObjectWithTag("Player");

        // Condition Values
        bossAlive = false;
        followPlayer = false;
        spriteTighten = false;
        spawnPosition = new Vector3(0, 4.5f, 0);

        // Sprite Positioning
        spriteOffsetMultiplier = 1f;
        // Four hits bring this to zero, and bossHit and bossGetHit treat zero as the killing hit.
        bossHealth = 4;
        spriteHomeGO = GameObject.Find("bossSpriteHome");
        lastPosition = transform.position;

        // Boss Spawn Animation
        StartCoroutine("bossSpawnAnimation");
    }

    // if your supposed to do something
    void FixedUpdate() {
        if (bossAlive) {
            // Follow Player Pattern
            if (followPlayer) {
                // Each step x closes 1/25 of the gap to the player, limited to 4 units per step
                // and kept within -12 to 12; boss at 0 with player at 10 gives (0-10)/25 = -0.4,
                // so x becomes 0.4.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x - Mathf.Clamp((transform.position.x - playerObject.transform.position.x) / 25, -4, 4), -12, 12), transform.position.y, transform.position.z);
            }

            // Move Sprites to Match Boss  The Boss
            if (!spriteTighten)
                spriteHomeGO.transform.localPosition = lastPosition - transform.position;
            else
                spriteHomeGO.transform.localPosition = Vector3.zero;
            lastPosition = transform.position;

            // Display Slight Sprite Mismatch
            for (int i = 0; i < 4; i++) {
                if (enemySprites[i] != null) {
                    // Each sprite has about a 1% chance per step to jump up to 0.4 units; the next
                    // ordinary step puts it back at its scaled offset.
                    if (Random.Range(0f, 1f) < 0.01f)
                        enemySprites[i].transform.localPosition += new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0);
                    else
                        enemySprites[i].transform.localPosition = new Vector3(spriteOffset[i].x / spriteOffsetMultiplier, spriteOffset[i].y / spriteOffsetMultiplier, -2);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Expects "top", "left", "bottom" or "right"; any other string skips the side switch but still
    /// costs health and starts bossGetHit.
    /// </summary>
    public void bossHit(string hitSide) {
		switch (hitSide) {
		case "top":
			enemySprites [0].GetComponent<Renderer> ().enabled = false;
			// Particles take the side's color before it is overwritten with black; the angle sets
			// the particle rotation about x.
			generateBossHitParticles (topColor.ToString(), 270);
			topColor = EnemyColor.black;
			break;
		case "left":
			enemySprites [1].GetComponent<Renderer> ().enabled = false;
			generateBossHitParticles (leftColor.ToString(), 180);
			leftColor = EnemyColor.black;
			break;
		case "bottom":
			enemySprites [2].GetComponent<Renderer> ().enabled = false;
			generateBossHitParticles (bottomColor.ToString(), 90);
			bottomColor = EnemyColor.black;
			break;
		case "right":
			enemySprites [3].GetComponent<Renderer> ().enabled = false;
			generateBossHitParticles (rightColor.ToString(), 0);
			rightColor = EnemyColor.black;
			break;
		}

        bossHealth -= 1;
        _AC.playBossHit();
        if (bossHealth == 0) {
            StopCoroutine("bossAttackPattern");
        }

        // Started by name so the StopCoroutine(string) calls in this class can stop it by name.
        StartCoroutine("bossGetHit");
    }

    // Boss Spawn Animation
    IEnumerator bossSpawnAnimation(){
		// Must run before the loop below reparents enemySprites, which fills that array.
		loadBossSprites ();
        _AC.playSound(_AC.bossSpawn3);
		GetComponent<Animator>().SetTrigger("startSpawnAnim");
		yield return new WaitForSeconds(0.5f);
        _AC.playSound(_AC.levelStart);

        // Reveal rhythm base and waiting goal
        GameObject.Find("bossBlackSquare").GetComponentInChildren<SpriteRenderer>().enabled = true;

        // Time before boss attack-start
        yield return new WaitForSeconds(3);

		// Boss Alive - It Can Update!
		bossAlive = true;

		// Enemy Sprites
		for (int i = 0; i < 4; i++)
			enemySprites [i].transform.parent = spriteHomeGO.transform;

		Destroy(GetComponent<Animator>());

		// Start Attack Pattern
		StartCoroutine ("bossAttackPattern");
	}

	// Boss Attack Pattern
	IEnumerator bossAttackPattern(){
		// Ends only when bossHit or bossGetHit stops it by name.
		while (true) {

			// Follow Player X Position
			followPlayer = true;
			spriteTighten = false;
			// Follows the player for 2 to 2.5 seconds, then holds x still while tightened for the
			// dash.
			yield return new WaitForSeconds (Random.Range (2f, 2.5f));
			followPlayer = false;
			spriteTighten = true;

            // Boss "Shock" Animation
            GameObject bossCharge = Instantiate(bossChargeParticles);
            bossCharge.transform.parent = transform;
            bossCharge.transform.localPosition = new Vector3(0, 0, 2);
            Destroy(bossCharge, 2.25f);
			// Warning
			yield return new WaitForSeconds (.15f);

			// Boss Dash Down, Release
			for (int i=0;i<20;i++) {
				// Starting from 1, the multiplier reaches 11 after 20 steps, so each step moves y
				// up by less: 0.4/1.5 ≈ 0.27 first and 0.4/11 ≈ 0.036 last, while the shield
				// sprites shrink inward by the same factor.
				spriteOffsetMultiplier += .5f;
				transform.position += new Vector3 (0, .4f / spriteOffsetMultiplier, 0);
				yield return new WaitForFixedUpdate ();
			}

			// The turrets fire left, right, then top, 0.15 seconds apart.
			turretLeft.GetComponent<TurretController> ().forceFire ();
			yield return new WaitForSeconds (.15f);
			turretRight.GetComponent<TurretController> ().forceFire ();
			yield return new WaitForSeconds (.15f);
			turretTop.GetComponent<TurretController> ().forceFire ();

			// Wait for turrets to finish
			yield return new WaitForSeconds(1f);

			// Boss Return From Dash - Shift Back Up
			for (int i=0;i<10;i++) {
				// Ten steps of -1 bring the multiplier from 11 back to 1; y closes a quarter of
				// the gap to spawn height each step, leaving (3/4)^10 ≈ 6% of it.
				spriteOffsetMultiplier -= 1;
				transform.position = new Vector3(transform.position.x, transform.position.y - ((transform.position.y - spawnPosition.y) / 4), transform.position.z);
				yield return new WaitForFixedUpdate ();
			}
		}
	}

	// Modified for multi-side projectiles!
    IEnumerator bossGetHit() {
        // bossHit has already decremented health, so zero here means this is the killing hit.
        if (bossHealth == 0) {
            _AC.playSound(_AC.bossDie);
        }

		// Keep Rear
		followPlayer = false;
		spriteTighten = true;

		// No more collider
		GetComponent<BoxCollider2D> ().enabled = false;

		// Destroy Projectiles
		ProjectileController[] projectiles = FindObjectsOfType<ProjectileController>();
		foreach (ProjectileController projectile in projectiles) {
			projectile.killProjectile (projectile.transform.position);
		}

        // Stops attacking when hit.
        StopCoroutine("bossAttackPattern");

		// Rhythm Base Flicker
		spriteOffsetMultiplier = 1f / 10f;
		for (int i=0;i<18;i++) {
            // Even steps hide the square and odd steps show it; the last step, i = 17, is odd, so
            // it ends visible.
            if (i % 2 == 0)
            {
                GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = false;
            }
            else
            {
                GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = true;
            }
            spriteOffsetMultiplier += .05f;
			yield return new WaitForFixedUpdate ();
		}

		// Return and Enable Properties
		if (bossHealth == 0) {
            // Runs alongside the loop below; it clears bossAlive at once, so FixedUpdate stops
            // tracking and jittering.
            StartCoroutine("bossDeathAnimation");

            // Return from Damage Pre-Attack Pattern
            for (int i=0;i<60;i++) {
				// Closes 1/20 of the full 3D gap to spawnPosition each step, pulling x and z as
				// well as y; after 60 steps (19/20)^60 ≈ 4.6% of the gap is left.
				transform.position = transform.position - ((transform.position - spawnPosition) / 20);
				yield return new WaitForFixedUpdate ();
			}

			// If doing attack pattern, don't modify "transform.position" as it's moving
		} else {
			// The restarted pattern first only follows the player along x, so this loop's y-only
			// writes don't conflict with it.
			StartCoroutine ("bossAttackPattern");

			// Return from Damage Pre-Attack Pattern
			for (int i=0;i<15;i++) {
				transform.position = new Vector3(transform.position.x, transform.position.y - ((transform.position.y - spawnPosition.y) / 5), transform.position.z);
				yield return new WaitForFixedUpdate ();
                // Turned back on after the first wait, so the boss can be hit again while it is
                // still returning.
                GetComponent<BoxCollider2D> ().enabled = true;
            }
		}

		// Back to Normal
		spriteOffsetMultiplier = 1f;
		spriteTighten = false;
	}

	// Boss Death Animation
	IEnumerator bossDeathAnimation(){
		// End Boss Alive, Update-Calling -  Allow Level Completion
		bossAlive = false;
        // End of game
        _ACH.UnlockAchievement(_ACH.AchievementKey.SNIPED);

		// Kill Intensity
		_AC.modifyIntensity (-100);
		_AC.playMusic (_AC.bossMusicCalm, 5f, true);

		// Explosion!
		while (true) {
			// Generate Particles
			GameObject bossDefeatParticlesGO = Instantiate (bossDefeatParticles);
			bossDefeatParticlesGO.transform.parent = transform;
			bossDefeatParticlesGO.transform.localPosition = new Vector3 (0, 0, -4);
			ParticleSystem bossDefeatParticlesGOPS = bossDefeatParticlesGO.GetComponent<ParticleSystem> ();

			// Get Particle Systems and Make Continuous Explosion
			var explosionParticleEmissionRate = bossDefeatParticlesGOPS.emission;
			// The emission module writes through to the particle system, so the later changes to
			// this variable take effect.
			explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(5);
			ParticleSystem explosionAftereffectParticles = bossDefeatParticlesGO.transform.Find ("SubEmitterDeath").GetComponent<ParticleSystem>();

			// Runs 160 fixed steps; the emission rate rises as i/2 + 5 (integer division, 25 at i
			// = 40, 65 at i = 120) and is then cut to 0.
			for (int i=0;i<160;i++){
				// Goal Falling And Reveal Banner
				if (i == 60) {
					// Starts bossDeathFade by name on _GC, so it belongs to _GC and not to this
					// component.
					_GC.StartCoroutine ("bossDeathFade");

					// Increase Aftereffect's Lifetime
					var explosionAftereffectMainModule = explosionAftereffectParticles.main;
					explosionAftereffectMainModule.startLifetime = 7.5f;
				}

				// Explosion ++
				if (i > 120) {
					explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(0);
				}else{
					explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve (i/2 + 5);
				}

				// Boss Fall
				if (i > 60) {
					// The fall speeds up by 0.0005 each step; over i = 61 to 159 it adds to 0.0005
					// × 4950 = 2.475 units.
					transform.Translate (new Vector3 (0, -.0005f * (i-60), 0));
				}

				yield return new WaitForFixedUpdate ();
			}

			// Explosion Garbage Collect
			bossDefeatParticlesGO.transform.parent = transform.parent;
			Destroy (bossDefeatParticlesGO, 10);

			// Turrets Away!
			turretLeft.transform.position = new Vector3 (0, 40, 0);
			// Each turret is moved away and reparented before the loop below, which destroys what
			// is still under the boss.
			turretLeft.transform.parent = transform.parent;
			turretRight.transform.position = new Vector3 (0, 40, 0);
			turretRight.transform.parent = transform.parent;
			turretTop.transform.position = new Vector3 (0, 40, 0);
			turretTop.transform.parent = transform.parent;
			// Destroy Remainder of Boss
			foreach (Transform child in transform) {
				if (child != this)
					Destroy (child.gameObject);
			}
			// Sets x to 0 so the goal falls at the center.
			transform.position = new Vector3 (0, transform.position.y, 0);

			// Drop the Goal
			GameObject playerGoalGO = GameObject.Find ("PlayerGoal");
			playerGoalGO.transform.position = transform.position;			
			GameObject goalShineGO = Instantiate (goalShine);
			goalShineGO.transform.parent = playerGoalGO.transform;
			goalShineGO.transform.localPosition = new Vector3 (0, 0, 0);
		
			// Falls 0.025 per fixed step and then snaps to exactly 3.5, because the last step can
			// overshoot.
			while (playerGoalGO.transform.position.y > 3.5f) {
				playerGoalGO.transform.Translate (new Vector3 (0, -0.025f, 0));
				yield return new WaitForFixedUpdate ();
			}

            // Landed!
            playerGoalGO.transform.position = new Vector3 (0, 3.5f, 0);

			break;
		}
	}

	/// <summary>
	/// c is an EnemyColor name and r the x angle of the burst; an unknown name falls back to red,
	/// _GC.colorBlindMode picks the material set, and the object is destroyed after 4 seconds.
	/// </summary>
	private void generateBossHitParticles(string c, int r) {
		GameObject bossHitParticlesGO = Instantiate (bossHitParticles);
		bossHitParticlesGO.transform.position = transform.position;
		bossHitParticlesGO.transform.eulerAngles = new Vector3 (r, 90, 0);

		Renderer bossHitParticlesRenderer = bossHitParticlesGO.GetComponent<Renderer> ();

		switch (c) {
		case "red":
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_redParticle : _GC.redParticle;
			break;
		case "blue":
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_blueParticle : _GC.blueParticle;
			break;
		case "green":
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_greenParticle : _GC.greenParticle;
			break;
		case "yellow":
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_yellowParticle : _GC.yellowParticle;
			break;
		case "black":
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_blackParticle : _GC.blackParticle;
			break;
		default:
			bossHitParticlesRenderer.material = _GC.colorBlindMode ? _GC.CB_redParticle : _GC.redParticle;
			break;
		}
			
		Destroy (bossHitParticlesGO, 4);
	}

	/// <summary>
	/// Finds the four shield objects by name and gives each the sprite for its side's color,
	/// choosing the color-blind version when _GC exists and has colorBlindMode set.
	/// </summary>
	void loadBossSprites(){
		enemySprites [0] = GameObject.Find ("shieldTriangle_Top");
		enemySprites [1] = GameObject.Find ("shieldTriangle_Left");
		enemySprites [2] = GameObject.Find ("shieldTriangle_Bottom");
		enemySprites [3] = GameObject.Find ("shieldTriangle_Right");

		for (int i = 0; i < 4; i++) {
			// Specific Color Values Obtained Through switch()
			string spriteColor;

			switch (i) {
			case 0:
				spriteColor = topColor.ToString();
				spriteOffset [0] = new Vector3 (0, .15f, -2);
				sideColors[0] = spriteColor;
				break;
			case 1:
				spriteColor = leftColor.ToString();
				spriteOffset [1] = new Vector3 (-.15f, 0, -2);
				sideColors[3] = spriteColor;
				break;
			case 2:
				spriteColor = bottomColor.ToString();
				spriteOffset [2] = new Vector3 (0, -.15f, -2);
				sideColors[2] = spriteColor;
				break;
			case 3:
				spriteColor = rightColor.ToString();
				spriteOffset [3] = new Vector3 (.15f, 0, -2);
				sideColors[1] = spriteColor;
				break;
			default:
				spriteColor = "black";
				break;
			}

			GameObject spriteToLoad;
			switch (spriteColor) {
            case "red":
				if(_GC && _GC.colorBlindMode)
					spriteToLoad = CBredSprite;
				else 
					spriteToLoad = redSprite;
				break;
			case "green":
				if(_GC && _GC.colorBlindMode)
					spriteToLoad = CBgreenSprite;
				else 
					spriteToLoad = greenSprite;
				break;
			case "blue":
				if(_GC && _GC.colorBlindMode)
					spriteToLoad = CBblueSprite;
				else 
					spriteToLoad = blueSprite;
				break;
			case "yellow":
				if(_GC && _GC.colorBlindMode)
					spriteToLoad = CByellowSprite;
				else 
					spriteToLoad = yellowSprite;
				break;
			default:
				// Black and any unmatched color land here, and the check below leaves that
				// object's current sprite unchanged.
				spriteToLoad = whiteSprite;
				break;
			}

			// If no color is assigned, assume white sprite is there, we don't want to override it.
			if(spriteToLoad != whiteSprite){
				enemySprites [i].GetComponent<SpriteRenderer> ().sprite = spriteToLoad.GetComponent<SpriteRenderer> ().sprite;
			} 
		}
	}
}
