/*
 * Runs one collectible pickup. Start shows the collected state if the stored stat says so, removes
 * the object in speedrun or convention mode, looks up the visual and glow objects by name and
 * picks a random spin. FixedUpdate spins them. destroyObject disables the collider, enlarges the
 * glow and starts destroyAnim, which bursts particles, shrinks the glow and finally destroys the
 * object.
 */
using System;
using UnityEngine;
using System.Collections;

public class CollectibleController : MonoBehaviour {
    public int collectIndex;

    Vector3 rotationVelocity;

    GameObject visualGO;
    GameObject collectGlow;
    GameObject collectGlowRotate;

    private _GC _GC;

	// Use this for initialization
	void Start () {
        _GC = _GC.instance;

        //Check if already collected, switch proper sprite
        if(_GC.playerStatsManager.getStatInt(_GC.playerStatsManager._currentStats.Collectibles, collectIndex) == 1){
            transform.GetComponent<Animator>().SetBool("collected", true);
        }

        //If speedrun mode, delete the collectible
        if (_GC.speedrunModeEnabled || _GC.conventionMode){Destroy(gameObject);}

        //Visual rotator controls
        visualGO = GameObject.Find("Visual");

        
        //Find collectGlow objects
        collectGlow = GameObject.Find("collectGlow");
        collectGlowRotate = GameObject.Find("collectGlowRotate");

        //Put in foreground
        transform.position = new Vector3 (transform.position.x, transform.position.y, -2.5f);
        
        // Each axis spins by 0.01 to 0.5 degrees per fixed step.
        rotationVelocity = new Vector3(UnityEngine.Random.Range(0.01f, 0.5f), UnityEngine.Random.Range(0.01f, 0.5f), UnityEngine.Random.Range(0.01f, 0.5f));
	}

    //Rotation of collectible opbject
    void FixedUpdate () {
        visualGO.transform.Rotate(rotationVelocity);

        if(collectGlowRotate){
            collectGlowRotate.transform.eulerAngles = collectGlowRotate.transform.eulerAngles + new Vector3(0, 0, -0.3f);     
        }
    }

    //Collectible destroy effect controls
    public void destroyObject () {
        transform.GetComponent<BoxCollider2D>().enabled = false;

        collectGlow.transform.localScale = new Vector3 (4f, 4f, 1f);
        collectGlowRotate.transform.localScale = new Vector3 (4f, 4f, 1f);

        Destroy (GameObject.Find ("QuadHolder"));

        StartCoroutine ("destroyAnim");
    }

    IEnumerator destroyAnim () {
        ParticleSystem[] particleSystems = transform.GetComponentsInChildren<ParticleSystem> ();
        // Only the first two child particle systems are driven: they emit 300 per second for six
        // fixed steps, then stop.
        for(int i=0;i<2;i++){
            ParticleSystem.EmissionModule emissionSystem = particleSystems[i].emission;
            emissionSystem.rateOverTime = new ParticleSystem.MinMaxCurve (300);
        }
        for (int i=0;i<6;i++) {
            yield return new WaitForFixedUpdate ();
        }
        for(int i=0;i<2;i++){
            ParticleSystem.EmissionModule emissionSystem = particleSystems[i].emission;
            emissionSystem.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        }
        // The glow starts from the scale of 4 set in destroyObject and shrinks by 0.05 per fixed
        // step, so this loop takes about 76 steps.
        while (collectGlow.transform.localScale.x > 0.2f) {
            float curScale = collectGlow.transform.localScale.x - 0.05f;
            collectGlow.transform.localScale = new Vector3 (curScale, curScale, 1);
            collectGlowRotate.transform.localScale = new Vector3 (curScale, curScale, 1);
            yield return new WaitForFixedUpdate ();
        }
        Destroy (collectGlow);
        Destroy (collectGlowRotate);
        // The delay gives particles already emitted time to play out before their parent object is
        // destroyed.
        yield return new WaitForSeconds (5f);
        Destroy (gameObject);
    }
}
