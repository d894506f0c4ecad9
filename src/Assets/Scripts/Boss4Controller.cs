using System;
using System.Collections;
using UnityEngine;

public class Boss4Controller : MonoBehaviour
{
	private void Start()
	{
		this._GC = _GC.instance;
		this._AC = _AC.instance;
		this._ACH = _ACH.instance;
		this.playerObject = GameObject.FindGameObjectWithTag("Player");
		this.bossAlive = false;
		this.followPlayer = false;
		this.spawnPosition = base.transform.position;
		this.lockLeftWall = false;
		this.lockRightWall = false;
		this.lockBottomWall = false;
		this.topColor = Boss4Controller.EnemyColor.red;
		this.generateWaveColors();
		this.bossHealth = 3;
		this.hitCounter = 0;
		base.StartCoroutine("bossSpawnAnimation");
	}

	private void FixedUpdate()
	{
		if (this.bossAlive)
		{
			if (this.followPlayer)
			{
				base.transform.position = new Vector3(Mathf.Clamp(base.transform.position.x - Mathf.Clamp((base.transform.position.x - this.playerObject.transform.position.x) / (15f * this.followSpeed), -4f, 4f), -16f, 16f), base.transform.position.y - ((this.followSpeed <= 1f) ? (Mathf.Sin(Time.time * 4f) / 20f) : 0f) - this.bossVertMomentum, base.transform.position.z);
			}
			if (this.bossVertMomentum > 0f)
			{
				this.bossVertMomentum -= 0.1f;
			}
			else
			{
				this.bossVertMomentum = 0f;
			}
			if (this.lockLeftWall)
			{
				this.leftBlackWall.transform.position = Vector3.Lerp(this.leftBlackWall.transform.position, new Vector3(base.transform.position.x - 2f, base.transform.position.y - 0.75f), 0.4f);
			}
			else
			{
				this.leftBlackWall.transform.position = Vector3.Lerp(this.leftBlackWall.transform.position, new Vector3(-18.5f, base.transform.position.y - 0.75f), 0.4f);
			}
			if (this.lockRightWall)
			{
				this.rightBlackWall.transform.position = Vector3.Lerp(this.rightBlackWall.transform.position, new Vector3(base.transform.position.x + 2f, base.transform.position.y - 0.75f), 0.4f);
			}
			else
			{
				this.rightBlackWall.transform.position = Vector3.Lerp(this.rightBlackWall.transform.position, new Vector3(18.5f, base.transform.position.y - 0.75f), 0.4f);
			}
			if (this.lockBottomWall)
			{
				this.bottomBlackWall.transform.position = Vector3.Lerp(this.bottomBlackWall.transform.position, new Vector3(base.transform.position.x, base.transform.position.y - 2f), 0.4f);
				return;
			}
			this.bottomBlackWall.transform.position = Vector3.Lerp(this.bottomBlackWall.transform.position, new Vector3(base.transform.position.x, -9f), 0.4f);
		}
	}

	public void bossHit(string hitSide)
	{
		base.StopCoroutine("bossGetHit");
		base.StartCoroutine("bossGetHit");
	}

	private IEnumerator bossSpawnAnimation()
	{
		this._AC.playSound(this._AC.bossSpawn4);
		base.GetComponent<Animator>().SetTrigger("startSpawnAnim");
		yield return new WaitForSeconds(0.5f);
		this._AC.playSound(this._AC.levelStart);
		GameObject.Find("bossBlackSquare").GetComponentInChildren<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(1f);
		this.bossAlive = true;
		UnityEngine.Object.Destroy(base.GetComponent<Animator>());
		base.StartCoroutine("spawnColorShield", this.bossLayers[0]);
		base.StartCoroutine("bossAttackPattern");
		yield break;
	}

	private IEnumerator spawnColorShield(Boss4Controller.EnemyColor color)
	{
		this._AC.playSound(this._AC.bossBounce);
		this.leftColor = color;
		this.rightColor = color;
		this.bottomColor = color;
		this.topColor = color;
		this.colorShield = UnityEngine.Object.Instantiate<GameObject>(this.bossColorShield, base.transform.position, Quaternion.identity);
		this.colorShield.transform.parent = base.transform;
		this.colorShield.transform.localScale = Vector3.one * 2f;
		switch (color)
		{
		case Boss4Controller.EnemyColor.red:
			this.colorShield.transform.GetComponent<Renderer>().material = this._GC.redTexture;
			if (this._GC.colorBlindMode)
			{
				this.colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = this._GC.CB_redTexture;
			}
			break;
		case Boss4Controller.EnemyColor.blue:
			this.colorShield.transform.GetComponent<Renderer>().material = this._GC.blueTexture;
			if (this._GC.colorBlindMode)
			{
				this.colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = this._GC.CB_blueTexture;
			}
			break;
		case Boss4Controller.EnemyColor.yellow:
			this.colorShield.transform.GetComponent<Renderer>().material = this._GC.yellowTexture;
			if (this._GC.colorBlindMode)
			{
				this.colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = this._GC.CB_yellowTexture;
			}
			break;
		case Boss4Controller.EnemyColor.green:
			this.colorShield.transform.GetComponent<Renderer>().material = this._GC.greenTexture;
			if (this._GC.colorBlindMode)
			{
				this.colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material = this._GC.CB_greenTexture;
			}
			break;
		}
		if (this._GC.colorBlindMode)
		{
			this.colorShield.transform.Find("CBTexture").GetComponent<MeshRenderer>().enabled = true;
			this.colorShield.transform.Find("CBTexture").GetComponent<Renderer>().material.mainTextureScale = new Vector2(5f, 5f);
		}
		while (this.colorShield.transform.localScale.x < 2.95f)
		{
			this.colorShield.transform.localScale = Vector3.Lerp(this.colorShield.transform.localScale, Vector3.one * 3f, 0.15f);
			yield return new WaitForFixedUpdate();
		}
		this.colorShield.transform.localScale = Vector3.one * 3f;
		yield break;
	}

	private IEnumerator bossAttackPattern()
	{
		for (;;)
		{
			this.followPlayer = true;
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 2.75f));
			this.followPlayer = false;
			GameObject bossChargeParticlesGO = UnityEngine.Object.Instantiate<GameObject>(this.bossChargeParticles);
			bossChargeParticlesGO.transform.parent = base.transform;
			bossChargeParticlesGO.transform.localPosition = new Vector3(0f, 0f, 2f);
			UnityEngine.Object.Destroy(bossChargeParticlesGO, 2.25f);
			yield return new WaitForSeconds(0.15f);
			this._AC.playSound(this._AC.bossStomp);
			for (int i = 0; i <= 20; i++)
			{
				base.transform.Translate(0f, 0.025f, 0f);
				yield return new WaitForFixedUpdate();
				if (i == 0)
				{
					this.lockRightWall = true;
				}
				if (i == 10)
				{
					this.lockLeftWall = true;
				}
			}
			while (base.transform.position.y > -8.25f)
			{
				base.transform.position = new Vector3(base.transform.position.x, Mathf.Clamp(base.transform.position.y - 1.5f, -8.25f, 100f), 0f);
				yield return new WaitForFixedUpdate();
			}
			base.transform.position = new Vector3(base.transform.position.x, -8.25f, base.transform.position.z);
			this._GC.cameraShake = 0.25f;
			GameObject bossStompParticlesGO = UnityEngine.Object.Instantiate<GameObject>(this.bossStompParticles);
			bossStompParticlesGO.transform.parent = base.transform;
			bossStompParticlesGO.transform.position = base.transform.position - new Vector3(0f, 1f, 0f);
			UnityEngine.Object.Destroy(bossStompParticlesGO, 3f);
			base.transform.localScale = new Vector3(0.9f, 1.05f, 1f);
			yield return new WaitForFixedUpdate();
			base.transform.localScale = Vector3.one;
			for (int i = 0; i < 5; i++)
			{
				base.transform.Translate(0f, 1 / (i + 1) * 1.5f, 0f);
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(0.75f);
			this._AC.playSound(this._AC.bossWall);
			this.lockRightWall = false;
			this.lockLeftWall = false;
			yield return new WaitForSeconds(0.1f);
			this.checkSweepHitboxHoriz();
			this._GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(1.5f);
			this.lockLeftWall = true;
			this.lockRightWall = true;
			yield return new WaitForSeconds(0.1f);
			this.checkSweepHitboxHoriz();
			yield return new WaitForSeconds(0.75f);
			for (int i = 0; i < 10; i++)
			{
				base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - (base.transform.position.y - this.spawnPosition.y) / 4f, base.transform.position.z);
				yield return new WaitForFixedUpdate();
			}
			yield return new WaitForSeconds(0.75f);
			this._AC.playSound(this._AC.bossWall);
			this.lockRightWall = false;
			this.lockLeftWall = false;
			yield return new WaitForSeconds(0.1f);
			this.checkSweepHitboxHoriz();
			this._GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator bossAttackEnrage()
	{
		yield return new WaitForSeconds(1f);
		base.GetComponent<BoxCollider2D>().enabled = true;
		for (int j = 0; j < 5; j++)
		{
			this.lockBottomWall = true;
			this.followPlayer = true;
			this.followSpeed = 4f;
			this._AC.playSound(this._AC.bossCrush);
			int i;
			for (i = 0; i < 30; i++)
			{
				if (i > 8 && i < 20)
				{
					base.transform.Translate(new Vector3(0f, 0.1f, 0f));
				}
				yield return new WaitForFixedUpdate();
			}
			this.checkSweepHitboxVert();
			this.lockBottomWall = false;
			this.followPlayer = false;
			for (i = 0; i < 4; i++)
			{
				base.transform.Translate(new Vector3(0f, -0.2f, 0f));
				yield return new WaitForFixedUpdate();
			}
			GameObject shockwaveSpawnerGO = UnityEngine.Object.Instantiate<GameObject>(this.shockwaveSpawner);
			shockwaveSpawnerGO.transform.parent = GameObject.Find("GameController").transform;
			shockwaveSpawnerGO.transform.position = new Vector3(base.transform.position.x, -9f, 0f);
			UnityEngine.Object.Destroy(shockwaveSpawnerGO, 7.5f);
			this.checkSweepHitboxVert();
			this._GC.cameraShake = 0.3f;
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(0.5f);
		this.followSpeed = 1f;
		base.StartCoroutine("bossAttackPattern");
		yield break;
	}

	private IEnumerator bossGetHit()
	{
		this.followPlayer = false;
		this.lockLeftWall = (this.lockRightWall = true);
		this.lockBottomWall = false;
		this.followSpeed = 1f;
		UnityEngine.Object.Destroy(this.colorShield);
		this._AC.playSound(this._AC.bossBonk);
		GameObject bossHitParticlesGO = UnityEngine.Object.Instantiate<GameObject>(this.bossHitParticles, base.transform.position + new Vector3(0f, 0f, 5f), Quaternion.identity);
		switch (this.bossLayers[this.hitCounter])
		{
		case Boss4Controller.EnemyColor.red:
			bossHitParticlesGO.GetComponent<Renderer>().material = (this._GC.colorBlindMode ? this._GC.CB_redParticle : _GC.redParticle);
			break;
		case Boss4Controller.EnemyColor.blue:
			bossHitParticlesGO.GetComponent<Renderer>().material = (this._GC.colorBlindMode ? this._GC.CB_blueParticle : _GC.blueParticle);
			break;
		case Boss4Controller.EnemyColor.green:
			bossHitParticlesGO.GetComponent<Renderer>().material = (this._GC.colorBlindMode ? this._GC.CB_greenParticle : _GC.greenParticle);
			break;
		case Boss4Controller.EnemyColor.yellow:
			bossHitParticlesGO.GetComponent<Renderer>().material = (this._GC.colorBlindMode ? this._GC.CB_yellowParticle : _GC.yellowParticle);
			break;
		}
		UnityEngine.Object.Destroy(bossHitParticlesGO, 7f);
		this.hitCounter++;
		base.StopCoroutine("bossAttackPattern");
		base.StopCoroutine("bossAttackEnrage");
		if (this.hitCounter == 5)
		{
			base.GetComponent<BoxCollider2D>().enabled = false;
			this.bossHealth--;
			this._AC.playBossHit();
			if (this.bossHealth == 0)
			{
				this._AC.playSound(this._AC.bossDie);
				this.dumbTurretScripts = UnityEngine.Object.FindObjectsOfType<DumbTurretController>();
				foreach (DumbTurretController dumbTurretController in this.dumbTurretScripts)
				{
					dumbTurretController.setFireInterval(500f);
					dumbTurretController.resetShootTimer();
				}
				base.StartCoroutine("bossDeathAnimation");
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
					base.transform.position -= (base.transform.position - this.spawnPosition) / 20f;
					yield return new WaitForFixedUpdate();
				}
				yield break;
			}
			if (this.bossHealth == 2)
			{
				base.StartCoroutine("initiatePhase1");
			}
			if (this.bossHealth == 1)
			{
				this.dumbTurretScripts = UnityEngine.Object.FindObjectsOfType<DumbTurretController>();
				foreach (DumbTurretController dumbTurretController2 in this.dumbTurretScripts)
				{
					dumbTurretController2.setFireInterval(8f);
					dumbTurretController2.resetShootTimer();
				}
			}
			this.lockBottomWall = (this.lockRightWall = (this.lockLeftWall = false));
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
				base.transform.position -= (base.transform.position - this.spawnPosition) / 5f;
				yield return new WaitForFixedUpdate();
				this.hitCounter = 0;
			}
			this.generateWaveColors();
			base.StartCoroutine("spawnColorShield", this.bossLayers[this.hitCounter]);
			base.StartCoroutine("bossAttackEnrage");
			yield break;
		}
		yield return new WaitForSeconds(0.2f);
		base.StartCoroutine("spawnColorShield", this.bossLayers[this.hitCounter]);
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 15; i++)
		{
			base.transform.position -= (base.transform.position - this.spawnPosition) / 5f;
			yield return new WaitForFixedUpdate();
			base.GetComponent<BoxCollider2D>().enabled = true;
			this.hitCounter = 0;
		}
		base.StartCoroutine("bossAttackPattern");
		yield break;
	}

	private IEnumerator initiatePhase1()
	{
		while (this.phase1GroundLeft.transform.position.y > -17f)
		{
			this.phase1GroundLeft.transform.Translate(new Vector3(0f, -0.05f, 0f));
			this.phase1GroundRight.transform.Translate(new Vector3(0f, -0.05f, 0f));
			yield return new WaitForFixedUpdate();
		}
		yield break;
	}

	private IEnumerator bossDeathAnimation()
	{
		this.bossAlive = false;
		this._ACH.UnlockAchievement(_ACH.AchievementKey.TRIUMPH);
		this._AC.modifyIntensity(-100);
		this._AC.playMusic(this._AC.bossMusicCalm, 5f, true);
		this.leftBlackWall.transform.position = (this.rightBlackWall.transform.position = (this.bottomBlackWall.transform.position = new Vector2(100f, 100f)));
		GameObject bossDefeatParticlesGO = UnityEngine.Object.Instantiate<GameObject>(this.bossDefeatParticles);
		bossDefeatParticlesGO.transform.parent = base.transform;
		bossDefeatParticlesGO.transform.localPosition = new Vector3(0f, 0f, -4f);
		ParticleSystem defeatParticleSystem = bossDefeatParticlesGO.GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = defeatParticleSystem.emission;
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(5f);
		ParticleSystem explosionAftereffectParticles = bossDefeatParticlesGO.transform.Find("SubEmitterDeath").GetComponent<ParticleSystem>();
		for (int i = 0; i < 160; i++)
		{
			if (i == 60)
			{
				this._GC.StartCoroutine("bossDeathFade");
				ParticleSystem.MainModule main = explosionAftereffectParticles.main;
				main.startLifetime = 7.5f;
			}
			if (i <= 120)
			{
				emission.rateOverTime = new ParticleSystem.MinMaxCurve((float)(i / 2 + 5));
			}
			else
			{
				emission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
			}
			if (i > 60)
			{
				base.transform.Translate(new Vector3(0f, -0.0005f * (float)(i - 60), 0f));
			}
			yield return new WaitForFixedUpdate();
		}
		bossDefeatParticlesGO.transform.parent = base.transform.parent;
		UnityEngine.Object.Destroy(bossDefeatParticlesGO, 10f);
		foreach (Transform child in base.transform)
		{
			if (child != this)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		base.transform.position = new Vector3(0f, base.transform.position.y, 0f);
		GameObject playerGoalGO = GameObject.Find("PlayerGoal");
		playerGoalGO.transform.position = base.transform.position;
		GameObject goalShineGO = UnityEngine.Object.Instantiate<GameObject>(this.goalShine);
		goalShineGO.transform.parent = playerGoalGO.transform;
		goalShineGO.transform.localPosition = Vector3.zero;
		while (playerGoalGO.transform.position.y > -9f)
		{
			playerGoalGO.transform.Translate(new Vector3(0f, -0.025f, 0f));
			yield return new WaitForFixedUpdate();
		}
		playerGoalGO.transform.position = new Vector3(0f, -9f, 0f);
		yield break;
	}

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
				this.bossLayers[i] = Boss4Controller.EnemyColor.red;
				break;
			case 1:
				this.bossLayers[i] = Boss4Controller.EnemyColor.blue;
				break;
			case 2:
				this.bossLayers[i] = Boss4Controller.EnemyColor.yellow;
				break;
			case 3:
				this.bossLayers[i] = Boss4Controller.EnemyColor.green;
				break;
			}
		}
	}

	private void checkSweepHitboxHoriz()
	{
		if (this.playerObject.transform.position.y > base.transform.position.y - 2.5f && this.playerObject.transform.position.y < base.transform.position.y + 0.5f)
		{
			this.playerObject.GetComponent<PlayerController>().playerDie();
		}
	}

	private void checkSweepHitboxVert()
	{
		if (this.playerObject.transform.position.x > base.transform.position.x - 1f && this.playerObject.transform.position.x < base.transform.position.x + 1f)
		{
			this.playerObject.GetComponent<PlayerController>().playerDie();
		}
	}

	private _GC _GC;

	private _AC _AC;

	private _ACH _ACH;

	private GameObject playerObject;

	private bool followPlayer;

	private Vector3 spawnPosition;

	private bool bossAlive;

	[HideInInspector]
	public Boss4Controller.EnemyColor topColor;

	[HideInInspector]
	public Boss4Controller.EnemyColor rightColor;

	[HideInInspector]
	public Boss4Controller.EnemyColor bottomColor;

	[HideInInspector]
	public Boss4Controller.EnemyColor leftColor;

	public GameObject leftBlackWall;

	public GameObject rightBlackWall;

	public GameObject bottomBlackWall;

	private int bossHealth;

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

	private Boss4Controller.EnemyColor[] bossLayers = new Boss4Controller.EnemyColor[5];

	private DumbTurretController[] dumbTurretScripts;

	private GameObject colorShield;

	private bool lockLeftWall;

	private bool lockRightWall;

	private bool lockBottomWall;

	private float bossVertMomentum;

	private float followSpeed = 1f;

	public enum EnemyColor
	{
		red,
		blue,
		yellow,
		green
	}
}
