using UnityEngine;

/// <summary>
/// Moves bulletDir * bulletSpeed every fixed step and explodes on hazard blocks in collisionMask.
/// </summary>
public class DumbProjectileController : MonoBehaviour
{
    private _GC _GC;
    private _AC _AC;

    public LayerMask collisionMask;

    public float bulletSpeed;
    public GameObject projectileExplosion;
    [HideInInspector]
    public Vector3 bulletDir;

    private bool isActive;
    private int immunityFrames;
    private int scriptRegistryNumber;
    private LevelController levelController;

    private Vector3 velocity;
    private GameObject particleObject;
    private Transform particleSprite;

    private GameObject playerObject;

    private void Start ()
    {
        _GC = _GC.instance;
        _AC = _AC.instance;

        playerObject = GameObject.Find("PlayerObject(Clone)");

        isActive = true;
        // Five fixed steps without collision checks. The counter also runs down while the level is
        // inactive.
        immunityFrames = 5;
        levelController = GameObject.Find("GameController").GetComponent<LevelController>();

        particleSprite = transform.Find("ProjectileSprite");

        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();

        // Change material for colorblind mode
        if (_GC.instance && _GC.instance.colorBlindMode == true)
        {
            particle.GetComponent<Renderer>().material = _GC.CB_blackParticle;
        }
    }

    private void FixedUpdate ()
    {
        // The recommended way to do collision in a Fixed Update function is to cast a ray in the direction of travelling to judge whether it's collided
        if (isActive && levelController.gameActive)
        {
            // Distance per fixed step with no deltaTime. The cast spans exactly this step's travel
            // with a 0.35 radius.
            velocity = bulletDir * bulletSpeed;
            particleSprite.eulerAngles = particleSprite.eulerAngles + new Vector3(0, 0, 5f);
            
            // Collision detection created by casting a ray from the bullet's center with a size of the bullet itself
            RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.35f, velocity, velocity.magnitude, collisionMask);
            if (hit && immunityFrames == 0)
            {
                HazardBlock hazardBlock = hit.transform.GetComponent<HazardBlock>();

                // Check if the alpha of the object it collides with is actually visible enough and is of proper color
                // Proper color meaning either black or gray
                // The alpha limitation is there to prevent faded away objects from causing crashes
                if (hazardBlock.hazardColorString == "gray" || hazardBlock.hazardColorString == "black" || hazardBlock.blockAlpha.a > 0.5f
                    )
                {
                    killProjectile(hit.point);
                }
            }

            // Still moves on the step it hits; isActive false stops it from the next step.
            transform.Translate(velocity);
        }

        // Immunity frames are simply how many frames that need to pass before the projectile does collision detention
        // This is done to prevent a projectile that spawns near a hitbox from immediately killing itself.
        if (immunityFrames > 0)
        {
            immunityFrames--;
        }
    }

    // Visually and functionally kill the bullet
    public void killProjectile (Vector2 explosion)
    {
        isActive = false;

        ParticleSystem.EmissionModule particleEmission = GetComponentInChildren<ParticleSystem>().emission;

        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        particleEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);

        GameObject explosionParticle = Instantiate(projectileExplosion, explosion, Quaternion.identity);
        explosionParticle.transform.parent = transform.parent;

        // Change material for colorblind mode
        if (_GC.instance && _GC.instance.colorBlindMode == true)
        {
            explosionParticle.GetComponentInChildren<ParticleSystem>().GetComponent<Renderer>().material = _GC.CB_blackParticle;
        }

        // Shared counter with the turrets. Each sound adds 3, so starting from 0 at most five play
        // (0, 3, 6, 9, 12) until it is lowered.
        if (_AC.unlockAudioCount < 15)
        {
            _AC.unlockAudioCount = _AC.unlockAudioCount + 3;
            _AC.playSound(_AC.projectileExplode, 
                Vector2.Distance(transform.position, playerObject.transform.position));
        }

        Destroy(explosionParticle, 2f);
        // Kept for 4 s with renderer and emission off so particles already emitted can fade.
        Destroy(gameObject, 4f);
    }
}
