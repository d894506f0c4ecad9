/*
 * Unlocks the CHEESED achievement once the player stays on an object named beamTileCheese for more
 * than 200 physics steps in a row.
 */
using UnityEngine;

public class AchievementCheesed : MonoBehaviour
{
    PlayerController playerScript;
    int cheeseCount;
    private _ACH _ACH;

    void Start()
    {
        this._ACH = _ACH.instance;
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void FixedUpdate()
    {
        if (playerScript.playerGroundObjectName() == "beamTileCheese")
        {
            cheeseCount++;
            // From the 201st step on, the unlock call repeats every step until the player leaves.
            if (cheeseCount > 200)
            {
                _ACH.UnlockAchievement(_ACH.AchievementKey.CHEESED);
            }
        }
        else
        {
            cheeseCount = 0;
        }
    }
}
