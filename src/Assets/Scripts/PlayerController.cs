/*
 * Moves the player one fixed tick per GCFixedUpdate call, under a gravity whose sign decides which
 * way is down. A tick builds a velocity from _IN input, wall-jump lock, moving-block carry, capped
 * gravity and beam push, lets Controller2D move, then reads the collision result for landing, wall
 * slide, black blocks and overlaps with goals, pickups, enemies, bosses, projectiles and
 * teleporters. Each jump turns the four edge colors a quarter turn, and an enemy or boss contact
 * kills unless the color of the side touched equals the player edge facing it. Start must run
 * first; once isDead or hasWon is set, ticks do nothing.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    [System.Serializable]
    public class EdgeColors {
        public string top = "red";
        public string right = "blue";
        public string bottom = "yellow";
        public string left = "green";
    }

    _GC _GC;
    _AC _AC;

    public LayerMask collisionMask;
    public float moveSpeed = 0.15f;
    /// <summary>
    /// Taken off velocity.y every tick; its sign sets which way is down, so a negative value makes
    /// objectAbove the ground and flips jumpPower and both fall caps.
    /// </summary>
    public float gravity = 0.02f;
    public float jumpPower = 0.38f;
    public float maxFallSpeed = 0.5f;
    public float wallSlideSpeed = 0.08f;
    public EdgeColors edgeColors = new EdgeColors();

    [HideInInspector]
    public Bounds bounds3D;
    [HideInInspector]
    public bool playerAirborne = true;
    [HideInInspector]
    public bool hittingBeam;
    [HideInInspector]
    public Vector3 beamVelocity;
    [HideInInspector]
    public bool rotateCounterclockwise;

    Controller2D controller;
    BoxCollider2D playerCollider;
    Animator animator;
    Transform spriteHolder;
    SpriteRenderer playerSprite;
    PlayerParticleEmitter emitter;
    LevelController levelController;

    Vector3 velocity;
    Collider2D bossContact;
    bool grounded = true;
    bool isDead, hasWon;
    int wallSlideSide;          // -1 left wall, 1 right wall, 0 none
    /// <summary>
    /// A wall jump sets wallJumpFrames to 8, and for those ticks the x velocity is forced away from
    /// the wall whatever the input.
    /// </summary>
    int wallJumpFrames, wallJumpDirection;
    /// <summary>
    /// spriteAngle chases targetAngle by at most 15 degrees a tick, so one 90-degree turn shows
    /// over 6 ticks.
    /// </summary>
    float spriteAngle, targetAngle;

    /// <summary>
    /// Needs a SpriteHolder child holding a PlayerSprite and an object tagged GameController, or a
    /// lookup here throws; the collider must be fetched before Controller2D and updateBounds use
    /// it.
    /// </summary>
    void Start () {
        _GC = _GC.instance;
        _AC = _AC.instance;

        playerCollider = GetComponent<BoxCollider2D>();
        controller = new Controller2D(playerCollider, collisionMask);
        animator = GetComponent<Animator>();
        spriteHolder = transform.Find("SpriteHolder");
        playerSprite = spriteHolder.Find("PlayerSprite").GetComponent<SpriteRenderer>();
        emitter = GetComponentInChildren<PlayerParticleEmitter>();
        levelController = GameObject.FindWithTag("GameController").GetComponent<LevelController>();
        updateBounds();
    }

    /// <summary>
    /// Unity does not call this by name; it runs only when other code calls it, and each call is
    /// one tick of movement.
    /// </summary>
    public void GCFixedUpdate () {
        if (isDead || hasWon) {
            return;
        }
        float gravityDirection = Mathf.Sign(gravity);
        // Holding both LEFT and RIGHT gives 0.
        float input = (_IN.InputDown["RIGHT"] ? 1f : 0f) - (_IN.InputDown["LEFT"] ? 1f : 0f);
        // Contacts from the previous tick's move, read before objectMove replaces them, so ground
        // carry and wall jumps act on last tick's contacts.
        Controller2D.CollisionInfo lastMove = controller.collisionInfo;

        //horizontal
        if (wallJumpFrames > 0) {
            wallJumpFrames--;
            velocity.x = wallJumpDirection * moveSpeed;
        } else {
            velocity.x = input * moveSpeed;
        }

        //carried by a moving block
        Transform ground = gravityDirection > 0 ? lastMove.objectBelow : lastMove.objectAbove;
        HazardBlock groundBlock = ground ? ground.GetComponent<HazardBlock>() : null;
        if (grounded && groundBlock && groundBlock.isMoving) {
            velocity.x += groundBlock.currentVelocity.x;
        }

        //jump from the ground or off a wall
        if (_IN.InputPress["JUMP"]) {
            if (grounded) {
                velocity.y = jumpPower * gravityDirection;
                rotatePlayer();
            } else if ((lastMove.left && input < 0) || (lastMove.right && input > 0)) {
                velocity.y = jumpPower * gravityDirection;
                wallJumpDirection = lastMove.left ? 1 : -1;
                wallJumpFrames = 8;
                velocity.x = wallJumpDirection * moveSpeed;
                rotatePlayer();
            }
            // Stops the tick if the player died while the jump was handled.
            if (isDead) {
                return;
            }
        }

        //gravity, fall speed and wall slide
        velocity.y -= gravity;
        float fallSpeed = wallSlideSide != 0 ? wallSlideSpeed : maxFallSpeed;
        if (velocity.y * gravityDirection < -fallSpeed) {
            velocity.y = -fallSpeed * gravityDirection;
        }

        //beams
        if (hittingBeam) {
            velocity += beamVelocity;
        } else {
            beamVelocity = Vector3.zero;
        }

        // Kept because contact zeroes velocity.y below, while the bonk sound needs to know the
        // move was heading into the ceiling.
        float moveY = velocity.y;
        controller.objectMove(transform, velocity);
        updateBounds();
        // Stops here if the player died during the move.
        if (isDead) {
            return;
        }

        Controller2D.CollisionInfo info = controller.collisionInfo;
        bool hitGround = gravityDirection > 0 ? info.below : info.above;
        bool hitCeiling = gravityDirection > 0 ? info.above : info.below;
        if (hitGround || hitCeiling) {
            velocity.y = 0;
        }
        if (hitCeiling && moveY * gravityDirection > 0) {
            _AC.playSound(_AC.playerBonk);
        }

        //landing
        if (hitGround && !grounded) {
            _AC.playSound(_AC.playerLand);
            emitter.StartCoroutine(emitter.groundLandTrigger(Mathf.Abs(velocity.x), gravityDirection > 0 ? edgeColors.bottom : edgeColors.top));
        }
        grounded = hitGround;
        playerAirborne = !grounded;

        updateWallSlide(info, input);

        //black blocks
        if (isBlack(info.objectAbove) || isBlack(info.objectBelow) || isBlack(info.objectLeft) || isBlack(info.objectRight)) {
            playerDie();
            return;
        }

        // Overlaps are tested after the move, so they use the new position.
        checkTouches();

        //sprite turn
        spriteAngle += Mathf.Clamp(targetAngle - spriteAngle, -15f, 15f);
        spriteHolder.localEulerAngles = new Vector3(0, 0, spriteAngle);
    }

    /// <summary>
    /// The temporaries hold the old colors because each assignment overwrites one that is read
    /// later. Clockwise, with top red, right blue, bottom yellow and left green, the result is top
    /// green, right red, bottom blue and left yellow, and targetAngle drops by 90; counterclockwise
    /// turns the other way and adds 90.
    /// </summary>
    void rotatePlayer () {
        string top = edgeColors.top, right = edgeColors.right, bottom = edgeColors.bottom, left = edgeColors.left;
        if (!rotateCounterclockwise) {
            edgeColors.right = top;
            edgeColors.bottom = right;
            edgeColors.left = bottom;
            edgeColors.top = left;
            targetAngle -= 90;
        } else {
            edgeColors.left = top;
            edgeColors.bottom = left;
            edgeColors.right = bottom;
            edgeColors.top = right;
            targetAngle += 90;
        }

        _GC.addRotation();
        _AC.playSound(_AC.playerJump);
        _AC.playSound(_AC.playerRotate);

        // Searches the scene for a jumpLimiter on every jump; when there is none, nothing more
        // happens.
        jumpLimiter limiter = FindObjectOfType<jumpLimiter>();
        if (limiter) {
            limiter.triggerRotation();
        }
    }

    /// <summary>
    /// A slide side is set only while airborne, touching a wall and pushing toward it; when it
    /// equals the current side the method returns, so animator flags and particles change only on a
    /// switch.
    /// </summary>
    void updateWallSlide (Controller2D.CollisionInfo info, float input) {
        int side = 0;
        if (!grounded && info.left && input < 0) {
            side = -1;
        } else if (!grounded && info.right && input > 0) {
            side = 1;
        }
        if (side == wallSlideSide) {
            return;
        }
        wallSlideSide = side;
        animator.SetBool("playerLeftWall", side == -1);
        animator.SetBool("playerRightWall", side == 1);
        if (side != 0) {
            // Particles start half a unit toward the wall, in the color of the player edge that is
            // against it.
            emitter.startWallSlideEmission(new Vector3(side * 0.5f, 0, 0), side == -1 ? edgeColors.left : edgeColors.right);
        } else {
            emitter.stopWallSlideEmission();
        }
    }

    bool isBlack (Transform block) {
        if (!block) {
            return false;
        }
        HazardBlock hazardBlock = block.GetComponent<HazardBlock>();
        return hazardBlock && hazardBlock.hazardColorString == "black";
    }

    //goal, keys, collectibles, enemies, bosses, projectiles and teleporters touched after the move
    void checkTouches () {
        Bounds b = playerCollider.bounds;
        Collider2D[] touching = Physics2D.OverlapBoxAll(b.center, b.size, 0f);
        // Forgets the remembered boss once its collider stops overlapping, so staying in contact
        // hits a boss once, but leaving and touching again hits it anew.
        if (System.Array.IndexOf(touching, bossContact) < 0) {
            bossContact = null;
        }
        foreach (Collider2D other in touching) {
            // touchEnemy and touchBoss can kill the player, so each pass checks before going on.
            if (isDead || hasWon) {
                return;
            }
            if (other == playerCollider || !other.enabled) {
                continue;
            }

            GoalController goal = other.GetComponent<GoalController>();
            if (goal && goal.isGoalOpen) {
                hasWon = true;
                _AC.playSound(_AC.levelWin);
                levelController.winLevel();
                return;
            }

            KeyController key = other.GetComponent<KeyController>();
            if (key) {
                key.destroyObject();
                // Every lock whose lockInt equals the key's keyInt opens, not just the first.
                foreach (LockController lockBlock in FindObjectsOfType<LockController>()) {
                    if (lockBlock.lockInt == key.keyInt) {
                        lockBlock.unlock();
                    }
                }
                _AC.playSound(_AC.getKey);
                continue;
            }

            CollectibleController collectible = other.GetComponent<CollectibleController>();
            if (collectible) {
                collectible.destroyObject();
                _GC.collectibleObtained(collectible.collectIndex);
                _AC.playSound(_AC.getCollectible);
                continue;
            }

            EnemyController enemy = other.GetComponent<EnemyController>();
            // A collider with an EnemyController but another tag is not treated as an enemy and
            // goes on to the boss checks.
            if (enemy && other.gameObject.tag == "Enemy") {
                touchEnemy(enemy, other.bounds);
                continue;
            }

            //a boss is hit once a contact
            if (other == bossContact) {
                continue;
            }
            if (touchBoss(other)) {
                bossContact = other;
                continue;
            }

            if (other.gameObject.tag == "Projectile") {
                playerDie();
                return;
            }

            teleporterController teleporter = other.GetComponent<teleporterController>();
            if (teleporter) {
                // Uses the first teleporter whose teleportIndex equals this one's
                // teleportDestination; the player keeps its z, the bounds are refreshed and the
                // destination's collider is disabled.
                foreach (teleporterController destination in FindObjectsOfType<teleporterController>()) {
                    if (destination.teleportIndex == teleporter.teleportDestination) {
                        Vector3 to = destination.transform.position;
                        transform.position = new Vector3(to.x, to.y, transform.position.z);
                        updateBounds();
                        destination.disableCollider();
                        _AC.playSound(_AC.portal);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dies unless the enemy's color on the side touched equals the player's facing edge. Otherwise
    /// it starts the enemy's enemyDeath coroutine by name, lowers the static enemy count and asks
    /// the level to check for a clear.
    /// </summary>
    void touchEnemy (EnemyController enemy, Bounds enemyBounds) {
        string side = touchedSide(enemyBounds);
        string enemyColor = sideColor(side, enemy.topColor.ToString(), enemy.rightColor.ToString(), enemy.bottomColor.ToString(), enemy.leftColor.ToString());
        if (enemyColor != facingEdge(side)) {
            playerDie();
            return;
        }
        enemy.StartCoroutine("enemyDeath");
        EnemyController.enemyCount--;
        levelController.checkIfAllEnemiesDefeated();
        AchievementPainbow painbow = FindObjectOfType<AchievementPainbow>();
        if (painbow) {
            painbow.enemyDie(enemy.name);
        }
    }

    /// <summary>
    /// Returns true for any boss component, whether the contact killed the player or hit the boss,
    /// so the caller remembers it; when one collider carries several boss types, the lowest number
    /// wins.
    /// </summary>
    bool touchBoss (Collider2D other) {
        Boss1Controller boss1 = other.GetComponent<Boss1Controller>();
        Boss2Controller boss2 = other.GetComponent<Boss2Controller>();
        Boss3Controller boss3 = other.GetComponent<Boss3Controller>();
        Boss4Controller boss4 = other.GetComponent<Boss4Controller>();
        if (!boss1 && !boss2 && !boss3 && !boss4) {
            return false;
        }
        string side = touchedSide(other.bounds);
        string bossColor;
        if (boss1) {
            bossColor = sideColor(side, boss1.topColor.ToString(), boss1.rightColor.ToString(), boss1.bottomColor.ToString(), boss1.leftColor.ToString());
        } else if (boss2) {
            bossColor = sideColor(side, boss2.topColor.ToString(), boss2.rightColor.ToString(), boss2.bottomColor.ToString(), boss2.leftColor.ToString());
        } else if (boss3) {
            bossColor = sideColor(side, boss3.topColor.ToString(), boss3.rightColor.ToString(), boss3.bottomColor.ToString(), boss3.leftColor.ToString());
        } else {
            bossColor = sideColor(side, boss4.topColor.ToString(), boss4.rightColor.ToString(), boss4.bottomColor.ToString(), boss4.leftColor.ToString());
        }

        if (bossColor != facingEdge(side)) {
            playerDie();
        } else if (boss1) {
            boss1.bossHit(side);
        } else if (boss2) {
            boss2.bossHit(side);
        } else if (boss3) {
            boss3.bossHit(side);
        } else {
            boss4.bossHit(side);
        }
        return true;
    }

    //side of the other object that the player touches
    string touchedSide (Bounds other) {
        Bounds b = playerCollider.bounds;
        Vector3 offset = b.center - other.center;
        float x = offset.x / (b.extents.x + other.extents.x);
        float y = offset.y / (b.extents.y + other.extents.y);
        if (Mathf.Abs(y) >= Mathf.Abs(x)) {
            return y > 0 ? "top" : "bottom";
        }
        return x > 0 ? "right" : "left";
    }

    /// <summary>
    /// Any side other than top, right or bottom yields the left color.
    /// </summary>
    string sideColor (string side, string top, string right, string bottom, string left) {
        switch (side) {
        case "top":
            return top;
        case "right":
            return right;
        case "bottom":
            return bottom;
        default:
            return left;
        }
    }

    //player edge that faces the given side of the other object
    string facingEdge (string side) {
        return sideColor(side, edgeColors.bottom, edgeColors.left, edgeColors.top, edgeColors.right);
    }

    /// <summary>
    /// Copies the collider box and stretches it to 10000 deep in z, so only x and y limit it.
    /// </summary>
    void updateBounds () {
        bounds3D = playerCollider.bounds;
        bounds3D.size = new Vector3(bounds3D.size.x, bounds3D.size.y, 10000f);
    }

    /// <summary>
    /// Runs once, and later calls return. It zeroes velocity, hides the sprite and stops particles,
    /// and the isDead flag it sets makes every later GCFixedUpdate return at once.
    /// </summary>
    public void playerDie () {
        if (isDead) {
            return;
        }
        isDead = true;
        velocity = Vector3.zero;

        _AC.playPlayerDie();
        _GC.cameraShake = 0.3f;
        Rumble.start(0.5f, 0.3f, RumbleType.DEFAULT, true);

        playerSprite.enabled = false;
        emitter.stopParticles();
        emitter.stopWallSlideEmission();

        levelController.loseLevel();
    }

    /// <summary>
    /// Uses the last move's contacts. A gravity of exactly 0 counts as normal, matching Mathf.Sign
    /// in GCFixedUpdate, and no ground gives an empty string.
    /// </summary>
    public string playerGroundObjectName () {
        Transform ground = gravity < 0 ? controller.collisionInfo.objectAbove : controller.collisionInfo.objectBelow;
        return ground ? ground.name : "";
    }

    public bool isTouchingWalls () {
        Controller2D.CollisionInfo info = controller.collisionInfo;
        return info.above || info.below || info.left || info.right;
    }

    /// <summary>
    /// World z angle of the sprite holder, parent rotation included, at its current eased value
    /// rather than at targetAngle.
    /// </summary>
    public float getPlayerRotation () {
        return spriteHolder.eulerAngles.z;
    }
}
