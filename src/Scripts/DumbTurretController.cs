using UnityEngine;
using System.Collections;

public class DumbTurretController : MonoBehaviour
{
    public enum ShootDirection { up, down, left, right }

    private _AC _AC;

    public ShootDirection shootDir;
    public float fireInterval;
    public float fireDelay;

    public GameObject projectileObject;
    private float shootTimer;
    private float rotationIncrement;
    private bool shotAnimation;
    public bool shootingBlank;
    private Animator turretAnim;

    private Vector3 bulletOrigin;
    private Vector3 bulletDirection;

    private GameObject playerObject;

    // Use this for initialization
    void Start ()
    {
        _AC = _AC.instance;

        playerObject = GameObject.Find("PlayerObject(Clone)");

        // Values below 0.5 s are raised to 0.5.
        if (fireInterval < 0.5f )
        {
            fireInterval = 0.5f;
        }

        shotAnimation = false;
        shootingBlank = false;
        turretAnim = GetComponent<Animator>();

        // The sweep advances π per fireInterval, a full ±45° half swing per shot. Example:
        // fireDelay 0.35 gives phase 0, so the sweep starts at +45° and reaches -45° one interval
        // later.
        rotationIncrement = ((fireDelay - 0.35f) / fireInterval ) * Mathf.PI;

        // Start the clock on being able to fire projectiles
        shootTimer = Time.time + fireInterval + fireDelay;

        // Algorithm used to get the direction of the projectile and the starting location of the bullet and store it in a Vector3
        switch (shootDir.ToString())
        {
            case "up":
                bulletOrigin = new Vector3(0f, 0.5f, 0f);
                bulletDirection = new Vector3(0f, 1f, 0f);
                break;
            case "down":
                bulletOrigin = new Vector3(0f, -0.5f, 0f);
                bulletDirection = new Vector3(0f, -1f, 0f);
                break;
            case "left":
                bulletOrigin = new Vector3(-0.5f, 0f, 0f);
                bulletDirection = new Vector3(-1f, 0f, 0f);
                break;
            case "right":
                bulletOrigin = new Vector3(0.5f, 0f, 0f);
                bulletDirection = new Vector3(1f, 0f, 0f);
                break;
        }
    }

    public void FixedUpdate()
    {
        // Creates a rotation animation that continuously sweeps the turret in its pointed direction
        transform.eulerAngles = new Vector3(0f, 0f, Mathf.Cos(rotationIncrement) * 45f);
        // Time.deltaTime inside FixedUpdate equals the fixed timestep.
        rotationIncrement = rotationIncrement + ((Mathf.PI / fireInterval) * Time.deltaTime);

        // If the timer for shooting is past, create a projectile
        if (shootTimer < Time.time && !shotAnimation)
        {
            shotAnimation = true;
            StartCoroutine("fireProjectile");
        }
    }

    IEnumerator fireProjectile ()
    {
        // Set up shooting the projectile
        shootingBlank = false;
        // Measured from the trigger, not from the spawn 0.25 s later.
        shootTimer = Time.time + fireInterval;

        // Start the animation for the turret, the actual shooting is done after the animation is over
        turretAnim.SetTrigger("fireAnim");

        yield return new WaitForSeconds(0.25f);

        // Play a sfx if the sound hasn't played much
        if (_AC.unlockAudioCount < 15)
        {
            _AC.unlockAudioCount = _AC.unlockAudioCount + 3;

            _AC.playSound(_AC.turretFire, 
                Vector3.Distance(transform.position, playerObject.transform.position));
        }

        // Spawn in the projectile if it's not blank
        if (!shootingBlank)
        {
            // Spawned half a unit out along the fixed direction; the sweep rotation does not
            // affect the bullet.
            GameObject newBullet = Instantiate(projectileObject, transform.position + bulletOrigin, Quaternion.identity);
            newBullet.GetComponent<DumbProjectileController>().bulletDir = bulletDirection;
            newBullet.transform.parent = GameObject.Find("GameController").transform;
        }
        shootingBlank = false;
        shotAnimation = false;
    }

    // Extend the shooter's timer to allow it to shoot at a later time
    public void increaseShootTimer (float f)
    {
        // Delays only the pending shot; fireProjectile then resets the timer from fireInterval.
        shootTimer = shootTimer + f;
    }

    // Change the shooter's fire interval time
    public void setFireInterval (float f)
    {
        // Not clamped to the 0.5 s minimum from Start. Changes the sweep speed immediately.
        fireInterval = f;
    }

    // Reset the shooter's shoot timer to delay the next shot based off the full burst of fire delay and fire frequency
    public void resetShootTimer()
    {
        shootTimer = Time.time + fireInterval + fireDelay;
    }
}
