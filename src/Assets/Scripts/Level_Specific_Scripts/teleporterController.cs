/*
 * Stores a teleporter's index and destination, and looks up the player on Update until one is
 * found. disableCollider turns the box collider off for half a second and then back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class teleporterController : MonoBehaviour
{
    public int teleportIndex;
    public int teleportDestination;
    private PlayerController playerController;

    void Update()
    {
        if (!playerController)
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        }
    }

    public void disableCollider()
    {
        StartCoroutine("turnOffCollider");
    }

    IEnumerator turnOffCollider()
    {
        BoxCollider2D teleCollider = transform.GetComponent<BoxCollider2D>();
        teleCollider.enabled = false;
        // WaitForSeconds counts scaled time, so a lower Time.timeScale keeps the collider off for
        // longer.
        yield return new WaitForSeconds(0.5f);
        teleCollider.enabled = true;
    }
}
