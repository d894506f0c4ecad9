using System.Collections;
using UnityEngine;

/// <summary>
/// Boss2Controller.cs
/// Controls the boss, 4-way shield, battle.
/// </summary>
public class Boss2Controller : MonoBehaviour
{
	private _GC _GC;
	private _AC _AC;
	private _ACH _ACH;
	private Vector3 spawnPosition;
	private bool bossAlive;
	private GameObject spriteHomeGO;
	private Vector3 lastPosition;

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
	public GameObject whiteSprite;

	private float spriteOffsetMultiplier;
	private bool spriteTighten;
	
	private int bossHealth;

	private float bossRotation;
	private float rotationSmoothing;

	public GameObject bossHitParticles;
	public GameObject bossStompParticles;
	public GameObject bossChargeParticles;
	public GameObject bossDefeatParticles;

	public GameObject goalShine;

	public GameObject blackBeamDown;
	public GameObject blackBeamLeft;
	public GameObject blackBeamRight;

	private GameObject[] enemySprites = new GameObject[4];
	private Vector3[] spriteOffset = new Vector3[4];
	private string[] sideColors = new string[4];

	public enum EnemyColor { red, blue, yellow, green, black };

	private DumbTurretController[] dumbTurretScripts;

	/// <summary>
	/// Initialization
	/// </summary>
	void Start()
	{
		_GC = _GC.instance;
		_AC = _AC.instance;
		_ACH = _ACH.instance;
		bossAlive = false;
		spriteTighten = false;
		spawnPosition = new Vector3(0f, 3.5f, 0f);
		bossRotation = 0f;
		rotationSmoothing = 0f;
		spriteOffsetMultiplier = 1f;
		bossHealth = 4;
		// FixedUpdate and bossRotate use spriteHomeGO without null checks, so the scene must
		// contain bossSpriteHome.
		spriteHomeGO = GameObject.Find("bossSpriteHome");
		lastPosition = transform.position;

		//Set the BlackBeams to be off and repeated
		blackBeamDown.GetComponent<BeamController>().DisableBeam();
		blackBeamLeft.GetComponent<BeamController>().DisableBeam();
		blackBeamRight.GetComponent<BeamController>().DisableBeam();

		//Begin the opening animation
		StartCoroutine("bossSpawnAnimation");
	}

	/// <summary>
	/// Updates each physics frame.
	/// </summary>
	void FixedUpdate()
	{
		if (bossAlive)
		{
			// Offsetting the home by the negative of this frame's movement makes the shields trail
			// the boss by one frame of motion; tightened, they sit centered. This must run before
			// lastPosition is updated below.
			if (!spriteTighten)
				spriteHomeGO.transform.localPosition = lastPosition - transform.position;
			else
				spriteHomeGO.transform.localPosition = Vector3.zero;
			lastPosition = transform.position;

			// Mathf.SmoothDamp is not angle-aware, so bossRotate presets 359.99 when wrapping to
			// keep the turn at 90 degrees instead of sweeping back through 0.
			spriteHomeGO.transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDamp(spriteHomeGO.transform.eulerAngles.z, bossRotation, ref rotationSmoothing, 0.15f));

			for (int i = 0; i < 4; i++)
			{
				// Each physics frame a shield has a 1% chance of a nudge of up to 0.4 units;
				// otherwise it snaps back to its offset divided by spriteOffsetMultiplier. With an
				// offset of 0.15, a multiplier of 11 pulls it in to about 0.014, and 0.1 pushes it
				// out to 1.5.
				if (enemySprites[i] != null)
					//Create idle shield shake
					if (Random.Range(0f, 1f) < 0.01f)
						enemySprites[i].transform.localPosition += new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0f);
					else
						enemySprites[i].transform.localPosition = new Vector3(spriteOffset[i].x / spriteOffsetMultiplier, spriteOffset[i].y / spriteOffsetMultiplier, -2f);
			}
		}
	}

	/// <summary>
	/// Process when the boss is hurt, simultaneously on both metaphysical and metafictional levels
	/// </summary>
	public void bossHit(string hitSide)
	{
		//Get the number of rotations, based on the current rotation angle
		int rotationOffset = (int)bossRotation / 90;

		// Sprites keep their home index (0 top, 1 left, 2 bottom, 3 right) while the colors
		// rotate. The hit side's home index minus the turn count, wrapped to 0..3, picks the
		// sprite now on that side. Example: bossRotation 270 gives 3 turns, and a "left" hit gives
		// 1 - 3 = -2, wrapped to 2, the bottom-home sprite.
		switch (hitSide)
		{
			case ("top"):
				rotationOffset = 0 - rotationOffset;
				// Particles take the side's color before it is overwritten with black below;
				// swapping the order would tint every hit black.
				generateBossHitParticles(topColor.ToString(), 270);
				topColor = EnemyColor.black;
				break;

			case ("left"):
				rotationOffset = 1 - rotationOffset;
				generateBossHitParticles(leftColor.ToString(), 180);
				leftColor = EnemyColor.black;
				break;

			case ("bottom"):
				rotationOffset = 2 - rotationOffset;
				generateBossHitParticles(bottomColor.ToString(), 90);
				bottomColor = EnemyColor.black;
				break;

			case ("right"):
				rotationOffset = 3 - rotationOffset;
				generateBossHitParticles(rightColor.ToString(), 0);
				rightColor = EnemyColor.black;
				break;
		}

		if (rotationOffset < 0)
			rotationOffset += 4;

		enemySprites[rotationOffset].GetComponent<Renderer>().enabled = false;

		//Start shields off at 4 health, deduct one in every case
		bossHealth--;

		//Stop all sounds being played and play a hit sound
		_AC.stopAllSounds();
		_AC.playBossHit();

		//Check if the boss has been beaten
		if (bossHealth == 0)
			StopCoroutine("bossAttackPattern");

		// bossHealth is already decremented here, so bossGetHit sees 0 on the fourth hit and runs
		// the death path.
		StartCoroutine("bossGetHit");
	}

	/// <summary>
	/// Animation for spawning in the boss
	/// </summary>
	/// <returns></returns>
	IEnumerator bossSpawnAnimation()
	{
		//Load boss colors onto reflectors
		loadBossSprites();

		//Play warp in sound
		_AC.playSound(_AC.bossSpawn2);

		//Start periodic table animation (which depends on the animator component to have the spawn boss animation)
		this.gameObject.GetComponent<Animator>().SetTrigger("startSpawnAnim");
		
		//Wait until the animation is basically done
		yield return new WaitForSeconds(0.5f);

		//Play the level start sound
		_AC.playSound(_AC.levelStart);

		//Reveal the colors on the reflectors with a black rectangle
		GameObject.Find("bossBlackSquare").GetComponentInChildren<SpriteRenderer>().enabled = true;
		
		yield return new WaitForSeconds(3f);

		//Tells the boss rotator it's time to start rotating!
		bossAlive = true;

		//Tell each shield to stop looking home, periodic table is odd because of legacy mechanics
		for (int i = 0; i < 4; i++)
			enemySprites[i].transform.parent = spriteHomeGO.transform;

		//Destroy the ability to spawn animation
		Destroy(this.gameObject.GetComponent<Animator>());

		//Start up the attack pattern choice
		StartCoroutine("bossAttackPattern");
	}

	/// <summary>
	/// Animation for the boss laser charge attack, plus the acompanying sprite animation
	/// </summary>
	/// <returns></returns>
	IEnumerator bossAttackPattern()
	{
		while (true)
		{
			//Rotate the triangles a little bit
			spriteTighten = false;
			yield return new WaitForSeconds(Random.Range(1.25f, 2f));
			// Shields trail the boss only during the wait above; tightening keeps them centered
			// while it charges and fires.
			spriteTighten = true;

			//Create the base of the laser in the center, charging effect
			GameObject bossChargeGO = Instantiate(bossChargeParticles);
			bossChargeGO.transform.parent = transform;
			bossChargeGO.transform.localPosition = new Vector3(0, 0, 2f);
			Destroy(bossChargeGO, 2.25f);

			//Brief pause
			yield return new WaitForSeconds(0.15f);
			bossRotate();
			//Play the boss beam aiming sound
			_AC.playSound(_AC.bossBeam);

			//Animate movement towards the center
			for (int i = 0; i < 20; i++)
			{
				// After 20 steps the multiplier reaches 11, so each rise step (0.5 / multiplier)
				// shrinks from about 0.33 to 0.045.
				spriteOffsetMultiplier += 0.5f;
				transform.position += new Vector3(0, 0.5f / spriteOffsetMultiplier, 0);

				yield return new WaitForFixedUpdate();
			}

			//Paint the world in black
			blackBeamDown.GetComponent<BeamController>().EnableBeam();
			_GC.cameraShake = 0.25f;

			yield return new WaitForSeconds(0.25f);
			blackBeamLeft.GetComponent<BeamController>().EnableBeam();
			blackBeamRight.GetComponent<BeamController>().EnableBeam();
			_GC.cameraShake = 0.4f;

			//Let the beams fire, then turn them off
			yield return new WaitForSeconds(0.5f);
			blackBeamDown.GetComponent<BeamController>().DisableBeam();
			blackBeamLeft.GetComponent<BeamController>().DisableBeam();
			blackBeamRight.GetComponent<BeamController>().DisableBeam();

			//Animate back to starting position
			for (int i = 0; i < 10; i++)
			{
				// Ten decrements bring 11 back to exactly 1; the guard keeps it at 1 or above.
				if (spriteOffsetMultiplier > 1f)
					spriteOffsetMultiplier--;
				// Each step closes a quarter of the remaining height to spawn, so after 10 steps
				// about 5.6% (0.75^10) of the gap is left, and the next rise starts from there.
				transform.position = new Vector3(transform.position.x, transform.position.y - (transform.position.y - spawnPosition.y) / 4, transform.position.z);

				yield return new WaitForFixedUpdate();
			}
		}
	}

	/// <summary>
	/// Shrinks the shields when they get hit, plus the acompanying sprite animation
	/// </summary>
	/// <returns></returns>
	IEnumerator bossGetHit()
	{
		//Play death sound if boss is dying
		if (bossHealth == 0)
			_AC.playSound(_AC.bossDie);

		spriteTighten = true;

		//Briefly remove collider so the player doesn't instadie
		GetComponent<BoxCollider2D>().enabled = false;

		//Stop the attack of the boss, if it's currently creating one, and stop the beams
		StopCoroutine("bossAttackPattern");
		// Stopping the attack mid-step can leave the beams on, the boss raised and the multiplier
		// high; this method resets all three.
		blackBeamDown.GetComponent<BeamController>().DisableBeam();
		blackBeamLeft.GetComponent<BeamController>().DisableBeam();
		blackBeamRight.GetComponent<BeamController>().DisableBeam();

		//Destroy all projectiles and particles
		GameObject[] allProjectiles = GameObject.FindGameObjectsWithTag("Projectile");
		// Each object tagged Projectile must carry DumbProjectileController, or GetComponent
		// returns null and the call throws.
		foreach (GameObject go in allProjectiles)
			go.GetComponent<DumbProjectileController>().killProjectile(go.transform.position);
		if (bossHealth == 0)
		{
			//Destroy all turrets too
			dumbTurretScripts = FindObjectsOfType<DumbTurretController>();
			foreach (DumbTurretController turret in dumbTurretScripts)
				Destroy(turret.gameObject);
		}

		//Drastically thin out the shields
		spriteOffsetMultiplier = 0.1f;

		//Flicker the triangles to show there's a glitch in the matrix
		for (int i = 0; i < 18; i++)
		{
			//Flicker the tiles locally - a BIT of a hackjob but we're at the end here
			if (i % 2 == 0)
				GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = false;
			else
				GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = true;
			// The multiplier climbs from 0.1 to 1.0 over the 18 steps, shrinking the 1.5-unit
			// spread back to 0.15.
			spriteOffsetMultiplier += 0.05f;

			yield return new WaitForFixedUpdate();
		}

		//Start process for corresponding health it's on
		if (bossHealth == 0)
		{
			//Start the big explosion
			StartCoroutine("bossDeathAnimation");

			//Pretty slow sink if it's the final hit
			for (int i = 0; i < 60; i++)
			{
				// 60 steps of 1/20 leave about 4.6% (0.95^60) of the distance to spawn.
				transform.position -= (transform.position - spawnPosition) / 20;

				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			StartCoroutine("bossAttackPattern");

			//Faster transition back to spawn location
			for (int i = 0; i < 15; i++)
			{
				// 15 steps of 1/5 leave about 3.5% (0.8^15) of the distance to spawn.
				transform.position -= (transform.position - spawnPosition) / 5;

				yield return new WaitForFixedUpdate();
			}

			yield return new WaitForSeconds(1f);
		}

		//Reset general behavior
		spriteOffsetMultiplier = 1f;
		spriteTighten = false;
		// The collider returns only here, after the sink or the extra 1 s wait.
		GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Animation for destroying the boss after the fourth hit
	/// </summary>
	/// <returns></returns>
	IEnumerator bossDeathAnimation()
	{
		// Clearing bossAlive stops FixedUpdate from moving the shields and their home during the
		// death sequence.
		bossAlive = false;

		//Unlock the boss defeat achievement
		_ACH.UnlockAchievement(_ACH.AchievementKey.PUMMELED);

		//Alleviate tensions
		_AC.modifyIntensity(-100);

		//Fadeout into the cool tune
		_AC.playMusic(_AC.bossMusicCalm, 5f, true);

		//Make rise into a big star in the air, like a broken sun
		GameObject bossDefeatParticlesGO = Instantiate(bossDefeatParticles);
		bossDefeatParticlesGO.transform.parent = transform;
		bossDefeatParticlesGO.transform.localPosition = new Vector3(0, 0, -4);

		ParticleSystem explosionParticles = bossDefeatParticlesGO.GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule explosionParticleEmissionRate = explosionParticles.emission;
		// The rate later ramps as i / 2 + 5 with integer division: 5 at step 0, 65 at step 120,
		// then 0. Setting it through the module writes to the particle system.
		explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(5f);

		ParticleSystem explosionAftereffectParticles = bossDefeatParticlesGO.transform.Find("SubEmitterDeath").GetComponent<ParticleSystem>();

		//Disable dat black beam
		blackBeamDown.transform.parent = transform.parent;
		blackBeamDown.GetComponent<BeamController>().DisableBeam();
		blackBeamLeft.GetComponent<BeamController>().DisableBeam();
		blackBeamRight.GetComponent<BeamController>().DisableBeam();

		//Animate black hole rising in
		for (int i = 0; i < 160; i++)
		{
			//Do a slow fade to black after most of the explosion is done
			if (i == 60)
			{
				// Started on _GC, so the fade does not depend on this object's coroutines.
				_GC.StartCoroutine("bossDeathFade");

				//Change and clear up the particles to look like smoke
				ParticleSystem.MainModule particleSmoke = explosionAftereffectParticles.main;
				particleSmoke.startLifetime = 7.5f;
			}

			//Stop the explosion emission near the end
			if (i > 120)
				explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(0);
			else
				explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(i / 2 + 5);

			//Move the boss (hole) towards the center
			if (i > 60)
				transform.Translate(new Vector3(0, -0.0005f * (i - 60), 0));

			yield return new WaitForFixedUpdate();
		}

		// By here steps 61 to 159 have moved the boss down 0.0005 × (1 + … + 99), about 2.475
		// units in its own space. Reparenting lets the particles outlive the child cleanup for
		// their 10 s.
		bossDefeatParticlesGO.transform.parent = transform.parent;
		Destroy(bossDefeatParticlesGO, 10);

		//Destroy all the little bits
		foreach (Transform transformChildren in transform)
			if (transformChildren != this)
				Destroy(transformChildren.gameObject);

		//Move it to the center
		transform.position = new Vector3(0, transform.position.y, 0);

		//Find goal and put it in the center
		GameObject playerGoalGO = GameObject.Find("PlayerGoal");
		playerGoalGO.transform.position = transform.position;
		GameObject goalShineGO = Instantiate(goalShine);
		goalShineGO.transform.parent = playerGoalGO.transform;
		goalShineGO.transform.localPosition = Vector3.zero;

		//Slowly lower player goal to the ground (y = -6.5) from the middle
		while (playerGoalGO.transform.position.y > -6.5f)
		{
			// Steps of 0.025 can pass -6.5, so the position is snapped after the loop.
			playerGoalGO.transform.Translate(new Vector3(0, -0.025f, 0));

			yield return new WaitForFixedUpdate();
		}

		//Guarantee the position
		playerGoalGO.transform.position = new Vector3(0, -6.5f, 0);
	}

	/// <summary>
	/// Generates the sparking particles which come from hits
	/// </summary>
	void generateBossHitParticles(string c, int r)
	{
		GameObject bossHitParticlesGO = Instantiate(bossHitParticles);
		bossHitParticlesGO.transform.position = transform.position;
		bossHitParticlesGO.transform.eulerAngles = new Vector3(r, 90, 0);
		Renderer rend = bossHitParticlesGO.GetComponent<Renderer>();

		switch (c)
		{
			case ("red"):
				rend.material = _GC.colorBlindMode ? _GC.CB_redParticle : _GC.redParticle;
				break;
			case ("blue"):
				rend.material = _GC.colorBlindMode ? _GC.CB_blueParticle : _GC.blueParticle;
				break;
			case ("green"):
				rend.material = _GC.colorBlindMode ? _GC.CB_greenParticle : _GC.greenParticle;
				break;
			case ("yellow"):
				rend.material = _GC.colorBlindMode ? _GC.CB_yellowParticle : _GC.yellowParticle;
				break;
			case ("black"):
				rend.material = _GC.colorBlindMode ? _GC.CB_blackParticle : _GC.blackParticle;
				break;
			default:
				rend.material = _GC.colorBlindMode ? _GC.CB_redParticle : _GC.redParticle;
				break;
		}

		Destroy(bossHitParticlesGO, 4f);
	}

	void loadBossSprites()
	{
		//Load up and get sprite locations for boss
		enemySprites[0] = GameObject.Find("shieldTriangle_Top");
		enemySprites[1] = GameObject.Find("shieldTriangle_Left");
		enemySprites[2] = GameObject.Find("shieldTriangle_Bottom");
		enemySprites[3] = GameObject.Find("shieldTriangle_Right");

		for (int i = 0; i < 4; i++)
		{
			string colorName;
			switch (i)
			{
				//Top
				case (0):
					colorName = topColor.ToString();
					spriteOffset[0] = new Vector3(0, 0.15f, -2f);
					sideColors[0] = colorName;
					break;
				//Left
				case (1):
					colorName = leftColor.ToString();
					spriteOffset[1] = new Vector3(-0.15f, 0, -2f);
					// sideColors runs top, right, bottom, left, unlike enemySprites and
					// spriteOffset, which run top, left, bottom, right.
					sideColors[3] = colorName;
					break;
				//Bottom
				case (2):
					colorName = bottomColor.ToString();
					spriteOffset[2] = new Vector3(0, -0.15f, -2f);
					sideColors[2] = colorName;
					break;
				//Right
				case (3):
					colorName = rightColor.ToString();
					spriteOffset[3] = new Vector3(0.15f, 0, -2f);
					sideColors[1] = colorName;
					break;
				//Error state
				default:
					colorName = "black";
					break;
			}

			//Assign color variable to correct sprite
			GameObject spriteReplacement;
			switch (colorName)
			{
				case ("red"):
					// A null _GC falls back to the normal-color sprite.
					spriteReplacement = _GC != null && _GC.colorBlindMode ? CBredSprite : redSprite;
					break;
				case ("green"):
					spriteReplacement = _GC != null && _GC.colorBlindMode ? CBgreenSprite : greenSprite;
					break;
				case ("blue"):
					spriteReplacement = _GC != null && _GC.colorBlindMode ? CBblueSprite : blueSprite;
					break;
				case ("yellow"):
					spriteReplacement = _GC != null && _GC.colorBlindMode ? CByellowSprite : yellowSprite;
					break;
				default:
					spriteReplacement = whiteSprite;
					break;
			}

			// Black, or any unmatched name, maps to whiteSprite, and the shield then keeps the
			// sprite it already had.
			if (spriteReplacement != whiteSprite)
				enemySprites[i].GetComponent<SpriteRenderer>().sprite = spriteReplacement.GetComponent<SpriteRenderer>().sprite;
		}
	}

	/// <summary>
	/// bossRotation stays within 0..359 in steps of 90: 0, 270, 180, 90, 0.
	/// </summary>
	void bossRotate()
	{
		//Since a lower number means it's going to end up higher in the visual layer, use the higher number first
		bossRotation -= 90;
		if (bossRotation < 0)
		{
			//Avoids negative numbers
			bossRotation += 360f;
			//Set spriteHomeGO to extreme so it avoids weird wind up around 360
			spriteHomeGO.transform.eulerAngles = new Vector3(0, 0, 359.99f);
		}

		//Change everything around
		EnemyColor t;
		// Each color moves one side onward (left to top, top to right), matching the -90 turn, so
		// the color fields always name what currently faces each side; bossHit relies on this.
		t = topColor;
		topColor = leftColor;
		leftColor = bottomColor;
		bottomColor = rightColor;
		rightColor = t;
	}
}
