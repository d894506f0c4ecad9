using UnityEngine;
using System.Collections;

/// <summary>
/// Boss with four coloured shield sprites. Each bossHit call removes one of four health points.
/// Until then it loops a stomp attack that spawns a shockwave.
/// </summary>
public class Boss1Controller : MonoBehaviour
{
    // Create an enum specifically to keep track of the enemy color on each side
    public enum EnemyColor { red, blue, yellow, green, black }

    private _GC _GC;
    private _AC _AC;
    private _ACH _ACH;

    private GameObject playerObject;

    // Generic stuff
    private bool followPlayer;
    private Vector3 spawnPosition;

    // Whether the boss is active
    private bool bossAlive;

    // Object keeping track of sprite movements and shaking
    private GameObject spriteHomeGO;

    // Previous position is used to keep track of how much the boss object moved before clearing out the shake effect
    private Vector3 lastPosition;

    // Variables that tells the boss what colors the enemy sprites are
    public EnemyColor topColor;
    public EnemyColor rightColor;
    public EnemyColor bottomColor;
    public EnemyColor leftColor;

    // Prefabs of the four sprites, a second set is needed in the instance that colorblind mode is enabled
    public GameObject redSprite;
    public GameObject CBredSprite;
    public GameObject blueSprite;
    public GameObject CBblueSprite;
    public GameObject yellowSprite;
    public GameObject CByellowSprite;
    public GameObject greenSprite;
    public GameObject CBgreenSprite;
    public GameObject whiteSprite;

    // Multiplier for almost every animation-based multiplier like spriteOffset
    private float spriteOffsetMultiplier;

    // Flag for fake boss shutdown animation, simply just tightens the enemy sprites all up
    private bool spriteTighten;

    // Represents the boss's health, at zero the boss is dead
    private int bossHealth;

    // Particle effects when boss is damaged
    public GameObject bossHitParticles;

    // Particle effects that occur when the boss stomps the ground
    public GameObject bossStompParticles;

    // Particle effects that occur when it's about to damage the player
    public GameObject bossChargeParticles;

    // This is the attack move, a shockwave that moves left and right as a wall effect
    public GameObject bossShockwaveAttack;

    // Particle effects that occur when the boss is dead
    public GameObject bossDefeatParticles;

    // Goal shine effect that appears when the boss is defeated
    public GameObject goalShine;

    // The four shield sprites, their resting offsets and their colors
    private GameObject[] enemySprites = new GameObject[4];
    private Vector3[] spriteOffset = new Vector3[4];
    private string[] sideColors = new string[4];

    void Start ()
    {
        _GC = _GC.instance;
        _AC = _AC.instance;
        _ACH = _ACH.instance;

        playerObject = GameObject.FindGameObjectWithTag("Player");
        bossAlive = false;
        followPlayer = false;

        spriteTighten = false;
        spawnPosition = transform.position;
        spriteOffsetMultiplier = 1f;

        // One point per side. Every bossHit call decrements, and the death branches test for
        // exactly zero.
        bossHealth = 4;
        spriteHomeGO = GameObject.Find("bossSpriteHome");
        lastPosition = transform.position;

        // Start by spawning in the boss and do spawning animation before beginning attacks
        StartCoroutine("bossSpawnAnimation");
    }

    void FixedUpdate ()
    {
        if (bossAlive)
        {
            // Slightly follow player, can be turned off
            if (followPlayer)
            {
                // Closes a tenth of the horizontal gap per step, capped at 4 units. Example: boss
                // at x=10 and player at 0 moves it to 9; a gap of 60 still moves only 4.
                transform.position = new Vector3(transform.position.x - Mathf.Clamp((transform.position.x - playerObject.transform.position.x) / 10f, -4f, 4f),
                    transform.position.y,
                    transform.position.z);
            }

            // Keeps the sprites in the boss's object perfectly still while the boss actually moves
            if (!spriteTighten)
            {
                // Set to the negative of this step's movement, not accumulated. The sprites hold
                // their world position for one step and trail the body, so this must run before
                // lastPosition is overwritten.
                spriteHomeGO.transform.localPosition = lastPosition - transform.position;
            }
            // Kept for the boss shutdown animation, tightens it to the middle
            else
            {
                spriteHomeGO.transform.localPosition = Vector3.zero;
            }
            lastPosition = transform.position;

            // Random chance to shake instead of stay still for more dynamic loooking movement
            if (Random.Range(0f, 1f) < 0.01f)
            {
                // Tilt of up to ±8 degrees on about 1% of fixed steps; every other step snaps it
                // back to zero.
                spriteHomeGO.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Sin(Time.time) * 8f);
            }
            else
            {
                spriteHomeGO.transform.eulerAngles = Vector3.zero;
            }

            // Random chance to jerk out of position instead of staying still for a more dynamic looking movement
            for (int i = 0; i < 4; i++)
            {
                if (enemySprites[i] != null)
                {
                    if (Random.Range(0f, 1f) < 0.01f)
                    {
                        enemySprites[i].transform.localPosition = enemySprites[i].transform.localPosition +
                            new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0);
                    }
                    else
                    {
                        // A larger multiplier pulls the shields toward the centre, a smaller one
                        // spreads them. At 0.1 the 0.15 offset becomes 1.5; at 11 it is about
                        // 0.014.
                        enemySprites[i].transform.localPosition = new Vector3(
                            spriteOffset[i].x / spriteOffsetMultiplier,
                            spriteOffset[i].y / spriteOffsetMultiplier, -2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// hitSide must be "top", "left", "bottom" or "right", matching enemySprites indices 0–3. Any
    /// other string still costs health and plays the hit sound.
    /// </summary>
    public void bossHit (string hitSide)
    {
        switch(hitSide)
        {
            case "top":
                enemySprites[0].GetComponent<Renderer>().enabled = false;
                // The particle tilt gives the side: right 0, bottom 90, left 180, top 270.
                generateBossHitParticles(topColor.ToString(), 270);
                // Set to black only after the old colour has been passed to the particles.
                topColor = EnemyColor.black;
                break;
            case "left":
                enemySprites[1].GetComponent<Renderer>().enabled = false;
                generateBossHitParticles(leftColor.ToString(), 180);
                leftColor = EnemyColor.black;
                break;
            case "bottom":
                enemySprites[2].GetComponent<Renderer>().enabled = false;
                generateBossHitParticles(bottomColor.ToString(), 90);
                bottomColor = EnemyColor.black;
                break;
            case "right":
                enemySprites[3].GetComponent<Renderer>().enabled = false;
                generateBossHitParticles(rightColor.ToString(), 0);
                rightColor = EnemyColor.black;
                break;
        }

        bossHealth--;
        _AC.playBossHit();

        if (bossHealth == 0)
        {
            StopCoroutine("bossAttackPattern");
        }

        // bossGetHit chooses death or resuming attacks from bossHealth, so the decrement must come
        // first.
        StartCoroutine("bossGetHit");
    }

    // Boss Spawning Animation
    IEnumerator bossSpawnAnimation ()
    {
        // Load the boss's sprites
        loadBossSprites();
        _AC.playSound(_AC.bossSpawn1);
        GetComponent<Animator>().SetTrigger("startSpawnAnim");

        // Wait for the first part of the spawn animation
        yield return new WaitForSeconds(0.5f);

        // Reveal the boss graphics for spawning animation
        _AC.playSound(_AC.levelStart);
        GameObject.Find("bossBlackSquare").GetComponentInChildren<SpriteRenderer>().enabled = true;

        // bossAlive stays false for 3.5 s in total, so FixedUpdate leaves the spawn animation
        // alone.
        yield return new WaitForSeconds(3f);

        // This needs to be behind a bool so that the movement doesn't interfere during the setup animation
        bossAlive = true;

        // Make all the boss sprites children of the spriteHome to do things like random shaking and such
        for (int i = 0; i < 4; i++)
        {
            // Needs all four shields found by loadBossSprites; a missing one throws here.
            enemySprites[i].transform.parent = spriteHomeGO.transform;
        }
        // Removed before the attack loop starts moving and scaling the transform from code.
        Destroy(GetComponent<Animator>());

        // Boss is shown and it is about to attack the player
        StartCoroutine("bossAttackPattern");
    }

    // Boss attack repeating
    IEnumerator bossAttackPattern ()
    {
        // Never ends by itself; only the named StopCoroutine calls end it.
        while (true)
        {
            followPlayer = true;
            spriteTighten = false;
            yield return new WaitForSeconds(Random.Range(1f, 1.75f));

            followPlayer = false;
            spriteTighten = true;
            GameObject particleChargeAnim = Instantiate(bossChargeParticles);
            particleChargeAnim.transform.parent = transform;
            particleChargeAnim.transform.localPosition = new Vector3(0, 0, 2f);
            Destroy(particleChargeAnim, 2.25f);
            yield return new WaitForSeconds(0.2f);

            _AC.playSound(_AC.bossStomp);

            // The boss slowly levitates before falling quickly with increasing speed
            for (int i = 0; i < 20; i++)
            {
                // Rises 0.25/m per step, with m going 1.5 to 11. The first step lifts about 0.167
                // and the last about 0.023, about 1.1 units in all, while the shields squeeze
                // inward.
                spriteOffsetMultiplier = spriteOffsetMultiplier + 0.5f;
                transform.position = transform.position + new Vector3(0, 0.25f / spriteOffsetMultiplier, 0f);
                yield return new WaitForFixedUpdate();
            }
            while(true)
            {
                // Falls 1.5 per step and is pinned to the floor at -4.75. z is forced to 0 on
                // every step of the fall.
                if (transform.position.y <= -4.75f)
                {
                    transform.position = new Vector3(transform.position.x, -4.75f, transform.position.z);
                    break;
                }

                transform.position = new Vector3(transform.position.x,
                    Mathf.Clamp(transform.position.y - 1.5f, -4.75f, 100f),
                    0f);
                yield return new WaitForFixedUpdate();
            }

            _GC.cameraShake = 0.25f;
            GameObject stompAnimation = Instantiate(bossStompParticles);
            stompAnimation.transform.parent = transform;
            stompAnimation.transform.position = transform.position - new Vector3(0, 1f, 0f);
            Destroy(stompAnimation, 3f);

            // Spawn in a shockwave that kills the player on impact
            GameObject shockwaveAnimation = Instantiate(bossShockwaveAttack);
            // Parented to GameController, not the boss, so it stays put and survives the child
            // cleanup in bossDeathAnimation.
            shockwaveAnimation.transform.parent = GameObject.Find("GameController").transform;
            shockwaveAnimation.transform.position = transform.position - new Vector3(0, 0.5f, 0f);
            Destroy(shockwaveAnimation, 7.5f);

            // Squish animation
            transform.localScale = new Vector3(0.9f, 1.05f, 1f);
            yield return new WaitForFixedUpdate();
            transform.localScale = Vector3.one;

            for (int i = 0; i < 5; i++)
            {
                // Bounce of 1.5, 0.75, 0.5, 0.375 and 0.3, about 3.4 units up in total.
                transform.Translate(0f, 1f / (i + 1) * 1.5f, 0f);
                yield return new WaitForFixedUpdate();
            }

            // The boss rests and tightens its sphere after the attack
            yield return new WaitForSeconds(1.5f);
            // Ten decrements undo the twenty +0.5 steps, 11 back to 1. Each step also closes a
            // quarter of the height gap to spawn; 0.75^10 leaves about 6%.
            for (int i = 0; i < 10; i++)
            {
                spriteOffsetMultiplier--;
                transform.position = new Vector3(transform.position.x, transform.position.y - (transform.position.y - spawnPosition.y) / 4, transform.position.z);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    // Boss get hit and die animation
    IEnumerator bossGetHit ()
    {
        if (bossHealth == 0)
        {
            _AC.playSound(_AC.bossDie);
        }

        // Reset some bools
        followPlayer = false;
        spriteTighten = true;
        // Off so no further hits land during the flash; re-enabled at the end on both paths.
        GetComponent<BoxCollider2D>().enabled = false;
        StopCoroutine("bossAttackPattern");

        // Enough with the little triangles, it's literally a sphere when you get attacked
        spriteOffsetMultiplier = 0.1f;

        // Shaking fade and return to normal movements
        for (int i = 0; i < 18; i++)
        {
            // Black square turn on and off quickly
            if (i % 2 == 0)
            {
                GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = false;
            }
            else
            {
                GameObject.Find("bossBlackSquare").GetComponent<Renderer>().enabled = true;
            }

            spriteOffsetMultiplier = spriteOffsetMultiplier + 0.05f;
            yield return new WaitForFixedUpdate();
        }

        if (bossHealth == 0)
        {
            // Runs alongside the glide below and sets bossAlive false, which stops FixedUpdate's
            // shaking and following.
            StartCoroutine("bossDeathAnimation");

            // The boss slowly activates its final animation while moving back to its old position
            for (int i = 0; i < 60; i++)
            {
                // Closes 1/20 of the gap per step; after 60 steps about 5% remains.
                transform.position = transform.position - (transform.position - spawnPosition) / 20;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            // Restarted before the glide. The first attack wait is at least 1 s, so the reset
            // below lands before the pattern touches the multiplier at the default fixed step.
            StartCoroutine("bossAttackPattern");

            // The boss returns to its normal position
            for (int i = 0; i < 15; i++)
            {
                // Closes 1/5 of the gap per step; 0.8^15 leaves about 3.5%.
                transform.position = transform.position - (transform.position - spawnPosition) / 5;
                yield return new WaitForFixedUpdate();
            }
        }

        // Reset variables
        spriteOffsetMultiplier = 1f;
        spriteTighten = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    // Death animation where the boss explodes and the goal drops into its place
    IEnumerator bossDeathAnimation ()
    {
        // Boss is dead
        bossAlive = false;

        _ACH.UnlockAchievement(_ACH.AchievementKey.CRUSHED);

        _AC.modifyIntensity(-100);
        _AC.playMusic(_AC.bossMusicCalm, 5f, true);
        GameObject bossDefeatParticlesGO = Instantiate(bossDefeatParticles);
        bossDefeatParticlesGO.transform.parent = transform;
        bossDefeatParticlesGO.transform.localPosition = new Vector3(0, 0f, -4f);
        ParticleSystem bossDefeatParticlesPS = bossDefeatParticlesGO.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule explosionParticleEmissionRate = bossDefeatParticlesPS.emission;
        explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(5f);
        ParticleSystem explosionAftereffectParticles = bossDefeatParticlesGO.transform.Find("SubEmitterDeath").GetComponent<ParticleSystem>();

        // 160 fixed steps. The fade starts at step 60, emission stops after 120, and the boss
        // sinks from 61 on.
        for (int i = 0; i < 160; i++)
        {

            if (i == 60)
            {
                _GC.StartCoroutine("bossDeathFade");
                ParticleSystem.MainModule explosionAftereffectParticlesMain = explosionAftereffectParticles.main;
                explosionAftereffectParticlesMain.startLifetime = 7.5f;
            }

            if (i > 120)
            {
                explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
            }
            else
            {
                // Integer division: i=7 gives 3+5=8 particles per second, i=120 gives 65.
                explosionParticleEmissionRate.rateOverTime = new ParticleSystem.MinMaxCurve(i / 2 + 5);
            }

            // The boss keeps moving downwards
            if (i > 60)
            {
                // Sinks 0.0005 more each step; over steps 61–159 that is about 2.5 units.
                transform.Translate(new Vector3(0, -0.0005f * (i - 60), 0));
            }

            yield return new WaitForFixedUpdate();
        }

        // Detach explosion particles
        bossDefeatParticlesGO.transform.parent = transform.parent;
        Destroy(bossDefeatParticlesGO, 10f);

        foreach (Transform child in transform)
        {
            if (child != this)
            {
                Destroy(child.gameObject);
            }
        }

        // Move the boss horizontally to the middle and stay to prevent weird expand effect caused by shockwave nearby
        transform.position = new Vector3(0, transform.position.y, 0);

        // Get the player goal and move it to the boss's old position
        GameObject playerGoalGO = GameObject.Find("PlayerGoal");
        playerGoalGO.transform.position = transform.position;

        // Spawn and reparent the shine effect object
        GameObject shinyEffectGO = Instantiate(goalShine);
        shinyEffectGO.transform.parent = playerGoalGO.transform;
        shinyEffectGO.transform.localPosition = Vector3.zero;

        // Drops 0.025 per step, then snaps to exactly -5.5 in case the last step overshot.
        while (playerGoalGO.transform.position.y > -5.5f)
        {
            playerGoalGO.transform.Translate(new Vector3(0f, -0.025f, 0));
            yield return new WaitForFixedUpdate();
        }

        playerGoalGO.transform.position = new Vector3(0f, -5.5f, 0f);
    }

    // Generate particles when boss is getting hit
    void generateBossHitParticles (string c, int r)
    {
        GameObject bossHitParticlesGO = Instantiate(bossHitParticles);
        bossHitParticlesGO.transform.position = transform.position;
        bossHitParticlesGO.transform.eulerAngles = new Vector3(r, 90, 0);
        Renderer bossHitParticlesRenderer = bossHitParticlesGO.GetComponent<Renderer>();

        switch (c)
        {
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
        Destroy(bossHitParticlesGO, 4f);
    }

    // Loads sprites based on boss's enemy colors
    void loadBossSprites ()
    {
        // Index order top, left, bottom, right must match bossHit. GameObject.Find returns null if
        // a name is absent.
        enemySprites[0] = GameObject.Find("shieldTriangle_Top");
        enemySprites[1] = GameObject.Find("shieldTriangle_Left");
        enemySprites[2] = GameObject.Find("shieldTriangle_Bottom");
        enemySprites[3] = GameObject.Find("shieldTriangle_Right");

        // Use a switch algorithm to generate positions of each enemy shield
        for (int i = 0; i < 4; i++)
        {
            string enemyColor;
            switch (i)
            {
                case 0:
                    enemyColor = topColor.ToString();
                    spriteOffset[0] = new Vector3(0, 0.15f, -2f);
                    sideColors[0] = enemyColor;
                    break;
                case 1:
                    enemyColor = leftColor.ToString();
                    spriteOffset[1] = new Vector3(-0.15f, 0f, -2f);
                    // sideColors runs clockwise (top, right, bottom, left), unlike enemySprites.
                    // Left goes to 3 and right to 1.
                    sideColors[3] = enemyColor;
                    break;
                case 2:
                    enemyColor = bottomColor.ToString();
                    spriteOffset[2] = new Vector3(0, -0.15f, -2f);
                    sideColors[2] = enemyColor;
                    break;
                case 3:
                    enemyColor = rightColor.ToString();
                    spriteOffset[3] = new Vector3(0.15f, 0f, -2f);
                    sideColors[1] = enemyColor;
                    break;
                default:
                    enemyColor = "black";
                    break;
            }

            // Go through the list of enemy slots and pick out the prefab we're supposed to set to the enemy object and set it up
            GameObject sprite;
            switch (enemyColor)
            {
                case "red":
                    // A missing or destroyed _GC counts as false, so the normal prefab is used.
                    sprite = _GC && _GC.colorBlindMode ? CBredSprite : redSprite;
                    break;
                case "green":
                    sprite = _GC && _GC.colorBlindMode ? CBgreenSprite : greenSprite;
                    break;
                case "blue":
                    sprite = _GC && _GC.colorBlindMode ? CBblueSprite : blueSprite;
                    break;
                case "yellow":
                    sprite = _GC && _GC.colorBlindMode ? CByellowSprite : yellowSprite;
                    break;
                default:
                    sprite = whiteSprite;
                    break;
            }

            // This should be self-explanatory, if the target enemy sprite is white (meaning that enemy is supposed to be deactivated)
            // then the script does nothing and we can continue
            if (sprite != whiteSprite)
            {
                enemySprites[i].GetComponent<SpriteRenderer>().sprite = sprite.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }
}
