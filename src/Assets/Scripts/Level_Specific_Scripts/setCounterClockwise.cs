/*
 * On the first physics step with the level active, sets the player's rotateCounterclockwise flag,
 * and bTrigger then stops any further lookups.
 */
using UnityEngine;

public class setCounterClockwise : MonoBehaviour
{
    bool bTrigger;
    void FixedUpdate()
    {
        if (!bTrigger)
        {
            if (FindObjectOfType<LevelController>().gameActive)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().rotateCounterclockwise = true;
                bTrigger = true;
            }
        }
    }
}
