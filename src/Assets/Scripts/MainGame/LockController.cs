/*
 * Makes a lock block disappear when unlock is called. On start the block snaps to a half-unit
 * grid. Unlocking disables its collider, waits a short random delay, may play a sound through
 * _AC.playSound, and then stretches, flashes and destroys the block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LockController : MonoBehaviour
{
    public int lockInt;
    private SpriteRenderer whiteSquareSprite;
    private _AC _AC;

    public void Start()
    {
        _AC = _AC.instance;

        // Find the lock's white square sprite
        whiteSquareSprite = this.transform.Find("whiteSquare").GetComponent<SpriteRenderer>();

        // Set alpha for the shine effect
        whiteSquareSprite.color = new Color(1, 1, 1, 0);

        // Round the position to the nearest half unit
        var pos = this.transform.position;
        // Doubling, rounding and halving snaps each axis to steps of 0.5: x 1.3 becomes 1.5, and x
        // 1.2 becomes 1.0.
        this.transform.position = new Vector3((Mathf.Round(pos.x * 2.0f) / 2.0f), (Mathf.Round(pos.y * 2.0f) / 2.0f), (Mathf.Round(pos.z * 2.0f) / 2.0f));
    }

    public void unlock()
    {
        StartCoroutine("destroyLock");
    }

    IEnumerator destroyLock()
    {
        this.transform.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(Random.Range(0.05f, 0.35f));

        // Each sound adds 3 to _AC.unlockAudioCount; from 0, five sounds reach 15, and later locks
        // stay silent while the count stays at 15 or more.
        if(_AC.unlockAudioCount < 15)
        {
            _AC.unlockAudioCount +=3;
            _AC.playSound(_AC.keyUnlock);
        }

        // From an x scale of 1, losing 0.1 a step takes about ten steps while y grows to about 3;
        // the white square reaches full alpha after seven steps.
        while(this.transform.localScale.x > 0.0f)
        {
            // Shrink the lock
            this.transform.localScale += new Vector3(-0.1f,0.2f,0);

            // Pop it with the cool whiteSquare
            whiteSquareSprite.color += new Color(0,0,0,0.15f);

            yield return new WaitForFixedUpdate();
        }
        this.transform.GetComponent<SpriteRenderer>().enabled = false;
        // Needs a HazardBlock on the same object, or this line throws before the destroy.
        this.transform.GetComponent<HazardBlock>().isMoving = false;
        GameObject.Destroy(this.gameObject);
    }

}
