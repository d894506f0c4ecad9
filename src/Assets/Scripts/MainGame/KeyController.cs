/*
 * Animates a collectible key: the key sprite and its glow spin in opposite directions each physics
 * step, and destroyObject starts a one-way removal. Removal disables the collider and clears
 * unused at once, then the destroyAnim coroutine bursts particles, shrinks the glow and deletes
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KeyController : MonoBehaviour
{
    public int keyInt;
    private GameObject keySprite;
    private GameObject keyGlow;
    public bool unused;

    void Start()
    {
        // Get the sprites
        keySprite = this.transform.Find("KeySprite").gameObject;
        keyGlow = this.transform.Find("KeyGlow").gameObject;
        this.unused = true;
        // Adds a random whole-degree start angle from 0 to 179, so keys placed together do not
        // spin in step.
        keySprite.transform.eulerAngles += new Vector3(0, 0, UnityEngine.Random.Range(0, 180));
    }

    void FixedUpdate() {
        // Spin the key
        if(keySprite) {
            keySprite.transform.eulerAngles += new Vector3(0, 0, 0.8f);
        }
        if(keyGlow) {
            keyGlow.transform.eulerAngles += new Vector3(0, 0, -0.3f);
        }
    }

    public void destroyObject() {
        this.transform.GetComponent<BoxCollider2D>().enabled = false;
        this.unused = false;
        keyGlow.transform.localScale = new Vector3(4f, 4f, 1);
        GameObject.Destroy(keySprite);
        StartCoroutine("destroyAnim");
    }

    IEnumerator destroyAnim() {
        ParticleSystem explosionParticles = this.transform.GetComponentInChildren<ParticleSystem>();
        var emission = explosionParticles.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(300);
        for(int i = 0; i < 6; i++) {
            yield return new WaitForFixedUpdate();
        }
        emission = explosionParticles.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        // Starting from the scale of 4 set in destroyObject, shrinking by 0.05 a step takes about
        // 76 physics steps to reach 0.2.
        while(keyGlow.transform.localScale.x > 0.2f) {
            float scale = keyGlow.transform.localScale.x - 0.05f;
            keyGlow.transform.localScale = new Vector3(scale, scale, 1);
            yield return new WaitForFixedUpdate();
        }
        GameObject.Destroy(keyGlow);
        GameObject.Destroy(this.gameObject, 5);
    }
}
