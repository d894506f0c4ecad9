/*
 * Runs a boss fight. After a spawn animation, the boss repeats an attack cycle: it follows the
 * player, stomps down, and sweeps three wall objects, killing the player inside a sweep band. The
 * coroutines share flags (followPlayer, the three lockXWall flags, followSpeed) that FixedUpdate
 * reads every physics step to move the boss and lerp the walls. Each bossHit breaks one colored
 * shield layer. Five hits in an unbroken chain cost one of three health points, regenerate the
 * colors and run an enrage attack. At zero health, turrets are slowed, projectiles are cleared and
 * a death sequence brings the player goal into place.
 */
using System;
using System.Collections;
using UnityEngine;

public class Boss4Controller : MonoBehaviour
{
	private void Start()
	{
		_GC = _GC.instance;
		_AC = _AC.instance;
		_ACH = _ACH.instance;
		playerObject = GameObject.FindGameObjectWithTag("Player");
		bossAlive = false;
		followPlayer = false;
		spawnPosition = transform.position;
		lockLeftWall = false;
		lockRightWall = false;
		lockBottomWall = false;
		topColor = EnemyColor.red;
		// bossLayers must be filled here, before bossSpawnAnimation reads bossLayers[0] for the
		// first shield.
		generateWaveColors();
		// Three health points; each one is taken only by a chain of five hits in bossGetHit.
		bossHealth = 3;
		hitCounter = 0;
		StartCoroutine("bossSpawnAnimation");
	}

	private void FixedUpdate()
	{
		// Nothing moves until bossSpawnAnimation sets bossAlive, and nothing moves again once
		// bossDeathAnimation clears it.
		if (bossAlive)
		{
			if (followPlayer)
			{
				// Horizontal step example with followSpeed 1, boss x 10 and player x 0: 10/15 =
				// 0.667, inside the ±4 clamp, so x becomes 9.333, kept within ±16. With
				// followSpeed 4 the divisor is 60, so the step is only 0.167, and the sine bob is
				// switched off.
				transform.position = new Vector3(Mathf.Clamp(transform.position.x - Mathf.Clamp((transform.position.x - playerObject.transform.position.x) / (15f * followSpeed), -4f, 4f), -16f, 16f), transform.position.y - ((followSpeed <= 1f) ? (Mathf.Sin(Time.time * 4f) / 20f) : 0f) - bossVertMomentum, transform.position.z);
			}
			// Momentum is subtracted from y above, then decays by 0.1 per step and is floored at
			// zero.
			if (bossVertMomentum > 0f)
			{
				bossVertMomentum -= 0.1f;
			}
			else
			{
				bossVertMomentum = 0f;
			}
			// Each wall either hugs the boss (locked) or parks at the arena edge (unlocked),
			// covering 40% of the remaining distance per step. Flipping a lock flag is what makes
			// a wall sweep across.
			if (lockLeftWall)
			{
				leftBlackWall.transform.position = Vector3.Lerp(leftBlackWall.transform.position, new Vector3(transform.position.x - 2f, transform.position.y - 0.75f), 0.4f);
			}
			else
			{
				leftBlackWall.transform.position = Vector3.Lerp(leftBlackWall.transform.position, new Vector3(-18.5f, transform.position.y - 0.75f), 0.4f);
			}
			if (lockRightWall)
			{
				rightBlackWall.transform.position = Vector3.Lerp(rightBlackWall.transform.position, new Vector3(transform.position.x + 2f, transform.position.y - 0.75f), 0.4f);
			}
			else
			{
				rightBlackWall.transform.position = Vector3.Lerp(rightBlackWall.transform.position, new Vector3(18.5f, transform.position.y - 0.75f), 0.4f);
			}
			if (lockBottomWall)
			{
				bottomBlackWall.transform.position = Vector3.Lerp(bottomBlackWall.transform.position, new Vector3(transform.position.x, transform.position.y - 2f), 0.4f);
				return;
			}
			// When unlocked, the bottom wall sits on the floor at y -9, still under the boss's x.
			bottomBlackWall.transform.position = Vector3.Lerp(bottomBlackWall.transform.position, new Vector3(transform.position.x, -9f), 0.4f);
		}
	}

	public void bossHit(string hitSide)
	{
		// Stopping first cancels any recovery already in progress, including its hitCounter reset.
		// A hit during recovery therefore extends the chain instead of starting over.
		StopCoroutine("bossGetHit");
		StartCoroutine("bossGetHit");
	}

	private IEnumerator bossSpawnAnimation()
	{
		_AC.playSound(_AC.bossSpawn4);
		GetComponent<Animator>().SetTrigger("startSpawnAnim");
		yield return new WaitForSeconds(0.5f);
		_AC.playSound(_AC.levelStart);
		GameObject.Find("bossBlackSquare").GetComponentInChildren<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(1f);
		// bossAlive is set only after the 1.5 s of intro, so FixedUpdate leaves the boss still
		// during the animation.
		bossAlive = true;
		Destroy(GetComponent<Animator>());
		StartCoroutine("spawnColorShield", bossLayers[0]);
		StartCoroutine("bossAttackPattern");
	}

	private IEnumerator spawnColorShield(EnemyColor color)
	{
		_AC.playSound(_AC.bossBounce);
		leftColor = color;
		rightColor = color;
		bottomColor = color;
		// All four side colors always match the current shield.
		topColor = color;
		colorShield = Instantiate(bossColorShield, transform.position, Quaternion.identity);
		colorShield.transform.parent = transform;
		// The shield starts at scale 2 and grows toward 3 below.
		colorShield.transform.localScale = Vector3.one * 2f;
		switch (color)
		{
		case EnemyColor.red:
			colorShield.transform.GetComponent<Renderer>().material = _GC.redTexture;
			if (_GC.colorBlindMode)
			{
				colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = _GC.CB_redTexture;
			}
			break;
		case EnemyColor.blue:
			colorShield.transform.GetComponent<Renderer>().material = _GC.blueTexture;
			if (_GC.colorBlindMode)
			{
				colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = _GC.CB_blueTexture;
			}
			break;
		case EnemyColor.yellow:
			colorShield.transform.GetComponent<Renderer>().material = _GC.yellowTexture;
			if (_GC.colorBlindMode)
			{
				colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = _GC.CB_yellowTexture;
			}
			break;
		case EnemyColor.green:
			colorShield.transform.GetComponent<Renderer>().material = _GC.greenTexture;
			if (_GC.colorBlindMode)
			{
				colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = _GC.CB_greenTexture;
			}
			break;
		}
		// Color-blind mode shows the "CBTexture" child overlay and tiles it 5×5 on the shield.
		if (_GC.colorBlindMode)
		{
			colorShield.transform.Find("CBTexture").GetComponent<MeshRenderer>().enabled = true;
			colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material.mainTextureScale = new Vector2(5f, 5f);
		}
		// The gap to 3 shrinks by a factor of 0.85 each step, from 1 down to under 0.05 after 19
		// steps. The last line then snaps the scale to exactly 3.
		while (colorShield.transform.localScale.x < 2.95f)
		{
			colorShield.transform.localScale = Vector3.Lerp(colorShield.transform.localScale, Vector3.one * 3f, 0.15f);
			yield return new WaitForFixedUpdate();
		}
		colorShield.transform.localScale = Vector3.one * 3f;
	}

	private IEnumerator bossAttackPattern()
	{
		while (true)
		{
			followPlayer = true;
			// Chases the player for 2 to 2.75 s before each stomp.
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 2.75f));
			followPlayer = false;
			GameObject bossChargeParticlesGO = Instantiate(bossChargeParticles);
			bossChargeParticlesGO.transform.parent = transform;
			bossChargeParticlesGO.transform.localPosition = new Vector3(0f, 0f, 2f);
			Destroy(bossChargeParticlesGO, 2.25f);
			yield return new WaitForSeconds(0.15f);
			_AC.playSound(_AC.bossStomp);
			// Wind-up: 21 steps of 0.025 raise the boss by 0.525. The right wall locks on the
			// first step and the left one on the eleventh, so they close in staggered.
			for (int i = 0; i <= 20; i++)
			{
				transform.Translate(0f, 0.025f, 0f);
				yield return new WaitForFixedUpdate();
				if (i == 0)
				{
					lockRightWall = true;
				}
				if (i == 10)
				{
					lockLeftWall = true;
				}
			}
			// Drops 1.5 per step, clamped so it lands exactly on the floor height of -8.25.
			while (transform.position.y > -8.25f)
			{
				transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y - 1.5f, -8.25f, 100f), 0f);
				yield return new WaitForFixedUpdate();
			}
			transform.position = new Vector3(transform.position.x, -8.25f, transform.position.z);
			_GC.cameraShake = 0.25f;
			GameObject bossStompParticlesGO = Instantiate(bossStompParticles);
			bossStompParticlesGO.transform.parent = transform;
			bossStompParticlesGO.transform.position = transform.position - new Vector3(0f, 1f, 0f);
			Destroy(bossStompParticlesGO, 3f);
			// A one-step squash as the impact effect.
			transform.localScale = new Vector3(0.9f, 1.05f, 1f);
			yield return new WaitForFixedUpdate();
			transform.localScale = Vector3.one;
			for (int i = 0; i < 5; i++)
			{
				transform.Translate(0f, 1 / (i + 1) * 1.5f, 0f);
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(0.75f);
			_AC.playSound(_AC.bossWall);
			// Unlocking sends both walls outward. The hitbox check runs 0.1 s later, while they
			// are mid-sweep.
			lockRightWall = false;
			lockLeftWall = false;
			yield return new WaitForSeconds(0.1f);
			checkSweepHitboxHoriz();
			_GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(1.5f);
			// A second sweep as the walls close back onto the boss.
			lockLeftWall = true;
			lockRightWall = true;
			yield return new WaitForSeconds(0.1f);
			checkSweepHitboxHoriz();
			yield return new WaitForSeconds(0.75f);
			// Each step covers a quarter of the remaining height to spawnPosition.y. After 10
			// steps about 6% of the gap (0.75^10) is left.
			for (int i = 0; i < 10; i++)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y - (transform.position.y - spawnPosition.y) / 4f, transform.position.z);
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(0.75f);
			_AC.playSound(_AC.bossWall);
			// A third sweep at the raised height, then the loop restarts with following.
			lockRightWall = false;
			lockLeftWall = false;
			yield return new WaitForSeconds(0.1f);
			checkSweepHitboxHoriz();
			_GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator bossAttackEnrage()
	{
		yield return new WaitForSeconds(1f);
		// Collider turned back on, since a five-hit chain in bossGetHit disables it.
		GetComponent<BoxCollider2D>().enabled = true;
		// Five crush cycles, then the normal pattern resumes.
		for (int j = 0; j < 5; j++)
		{
			lockBottomWall = true;
			followPlayer = true;
			// followSpeed 4 makes tracking slower and turns off the bob in FixedUpdate.
			followSpeed = 4f;
			_AC.playSound(_AC.bossCrush);
			for (int i = 0; i < 30; i++)
			{
				// Over 30 steps the boss only rises on steps 9 to 19, 11 steps of 0.1, for 1.1
				// units total.
				if (i > 8 && i < 20)
				{
					transform.Translate(new Vector3(0f, 0.1f, 0f));
				}
				yield return new WaitForFixedUpdate();
			}
			// Vertical sweep kills a player within 1 unit of the boss's x. It is checked before
			// and after the slam.
			checkSweepHitboxVert();
			lockBottomWall = false;
			followPlayer = false;
			for (int i = 0; i < 4; i++)
			{
				// Slams down 4 × 0.2 = 0.8 units.
				transform.Translate(new Vector3(0f, -0.2f, 0f));
				yield return new WaitForFixedUpdate();
			}
			GameObject shockwaveSpawnerGO = Instantiate(shockwaveSpawner);
			// Parented under the object named "GameController" so it stays put while the boss
			// moves. It is removed after 7.5 s.
			shockwaveSpawnerGO.transform.parent = GameObject.Find("GameController").transform;
			shockwaveSpawnerGO.transform.position = new Vector3(transform.position.x, -9f, 0f);
			Destroy(shockwaveSpawnerGO, 7.5f);
			checkSweepHitboxVert();
			_GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(0.5f);
		// Restores normal tracking before handing back to bossAttackPattern.
		followSpeed = 1f;
		StartCoroutine("bossAttackPattern");
	}

	private IEnumerator bossGetHit()
	{
		followPlayer = false;
		lockLeftWall = lockRightWall = true;
		lockBottomWall = false;
		followSpeed = 1f;
		// The broken layer's shield is removed. A new one is spawned below unless the boss dies.
		Destroy(colorShield);
		_AC.playSound(_AC.bossBonk);
		GameObject bossHitParticlesGO = Instantiate(bossHitParticles, transform.position + new Vector3(0f, 0f, 5f), Quaternion.identity);
		// Particle color comes from the layer just broken, read before hitCounter is incremented.
		switch (bossLayers[hitCounter])
		{
		case EnemyColor.red:
			bossHitParticlesGO.GetComponent<Renderer>().material = (_GC.colorBlindMode ? _GC.CB_redParticle : _GC.redParticle);
			break;
		case EnemyColor.blue:
			bossHitParticlesGO.GetComponent<Renderer>().material = (_GC.colorBlindMode ? _GC.CB_blueParticle : _GC.blueParticle);
			break;
		case EnemyColor.green:
			bossHitParticlesGO.GetComponent<Renderer>().material = (_GC.colorBlindMode ? _GC.CB_greenParticle : _GC.greenParticle);
			break;
		case EnemyColor.yellow:
			bossHitParticlesGO.GetComponent<Renderer>().material = (_GC.colorBlindMode ? _GC.CB_yellowParticle : _GC.yellowParticle);
			break;
		}
		Destroy(bossHitParticlesGO, 7f);
		hitCounter++;
		// Stops both attack loops. Each exit path below restarts one of them, except death.
		StopCoroutine("bossAttackPattern");
		StopCoroutine("bossAttackEnrage");
		// Five chained hits cost one health point.
		if (hitCounter == 5)
		{
			GetComponent<BoxCollider2D>().enabled = false;
			bossHealth--;
			_AC.playBossHit();
			if (bossHealth == 0)
			{
				_AC.playSound(_AC.bossDie);
				dumbTurretScripts = FindObjectsOfType<DumbTurretController>();
				foreach (DumbTurretController turret in dumbTurretScripts)
				{
					// An interval of 500 effectively silences the turrets during the death
					// sequence.
					turret.setFireInterval(500f);
					turret.resetShootTimer();
				}
				StartCoroutine("bossDeathAnimation");
				// Over 60 steps the boss eases back toward spawn at 1/20 of the gap per step. At
				// step 30, every object tagged "Projectile" is killed at its current position.
				for (int i = 0; i < 60; i++)
				{
					if (i == 30)
					{
						GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
						for (int j = 0; j < projectiles.Length; j++)
						{
							projectiles[j].GetComponent<DumbProjectileController>().killProjectile(projectiles[j].transform.position);
						}
					}
					transform.position -= (transform.position - spawnPosition) / 20f;
					yield return new WaitForFixedUpdate();
				}
				yield break;
			}
			// Second health point lost: the phase-one ground pieces are lowered.
			if (bossHealth == 2)
			{
				StartCoroutine("initiatePhase1");
			}
			// Last health point remaining: turrets get an 8 s interval and restart their timers.
			if (bossHealth == 1)
			{
				dumbTurretScripts = FindObjectsOfType<DumbTurretController>();
				foreach (DumbTurretController turret in dumbTurretScripts)
				{
					turret.setFireInterval(8f);
					turret.resetShootTimer();
				}
			}
			lockBottomWall = lockRightWall = lockLeftWall = false;
			// 16 steps toggle the black square's renderer (off on even steps, on on odd), ending
			// visible. Each step moves the boss a fifth of the way back to spawn.
			for (int i = 0; i < 16; i++)
			{
				if (i % 2 == 0)
				{
					GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = false;
				}
				else
				{
					GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = true;
				}
				transform.position -= (transform.position - spawnPosition) / 5f;
				yield return new WaitForFixedUpdate();
				hitCounter = 0;
			}
			// New colors are drawn for the next five-layer chain, followed by the enrage attack.
			generateWaveColors();
			StartCoroutine("spawnColorShield", bossLayers[hitCounter]);
			StartCoroutine("bossAttackEnrage");
			yield break;
		}
		// Normal hit: the next layer's shield appears after 0.2 s. The boss then returns to spawn
		// over 15 steps before attacking again.
		yield return new WaitForSeconds(0.2f);
		StartCoroutine("spawnColorShield", bossLayers[hitCounter]);
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 15; i++)
		{
			transform.position -= (transform.position - spawnPosition) / 5f;
			yield return new WaitForFixedUpdate();
			GetComponent<BoxCollider2D>().enabled = true;
			hitCounter = 0;
		}
		StartCoroutine("bossAttackPattern");
	}

	private IEnumerator initiatePhase1()
	{
		// Both ground pieces sink 0.05 per step until the left one passes below -17. The right one
		// moves the same amount without its own check.
		while (phase1GroundLeft.transform.position.y > -17f)
		{
			phase1GroundLeft.transform.Translate(new Vector3(0f, -0.05f, 0f));
			phase1GroundRight.transform.Translate(new Vector3(0f, -0.05f, 0f));
			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator bossDeathAnimation()
	{
		// Clearing bossAlive stops FixedUpdate from moving the boss or walls, so the walls are
		// parked far off at (100, 100).
		bossAlive = false;
		_ACH.UnlockAchievement(_ACH.AchievementKey.TRIUMPH);
		_AC.modifyIntensity(-100);
		_AC.playMusic(_AC.bossMusicCalm, 5f, true);
		leftBlackWall.transform.position = rightBlackWall.transform.position = bottomBlackWall.transform.position = new Vector2(100f, 100f);
		GameObject bossDefeatParticlesGO = Instantiate(bossDefeatParticles);
		bossDefeatParticlesGO.transform.parent = transform;
		bossDefeatParticlesGO.transform.localPosition = new Vector3(0f, 0f, -4f);
		ParticleSystem defeatParticleSystem = bossDefeatParticlesGO.GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = defeatParticleSystem.emission;
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(5f);
		ParticleSystem explosionAftereffectParticles = bossDefeatParticlesGO.transform.Find("SubEmitterDeath").GetComponent<ParticleSystem>();
		for (int i = 0; i < 160; i++)
		{
			if (i == 60)
			{
				// At step 60 a fade coroutine is started on the _GC instance, and the
				// sub-emitter's particles are made to live longer.
				_GC.StartCoroutine("bossDeathFade");
				ParticleSystem.MainModule main = explosionAftereffectParticles.main;
				main.startLifetime = 7.5f;
			}
			if (i <= 120)
			{
				// Emission ramps with integer halving, from 5 at i = 0 to 65 at i = 120, then
				// stops.
				emission.rateOverTime = new ParticleSystem.MinMaxCurve(i / 2 + 5);
			}
			else
			{
				emission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
			}
			if (i > 60)
			{
				// From step 61 the sink speed grows linearly. Across steps 61 to 159 the boss
				// drops 0.0005 × 4950 = 2.475 units.
				transform.Translate(new Vector3(0f, -0.0005f * (i - 60), 0f));
			}
			yield return new WaitForFixedUpdate();
		}
		// Reparented before the children are destroyed so the explosion survives, then removed 10
		// s later.
		bossDefeatParticlesGO.transform.parent = transform.parent;
		Destroy(bossDefeatParticlesGO, 10f);
		foreach (Transform child in transform)
		{
			if (child != this)
			{
				Destroy(child.gameObject);
			}
		}
		// Centers the boss horizontally so the goal spawns at x 0. The goal then slides down 0.025
		// per step and snaps to (0, -9, 0).
		transform.position = new Vector3(0f, transform.position.y, 0f);
		GameObject playerGoalGO = GameObject.Find("PlayerGoal");
		playerGoalGO.transform.position = transform.position;
		GameObject goalShineGO = Instantiate(goalShine);
		goalShineGO.transform.parent = playerGoalGO.transform;
		goalShineGO.transform.localPosition = Vector3.zero;
		while (playerGoalGO.transform.position.y > -9f)
		{
			playerGoalGO.transform.Translate(new Vector3(0f, -0.025f, 0f));
			yield return new WaitForFixedUpdate();
		}
		playerGoalGO.transform.position = new Vector3(0f, -9f, 0f);
	}

	/// <summary>
	/// Each layer advances a wheel of four colors by 1 or 2 (the integer Range excludes 3),
	/// wrapping past 3. Neighboring layers therefore never share a color, and the first layer is
	/// always blue or yellow. Example: +2 gives 2 yellow, +1 gives 3 green, +2 gives 5, wrapped to
	/// 1 blue.
	/// </summary>
	private void generateWaveColors()
	{
		int colorIndex = 0;
		for (int i = 0; i < 5; i++)
		{
			colorIndex += UnityEngine.Random.Range(1, 3);
			if (colorIndex > 3)
			{
				colorIndex -= 4;
			}
			switch (colorIndex)
			{
			case 0:
				bossLayers[i] = EnemyColor.red;
				break;
			case 1:
				bossLayers[i] = EnemyColor.blue;
				break;
			case 2:
				bossLayers[i] = EnemyColor.yellow;
				break;
			case 3:
				bossLayers[i] = EnemyColor.green;
				break;
			}
		}
	}

	private void checkSweepHitboxHoriz()
	{
		// Horizontal sweep band: kills a player whose y is between 2.5 below and 0.5 above the
		// boss.
		if (playerObject.transform.position.y > transform.position.y - 2.5f && playerObject.transform.position.y < transform.position.y + 0.5f)
		{
			playerObject.GetComponent<PlayerController>().playerDie();
		}
	}

	private void checkSweepHitboxVert()
	{
		if (playerObject.transform.position.x > transform.position.x - 1f && playerObject.transform.position.x < transform.position.x + 1f)
		{
			playerObject.GetComponent<PlayerController>().playerDie();
		}
	}

	private _GC _GC;

	private _AC _AC;

	private _ACH _ACH;

	private GameObject playerObject;

	private bool followPlayer;

	private Vector3 spawnPosition;

	private bool bossAlive;

	/// <summary>
	/// Public but hidden from the Inspector; spawnColorShield sets all four side colors together.
	/// </summary>
	[HideInInspector]
	public EnemyColor topColor;

	[HideInInspector]
	public EnemyColor rightColor;

	[HideInInspector]
	public EnemyColor bottomColor;

	[HideInInspector]
	public EnemyColor leftColor;

	/// <summary>
	/// Moved every physics step by FixedUpdate according to the lock flags.
	/// </summary>
	public GameObject leftBlackWall;

	public GameObject rightBlackWall;

	public GameObject bottomBlackWall;

	private int bossHealth;

	/// <summary>
	/// Counts chained hits and indexes bossLayers, so valid values while indexing are 0 to 4.
	/// </summary>
	private int hitCounter;

	public GameObject bossColorShield;

	public GameObject bossHitParticles;

	public GameObject bossStompParticles;

	public GameObject shockwaveSpawner;

	public GameObject bossChargeParticles;

	public GameObject bossDefeatParticles;

	public GameObject goalShine;

	public GameObject phase1GroundLeft;

	public GameObject phase1GroundRight;

	/// <summary>
	/// Five shield colors per chain, refilled by generateWaveColors.
	/// </summary>
	private EnemyColor[] bossLayers = new EnemyColor[5];

	private DumbTurretController[] dumbTurretScripts;

	private GameObject colorShield;

	private bool lockLeftWall;

	private bool lockRightWall;

	private bool lockBottomWall;

	private float bossVertMomentum;

	/// <summary>
	/// Divides the horizontal tracking step in FixedUpdate: 1 normally, 4 during the enrage attack.
	/// </summary>
	private float followSpeed = 1f;

	public enum EnemyColor
	{
		red,
		blue,
		yellow,
		green
	}
}
